using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using EvviRex.ObjectConverter;
using EvviRex.ObjectModel3D;
using NetTopologySuite.Features;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Point = NetTopologySuite.Geometries.Point;
using Xunit;

namespace EvviRex.Tests
{
    [Collection("Settings")]
    public class ConverterTests : IDisposable
    {
        private static readonly Guid HangarGuid = new Guid("6c71fb6f-dccd-11cf-85cc-000026102040");
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-conv-" + Guid.NewGuid().ToString("N"));

        public ConverterTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "mdl"));
            Directory.CreateDirectory(Path.Combine(dir, "api"));
            // An FSX model file with the model's GUID and name and one empty scene graph node.
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "mdl", "hangar.mdl")), Encoding.ASCII))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(4 + 8 + 16 + 8 + 8 + 8 + 8 + 8 + 64 + 8 + 8 + 8 + 2);
                w.Write(Encoding.ASCII.GetBytes("MDLX"));
                w.Write(Encoding.ASCII.GetBytes("MDLG")); w.Write(16); w.Write(HangarGuid.ToByteArray());
                w.Write(Encoding.ASCII.GetBytes("MDLN")); w.Write(8); w.Write(Encoding.ASCII.GetBytes("Hangar\0\0"));
                w.Write(Encoding.ASCII.GetBytes("SCEN")); w.Write(8); w.Write(-1); w.Write(0xFFFF);
                w.Write(Encoding.ASCII.GetBytes("TRAN")); w.Write(64);
                foreach (float f in new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }) w.Write(f);
                w.Write(Encoding.ASCII.GetBytes("AMAP")); w.Write(8); w.Write(0L);
                w.Write(Encoding.ASCII.GetBytes("SGAL")); w.Write(2); w.Write((short)-1);
            }
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ScasmMacrosBecomeLibraryObjectsOfTheirModels()
        {
            string sca = Write("places.sca",
                "Header( 1 48 47 9 8 )",
                "Macro( hangar.api 47:30:00 8:30:00 0 1.5 90 ) ; the hangar",
                "Macro( tower.api 47:31:00 8:31:00 0 1 0 )",
                "Macro( shed.api 47:32:00 8:32:00 0 1 0 )");
            File.WriteAllText(Path.Combine(dir, "api", "shed.api"), "");
            string xml = Path.Combine(dir, "places.xml");

            new Sca2XmlConverter().ConvertSCA2XML(sca, xml, Path.Combine(dir, "mdl"), Path.Combine(dir, "api"));

            // Models found in neither folder, or an API file of no known model, are left out.
            XmlDocument doc = new XmlDocument();
            doc.Load(xml);
            XmlElement obj = (XmlElement)doc.DocumentElement.SelectSingleNode("SceneryObject");
            Assert.Single(doc.DocumentElement.SelectNodes("SceneryObject"));
            Assert.Equal("47 30 00", obj.GetAttribute("lat"));
            Assert.Equal("8 30 00", obj.GetAttribute("lon"));
            Assert.Equal("90", obj.GetAttribute("heading"));
            XmlElement lib = (XmlElement)obj.SelectSingleNode("LibraryObject");
            Assert.Equal("{6C71FB6F-DCCD-11CF-85CC-000026102040}", lib.GetAttribute("name"));
            Assert.Equal("1.5", lib.GetAttribute("scale"));
        }

        [Fact]
        public void PlacementsBecomePointsWithTheirAttributes()
        {
            string xml = Write("places.xml",
                "<FSData version=\"9.0\">",
                "<SceneryObject lat=\"47.5\" lon=\"8.5\" alt=\"100F\" pitch=\"0\" bank=\"1\" heading=\"90\" imageComplexity=\"VERY_SPARSE\" altitudeIsAgl=\"TRUE\">",
                "  <LibraryObject name=\"{6C71FB6F-DCCD-11CF-85CC-000026102040}\" scale=\"2\"/>",
                "  <LibraryObject name=\"{00000000-0000-0000-0000-000000000001}\" scale=\"1\"/>",
                "</SceneryObject>",
                "<SceneryObject lat=\"47.6\" lon=\"8.6\" alt=\"10M\" pitch=\"0\" bank=\"0\" heading=\"45\" imageComplexity=\"SPARSE\" altitudeIsAgl=\"FALSE\">",
                "  <GenericBuilding scale=\"2\"><RectangularBuilding sizeX=\"10\" sizeZ=\"20\" sizeBottomY=\"3\" sizeWindowY=\"4\" sizeTopY=\"1\"/></GenericBuilding>",
                "</SceneryObject>",
                "</FSData>");
            string shp = Path.Combine(dir, "places.shp");

            new Xml2ShpConverter().ConvertXML2SHP(xml, shp, Path.Combine(dir, "mdl"));

            Feature[] points = NetTopologySuite.IO.Esri.Shapefile.ReadAllFeatures(shp);
            Assert.Equal(3, points.Length);
            Assert.Equal(new Coordinate(8.5, 47.5), ((Point)points[0].Geometry).Coordinate);
            Assert.Equal(new Coordinate(8.6, 47.6), ((Point)points[2].Geometry).Coordinate);
            // A known GUID gets its model file name as code, an unknown one its GUID.
            Assert.Equal("hangar", points[0].Attributes["code"]);
            Assert.Equal("{00000000-0000-0000-0000-000000000001}", points[1].Attributes["code"]);
            Assert.Equal(30.48, (double)points[0].Attributes["alt"], 6);
            Assert.Equal(90.0, (double)points[0].Attributes["aoo"], 6);
            Assert.Equal(2.0, (double)points[0].Attributes["Scale"], 6);
            Assert.Equal("TRUE", points[0].Attributes["altIsAgl"]);
            // A generic building is measured at its scale and marked as such.
            Assert.Equal("scattered_cx_buildings", points[2].Attributes["code"]);
            Assert.Equal(20.0, (double)points[2].Attributes["len"], 6);
            Assert.Equal(40.0, (double)points[2].Attributes["wid"], 6);
            Assert.Equal(16.0, (double)points[2].Attributes["hgt"], 6);
            Assert.Equal(1.0, (double)points[2].Attributes["Scale"], 6);

            // Without the model folder every code is the GUID itself.
            new Xml2ShpConverter().ConvertXML2SHP(xml, shp, Path.Combine(dir, "none"));
            Assert.Equal("{6c71fb6f-dccd-11cf-85cc-000026102040}", NetTopologySuite.IO.Esri.Shapefile.ReadAllFeatures(shp)[0].Attributes["code"]);
        }

        [Fact]
        public void ApronsBecomeSurfaceTypeAreas()
        {
            string xml = Write("airport.xml",
                "<FSData><Airport><Aprons><Apron>",
                "<Vertex lat=\"52.000\" lon=\"4.000\"/><Vertex lat=\"52.000\" lon=\"4.002\"/>",
                "<Vertex lat=\"52.001\" lon=\"4.002\"/><Vertex lat=\"52.001\" lon=\"4.000\"/>",
                "</Apron></Aprons></Airport></FSData>");
            string sca = Path.Combine(dir, "apron.sca");

            new Xml2SurfaceTypeConverter().ConvertXML2SCA(xml, sca);

            List<string> lines = File.ReadAllLines(sca).ToList();
            Assert.Equal("Header( 1 52.001 52 4.002 4 )", lines[0]);
            Assert.Equal("LatRange( 52 52.001 )", lines[1]);
            Assert.Equal("Area( 5 52.0005 4.001 22 )", lines[2]);
            // Two triangles, corners in decimetres around the apron's middle.
            Assert.Equal(2, lines.Count(l => l.StartsWith("SenseBorder(")));
            double halfX = 0.001 * Math.PI / 180 * 6378134.344407706 * Math.Cos(52.0005 * Math.PI / 180) * 10;
            double halfY = 0.0005 * Math.PI / 180 * 6367311.808277457 * 10;
            List<string> corners = lines.Skip(4).Take(10).Where(l => char.IsDigit(l.TrimStart('-')[0])).ToList();
            Assert.All(corners, c => Assert.Contains(c, new[] { -1, 1 }.SelectMany(sx => new[] { -1, 1 }.Select(sy => string.Format("{0} {1}", Math.Round(sx * halfX), Math.Round(sy * halfY))))));
            Assert.Equal(new[] { ":st", "SurfaceType( 0 20000 20000 0 )", "EndA" }, lines.Skip(lines.Count - 4).Take(3));

            File.WriteAllText(xml, "<FSData><Airport/></FSData>");
            File.Delete(sca);
            new Xml2SurfaceTypeConverter().ConvertXML2SCA(xml, sca);
            Assert.False(File.Exists(sca));
        }

        [Fact]
        public void ModelsAreNamedAfterTheirLibraryFile()
        {
            string xml = Write("library.xml",
                "<FSData>",
                "<ModelData name=\"6C71FB6F11CFDCCD0000CC8540201026\" sourceFile=\"models\\Hangar_Big.mdl\"/>",
                "<ModelData sourceFile=\"nameless.mdl\"/>",
                "</FSData>");
            ObjectModel known = new ObjectModel() { GUID = HangarGuid, Name = "model1" };
            ObjectModel other = new ObjectModel() { GUID = Guid.NewGuid(), Name = "model2" };

            new MatchFileNames().MatchNames(xml, new List<ObjectModel>() { known, other });

            Assert.Equal("hangar_big", known.Name);
            Assert.Equal("model2", other.Name);
        }
    }
}
