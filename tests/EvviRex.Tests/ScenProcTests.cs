/*
 * Runs scenery processor scripts end to end and checks what they leave behind. Each test writes a
 * script and its input files into a fresh temporary folder, then runs them through
 * SceneryProcessor.ProcessFile while a Log listener on EventDistributor gathers the messages. It
 * then reads back the exported shapefiles or the decoded AGN tiles to check geometry and
 * attributes. Run fails a test when any error was logged or the finish message is missing.
 * WithPaths and InWindow swap the stored SDK and FSX paths and open the MainWindow for the editor
 * tests, restoring both afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Catfood.Shapefile;
using DigitalRune.Windows.TextEditor;
using DigitalRune.Windows.TextEditor.Markers;
using EvviRex.Autogen;
using EvviRex.Interfaces;
using EvviRex.scenProc;
using MapTools;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Scenery processor scripts run through SceneryProcessor, as the main window runs them. The
    /// processor moves the working folder to the script's folder, so the class runs alone.
    /// </summary>
    [Collection("Settings")]
    public class ScenProcTests : IDisposable
    {
        /// <summary>
        /// A fixed GUID in braces for the steps that ask for one; ScriptLinesAreChecked shows that
        /// a step with a non-GUID value in this place fails the line check.
        /// </summary>
        private const string Guid1 = "{11111111-2222-3333-4444-555555555555}";

        // Two AGN cells: the cell border runs at longitude 5.009765625. A forest, three roads (two
        // on the same nodes, one on the forest's first edge), a bench and a building.
        private const string Osm =
            "<osm version=\"0.6\">\n" +
            "<node id=\"1\" lat=\"52.001\" lon=\"5.001\"/><node id=\"2\" lat=\"52.001\" lon=\"5.002\"/>\n" +
            "<node id=\"3\" lat=\"52.002\" lon=\"5.002\"/><node id=\"4\" lat=\"52.002\" lon=\"5.001\"/>\n" +
            "<node id=\"5\" lat=\"52.003\" lon=\"5.003\"/><node id=\"6\" lat=\"52.003\" lon=\"5.015\"/>\n" +
            "<node id=\"7\" lat=\"52.004\" lon=\"5.004\"><tag k=\"amenity\" v=\"bench\"/></node>\n" +
            "<node id=\"8\" lat=\"52.005\" lon=\"5.015\"/><node id=\"9\" lat=\"52.005\" lon=\"5.0153\"/>\n" +
            "<node id=\"10\" lat=\"52.0051\" lon=\"5.0153\"/><node id=\"11\" lat=\"52.0051\" lon=\"5.015\"/>\n" +
            "<way id=\"100\"><nd ref=\"1\"/><nd ref=\"2\"/><nd ref=\"3\"/><nd ref=\"4\"/><nd ref=\"1\"/><tag k=\"landuse\" v=\"forest\"/></way>\n" +
            "<way id=\"101\"><nd ref=\"5\"/><nd ref=\"6\"/><tag k=\"highway\" v=\"residential\"/></way>\n" +
            "<way id=\"102\"><nd ref=\"5\"/><nd ref=\"6\"/><tag k=\"highway\" v=\"service\"/></way>\n" +
            "<way id=\"103\"><nd ref=\"1\"/><nd ref=\"2\"/><tag k=\"highway\" v=\"track\"/></way>\n" +
            "<way id=\"104\"><nd ref=\"8\"/><nd ref=\"9\"/><nd ref=\"10\"/><nd ref=\"11\"/><nd ref=\"8\"/><tag k=\"building\" v=\"yes\"/></way>\n" +
            "</osm>\n";

        /// <summary>
        /// Each test instance builds its own folder with a new GUID in the name, so one test never
        /// reads another test's scripts or exported files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-scenproc-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Taken when the instance is built, before any script runs, because ProcessFile moves the
        /// working folder into dir and Dispose must move it back.
        /// </summary>
        private readonly string startFolder = Directory.GetCurrentDirectory();

        public ScenProcTests()
        {
            // WRITEAGNFILES needs an existing target folder ("WRITEAGNFILES|FSX|missing" fails the
            // check), so "out" is made up front.
            Directory.CreateDirectory(Path.Combine(dir, "out"));
            // Most tests import this area as it is; SplitGridPlacesAPointOutsideTheOtherFeatures
            // overwrites it with one more node.
            File.WriteAllText(Path.Combine(dir, "area.osm"), Osm);
        }

        public void Dispose()
        {
            // The working folder is moved out of dir first, since the processor left it inside the
            // folder that is deleted next.
            Directory.SetCurrentDirectory(startFolder);
            // Recursive delete removes the script, inputs and every exported shapefile or AGN file
            // together.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes down the log messages sent on the test's own thread.
        /// </summary>
        private class Log : ReceiveEventLogMessage
        {
            /// <summary>
            /// Holds every message below error level; Run looks for the finish line here, and some
            /// tests look for the timing lines of single steps.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            public readonly List<string> Errors = new List<string>();
            /// <summary>
            /// Set when the Log is created, which Run does on the test's thread just before
            /// ProcessFile.
            /// </summary>
            private readonly int thread = Thread.CurrentThread.ManagedThreadId;

            public void OnEventLogMessage(string message, string sender, DateTime time, EventLogLevel level)
            {
                // The distributor is shared, so messages raised on any other thread are ignored
                // and Errors holds only what this run reported on the calling thread.
                if (Thread.CurrentThread.ManagedThreadId == thread)
                {
                    (level == EventLogLevel.Error ? Errors : Messages).Add(message);
                }
            }
        }

        /// <summary>
        /// Runs the script lines and checks that every step ran without an error.
        /// </summary>
        private Log Run(params string[] lines)
        {
            // The script is always test.spc in dir and is overwritten on each call, so a test may
            // call Run several times. Relative file names in the lines resolve against dir because
            // the processor moves the working folder to the script's folder.
            string script = Path.Combine(dir, "test.spc");
            File.WriteAllLines(script, lines);
            Log log = new Log();
            // The log listens only while ProcessFile runs, so messages from later runs do not
            // reach it.
            EventDistributor.Instance.RegisterComponent(log);
            new SceneryProcessor().ProcessFile(script);
            EventDistributor.Instance.UnRegisterComponent(log);
            // Any error fails the test, even when the processor carried on past the failing step.
            Assert.Empty(log.Errors);
            // The exact finish line proves the processor reached the end of the script rather than
            // stopping early.
            Assert.Contains("scenProc finished processing", log.Messages);
            return log;
        }

        /// <summary>
        /// The name is the export base plus a cell number and a kind suffix; in these tests "_a"
        /// holds the polygons, "_l" the lines and "_p" the points, e.g. "x_0_a" for areas in cell
        /// 0.
        /// </summary>
        private List<Shape> ReadShp(string name)
        {
            string file = Path.Combine(dir, name + ".shp");
            // A kind or cell that was not exported counts as an empty list instead of throwing, so
            // tests can add counts across all three kinds.
            if (!File.Exists(file))
            {
                return new List<Shape>();
            }
            using (Shapefile shp = new Shapefile(file, null))
            {
                // The list is built before the using block closes the shapefile, so the shapes are
                // read while the file is still open.
                return shp.ToList();
            }
        }

        private static string Field(Shape shape, string name)
        {
            // Looks up a DBF column by its exact name and returns its value as trimmed text,
            // because DBF text fields are padded. It returns null when the column is missing or
            // the value is DB null; numbers also come back as text, which is why height is parsed
            // with the invariant culture.
            return Enumerable.Range(0, shape.DataRecord.FieldCount).Where(i => shape.DataRecord.GetName(i) == name)
                .Select(i => shape.DataRecord.IsDBNull(i) ? null : shape.DataRecord.GetValue(i).ToString().Trim()).FirstOrDefault();
        }

        private static IEnumerable<PointD> Points(Shape shape)
        {
            // A point yields its one position; a polygon or polyline yields every vertex of every
            // part in order. Any other shape type fails on the cast to ShapePolyLine.
            return shape is ShapePoint ? new[] { ((ShapePoint)shape).Point }
                : (shape is ShapePolygon ? ((ShapePolygon)shape).Parts : ((ShapePolyLine)shape).Parts).SelectMany(p => p);
        }

        /// <summary>
        /// Runs the action with the SDK and FSX paths set to the folders given, then puts the old
        /// paths back.
        /// </summary>
        private static void WithPaths(string sdk, string fsx, Action action)
        {
            // Creates the processor's settings class by its full name through reflection; the true
            // argument lets Activator use a non-public constructor.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)Activator.CreateInstance(typeof(SceneryProcessor).Assembly.GetType("EvviRex.scenProc.scenProcSettings"), true);
            object oldSdk = settings["SDKPath"];
            object oldFsx = settings["FSXPath"];
            settings["SDKPath"] = sdk;
            settings["FSXPath"] = fsx;
            // Saved before the action and saved again in the finally block, so the stored paths
            // are the test's while the action runs and the old ones afterwards, even when the
            // action throws.
            settings.Save();
            try
            {
                action();
            }
            finally
            {
                settings["SDKPath"] = oldSdk;
                settings["FSXPath"] = oldFsx;
                settings.Save();
            }
        }

        /// <summary>
        /// Opens the main window with the arguments, as the program starts it, runs the job and
        /// closes the window again, which takes it off the event distributor.
        /// </summary>
        private void InWindow(string[] args, Action<MainWindow, TextEditorControl> job)
        {
            // Both paths point at the test folder for as long as the window is open.
            WithPaths(dir, dir, delegate
            {
                // The arguments are read like the program's command line: first the script path,
                // then optionally "/run", as
                // RunArgumentLocksTheWindowAndKeepsItOpenWhenTheRunFails passes.
                MainWindow window = new MainWindow(args);
                window.Show();
                try
                {
                    // RendererTests.Field reads a private field by name; txtConfiguration is the
                    // editor that holds the script text.
                    job(window, RendererTests.Field<TextEditorControl>(window, "txtConfiguration"));
                }
                finally
                {
                    // Closed in finally, so a failing job still takes the window off the
                    // distributor before the next test.
                    window.Close();
                }
            });
        }

        private AGNTile Decode(string folder)
        {
            // Assert.Single fails the test when the script wrote no tile or several, e.g. when the
            // features fall into two AGN cells.
            string[] files = Directory.GetFiles(Path.Combine(dir, folder), "*.agn");
            Assert.Single(files);
            return new AGNDecoder().Decode(files[0]);
        }

        /// <summary>
        /// Both halves run IMPORTSHP and then EXPORTSHP; the first checks reprojection and
        /// attributes, the second checks holes and multipart shapes without reprojection.
        /// </summary>
        [Fact]
        public void ImportShpReprojectsAndKeepsFields()
        {
            // The shp and dbf handles are native ShapeLib handles; they are closed below before
            // the script runs, so the files are complete on disk.
            IntPtr shp = ShapeLib.SHPCreate(Path.Combine(dir, "utm"), ShapeLib.ShapeType.Polygon);
            IntPtr dbf = ShapeLib.DBFCreate(Path.Combine(dir, "utm"));
            ShapeLib.DBFAddField(dbf, "name", ShapeLib.DBFFieldType.STRING, 20, 0);
            ShapeLib.DBFAddField(dbf, "height", ShapeLib.DBFFieldType.DOUBLE, 10, 2);
            // A triangle of four vertices in UTM metres, closed by repeating the first. Index -1
            // appends a new record, and the returned row number addresses its attributes in the
            // dbf.
            int row = ShapeLib.SHPWriteObject(shp, -1, ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Polygon, 4,
                new[] { 637359.9446, 637428.5835, 637425.5202, 637359.9446 }, new[] { 5763039.9087, 5763041.7990, 5763153.0055, 5763039.9087 }, new double[4]));
            ShapeLib.DBFWriteStringAttribute(dbf, row, 0, "hall");
            ShapeLib.DBFWriteDoubleAttribute(dbf, row, 1, 12.5);
            ShapeLib.SHPClose(shp);
            ShapeLib.DBFClose(dbf);

            // The proj string names the source projection; the importer turns the metres into
            // degrees, so one corner ends near 5.002 E, 52.002 N, as asserted below.
            Run("IMPORTSHP|utm.shp|+proj=utm +zone=31 +datum=WGS84 +units=m +no_defs", "EXPORTSHP|*|x");

            Shape hall = Assert.Single(ReadShp("x_0_a"));
            Assert.Equal("hall", Field(hall, "name"));
            Assert.Equal(12.5, double.Parse(Field(hall, "height"), System.Globalization.CultureInfo.InvariantCulture));
            // The importer adds a FROMFILE field holding the source file's name.
            Assert.Equal("utm.shp", Field(hall, "FROMFILE"));
            Assert.Contains(Points(hall), p => Math.Abs(p.X - 5.002) < 1e-6 && Math.Abs(p.Y - 52.002) < 1e-6);

            // A yard of two squares, the first with two holes, and a road in two parts.
            NetTopologySuite.Geometries.GeometryFactory factory = new NetTopologySuite.Geometries.GeometryFactory();
            // Each ring runs up, across and back down from (x, y), which is clockwise with y
            // pointing up. The holes are reversed to run the other way.
            Func<double, double, double, NetTopologySuite.Geometries.LinearRing> square = (x, y, side) => factory.CreateLinearRing(new[] {
                new NetTopologySuite.Geometries.Coordinate(x, y), new NetTopologySuite.Geometries.Coordinate(x, y + side), new NetTopologySuite.Geometries.Coordinate(x + side, y + side),
                new NetTopologySuite.Geometries.Coordinate(x + side, y), new NetTopologySuite.Geometries.Coordinate(x, y) });
            // One feature: a 10 by 10 square with two 2 by 2 holes, plus a second 10 by 10 square.
            NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(new[] { new NetTopologySuite.Features.Feature(factory.CreateMultiPolygon(new[] {
                factory.CreatePolygon(square(0, 0, 10), new[] { (NetTopologySuite.Geometries.LinearRing)square(2, 2, 2).Reverse(), (NetTopologySuite.Geometries.LinearRing)square(6, 6, 2).Reverse() }),
                factory.CreatePolygon(square(20, 0, 10)) }), new NetTopologySuite.Features.AttributesTable { { "name", "yard" } }) }, Path.Combine(dir, "yard.shp"));
            NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(new[] { new NetTopologySuite.Features.Feature(factory.CreateMultiLineString(new[] {
                factory.CreateLineString(new[] { new NetTopologySuite.Geometries.Coordinate(0, 20), new NetTopologySuite.Geometries.Coordinate(10, 20) }),
                factory.CreateLineString(new[] { new NetTopologySuite.Geometries.Coordinate(20, 20), new NetTopologySuite.Geometries.Coordinate(30, 20) }) }),
                new NetTopologySuite.Features.AttributesTable { { "name", "road" } }) }, Path.Combine(dir, "road.shp"));

            // NOREPROJ keeps the coordinates as written, so the sizes below stay in the file's
            // units.
            Run("IMPORTSHP|yard.shp|NOREPROJ", "IMPORTSHP|road.shp|NOREPROJ", "EXPORTSHP|*|y");

            List<Shape> yard = ReadShp("y_0_a");
            // Only a lower bound is checked on the shape count; the area sum below has to hold
            // however the yard comes out.
            Assert.True(yard.Count >= 2);
            Assert.All(yard, shape => Assert.Equal("yard", Field(shape, "name")));
            // Each ring's area comes from the shoelace formula and is made positive, so hole rings
            // kept as separate parts would add 4 each and give 208. The expected 192 is 100 − 4 −
            // 4 + 100, the yard with its holes taken out.
            Assert.Equal(192, yard.Cast<ShapePolygon>().SelectMany(shape => shape.Parts).Sum(ring =>
                Math.Abs(Enumerable.Range(0, ring.Length).Sum(i => ring[i].X * ring[(i + 1) % ring.Length].Y - ring[(i + 1) % ring.Length].X * ring[i].Y)) / 2), 6);
            // The two-part road comes back as two line shapes, each 10 units wide in x.
            Assert.Equal(new[] { 10.0, 10.0 }, ReadShp("y_0_l").Select(road => Points(road).Max(p => p.X) - Points(road).Min(p => p.X)));
        }

        [Fact]
        public void ImportOsmKeepsFeaturesWithinTheBox()
        {
            // The box runs from 5.0 to 5.01 in longitude and 52.0 to 52.01 in latitude. Roads 101
            // and 102 and the building reach 5.015, so only the forest, the track and the bench
            // are kept.
            Run("IMPORTOSM|area.osm|5.0;5.01;52.0;52.01|*", "EXPORTSHP|*|x");

            Assert.Equal("forest", Field(Assert.Single(ReadShp("x_0_a")), "landuse"));
            Assert.Equal("track", Field(Assert.Single(ReadShp("x_0_l")), "highway"));
            Assert.Equal("bench", Field(Assert.Single(ReadShp("x_0_p")), "amenity"));
        }

        [Fact]
        public void ImportOsmCutsInnerRingsOutOfMultipolygons()
        {
            File.WriteAllText(Path.Combine(dir, "multi.osm"), "<osm>\n" +
                "<node id=\"1\" lat=\"52.0\" lon=\"5.0\"/><node id=\"2\" lat=\"52.0\" lon=\"5.01\"/><node id=\"3\" lat=\"52.01\" lon=\"5.01\"/><node id=\"4\" lat=\"52.01\" lon=\"5.0\"/>\n" +
                "<node id=\"5\" lat=\"52.004\" lon=\"5.004\"/><node id=\"6\" lat=\"52.004\" lon=\"5.006\"/><node id=\"7\" lat=\"52.006\" lon=\"5.006\"/><node id=\"8\" lat=\"52.006\" lon=\"5.004\"/>\n" +
                "<way id=\"10\"><nd ref=\"1\"/><nd ref=\"2\"/><nd ref=\"3\"/><nd ref=\"4\"/><nd ref=\"1\"/></way>\n" +
                "<way id=\"11\"><nd ref=\"5\"/><nd ref=\"6\"/><nd ref=\"7\"/><nd ref=\"8\"/><nd ref=\"5\"/></way>\n" +
                "<relation id=\"20\"><member type=\"way\" ref=\"10\" role=\"outer\"/><member type=\"way\" ref=\"11\" role=\"inner\"/><tag k=\"type\" v=\"multipolygon\"/></relation>\n" +
                "</osm>\n");

            // With "*" in place of the box no area limit applies.
            Run("IMPORTOSM|multi.osm|*|landuse", "EXPORTSHP|*|x");

            // The hole leaves a polygon whose outline also runs through the inner ring's corners.
            List<Shape> shapes = ReadShp("x_0_a");
            Assert.NotEmpty(shapes);
            // (5.006, 52.004) is node 6, a corner of the inner way.
            Assert.Contains(shapes.SelectMany(Points), p => Math.Abs(p.X - 5.006) < 1e-9 && Math.Abs(p.Y - 52.004) < 1e-9);
        }

        [Fact]
        public void ImportDxfReadsEntitiesOfTheChosenLayersAndBlockInserts()
        {
            // DXF group code and value pairs: 0 starts an entity, 8 is the layer, 10/20/30 are
            // coordinates, 11/21 an end point or axis, 62 the colour, 42 a bulge or end angle, and
            // 40 a radius or axis ratio.
            string[] dxf =
            {
                "0", "SECTION", "2", "BLOCKS",
                "0", "BLOCK", "8", "0", "2", "B", "10", "0", "20", "0", "30", "0",
                "0", "POINT", "8", "roads", "10", "1", "20", "1", "30", "0",
                "0", "ENDBLK", "0", "ENDSEC",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "roads", "62", "1", "10", "0", "20", "0", "11", "10", "21", "0",
                "0", "LWPOLYLINE", "8", "buildings", "90", "4", "70", "1",
                "10", "0", "20", "0", "10", "10", "20", "0", "42", "1", "10", "10", "20", "10", "10", "0", "20", "10",
                "0", "ELLIPSE", "8", "roads", "10", "50", "20", "50", "11", "10", "21", "10", "40", "0.5", "41", "0", "42", "6.283185307",
                "0", "CIRCLE", "8", "trees", "10", "5", "20", "5", "40", "2",
                "0", "INSERT", "8", "0", "2", "B", "10", "100", "20", "200",
                "0", "ENDSEC", "0", "EOF"
            };
            File.WriteAllLines(Path.Combine(dir, "plan.dxf"), dxf);

            // Only the roads and buildings layers are read, so the circle on trees is dropped. The
            // block's point is on roads and is taken in through its INSERT on layer 0.
            Run("IMPORTDXF|plan.dxf|NOREPROJ|roads;buildings|polygons", "EXPORTSHP|*|x");

            List<Shape> lines = ReadShp("x_0_l");
            // The LINE and the ELLIPSE on roads; the ellipse is the second line shape.
            Assert.Equal(2, lines.Count);
            // COLOR carries the value of group 62.
            Assert.Equal("1", Field(lines[0], "COLOR"));
            // The ellipse starts at the end of its major axis, up and to the right of its centre.
            PointD start = Points(lines[1]).First();
            // Centre (50, 50) plus major axis end (10, 10) gives (60, 60).
            Assert.Equal(60, start.X, 6);
            Assert.Equal(60, start.Y, 6);
            // The bulge of 1 turns the edge from (10,0) to (10,10) into a half circle to the right.
            Shape building = Assert.Single(ReadShp("x_0_a"));
            // A bulge of 1 on the edge from (10,0) to (10,10) makes a half circle of radius 5
            // around (10,5), so the farthest x is 15.
            Assert.Equal(15, Points(building).Max(p => p.X), 2);
            PointD point = Points(Assert.Single(ReadShp("x_0_p"))).Single();
            // The block's point (1, 1) moved by the insert point (100, 200).
            Assert.Equal(101, point.X, 9);
            Assert.Equal(201, point.Y, 9);
        }

        [Fact]
        public void ImportDxfPlacesEachBlockInsertBeforeReprojecting()
        {
            // A file with no SECTION headers: one block holding a point at (1, 1), and two inserts
            // at the same UTM position.
            File.WriteAllLines(Path.Combine(dir, "blocks.dxf"), new[]
            {
                "0", "BLOCK", "8", "0", "2", "B", "10", "0", "20", "0", "0", "POINT", "8", "0", "10", "1", "20", "1", "0", "ENDBLK",
                "0", "INSERT", "8", "0", "2", "B", "10", "637359", "20", "5763039",
                "0", "INSERT", "8", "0", "2", "B", "10", "637359", "20", "5763039", "0", "EOF"
            });

            // The block offset of one metre is added in UTM metres before reprojection, so both
            // points land near 5.001 E, 52.001 N.
            Run("IMPORTDXF|blocks.dxf|+proj=utm +zone=31 +datum=WGS84 +units=m +no_defs|*", "EXPORTSHP|*|x");

            List<Shape> points = ReadShp("x_0_p");
            // Two inserts give two points even though they fall on the same spot.
            Assert.Equal(2, points.Count);
            Assert.All(points, p => Assert.Equal(5.001, Points(p).Single().X, 5));
            Assert.All(points, p => Assert.Equal(52.001, Points(p).Single().Y, 5));
            Assert.All(points, p => Assert.Equal("blocks.dxf", Field(p, "FROMFILE")));
        }

        [Fact]
        public void AddAttributeAppendsOrReplaces()
        {
            // ADDATTRIBUTE takes a filter, a name, a value and an optional "replace". The forest
            // matches the first two steps and gets "green;wood". The building gets "green" from
            // FTYPE=POLYGON, which "replace" then overwrites with "house".
            Run("IMPORTOSM|area.osm|*|landuse;building",
                "ADDATTRIBUTE|FTYPE=POLYGON|kind|green",
                "ADDATTRIBUTE|landuse=forest|kind|wood",
                "ADDATTRIBUTE|building=yes|kind|house|replace",
                "EXPORTSHP|*|x");

            List<Shape> shapes = ReadShp("x_0_a");
            Assert.Equal(new[] { "green;wood", "house" }, shapes.Select(s => Field(s, "kind")).OrderBy(s => s));
        }

        [Fact]
        public void RemoveAttributeDropsTheNamedFields()
        {
            // FROMFILE, added by the importer, can be removed like an OSM tag; FTYPE stays, as
            // asserted below.
            Run("IMPORTOSM|area.osm|*|landuse", "REMOVEATTRIBUTE|landuse;FROMFILE", "EXPORTSHP|*|x");

            Shape forest = Assert.Single(ReadShp("x_0_a"));
            Assert.Null(Field(forest, "landuse"));
            Assert.Null(Field(forest, "FROMFILE"));
            Assert.Equal("POLYGON", Field(forest, "FTYPE"));
        }

        [Fact]
        public void AssignUuidGivesEveryFeatureItsOwnGuid()
        {
            // The area has three highways, so three line shapes are exported.
            Run("IMPORTOSM|area.osm|*|highway", "ASSIGNUUID", "EXPORTSHP|*|x");

            List<string> ids = ReadShp("x_0_l").Select(s => Field(s, "Uuid")).ToList();
            // new Guid throws on text that is not a GUID, so this also checks the format of each
            // value.
            Assert.Equal(3, ids.Select(id => new Guid(id)).Distinct().Count());
        }

        [Fact]
        public void FilterDuplicateLinesKeepsOneOfTwoEqualLines()
        {
            // Ways 101 and 102 run over the same two nodes; the residential one is kept and the
            // service one dropped, and the track is different, so it stays.
            Run("IMPORTOSM|area.osm|*|highway", "CREATELOCALPROJECTION", "FILTERDUPLICATELINES", "EXPORTSHP|*|x");

            Assert.Equal(new[] { "residential", "track" }, ReadShp("x_0_l").Select(s => Field(s, "highway")).OrderBy(s => s));
        }

        [Fact]
        public void FilterLineOnPolygonDropsLinesOnPolygonCorners()
        {
            // The track runs along the forest's first edge (nodes 1 to 2), so it is dropped. Roads
            // 101 and 102 do not touch the forest, and the forest itself stays.
            Run("IMPORTOSM|area.osm|*|highway;landuse", "CREATELOCALPROJECTION", "FILTERLINEONPOLYGON", "EXPORTSHP|*|x");

            Assert.Equal(new[] { "residential", "service" }, ReadShp("x_0_l").Select(s => Field(s, "highway")).OrderBy(s => s));
            Assert.Single(ReadShp("x_0_a"));
        }

        [Fact]
        public void FilterGeoLocationKeepsFeaturesWhollyInside()
        {
            // Same box as the import test: the forest, the track and the bench lie wholly inside
            // it, while both roads and the building reach 5.015.
            Run("IMPORTOSM|area.osm|*|*", "FILTERGEOLOCATION|5.0|5.01|52.0|52.01", "EXPORTSHP|*|x");

            Assert.Equal(3, ReadShp("x_0_a").Count + ReadShp("x_0_l").Count + ReadShp("x_0_p").Count);
            Assert.Equal("track", Field(Assert.Single(ReadShp("x_0_l")), "highway"));
        }

        [Fact]
        public void ReplacePolygonsByRectanglesFillsThePolygon()
        {
            // Squares of 0.0004 degrees on a 0.001 degree forest: centres on its edge are outside.
            Run("IMPORTOSM|area.osm|*|landuse", "REPLACEPOLYGONSBYRECTANGLES|landuse=forest|0.0004|0|0", "EXPORTSHP|*|x");

            List<Shape> squares = ReadShp("x_0_a");
            // The forest is 0.001 degrees wide, so a 2 by 2 layout of 0.0004 squares fits; each
            // square keeps the forest's tag.
            Assert.Equal(4, squares.Count);
            Assert.All(squares, s => Assert.Equal("forest", Field(s, "landuse")));
            Assert.All(squares, s => Assert.Equal(0.0004, Points(s).Max(p => p.X) - Points(s).Min(p => p.X), 9));
        }

        [Fact]
        public void PolygonStepsPassOverLinesAndPoints()
        {
            // The filters match only the roads and the bench, which the steps leave as they are.
            Run("IMPORTOSM|area.osm|*|*", "SPLITGRID|AGN", "CREATEAGNGENBUILD|highway=*|" + Guid1, "CREATEAGNROWHOUSE|amenity=bench",
                "REPLACEPOLYGONSBYRECTANGLES|highway=*|0.0004|0|0", "EXPORTSHP|*|x");

            // All three roads and the bench reach the export unchanged.
            Assert.Equal(3, ReadShp("x_0_l").Count);
            Assert.Single(ReadShp("x_0_p"));
        }

        [Fact]
        public void SplitGridClipsFeaturesIntoAgnCells()
        {
            // The AGN border at 5.009765625 cuts roads 101 and 102, which run from 5.003 to 5.015.
            // Cell 0 holds the track and the two western pieces, and cell 1 holds the two eastern
            // pieces and the building at 5.015.
            Run("IMPORTOSM|area.osm|*|*", "SPLITGRID|AGN", "EXPORTSHP|*|x");

            Assert.Equal(3, ReadShp("x_0_l").Count);
            Assert.Equal(2, ReadShp("x_1_l").Count);
            Assert.Equal("yes", Field(Assert.Single(ReadShp("x_1_a")), "building"));
            // The pieces in cell 0 end exactly on the cell border.
            Assert.Equal(5.009765625, ReadShp("x_0_l").SelectMany(Points).Max(p => p.X), 9);
        }

        [Fact]
        public void SplitGridKeepsLinePiecesInCellsWithoutAVertex()
        {
            // Cells 0.004 degrees wide: the two long roads cross the middle two cells without a vertex there.
            Run("IMPORTOSM|area.osm|*|highway", "SPLITGRID|0.004;1", "EXPORTSHP|*|x");

            // The first cell holds the track and both roads; each later cell holds one piece of
            // each road.
            Assert.Equal(new[] { 3, 2, 2, 2 }, Enumerable.Range(0, 4).Select(i => ReadShp("x_" + i + "_l").Count));
            // A middle piece runs across its whole cell, so it is exactly 0.004 wide.
            Assert.All(ReadShp("x_1_l"), s => Assert.Equal(0.004, Points(s).Max(p => p.X) - Points(s).Min(p => p.X), 9));
        }

        [Fact]
        public void SplitGridPlacesAPointOutsideTheOtherFeatures()
        {
            // A tree one AGN cell north of the building.
            File.WriteAllText(Path.Combine(dir, "area.osm"), Osm.Replace("</osm>", "<node id=\"12\" lat=\"52.012\" lon=\"5.016\"><tag k=\"natural\" v=\"tree\"/></node>\n</osm>"));

            // The filter "*" sends both the building and the tree, one cell apart, to vegetation,
            // so two tiles are written.
            Run("IMPORTOSM|area.osm|*|building;natural", "SPLITGRID|AGN", "CREATEAGNRECTVEG|*|" + Guid1, "WRITEAGNFILES|FSX|out");

            Assert.Equal(2, Directory.GetFiles(Path.Combine(dir, "out"), "*.agn").Length);
        }

        [Fact]
        public void CreateLocalProjectionGivesMetresAroundTheCentre()
        {
            // CREATELOCALPROJECTION turns degrees into metres around a centre point.
            Run("IMPORTOSM|area.osm|*|landuse", "CREATELOCALPROJECTION", "EXPORTSHP|*|x");

            // 0.001 degree is about 68.6 m east-west and 111.2 m north-south at 52 degrees.
            List<PointD> points = Points(Assert.Single(ReadShp("x_0_a"))).ToList();
            Assert.Equal(68.6, points.Max(p => p.X) - points.Min(p => p.X), 0);
            Assert.Equal(111.2, points.Max(p => p.Y) - points.Min(p => p.Y), 0);
            // The smallest and largest x add up to zero, so the centre lies in the middle of the
            // forest east to west.
            Assert.Equal(0, points.Max(p => p.X) + points.Min(p => p.X), 6);
        }

        [Fact]
        public void CreateMaterialAndExtrudeLineBuildRoads()
        {
            // The texture only has to exist; its content is never checked.
            File.WriteAllText(Path.Combine(dir, "road.dds"), "");
            // Nothing is exported; the timing line of each step shows that it ran to its end.
            Log log = Run("IMPORTOSM|area.osm|*|highway", "CREATELOCALPROJECTION", "CREATEMATERIAL|road|road.dds|0.5;1;0;0",
                "EXTRUDELINE|FTYPE=LINE|6|road");

            Assert.Contains(log.Messages, m => m.EndsWith("seconds for CREATEMATERIAL"));
            Assert.Contains(log.Messages, m => m.EndsWith("seconds for EXTRUDELINE"));
        }

        [Fact]
        public void CreatePolygonTriangulatesPolygons()
        {
            Log log = Run("IMPORTOSM|area.osm|*|landuse;building", "SPLITGRID|AGN", "CREATELOCALPROJECTION", "CREATEPOLYGON|FTYPE=POLYGON|0;255;0");

            Assert.Contains(log.Messages, m => m.EndsWith("seconds for CREATEPOLYGON"));
        }

        [Fact]
        public void Create3DBuildingWritesModelsAndPlacements()
        {
            // Builds an SDK folder tree with the model converter copied from the test's output
            // folder and a minimal modeldef.xml.
            string sdk = Path.Combine(dir, "sdk");
            string plugins = Path.Combine(sdk, "environment kit", "modeling sdk", "FSX_GmaxGamePack", "plugins");
            Directory.CreateDirectory(plugins);
            Directory.CreateDirectory(Path.Combine(sdk, "environment kit", "modeling sdk", "bin"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xtomdl.exe"), Path.Combine(plugins, "xtomdl.exe"));
            File.WriteAllText(Path.Combine(sdk, "environment kit", "modeling sdk", "bin", "modeldef.xml"), "<ModelInfo/>");
            // The SDK path points at the tree built above and the FSX path at the test folder.
            WithPaths(sdk, dir, () => Run("IMPORTOSM|area.osm|*|building", "CREATE3DBUILDING|building=yes|10|house|" + Path.Combine(dir, "out")));

            // The model file name is the base name "house" plus "_building_00", written to the
            // given folder.
            Assert.True(new FileInfo(Path.Combine(dir, "out", "house_building_00.mdl")).Length > 0);
            // The placement file names the model written above.
            Assert.Contains("house_building_00", File.ReadAllText(Path.Combine(dir, "out", "house_0.xml")));
        }

        [Fact]
        public void AgnTileSettingsReachTheFsxFile()
        {
            // The setting steps run before CREATEAGNGENBUILD and WRITEAGNFILES, and their values
            // end up in the tile header.
            Run("IMPORTOSM|area.osm|*|building", "SPLITGRID|AGN",
                "SETAGNBUILDINGTEXTURE|genb01", "SETAGNROWHOUSETEXTURE|rowh02", "SETAGNBUILDINGHEIGHT|0.4;0.3;0.2;0.1",
                "CREATEAGNGENBUILD|building=yes|" + Guid1, "WRITEAGNFILES|FSX|out");

            AGNTile tile = Decode("out");
            Assert.Equal(AGNTile.VersionFSX, tile.Version);
            Assert.Equal("genb01", tile.GenericBuildingTexture);
            Assert.Equal("rowh02", tile.RowHouseTexture);
            Assert.Equal(new[] { 0.4, 0.3, 0.2, 0.1 }, new[] { tile.Percentage12Floor, tile.Percentage35Floor, tile.Percentage68Floor, tile.Percentage912Floor });
        }

        [Fact]
        public void AgnVegetationSettingsReachTheFs2004File()
        {
            // The arguments map in order onto the two vegetation classes, the class 1 share, the
            // maximum density and the two height ranges, as asserted below.
            Run("IMPORTOSM|area.osm|*|building", "SPLITGRID|AGN", "SETAGNVEGETATIONSETTINGS|3|7|0.6|0.85|4.5;12|6;20",
                "CREATEAGNGENBUILD|building=yes|" + Guid1, "CREATEAGNRECTVEG|building=yes", "WRITEAGNFILES|FS2004|out");

            AGNTile tile = Decode("out");
            Assert.Equal(AGNTile.VersionFS2004, tile.Version);
            Assert.Equal(new[] { 3, 7 }, new[] { tile.VegetationClass1, tile.VegetationClass2 });
            Assert.Equal(new[] { 0.6, 0.85, 4.5, 12, 6, 20 }, new[] { tile.PercentageVegetationClass1, tile.MaximumVegetationDensity,
                tile.VegetationClass1MinHeight, tile.VegetationClass1MaxHeight, tile.VegetationClass2MinHeight, tile.VegetationClass2MaxHeight });
            Assert.Single(tile.GetObjects<AGNGenericBuilding>());
            Assert.Single(tile.GetObjects<AGNRectangularVegetationFS9>());
        }

        [Theory]
        [InlineData("CREATEAGNGENBUILD|building=yes|" + Guid1, typeof(AGNGenericBuilding), 1)]
        [InlineData("CREATEAGNGENBUILD|building=yes|" + Guid1 + "|MAXRATIO=1", typeof(AGNGenericBuilding), 3)]
        [InlineData("CREATEAGNLIBOBJ|building=yes|" + Guid1, typeof(AGNLibraryObject), 1)]
        [InlineData("CREATEAGNPOLYBUILD|building=yes|" + Guid1 + "|0.0001", typeof(AGNPolyBuilding), 1)]
        [InlineData("CREATEAGNPOLYVEG|building=yes|" + Guid1, typeof(AGNPolyVegetation), 1)]
        [InlineData("CREATEAGNRECTVEG|building=yes|" + Guid1, typeof(AGNRectangularVegetation), 1)]
        [InlineData("CREATEAGNROWHOUSE|building=yes", typeof(AGNRowHouse), 1)]
        public void CreateAgnStepsWriteTheirObjects(string step, Type type, int count)
        {
            // Only the building is imported, and it lies in one AGN cell, so Decode finds exactly
            // one tile and its LOD string is the same for every case.
            Run("IMPORTOSM|area.osm|*|building", "SPLITGRID|AGN", step, "WRITEAGNFILES|FSX|out");

            AGNTile tile = Decode("out");
            Assert.Equal("011220321010130", tile.LOD);
            // GetObjects is generic, so reflection builds it for the case's type; its result is
            // cast to List<AGNObject>.
            List<AGNObject> objects = (List<AGNObject>)typeof(AGNTile).GetMethod("GetObjects").MakeGenericMethod(type).Invoke(tile, null);
            Assert.Equal(count, objects.Count);
        }

        [Fact]
        public void ScriptTurnsShapefileAndOsmIntoAgnFiles()
        {
            // Two houses, at 5.005 and 5.015 on either side of the AGN border, so the script
            // writes two tiles.
            IntPtr shp = ShapeLib.SHPCreate(Path.Combine(dir, "houses"), ShapeLib.ShapeType.Polygon);
            IntPtr dbf = ShapeLib.DBFCreate(Path.Combine(dir, "houses"));
            ShapeLib.DBFAddField(dbf, "type", ShapeLib.DBFFieldType.STRING, 10, 0);
            foreach (double lon in new[] { 5.005, 5.015 })
            {
                int row = ShapeLib.SHPWriteObject(shp, -1, ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Polygon, 5,
                    new[] { lon, lon + 0.0003, lon + 0.0003, lon, lon }, new[] { 52.007, 52.007, 52.0071, 52.0071, 52.007 }, new double[5]));
                ShapeLib.DBFWriteStringAttribute(dbf, row, 0, "house");
            }
            ShapeLib.SHPClose(shp);
            ShapeLib.DBFClose(dbf);

            Run("IMPORTSHP|houses.shp|NOREPROJ", "IMPORTOSM|area.osm|*|landuse;building", "SPLITGRID|AGN",
                "CREATEAGNGENBUILD|type=house|" + Guid1, "CREATEAGNPOLYVEG|landuse=forest|" + Guid1, "CREATEAGNROWHOUSE|building=yes",
                "WRITEAGNFILES|FSX|out");

            // Sorted so the tiles are read in a fixed order.
            string[] files = Directory.GetFiles(Path.Combine(dir, "out"), "*an.agn").OrderBy(f => f).ToArray();
            Assert.Equal(2, files.Length);
            // AutogenTests.Run runs the agn2txt tool on each tile and returns its text output.
            string text = string.Concat(files.Select(f => AutogenTests.Run("agn2txt", f)));
            // One generic building per shapefile house. The forest gives one poly vegetation
            // object, and the OSM building gives one row house.
            Assert.Equal(2, text.Split('\n').Count(l => l.StartsWith("AGNGenericBuilding ")));
            Assert.Equal(1, text.Split('\n').Count(l => l.StartsWith("AGNPolyVegetation ")));
            Assert.Equal(1, text.Split('\n').Count(l => l.StartsWith("AGNRowHouse ")));
        }

        [Theory]
        [InlineData("*", 6)]
        [InlineData("highway=residential", 1)]
        [InlineData("highway!residential", 2)]
        [InlineData("highway!=residential", 2)]
        [InlineData("highway=tr*", 1)]
        [InlineData("highway!tr*", 2)]
        [InlineData("FTYPE=LINE;highway!track", 2)]
        [InlineData("FNUMVERT>5", 2)]
        [InlineData("FNUMVERT<1", 1)]
        [InlineData("FAREA>1000", 1)]
        [InlineData("nosuch!x", 0)]
        public void FilterRulesSelectFeatures(string filter, int count)
        {
            // With "*" all six features are exported: the forest, three roads, the bench and the
            // building. A "!" rule matches only features that have the key with another value, so
            // "nosuch!x" gives 0. FAREA>1000 keeps the forest, about 68.6 × 111.2 m, and not the
            // building, about 20 × 11 m.
            Run("IMPORTOSM|area.osm|*|*", "EXPORTSHP|" + filter + "|x");

            Assert.Equal(count, ReadShp("x_0_a").Count + ReadShp("x_0_l").Count + ReadShp("x_0_p").Count);
        }

        [Theory]
        [InlineData("NOSUCHSTEP", false)]
        [InlineData("ASSIGNUUID|x", false)]
        [InlineData("ADDATTRIBUTE|*|a|b", true)]
        [InlineData("ADDATTRIBUTE|*|a", false)]
        [InlineData("SETAGNBUILDINGHEIGHT|0.1;0.2;0.3;0.4", true)]
        [InlineData("SETAGNBUILDINGHEIGHT|0.1;0.2;0.3", false)]
        [InlineData("SETAGNBUILDINGHEIGHT|0.1;0.2;0.3;x", false)]
        [InlineData("CREATEAGNLIBOBJ|*|not-a-guid", false)]
        [InlineData("IMPORTSHP|missing.shp|NOREPROJ", false)]
        [InlineData("IMPORTOSM|area.osm|*|*", true)]
        [InlineData("IMPORTOSM|area.osm|1;2;3|*", false)]
        [InlineData("IMPORTDXF|area.osm|EPSG:4326|*", false)]
        [InlineData("EXPORTSHP|*|out/x", false)]
        [InlineData("EXPORTSHP|*|x.shp", false)]
        [InlineData("SPLITGRID|AGN", true)]
        [InlineData("SPLITGRID|0.1;0.2", true)]
        [InlineData("SPLITGRID|x", false)]
        [InlineData("WRITEAGNFILES|FS2004|out", true)]
        [InlineData("WRITEAGNFILES|FS2002|out", false)]
        [InlineData("WRITEAGNFILES|FSX|missing", false)]
        public void ScriptLinesAreChecked(string line, bool valid)
        {
            // Given a file path, the processor takes that file's folder, so relative names such as
            // "area.osm" and "out" resolve in dir.
            SceneryProcessor.SetWorkingFolder(Path.Combine(dir, "area.osm"));

            // ValidateLine checks a line without running it.
            Assert.Equal(valid, new SceneryProcessor().ValidateLine(line));
        }

        [Fact]
        public void CompletionInsertsTheStepsSampleLine()
        {
            // The row house sample holds nothing the checker rejects, so its line stays unmarked.
            File.WriteAllText(Path.Combine(dir, "test.spc"), "CREATEAGNRO");
            // The script holds only the start of a step name, so completion has a word to match.
            InWindow(new[] { Path.Combine(dir, "test.spc") }, (window, editor) =>
            {
                RichTextBox box = editor.Controls.OfType<RichTextBox>().Single();
                // The caret is put at the end of the word.
                box.Select(box.TextLength, 0);
                // Ctrl+Space lists the steps for the word at the caret, Enter inserts the chosen one.
                foreach (Keys key in new[] { Keys.Control | Keys.Space, Keys.Enter })
                {
                    // OnKeyDown is protected on Control, so reflection sends each key as if typed.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(key) });
                }

                Assert.Equal("CREATEAGNROWHOUSE|filter", editor.Text);
                // Column 17 is just past "CREATEAGNROWHOUSE", before the "|filter" the sample
                // adds.
                Assert.Equal(17, editor.ActiveTextAreaControl.Caret.Column);
                System.Windows.Forms.Timer validate = RendererTests.Field<System.Windows.Forms.Timer>(window, "validateTimer");
                // The check of the line runs from validateTimer; PostedWork.WaitFor keeps pumping
                // until the timer stops.
                new ModelConverterMainTests.PostedWork().WaitFor(() => !validate.Enabled);
                Assert.False(validate.Enabled);
                // An empty marker list means the checker found nothing to flag.
                Assert.Empty(RendererTests.Field<List<Marker>>(editor.Document.MarkerStrategy, "markers"));
            });
        }

        [Fact]
        public void RunArgumentLocksTheWindowAndKeepsItOpenWhenTheRunFails()
        {
            // The empty base name makes the check of the line throw on the worker.
            File.WriteAllLines(Path.Combine(dir, "test.spc"), new[] { "EXPORTSHP|*|" });
            ModelConverterMainTests.PostedWork posted = new ModelConverterMainTests.PostedWork();
            // WinForms is stopped from installing its own context, so the worker's completion is
            // posted to "posted" and runs only when the loop calls posted.Run.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(posted);
            try
            {
                InWindow(new[] { Path.Combine(dir, "test.spc"), "/run" }, (window, editor) =>
                {
                    // "/run" starts the script at once and locks the editor and the run button
                    // while it runs.
                    Assert.True(editor.Document.ReadOnly);
                    Assert.False(RendererTests.Field<ToolStripButton>(window, "cmdRun").Enabled);

                    // Only the worker's result is taken in, not the editor's check of the line.
                    BackgroundWorker run = RendererTests.Field<BackgroundWorker>(window, "bwRun");
                    // Pumps posted work until the worker finishes, for up to 30 seconds.
                    for (DateTime end = DateTime.Now.AddSeconds(30); run.IsBusy && DateTime.Now < end; Thread.Sleep(10))
                    {
                        posted.Run();
                    }
                    // A failing run leaves the window open and unlocks the editor again.
                    Assert.False(window.IsDisposed);
                    Assert.False(editor.Document.ReadOnly);
                    EvviRex.EventLog.EventLog log = RendererTests.Field<EvviRex.EventLog.EventLog>(window, "eventLog1");
                    // The error is read from the event log control's queue of new entries and must
                    // come from SceneryProcessor.
                    Assert.Contains(RendererTests.Field<Queue<EvviRex.EventLog.EventLogArgs>>(log, "newEventQueue"), entry => entry.level == EventLogLevel.Error && entry.sender == "SceneryProcessor");
                });
            }
            finally
            {
                // Both switches are put back even when the window job throws.
                WindowsFormsSynchronizationContext.AutoInstall = true;
                SynchronizationContext.SetSynchronizationContext(null);
            }
        }

        [Fact]
        public void ChosenFileOrFolderReplacesOnlyTheAttributeAtTheCaret()
        {
            string other = Path.Combine(dir, "other.dxf");
            File.WriteAllText(other, "");
            // The first line's file name "plan" is also its layer name, and the second line's
            // folder is empty.
            File.WriteAllLines(Path.Combine(dir, "test.spc"), new[] { "IMPORTDXF|plan|NOREPROJ|plan", "WRITEAGNFILES|FSX|" });
            InWindow(new[] { Path.Combine(dir, "test.spc") }, (window, editor) =>
            {
                RichTextBox box = editor.Controls.OfType<RichTextBox>().Single();
                // The file name is also the layer's name.
                box.Select(12, 0);
                // AnswerFile sets up the answer the file dialog gives when it opens.
                ModelConverterMainTests.AnswerFile(other);
                // The menu handler is private, so it is invoked through reflection.
                typeof(MainWindow).GetMethod("selectFileToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window, EventArgs.Empty });
                // The folder is still empty.
                box.Select(box.Text.IndexOf("FSX|") + 4, 0);
                // The folder dialog is modal and blocks the handler, so a 10 ms timer finds the
                // open DialogForm and clicks OK on it.
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer() { Interval = 10 };
                answer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.GetType().Name == "DialogForm");
                    if (dialog != null)
                    {
                        // The timer is disposed on the first tick that finds the dialog, so the
                        // click happens only once.
                        answer.Dispose();
                        FolderBrowserDialog folders = RendererTests.Field<FolderBrowserDialog>(dialog, "owner");
                        folders.SelectedPath = Path.Combine(dir, "out");
                        RendererTests.Field<Button>(folders, "okButton").PerformClick();
                    }
                };
                answer.Start();
                typeof(MainWindow).GetMethod("selectFolderToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window, EventArgs.Empty });

                // Only the attribute at the caret changes: the layer "plan" stays, and the empty
                // folder gets the chosen path.
                Assert.Equal(new[] { "IMPORTDXF|" + other + "|NOREPROJ|plan", "WRITEAGNFILES|FSX|" + Path.Combine(dir, "out") }, editor.Text.Split('\n').Take(2));
            });
        }

        [Fact]
        public void ScriptWithABadLineRunsNoStep()
        {
            // The last line fails the check, so the script is rejected before any step runs,
            // including the valid import and export before it.
            File.WriteAllLines(Path.Combine(dir, "bad.spc"), new[] { "# comment", "IMPORTOSM|area.osm|*|*", "EXPORTSHP|*|x", "SPLITGRID|x" });

            // ProcessFile is called directly, not through Run, because Run would fail on the
            // logged error.
            new SceneryProcessor().ProcessFile(Path.Combine(dir, "bad.spc"));

            Assert.False(File.Exists(Path.Combine(dir, "x_0_l.shp")));
        }
    }
}
