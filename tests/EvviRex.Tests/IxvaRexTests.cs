using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using AGN_zenreza_Tool;
using EvviRex.Autogen;
using GalsaLin;
using IxvaRex;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// The autogen tile tool changes the current folder, as its start does, so its tests run alone.
    /// </summary>
    [CollectionDefinition("IxvaRex", DisableParallelization = true)]
    public class IxvaRexCollection
    {
    }

    [Collection("IxvaRex")]
    public class IxvaRexTests : IDisposable
    {
        private const string Cell = "001332223121112";
        private const string Roof = "4a86ca2e-bc24-4c15-97a7-acdfcd231b7f";
        private const string Guid1 = "11111111-2222-3333-4444-555555555555";

        // An FSX tile of every kind; its first building stands twice.
        private const string FsxTile =
            "Version 1091777331\n" +
            "Location " + Cell + "\n" +
            "AGNGenericBuildingTexture genb01\n" +
            "AGNBuildingHeight 0.5 0.25 0.15 0.1\n" +
            "AGNGenericBuilding " + Guid1 + " -0.25 0.125 1 0 0.02 0.02\n" +
            "AGNGenericBuilding " + Guid1 + " -0.25 0.125 1 0 0.02 0.02\n" +
            "AGNLibraryObject bbbbbbbb-2222-3333-4444-555555555555 0.05 -0.05 1 0 0.01 0.01\n" +
            "AGNPolyBuilding dddddddd-2222-3333-4444-555555555555 0.002 0.1 0.1 0.2 0.1 0.2 0.2 0.1 0.1\n" +
            "AGNPolyVegetation eeeeeeee-2222-3333-4444-555555555555 0.3 0.3 0.4 0.3 0.4 0.4 0.3 0.3\n" +
            "AGNRectangularVegetation 12345678-2222-3333-4444-555555555555 0.2 0.2 0.05 0.1\n" +
            "AGNRowHouse -0.1 0.3 1 0 0.02 0.005\n";

        // An FS2004 tile of the same cell; its first building stands where the FSX one does.
        private const string Fs9Tile =
            "Version 0\n" +
            "Location " + Cell + "\n" +
            "AGNBuildingHeight 0.5 0.25 0.15 0.1\n" +
            "AGNVegetationClasses 3 7\n" +
            "AGNVegetationDensity 0.6 0.85\n" +
            "AGNVegetationHeights 4.5 12 6 20.25\n" +
            "AGNGenericBuilding 00000000-0000-0000-0000-000000000000 -0.25 0.125 1 0 0.02 0.02\n" +
            "AGNGenericBuilding 00000000-0000-0000-0000-000000000000 0.3 -0.1 1 0 0.02 0.02\n" +
            "AGNRectangularVegetationFS9 -0.2 -0.2 0.1 0.05\n" +
            "AGNRowHouse 0.15 0.35 0 1 0.01 0.004\n";

        /// <summary>
        /// A folder unique to each test instance, so leftovers of one run never feed another;
        /// Dispose deletes it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-ixvarex-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The current folder and culture are kept here so that Dispose can put them back for the
        /// tests that run after this one.
        /// </summary>
        private readonly string cwd = Environment.CurrentDirectory;
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        private Form_principale form;

        /// <summary>
        /// A program folder with the AGN tools and the data file the tool ships with, made the
        /// current folder with the invariant culture, as the program's start does.
        /// </summary>
        public IxvaRexTests()
        {
            // The work folder has to exist before the loop copies work/Guid_rempl.cfg into it,
            // because File.Copy does not create folders.
            Directory.CreateDirectory(Path.Combine(dir, "work"));
            foreach (string file in new string[] { "agn2txt.exe", "txt2agnx.exe", "txt2agn9.exe", "AgnDump.exe", "Autogen.dll", "EvviRex.dll", "work/Guid_rempl.cfg" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
            }
            // The tool finds its AGN tools and data files through the current folder. The
            // invariant culture makes the tile texts' numbers, such as 0.125, read and write with
            // a point.
            Directory.SetCurrentDirectory(dir);
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            // The window goes first, before the folder it uses is removed.
            if (form != null)
            {
                form.Dispose();
            }
            Thread.CurrentThread.CurrentCulture = culture;
            // The previous folder must be current again before the delete, because Windows refuses
            // to delete a process's current directory.
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }

        #region helpers
        /// <summary>
        /// Compiles a tile text with txt2agnx (FSX) or txt2agn9 (FS2004) into Groupes_Dalles\folder.
        /// </summary>
        private void MakeTile(string folder, string text)
        {
            string txt = Path.Combine(dir, "tile.txt");
            File.WriteAllText(txt, text);
            // The version line picks the compiler: "Version 0" marks an FS2004 tile, and any other
            // version marks an FSX tile.
            AutogenTests.Run(text.StartsWith("Version 0") ? "txt2agn9" : "txt2agnx", txt, Path.Combine(dir, "Groupes_Dalles", folder));
        }

        /// <summary>
        /// An Autogen description file naming one roof grouping, Guid1.
        /// </summary>
        private void WriteRoofDescriptions()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Autogenxml"));
            File.WriteAllText(Path.Combine(dir, "Autogenxml", "RoofDescriptions.xml"),
                "<Groups><Grouping id=\"{" + Guid1 + "}\"><FriendlyName>Toits test</FriendlyName></Grouping></Groups>");
        }

        /// <summary>
        /// Opens the main window on the program folder; its Load lists the tile groups.
        /// </summary>
        private void Start()
        {
            form = new Form_principale();
            // appPath must be set before Show, because Load lists the tile groups from it.
            form.appPath = dir;
            form.Show();
        }

        private T Get<T>(string name)
        {
            return RendererTests.Field<T>(form, name);
        }

        private object Call(string name, params object[] args)
        {
            try
            {
                // Reflection reaches the private event handlers and helpers as the window itself
                // would call them.
                return typeof(Form_principale).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form, args);
            }
            catch (TargetInvocationException e)
            {
                // The handler's own exception is rethrown with its stack, so a failing test shows
                // the real error rather than TargetInvocationException.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                // This line is never reached. The compiler needs it because it cannot see that
                // Throw does not return.
                throw;
            }
        }

        private void Click(string handler)
        {
            Call(handler, null, EventArgs.Empty);
        }

        private static void Check(CheckedListBox list, params string[] items)
        {
            foreach (string item in items)
            {
                // IndexOf gives -1 for a name that is not listed, and SetItemChecked then throws,
                // so a misspelt folder fails the test at once.
                list.SetItemChecked(list.Items.IndexOf(item), true);
            }
        }

        /// <summary>
        /// Checks the folders of the conversion tab and all their tiles.
        /// </summary>
        private void CheckTiles(params string[] folders)
        {
            Check(Get<CheckedListBox>("chkListB_Dossier_Conv"), folders);
            // The tile list is refreshed from the checked folders before "check all", or it would
            // still hold the previous selection.
            Call("MAJ_fichiers_conv", "Groupes_Dalles");
            Click("btn_fichier_checkAll_Click");
        }

        private string Status()
        {
            return Get<Form_txtStatus>("frm_status").textBox_status.Text;
        }

        /// <summary>
        /// The colour the screen shows at a point of a control once the window has drawn over the
        /// colour it showed before (that colour if nothing else comes within two seconds).
        /// </summary>
        private static Color OnScreen(Control control, int x, int y, Color before)
        {
            using (Bitmap shot = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(shot))
            {
                Stopwatch watch = Stopwatch.StartNew();
                do
                {
                    // Each pass lets pending paint messages run before the pixel is sampled again.
                    Application.DoEvents();
                    graphics.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, shot.Size);
                }
                while (shot.GetPixel(0, 0).ToArgb() == before.ToArgb() && watch.ElapsedMilliseconds < 2000);
                return shot.GetPixel(0, 0);
            }
        }

        private AGNTile Decode(params string[] path)
        {
            return new AGNDecoder().Decode(Path.Combine(dir, Path.Combine(path)));
        }

        private static AGN_objet Tile(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            // The constructor reads the file at once, which is why it can be deleted on the next
            // line. Zero GUIDs take Roof, and FS2004 rectangles take "veget".
            AGN_objet tile = new AGN_objet(Path.GetFileName(file), Path.GetDirectoryName(file), "A", Roof, "veget");
            File.Delete(file);
            return tile;
        }
        #endregion

        #region jobs
        [Fact]
        public void StartListsTheTileGroupsAndTheirTiles()
        {
            MakeTile("A", FsxTile);
            MakeTile("B", Fs9Tile);
            Start();

            // The listing order is not part of the rule, so both sides are sorted.
            Assert.Equal(new[] { "A", "B" }, Get<CheckedListBox>("chkListB_Dossier_Conv").Items.Cast<string>().OrderBy(s => s));
            Assert.Equal(new[] { "A", "B" }, Get<CheckedListBox>("chkListB_Dossier_Mixage01").Items.Cast<string>().OrderBy(s => s));
            // Start also creates the work\Convert\txt folder that conversions write through.
            Assert.True(Directory.Exists(Path.Combine(dir, "work", "Convert", "txt")));
            CheckTiles("B");
            Assert.Equal(new[] { Cell }, Get<CheckedListBox>("chkListB_Fichiers_Conv").Items.Cast<string>());
            Assert.Equal("1 / 1 Fichiers.", Get<Label>("lbl_nb_fichiers").Text);
        }

        /// <summary>
        /// Converts the checked tile, read by agn2txt or (FS9 forced) by AgnDump, with the duplicate
        /// filter on, into Convert\A in the chosen format.
        /// </summary>
        [Theory]
        [InlineData("rdB_Auto", FsxTile, false)]
        [InlineData("rdB_Fs9", Fs9Tile, true)]
        public void ConversionFiltersAndWritesTheCheckedTiles(string mode, string tile, bool fs9)
        {
            MakeTile("A", tile);
            Start();
            CheckTiles("A");
            Form_preferences pref = Get<Form_preferences>("frm_pref");
            ((RadioButton)typeof(Form_Groupe_Pref).GetField(mode).GetValue(Get<Form_Groupe_Pref>("frm_Groupe01"))).Checked = true;
            (fs9 ? pref.rdB_out_FS9 : pref.rdB_out_FSX).Checked = true;
            pref.chkB_optimise_doublons.Checked = true;

            Click("Convert_auto_Click");

            AGNTile output = Decode("Convert", "A", Cell + "an.agn");
            Assert.Equal(fs9 ? AGNTile.VersionFS2004 : AGNTile.VersionFSX, output.Version);
            // The duplicate filter drops the FSX tile's repeated building, which leaves 1. The
            // FS2004 tile's two buildings stand apart, so both stay.
            Assert.Equal(fs9 ? 2 : 1, output.GetObjects<AGNGenericBuilding>().Count);
            Assert.Single(output.GetObjects<AGNRowHouse>());
            // FS2004 output has no poly vegetation, and only the FS2004 tile sets vegetation
            // classes, here 3 and 7.
            Assert.Equal(fs9 ? 0 : 1, output.GetObjects<AGNPolyVegetation>().Count);
            Assert.Equal(fs9 ? 7 : 0, output.VegetationClass2);
            Assert.Contains("Conversion des fichiers AGN terminé", Status());
        }

        /// <summary>
        /// Merges the tile of A (group 1) and B (moved to group 2): A's objects win, B's building on
        /// A's is left out; the result goes into each source folder's copy under Merge, or into
        /// Merge\Resultats.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MixageMergesTheLayersOfTheCommonTiles(bool jointure)
        {
            MakeTile("A", FsxTile);
            MakeTile("B", Fs9Tile);
            Start();
            CheckedListBox groupe1 = Get<CheckedListBox>("chkListB_Dossier_Mixage01");
            Check(groupe1, "A", "B");
            groupe1.SelectedIndex = groupe1.Items.IndexOf("B");
            // This moves the selected B from group 1 into group 2.
            Click("bnt_mixage_1to2_Click");
            Assert.Equal(new[] { "B" }, Get<CheckedListBox>("chkListB_Dossier_Mixage02").CheckedItems.Cast<string>());
            Assert.Equal(new[] { Cell }, Get<CheckedListBox>("chkListB_Fichiers_Mixage").Items.Cast<string>());
            Click("btn_check_all_mix_Click");
            Get<RadioButton>(jointure ? "rdB_jointure" : "rdB_rassembler").Checked = true;

            Click("btn_mixage_Click");

            foreach (string folder in jointure ? new[] { "A", "B" } : new[] { "Resultats" })
            {
                AGNTile merged = Decode("Merge", folder, Cell + "an.agn");
                // A brings 2 buildings and B brings 1, since B's first building stands on A's.
                // Vegetation and row houses come 1 from each tile.
                Assert.Equal(3, merged.GetObjects<AGNGenericBuilding>().Count);
                Assert.Equal(2, merged.GetObjects<AGNRectangularVegetation>().Count);
                Assert.Equal(2, merged.GetObjects<AGNRowHouse>().Count);
            }
            // Nothing is written at the Merge root itself.
            Assert.False(File.Exists(Path.Combine(dir, "Merge", Cell + "an.agn")));
            Assert.Contains("Mixage des fichiers AGN terminé", Status());
        }

        /// <summary>
        /// Picks a roof from RoofDescriptions.xml as the source of a replacement row and converts:
        /// the tile's buildings take the replacement GUID.
        /// </summary>
        [Fact]
        public void GuidPickerFillsTheReplacementAndConversionAppliesIt()
        {
            WriteRoofDescriptions();
            MakeTile("A", FsxTile);
            Start();
            Form_GUID_list picker = Get<Form_GUID_list>("frm_guid_lst");
            // The picker would wait for the user. Choosing the first row on Shown and closing it
            // lets the click return.
            EventHandler choose = (sender, e) =>
            {
                picker.lstV_Guid.Items[0].Focused = true;
                picker.lstV_Guid.Items[0].Selected = true;
                picker.Close();
            };
            picker.Shown += choose;
            Click("btn_Guid_GenericBuilding_source_01_Click");
            // Unsubscribing keeps later openings of the same picker from closing themselves.
            picker.Shown -= choose;

            Assert.Equal("Toits test", Get<TextBox>("txtB_Guid_GenericBuilding_Nom_source_01").Text);
            Assert.Equal("{" + Guid1 + "}", Get<TextBox>("txtB_Guid_GenericBuilding_Guid_source_01").Text);
            Get<TextBox>("txtB_Guid_GenericBuilding_Guid_dest_01").Text = "{aaaaaaaa-0000-0000-0000-000000000001}";
            Get<CheckBox>("chkB_building_rempl_01").Checked = true;
            Get<Form_preferences>("frm_pref").chkB_GUID_Rempl.Checked = true;
            CheckTiles("A");
            Click("Convert_auto_Click");

            List<AGNObject> buildings = Decode("Convert", "A", Cell + "an.agn").GetObjects<AGNGenericBuilding>();
            Assert.Equal(2, buildings.Count);
            Assert.All(buildings, b => Assert.Equal(new Guid("aaaaaaaa-0000-0000-0000-000000000001"), ((AGNGenericBuilding)b).GUID));
        }

        /// <summary>
        /// The GUID list leaves the status box focused and scrolled to its end; a conversion after
        /// it still runs, reports in the status box and leaves the button ready for the next one.
        /// </summary>
        [Fact]
        public void ConversionRunsAgainAfterTheGuidList()
        {
            MakeTile("A", FsxTile);
            MakeTile("B", Fs9Tile);
            Start();
            CheckTiles("A", "B");
            Click("Convert_auto_Click");
            Click("button3_Click");

            Click("Convert_auto_Click");

            // The message is counted by splitting on it, so 2 means both runs reported.
            Assert.Equal(2, Status().Split(new[] { "Conversion des fichiers AGN terminé" }, StringSplitOptions.None).Length - 1);
            // The button shows "Conversion" again once a run has ended.
            Assert.Equal("Conversion", Get<Button>("btn_Convert_auto").Text);
        }

        [Fact]
        public void GuidListNamesTheGuidsOfTheCheckedTiles()
        {
            WriteRoofDescriptions();
            MakeTile("A", FsxTile);
            MakeTile("B", Fs9Tile);
            Start();
            CheckTiles("A", "B");

            Click("button3_Click");

            string status = Status();
            // The 2 GUIDs are A's Guid1 and Roof, which B's zero GUIDs take. GUIDs missing from
            // RoofDescriptions.xml are named "Inconnu".
            Assert.Contains("GUID des GenericBuildings: 2\r\n", status);
            Assert.Contains(" - Toits test {" + Guid1 + "}\r\n", status);
            Assert.Contains(" - Inconnu {" + Roof + "}\r\n", status);
            Assert.Contains("GUID des PolyVegetation: 1\r\n - Inconnu {eeeeeeee-2222-3333-4444-555555555555}", status);
            Assert.Contains("GUID des RectangularVegetation: 2", status);
        }

        /// <summary>
        /// Exports the outlines of the checked folder's tiles, naming the file in the save dialog.
        /// </summary>
        [Fact]
        public void ExportKmlWritesTheOutlineOfEachTile()
        {
            MakeTile("A", FsxTile);
            Start();
            CheckTiles("A");
            string kml = Path.Combine(dir, "tiles.kml");
            // The save dialog is answered with this path.
            ModelConverterMainTests.AnswerFile(kml);

            Call("Create_KML_map");

            string text = File.ReadAllText(kml);
            AGN_location tile = new AGN_location(Cell);
            Assert.Contains("<Folder><name>A</name>", text);
            Assert.Contains("<name>" + Cell + "</name>", text);
            // The outline starts at the upper-left corner, with longitude before latitude as KML
            // orders it.
            Assert.Contains(string.Format(CultureInfo.InvariantCulture, "<coordinates>{0},{1},0 ", tile.GetCoinSupGauche_longitude().Decimal, tile.GetCoinSupGauche_latitude().Decimal), text);
            Assert.Contains("Export du fichier Kml terminé", Status());
        }

        /// <summary>
        /// Selecting a tile shows it on screen in both previews; the wheel zooms the final preview,
        /// a drag pans it and a click goes back to the whole tile; with no tile selected the blank
        /// placeholder shows.
        /// </summary>
        [Fact]
        public void SelectedTileIsPreviewedZoomedAndPanned()
        {
            MakeTile("A", FsxTile);
            Start();
            CheckTiles("A");

            Get<CheckedListBox>("chkListB_Fichiers_Conv").SelectedIndex = 0;

            // The first building, on screen in the raw and the final preview.
            PictureBox raw = Get<PictureBox>("pictB_preview_avant");
            // The raw preview is 185 pixels, with its centre at 92. The point (-0.24, 0.135) lies
            // inside the first building: -0.24 * 185 + 92 = 47 and 0.135 * 185 + 92 = 116. The
            // final preview uses 606 pixels with its centre at 303.
            Point building = new Point((int)(-0.24 * 185 + 92), (int)(0.135 * 185 + 92));
            Color drawn = OnScreen(raw, building.X, building.Y, Color.White);
            Assert.NotEqual(Color.White.ToArgb(), drawn.ToArgb());
            Assert.NotEqual(Color.White.ToArgb(), OnScreen(Get<PictureBox>("pictB_preview_finale"), (int)(-0.24 * 606 + 303), (int)(0.135 * 606 + 303), Color.White).ToArgb());
            Assert.Equal(606, Get<Bitmap>("bmp_picb2").Width);
            Assert.StartsWith("Coordonnées du centre de la dalle", Get<Label>("lbl_coord_dalle_conv").Text);
            Assert.Equal("0.5", Get<Form_preferences>("frm_pref").txtB_buildH_1.Text);
            Call("pictB_preview_finale_MouseEnter", null, EventArgs.Empty);
            Call("pictB_preview_finale_MouseWheel", null, new MouseEventArgs(MouseButtons.None, 0, 303, 303, 120));
            // One wheel notch (delta 120) widens the drawing from 606 to 678 pixels.
            Assert.Equal(678, Get<Bitmap>("bmp_picb2").Width);
            Call("pictB_preview_finale_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 300, 300, 0));
            Call("pictB_preview_finale_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, 290, 280, 0));
            Assert.Equal(new Point(-50, -60), Get<Point>("movingPoint2"));
            Click("pictB_preview_finale_Click");
            // The click turns the zoom off again.
            Assert.False(Get<bool>("resize2"));

            // Without its folder no tile is selected, and the blank placeholder shows again.
            CheckedListBox folders = Get<CheckedListBox>("chkListB_Dossier_Conv");
            // Unchecking the folder empties the tile list, so no tile stays selected.
            folders.SetItemChecked(0, false);
            folders.SelectedIndex = 0;
            // This waits until the drawn colour is replaced.
            Assert.Equal(Color.White.ToArgb(), OnScreen(raw, building.X, building.Y, drawn).ToArgb());
        }

        [Fact]
        public void ToolWindowsOpenAndHide()
        {
            Start();
            Form_preferences pref = Get<Form_preferences>("frm_pref");
            Form_Groupe_Pref groupe = Get<Form_Groupe_Pref>("frm_Groupe01");
            Form_pref_FS9 fs9 = Get<Form_pref_FS9>("frm_prefFS9");
            // At start the preferences and group windows show, and the FS2004 window does not.
            Assert.True(pref.Visible && groupe.Visible && !fs9.Visible);

            // Each button toggles its window, so the second parameters click below shows the
            // preferences again.
            Click("btn_parametres_Click");
            Click("button4_Click");
            Click("btn_parametres_FS9_Click");
            Assert.False(pref.Visible || groupe.Visible);
            Assert.True(fs9.Visible);
            fs9.Close();
            Assert.False(fs9.Visible);
            Click("btn_parametres_Click");
            Assert.True(pref.Visible);

            Form_Apropos about = Get<Form_Apropos>("frm_about");
            string version = null;
            // The about box is read and closed on Shown so that the click returns.
            about.Shown += (sender, e) => { version = about.lbl_version.Text; about.Close(); };
            Click("btn_about_Click");
            Assert.Equal("v2.12 beta", version);
        }
        #endregion

        #region rules
        [Fact]
        public void TileTextGivesDefaultGuidsAndSkipsOtherLines()
        {
            // The comment line and the unsupported-file line are skipped, not read as objects.
            AGN_objet tile = Tile("# comment\n" + Cell + "an.agn is not a supported AGN file\n" + Fs9Tile +
                "AGNPolyBuilding dddddddd-2222-3333-4444-555555555555 0.002 0.1 0.1 0.2 0.1 0.2 0.2 0.1 0.1\n" +
                "AGNPolyBuilding {dddddddd-2222-3333-4444-555555555555} 0.002 0.1 0.1 0.2 0.1\n");

            Assert.Equal(Cell, tile.Location);
            Assert.Equal("A", tile.Folder);
            Assert.Equal("0", tile.Version);
            Assert.All(tile.list_GenericBuilding, b => Assert.Equal(Roof, b.GUID));
            Assert.Equal("veget", tile.list_RectangularVegetation[0].GUID);
            Assert.Equal("0.1", tile.list_RectangularVegetation[0].Width);
            Assert.Equal(new[] { "4.5", "12", "6", "20.25" }, new[] { tile.VegetationHeights.A, tile.VegetationHeights.B, tile.VegetationHeights.C, tile.VegetationHeights.D });
            // A poly building is closed when its last point repeats its first, as (0.1, 0.1) does
            // in the first one. The braces around the second one's GUID are dropped.
            Assert.Equal(new[] { "True", "False" }, tile.list_PolyBuilding.Select(p => p.IsClosed));
            Assert.Equal("dddddddd-2222-3333-4444-555555555555", tile.list_PolyBuilding[1].GUID);
            // The empty constructor leaves Location null.
            Assert.Null(new AGN_objet().Location);
        }

        [Fact]
        public void WrittenTextHoldsWhatTheFormatHolds()
        {
            AGN_objet tile = Tile(FsxTile);
            string folder = Path.Combine(dir, "out");
            // Both formats write the same file name, so the second call overwrites the first.
            tile.Write2txt(folder, "FS9");
            string fs9 = File.ReadAllText(Path.Combine(folder, Cell + "an.txt"));
            tile.Write2txt(folder, "FSX");
            string fsx = File.ReadAllText(Path.Combine(folder, Cell + "an.txt"));

            // Line ends are normalized so the check holds whatever Environment.NewLine is.
            Assert.StartsWith("Version 0\r\nLocation " + Cell + "\r\nAGNGenericBuildingTexture genb01\r\nAGNBuildingHeight 0.5 0.25 0.15 0.1\r\n", fs9.Replace(Environment.NewLine, "\r\n"));
            Assert.DoesNotContain("AGNVegetation", fs9);
            // In FS2004 the rectangle loses its GUID, and poly and library objects are dropped.
            Assert.Contains("AGNRectangularVegetationFS9 0.2 0.2 0.05 0.1", fs9);
            Assert.DoesNotContain("AGNPoly", fs9);
            Assert.DoesNotContain("AGNLibraryObject", fs9);
            Assert.StartsWith("Version 1091777331", fsx);
            Assert.Contains("AGNRectangularVegetation 12345678-2222-3333-4444-555555555555 0.2 0.2 0.05 0.1", fsx);
            Assert.Contains("AGNPolyBuilding dddddddd-2222-3333-4444-555555555555 0.002 0.1 0.1 0.2 0.1 0.2 0.2 0.1 0.1", fsx);
            Assert.Contains("AGNLibraryObject bbbbbbbb-2222-3333-4444-555555555555 0.05 -0.05 1 0 0.01 0.01", fsx);
        }

        [Fact]
        public void CloneSharesNothing()
        {
            AGN_objet tile = Tile(FsxTile);
            AGN_objet copy = (AGN_objet)tile.Clone();
            copy.list_GenericBuilding[0].GUID = "x";
            copy.list_GenericBuilding[0].Coord.X = "0";
            copy.list_PolyVegetation[0].List_Coord[0].Y = "0";
            copy.BuildingHeight.A = "1";
            copy.list_RowHouse.Clear();

            Assert.Equal(Guid1, tile.list_GenericBuilding[0].GUID);
            Assert.Equal("-0.25", tile.list_GenericBuilding[0].Coord.X);
            Assert.Equal("0.3", tile.list_PolyVegetation[0].List_Coord[0].Y);
            Assert.Equal("0.5", tile.BuildingHeight.A);
            Assert.Single(tile.list_RowHouse);
        }

        [Fact]
        public void DuplicatesGoOnlyWhenEveryValueMatches()
        {
            // The added building differs from the first only in depth (0.03). The added row house
            // repeats the existing one exactly.
            AGN_objet tile = Tile(FsxTile + "AGNGenericBuilding " + Guid1 + " -0.25 0.125 1 0 0.02 0.03\n" + "AGNRowHouse -0.1 0.3 1 0 0.02 0.005\n");
            tile.SuprDoublons_GenericBuilding();
            tile.SuprDoublons_RowHouse();

            // Of the three buildings, only the exact pair loses one.
            Assert.Equal(new[] { "0.02", "0.03" }, tile.list_GenericBuilding.Select(b => b.Depth));
            Assert.Single(tile.list_RowHouse);
        }

        [Fact]
        public void VegetationFilterRemovesItsShareOfTheRectanglesOnPolygons()
        {
            // Four rectangles on the polygon (0.3..0.4 from the corner = -0.2..-0.1 from the centre), one away from it.
            AGN_objet tile = Tile("AGNPolyVegetation eeeeeeee-2222-3333-4444-555555555555 0.3 0.3 0.4 0.3 0.4 0.4 0.3 0.4 0.3 0.3\n" +
                string.Concat(Enumerable.Range(0, 4).Select(i => "AGNRectangularVegetation " + Guid1 + " -0.19 -0.1" + (5 + i) + " 0.01 0.005\n")) +
                "AGNRectangularVegetation " + Guid1 + " 0.3 0.3 0.01 0.01\n");
            // At 50 percent, two of the four rectangles on the polygon go: the second and fourth
            // in list order, at -0.16 and -0.18. The rectangle off the polygon stays.
            tile.Trie_Vegetation(1000, 50);

            Assert.Equal(new[] { "-0.15", "-0.17", "0.3" }, tile.list_RectangularVegetation.Select(v => v.Coord.Y));
        }

        [Fact]
        public void OverlapsKeepLibraryObjectsThenRowHousesThenBuildingsThenVegetation()
        {
            AGN_objet tile = Tile(
                "AGNLibraryObject " + Guid1 + " 0 0 1 0 0.02 0.02\n" +
                "AGNRowHouse 0.01 0.01 1 0 0.02 0.02\n" +
                "AGNRowHouse 0.2 0.2 1 0 0.02 0.02\n" +
                "AGNGenericBuilding " + Guid1 + " 0.21 0.21 0 1 0.02 0.02\n" +
                "AGNGenericBuilding " + Guid1 + " -0.3 -0.3 1 0 0.02 0.02\n" +
                "AGNRectangularVegetation " + Guid1 + " -0.29 -0.29 0.05 0.05\n" +
                "AGNRectangularVegetation " + Guid1 + " 0.4 0.4 0.05 0.05\n");
            // The vegetation at -0.29 goes under the building at -0.3. The row house at 0.01 goes
            // under the library object, and the building at 0.21 goes under the row house at 0.2.
            tile.Trie_VegetOnBuilding(1000);
            tile.Trie_BuildingOnOther(1000);

            Assert.Single(tile.list_LibraryObject);
            Assert.Equal("0.2", tile.list_RowHouse.Single().Coord.X);
            Assert.Equal("-0.3", tile.list_GenericBuilding.Single().Coord.X);
            Assert.Equal("0.4", tile.list_RectangularVegetation.Single().Coord.X);
        }

        [Theory]
        [InlineData(40, 2)]
        [InlineData(60, 3)]
        public void OverlappingBuildingsLoseTheSmallerPastTheTolerance(int percent, int kept)
        {
            // The second building covers half of the first; the third stands apart.
            AGN_objet tile = Tile(
                "AGNGenericBuilding " + Guid1 + " 0 0 1 0 0.02 0.02\n" +
                "AGNGenericBuilding " + Guid1 + " 0.01 0 1 0 0.04 0.04\n" +
                "AGNGenericBuilding " + Guid1 + " 0.3 0.3 0 1 0.02 0.02\n");
            // The overlap is half of the smaller building. Past a 40 percent tolerance the smaller
            // one goes, leaving 2. Within 60 percent all 3 stay. The larger building stays in both
            // cases.
            tile.Triage_Superpositions_building(percent);

            Assert.Equal(kept, tile.list_GenericBuilding.Count);
            Assert.Contains(tile.list_GenericBuilding, b => b.Width == "0.04");
        }

        [Fact]
        public void LayerLosesTheObjectsOnDrawnPixels()
        {
            AGN_objet tile = Tile(Fs9Tile);
            // At 1000 pixels per tile, the first building at (-0.25, 0.125) falls on pixel (250,
            // 625), inside the black square. The other objects fall on white pixels.
            using (Bitmap drawn = new Bitmap(1001, 1001))
            using (Graphics graphics = Graphics.FromImage(drawn))
            {
                graphics.Clear(Color.White);
                graphics.FillRectangle(Brushes.Black, 240, 620, 30, 30);
                tile.Trie_OnBitmap(drawn, 1000);
            }

            Assert.Equal("0.3", tile.list_GenericBuilding.Single().Coord.X);
            Assert.Single(tile.list_RectangularVegetation);
            Assert.Single(tile.list_RowHouse);
        }

        [Fact]
        public void LocationGivesTheTileOutlineAndItsNeighbours()
        {
            AGN_location tile = new AGN_location(Cell);
            double north = tile.GetCoinSupGauche_latitude().Decimal;
            double west = tile.GetCoinSupGauche_longitude().Decimal;

            // The tile is 90/8192 degrees high and 120/8192 degrees wide, checked to 9 decimals.
            Assert.Equal(90.0 - 4049 * 90.0 / 8192.0, north, 9);
            Assert.Equal(-180.0 + 7278 * 120.0 / 8192.0, west, 9);
            Assert.Equal(north - 90.0 / 8192.0, tile.GetCoinInfDroit_latitude().Decimal, 9);
            Assert.Equal(west + 60.0 / 8192.0, tile.GetCentre_longitude().Decimal, 9);
            // The outline's closing point repeats its first point, which gives 5 points.
            Assert.Equal(5, tile.GetListPoints_poly().Count);
            // The centre maps back to the same cell name.
            Assert.Equal(Cell, new AGN_location(tile.GetCentre_latitude().Decimal, tile.GetCentre_longitude().Decimal).numDalletostring());
            // One tile height north lands in the neighbour, whose south edge is this tile's north
            // edge.
            AGN_location north_tile = new AGN_location(tile.GetCentre_latitude().Decimal + 90.0 / 8192.0, tile.GetCentre_longitude().Decimal);
            Assert.Equal(north, north_tile.GetCoinInfDroit_latitude().Decimal, 9);
        }

        [Fact]
        public void ReplacementFileSwapsTheListedGuids()
        {
            // Each kind has its own tag. A line reads "name {source} / name {replacement}".
            File.WriteAllText(Path.Combine(dir, "work", "Guid_rempl.cfg"),
                "<AGNGenericBuilding>\nToits {" + Guid1 + "} / Autres {aaaaaaaa-0000-0000-0000-000000000001}\n</AGNGenericBuilding>\n" +
                "<AGNRectangularVegetation>\n</AGNRectangularVegetation>\n<AGNPolyVegetation>\n</AGNPolyVegetation>\n<AGNPolyBuilding>\n</AGNPolyBuilding>\n");
            Start();
            // Replacement from the file needs both checks.
            Get<CheckBox>("chkB_Fichier_Rempl").Checked = true;
            Get<Form_preferences>("frm_pref").chkB_GUID_Rempl.Checked = true;
            AGN_objet tile = Tile(FsxTile);

            Call("ReplaceGUID", tile);

            Assert.All(tile.list_GenericBuilding, b => Assert.Equal("aaaaaaaa-0000-0000-0000-000000000001", b.GUID));
            Assert.Equal("eeeeeeee-2222-3333-4444-555555555555", tile.list_PolyVegetation[0].GUID);
            // With the file in use, the manual replacement rows are disabled.
            Assert.False(Get<CheckBox>("chkB_building_rempl_01").Enabled);

            // Indented lines, and no tags for the other kinds.
            File.WriteAllText(Path.Combine(dir, "work", "Guid_rempl.cfg"),
                "<AGNGenericBuilding>\n  Toits {" + Guid1 + "} / Autres {aaaaaaaa-0000-0000-0000-000000000002}\n  </AGNGenericBuilding>\n");
            tile = Tile(FsxTile);
            Call("ReplaceGUID", tile);
            Assert.All(tile.list_GenericBuilding, b => Assert.Equal("aaaaaaaa-0000-0000-0000-000000000002", b.GUID));
        }
        #endregion
    }
}
