/*
 * Tests for the model-editing operations: packing textures onto sheets, merging, slicing and
 * grid-filtering models, ground filters, triangulation, polygon boolean operations, extrusion,
 * platforms, moving the reference point, projection onto the curved earth, texture conversion,
 * batch operators, material pairing, ASM tweaking and LOD creation. Each test builds a small model
 * with the Grid and Parts helpers, runs one operation on it, and checks triangle counts, areas,
 * bounding boxes, texture lists or the files written. Texture files live in a temporary folder
 * that belongs to one test instance; the constructor creates it and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EvviRex.Interfaces;
using EvviRex.ObjectEditor;
using EvviRex.ObjectModel3D;
using EvviRex.TextureObject;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Tests that share the collection name "Settings" are not run in parallel with each other by
    /// xUnit, and one test here changes the FSX path setting for a moment.
    /// </summary>
    [Collection("Settings")]
    public class EditingTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the GUID as 32 hex digits with no dashes, so every test instance
        /// gets a folder name of its own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-edit-" + Guid.NewGuid().ToString("N"));

        public EditingTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // xUnit makes a new instance for each test and disposes it afterwards, so the folder
            // and every texture written into it are removed after each test.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A square of n by n cells of the given size, two up-facing triangles a cell, at height z
        /// (a bump of height bump at the inner corners), in one part at LOD 100.
        /// </summary>
        private static ObjectModel Grid(int n, double size, double z, Material mat = null, double bump = 0)
        {
            ObjectModel obj = new ObjectModel();
            obj.Name = "grid";
            ModelPart part = obj.GetPart(obj.RootNode, mat ?? new Material(), 100);
            Func<int, int, Vertex> v = delegate(int i, int j)
            {
                // Only vertices off the border take the bump. With n = 1 there are none, so the
                // bump has no effect; with n = 4 the 3 by 3 inner points rise.
                bool inner = i > 0 && j > 0 && i < n && j < n;
                Vertex vert = new Vertex(i * size, j * size, z + (inner ? bump : 0));
                // Texture coordinates run from 0 to 1 over the whole grid. For example, with n = 4
                // the vertex at i = 1, j = 2 gets (0.25, 0.5).
                vert.TexCoor = new Vector3d((double)i / n, (double)j / n, 0);
                return vert;
            };
            // There are n·n cells with two triangles each, so n = 4 gives the 32 triangles that
            // the LOD tests expect at LOD 100.
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    // Both triangles wind counter-clockwise seen from above, so their normals
                    // point up (+z). Each call of v makes new Vertex objects, so no two triangles
                    // share one, and changing a vertex changes only its own triangle.
                    part.TriangleList.Add(new Triangle(v(i, j), v(i + 1, j), v(i + 1, j + 1)));
                    part.TriangleList.Add(new Triangle(v(i, j), v(i + 1, j + 1), v(i, j + 1)));
                }
            }
            return obj;
        }

        /// <summary>
        /// Takes x, y pairs in order at z = 0. For example, Poly(0, 0, 1, 0) gives a polygon of two
        /// vertices.
        /// </summary>
        private static Polygon Poly(params double[] xy)
        {
            Polygon p = new Polygon();
            for (int i = 0; i < xy.Length; i += 2)
            {
                p.AddVertex(new Vertex(xy[i], xy[i + 1], 0));
            }
            return p;
        }

        private static double Area(IEnumerable<Triangle> tris)
        {
            // The sum of GetArea is halved. That halving makes the totals the tests expect, such
            // as 3 for the L shape and 200·200 + 50 for the sliced grid, come out as the plain x-y
            // areas.
            return tris.Sum(t => t.GetArea()) / 2;
        }

        /// <summary>
        /// Area in the x-y plane by the shoelace formula (holes joined by a slit count right).
        /// </summary>
        private static double Area(Polygon p)
        {
            double a = 0;
            for (int i = 0; i < p.NumVertices; i++)
            {
                // For the unit square (0,0), (1,0), (1,1), (0,1), the four terms are 0, 1, 1 and
                // 0, so a = 2 and the area is 1.
                a += p.GetVertex(i).Coor.x * p.GetVertex(i + 1).Coor.y - p.GetVertex(i + 1).Coor.x * p.GetVertex(i).Coor.y;
            }
            // The absolute value makes the result the same for clockwise and counter-clockwise
            // outlines.
            return Math.Abs(a) / 2;
        }

        private static int Triangles(ObjectModel obj, int lod)
        {
            // Adds up the triangles of every part at that LOD, whichever node the part hangs from.
            return obj.ModelPartList.Cast<ModelPart>().Where(p => p.LOD == lod).Sum(p => p.TriangleList.Count);
        }

        private string Png(string name, System.Drawing.Color c, int size = 16)
        {
            string path = Path.Combine(dir, name);
            // Writes a single-colour image of size by size pixels. Materials name these files by
            // file name only, and Parts gives its model a file path in the same folder.
            new TextureImage(size, size, c).Image.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            return path;
        }

        private static Material Textured(string tex)
        {
            return new Material() { DiffuseTexture = tex };
        }

        /// <summary>
        /// One part of one cell (two triangles) per material, side by side along x.
        /// </summary>
        private ObjectModel Parts(params Material[] mats)
        {
            ObjectModel obj = new ObjectModel();
            obj.Name = "parts";
            // Places the model in the temporary folder, beside the PNG files the tests write.
            obj.FilePath = Path.Combine(dir, "parts.x");
            for (int i = 0; i < mats.Length; i++)
            {
                ObjectModel cell = Grid(1, 1, 0, mats[i]);
                // Cell i spans x from 2i to 2i + 1, so the cells have a gap of 1 between them, and
                // floor(x / 2) gives back the index of the part.
                cell.Move(i * 2, 0, 0);
                // Only the first part of each one-cell model is moved over; Grid makes exactly one
                // part.
                obj.RootNode.Children.Add(cell.ModelPartList[0]);
            }
            return obj;
        }

        [Fact]
        public void DrawcallMinimizerPutsAllTexturesOnOneSheet()
        {
            // a.png and b.png are the same 16 pixel red image, c.png is a 32 pixel blue one, and
            // the fourth material has a colour but no texture.
            Png("a.png", System.Drawing.Color.Red);
            Png("b.png", System.Drawing.Color.Red);
            Png("c.png", System.Drawing.Color.Blue, 32);
            ObjectModel obj = Parts(Textured("a.png"), Textured("b.png"), Textured("c.png"), new Material(0, 1, 0));
            List<double> progress = new List<double>();
            DrawcallMinimizer dm = new DrawcallMinimizer(obj);
            dm.ProgressMessage += (p, a) => progress.Add(p);

            dm.MinimizeDrawcalls(dir, "sheet", true, TextureFormatWrite.PNG, new TextureSize(64, 64), true);

            // Every texture ends up on the one sheet sheet_0.png.
            Assert.Equal(new[] { "sheet_0.png" }, obj.TextureList);
            Assert.True(File.Exists(Path.Combine(dir, "sheet_0.png")));
            // Each former part (one cell every 2 along x) keeps its own slot of the sheet, but
            // the duplicate red image went, so the two red parts share one.
            Func<int, Vector3d> slot = delegate(int i)
            {
                // Collects the vertices of the triangles of part i, found by floor(min.x / 2) ==
                // i.
                List<Vertex> vs = obj.ModelPartList.Cast<ModelPart>().SelectMany(p => p.TriangleList).Where(t => Math.Floor(t.GetBoundingBox().min.x / 2) == i).SelectMany(t => t.Vertices).ToList();
                Assert.All(vs, v => Assert.InRange(v.TexCoor.x, 0, 1));
                Assert.All(vs, v => Assert.InRange(v.TexCoor.y, 0, 1));
                // Packs the slot's smallest u, smallest v and largest u into one Vector3d, so that
                // two slots can be compared.
                return new Vector3d(vs.Min(v => v.TexCoor.x), vs.Min(v => v.TexCoor.y), vs.Max(v => v.TexCoor.x));
            };
            // Parts 0 and 1 use identical red images and are expected to share a slot. The blue
            // part and the part with only a colour each get one of their own.
            Assert.Equal(slot(0), slot(1));
            Assert.NotEqual(slot(0), slot(2));
            Assert.NotEqual(slot(2), slot(3));
            // The last progress value reported is 1.0.
            Assert.Equal(1.0, progress.Last());
            TextureImage sheet = obj.GetTextureImage("sheet_0.png");
            // The sheet has the width of the TextureSize that was passed in.
            Assert.Equal(64, sheet.Size.Width);
        }

        [Fact]
        public void DrawcallMinimizerSheetsSubTexturesLeavesRepeatsAndKeepsColourAlpha()
        {
            Png("a.png", System.Drawing.Color.Red);
            Png("a_bump.png", System.Drawing.Color.Gray);
            Png("r.png", System.Drawing.Color.Blue);
            Material bumped = Textured("a.png");
            bumped.BumpTexture = "a_bump.png";
            ObjectModel obj = Parts(bumped, Textured("r.png"), new Material(0, 1, 0, 0.5));
            // Doubling the texture coordinates of part 1 gives them the range 0 to 2, so r.png
            // repeats across the face.
            foreach (Vertex v in ((ModelPart)obj.ModelPartList[1]).TriangleList.SelectMany(t => t.Vertices))
            {
                v.TexCoor = v.TexCoor * 2;
            }

            new DrawcallMinimizer(obj).MinimizeDrawcalls(dir, "sheet", true, TextureFormatWrite.PNG, new TextureSize(64, 64), false);

            // The texture repeated twice keeps its own file; the bump map gets a sheet of its own.
            Assert.Equal(new[] { "r.png", "sheet_0.png", "sheet_0_bump.png" }, obj.TextureList);
            Assert.True(File.Exists(Path.Combine(dir, "sheet_0_bump.png")));
            // The only material on the colour sheet with no bump map is the former colour-only
            // material (green, 0.5 as its fourth value).
            Material colour = obj.MaterialList.Single(m => m.DiffuseTexture == "sheet_0.png" && m.BumpTexture == "");
            // That material is expected to keep its transparency and to get a GreaterEqual alpha
            // test after moving to the sheet.
            Assert.True(colour.HasTransparency());
            Assert.Equal(Material.EAlphaTest.GreaterEqual, colour.AlphaTestFunction);
        }

        [Fact]
        public void MergedObjectKeepsItsHighestLODAtTheOffset()
        {
            ObjectModel main = Grid(1, 1, 0);
            // The insert has 2 by 2 cells, so 8 triangles at LOD 100, and CloneLOD adds the same 8
            // again at LOD 50.
            ObjectModel insert = Grid(2, 1, 0);
            insert.CloneLOD(100, 50);
            AttachedObject ao = new AttachedObject() { AttachPointName = "light" };
            main.RootNode.Children.Add(ao);
            insert.RootNode.Children.Add(new AttachedObject() { AttachPointName = "light" });

            ObjectMerger.MergeObjects(main, insert, 60, new Vector3d(10, 0, 0));

            // Main keeps its own 2 triangles at LOD 100. It gets the insert's LOD 100 triangles
            // (8) at LOD 60, and nothing from the insert's LOD 50.
            Assert.Equal(2, Triangles(main, 100));
            Assert.Equal(8, Triangles(main, 60));
            Assert.Equal(0, Triangles(main, 50));
            // The offset of 10 plus the insert's width of 2 gives a largest x of 12.
            Assert.Equal(12, main.GetBoundingBox().max.x, 6);
            // The insert model itself is untouched.
            Assert.Equal(8, Triangles(insert, 50));
            List<string> names = main.AttachedObjectList.Cast<AttachedObject>().Select(a => a.AttachPointName).ToList();
            // Both attach points started as "light". Two distinct names mean that both are kept
            // and the merged one no longer clashes.
            Assert.Equal(2, names.Distinct().Count());
        }

        [Fact]
        public void SlicerCutsBigTrianglesAlongTheGrid()
        {
            // The grid's two triangles cover 200 by 200 at z = 0. The added triangle at z = 1 has
            // legs of 10, so an area of 50.
            ObjectModel obj = Grid(1, 200, 0);
            obj.ModelPartList.Cast<ModelPart>().First().TriangleList.Add(new Triangle(new Vertex(0, 0, 1), new Vertex(10, 0, 1), new Vertex(0, 10, 1)));

            new ObjectSlicer(obj).Slice(100);

            List<Triangle> tris = ((ModelPart)obj.ModelPartList[0]).TriangleList;
            // The small triangle stays whole; the two big ones are cut into the four cells.
            Assert.Contains(tris, t => t.Vertices[0].Coor.z == 1);
            // Slicing keeps the total area: 40000 for the grid plus 50 for the small triangle.
            Assert.Equal(200 * 200 + 50, Area(tris), 3);
            foreach (Triangle t in tris)
            {
                BoundingBox box = t.GetBoundingBox();
                // Every triangle must lie within one 100 m cell. The 1e-9 nudges count an edge
                // that lies exactly on a grid line with the cell inside it: for min.x 0 and max.x
                // 100, floor(0 + 1e-9) = floor(1 - 1e-9) = 0.
                Assert.Equal(Math.Floor(box.min.x / 100 + 1e-9), Math.Floor(box.max.x / 100 - 1e-9));
                Assert.Equal(Math.Floor(box.min.y / 100 + 1e-9), Math.Floor(box.max.y / 100 - 1e-9));
                Assert.True(t.GetNormal().z > 0);
                // Texture coordinates follow the position over the source cell.
                foreach (Vertex v in t.Vertices)
                {
                    // Only the grid's vertices at z = 0 are checked. With n = 1 and a size of 200
                    // their texture coordinates were x / 200 and y / 200, and new cut points must
                    // follow the same rule. The small triangle's vertices never got texture
                    // coordinates.
                    if (v.Coor.z == 0)
                    {
                        Assert.Equal(v.Coor.x / 200, v.TexCoor.x, 6);
                        Assert.Equal(v.Coor.y / 200, v.TexCoor.y, 6);
                    }
                }
            }
        }

        [Fact]
        public void GridFilterGivesOneModelPerCell()
        {
            // The grid spans 0 to 40 in x and y and has 32 triangles.
            ObjectModel obj = Grid(4, 10, 0);

            List<ObjectModel> cells = new ObjectGridFilter(obj).GridFilterObject(20);

            // 0..40 in steps of 20 with both ends counted: three columns and rows, the last empty.
            Assert.Equal(9, cells.Count);
            // A filled 20 m cell covers 2 by 2 grid cells, which is 8 triangles. Within each x
            // column the list runs over y.
            Assert.Equal(new[] { 8, 8, 0, 8, 8, 0, 0, 0, 0 }, cells.Select(c => c.ModelPartList.Cast<ModelPart>().Sum(p => p.TriangleList.Count)));
            // cells[3] is the first cell of the second column, so it starts at x = 20.
            Assert.Equal(20, cells[3].GetBoundingBox().min.x, 6);
        }

        [Fact]
        public void ObjectFilterKeepsRemovesOrFlattensGroundFaces()
        {
            ObjectModel ground = Grid(1, 1, 0);
            ModelPart part = (ModelPart)ground.ModelPartList[0];
            // A triangle facing up at z = 3.
            part.TriangleList.Add(new Triangle(new Vertex(0, 0, 3), new Vertex(1, 0, 3), new Vertex(0, 1, 3)));
            // A triangle at z = 0 whose reversed winding, (0,0), (0,1), (1,0), makes it face down.
            part.TriangleList.Add(new Triangle(new Vertex(0, 0, 0), new Vertex(0, 1, 0), new Vertex(1, 0, 0)));
            // The clones are taken before any filter runs, so each of the three filters starts
            // from the same four triangles.
            ObjectModel flat = ground.Clone();
            ObjectModel raised = ground.Clone();

            new ObjectFilter(ground).FilterNonGroundPolygons();
            Assert.Equal(2, Triangles(ground, 100));

            new ObjectFilter(flat).FilterGroundPolygons();
            // Only the raised triangle is left, which the smallest z of 3 confirms.
            Assert.Equal(1, Triangles(flat, 100));
            Assert.Equal(3, flat.GetBoundingBox().min.z);

            // Up-facing faces go down to the ground; the down-facing one stays.
            new ObjectFilter(raised).ProjectPolygonsOnGround(0.5);
            // After projecting, nothing lies above z = 0, so the triangle that was at z = 3 has
            // come down.
            Assert.Equal(0, raised.GetBoundingBox().max.z);
        }

        [Fact]
        public void TriangulatorClipsEarsOfAConcavePolygon()
        {
            // An L shape with area 3 and six vertices, concave at (1, 1).
            Polygon l = Poly(0, 0, 2, 0, 2, 1, 1, 1, 1, 2, 0, 2);
            bool ok;

            List<Triangle> tris = Triangulator.TriangulatePolygon(l, out ok);

            Assert.True(ok);
            // A simple polygon of six vertices gives 6 − 2 = 4 triangles.
            Assert.Equal(4, tris.Count);
            Assert.Equal(3, Area(tris), 9);
            // The input stays as it was.
            Assert.Equal(6, l.NumVertices);
            // A polygon of only two points gives no triangles and sets ok to false.
            Assert.Empty(Triangulator.TriangulatePolygon(Poly(0, 0, 1, 0), out ok));
            Assert.False(ok);
        }

        [Fact]
        public void BooleanOperationsOfTwoOverlappingSquares()
        {
            // Two 2 by 2 squares overlap in the unit square [1,2]². The union is 4 + 4 − 1 = 7,
            // and each difference is 4 − 1 = 3.
            BooleanOperator op = new BooleanOperator(Poly(0, 0, 2, 0, 2, 2, 0, 2), Poly(1, 1, 3, 1, 3, 3, 1, 3));

            Assert.Equal(7, op.Union.Sum(p => Area(p)), 9);
            Assert.Equal(1, op.Intersection.Sum(p => Area(p)), 9);
            Assert.Equal(3, op.AminusB.Sum(p => Area(p)), 9);
            Assert.Equal(3, op.BminusA.Sum(p => Area(p)), 9);
            // The overlap comes out as one polygon.
            Assert.Single(op.Intersection);
        }

        [Fact]
        public void BooleanOperationsOfPolygonsInsideOrApart()
        {
            // B lies wholly inside A: the intersection is B, with area 1, and the union is A, with
            // area 16.
            BooleanOperator op = new BooleanOperator(Poly(0, 0, 4, 0, 4, 4, 0, 4), Poly(1, 1, 2, 1, 2, 2, 1, 2));

            Assert.Equal(1, op.Intersection.Sum(p => Area(p)), 9);
            Assert.Equal(16, op.Union.Sum(p => Area(p)), 9);
            // A minus B reaches the hole through a slit: the hole is outside what remains.
            Polygon rest = op.AminusB.Single();
            // The point (1.5, 1.5) lies in the hole and must test Outside, while (3, 3) lies in
            // what is left and must test Inside.
            Assert.Equal(InsidePolygon.Outside, rest.IsInside(new Vector3d(1.5, 1.5, 0)));
            Assert.Equal(InsidePolygon.Inside, rest.IsInside(new Vector3d(3, 3, 0)));

            // For squares that are apart, the union keeps both, each with area 1, and A minus B is
            // A itself, ending at x = 1.
            BooleanOperator apart = new BooleanOperator(Poly(0, 0, 1, 0, 1, 1, 0, 1), Poly(3, 0, 4, 0, 4, 1, 3, 1));
            Assert.Empty(apart.Intersection);
            Assert.Equal(new[] { 1.0, 1.0 }, apart.Union.Select(p => Area(p)));
            Assert.Equal(1, apart.AminusB.Single().GetBoundingBox().max.x, 9);
        }

        [Fact]
        public void ExtruderBuildsATubeAlongTheLines()
        {
            List<Line> lines = new List<Line>() { new Line(new Vector3d(0, 0, 0), new Vector3d(10, 0, 0)), new Line(new Vector3d(10, 0, 0), new Vector3d(10, 10, 0)) };

            // Radius 1, six sides, with z as the up vector.
            List<Triangle> tris = Extruder.extrudeAlongLine(lines, 1, 6, new Vector3d(0, 0, 1));

            // Each segment has six sides of two triangles: 2 × 6 × 2 = 24.
            Assert.Equal(24, tris.Count);
            // The first segment's start ring lies on the circle around the start point.
            foreach (Vertex v in tris.Take(12).SelectMany(t => t.Vertices).Where(v => v.Coor.x == 0))
            {
                Assert.Equal(1, Math.Sqrt(v.Coor.y * v.Coor.y + v.Coor.z * v.Coor.z), 9);
                Assert.Equal(1, v.Normal.Length(), 9);
            }
            // The rings at the bend are joined: the outer ring points meet beyond the corner.
            Assert.Equal(10 + Math.Sin(Math.PI / 3), tris.Max(t => t.GetBoundingBox().max.x), 9);

            // A line along the up vector takes another one for its rings.
            List<Triangle> up = Extruder.extrudeAlongLine(new List<Line>() { new Line(new Vector3d(0, 0, 0), new Vector3d(0, 0, 5)) }, 2, 4, new Vector3d(0, 0, 1));
            // One segment with four sides of two triangles each gives 8.
            Assert.Equal(8, up.Count);
            // Every ring point of the vertical line lies at radius 2 from the z axis.
            Assert.All(up.SelectMany(t => t.Vertices), v => Assert.Equal(2, Math.Sqrt(v.Coor.x * v.Coor.x + v.Coor.y * v.Coor.y), 9));
            // So does a line along x after it; a sloped line keeps the full radius.
            up = Extruder.extrudeAlongLine(new List<Line>() { new Line(new Vector3d(0, 0, 0), new Vector3d(0, 0, 5)), new Line(new Vector3d(0, 0, 5), new Vector3d(5, 0, 5)) }, 2, 4, new Vector3d(0, 0, 1));
            Assert.All(up.SelectMany(t => t.Vertices), v => Assert.Equal(1, v.Normal.Length(), 9));
            List<Triangle> sloped = Extruder.extrudeAlongLine(new List<Line>() { new Line(new Vector3d(0, 0, 0), new Vector3d(5, 0, 5)) }, 1, 4, new Vector3d(0, 0, 1));
            // The line runs along (1, 0, 1)/√2. The squared distance of (x, y, z) from it is x² +
            // y² + z² − (x + z)²/2 = y² + (x − z)²/2, which must be 1, the radius.
            Assert.All(sloped.SelectMany(t => t.Vertices), v => Assert.Equal(1, Math.Sqrt(v.Coor.y * v.Coor.y + (v.Coor.x - v.Coor.z) * (v.Coor.x - v.Coor.z) / 2), 9));
        }

        [Fact]
        public void PlatformsTakeTheUpFacingTriangles()
        {
            Material roof = Textured("roof.png");
            // Part 0 is the roof cell and part 1 the red cell.
            ObjectModel obj = Parts(roof, new Material(1, 0, 0));
            ModelPart wall = (ModelPart)obj.ModelPartList[1];
            // A vertical triangle in the x-z plane with normal (0, −1, 0), so it has no up-facing
            // side.
            wall.TriangleList.Add(new Triangle(new Vertex(0, 0, 0), new Vertex(1, 0, 0), new Vertex(0, 0, 1)));

            new PlatformGenerator(obj).CreatePlatforms(0.9, false, null);
            List<AttachedPlatform> platforms = obj.AttachedObjectList.Cast<AttachedPlatform>().ToList();
            Assert.Equal(2, platforms.Count);
            // Each part gives a platform of its two up-facing triangles; the vertical triangle is
            // left out.
            Assert.Equal(new[] { 2, 2 }, platforms.Select(p => p.TriangleList.Count));
            // Platforms are named with a running number from 0, so the second one is
            // AutoPlatform1.
            Assert.Equal("AutoPlatform1", platforms[1].AttachPointName);

            ObjectModel only = Parts(roof, new Material(1, 0, 0));
            // With true and "roof" as the last arguments, the test expects a single platform,
            // named AutoPlatform0.
            new PlatformGenerator(only).CreatePlatforms(0.9, true, "roof");
            Assert.Equal("AutoPlatform0", ((AttachedObject)only.AttachedObjectList.Single()).AttachPointName);

            // A part with no walkable face gets no platform.
            ObjectModel ceiling = Grid(1, 1, 0);
            ((ModelPart)ceiling.ModelPartList[0]).TriangleList.ForEach(t => t.Flip());
            new PlatformGenerator(ceiling).CreatePlatforms(0.9, false, null);
            Assert.Empty(ceiling.AttachedObjectList);
        }

        [Fact]
        public void RefPointMoverCentresTheModelAndMovesThePlacement()
        {
            // A 100 by 100 cell moved to x 1000 to 1100 and y 0 to 100, with its centre at (1050,
            // 50).
            ObjectModel obj = Grid(1, 100, 0);
            obj.Move(1000, 0, 0);
            obj.Placement = new ObjectPlacement(52, 4);
            Vector3d from = new Vector3d(4, 52, 0);

            new RefPointMover(obj).MoveAndCenter(from, false);

            BoundingBox box = obj.GetBoundingBox();
            Assert.Equal(0, box.Center.x, 6);
            Assert.Equal(0, box.Center.y, 6);
            // The centre was 50 m north of the reference, which is 50 / R radians of latitude,
            // with R the radius used here.
            Assert.Equal(52 + 50 / 6367311.808277457 * 180 / Math.PI, obj.Placement.Latitude, 9);
            // The 1050 m east at latitude 52 is about 1050 / (R · cos 52°) ≈ 2.68e-4 rad, or about
            // 0.0154°, so the longitude passes 4.015.
            Assert.True(obj.Placement.Longitude > 4.015);

            // Around the same point in the curved (FSX) frame: the far corner drops below the
            // tangent plane, by about d²/2R.
            ObjectModel curved = Grid(1, 1000, 0);
            new RefPointMover(curved).Move(from, true);
            // Move is expected not to create a Placement; Grid sets none.
            Assert.Null(curved.Placement);
            Assert.InRange(curved.GetBoundingBox().min.z, -0.2, -0.1);
            // The corner at the reference point keeps z = 0.
            Assert.Equal(0, curved.GetBoundingBox().max.z, 6);
        }

        [Fact]
        public void ProjectionCorrectionBendsGeometryKeysAndPlatformsAroundTheEarth()
        {
            ObjectModel obj = Grid(1, 1000, 0);
            // Altitude 10 at latitude 52, longitude 4.
            obj.Placement = new ObjectPlacement(52, 4) { Altitude = 10 };
            SceneGraphNode moving = new SceneGraphNode();
            Animation anim = new Animation();
            anim.AddKey(new AnimationKey(0, 1000, 0, 0));
            anim.AddKey(new AnimationKey(10, 1000, 0, 20));
            moving.Transform.Add(anim);
            AttachedPlatform platform = new AttachedPlatform(true);
            platform.TriangleList.Add(new Triangle(new Vertex(0, 0, 5), new Vertex(1000, 0, 5), new Vertex(0, 1000, 5)));
            // An attach point 1000 m east, under the animated node.
            moving.Children.Add(new AttachedObject() { Position = new Vector3d(1000, 0, 0) });
            ModelPart car = new ModelPart(new Material());
            car.TriangleList.Add(new Triangle(new Vertex(0, 0, 0), new Vertex(1000, 0, 0), new Vertex(0, 1000, 0)));
            moving.Children.Add(car);
            obj.RootNode.Children.Add(moving);
            obj.RootNode.Children.Add(platform);
            ProjectionCorrection pc = new ProjectionCorrection();

            pc.ProjectObjectToGeoCentric(obj);

            // 1000 m away the surface lies about 0.08 m below the tangent plane (0.16 m along
            // the diagonal); the reference point stays put.
            List<Vertex> vs = ((ModelPart)obj.ModelPartList[0]).TriangleList.SelectMany(t => t.Vertices).ToList();
            Assert.All(vs.Where(v => v.Coor.x == 0 && v.Coor.y == 0), v => Assert.Equal(0, v.Coor.z, 6));
            Assert.InRange(vs.Min(v => v.Coor.z), -0.2, -0.1);
            // The first key is expected to drop by about 1000² / (2R) ≈ 0.079 m, as the surface
            // does 1000 m out.
            Assert.InRange(anim.Keys[0].tz, -0.1, -0.05);
            // The platform vertex at (1000, 0, 5) should drop the same 0.079 m, to about 4.92.
            Assert.InRange(platform.TriangleList[0].Vertices[1].Coor.z, 4.9, 4.95);
            // A part that moves with an animation follows its keys and keeps its own coordinates.
            Assert.Equal(0, car.TriangleList[0].Vertices[1].Coor.z);

            Vector3d before = ((AttachedObject)obj.AttachedObjectList[0]).Position.Clone();
            pc.ProjectAttachPointsToGeoCentric(obj);
            Vector3d after = ((AttachedObject)obj.AttachedObjectList[0]).Position;
            // The attach point is expected to end with a height of exactly 0 while its position
            // still moves by between 0.01 and 10 m.
            Assert.Equal(0, after.z, 9);
            Assert.InRange((after - before).Length(), 0.01, 10);
        }

        [Fact]
        public void TextureConverterWritesPowerOfTwoTexturesUnderTheModelName()
        {
            // A 20 pixel image, so not a power of two, and a 32 pixel one.
            Png("wall.png", System.Drawing.Color.Red, 20);
            Png("roof.png", System.Drawing.Color.Blue, 32);
            ObjectModel obj = Parts(Textured("wall.png"), Textured("roof.png"));
            // The batch creates the operator, whose output folder is that of the simulator.
            EvviRex.Utils.FSSetting fs = new EvviRex.Utils.FSSetting();
            string fsxPath = fs.FSXPath;
            fs.FSXPath = dir;
            // The converter is made through its parameterless constructor while FSXPath points at
            // the temporary folder. The assertion on OutputPath below shows that it took its path
            // at that moment, so the setting can be put back right away.
            TextureConverter tc = (TextureConverter)Activator.CreateInstance(typeof(TextureConverter));
            fs.FSXPath = fsxPath;
            tc.PrefixWithModelName = true;
            // The output folder is created before Perform writes into it.
            Directory.CreateDirectory(tc.OutputPath);

            tc.Perform(obj);

            Assert.Equal(Path.Combine(dir, "Addon scenery", "texture"), tc.OutputPath);

            // Both textures get the model's name "parts" as a prefix and the .bmp extension.
            Assert.Equal(new[] { "parts_roof.bmp", "parts_wall.bmp" }, obj.TextureList);
            Assert.Equal(new[] { "parts_roof.bmp", "parts_wall.bmp" }, Directory.GetFiles(tc.OutputPath).Select(Path.GetFileName).OrderBy(n => n));
            using (Bitmap wall = new Bitmap(Path.Combine(tc.OutputPath, "parts_wall.bmp")))
            {
                // The 20 pixel wall becomes 16 pixels, the power of two below it, and stays red.
                Assert.Equal(16, wall.Width);
                Assert.Equal(255, wall.GetPixel(3, 3).R);
            }
        }

        [Fact]
        public void TextureConverterKeepsNamesUniqueAndCanMinimizeFirst()
        {
            Png("a.png", System.Drawing.Color.Red);
            Png("a.bmp", System.Drawing.Color.Green);
            Png("b.png", System.Drawing.Color.Blue);
            // gone.png is never written, so that texture can't be found.
            ObjectModel obj = Parts(Textured("a.png"), Textured("a.bmp"), Textured("gone.png"));
            TextureConverter tc = new TextureConverter(obj);

            tc.ConvertAllTextures(dir, false, null, false, true, TextureFormatWrite.bmp_24);

            // a.bmp stays a.bmp; a.png would become a.bmp as well and gets an "a" added. A
            // texture that is not found is only renamed.
            Assert.Equal(new[] { "a.bmp", "aa.bmp", "gone.bmp" }, obj.TextureList);
            Assert.True(File.Exists(Path.Combine(dir, "aa.bmp")));
            // The texture that can't be found gets the new name, but no file is written for it.
            Assert.False(File.Exists(Path.Combine(dir, "gone.bmp")));

            ObjectModel two = Parts(Textured("a.png"), Textured("b.png"));
            TextureConverter minimize = new TextureConverter() { OutputPath = Path.Combine(dir, "min"), MinimizeAmountTextures = true, TextureFormat = TextureFormatWrite.PNG };
            Directory.CreateDirectory(minimize.OutputPath);
            minimize.Perform(two);
            // With MinimizeAmountTextures set, both textures end up on one sheet named after the
            // model, and it is the only file in the output folder.
            Assert.Equal(new[] { "parts_0.png" }, two.TextureList);
            Assert.Single(Directory.GetFiles(minimize.OutputPath));
        }

        [Fact]
        public void NightTextureIsAddedWhereTheLightMapFileExists()
        {
            // Only wall_lm.png exists; no roof_lm.png is written.
            Png("wall_lm.png", System.Drawing.Color.Yellow);
            ObjectModel obj = Parts(Textured("wall.png"), Textured("roof.png"), new Material(1, 1, 1));

            new AddNightTexture().Perform(obj);

            // Only the wall gets a night map. The roof, whose file is missing, and the untextured
            // part get "".
            Assert.Equal(new[] { "wall_lm.png", "", "" }, obj.ModelPartList.Cast<ModelPart>().Select(p => p.Material.NightmapTexture));
        }

        [Fact]
        public void AssignNewGuidGivesAFreshGuid()
        {
            ObjectModel obj = Grid(1, 1, 0);
            Guid old = obj.GUID;

            new AssignNewGuid().Perform(obj);

            Assert.NotEqual(old, obj.GUID);
            // The new GUID must also not be the empty one.
            Assert.NotEqual(Guid.Empty, obj.GUID);
        }

        [Fact]
        public void EmptyLODIsAddedOnce()
        {
            ObjectModel obj = Grid(1, 1, 0);
            AddEmptyLOD op = new AddEmptyLOD() { LOD = 10 };

            op.Perform(obj);
            // Running the operator a second time must not add a second empty part; Single below
            // checks that.
            op.Perform(obj);

            // GetLODs lists the LODs in ascending order.
            Assert.Equal(new[] { 10, 100 }, obj.GetLODs());
            ModelPart empty = obj.ModelPartList.Cast<ModelPart>().Single(p => p.EmptyLOD);
            // The empty part hangs directly from the root node.
            Assert.Same(obj.RootNode, obj.RootNode.GetParent(empty));
        }

        [Fact]
        public void BatchOperatorsAreFoundAndCreatedByReflection()
        {
            // Finds every subclass of BatchOperator in its assembly and creates each one through
            // Activator, which needs a public parameterless constructor. The display names come
            // from ToString.
            List<string> names = typeof(BatchOperator).Assembly.GetTypes()
                .Where(t => typeof(BatchOperator).IsAssignableFrom(t) && t != typeof(BatchOperator))
                .Select(t => Activator.CreateInstance(t).ToString()).OrderBy(n => n).ToList();

            // There are exactly four operators, so adding one changes this list.
            Assert.Equal(new[] { "Add empty LOD", "Add night texture", "Assign new GUID", "Convert textures" }, names);
        }

        [Fact]
        public void MaterialPairsJoinMaterialsOfTheSameName()
        {
            Material first = Textured("wall.png");
            Material second = Textured("wall.png");
            second.DoubleSided = true;
            Material third = Textured("wall.png");
            third.ZBias = 2;
            // All three wall materials share the texture. The second differs by DoubleSided and
            // the third by ZBias; the roof has another texture.
            ObjectModel obj = Parts(first, second, Textured("roof.png"), third);

            List<SimilarMaterialPair> pairs = new OptimizeMaterial(obj).FindMaterialPairs();

            // The roof takes part in no pair. Both pairs have the first wall material on the left,
            // in the order second, then third.
            Assert.Equal(2, pairs.Count);
            Assert.All(pairs, p => Assert.Same(first, p.Left));
            Assert.Same(second, pairs[0].Right);
            Assert.Same(third, pairs[1].Right);
        }

        [Fact]
        public void ASMTweakerMakesTheVariableLocalAndStretchesLongAnimations()
        {
            string asm = Path.Combine(dir, "anim_0.asm");
            File.WriteAllLines(asm, new[]
            {
                "animation_parameters_riff_end label word",
                "  anim_0_trans label word", "dw 1", "dw 0", "dw 0", "dw 2", "dw 0", "dw 2047",
                "anim_0_convert_hi label word",
                "tick18_mod_1 label word", "dw 4", "dw 0,0,2047,2047", "dw 2048,0,4095,2047",
                "tick18_mod_2 label word", "dw 2", "dw 0,0,65535,65535",
                "float_convert_hi  label word", "dw 1", "dw 0,0",
                "; Animation command for animation 0",
                "VAR_BASE_32 VAR_BASE_GLOBAL,usrvar",
                "LOCAL_BASE_32 0",
                "IFIN1 next, usrvar, 0, 2047",
                "SETWRD (offset anim_0_trans - offset usrvar), 0",
                "_fc_1024 label word",
                "",
                "BGL_END"
            });
            ASMTweaker tweaker = new ASMTweaker();

            // The tweaks work on the loaded lines, and nothing reaches the file until SaveASM.
            tweaker.LoadASM(asm);
            tweaker.MakeAnimationVarLocal();
            tweaker.FixAnimationLength();
            tweaker.SaveASM(asm);

            List<string> lines = File.ReadAllLines(asm).ToList();
            // A label with three words of zero is expected straight after the first line.
            Assert.Equal(new[] { "_MCX_temp_local_var label word", "dw 0", "dw 0", "dw 0" }, lines.Skip(1).Take(4));
            Assert.DoesNotContain(lines, l => l.StartsWith("VAR_BASE_32") || l.Contains("usrvar"));
            Assert.Contains("LOCAL_BASE_32 _MCX_temp_local_var", lines);
            // The global variable in IFIN1 is replaced by 0h.
            Assert.Contains("IFIN1 next, 0h, 0, 2047", lines);
            // The double space before "offset" is part of the text the tweaker writes.
            Assert.Contains("SETWRD (offset anim_0_trans -  offset _MCX_temp_local_var ), 0", lines);
            // 2047 frames: 8 rows of 2048 * 4 fill the signed range exactly.
            int mod1 = lines.IndexOf("tick18_mod_1 label word");
            Assert.Equal("dw 16", lines[mod1 + 1]);
            // Row k runs from −32768 + 8192k to −24577 + 8192k, so the 8 rows cover −32768 to
            // 32767. Each row maps to keyframes 0 to 8191 (2048 · 4 − 1), and the count becomes
            // 16, two per row, as the original count of 4 was for two rows.
            Assert.Equal("dw -32768,0,-24577,8191", lines[mod1 + 2]);
            Assert.Equal("dw 24576,0,32767,8191", lines[mod1 + 9]);
            Assert.Equal("tick18_mod_2 label word", lines[mod1 + 10]);
            Assert.Equal("dw 8", lines[mod1 + 11]);
            Assert.Equal("dw 17", lines[lines.IndexOf("float_convert_hi  label word") + 1]);
            int fc = lines.IndexOf("_fc_1024 label word");
            // After _fc_1024, a jump on 0h over the range 1025 to 2048 to the new
            // _MCX_temp_0_fc_2048 label is inserted; that label follows 15 lines further on.
            Assert.Equal("IFIN1 _MCX_temp_0_fc_2048, 0h,1025,2048", lines[fc + 1]);
            Assert.Equal("_MCX_temp_0_fc_2048 label word", lines[fc + 16]);
            Assert.Equal("BGL_END", lines.Last());
        }

        [Fact]
        public void ASMTweakerLeavesShortAnimationsAsTheyAre()
        {
            string asm = Path.Combine(dir, "short.asm");
            // An animation of 1000 frames.
            string[] source = { "anim_0_trans label word", "dw 1", "dw 0", "dw 0", "dw 2", "dw 0", "dw 1000", "tick18_mod_1 label word", "dw 2", "dw 0,0,1000,1000", "; Animation command for animation 0", "_fc_1024 label word", "BGL_END" };
            File.WriteAllLines(asm, source);
            ASMTweaker tweaker = new ASMTweaker();

            tweaker.LoadASM(asm);
            tweaker.FixAnimationLength();
            tweaker.SaveASM(asm);

            // The file must come back identical, line for line.
            Assert.Equal(source, File.ReadAllLines(asm));
        }

        [Fact]
        public void QuadricLODKeepsTheTargetShareOfTriangles()
        {
            // A 4 by 4 grid of 1 m cells at z = 1 with its inner points raised by 0.5, which is 32
            // triangles at LOD 100.
            ObjectModel obj = Grid(4, 1, 1, null, 0.5);
            QuadraticLODCreator lod = new QuadraticLODCreator() { TriangleTarget = 50 };
            List<double> progress = new List<double>();
            lod.ProgressMessage += (p, a) => progress.Add(p);

            Assert.Same(obj, lod.GetLOD(obj, 100, 50));
            Assert.Equal(32, Triangles(obj, 100));
            // A TriangleTarget of 50 gives half of the 32 triangles, so 16 at LOD 50, while LOD
            // 100 keeps its 32.
            Assert.Equal(16, obj.GetStatistics(true).GetLOD(50).Triangles);
            // The first progress value is 0.
            Assert.Equal(0, progress[0]);
            // The outline stays: ground and border are kept in the box.
            BoundingBox box = obj.GetBoundingBox();
            Assert.Equal(4, box.max.x, 6);
            // Asking for a target LOD equal to the source LOD gives null.
            Assert.Null(lod.GetLOD(obj, 100, 100));
        }

        [Fact]
        public void VertexClusterLODMergesVerticesPerCell()
        {
            ObjectModel obj = Grid(4, 1, 1, null, 0.5);
            VertexClusterLODCreator lod = new VertexClusterLODCreator() { GridSize = 2.5 };

            lod.GetLOD(obj, 100, 50);
            // Asking again for LOD 50 from LOD 50 gives null.
            Assert.Null(lod.GetLOD(obj, 50, 50));
            Assert.Equal(32, Triangles(obj, 100));
            // The new LOD has fewer triangles than the source but is not empty.
            Assert.InRange(Triangles(obj, 50), 1, 31);

            // Fixed cells: the four cells of 2.5 m over the model keep one vertex each.
            ObjectModel fixedCells = Grid(4, 1, 1, null, 0.5);
            new VertexClusterLODCreator() { GridSize = 2.5, FloatingCell = false }.GetLOD(fixedCells, 100, 50);
            List<Vector3d> kept = fixedCells.ModelPartList.Cast<ModelPart>().Where(p => p.LOD == 50).SelectMany(p => p.TriangleList).SelectMany(t => t.Vertices).Select(v => v.Coor).Distinct().ToList();
            // The model spans 0 to 4, so 2.5 m cells fixed at the origin make 2 by 2 cells, which
            // is at most four kept points. At least three are needed for any triangle to remain.
            Assert.InRange(kept.Count, 3, 4);

            // With both weights at zero every grade is zero: the cells take the plain mean.
            ObjectModel unweighted = Grid(4, 1, 1, null, 0.5);
            new VertexClusterLODCreator() { GridSize = 2.5, AreaWeight = 0, AngleWeight = 0 }.GetLOD(unweighted, 100, 50);
            List<Vertex> merged = unweighted.ModelPartList.Cast<ModelPart>().Where(p => p.LOD == 50).SelectMany(p => p.TriangleList).SelectMany(t => t.Vertices).ToList();
            Assert.NotEmpty(merged);
            // Every merged point must stay within the model's x range of 0 to 4.
            Assert.All(merged, v => Assert.InRange(v.Coor.x, 0, 4));
        }
    }
}
