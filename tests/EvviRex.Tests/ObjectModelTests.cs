/*
 * Tests the 3D object model by building small models in code and checking what they compute:
 * bounding boxes under moves, rotations and node transforms, normals, polygon and line geometry,
 * deep cloning, part splitting, animation fixing, materials and templates, texture bookkeeping,
 * LOD distances, crash trees, short file names and draw-call merging. Most tests build geometry
 * with Tri and Model, which put one flat triangle per row into a single part at LOD 100 under the
 * root node. xUnit makes a new class instance per test, so each test gets its own temporary
 * directory, created by the constructor and deleted with its contents by Dispose. The last test
 * changes the texture output format and restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvviRex.ObjectModel3D;
using EvviRex.TextureObject;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Tests in one named collection run one after another, so the texture format changed in the
    /// last test is not seen by other tests while it is changed.
    /// </summary>
    [Collection("Settings")]
    public class ObjectModelTests : IDisposable
    {
        private const double eps = 1e-9;
        /// <summary>
        /// The Guid keeps the folders of separate test instances apart; the template, night
        /// texture, short-name and merged-sheet tests write files here.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-model-" + Guid.NewGuid().ToString("N"));

        public ObjectModelTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Recursive, so files written by a test, such as the merged texture sheet, go with the
            // folder.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// All three corners share one z, so the triangle lies flat in a plane of constant height;
        /// tests also use z to tell triangles apart after parts are merged.
        /// </summary>
        private static Triangle Tri(double x0, double y0, double x1, double y1, double x2, double y2, double z)
        {
            return new Triangle(new Vertex(x0, y0, z), new Vertex(x1, y1, z), new Vertex(x2, y2, z));
        }

        /// <summary>
        /// A model with one part holding one triangle per entry of corners (x0, y0, x1, y1, x2, y2, z).
        /// </summary>
        private static ObjectModel Model(Material mat, params double[][] corners)
        {
            ObjectModel obj = new ObjectModel();
            // The name matters to the last test, where the merged texture sheet is expected as
            // Car_0.png.
            obj.Name = "Car";
            // GetPart is asked for a part on the root node with this material at LOD 100; the
            // draw-call statistics later read LOD 100.
            ModelPart part = obj.GetPart(obj.RootNode, mat, 100);
            foreach (double[] c in corners)
            {
                // Each row must hold seven numbers: three corners as x, y pairs, then the shared
                // z.
                part.TriangleList.Add(Tri(c[0], c[1], c[2], c[3], c[4], c[5], c[6]));
            }
            return obj;
        }

        /// <summary>
        /// Compares to six decimal places, so rounding left by sines and cosines of 90 degrees does
        /// not fail a check.
        /// </summary>
        private static void AssertVector(double x, double y, double z, Vector3d v)
        {
            Assert.Equal(x, v.x, 6);
            Assert.Equal(y, v.y, 6);
            Assert.Equal(z, v.z, 6);
        }

        [Fact]
        public void MoveRotateAndScaleChangeTheBoundingBox()
        {
            // The corners (5,5), (6,5) and (5,7) at z 1 give a box from (5,5,1) to (6,7,1).
            ObjectModel obj = Model(new Material(), new double[] { 5, 5, 6, 5, 5, 7, 1 });
            // The box starts at the geometry, not at the origin.
            AssertVector(5, 5, 1, obj.GetBoundingBox().min);
            AssertVector(6, 7, 1, obj.GetBoundingBox().max);

            // Moving by (-5,-5,2) shifts the box to (0,0,3)..(1,2,3).
            obj.Move(-5, -5, 2);
            AssertVector(0, 0, 3, obj.GetBoundingBox().min);
            AssertVector(1, 2, 3, obj.GetBoundingBox().max);

            // A heading of 90 degrees turns x into y.
            obj.Rotate(90, 0, 0);
            // Under the turn (x, y) becomes (-y, x): corner (1,0) goes to (0,1) and (0,2) goes to
            // (-2,0), so the box spans x -2..0 and y 0..1.
            AssertVector(-2, 0, 3, obj.GetBoundingBox().min);
            AssertVector(0, 1, 3, obj.GetBoundingBox().max);

            // Scaling multiplies z as well, so the height 3 becomes 6.
            obj.Scale(2);
            AssertVector(-4, 0, 6, obj.GetBoundingBox().min);
            AssertVector(0, 2, 6, obj.GetBoundingBox().max);
            // The radius is half the box diagonal: the diagonal from (-4,0) to (0,2) is sqrt(16 +
            // 4) = 2·sqrt(5).
            Assert.Equal(Math.Sqrt(5), obj.GetBoundingBox().Radius, 6);

            // A child node turned a quarter round about z: its (0..1, 0..2) box lies at (-2..0, 0..1).
            ObjectModel turned = new ObjectModel();
            SceneGraphNode node = new SceneGraphNode();
            Transformation quarter = new Transformation();
            quarter.SetRotationByAxis(0, 0, 90);
            node.Transform.Add(quarter);
            turned.RootNode.Children.Add(node);
            // The part hangs under the turned child node, so the box must apply that node's
            // transform to reach the expected values.
            turned.GetPart(node, new Material(), 100).TriangleList.Add(Tri(0, 0, 1, 0, 0, 2, 0));
            AssertVector(-2, 0, 0, turned.GetBoundingBox().min);
            AssertVector(0, 1, 0, turned.GetBoundingBox().max);
        }

        [Fact]
        public void NormalsFollowTheWindingAndTheRequestedSide()
        {
            // The corners run counter-clockwise seen from +z, which gives the +z normal; Flip
            // reverses the order and so the normal.
            Triangle t = Tri(0, 0, 1, 0, 0, 1, 0);
            AssertVector(0, 0, 1, t.GetNormal());
            t.Flip();
            AssertVector(0, 0, -1, t.GetNormal());

            // A triangle made to face an axis turns its winding and gives every vertex that normal.
            Triangle down = new Triangle(new Vertex(0, 0, 0), new Vertex(1, 0, 0), new Vertex(0, 1, 0), new Vector3d(0, 0, -2));
            // The requested direction has length 2, yet the normal comes back as a unit vector.
            AssertVector(0, 0, -1, down.GetNormal());
            foreach (Vertex v in down.Vertices) AssertVector(0, 0, -1, v.Normal);

            // automatic faces the polygon up (+y), automaticdown down.
            Polygon p = new Polygon();
            // The three points lie in the plane y = 0, so the only candidate normals are +y and
            // -y.
            p.AddVertex(new Vertex(0, 0, 0));
            p.AddVertex(new Vertex(1, 0, 0));
            p.AddVertex(new Vertex(1, 0, 1));
            p.SetNormal(AutoNormalOptions.automatic, false);
            AssertVector(0, 1, 0, p.GetVertex(0).Normal);
            // The second call overrides the first on the same polygon.
            p.SetNormal(AutoNormalOptions.automaticdown, false);
            AssertVector(0, -1, 0, p.GetVertex(2).Normal);
        }

        [Fact]
        public void BoundingBoxOverlapsContainsAndOutlinesInThePlane()
        {
            // a is flat at z 0; touching shares the edge x = 2 but lies at z 5..9, and apart
            // leaves a gap of 0.1 in x.
            BoundingBox a = new BoundingBox() { min = new Vector3d(0, 0, 0), max = new Vector3d(2, 2, 0) };
            BoundingBox touching = new BoundingBox() { min = new Vector3d(2, 1, 5), max = new Vector3d(3, 3, 9) };
            BoundingBox apart = new BoundingBox() { min = new Vector3d(2.1, 0, 0), max = new Vector3d(3, 2, 0) };
            // Overlap is found although the z ranges do not meet and the boxes only touch, so the
            // check looks at x and y only and counts a shared edge.
            Assert.True(a.Overlaps(touching));
            Assert.True(touching.Overlaps(a));
            Assert.False(a.Overlaps(apart));
            // z 7 is outside a's height yet the point counts as inside, and x = 2 on the border
            // counts too.
            Assert.True(a.IsInside(new Vector3d(2, 1, 7)));
            Assert.False(a.IsInside(new Vector3d(1, -0.1, 0)));

            // The outline's corner 2 is the max corner and its normal is +z, so the corners run
            // counter-clockwise seen from above.
            Polygon outline = a.AsPolygon();
            Assert.Equal(4, outline.NumVertices);
            AssertVector(2, 2, 0, outline.GetVertex(2).Coor);
            AssertVector(0, 0, 1, outline.GetNormal());
        }

        [Fact]
        public void CloneIsDeepAndKeepsSharedMaterialsShared()
        {
            Material mat = new Material(1, 0, 0);
            ObjectModel obj = Model(mat, new double[] { 0, 0, 1, 0, 0, 1, 0 });
            // A second part shares the same material object, so the clone can be checked for
            // keeping that sharing.
            ModelPart second = new ModelPart(mat, 50);
            second.TriangleList.Add(Tri(0, 0, 1, 0, 0, 1, 2));
            obj.RootNode.Children.Add(second);
            obj.Placement = new ObjectPlacement(52, 4);
            // An animation on the root transform lets the clone be checked for copying transform
            // items too.
            obj.RootNode.Transform.Add(new Animation());

            ObjectModel clone = obj.Clone();
            List<SceneGraphNode> parts = clone.ModelPartList;
            Assert.Equal(2, parts.Count);
            // Both cloned parts point to one material, and that material is a new object, not the
            // original.
            Assert.Same(((ModelPart)parts[0]).Material, ((ModelPart)parts[1]).Material);
            Assert.NotSame(mat, ((ModelPart)parts[0]).Material);

            ((ModelPart)parts[0]).TriangleList[0].Vertices[0].Coor.x = 9;
            ((ModelPart)parts[0]).Material.DiffuseColor = System.Drawing.Color.Blue;
            // Each change is made on the clone only; the asserts below show the original keeps its
            // coordinate, red colour, latitude and active animation.
            clone.Placement.Latitude = 10;
            ((Animation)clone.RootNode.Transform[0]).Active = false;
            Assert.Equal(0, ((ModelPart)obj.ModelPartList[0]).TriangleList[0].Vertices[0].Coor.x);
            Assert.Equal(255, mat.DiffuseColor.R);
            Assert.Equal(52, obj.Placement.Latitude);
            Assert.True(((Animation)obj.RootNode.Transform[0]).Active);
        }

        [Fact]
        public void PolygonEdgesAndLineIntersections()
        {
            Polygon square = new BoundingBox() { min = new Vector3d(0, 0, 0), max = new Vector3d(2, 2, 0) }.AsPolygon();
            // The closed square gives one edge per corner, four in all, each 2 long.
            Assert.Equal(4, square.Edges.Count);
            Assert.Equal(2, square.GetEdge(1).Line.Length, 9);
            // Edge 3 is the closing edge, so it ends at the first corner (0,0).
            AssertVector(0, 0, 0, square.GetEdge(3).Vertices[1].Coor);
            Assert.Equal(InsidePolygon.Inside, square.IsInside(new Vector3d(1, 1.5, 0)));
            Assert.Equal(InsidePolygon.Outside, square.IsInside(new Vector3d(3, 1, 0)));
            // IsInside has three results; a point on the edge x = 2 is Border, not Inside.
            Assert.Equal(InsidePolygon.Border, square.IsInside(new Vector3d(2, 1, 0)));

            // The ray starts outside a polygon whose first edge is far shorter than the polygon.
            Polygon notched = new Polygon();
            foreach (double[] c in new[] { new double[] { 0, 0 }, new double[] { 0.1, 0.1 }, new double[] { 10, 0 }, new double[] { 10, 10 }, new double[] { 0, 10 } })
            {
                notched.AddVertex(new Vertex(c[0], c[1], 0));
            }
            // (5,4) lies well inside the notched pentagon and must be found Inside.
            Assert.Equal(InsidePolygon.Inside, notched.IsInside(new Vector3d(5, 4, 0)));

            // A spike out to (-2,-2) and back as the last two edges is cleaned away.
            Polygon spiked = square.Scale(2);
            spiked.AddVertex(new Vertex(0, 0, 0));
            spiked.AddVertex(new Vertex(-2, -2, 0));
            spiked.CleanPolygon();
            // Cleaning leaves only the four corners of the scaled square.
            Assert.Equal(4, spiked.NumVertices);

            // A runs from (0,0) to (2,2) and B from (0,2) to (4,-2); they cross at (1,1), halfway
            // along A (factor 0.5) and a quarter of the way along B, as (1,-1) is a quarter of B's
            // span (4,-4).
            LineIntersection cross = new LineIntersection(new Line(new Vector3d(0, 0, 0), new Vector3d(2, 2, 0)), new Line(new Vector3d(0, 2, 0), new Vector3d(4, -2, 0)));
            Assert.True(cross.DoIntersect && cross.IntersectsOnA && cross.IntersectsOnB);
            Assert.False(cross.IntersectsOnCornerA || cross.IntersectsOnCornerB);
            AssertVector(1, 1, 0, cross.Intersection);
            Assert.Equal(0.5, cross.IntersectionFactorA, 9);
            Assert.Equal(0.25, cross.IntersectionFactorB, 9);

            // Beyond the end of A: the lines meet, the segment A does not.
            LineIntersection beyond = new LineIntersection(new Line(new Vector3d(0, 0, 0), new Vector3d(0.5, 0.5, 0)), new Line(new Vector3d(0, 2, 0), new Vector3d(2, 0, 0)));
            Assert.True(beyond.DoIntersect && beyond.IntersectsOnB);
            Assert.False(beyond.IntersectsOnA);
            Assert.Equal(2, beyond.IntersectionFactorA, 9);

            // The segments meet only at (1,1), the end of A and the start of B, so both corner
            // flags are set.
            LineIntersection corner = new LineIntersection(new Line(new Vector3d(0, 0, 0), new Vector3d(1, 1, 0)), new Line(new Vector3d(1, 1, 0), new Vector3d(2, 0, 0)));
            Assert.True(corner.IntersectsOnCornerA && corner.IntersectsOnCornerB);

            // A polyline is not closed: three vertices give two edges, and the first edge, from
            // (0,0) to (3,4), is 5 long.
            PolyLine line = new PolyLine();
            line.AddVertex(new Vertex(0, 0, 0));
            line.AddVertex(new Vertex(3, 4, 0));
            line.AddVertex(new Vertex(3, -1, 2));
            Assert.Equal(2, line.Edges.Count);
            Assert.Equal(5, line.Edges[0].Line.Length, 9);
            // The box covers every vertex, taking y -1 and z 2 from the last one.
            AssertVector(0, -1, 0, line.GetBoundingBox().min);
            AssertVector(3, 4, 2, line.GetBoundingBox().max);

            // The lines y = 0 and y = 1 never meet, so no intersection is reported at all.
            LineIntersection parallel = new LineIntersection(new Line(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0)), new Line(new Vector3d(0, 1, 0), new Vector3d(1, 1, 0)));
            Assert.False(parallel.DoIntersect || parallel.IntersectsOnA);
        }

        [Fact]
        public void AnglesAndEulerAnglesRoundTrip()
        {
            // AngleWith depends on the order: x to y is 270 and y to x is 90, the two adding to
            // 360.
            Assert.Equal(270, new Vector3d(1, 0, 0).AngleWith(new Vector3d(0, 1, 0)), 9);
            Assert.Equal(90, new Vector3d(0, 1, 0).AngleWith(new Vector3d(1, 0, 0)), 9);
            // ShortestAngleWith ignores vector lengths and stays within 0..180.
            Assert.Equal(90, new Vector3d(1, 0, 0).ShortestAngleWith(new Vector3d(0, 0, 3)), 9);
            Assert.Equal(180, new Vector3d(2, 0, 0).ShortestAngleWith(new Vector3d(-3, 0, 0)), 9);

            Transformation t = new Transformation();
            t.SetRotationByAxis(10, -20, 30);
            // Reading the Euler angles back gives exactly the angles that were set.
            AssertVector(10, -20, 30, t.GetEulerAngles());
            Transformation axis = new Transformation();
            // The axis (0,0,2) need not be a unit vector; a quarter turn about z takes (0,1,0) to
            // (-1,0,0).
            axis.SetRotationAroundAxis(0, 0, 2, 90);
            AssertVector(-1, 0, 0, axis.Apply(new Vector3d(0, 1, 0)));
            // An animation key built from the same axis and angle must give the same rotation.
            AnimationKey key = new AnimationKey(0, new Vector3d(0, 0, 1), 90);
            AssertVector(-1, 0, 0, key.GetTransformation().Apply(new Vector3d(0, 1, 0)));
        }

        [Fact]
        public void SplitBigPartsHalvesOrFillsParts()
        {
            double[][] five = new double[5][];
            // Triangle i spans x from i to i + 1, so neighbours share a corner.
            for (int i = 0; i < 5; i++) five[i] = new double[] { i, 0, i + 1, 0, i, 1, 0 };
            ObjectModel halved = Model(new Material(), five);
            // With a limit of two triangles the five are halved into 2 and 3, and the 3 again into
            // 1 and 2, giving parts of 2, 1 and 2.
            halved.SplitBigParts(2, int.MaxValue, int.MaxValue, false);
            Assert.Equal(new[] { 2, 1, 2 }, halved.ModelPartList.ConvertAll(p => ((ModelPart)p).TriangleList.Count));

            ObjectModel filled = Model(new Material(), five);
            // With the limit 6 in the third argument and the last flag set, parts are filled to 2
            // triangles before a new one starts: 2, 2, 1.
            filled.SplitBigParts(int.MaxValue, int.MaxValue, 6, true);
            Assert.Equal(new[] { 2, 2, 1 }, filled.ModelPartList.ConvertAll(p => ((ModelPart)p).TriangleList.Count));
            // The largest count among the parts, 2, is returned.
            Assert.Equal(2, filled.HighestTriangleCountPart());

            // A triangle brings three vertices and the next one two more, past the limit of four.
            ObjectModel byVertices = Model(new Material(), five);
            byVertices.SplitBigParts(int.MaxValue, 4, int.MaxValue, true);
            // With at most four vertices no part can take a second triangle, so each of the five
            // triangles ends in a part of its own.
            Assert.Equal(5, byVertices.ModelPartList.Count);
        }

        [Fact]
        public void ActiveAnimationsAreFixedAtTheGivenTime()
        {
            ObjectModel obj = Model(new Material(), new double[] { 0, 0, 1, 0, 0, 1, 0 });
            Animation active = new Animation();
            // The keys move along x from 0 at time 0 to 10 at time 10.
            active.AddKey(new AnimationKey(0, 0, 0, 0));
            active.AddKey(new AnimationKey(10, 10, 0, 0));
            Animation inactive = new Animation();
            inactive.Active = false;
            obj.RootNode.Transform.Add(inactive);
            obj.RootNode.Transform.Add(active);

            // At time 5 the active animation is halfway, so it is replaced by a fixed
            // transformation moving 5 along x; the inactive one keeps its object and its place.
            obj.RemoveActiveAnimations(5);
            Assert.Same(inactive, obj.RootNode.Transform[0]);
            Transformation fixedPose = Assert.IsType<Transformation>(obj.RootNode.Transform[1]);
            AssertVector(5, 0, 0, fixedPose.GetTranslation());
        }

        [Fact]
        public void ReaderHelpersSwapAxesAndOrderAnimations()
        {
            SceneGraphNode node = new SceneGraphNode();
            node.AddTransformToFSAxes();
            // One call swaps y and z, so (1,2,3) becomes (1,3,2); a second call swaps them back.
            AssertVector(1, 3, 2, node.GetTransformation().Apply(new Vector3d(1, 2, 3)));
            node.AddTransformToFSAxes();
            AssertVector(1, 2, 3, node.GetTransformation().Apply(new Vector3d(1, 2, 3)));

            Animation turn = new Animation();
            turn.AddKey(new AnimationKey(0, new Vector3d(0, 0, 1), 0));
            Animation move = new Animation();
            move.AddKey(new AnimationKey(0, 1, 0, 0));
            Transformation fixedItem = new Transformation();
            SceneGraphNode animated = new SceneGraphNode();
            animated.Transform.Add(turn);
            animated.Transform.Add(fixedItem);
            animated.Transform.Add(move);
            animated.SortAnimations();
            // The translation animation moves to the front and the rotation animation to the back,
            // while the plain transformation stays in the middle.
            Assert.Equal(new TransformItem[] { move, fixedItem, turn }, animated.Transform);
        }

        [Fact]
        public void MaterialsCompareAndTakeTemplates()
        {
            Material left = new Material("wall.bmp", new Color(1, 0, 0, Color.colorType.Diffuse), new Color(0, 0, 0, Color.colorType.Ambient));
            Material right = left.Clone();
            right.DoubleSided = true;
            right.DetailTexture = "detail.bmp";
            List<Varience> diff = left.DetailedCompare(right);
            // Exactly the two changed properties are reported.
            Assert.Equal(new[] { "DetailTexture", "DoubleSided" }, diff.ConvertAll(v => v.Prop).ToArray());
            SimilarMaterialPair pair = new SimilarMaterialPair(left, right);
            // valB is the right material's value, true, and valA the left one's texture; setting
            // both through the pair gives both materials the same values, so they then compare
            // equal.
            pair.SetProperty("DoubleSided", diff[1].valB);
            pair.SetProperty("DetailTexture", diff[0].valA);
            Assert.True(left == right);

            string file = Path.Combine(dir, "glass.mcxmat");
            // The template names its properties and gives their values as text; applying it must
            // parse 12.5 and True into the material.
            File.WriteAllText(file, "<MaterialTemplate name=\"Glass\"><Property name=\"SpecularPower\" value=\"12.5\" /><Property name=\"NoShadow\" value=\"True\" /></MaterialTemplate>");
            MaterialTemplate glass = MaterialTemplateUser.Read(file);
            Assert.Equal("Glass", glass.ToString());
            // The model's path sets the folder in which the night texture below is looked for.
            ObjectModel obj = new ObjectModel() { FilePath = Path.Combine(dir, "house.mdl") };
            glass.Apply(obj, left);
            Assert.Equal(12.5, left.SpecularPower);
            Assert.True(left.NoShadow);

            // The night texture is taken only when its file is there.
            new MaterialTemplateNightTexture().Apply(obj, left);
            Assert.Equal(string.Empty, left.NightmapTexture);
            // Once wall_lm.bmp exists next to the model path, the template takes it as the night
            // texture of wall.bmp.
            File.WriteAllText(Path.Combine(dir, "wall_lm.bmp"), "");
            new MaterialTemplateNightTexture().Apply(obj, left);
            Assert.Equal("wall_lm.bmp", left.NightmapTexture);
        }

        [Fact]
        public void EffectParameterDialogKeepsValuesInRange()
        {
            using (EffectParamEditorForm form = new EffectParamEditorForm())
            {
                // NIGHT is kept, the 150 in RANDOM is held at 100, the unknown BOGUS is dropped
                // and HOD's 30 is held at 23.
                form.Params = "NIGHT=1;RANDOM=0,150;BOGUS=3;HOD=5,30";
                Assert.Equal("NIGHT=1;RANDOM=0,100;HOD=5,23", form.Params);
            }
        }

        [Fact]
        public void TextureNamesAndUseCountsFollowTheMaterials()
        {
            ObjectModel obj = Model(new Material("old.bmp", new Color(1, 1, 1, Color.colorType.Diffuse), new Color(1, 1, 1, Color.colorType.Ambient)),
                new double[] { 0, 0, 1, 0, 0, 1, 0 });
            obj.FilePath = Path.Combine(dir, "car.mdl");
            // The same image object is checked below to follow the texture's new name.
            TextureImage img = new TextureImage(4, 4);
            obj.AddTextureDict("old.bmp", img);
            obj.AddTextureDict("spare.bmp", new TextureImage(4, 4));
            obj.UpdateTextures("old.bmp", "new.bmp", img);
            // spare.bmp is in the texture store but no material uses it, so only the renamed
            // texture is listed.
            Assert.Equal(new List<string> { "new.bmp" }, obj.TextureList);
            Assert.Same(img, obj.GetTextureImage("new.bmp"));
            Assert.Null(obj.GetTextureImage("old.bmp"));
            // A model without a file looks for missing textures too.
            Assert.Null(new ObjectModel().GetTextureImage("old.bmp"));

            // After the reset only new.bmp is counted as used, so removing unused textures drops
            // spare.bmp and keeps new.bmp.
            obj.ResetTextureCount();
            obj.CountTexture("new.bmp");
            obj.RemoveUnusedTextures();
            Assert.Same(img, obj.GetTextureImage("new.bmp"));
            Assert.Null(obj.GetTextureImage("spare.bmp"));

            AttachedEffect smoke = new AttachedEffect() { AttachPointName = "fx" };
            obj.RootNode.Children.Add(smoke);
            obj.RootNode.Children.Add(new AttachedLight() { AttachPointName = "fx" });
            // One attached effect is enough for HasEffects.
            Assert.True(obj.HasEffects());
            obj.MakeAttachpointNamesUnique();
            // The first point keeps its name and the second, a duplicate, gets 00 appended.
            Assert.Equal(new[] { "fx", "fx00" }, obj.AttachedObjectList.ConvertAll(a => ((AttachedObject)a).AttachPointName).ToArray());
        }

        [Fact]
        public void LODValuesAndSwitchDistancesAreInverse()
        {
            // The triangle runs 20 along x, so the box diagonal is 20 and the radius 10.
            ObjectModel obj = Model(new Material(), new double[] { 0, 0, 20, 0, 0, 0, 0 });
            // The radius is half the box diagonal: 10.
            ((ModelPart)obj.ModelPartList[0]).LOD = 50;
            // A second part at LOD 10 gives the LOD 50 part a lower neighbour.
            obj.RootNode.Children.Add(new ModelPart(new Material(), 10) { TriangleList = { Tri(0, 0, 1, 0, 0, 0, 0) } });
            LODCalculator calc = new LODCalculator(obj);
            // Switch-in distance is radius · 512 / tan(30°) / LOD: 10 · 512 / 0.57735 / 50 ≈
            // 177.4.
            Assert.Equal(10 * 512 / Math.Tan(Math.PI / 6) / 50, calc.GetSwitchInDistance(50), 6);
            Assert.Equal(50, calc.GetLOD(1, calc.GetSwitchInDistance(50)));
            // LOD 10 switches out where the next finer LOD, 50, switches in; the finest LOD never
            // switches out.
            Assert.Equal(calc.GetSwitchInDistance(50), calc.GetSwitchOutDistance(10), 6);
            Assert.Equal(0, calc.GetSwitchOutDistance(50));
        }

        [Fact]
        public void CrashTreeGivesItsSolidOctants()
        {
            // The tree covers a 4 m cube from the origin, so each octant of the root is 2 m.
            CrashTree tree = new CrashTree() { Position = new Vector3d(0, 0, 0), Size = new Vector3d(4, 4, 4) };
            // Root: octant 0 solid, octant 7 split by node 1, whose octant 1 is solid.
            tree.AddNode(-2, -1, -1, -1, -1, -1, -1, 1);
            // Node 1 covers the root's octant 7, 2..4 on each axis; its octant 1 takes the upper x
            // half 3..4 and the lower y and z halves 2..3.
            tree.AddNode(-1, -2, -1, -1, -1, -1, -1, -1);
            List<BoundingBox> boxes = tree.GetCrashBoxes();
            Assert.Equal(2, boxes.Count);
            AssertVector(2, 2, 2, boxes[0].max);
            AssertVector(3, 2, 2, boxes[1].min);
            AssertVector(4, 3, 3, boxes[1].max);
        }

        [Fact]
        public void DOSFilenamesKeepShortNamesAndShortenLongOnes()
        {
            string file = Path.Combine(dir, "grasstexture.bmp");
            File.WriteAllText(file, "");
            // Without a path a long name becomes its first six letters, ~1 and the extension; a
            // name that already fits is kept.
            Assert.Equal("grasst~1.bmp", DOSFilenameGenerator.GetDOSFilename(null, "grasstexture.bmp"));
            Assert.Equal("wall.bmp", DOSFilenameGenerator.GetDOSFilename(null, "wall.bmp"));
            // With a real file path the same short name is expected on platforms other than
            // Windows NT.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                Assert.Equal("grasst~1.bmp", DOSFilenameGenerator.GetDOSFilename(file, "grasstexture.bmp"));
            }
        }

        /// <summary>
        /// The draw call steps of MinimizeDrawcallsForm: remove duplicate textures, replace colours by textures, merge textures.
        /// </summary>
        [Fact]
        public void DuplicateAndColourTexturesAreMergedIntoOneSheet()
        {
            TextureSettings settings = new TextureSettings();
            TextureFormatWrite old = settings.DefaultType;
            // PNG makes the merged sheet Car_0.png; the old value is put back in finally even if
            // an assert fails.
            settings.DefaultType = TextureFormatWrite.PNG;
            try
            {
                // Two textured parts use a.bmp and b.bmp, and a third has only a green colour.
                ObjectModel obj = Model(new Material("a.bmp", new Color(0, 0, 0, Color.colorType.Diffuse), new Color(0, 0, 0, Color.colorType.Ambient)),
                    new double[] { 0, 0, 1, 0, 0, 1, 0 });
                obj.RootNode.Children.Add(new ModelPart(new Material("b.bmp", new Color(0, 0, 0, Color.colorType.Diffuse), new Color(0, 0, 0, Color.colorType.Ambient)), 100) { TriangleList = { Tri(0, 0, 1, 0, 0, 1, 1) } });
                obj.RootNode.Children.Add(new ModelPart(new Material(0, 1, 0), 100) { TriangleList = { Tri(0, 0, 1, 0, 0, 1, 2) } });
                // Both textures get identical 16 by 16 red images, so b.bmp counts as a duplicate
                // of a.bmp.
                obj.AddTextureDict("a.bmp", new TextureImage(16, 16, System.Drawing.Color.Red));
                obj.AddTextureDict("b.bmp", new TextureImage(16, 16, System.Drawing.Color.Red));
                // Three parts, each with its own material, make three draw calls at LOD 100.
                Assert.Equal(3, obj.GetStatistics().GetLOD(100).DrawCalls);

                // One duplicate is removed; the two parts then share a.bmp and the draw calls drop
                // to two.
                Assert.Equal(1, obj.RemoveDuplicateTextures());
                Assert.Equal(2, obj.GetStatistics().GetLOD(100).DrawCalls);
                Assert.Equal(new List<string> { "a.bmp" }, obj.DiffuseTextureList);

                obj.ReplaceColoursByTextures();
                // The colour part now has a texture of its own, making two diffuse textures.
                Assert.Equal(2, obj.DiffuseTextureList.Count);

                foreach (ModelPart part in obj.ModelPartList)
                {
                    foreach (Triangle t in part.TriangleList)
                    {
                        // Every texture coordinate lies inside 0..1, so each triangle's
                        // coordinates can be moved into its image's place on the sheet.
                        t.Vertices[0].TexCoor = new Vector3d(0.1, 0.1, 0);
                        t.Vertices[1].TexCoor = new Vector3d(0.9, 0.1, 0);
                        t.Vertices[2].TexCoor = new Vector3d(0.5, 0.9, 0);
                    }
                }
                // Two textures are merged into one sheet, written to dir and named from the model
                // name.
                Assert.Equal(2, obj.MergeTextures(dir));
                Assert.True(File.Exists(Path.Combine(dir, "Car_0.png")));
                Assert.Equal(new List<string> { "Car_0.png" }, obj.DiffuseTextureList);
                // With one texture left, all geometry draws in one call, and the asserts below
                // read it from the first part.
                Assert.Equal(1, obj.GetStatistics().GetLOD(100).DrawCalls);
                Assert.NotNull(obj.GetTextureImage("Car_0.png"));
                // The two images sit side by side, so their texture coordinates no longer overlap.
                BoundingBox[] uv = { new BoundingBox(), new BoundingBox() };
                foreach (Triangle t in ((ModelPart)obj.ModelPartList[0]).TriangleList)
                {
                    // Only the former colour part had z 2; triangles from the two a.bmp parts go
                    // together into uv[0].
                    int i = t.Vertices[0].Coor.z == 2 ? 1 : 0;
                    foreach (Vertex v in t.Vertices)
                    {
                        // A new box starts at zero, so a zero minimum is read as unset and
                        // replaced by 1 before the minimum is taken.
                        uv[i].min = new Vector3d(Math.Min(uv[i].min.x == 0 ? 1 : uv[i].min.x, v.TexCoor.x), Math.Min(uv[i].min.y == 0 ? 1 : uv[i].min.y, v.TexCoor.y), 0);
                        uv[i].max = new Vector3d(Math.Max(uv[i].max.x, v.TexCoor.x), Math.Max(uv[i].max.y, v.TexCoor.y), 0);
                    }
                }
                // Both images lie left of u = 1 on the sheet and their coordinate ranges do not
                // overlap.
                Assert.True(uv[0].max.x < 1 && uv[1].max.x < 1);
                Assert.False(uv[0].Overlaps(uv[1]));
            }
            finally
            {
                settings.DefaultType = old;
            }
        }
    }
}
