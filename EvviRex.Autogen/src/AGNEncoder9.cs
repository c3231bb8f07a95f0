using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// my namespaces
using EvviRex.ObjectModel3D;

namespace EvviRex.Autogen
{
    /// <summary>
    /// Writes a tile as an FS2004 AGN file, a flat file of ints and floats: the four floor shares
    /// (20 = 100%), the counts of buildings and of vegetation rectangles, the vegetation area, the
    /// building texture (length, then the name with its extension), the two vegetation classes,
    /// the class 1 share and the maximum density (100 = 100%), the four vegetation heights; then
    /// the buildings (6 floats each: position, direction, offset) and the vegetation rectangles
    /// (4 floats each: position, offset); then the FS2004 part: its header, the row house texture,
    /// the row house count and the row houses (6 floats each); at the end 24 zero bytes.
    /// FS2004 tiles hold no poly buildings, poly vegetation or library objects.
    /// </summary>
    public class AGNEncoder9 : AGNEncoder
    {
        /// <summary>
        /// The int that opens the FS2004 part of the file.
        /// </summary>
        internal const int FS2004Header = 2004;

        /// <summary>
        /// The extension that FS2004 files give the texture names.
        /// </summary>
        internal const string TextureExtension = ".bmp";

        public override void Encode(AGNTile tile, string folder)
        {
            List<AGNObject> buildings = tile.GetObjects<AGNGenericBuilding>();
            List<Vector3d> vegetation = new List<Vector3d>();
            double vegetationArea = 0.0;
            foreach (AGNRectangularVegetation veg in tile.GetObjects<AGNRectangularVegetation>())
            {
                vegetation.AddRange(new Vector3d[] { veg.Position, veg.Offset });
            }
            foreach (AGNRectangularVegetationFS9 veg in tile.GetObjects<AGNRectangularVegetationFS9>())
            {
                vegetation.AddRange(new Vector3d[] { veg.Position, veg.Offset });
            }
            for (int i = 1; i < vegetation.Count; i += 2)
            {
                vegetationArea += Math.Abs(vegetation[i].x * vegetation[i].y);
            }
            using (BinaryWriter writer = new BinaryWriter(File.Create(FileName(tile, folder))))
            {
                WriteFloorShares(writer, tile);
                writer.Write(buildings.Count);
                writer.Write(vegetation.Count / 2);
                writer.Write((float)vegetationArea);
                WriteTexture(writer, tile.GenericBuildingTexture);
                writer.Write(tile.VegetationClass1);
                writer.Write(tile.VegetationClass2);
                writer.Write((int)Math.Round(tile.PercentageVegetationClass1 * 100.0));
                writer.Write((int)Math.Round(tile.MaximumVegetationDensity * 100.0));
                writer.Write((float)tile.VegetationClass1MinHeight);
                writer.Write((float)tile.VegetationClass1MaxHeight);
                writer.Write((float)tile.VegetationClass2MinHeight);
                writer.Write((float)tile.VegetationClass2MaxHeight);
                foreach (AGNGenericBuilding obj in buildings)
                {
                    WriteVectors(writer, obj.Position, obj.Direction, obj.Offset);
                }
                WriteVectors(writer, vegetation.ToArray());
                writer.Write(FS2004Header);
                WriteTexture(writer, tile.RowHouseTexture);
                List<AGNObject> rowHouses = tile.GetObjects<AGNRowHouse>();
                writer.Write(rowHouses.Count);
                foreach (AGNRowHouse obj in rowHouses)
                {
                    WriteVectors(writer, obj.Position, obj.Direction, obj.Offset);
                }
                writer.Write(new byte[24]);
            }
            ReportLeftOut(tile, "FS2004", typeof(AGNPolyBuilding), typeof(AGNPolyVegetation), typeof(AGNLibraryObject));
        }

        private static void WriteTexture(BinaryWriter writer, string texture)
        {
            byte[] name = texture == null ? new byte[0] : Encoding.ASCII.GetBytes(texture + TextureExtension);
            writer.Write(name.Length);
            writer.Write(name);
        }
    }
}
