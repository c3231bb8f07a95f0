using System;
using System.IO;
using System.Linq;
using System.Text;

// my namespaces
using EvviRex.Utils;

namespace EvviRex.Autogen
{
    /// <summary>
    /// Writes a tile as an FSX AGN file: a RIFF file of type "AGNX" with the chunks VERS (version),
    /// GBDD (the four floor shares as ints, 20 = 100%), GBTE and RHTE (texture base names,
    /// zero-ended, padded to 4 bytes), then one list per object class with one chunk per GUID:
    /// GBLD/GBLR generic buildings and LOBJ/LOBR library objects (GUID, then 6 floats each:
    /// position, direction, offset), PBLD/PBLR poly buildings (GUID, then per building the
    /// extrusion depth, the vertex count and the x y floats), PREG/PRDE poly vegetation (GUID, then
    /// per polygon the vertex count and the x y floats), VGRG/VGRE rectangular vegetation (GUID,
    /// then 4 floats each: position, offset), and RHLD row houses (6 floats each).
    /// </summary>
    public class AGNEncoderX : AGNEncoder
    {
        public override void Encode(AGNTile tile, string folder)
        {
            RIFFSection riff = new RIFFSection("RIFF", Encoding.ASCII.GetBytes("AGNX"));
            riff.AddChild(new RIFFSection("VERS", BitConverter.GetBytes(AGNTile.VersionFSX)));
            riff.AddChild(new RIFFSection("GBDD", Data(writer => WriteFloorShares(writer, tile))));
            AddText(riff, "GBTE", tile.GenericBuildingTexture);
            AddText(riff, "RHTE", tile.RowHouseTexture);
            AddGroups<AGNGenericBuilding>(riff, "GBLD", "GBLR", tile, obj => obj.GUID,
                (writer, obj) => WriteVectors(writer, obj.Position, obj.Direction, obj.Offset));
            AddGroups<AGNLibraryObject>(riff, "LOBJ", "LOBR", tile, obj => obj.GUID,
                (writer, obj) => WriteVectors(writer, obj.Position, obj.Direction, obj.Offset));
            AddGroups<AGNPolyBuilding>(riff, "PBLD", "PBLR", tile, obj => obj.GUID, (writer, obj) =>
            {
                writer.Write((float)obj.ExtrusionDepth);
                writer.Write(obj.NumVertices);
                WriteVectors(writer, obj.Vertices.ToArray());
            });
            AddGroups<AGNPolyVegetation>(riff, "PREG", "PRDE", tile, obj => obj.GUID, (writer, obj) =>
            {
                writer.Write(obj.NumVertices);
                WriteVectors(writer, obj.Vertices.ToArray());
            });
            AddGroups<AGNRectangularVegetation>(riff, "VGRG", "VGRE", tile, obj => obj.GUID,
                (writer, obj) => WriteVectors(writer, obj.Position, obj.Offset));
            if (tile.GetObjects<AGNRowHouse>().Count > 0)
            {
                riff.AddChild(new RIFFSection("RHLD", Data(writer =>
                {
                    foreach (AGNRowHouse obj in tile.GetObjects<AGNRowHouse>())
                    {
                        WriteVectors(writer, obj.Position, obj.Direction, obj.Offset);
                    }
                })));
            }
            RIFFObject file = new RIFFObject();
            file.Sections.Add(riff);
            file.Write(FileName(tile, folder));
            ReportLeftOut(tile, "FSX", typeof(AGNRectangularVegetationFS9));
        }

        private static byte[] Data(Action<BinaryWriter> write)
        {
            MemoryStream stream = new MemoryStream();
            write(new BinaryWriter(stream));
            return stream.ToArray();
        }

        private static void AddText(RIFFSection riff, string id, string text)
        {
            if (text != null)
            {
                byte[] data = new byte[(text.Length + 4) / 4 * 4];
                Encoding.ASCII.GetBytes(text, 0, text.Length, data, 0);
                riff.AddChild(new RIFFSection(id, data));
            }
        }

        /// <summary>
        /// A list chunk with one chunk per GUID (in the order the GUIDs first appear), each holding
        /// the GUID and then the objects of that GUID.
        /// </summary>
        private static void AddGroups<T>(RIFFSection riff, string listId, string groupId, AGNTile tile, Func<T, Guid> guid, Action<BinaryWriter, T> write) where T : AGNObject
        {
            IGrouping<Guid, T>[] groups = tile.GetObjects<T>().Cast<T>().GroupBy(guid).ToArray();
            if (groups.Length == 0)
            {
                return;
            }
            RIFFSection list = new RIFFSection(listId, new byte[0]);
            foreach (IGrouping<Guid, T> group in groups)
            {
                list.AddChild(new RIFFSection(groupId, Data(writer =>
                {
                    writer.Write(group.Key.ToByteArray());
                    foreach (T obj in group)
                    {
                        write(writer, obj);
                    }
                })));
            }
            riff.AddChild(list);
        }
    }
}
