using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EvviRex.LibraryCreatorXML;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectWriter;
using EvviRex.Utils;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// The library creator's jobs on a library of two FSX models: a 10 x 6 m hut (textures
    /// roof.dds, wall.dds) in mdl/ beside the XML, and a 3 x 3 m mast (wall.dds) named by its full path.
    /// </summary>
    [Collection("Settings")]
    public class LibraryCreatorTests : IDisposable
    {
        /// <summary>
        /// Later tests expect this GUID's FS2004 form to be 6C71FB6F11CFDCCD0000CC8540201026.
        /// </summary>
        private static readonly Guid HutGuid = new Guid("6c71fb6f-dccd-11cf-85cc-000026102040");
        private static readonly Guid MastGuid = new Guid("0a1b2c3d-4e5f-4a6b-8c7d-9e0f1a2b3c4d");
        /// <summary>
        /// Each test instance gets its own folder, and Dispose deletes it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-library-" + Guid.NewGuid().ToString("N"));

        public LibraryCreatorTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "mdl"));
            Directory.CreateDirectory(Path.Combine(dir, "out"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // Settings set on a fresh instance are seen by other instances, so they are
            // process-wide. The Settings collection keeps tests that change them from running at
            // the same time.
            ObjectWriterSettings settings = new ObjectWriterSettings();
            // Both FSX and FS2004 saves use the bglcomp.exe beside the test binary.
            settings.FSXBGLCompPath = Path.Combine(bin, "bglcomp.exe");
            settings.FS2004BGLCompPath = Path.Combine(bin, "bglcomp.exe");
            settings.KeepXML = false;
            settings.KeepMDL = false;
            // The box is 10 x 6 m, from -5 to 5 and -3 to 3. The SBuilder lines show these widths.
            WriteMdl("mdl/hut.mdl", HutGuid, "Hut", -5, -3, 5, 3, "roof.dds", "wall.dds");
            // The mast lies outside mdl/, so the library names it by its full path.
            WriteMdl("mast.mdl", MastGuid, "Mast", -1.5f, -1.5f, 1.5f, 1.5f, "wall.dds");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// An FSX MDL holding only what the statistics read: GUID, name, bounding box, textures.
        /// </summary>
        private void WriteMdl(string name, Guid guid, string modelName, float minX, float minY, float maxX, float maxY, params string[] textures)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(Encoding.ASCII.GetBytes("MDLX"));
            w.Write(Encoding.ASCII.GetBytes("MDLG")); w.Write(16); w.Write(guid.ToByteArray());
            // Model names are padded with NULs to 16 bytes.
            w.Write(Encoding.ASCII.GetBytes("MDLN")); w.Write(16); w.Write(Encoding.ASCII.GetBytes(modelName.PadRight(16, '\0')));
            // 24 bytes: six floats of 4 bytes each, minimum x, y, z, then maximum x, y, z.
            w.Write(Encoding.ASCII.GetBytes("BBOX")); w.Write(24);
            foreach (float f in new[] { minX, minY, -1f, maxX, maxY, 1f }) w.Write(f);
            // 64 bytes per texture name, so two textures give 128.
            w.Write(Encoding.ASCII.GetBytes("TEXT")); w.Write(64 * textures.Length);
            foreach (string t in textures) w.Write(Encoding.ASCII.GetBytes(t.PadRight(64, '\0')));
            // The flush makes sure body.Length and ToArray see every byte written.
            w.Flush();
            using (BinaryWriter file = new BinaryWriter(File.Create(Path.Combine(dir, name))))
            {
                file.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after this field, including "MDLX". BinaryWriter
                // writes it little-endian.
                file.Write((int)body.Length);
                file.Write(body.ToArray());
            }
        }

        /// <summary>
        /// The library XML; with fs2004 each ModelData carries its FS2004 name.
        /// </summary>
        private string WriteLibrary(bool fs2004)
        {
            // A name attribute on ModelData makes the reader treat the library as FS2004.
            string hutName = fs2004 ? " name=\"" + GUIDConverter.FSXtoFS2004(HutGuid) + "\"" : "";
            string mastName = fs2004 ? " name=\"" + GUIDConverter.FSXtoFS2004(MastGuid) + "\"" : "";
            string file = Path.Combine(dir, "library.xml");
            File.WriteAllText(file, "<FSData version=\"9.0\"><ModelData" + hutName + " sourceFile=\"mdl/hut.mdl\"/>"
                + "<ModelData" + mastName + " sourceFile=\"" + Path.Combine(dir, "mast.mdl") + "\"/></FSData>");
            return file;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // This searches nested controls too. It throws if no control has the name.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens the Save Library dialog on the scenery, names the BGL and XML in out/ and presses
        /// Save with the dialog's defaults (BGL, XML with relative paths, EZ-Scenery TXT).
        /// </summary>
        private void Save(Scenery scenery)
        {
            using (SaveForm form = new SaveForm(scenery))
            {
                // Show runs the form's load handling before the fields are set.
                form.Show();
                Find<TextBox>(form, "txtBGLName").Text = Path.Combine(dir, "out", "library.bgl");
                Find<TextBox>(form, "txtXMLName").Text = Path.Combine(dir, "out", "library.xml");
                Find<Button>(form, "cmdSave").PerformClick();
                // The click has to reach the save, and the save leaves the button disabled.
                Assert.False(Find<Button>(form, "cmdSave").Enabled);
            }
        }

        private XmlElement[] ModelData(string xmlFile)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(xmlFile);
            XmlNodeList nodes = xml.DocumentElement.SelectNodes("ModelData");
            // The XML must hold at least two ModelData elements.
            return new[] { (XmlElement)nodes[0], (XmlElement)nodes[1] };
        }

        [Fact]
        public void LibraryXmlIsReadIntoAScenery()
        {
            Scenery scenery = new XMLReader().Read(WriteLibrary(false));

            Assert.Equal(FSVersion.FlightSimulatorX, scenery.Version);
            Assert.Equal(2, scenery.ObjectReferenceList.Count);
            ObjectReference hut = scenery.ObjectReferenceList[0];
            // A relative sourceFile is joined to the XML's folder.
            Assert.Equal(Path.Combine(dir, "mdl", "hut.mdl"), hut.Path);
            Assert.Equal(HutGuid, hut.GUID);
            Assert.Equal("Hut", hut.Statistics.Name);
            // The full path is kept as it is, not joined to the XML's folder.
            Assert.Equal(Path.Combine(dir, "mast.mdl"), scenery.ObjectReferenceList[1].Path);
            Assert.Equal(MastGuid, scenery.ObjectReferenceList[1].GUID);

            scenery = new XMLReader().Read(WriteLibrary(true));
            Assert.Equal(FSVersion.FS2004, scenery.Version);
            // The FS2004 library still yields the FSX GUID.
            Assert.Equal(HutGuid, scenery.ObjectReferenceList[0].GUID);
        }

        [Fact]
        public void SaveDialogWritesFsxBglXmlAndEZSceneryList()
        {
            string library = WriteLibrary(false);
            Save(new XMLReader().Read(library));

            byte[] bgl = File.ReadAllBytes(Path.Combine(dir, "out", "library.bgl"));
            Assert.Equal(0x19920201, BitConverter.ToInt32(bgl, 0));
            XmlElement[] models = ModelData(Path.Combine(dir, "out", "library.xml"));
            // The saved XML is in out/, so the path becomes relative to it.
            Assert.Equal(Path.Combine("..", "mdl", "hut.mdl"), models[0].GetAttribute("sourceFile"));
            Assert.False(models[0].HasAttribute("name"));
            // Each line is the braced, lower-case GUID and the model name.
            Assert.Equal(new[] { "{" + HutGuid + "} Hut", "{" + MastGuid + "} Mast" }, File.ReadAllLines(Path.Combine(dir, "out", "library.txt")));

            // The dialog remembers the pair: the next save of that XML offers the same BGL.
            Scenery saved = new XMLReader().Read(Path.Combine(dir, "out", "library.xml"));
            // Read from out/, ../mdl/hut.mdl leads back to the original file.
            Assert.Equal(Path.Combine(dir, "mdl", "hut.mdl"), saved.ObjectReferenceList[0].Path);
            using (SaveForm form = new SaveForm(saved))
            {
                // The form is never shown; its constructor already fills in the BGL name.
                Assert.Equal(Path.Combine(dir, "out", "library.bgl"), Find<TextBox>(form, "txtBGLName").Text);
            }
        }

        [Fact]
        public void SaveDialogWritesFs2004BglThroughBGL9Writer()
        {
            Save(new XMLReader().Read(WriteLibrary(true)));

            Assert.Equal(128, File.ReadAllBytes(Path.Combine(dir, "out", "library.bgl")).Length);
            Assert.Equal("6C71FB6F11CFDCCD0000CC8540201026", ModelData(Path.Combine(dir, "out", "library.xml"))[0].GetAttribute("name"));
            // The XML name is upper case, while the TXT line is lower case.
            Assert.Equal("6c71fb6f11cfdccd0000cc8540201026 Hut", File.ReadAllLines(Path.Combine(dir, "out", "library.txt"))[0]);
        }

        [Fact]
        public void SBuilderListGivesFootprintPerObject()
        {
            Scenery scenery = new XMLReader().Read(WriteLibrary(false));
            string file = Path.Combine(dir, "sbuilder.txt");

            new SBuilderListing(scenery).Create(file, FSVersion.FlightSimulatorX);
            // The widths come from the bounding boxes: 10 x 6 for the hut, 3 x 3 for the mast.
            Assert.Equal(new[] { "[library]", "{" + HutGuid + "} 2 10 6 1 Hut", "{" + MastGuid + "} 2 3 3 1 Mast" }, File.ReadAllLines(file));

            new SBuilderListing(scenery).Create(file, FSVersion.FS2004);
            Assert.Equal("6c71fb6f11cfdccd0000cc8540201026 1 10 6 1 Hut", File.ReadAllLines(file)[1]);
        }

        [Fact]
        public void TextureListNamesEachTextureOnce()
        {
            Scenery scenery = new XMLReader().Read(WriteLibrary(false));
            string file = Path.Combine(dir, "textures.txt");

            new TextureListing(scenery).Create(file);
            // wall.dds is used by both models but listed once.
            Assert.Equal(new[] { "roof.dds", "wall.dds" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ListsLeaveOutAModelWhoseFileIsMissing()
        {
            File.Delete(Path.Combine(dir, "mast.mdl"));
            // The mast's file is deleted before the library is read.
            Scenery scenery = new XMLReader().Read(WriteLibrary(false));
            string file = Path.Combine(dir, "list.txt");

            new SBuilderListing(scenery).Create(file, FSVersion.FlightSimulatorX);
            Assert.Equal(new[] { "[library]", "{" + HutGuid + "} 2 10 6 1 Hut" }, File.ReadAllLines(file));
            new TextureListing(scenery).Create(file);
            // wall.dds still appears because the hut uses it.
            Assert.Equal(new[] { "roof.dds", "wall.dds" }, File.ReadAllLines(file));
        }
    }
}
