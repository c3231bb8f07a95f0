using System;
using System.IO;
using System.Text;

// my namespaces
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.Autogen
{
    /// <summary>
    /// Reads an FSX or an FS2004 AGN file (the layouts that AGNEncoderX and AGNEncoder9 write)
    /// into a tile named after the file ("&lt;LOD&gt;an.agn").
    /// </summary>
    public class AGNDecoder
    {
        /// <summary>
        /// The tile of the file, or null, with a message, for a file that can't be read as either
        /// format.
        /// </summary>
        public AGNTile Decode(string file)
        {
            try
            {
                byte[] data = File.ReadAllBytes(file);
                // Only a file of at least 12 bytes that starts with "RIFF" is read as FSX.
                // Anything else is tried as the FS2004 layout, which has no magic of its own.
                AGNTile tile = data.Length >= 12 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" ? DecodeX(file) : Decode9(data);
                string name = Path.GetFileName(file);
                // "abcan.agn" gives LOD "abc". Any other name keeps its whole stem.
                tile.LOD = name.EndsWith("an.agn", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 6) : Path.GetFileNameWithoutExtension(name);
                return tile;
            }
            catch (IOException)
            {
            }
            catch (InvalidDataException)
            {
            }
            // This is reached after an IOException or an InvalidDataException.
            // EndOfStreamException derives from IOException, so a truncated file also ends here
            // and returns null.
            Console.WriteLine("{0} is not a supported AGN file", file);
            return null;
        }

        private static AGNTile DecodeX(string file)
        {
            RIFFFormatInfo info = new RIFFFormatInfo();
            info.Add("RIFF", new RIFFSectionInfo(true, 4));
            foreach (string list in new string[] { "GBLD", "LOBJ", "PBLD", "PREG", "VGRG" })
            {
                info.Add(list, new RIFFSectionInfo(true, 0));
            }
            RIFFObject riff = new RIFFObject();
            riff.Read(file, info);
            // The root's form type must be AGNX.
            if (Encoding.ASCII.GetString(riff.Sections[0].Data) != "AGNX")
            {
                throw new InvalidDataException();
            }
            AGNTile tile = new AGNTile();
            foreach (RIFFSection section in riff.Sections[0].Children)
            {
                BinaryReader reader = new BinaryReader(new MemoryStream(section.Data));
                switch (section.Name)
                {
                    case "VERS":
                        tile.Version = reader.ReadUInt32();
                        break;
                    case "GBDD":
                        ReadFloorShares(reader, tile);
                        break;
                    case "GBTE":
                        // Stored names are NUL-padded.
                        tile.GenericBuildingTexture = Encoding.ASCII.GetString(section.Data).TrimEnd('\0');
                        break;
                    case "RHTE":
                        tile.RowHouseTexture = Encoding.ASCII.GetString(section.Data).TrimEnd('\0');
                        break;
                    case "GBLD":
                        ReadGroups(section, tile, (guid, r) => new AGNGenericBuilding { GUID = guid, Position = ReadVector(r), Direction = ReadVector(r), Offset = ReadVector(r) });
                        break;
                    case "LOBJ":
                        ReadGroups(section, tile, (guid, r) => new AGNLibraryObject { GUID = guid, Position = ReadVector(r), Direction = ReadVector(r), Offset = ReadVector(r) });
                        break;
                    case "PBLD":
                        ReadGroups(section, tile, (guid, r) =>
                        {
                            AGNPolyBuilding building = new AGNPolyBuilding { GUID = guid, ExtrusionDepth = r.ReadSingle() };
                            building.Vertices.AddRange(ReadVertices(r));
                            return building;
                        });
                        break;
                    case "PREG":
                        ReadGroups(section, tile, (guid, r) =>
                        {
                            AGNPolyVegetation vegetation = new AGNPolyVegetation { GUID = guid };
                            vegetation.Vertices.AddRange(ReadVertices(r));
                            return vegetation;
                        });
                        break;
                    case "VGRG":
                        ReadGroups(section, tile, (guid, r) => new AGNRectangularVegetation { GUID = guid, Position = ReadVector(r), Offset = ReadVector(r) });
                        break;
                    case "RHLD":
                        // RHLD is not a list: it holds row houses back to back with no GUID. Each
                        // takes 24 bytes (three vectors of two floats).
                        while (reader.BaseStream.Position < section.Data.Length)
                        {
                            tile.AddObject(new AGNRowHouse { Position = ReadVector(reader), Direction = ReadVector(reader), Offset = ReadVector(reader) });
                        }
                        break;
                }
            }
            return tile;
        }

        private static AGNTile Decode9(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            AGNTile tile = new AGNTile();
            // FS2004 files carry no version field.
            tile.Version = AGNTile.VersionFS2004;
            ReadFloorShares(reader, tile);
            int numBuildings = reader.ReadInt32();
            int numVegetation = reader.ReadInt32();
            // The area isn't kept, because it follows from the rectangles.
            reader.ReadSingle(); // the vegetation area, the sum of the rectangles
            tile.GenericBuildingTexture = ReadTexture(reader);
            tile.VegetationClass1 = reader.ReadInt32();
            tile.VegetationClass2 = reader.ReadInt32();
            // The value is stored as a whole percent, so 75 gives 0.75.
            tile.PercentageVegetationClass1 = reader.ReadInt32() / 100.0;
            tile.MaximumVegetationDensity = reader.ReadInt32() / 100.0;
            tile.VegetationClass1MinHeight = reader.ReadSingle();
            tile.VegetationClass1MaxHeight = reader.ReadSingle();
            tile.VegetationClass2MinHeight = reader.ReadSingle();
            tile.VegetationClass2MaxHeight = reader.ReadSingle();
            for (int i = 0; i < numBuildings; i++)
            {
                tile.AddObject(new AGNGenericBuilding { Position = ReadVector(reader), Direction = ReadVector(reader), Offset = ReadVector(reader) });
            }
            for (int i = 0; i < numVegetation; i++)
            {
                tile.AddObject(new AGNRectangularVegetationFS9 { Position = ReadVector(reader), Offset = ReadVector(reader) });
            }
            // This marker separates the vegetation records from the row-house block. Without it
            // the counts before it can't be told apart from garbage.
            if (reader.ReadInt32() != AGNEncoder9.FS2004Header)
            {
                throw new InvalidDataException();
            }
            tile.RowHouseTexture = ReadTexture(reader);
            int numRowHouses = reader.ReadInt32();
            for (int i = 0; i < numRowHouses; i++)
            {
                tile.AddObject(new AGNRowHouse { Position = ReadVector(reader), Direction = ReadVector(reader), Offset = ReadVector(reader) });
            }
            // The FS2004 layout must end in exactly 24 zero bytes. A longer or shorter tail, or
            // any non-zero byte in it, rejects the file.
            if (data.Length - reader.BaseStream.Position != 24 || Array.FindIndex(data, (int)reader.BaseStream.Position, b => b != 0) != -1)
            {
                throw new InvalidDataException();
            }
            return tile;
        }

        /// <summary>
        /// The four floor shares, stored as ints from 0 to 20.
        /// </summary>
        private static void ReadFloorShares(BinaryReader reader, AGNTile tile)
        {
            double[] shares = new double[4];
            for (int i = 0; i < 4; i++)
            {
                int share = reader.ReadInt32();
                // Shares come in steps of 1/20, so 5 gives 0.25.
                if (share < 0 || share > 20)
                {
                    throw new InvalidDataException();
                }
                shares[i] = share / 20.0;
            }
            tile.Percentage12Floor = shares[0];
            tile.Percentage35Floor = shares[1];
            tile.Percentage68Floor = shares[2];
            tile.Percentage912Floor = shares[3];
        }

        private static string ReadTexture(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            // The length is bounded by the bytes left, so a corrupt length is rejected instead of
            // read short.
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new InvalidDataException();
            }
            // A zero length means no texture. Directory and extension are dropped.
            return length == 0 ? null : Path.GetFileNameWithoutExtension(Encoding.ASCII.GetString(reader.ReadBytes(length)));
        }

        /// <summary>
        /// Reads each chunk of a list chunk: a GUID, then the objects of that GUID up to the chunk's end.
        /// </summary>
        private static void ReadGroups(RIFFSection list, AGNTile tile, Func<Guid, BinaryReader, AGNObject> read)
        {
            foreach (RIFFSection group in list.Children)
            {
                BinaryReader reader = new BinaryReader(new MemoryStream(group.Data));
                byte[] guid = reader.ReadBytes(16);
                // ReadBytes returns a short array at the end of the stream instead of throwing, so
                // the length is checked here.
                if (guid.Length < 16)
                {
                    throw new EndOfStreamException();
                }
                // Objects fill the chunk to its end. A partial last object throws
                // EndOfStreamException.
                while (reader.BaseStream.Position < group.Data.Length)
                {
                    tile.AddObject(read(new Guid(guid), reader));
                }
            }
        }

        private static Vector3d ReadVector(BinaryReader reader)
        {
            float x = reader.ReadSingle();
            // X is read in its own statement so the read order is plain. Z is always 0, because
            // the files store only two coordinates.
            return new Vector3d(x, reader.ReadSingle(), 0.0);
        }

        private static Vector3d[] ReadVertices(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            // Each vertex takes 8 bytes, so 40 bytes left allows at most 5. A larger count is
            // rejected before the array is allocated.
            if (count < 0 || count > (reader.BaseStream.Length - reader.BaseStream.Position) / 8)
            {
                throw new InvalidDataException();
            }
            Vector3d[] vertices = new Vector3d[count];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = ReadVector(reader);
            }
            return vertices;
        }
    }
}
