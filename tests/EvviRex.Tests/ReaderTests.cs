/*
 * Tests the object readers by writing a small file of each format into a per-test temporary folder
 * and reading it through AllObjectReader, then checking triangle counts, textures, materials,
 * bounding boxes, placement or animation. Error cases register a LogListener with EventDistributor
 * for the read and look for an error line naming the reader that refused the file. The constructor
 * sets the reader options the tests depend on and Dispose resets them and removes the folder. The
 * last tests cover the SCASM condition dialog and the GUID converter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectReader;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Each reader's job through AllObjectReader, the way the programs call it, on a small file
    /// of its format written by the test. The import settings that open a dialog during a read
    /// are set off, so these tests join the Settings collection.
    /// </summary>
    [Collection("Settings")]
    public partial class ReaderTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-readers-" + Guid.NewGuid().ToString("N"));

        public ReaderTests()
        {
            Directory.CreateDirectory(dir);
            // These values are expected to reach the readers through a new settings object, as the
            // SCASM condition test relies on; Dispose resets them so later tests start from the
            // defaults.
            ObjectReaderSettings settings = new ObjectReaderSettings();
            settings.useCondition = SCASMReader.ConditionOption.AlwaysTrue;
            settings.replaceUserVariables = false;
        }

        public void Dispose()
        {
            new ObjectReaderSettings().Reset();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes down the log messages raised on the test's own thread while it is registered.
        /// </summary>
        private class LogListener : ReceiveEventLogMessage
        {
            public List<string> Log = new List<string>();
            /// <summary>
            /// Taken when the listener is created, which ReadLogged does on the test's thread, so
            /// messages from tests running on other threads are left out.
            /// </summary>
            private int thread = Thread.CurrentThread.ManagedThreadId;
            public void OnEventLogMessage(string message, string sender, DateTime time, EventLogLevel level)
            {
                // The line reads as level, sender and message, matching checks such as
                // StartsWith("Error AllObjectReader").
                if (Thread.CurrentThread.ManagedThreadId == thread) Log.Add(level + " " + sender + ": " + message);
            }
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            // Names may hold a subfolder, as with inc/points.sca and mat/shed.mtl.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Single quotes become double quotes, so the file texts can be written in C# without
            // escapes; a text can therefore hold no literal apostrophe.
            File.WriteAllText(path, text.Replace('\'', '"'));
            return path;
        }

        /// <summary>
        /// Raw bytes are written as given: no quote replacement and no subfolder.
        /// </summary>
        private string Write(string name, byte[] data)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        private static ObjectModel ReadOne(string file)
        {
            List<ObjectModel> objs = new AllObjectReader().Read(file);
            // Fails the test when a read gives no model or more than one.
            Assert.Single(objs);
            return objs[0];
        }

        private static List<ModelPart> Parts(ObjectModel obj)
        {
            return obj.ModelPartList.Cast<ModelPart>().ToList();
        }

        private static int Triangles(ObjectModel obj)
        {
            return Parts(obj).Sum(p => p.TriangleList.Count);
        }

        [Fact]
        public void FilterStringListsEveryReader()
        {
            // The filter is lower-cased before searching, so the case of the extensions in it does
            // not matter.
            string filter = new AllObjectReader().GetFilterString();
            foreach (string ext in new[] { "*.sca", "*.mdl", "*.bgl", "*.x", "*.fsc", "*.ac", "*.obj", "*.dae", "*.kmz", "*.flt" })
            {
                Assert.Contains(ext, filter.ToLower());
            }
        }

        [Fact]
        public void ScasmSourceWithInclude()
        {
            // The include sits in a subfolder and is named relative to the including file.
            Write("inc/points.sca", "Points( 0  0 0 0  10 0 0  10 0 10  0 0 10 )\n");
            string file = Write("house.sca",
                "; using scale = 2\n" +
                "Include( inc/points.sca )\n" +
                "SurfaceColor( 5 F0 )\n" +
                "Poly( a 0 1 2 3 )\n" +
                "LoadBitmap( 0 0 0 0 0 0 roof.bmp )\n" +
                "TexPoly( a 0 0 0  1 255 0  2 255 255 )\n" +
                "Return\n");
            ObjectModel obj = ReadOne(file);
            Assert.Equal("house", obj.Name);
            Assert.Equal(2, Parts(obj).Count);
            // The coloured quad gives two triangles and the textured triangle one, in two parts.
            Assert.Equal(3, Triangles(obj));
            Assert.Contains("roof.bmp", obj.TextureList);
            // The default scale from the comment doubles the 10 m square.
            BoundingBox box = obj.GetBoundingBox();
            Assert.Equal(20, box.max.x - box.min.x, 6);
        }

        [Fact]
        public void DirectXWithAnimation()
        {
            // One quad with one material and a texture, inside a frame named body with an identity
            // matrix.
            string file = Write("box.x",
                "xof 0303txt 0032\n" +
                "Frame body {\n" +
                "FrameTransformMatrix {\n1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1;;\n}\n" +
                "Mesh {\n4;\n0;0;0;,\n1;0;0;,\n1;1;0;,\n0;1;0;;\n1;\n4;0,1,2,3;;\n" +
                "MeshTextureCoords {\n4;\n0;0;,\n1;0;,\n1;1;,\n0;1;;\n}\n" +
                "MeshMaterialList {\n1;\n1;\n0;;\n" +
                "Material {\n1;0.5;0.25;1;;\n10;\n0;0;0;;\n0;0;0;;\nTextureFilename {\n'wall.bmp';\n}\n}\n}\n" +
                "}\n}\n");
            // The animation file has the model's base name and animates the frame body by name.
            Write("box.xanim",
                "<AnimLib><Anim name='spin'><AnimStream partName='body'>" +
                "<Keyframe time='0' type='Quaternion' data='0;0;0;1'/><Keyframe time='50' type='Quaternion' data='0;1;0;0'/>" +
                "</AnimStream></Anim></AnimLib>");
            ObjectModel obj = ReadOne(file);
            Assert.Equal(2, Triangles(obj));
            Assert.Contains("wall.bmp", obj.TextureList);
            // The material's diffuse colour 1, 0.5, 0.25 must keep its green value 0.5.
            Assert.Equal(0.5, Parts(obj)[0].Material.GetColor(Color.colorType.Diffuse).g, 6);
            Assert.True(obj.HasAnimation());
        }

        [Fact]
        public void AC3D()
        {
            // One four-corner surface in the quad object; the surface flags are expected to make
            // the material double-sided.
            string file = Write("crate.ac",
                "AC3Db\n" +
                "MATERIAL 'red' rgb 1 0 0  amb 0.2 0.2 0.2  emis 0 0 0  spec 0.5 0.5 0.5  shi 10  trans 0.25\n" +
                "OBJECT world\nkids 1\n" +
                "OBJECT poly\nname 'quad'\ntexture 'wall.png'\nloc 1 0 0\n" +
                "numvert 4\n0 0 0\n1 0 0\n1 1 0\n0 1 0\n" +
                "numsurf 1\nSURF 0x20\nmat 0\nrefs 4\n0 0 0\n1 1 0\n2 1 1\n3 0 1\nkids 0\n");
            ObjectModel obj = ReadOne(file);
            Assert.Equal(2, Triangles(obj));
            Material mat = Parts(obj)[0].Material;
            Assert.True(mat.DoubleSided);
            // Transparency 0.25 becomes an alpha of 1 - 0.25 = 0.75.
            Assert.Equal(0.75, mat.GetColor(Color.colorType.Diffuse).a, 6);
            Assert.Contains("wall.png", obj.TextureList);
        }

        [Fact]
        public void XPlaneObj()
        {
            // Each VT line gives a position, a normal and texture coordinates; six indices drawn
            // by TRIS 0 6 give two triangles.
            string file = Write("hangar.obj",
                "A\n800\nOBJ\n\nTEXTURE hangar.png\nTEXTURE_LIT hangar_lit.png\nPOINT_COUNTS 4 0 0 6\n" +
                "VT 0 0 0  0 1 0  0 0\nVT 10 0 0  0 1 0  1 0\nVT 10 0 10  0 1 0  1 1\nVT 0 0 10  0 1 0  0 1\n" +
                "IDX 0\nIDX 1\nIDX 2\nIDX 0\nIDX 2\nIDX 3\n" +
                "ATTR_LOD 0 2000\nTRIS 0 6\n");
            ObjectModel obj = ReadOne(file);
            Assert.Equal(2, Triangles(obj));
            Assert.Contains("hangar.png", obj.TextureList);
            // The lit texture is the night map.
            Assert.Contains(obj.MaterialList, m => m.NightmapTexture == "hangar_lit.png");
            // The switch distance becomes an FS LOD value.
            Assert.Single(obj.GetLODs());
            Assert.True(obj.GetLODs()[0] > 0);
        }

        [Fact]
        public void WavefrontObjWithMtl()
        {
            // The material library sits in a subfolder and is named relative to the OBJ file.
            Write("mat/shed.mtl", "newmtl wood\nKd 0.5 0.25 0\nd 0.5\nmap_Kd planks.png\n");
            string file = Write("shed.obj",
                "mtllib mat/shed.mtl\nv 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\n" +
                "usemtl wood\nf 1/1 2/2 3/3 4/4\n");
            ObjectModel obj = ReadOne(file);
            Assert.Equal(2, Triangles(obj));
            Material mat = Parts(obj)[0].Material;
            Assert.Equal(0.25, mat.GetColor(Color.colorType.Diffuse).g, 6);
            Assert.Equal("planks.png", mat.Texture.FileName);
            // The material's d of 0.5 is expected to give source-alpha blending.
            Assert.Equal(Material.EBlend.SrcAlpha, mat.SourceBlend);
        }

        /// <summary>
        /// The unit is one centimetre, so the 100-unit square should read as 1 m; the triangles
        /// name material symbol m, which leads through the effect and sampler to tex/brick.png.
        /// </summary>
        private const string Dae =
            "<?xml version='1.0'?><COLLADA xmlns='http://www.collada.org/2005/11/COLLADASchema' version='1.4.1'>" +
            "<asset><unit meter='0.01'/></asset>" +
            "<library_images><image id='img'><init_from>tex/brick.png</init_from></image></library_images>" +
            "<library_materials><material id='mat'><instance_effect url='#eff'/></material></library_materials>" +
            "<library_effects><effect id='eff'><profile_COMMON>" +
            "<newparam sid='surf'><surface type='2D'><init_from>img</init_from></surface></newparam>" +
            "<newparam sid='samp'><sampler2D><source>surf</source></sampler2D></newparam>" +
            "<technique sid='common'><lambert><diffuse><texture texture='samp' texcoord='uv'/></diffuse></lambert></technique>" +
            "</profile_COMMON></effect></library_effects>" +
            "<library_geometries><geometry id='geo'><mesh>" +
            "<source id='pos'><float_array id='pos-a' count='12'>0 0 0 100 0 0 100 100 0 0 100 0</float_array>" +
            "<technique_common><accessor source='#pos-a' count='4' stride='3'><param name='X' type='float'/>" +
            "<param name='Y' type='float'/><param name='Z' type='float'/></accessor></technique_common></source>" +
            "<vertices id='vtx'><input semantic='POSITION' source='#pos'/></vertices>" +
            "<triangles material='m' count='2'><input semantic='VERTEX' source='#vtx' offset='0'/><p>0 1 2 0 2 3</p></triangles>" +
            "</mesh></geometry></library_geometries>" +
            "<library_visual_scenes><visual_scene id='scene'><node id='n'><translate>0 0 50</translate>" +
            "<instance_geometry url='#geo'><bind_material><technique_common><instance_material symbol='m' target='#mat'/>" +
            "</technique_common></bind_material></instance_geometry></node></visual_scene></library_visual_scenes>" +
            "<scene><instance_visual_scene url='#scene'/></scene></COLLADA>";

        [Fact]
        public void Collada()
        {
            ObjectModel obj = ReadOne(Write("wall.dae", Dae));
            Assert.Equal(2, Triangles(obj));
            // Separators are turned into forward slashes so the check holds whichever separator
            // the reader returns.
            Assert.Equal("tex/brick.png", Parts(obj)[0].Material.Texture.FileName.Replace('\\', '/'));
            // Centimetres become metres.
            BoundingBox box = obj.GetBoundingBox();
            Assert.Equal(1, box.max.x - box.min.x, 6);
        }

        [Fact]
        public void GoogleEarthKmz()
        {
            string file = Path.Combine(dir, "wall.kmz");
            // Entries in the zip are not written through Write, so quotes are replaced by hand;
            // the kml points at the model entry by its path in the archive.
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry("doc.kml", ("<kml xmlns='http://www.opengis.net/kml/2.2'><Folder><Placemark><Model>" +
                    "<Location><longitude>4.5</longitude><latitude>52.25</latitude><altitude>3</altitude></Location>" +
                    "<Orientation><heading>90</heading><tilt>0</tilt><roll>0</roll></Orientation>" +
                    "<Scale><x>2</x><y>2</y><z>2</z></Scale><Link><href>models/wall.dae</href></Link>" +
                    "</Model></Placemark></Folder></kml>").Replace('\'', '"'));
                zip.AddEntry("models/wall.dae", Dae.Replace('\'', '"'));
                zip.Save(file);
            }
            ObjectModel obj = ReadOne(file);
            Assert.Equal(2, Triangles(obj));
            Assert.Equal(52.25, obj.Placement.Latitude);
            Assert.Equal(4.5, obj.Placement.Longitude);
            Assert.Equal(90, obj.Placement.Heading);
            // Latitude, longitude, heading and scale are expected from the kml Location,
            // Orientation and Scale.
            Assert.Equal(2, obj.Placement.Scale);
        }

        private List<string> ReadLogged(string file, out List<ObjectModel> objs)
        {
            LogListener listener = new LogListener();
            // Unregistering in finally keeps the listener from staying registered when the read
            // throws.
            EventDistributor.Instance.RegisterComponent(listener);
            try
            {
                objs = new AllObjectReader().Read(file);
            }
            finally
            {
                EventDistributor.Instance.UnRegisterComponent(listener);
            }
            return listener.Log;
        }

        [Fact]
        public void FileInUseIsNotRead()
        {
            string file = Write("house.sca", "Points( 0  0 0 0  1 0 0  1 0 1 )\nPoly( a 0 1 2 )\n");
            List<ObjectModel> objs;
            List<string> log;
            // FileShare.None holds the file exclusively during the read, which the reader must
            // report as in use and not read.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                log = ReadLogged(file, out objs);
            }
            Assert.Empty(objs);
            Assert.Contains(log, l => l.StartsWith("Error AllObjectReader") && l.Contains("in use"));
        }

        [Fact]
        public void UnknownExtensionIsNotRead()
        {
            List<ObjectModel> objs;
            // No reader claims .xyz, so nothing is read and the failure is logged.
            List<string> log = ReadLogged(Write("notes.xyz", "nothing"), out objs);
            Assert.Empty(objs);
            Assert.Contains(log, l => l.StartsWith("Error AllObjectReader: No reader supports"));
        }

        /// <summary>
        /// Each row gives a file name, a short header the matching reader must refuse and the start
        /// of the expected error line.
        /// </summary>
        [Theory]
        [InlineData("odd.mdl", "RIFF\u0004\0\0\0ABCD", "Error MDLReader")]
        [InlineData("odd.bgl", "\u0002\0\0\0\0\0\0\0", "Error BGLReader")]
        [InlineData("odd.fsc", "\u0005FSCAX\u0002\0\0\0", "Error FSCReader")]
        [InlineData("odd.fsc", "\u0005FSCAD\u0001\0\0\0\0\0\0\0", "Error FSCReader: FSC files prior to version 2")]
        public void BadHeaderIsRefused(string name, string content, string expected)
        {
            List<ObjectModel> objs;
            // Every character is below 128, so ASCII turns each into one byte unchanged.
            List<string> log = ReadLogged(Write(name, Encoding.ASCII.GetBytes(content)), out objs);
            Assert.Empty(objs);
            Assert.Contains(log, l => l.StartsWith(expected));
        }

        [Theory]
        [InlineData(SCASMReader.ConditionOption.AlwaysTrue, 2)]
        [InlineData(SCASMReader.ConditionOption.AlwaysFalse, 0)]
        public void ScasmConditionFollowsTheSetting(SCASMReader.ConditionOption option, int triangles)
        {
            // The condition wraps the quad: AlwaysTrue keeps it, two triangles, and AlwaysFalse
            // jumps to :skip, none; Sum covers the case of no model at all.
            new ObjectReaderSettings().useCondition = option;
            string file = Write("gear.sca",
                "Points( 0  0 0 0  10 0 0  10 0 10  0 0 10 )\nSurfaceColor( 5 F0 )\n" +
                "IfVarRange( :skip 28C 1 1 )\nPoly( a 0 1 2 3 )\n:skip\nReturn\n");
            Assert.Equal(triangles, new AllObjectReader().Read(file).Sum(Triangles));
        }

        [Fact]
        public void ScasmCommandLeftOpenAtTheEndOfTheFileIsDropped()
        {
            // The last Poly is never closed; the earlier complete quad must still give two
            // triangles.
            string file = Write("open.sca",
                "Points( 0  0 0 0  10 0 0  10 0 10  0 0 10 )\nSurfaceColor( 5 F0 )\nPoly( a 0 1 2 3 )\nReturn\nPoly( a 0 1 2\n");
            List<ObjectModel> objs = null;
            // The 30 second limit turns a read that never ends into a failure.
            Assert.True(System.Threading.Tasks.Task.Run(() => objs = new AllObjectReader().Read(file)).Wait(30000));
            Assert.Equal(2, objs.Sum(Triangles));
        }

        [Fact]
        public void ScasmTransformCallTurnsAndAnimatesThePart()
        {
            // Pitched 90 degrees the flat square stands up; variable 30A animates it.
            string file = Write("flap.sca",
                "Points( 0  0 0 0  10 0 0  10 0 10  0 0 10 )\nTransformCall( :part 0 0 0 90 30A 0 0 0 0 )\nReturn\n" +
                ":part\nSurfaceColor( 5 F0 )\nPoly( a 0 1 2 3 )\nReturn\n");
            ObjectModel obj = ReadOne(file);
            BoundingBox box = obj.GetBoundingBox();
            // The square, 10 m wide in x and z and flat in y, must still span 10 in z and nothing
            // in y after the call's turn.
            Assert.Equal(10, Math.Abs(box.max.z - box.min.z), 6);
            Assert.Equal(0, box.max.y - box.min.y, 6);
            Assert.True(obj.HasAnimation());
        }

        [Fact]
        public void ConditionDialogWritesTheValuesBack()
        {
            // The dialog is expected to write into this dictionary itself, so the value is checked
            // after the dialog is disposed.
            Dictionary<string, int> values = new Dictionary<string, int> { { "28C", 0 } };
            using (SCASMConditionVariables dialog = new SCASMConditionVariables(values, new Dictionary<string, Guid>()))
            {
                dialog.Show();
                // The form has a single grid and a single button; cell 1 of the first row holds
                // the value for 28C.
                dialog.Controls.OfType<System.Windows.Forms.DataGridView>().Single().Rows[0].Cells[1].Value = 3;
                dialog.Controls.OfType<System.Windows.Forms.Button>().Single().PerformClick();
            }
            Assert.Equal(3, values["28C"]);
        }

        [Fact]
        public void GuidConverterRoundTrip()
        {
            // The FS2004 form is the same 32 hex digits without dashes or braces, compared in
            // upper case.
            Guid fsx = new Guid("6C71FB6F-DCCD-11CF-85CC-000026102040");
            string fs2004 = GUIDConverter.FSXtoFS2004(fsx);
            Assert.Equal("6C71FB6F11CFDCCD0000CC8540201026", fs2004.ToUpper());
            // Braces around the FSX text are accepted and give the same result.
            Assert.Equal(fs2004, GUIDConverter.FSXtoFS2004("{" + fsx + "}"));
            Assert.Equal(fsx, new Guid(GUIDConverter.FS2004toFSX(fs2004)));
            // A string too short for a GUID gives null.
            Assert.Null(GUIDConverter.FS2004toFSX("6C71FB6F"));
        }
    }
}
