using System;
using System.Diagnostics;
using System.IO;
using EvviRex.Autogen;
using EvviRex.ObjectModel3D;
using Xunit;

namespace EvviRex.Tests
{
    public class AutogenTests : IDisposable
    {
        private const string Cell = "001332223121112";

        // Every class an FSX tile holds, two objects each, in the order agn2txt prints them.
        private const string FsxTile =
            "Version 1091777331\n" +
            "Location " + Cell + "\n" +
            "AGNGenericBuildingTexture genb01\n" +
            "AGNRowHouseTexture rowh02\n" +
            "AGNBuildingHeight 0.5 0.25 0.15 0.1\n" +
            "AGNGenericBuilding 11111111-2222-3333-4444-555555555555 -0.25 0.125 1 0 0.01 0.02\n" +
            "AGNGenericBuilding 11111111-2222-3333-4444-555555555555 0.3 -0.1 0.6 0.8 0.015 0.005\n" +
            "AGNGenericBuilding aaaaaaaa-2222-3333-4444-555555555555 0.1 0.2 0 1 0.02 0.01\n" +
            "AGNLibraryObject bbbbbbbb-2222-3333-4444-555555555555 0.05 -0.05 1 0 0.001 0.001\n" +
            "AGNLibraryObject cccccccc-2222-3333-4444-555555555555 -0.4 0.4 0 -1 0.001 0.001\n" +
            "AGNPolyBuilding dddddddd-2222-3333-4444-555555555555 0.002 0.1 0.1 0.2 0.1 0.2 0.2 0.1 0.1\n" +
            "AGNPolyBuilding dddddddd-2222-3333-4444-555555555555 0.003 0.5 0.5 0.6 0.55\n" +
            "AGNPolyVegetation eeeeeeee-2222-3333-4444-555555555555 0.3 0.3 0.4 0.3 0.4 0.4 0.3 0.3\n" +
            "AGNPolyVegetation ffffffff-2222-3333-4444-555555555555 0.7 0.7 0.9 0.7 0.8 0.9 0.7 0.7\n" +
            "AGNRectangularVegetation 12345678-2222-3333-4444-555555555555 -0.2 -0.2 0.1 0.05\n" +
            "AGNRectangularVegetation 00000000-0000-0000-0000-000000000000 0.2 0.2 0.05 0.1\n" +
            "AGNRowHouse -0.1 0.3 1 0 0.02 0.005\n" +
            "AGNRowHouse 0.15 0.35 0 1 0.01 0.004\n";

        // Every class and setting an FS2004 tile holds.
        private const string Fs9Tile =
            "Version 0\n" +
            "Location " + Cell + "\n" +
            "AGNGenericBuildingTexture genb01\n" +
            "AGNRowHouseTexture rowh02\n" +
            "AGNBuildingHeight 0.5 0.25 0.15 0.1\n" +
            "AGNVegetationClasses 3 7\n" +
            "AGNVegetationDensity 0.6 0.85\n" +
            "AGNVegetationHeights 4.5 12 6 20.25\n" +
            "AGNGenericBuilding 00000000-0000-0000-0000-000000000000 -0.25 0.125 1 0 0.01 0.02\n" +
            "AGNGenericBuilding 00000000-0000-0000-0000-000000000000 0.3 -0.1 0.6 0.8 0.015 0.005\n" +
            "AGNRectangularVegetationFS9 -0.2 -0.2 0.1 0.05\n" +
            "AGNRectangularVegetationFS9 0.2 0.2 0.05 0.1\n" +
            "AGNRowHouse -0.1 0.3 1 0 0.02 0.005\n" +
            "AGNRowHouse 0.15 0.35 0 1 0.01 0.004\n";

        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-autogen-" + Guid.NewGuid().ToString("N"));

        public AutogenTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs a tool of the build under mono, as a user does, and returns what it prints.
        /// </summary>
        internal static string Run(string tool, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tool + ".exe") + "\" " +
                string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return output.Replace("\r\n", "\n");
            }
        }

        private string Write(string name, string text)
        {
            string file = Path.Combine(dir, name);
            File.WriteAllText(file, text);
            return file;
        }

        [Theory]
        [InlineData("txt2agnx", FsxTile, true)]
        [InlineData("txt2agn9", Fs9Tile, false)]
        [InlineData("txt2agn", FsxTile, true)]
        [InlineData("txt2agn", Fs9Tile, false)]
        public void ToolCompilesTileThatAgn2txtPrintsBack(string tool, string text, bool fsx)
        {
            string output = Path.Combine(dir, "out");
            Run(tool, Write("tile.txt", text), output);

            string agn = Path.Combine(output, Cell + "an.agn");
            byte[] head = new byte[4];
            Array.Copy(File.ReadAllBytes(agn), head, 4);
            Assert.Equal(fsx, System.Text.Encoding.ASCII.GetString(head) == "RIFF");
            Assert.Equal(text, Run("agn2txt", agn));
        }

        [Theory]
        [InlineData("txt2agnx", "Usage: txt2agnx <txtfile> <agnfolder>")]
        [InlineData("txt2agn9", "Usage: txt2agn9 <txtfile> <agnfolder>")]
        [InlineData("txt2agn", "Usage: txt2agn <txtfile> <agnfolder>")]
        [InlineData("agn2txt", "Usage: agn2txt <agnfile>")]
        public void ToolPrintsUsageOnWrongArguments(string tool, string usage)
        {
            Assert.Contains(usage, Run(tool, Write("tile.txt", FsxTile), dir, dir));
            Assert.Single(Directory.GetFiles(dir));
        }

        private string WriteBytes(string name, byte[] data, int length)
        {
            string file = Path.Combine(dir, name);
            byte[] part = new byte[length];
            Array.Copy(data, part, length);
            File.WriteAllBytes(file, part);
            return file;
        }

        [Fact]
        public void DecoderRefusesFilesOfNeitherFormat()
        {
            AGNTile tile = AGNTile.ParseTXT(Write("tile.txt", FsxTile));
            new AGNEncoderX().Encode(tile, Path.Combine(dir, "x"));
            new AGNEncoder9().Encode(tile, Path.Combine(dir, "9"));
            byte[] fsx = File.ReadAllBytes(Path.Combine(dir, "x", Cell + "an.agn"));
            byte[] fs9 = File.ReadAllBytes(Path.Combine(dir, "9", Cell + "an.agn"));
            AGNDecoder decoder = new AGNDecoder();
            Assert.Equal(Cell, decoder.Decode(Path.Combine(dir, "9", Cell + "an.agn")).LOD);

            string text = Write("textan.agn", FsxTile);
            Assert.Equal(text + " is not a supported AGN file\n", Run("agn2txt", text));
            Assert.Null(decoder.Decode(Path.Combine(dir, "missingan.agn")));
            Assert.Null(decoder.Decode(WriteBytes("emptyan.agn", fsx, 0)));
            Assert.Null(decoder.Decode(WriteBytes("cutxan.agn", fsx, fsx.Length - 10)));
            Assert.Null(decoder.Decode(WriteBytes("cut9an.agn", fs9, fs9.Length - 1)));
            fsx[8] = (byte)'M';
            Assert.Null(decoder.Decode(WriteBytes("mdlan.agn", fsx, fsx.Length)));
        }

        [Fact]
        public void TerrainLODNamesTheCellAndGivesLocalCoordinates()
        {
            // Cell u = 7278, v = 4049; the point lies a quarter across and three quarters down.
            double width = 120.0 / 8192.0;
            double height = 90.0 / 8192.0;
            TerrainLOD lod = TerrainLOD.GetFromCoordinate(new Vector3d(-180.0 + (7278 + 0.25) * width, 90.0 - (4049 + 0.75) * height, 0.0));

            Assert.Equal(Cell, lod.Name);
            Assert.Equal(width, lod.Size.x, 12);
            Assert.Equal(height, lod.Size.y, 12);
            Vector3d corner = lod.ToLocalCoordinates(new Vector3d(-180.0 + 7278.5 * width, 90.0 - 4049.25 * height, 0.0));
            Assert.Equal(0.5, corner.x, 9);
            Assert.Equal(0.25, corner.y, 9);
            Vector3d centre = lod.ToLocalCoordinatesCenter(new Vector3d(-180.0 + 7278.5 * width, 90.0 - 4049.25 * height, 0.0));
            Assert.Equal(0.0, centre.x, 9);
            Assert.Equal(-0.25, centre.y, 9);
            Assert.Equal("000000000000000", TerrainLOD.GetFromCoordinate(new Vector3d(-179.999, 89.999, 0.0)).Name);
        }

        [Theory]
        [InlineData("AGNRowHouse 0.1 0.2 1 0 0.02", "AGNRowHouse takes 6 values, not 5")]
        [InlineData("AGNRectangularVegetationFS9 0.1 0,2 0.1 0.05", "AGNRectangularVegetationFS9: '0,2' is not a number")]
        [InlineData("AGNVegetationClasses 3 7.5", "AGNVegetationClasses: '7.5' is not a number")]
        [InlineData("AGNPolyVegetation eeeeeeee-2222-3333-4444-555555555555 0.3 0.3 0.4", "AGNPolyVegetation takes 1 values and x y pairs, not 4")]
        [InlineData("AGNTree 0.1 0.2", "AGNTree")]
        public void ParseTXTReportsTheBadLine(string line, string message)
        {
            string file = Write("tile.txt", "# comment\n\nLocation " + Cell + "\n" + line + "\n");
            FormatException e = Assert.Throws<FormatException>(() => AGNTile.ParseTXT(file));
            Assert.StartsWith(file + ", line 4: ", e.Message);
            Assert.Contains(message, e.Message);
        }

        [Fact]
        public void EncodersLeaveOutWhatTheirFormatCantHold()
        {
            // Built as scenProc does: each object is added first and filled afterwards.
            AGNTile tile = new AGNTile();
            Assert.Null(tile.LOD);
            tile.LOD = TerrainLOD.GetFromCoordinate(new Vector3d(5.0, 52.0, 0.0)).Name;
            tile.GenericBuildingTexture = "tex";
            AGNRectangularVegetation veg = new AGNRectangularVegetation();
            tile.AddObject(veg);
            veg.Position = new Vector3d(0.25, -0.25, 0.0);
            veg.Offset = new Vector3d(0.125, 0.5, 0.0);
            AGNPolyBuilding poly = new AGNPolyBuilding();
            tile.AddObject(poly);
            poly.ExtrusionDepth = 0.5;
            foreach (double[] p in new double[][] { new double[] { 0.1, 0.1 }, new double[] { 0.2, 0.1 }, new double[] { 0.2, 0.2 }, new double[] { 0.1, 0.1 } })
            {
                poly.AddVertex(new Vector3d(p[0], p[1], 0.0));
            }
            tile.AddObject(new AGNLibraryObject { Position = new Vector3d(), Direction = new Vector3d(1.0, 0.0, 0.0), Offset = new Vector3d() });
            tile.AddObject(new AGNRectangularVegetationFS9 { Position = new Vector3d(), Offset = new Vector3d(0.5, 0.5, 0.0) });

            new AGNEncoder9().Encode(tile, dir);
            string file = Path.Combine(dir, tile.LOD + "an.agn");
            Assert.Contains("tex.bmp", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(file)));
            AGNTile fs9 = new AGNDecoder().Decode(file);
            Assert.Equal("tex", fs9.GenericBuildingTexture);
            Assert.Equal(AGNTile.VersionFS2004, fs9.Version);
            Assert.Empty(fs9.GetObjects<AGNPolyBuilding>());
            Assert.Empty(fs9.GetObjects<AGNLibraryObject>());
            Assert.Empty(fs9.GetObjects<AGNRectangularVegetation>());
            AGNRectangularVegetationFS9 rect = (AGNRectangularVegetationFS9)fs9.GetObjects<AGNRectangularVegetationFS9>()[0];
            Assert.Equal(2, fs9.GetObjects<AGNRectangularVegetationFS9>().Count);
            Assert.Equal(0.25, rect.Position.x);
            Assert.Equal(0.5, rect.Offset.y);

            new AGNEncoderX().Encode(tile, dir);
            AGNTile fsx = new AGNDecoder().Decode(file);
            Assert.Empty(fsx.GetObjects<AGNRectangularVegetationFS9>());
            Assert.Single(fsx.GetObjects<AGNRectangularVegetation>());
            Assert.Single(fsx.GetObjects<AGNLibraryObject>());
            AGNPolyBuilding decoded = (AGNPolyBuilding)fsx.GetObjects<AGNPolyBuilding>()[0];
            Assert.True(decoded.Closed);
            Assert.Equal(4, decoded.NumVertices);
            Assert.Equal(0.5, decoded.ExtrusionDepth);
        }
    }
}
