using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectReader;
using EvviRex.ObjectWriter;
using EvviRex.TextureLoader;
using EvviRex.TextureObject;
using EvviRex.TextureWriter;
using EvviRex.Utils;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Shares the Settings collection with UtilsTests because both change persisted settings. Tests
    /// in one collection run one after another.
    /// </summary>
    [Collection("Settings")]
    public class WriterTests : IDisposable, ReceiveEventLogMessage
    {
        /// <summary>
        /// The same GUID appears below in braces and in the FS2004 32-digit form.
        /// </summary>
        private const string ShedGuid = "6C71FB6F-DCCD-11CF-85CC-000026102040";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-writer-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The log is locked both here and in Logged, so a message from another thread is never
        /// added while the list is searched.
        /// </summary>
        private readonly List<string> log = new List<string>();

        public WriterTests()
        {
            Directory.CreateDirectory(dir);
            // The writers run the SDK tool stand-ins, which the test project copies beside itself.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // Values set on a fresh instance reach the writers, which make their own instances.
            // xunit runs this constructor before every test, so each test starts from these
            // values.
            ObjectWriterSettings settings = new ObjectWriterSettings();
            settings.XtoMDLPath = Path.Combine(bin, "xtomdl.exe");
            settings.MakeMDLPath = Path.Combine(bin, "makemdl.exe");
            settings.FSXBGLCompPath = Path.Combine(bin, "bglcomp.exe");
            // Both BGL compiler paths point at the same executable.
            settings.FS2004BGLCompPath = Path.Combine(bin, "bglcomp.exe");
            settings.SCASMPath = Path.Combine(bin, "scasm.exe");
            // With every Keep flag off, intermediate files are deleted. Tests that inspect one
            // turn its flag back on.
            settings.KeepXML = false;
            settings.KeepMDL = false;
            settings.KeepSCA = false;
            new TextureSettings().ImageToolPath = Path.Combine(bin, "imagetool.exe");
            string modelDef = Path.Combine(dir, "modeldef.xml");
            // The animation named "door" maps to this GUID, which the X file test expects in the
            // .xanim.
            File.WriteAllText(modelDef, "<ModelInfo><Animation name=\"door\" guid=\"{7AB5A3C2-1D8E-4F3A-9B1E-2C4D6E8F0A1B}\" type=\"Sim\" typeParam=\"AutoPlay\" typeParam2=\"\"/></ModelInfo>");
            new FSSetting().ModelDefPath = modelDef;
            // Registered so Logged can see writer messages. Dispose unregisters, so a later
            // instance never fills an old list.
            EventDistributor.Instance.RegisterComponent(this);
        }

        public void Dispose()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
            Directory.Delete(dir, true);
        }

        void ReceiveEventLogMessage.OnEventLogMessage(string message, string sender, DateTime time, EventLogLevel level)
        {
            lock (log)
            {
                log.Add(sender + ": " + message);
            }
        }

        /// <summary>
        /// The vertex lies in the z = 0 plane with its normal along +z.
        /// </summary>
        private static Vertex V(double x, double y, double u, double v)
        {
            Vertex vert = new Vertex(x, y, 0);
            vert.Normal = new Vector3d(0, 0, 1, Vector3d.VectorType.Normal);
            vert.TexCoor = new Vector3d(u, v, 0);
            return vert;
        }

        /// <summary>
        /// A 4 x 3 m textured wall (two triangles, LOD 100) named Shed, placed at 47.5 N 8.25 E.
        /// </summary>
        private static ObjectModel Shed()
        {
            ObjectModel obj = new ObjectModel();
            obj.Name = "Shed";
            obj.GUID = new Guid(ShedGuid);
            obj.Placement = new ObjectPlacement(47.5, 8.25);
            Material mat = new Material("wall.bmp", new Color(1, 0.5, 0.25, Color.colorType.Diffuse), new Color(1, 1, 1, Color.colorType.Ambient));
            ModelPart part = obj.GetPart(obj.RootNode, mat, 100);
            // Both triangles wind counterclockwise seen from +z, the side the normals face.
            part.TriangleList.Add(new Triangle(V(0, 0, 0, 0), V(4, 0, 1, 0), V(4, 3, 1, 1)));
            part.TriangleList.Add(new Triangle(V(0, 0, 0, 0), V(4, 3, 1, 1), V(0, 3, 0, 1)));
            return obj;
        }

        /// <summary>
        /// Writes the model through the list of all writers, as the programs' export does.
        /// </summary>
        private string Export(ObjectModel obj, string description, string name)
        {
            string file = Path.Combine(dir, name);
            AllObjectWriter writers = new AllObjectWriter();
            int index = writers.GetIndexOf(description);
            // The description doubles as the failure message, so a renamed writer shows up by
            // name.
            Assert.True(index > 0, description);
            writers.write(file, obj, index);
            return file;
        }

        private static ObjectModel ReadBack(string file)
        {
            List<ObjectModel> models = new AllObjectReader().Read(file);
            // Each export must read back as exactly one model.
            Assert.Single(models);
            return models[0];
        }

        private static int Triangles(ObjectModel obj)
        {
            int count = 0;
            foreach (ModelPart part in obj.ModelPartList)
            {
                count += part.TriangleList.Count;
            }
            return count;
        }

        private static bool HasTexture(ObjectModel obj, string texture)
        {
            foreach (Material mat in obj.MaterialList)
            {
                // Only the file name is compared, without case, because a reader may hold the
                // texture with a full path.
                if (string.Equals(Path.GetFileName(mat.DiffuseTexture), texture, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private bool Logged(string text)
        {
            lock (log)
            {
                // The match is a substring of "sender: message".
                return log.Exists(delegate(string line) { return line.Contains(text); });
            }
        }

        private static byte[] Sub(byte[] bytes, int start, int length)
        {
            byte[] sub = new byte[length];
            Array.Copy(bytes, start, sub, 0, length);
            return sub;
        }

        private static XmlDocument LoadXml(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        [Fact]
        public void XFileWithAnimationAndLightReadsBack()
        {
            ObjectModel obj = Shed();
            // The wall turns on a node of its own, and a red light hangs on the root.
            SceneGraphNode part = obj.ModelPartList[0];
            SceneGraphNode door = new SceneGraphNode();
            Animation anim = new Animation();
            anim.Name = "door";
            anim.SetAnimationAroundAxes(new Vector3d(0, 0, 1), 0, 90, 50);
            door.Transform.Add(anim);
            // The part moves from the root to the animated node, so the animation applies to it.
            obj.RootNode.Children.Remove(part);
            door.Children.Add(part);
            obj.RootNode.Children.Add(door);
            AttachedLight light = new AttachedLight();
            light.Color = new Color(1, 0, 0, Color.colorType.Diffuse);
            obj.RootNode.Children.Add(light);

            string file = Export(obj, "FSX object X file", "shed.x");

            ObjectModel read = ReadBack(file);
            Assert.Equal("Shed", read.Name);
            Assert.Equal(new Guid(ShedGuid), read.GUID);
            Assert.True(HasTexture(read, "wall.bmp"));
            Assert.True(read.HasAnimation());
            // The animation library is written beside the X file, under the same base name.
            XmlElement xanim = (XmlElement)LoadXml(Path.Combine(dir, "shed.xanim")).SelectSingleNode("/AnimLib/Anim");
            Assert.Equal("door", xanim.GetAttribute("name"));
            // The GUID comes from the modeldef written in the constructor, matched on the name
            // "door".
            Assert.Equal("{7AB5A3C2-1D8E-4F3A-9B1E-2C4D6E8F0A1B}", xanim.GetAttribute("guid"));
            // The rotation from 0 to 90 comes out as two keyframes.
            Assert.Equal(2, xanim.SelectNodes("AnimStream/Keyframe").Count);
            // The light's effect file is named after its colour in hex: red is FF0000.
            Assert.True(File.Exists(Path.Combine(dir, "fx_lightFF0000.fx")));
        }

        [Fact]
        public void FsxMdlComesFromXtoMDL()
        {
            string file = Export(Shed(), "FSX MDL object", "shed.mdl");

            byte[] mdl = File.ReadAllBytes(file);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(mdl, 0, 4));
            Assert.Equal("MDLX", Encoding.ASCII.GetString(mdl, 8, 4));
            // xtomdl took the GUID and name from the X file it was given.
            Assert.Equal(new Guid(ShedGuid), new Guid(Sub(mdl, 20, 16)));
            Assert.Contains("Shed", Encoding.ASCII.GetString(mdl));
            Assert.True(Logged("XtoMDL: xtomdl: wrote"));
            // The intermediate X file is deleted once the MDL exists.
            Assert.False(File.Exists(Path.Combine(dir, "shed.x")));
        }

        [Fact]
        public void Fs2004MdlComesFromMakeMDL()
        {
            string file = Export(Shed(), "FS9 MDL object", "shed.mdl");

            byte[] mdl = File.ReadAllBytes(file);
            Assert.Equal("MDL9", Encoding.ASCII.GetString(mdl, 8, 4));
            // makemdl always works from _MCX_temp.x in the output folder.
            Assert.True(Logged("MakeMDL: makemdl: wrote " + file + " from " + Path.Combine(dir, "_MCX_temp.x")));
            Assert.False(File.Exists(Path.Combine(dir, "_MCX_temp.x")));
        }

        [Fact]
        public void FsxBglFromBGLCompXml()
        {
            // KeepXML is kept on so the BGLComp source stays for inspection. The constructor
            // resets it for the next test.
            new ObjectWriterSettings().KeepXML = true;
            string file = Export(Shed(), "FSX BGL file", "shed.bgl");

            byte[] bgl = File.ReadAllBytes(file);
            Assert.Equal(0x19920201, BitConverter.ToInt32(bgl, 0));
            XmlElement root = LoadXml(Path.Combine(dir, "shed.xml")).DocumentElement;
            XmlElement placed = (XmlElement)root.SelectSingleNode("SceneryObject");
            // Coordinates are written with eight decimals.
            Assert.Equal("47.50000000", placed.GetAttribute("lat"));
            Assert.Equal("8.25000000", placed.GetAttribute("lon"));
            Assert.Equal("{" + ShedGuid + "}", ((XmlElement)placed.SelectSingleNode("LibraryObject")).GetAttribute("name"));
            XmlElement model = (XmlElement)root.SelectSingleNode("ModelData");
            Assert.Equal("shed.mdl", model.GetAttribute("sourceFile"));
            // FSX ModelData carries no name attribute. The GUID travels inside the MDL.
            Assert.False(model.HasAttribute("name"));
            // KeepMDL is off: the compiled model is gone.
            Assert.False(File.Exists(Path.Combine(dir, "shed.mdl")));
        }

        [Fact]
        public void Fs2004BglFromBGLCompXml()
        {
            new ObjectWriterSettings().KeepXML = true;
            string file = Export(Shed(), "FS2004 BGL file", "shed.bgl");

            Assert.Equal(128, File.ReadAllBytes(file).Length);
            XmlElement root = LoadXml(Path.Combine(dir, "shed.xml")).DocumentElement;
            // FS2004 form: the first group as is, then the third and second groups (11CF DCCD),
            // then the last eight bytes 85 CC 00 00 26 10 20 40 as two little-endian dwords:
            // 0000CC85 and 40201026.
            Assert.Equal("6C71FB6F11CFDCCD0000CC8540201026", ((XmlElement)root.SelectSingleNode("SceneryObject/LibraryObject")).GetAttribute("name"));
            XmlElement model = (XmlElement)root.SelectSingleNode("ModelData");
            Assert.Equal("6C71FB6F11CFDCCD0000CC8540201026", model.GetAttribute("name"));
            Assert.Equal("shed.mdl", model.GetAttribute("sourceFile"));
        }

        [Fact]
        public void GroundPolygonBglFromScasmSourceReadsBack()
        {
            new ObjectWriterSettings().KeepSCA = true;
            string file = Export(Shed(), "FS2002 style ground polygon BGL file", "shed.bgl");

            Assert.Equal(128, File.ReadAllBytes(file).Length);
            string sca = Path.Combine(dir, "shed.sca");
            // With no layer priority set, the layer call uses 24.
            Assert.Contains("  LayerCall( :L0 24 )", File.ReadAllLines(sca));
            ObjectModel read = ReadBack(sca);
            Assert.Equal(2, Triangles(read));
            Assert.True(HasTexture(read, "wall.bmp"));
            // The round trip through SCASM source is only checked to six decimals.
            Assert.Equal(47.5, read.Placement.Latitude, 6);
            Assert.Equal(8.25, read.Placement.Longitude, 6);
            Assert.Equal(4, read.GetBoundingBox().max.x, 3);
            Assert.Equal(3, read.GetBoundingBox().max.y, 3);
        }

        [Fact]
        public void GroundPolygonSeasonsAndAutogen()
        {
            SeasonSettings seasons = new SeasonSettings();
            seasons.SetActive(Season.Summer, true);
            seasons.SetStartDay(Season.Summer, 172);
            seasons.SetEndDay(Season.Summer, 265);
            seasons.SetActive(Season.Winter, true);
            seasons.SetStartDay(Season.Winter, 355);
            // Winter ends before it starts, so its range wraps past the year's end.
            seasons.SetEndDay(Season.Winter, 79);
            BGLGpWriter writer = new BGLGpWriter();
            writer.SetSeasonTextureDict(new Dictionary<string, bool> { { "wall.bmp", true } });
            writer.SetSeasonDates(seasons);
            writer.SetLayerPriority(new Dictionary<string, int> { { "wall.bmp", 30 } });
            // Keys are layer priorities. Layer 30 gets visibility 5000, which appears as v1 in the
            // RefPoint.
            writer.SetVisibilityDict(new Dictionary<int, int> { { 30, 5000 } });
            writer.PreventAutogenSuppresion = true;
            new ObjectWriterSettings().KeepSCA = true;
            writer.Write(Path.Combine(dir, "shed.bgl"), Shed());

            List<string> sca = new List<string>(File.ReadAllLines(Path.Combine(dir, "shed.sca")));
            // The layer priority becomes the ZBias right after the Area line, ahead of the call to
            // the first label.
            Assert.Equal(new[] { "  ZBias( 30 )", "  Call( :L0 )" }, sca.GetRange(sca.IndexOf("Area( 5 47.5 8.25 22 )") + 1, 2));
            Assert.Contains("  RefPoint( 7 :L1 1 47.5 8.25 v1= 5000 v2= 100 )", sca);
            // Summer is one day range; winter runs over the year's end and takes two.
            List<string> tests = sca.FindAll(delegate(string line) { return line.StartsWith("  IfVarRange("); });
            Assert.Equal(new[] { "  IfVarRange( :L2 023E 172 265 )", "  IfVarRange( :L3 023E 355 365 )", "  IfVarRange( :L4 023E 1 79 )" }, tests);
            // Seasonal textures take a suffix per season: _su for summer, _wi for winter.
            Assert.Equal("  LoadBitmap( 0 C0 EF 0 0 0 wall_su.bmp )", sca[sca.IndexOf(tests[0]) + 1]);
            Assert.Equal("  LoadBitmap( 0 C0 EF 0 0 0 wall_wi.bmp )", sca[sca.IndexOf(tests[2]) + 1]);
            // When the texture is seasonal, the plain file name is never loaded.
            Assert.DoesNotContain("  LoadBitmap( 0 C0 EF 0 0 0 wall.bmp )", sca);
        }

        [Fact]
        public void XmlOfSceneryAndModelListNamesTheModelFiles()
        {
            Scenery scenery = new Scenery();
            scenery.AddItem(new ObjectReference() { Path = Path.Combine(dir, "models", "hangar.mdl"), GUID = new Guid(ShedGuid) });
            string xml = Path.Combine(dir, "library.xml");
            new XMLWriter(FSVersion.FS2004, true).Write(xml, scenery);
            XmlElement model = (XmlElement)LoadXml(xml).DocumentElement.SelectSingleNode("ModelData");
            Assert.Equal(Path.Combine("models", "hangar.mdl"), model.GetAttribute("sourceFile"));
            Assert.Equal("6C71FB6F11CFDCCD0000CC8540201026", model.GetAttribute("name"));

            new XMLWriter(FSVersion.FS2004, false).Write(xml, scenery);
            Assert.Equal(Path.Combine(dir, "models", "hangar.mdl"), ((XmlElement)LoadXml(xml).DocumentElement.SelectSingleNode("ModelData")).GetAttribute("sourceFile"));

            // A list of models: one placement and one model file named after each model.
            ObjectModel other = Shed();
            other.Name = "Barn";
            other.Placement.Heading = 90;
            other.Placement.Complexity = ImageComplexity.VeryDense;
            // Each model gets its own placement and a model file named from its Name plus ".mdl".
            new XMLWriter(FSVersion.FlightSimulatorX).Write(xml, new List<ObjectModel> { Shed(), other });
            XmlElement root = LoadXml(xml).DocumentElement;
            Assert.Equal(2, root.SelectNodes("SceneryObject").Count);
            XmlElement barn = (XmlElement)root.SelectNodes("SceneryObject")[1];
            // Heading is written with two decimals, and complexity as upper-case words joined by
            // an underscore.
            Assert.Equal("90.00", barn.GetAttribute("heading"));
            Assert.Equal("VERY_DENSE", barn.GetAttribute("imageComplexity"));
            Assert.Equal("Barn.mdl", ((XmlElement)root.SelectNodes("ModelData")[1]).GetAttribute("sourceFile"));
        }

        [Fact]
        public void OpenFlightReadsBack()
        {
            string file = Export(Shed(), "OpenFlight", "shed.flt");

            ObjectModel read = ReadBack(file);
            Assert.Equal(2, Triangles(read));
            // The OpenFlight round trip may return the texture as .rgb or as .bmp.
            Assert.True(HasTexture(read, "wall.rgb") || HasTexture(read, "wall.bmp"));
            Assert.Equal(4, read.GetBoundingBox().max.x - read.GetBoundingBox().min.x, 3);
        }

        [Fact]
        public void FsdsReadsBack()
        {
            string file = Export(Shed(), "FSDS object", "shed.fsc");

            ObjectModel read = ReadBack(file);
            Assert.Equal(2, Triangles(read));
            Assert.True(HasTexture(read, "wall.bmp"));
        }

        [Fact]
        public void FsdsWithLODZeroReadsBack()
        {
            ObjectModel obj = Shed();
            obj.ModelPartList[0].LOD = 0;
            string file = Export(obj, "FSDS object", "shed.fsc");

            ObjectModel read = ReadBack(file);
            Assert.Equal(2, Triangles(read));
            // LOD 0 must survive the round trip and not be dropped.
            Assert.Equal(new List<int> { 0 }, read.GetLODs());
        }

        [Fact]
        public void AC3DReadsBack()
        {
            string file = Export(Shed(), "AC3D object", "shed.ac");

            ObjectModel read = ReadBack(file);
            Assert.Equal(2, Triangles(read));
            Assert.True(HasTexture(read, "wall.bmp"));
            Assert.Equal(4, read.GetBoundingBox().max.x - read.GetBoundingBox().min.x, 3);
        }

        [Fact]
        public void WavefrontObjReadsBack()
        {
            string file = Export(Shed(), "Wavefront OBJ", "shed.obj");

            // The material file is written beside the OBJ under the same base name.
            Assert.Contains("map_Kd wall.bmp", File.ReadAllLines(Path.Combine(dir, "shed.mtl")));
            ObjectModel read = ReadBack(file);
            Assert.Equal(2, Triangles(read));
            Assert.True(HasTexture(read, "wall.bmp"));
        }

        [Fact]
        public void ThreeDSHoldsMeshAndTexture()
        {
            string file = Export(Shed(), "3DS Max object", "shed.3ds");

            byte[] m3ds = File.ReadAllBytes(file);
            // The main chunk 4D4D spans the whole file.
            Assert.Equal(0x4D4D, BitConverter.ToUInt16(m3ds, 0));
            // The chunk length at offset 2 includes the 6-byte chunk header, so for the main chunk
            // it equals the file length.
            Assert.Equal(m3ds.Length, BitConverter.ToInt32(m3ds, 2));
            Assert.Contains("wall.bmp", Encoding.ASCII.GetString(m3ds));
        }

        [Fact]
        public void MissingToolIsReportedAndNothingWritten()
        {
            // The temp folder holds no xtomdl.exe, so the path never resolves.
            new ObjectWriterSettings().XtoMDLPath = Path.Combine(dir, "xtomdl.exe");

            Assert.False(new MDLXWriter().CheckSettingsCorrectForUsage(false));
            Assert.True(Logged("MDLXWriter: Failed to locate XtoMDL"));
            Export(Shed(), "FSX MDL object", "shed.mdl");
            // With the tool missing, the export must leave no file of any kind.
            Assert.Empty(Directory.GetFiles(dir, "shed.*"));
        }

        private static TextureImage Checker()
        {
            // Each 4 x 4 square fills exactly one DXT block with one colour, so compression loses
            // nothing and the data can be compared byte for byte.
            TextureImage tex = new TextureImage(8, 8);
            for (int row = 0; row < 8; row++)
            {
                for (int col = 0; col < 8; col++)
                {
                    // Light squares are 248, 252, 248: white as the 5-6-5 bit DXT colours hold it.
                    bool light = (row / 4 + col / 4) % 2 == 0;
                    tex.SetPixel(row, col, (byte)(light ? 248 : 0), (byte)(light ? 252 : 0), (byte)(light ? 248 : 0), 255);
                }
            }
            return tex;
        }

        [Fact]
        public void DdsFromImageToolReadsBack()
        {
            TextureImage tex = Checker();
            string file = Path.Combine(dir, "wall.dds");
            new AllTextureWriter().Write(tex, file, TextureFormatWrite.DDS);

            TextureImage read = new AllTextureLoader().Read(file);
            Assert.Equal(TextureFormatRead.DDS, read.SourceFormat);
            // DDS rows are stored top first and read in that order (FlipDDS off).
            Assert.Equal(tex.VerticalFlip().Data, read.Data);
        }

        [Fact]
        public void DxtBmpFromImageToolReadsBack()
        {
            TextureImage tex = Checker();
            string file = Path.Combine(dir, "wall.bmp");
            new AllTextureWriter().Write(tex, file, TextureFormatWrite.DXTBMP);

            TextureImage read = new AllTextureLoader().Read(file);
            Assert.Equal(TextureFormatRead.DXTBMP, read.SourceFormat);
            // DXTBMP data reads back in the order written, with no flip.
            Assert.Equal(tex.Data, read.Data);
            // No mipmap side file is left beside the bitmap.
            Assert.False(File.Exists(Path.Combine(dir, "wall.mip")));
        }
    }
}
