using System;
using System.IO;

// my namespaces
using EvviRex.ObjectModel3D;

namespace EvviRex.Autogen
{
    /// <summary>
    /// Writes a tile to "&lt;LOD&gt;an.agn" in a folder, in the format its Version names: FSX for
    /// AGNTile.VersionFSX, FS2004 for any other.
    /// </summary>
    public class AGNEncoder
    {
        public virtual void Encode(AGNTile tile, string folder)
        {
            AGNEncoder encoder = tile.Version == AGNTile.VersionFSX ? (AGNEncoder)new AGNEncoderX() : new AGNEncoder9();
            encoder.Encode(tile, folder);
        }

        /// <summary>
        /// The file of the tile in the folder, which is created if needed.
        /// </summary>
        protected static string FileName(AGNTile tile, string folder)
        {
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, tile.LOD + "an.agn");
        }

        /// <summary>
        /// Writes the four floor shares as ints, 20 for 100%.
        /// </summary>
        protected static void WriteFloorShares(BinaryWriter writer, AGNTile tile)
        {
            foreach (double share in new double[] { tile.Percentage12Floor, tile.Percentage35Floor, tile.Percentage68Floor, tile.Percentage912Floor })
            {
                writer.Write((int)Math.Round(share * 20.0));
            }
        }

        /// <summary>
        /// Writes x and y of each vector as floats.
        /// </summary>
        protected static void WriteVectors(BinaryWriter writer, params Vector3d[] vectors)
        {
            foreach (Vector3d vec in vectors)
            {
                writer.Write((float)vec.x);
                writer.Write((float)vec.y);
            }
        }

        /// <summary>
        /// Reports the objects of the given classes, which the format can't hold and the file leaves out.
        /// </summary>
        protected static void ReportLeftOut(AGNTile tile, string format, params Type[] classes)
        {
            foreach (Type cls in classes)
            {
                int count = tile.Objects.FindAll(obj => obj.GetType() == cls).Count;
                if (count > 0)
                {
                    Console.WriteLine("{0}: {1} AGN files hold no {2}, {3} left out", tile.LOD, format, cls.Name, count);
                }
            }
        }
    }
}
