/*
 * Drives the program's tool windows end to end. Each test builds its input files in a temporary
 * folder of its own and opens a form on one shared STA window thread. It then works the form's
 * controls and private handlers by name and checks the model or the files written. Run and
 * RunWithMainWindow pass each job to that thread through OnWindowThread, which blocks the test
 * thread until the job ends and rethrows any failure there. Modal dialogs are answered by Answer
 * and AnswerFile, which must be set up before the click that opens the dialog, because that click
 * returns only once the dialog closes. Work that the forms give to workers comes back through the
 * shared posted context, so tests wait with its WaitFor before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ModelConverterX;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectWriter;
using EvviRex.TextureObject;
using EvviRex.Utils;
using Xunit;
using Color = EvviRex.ObjectModel3D.Color;

namespace EvviRex.Tests
{
    /// <summary>
    /// Shares the "MainWindow" collection, whose tests xUnit runs one after another rather than in
    /// parallel, since the static window thread and the templates folder are shared by all of them.
    /// </summary>
    [Collection("MainWindow")]
    public class ModelConverterFormsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty folder named
        /// with a fresh GUID, and Dispose deletes it with everything the test wrote.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-mcxforms-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Unlike dir, this folder is shared by every test and is not removed by Dispose, so a test
        /// that puts files into it must delete them itself.
        /// </summary>
        private readonly string templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates");

        public ModelConverterFormsTests()
        {
            Directory.CreateDirectory(dir);
            // Shipped beside the program.
            Directory.CreateDirectory(templates);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static T Get<T>(object form, string field)
        {
            return RendererTests.Field<T>(form, field);
        }

        /// <summary>
        /// Runs a handler of the form the way its control does, with the form as sender.
        /// </summary>
        private static object Click(object form, string handler, EventArgs e = null, object sender = null)
        {
            MethodInfo m = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            // A handler without parameters gets none, and any other gets sender and event
            // arguments, which default to the form and EventArgs.Empty; passing a sender lets a
            // handler that inspects it see, for example, a menu item.
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { sender ?? form, e ?? EventArgs.Empty };
            // An exception thrown by the handler arrives wrapped in a TargetInvocationException;
            // the handler's return value is passed back.
            return m.Invoke(form, args);
        }

        /// <summary>
        /// Answers the next modal dialog of this thread: the timer ticks inside the dialog's own
        /// message loop.
        /// </summary>
        private static void Answer(Action<Form> answer, int delay = 50)
        {
            // A Windows Forms timer ticks on the thread that created it, also while a modal dialog
            // runs its own nested message loop, so the answer runs inside ShowDialog on the window
            // thread.
            Timer timer = new Timer() { Interval = delay };
            timer.Tick += (s, e) =>
            {
                // Until a modal form is open, each tick finds nothing and the timer fires again
                // after another delay; InvokeRequired leaves out forms owned by other threads.
                foreach (Form open in Application.OpenForms)
                {
                    if (open.Modal && !open.InvokeRequired)
                    {
                        // The timer is stopped and disposed before answering, so an answer that
                        // blocks in another dialog cannot be entered twice and the timer cannot
                        // answer a later dialog.
                        timer.Stop();
                        timer.Dispose();
                        answer(open);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Shows the form as the main window does, runs the job and closes the form again, which
        /// takes it off the event distributor.
        /// </summary>
        private static void Run<T>(Func<T> create, Action<T> job) where T : Form
        {
            OnWindowThread(() =>
            {
                T form = create();
                form.Show();
                // Lets the messages queued by Show, such as Load, be handled before the job
                // touches the controls.
                Application.DoEvents();
                try
                {
                    job(form);
                }
                finally
                {
                    // Closing in finally also runs after a failed assertion, so no form stays open
                    // for the next test. A question asked on closing must already have an Answer
                    // waiting.
                    form.Close();
                }
            });
        }

        /// <summary>
        /// One context for all tests, installed on the window thread for every job; tests call its
        /// WaitFor with a condition when a form hands work to a worker.
        /// </summary>
        private static readonly ModelConverterMainTests.PostedWork posted = new ModelConverterMainTests.PostedWork();

        private static System.Threading.Thread windowThread;
        /// <summary>
        /// Initialising the queue starts the window thread once per process and stores it in
        /// windowThread as a side effect; windowThread has no initializer, so nothing resets it
        /// afterwards.
        /// </summary>
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> windowJobs = StartWindowThread();

        private static System.Collections.Concurrent.BlockingCollection<Action> StartWindowThread()
        {
            System.Collections.Concurrent.BlockingCollection<Action> jobs = new System.Collections.Concurrent.BlockingCollection<Action>();
            System.Threading.Thread thread = windowThread = new System.Threading.Thread(() =>
            {
                // Runs queued jobs one at a time, in the order they were added, and blocks while
                // the queue is empty; adding is never completed, so the loop lasts as long as the
                // process.
                foreach (Action job in jobs.GetConsumingEnumerable())
                {
                    job();
                }
            });
            // As a background thread it does not keep the test process alive while it waits for
            // jobs.
            thread.IsBackground = true;
            // Windows Forms needs a single-threaded apartment for dialogs, drag and drop and the
            // clipboard, and the apartment must be set before Start.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            return jobs;
        }

        /// <summary>
        /// Windows live on one thread, as in the program, whichever thread runs the test.
        /// </summary>
        private static void OnWindowThread(Action job)
        {
            // A job that opens another form, as in RunWithMainWindow and the nested Run of the
            // change history test, is already on the window thread. Queuing it would wait on that
            // busy thread forever.
            if (System.Threading.Thread.CurrentThread == windowThread)
            {
                job();
                return;
            }
            // The failure is caught on the window thread and handed back, so an assertion inside a
            // job fails the test instead of ending the window thread's loop.
            Exception error = null;
            using (System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false))
            {
                windowJobs.Add(() =>
                {
                    // The workers of the forms and the main window post their results to the
                    // test's context, as in ModelConverterMainTests.
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    // AutoInstall is turned off first, because otherwise creating a control would
                    // replace posted with a WindowsFormsSynchronizationContext. It is turned back
                    // on after the job, whether or not the job threw.
                    System.Threading.SynchronizationContext.SetSynchronizationContext(posted);
                    try
                    {
                        job();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                    // Signalled only after the job and the reset, so the test thread resumes once
                    // the window thread is free for the next job.
                    done.Set();
                });
                done.WaitOne();
            }
            if (error != null)
            {
                // ExceptionDispatchInfo rethrows the original exception with its stack trace kept,
                // so xUnit reports the failing assertion itself.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Clicks every button placed directly on the dialog whose caption matches once access-key
        /// ampersands are removed, so "&amp;Yes" matches "Yes"; buttons inside panels are not
        /// searched.
        /// </summary>
        private static void Press(Form dialog, string button)
        {
            foreach (Control c in dialog.Controls)
            {
                if (c is Button && c.Text.Replace("&", "") == button)
                {
                    ((Button)c).PerformClick();
                }
            }
        }

        /// <summary>
        /// Answers a file dialog with the path, once it has read its folder. The dialog starts in
        /// the folder last shown by any program, and hangs under Mono when that folder is gone.
        /// </summary>
        private static void AnswerFile(string path)
        {
            // Points the next file dialog at the target's folder, so it opens in a folder that
            // exists.
            ModelConverterMainTests.StartFileDialogsIn(Path.GetDirectoryName(path));
            // The one-second delay gives the dialog time to read its folder before the path is
            // typed.
            Answer(open =>
            {
                // The modal form found is the dialog's window, not the FileDialog; its owner field
                // leads back to the FileDialog, whose name box takes the path.
                FileDialog dialog = Get<FileDialog>(open, "owner");
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                // Calling the private handler of the open/save button accepts the typed path. This
                // lets the same helper answer both open and save dialogs, including a save to a
                // file that does not exist yet.
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
            }, 1000);
        }

        private static Triangle Tri(double x0, double y0, double x1, double y1, double x2, double y2, double z)
        {
            return new Triangle(new Vertex(x0, y0, z), new Vertex(x1, y1, z), new Vertex(x2, y2, z));
        }

        /// <summary>
        /// A model in the test folder with one upward facing triangle per material.
        /// </summary>
        private ObjectModel Model(params Material[] materials)
        {
            ObjectModel obj = new ObjectModel() { Name = "Hangar", FilePath = Path.Combine(dir, "hangar.mdl") };
            int z = 0;
            foreach (Material mat in materials)
            {
                // Each material gets its own part at LOD 100, the level the statistics are later
                // read at. Each triangle lies one unit above the last, so three materials give
                // triangles at z 0, 1 and 2.
                obj.GetPart(obj.RootNode, mat, 100).TriangleList.Add(Tri(0, 0, 1, 0, 0, 1, z++));
            }
            return obj;
        }

        private string Bitmap(string name, int width, int height, System.Drawing.Color color)
        {
            // Fills the whole bitmap with one colour and returns the full path; some callers use
            // only the file.
            string file = Path.Combine(dir, name);
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    g.Clear(color);
                }
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            return file;
        }

        private static Material Textured(string texture)
        {
            // White diffuse and ambient colours, so that only the texture name sets such materials
            // apart.
            return new Material(texture, new Color(1, 1, 1, Color.colorType.Diffuse), new Color(1, 1, 1, Color.colorType.Ambient));
        }

        /// <summary>
        /// A textured square (wall.bmp, 100 x 60) in an OBJ file with its material file.
        /// </summary>
        private string Obj(string name)
        {
            // 100 by 60 is not a power of two, which the resizing tests need. The bitmap is always
            // wall.bmp, whatever OBJ name is given.
            Bitmap("wall.bmp", 100, 60, System.Drawing.Color.Gray);
            File.WriteAllText(Path.Combine(dir, name + ".mtl"), "newmtl wall\nKd 1 1 1\nmap_Kd wall.bmp\n");
            string file = Path.Combine(dir, name + ".obj");
            // Four corners of a 10 by 10 square in the y = 0 plane, each with a texture coordinate
            // at an image corner, joined into one quad face that uses the wall material.
            File.WriteAllText(file, "mtllib " + name + ".mtl\nv 0 0 0\nv 10 0 0\nv 10 0 10\nv 0 0 10\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nusemtl wall\nf 1/1 2/2 3/3 4/4\n");
            return file;
        }

        /// <summary>
        /// The SDK tool stand-ins, which the test project copies beside itself.
        /// </summary>
        private void UseToolStandIns()
        {
            File.WriteAllText(Path.Combine(dir, "modeldef.xml"), "<ModelInfo />");
            // Each settings object is made only to set one value and is then dropped, so these
            // values must be stored beyond the instance; the animation test reads KeepASMFile back
            // through a fresh object.
            new FSSetting().ModelDefPath = Path.Combine(dir, "modeldef.xml");
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            ObjectWriterSettings settings = new ObjectWriterSettings();
            // All tool paths point at executables in the test's own output folder.
            settings.XtoMDLPath = Path.Combine(bin, "xtomdl.exe");
            settings.MakeMDLPath = Path.Combine(bin, "makemdl.exe");
            settings.FSXBGLCompPath = Path.Combine(bin, "bglcomp.exe");
            new TextureSettings().ImageToolPath = Path.Combine(bin, "imagetool.exe");
        }

        /// <summary>
        /// The main window, which reads and writes what the forms ask for, with the form the job
        /// runs in.
        /// </summary>
        private static void RunWithMainWindow<T>(Func<T> create, Action<MainWindow, T> job) where T : Form
        {
            // The inner Run starts from inside the outer job, so it runs directly on the window
            // thread; the form closes before the main window.
            Run(() => new MainWindow(new string[0]), window => Run(create, form => job(window, form)));
        }

        private static T OpenForm<T>() where T : Form
        {
            // Forms that the main window's buttons open stay open after the click returns, so they
            // are found through Application.OpenForms; the result is null if none is open.
            return Application.OpenForms.OfType<T>().FirstOrDefault();
        }

        [Fact]
        public void MaterialEditorAppliesTemplatesFromTheTemplatesFolderAndItsEditor()
        {
            File.WriteAllText(Path.Combine(templates, "glass.mcxmat"), "<MaterialTemplate name=\"Glass\"><Property name=\"DoubleSided\" value=\"True\" /></MaterialTemplate>");
            Material mat = new Material(1, 0, 0);
            ObjectModel obj = Model(mat);
            Run(() => new MaterialEditorForm(obj), form =>
            {
                Get<ListView>(form, "lstMaterials").Items[0].Selected = true;
                ToolStripComboBox choice = Get<ToolStripComboBox>(form, "tlstiTemplates");
                // The two built-in templates come first, then the user template read from the
                // folder.
                Assert.Equal(new[] { "Night texture", "Transparent", "Glass" }, new List<object>((IEnumerable<object>)choice.ComboBox.DataSource).ConvertAll(t => t.ToString()));
                // With the first material selected, applying Glass makes it double-sided.
                choice.SelectedIndex = 2;
                Click(form, "tlstiAppyTemplate_Click");
                Assert.True(obj.MaterialList[0].DoubleSided);

                // The editor adds a template and writes every user template back to the folder.
                Answer(editor =>
                {
                    // Inside the modal editor: add a template, name it, give it one value and
                    // close, which lets the click below return.
                    Click(editor, "cmdAdd_Click");
                    Get<TextBox>(editor, "txtName").Text = "Night light";
                    Get<DataGridView>(editor, "grdValues").Rows.Add("NoShadow", "True");
                    editor.Close();
                });
                Click(form, "tlistTemplateEditor_Click");
                // Four entries: the two built-in ones, Glass and the new one.
                Assert.Equal(4, choice.Items.Count);
                // User templates are written back under their template name plus .mcxmat, so Glass
                // also reappears as Glass.mcxmat.
                MaterialTemplateUser written = MaterialTemplateUser.Read(Path.Combine(templates, "Night light.mcxmat"));
                Assert.Equal("True", written.Values["NoShadow"]);
                Assert.True(File.Exists(Path.Combine(templates, "Glass.mcxmat")));
            });
            // Empties the shared templates folder so that a later run finds only the file it
            // writes itself.
            Array.ForEach(Directory.GetFiles(templates), File.Delete);
        }

        [Fact]
        public void MaterialEditorMergesSimilarMaterials()
        {
            Material left = new Material(0, 0, 1);
            // The copy differs only in being double-sided, so DoubleSided is the first difference
            // listed for the pair.
            Material right = left.Clone();
            right.DoubleSided = true;
            ObjectModel obj = Model(left, right);
            Run(() => new MaterialEditorForm(obj), form =>
            {
                Get<TabControl>(form, "tabMat").SelectedTab = Get<TabPage>(form, "tabOptimize");
                ListView pairs = Get<ListView>(form, "lstOptimize");
                Assert.Equal("DoubleSided", pairs.Items[0].Text);
                pairs.Items[0].Selected = true;
                // Merging with the right-hand value keeps the double-sided setting; obj shows the
                // merge after the form closes.
                Click(form, "mnuUseRight_Click");
            });
            Assert.Single(obj.MaterialList);
            Assert.True(obj.MaterialList[0].DoubleSided);
        }

        [Fact]
        public void MaterialEditorMinimizesDrawcalls()
        {
            ObjectModel obj = Model(new Material(1, 0, 0), new Material(0, 1, 0), new Material(0, 0, 1));
            ObjectModel minimized = null;
            Run(() => new MaterialEditorForm(obj), form =>
            {
                // The minimized model arrives through ObjectChanged, while obj keeps its three
                // materials.
                form.ObjectChanged += (level, o, sender, text) => minimized = o;
                Click(form, "cmdPredictDrawcalls_Click");
                ListView result = Get<ListView>(form, "lstResult");
                // Column 3 holds draw calls: 3 for the three materials now, and 1 predicted after
                // minimizing.
                Assert.Equal("3", result.Items[0].SubItems[3].Text);
                Assert.Equal("1", result.Items[1].SubItems[3].Text);
                // The form asks its question when Run closes it after this job, so the Answer
                // registered next is already waiting.
                Click(form, "cmdMinimizeDrawcalls_Click");
                // The new texture sheet is not saved yet: closing asks first.
                Answer(box => Press(box, "Yes"));
            });
            // The three colour materials end up drawn in a single call at LOD 100.
            Assert.Equal(1, minimized.GetStatistics().GetLOD(100).DrawCalls);
            Assert.Equal(3, obj.MaterialList.Count);

            // One texture that cannot be loaded: the chosen size is used.
            Run(() => new MaterialEditorForm(Model(Textured("missing.bmp"))), form =>
            {
                // The texture cannot be loaded, so the label reports the size chosen in the width
                // and height boxes.
                Click(form, "cmdPredictDrawcalls_Click");
                Assert.Equal(string.Format("Using texture size {0}x{1}", Get<ComboBox>(form, "cmbDCMWidth").Text, Get<ComboBox>(form, "cmbDCMHeight").Text),
                    Get<Label>(form, "lblDCMTextureSizeUsed").Text);
            });
        }

        [Fact]
        public void MaterialEditorTextureToolsResizeAndConvert()
        {
            Bitmap("wall.bmp", 100, 60, System.Drawing.Color.Red);
            ObjectModel obj = Model(Textured("wall.bmp"));
            string output = Path.Combine(dir, "out");
            Directory.CreateDirectory(output);
            Run(() => new MaterialEditorForm(obj), form =>
            {
                // Resizes the model's 100 by 60 texture to power-of-two sides.
                Click(form, "tlstiAllPowerTwo_Click");
                Assert.True(obj.GetTextureImage("wall.bmp").Size.IsSizePowerOfTwo());
                Get<ToolStripTextBox>(form, "tlsttTextureFolder").Text = output;
                // Converts into a separate folder; the texture list then names the converted file
                // without its folder.
                Get<ToolStripComboBox>(form, "tlstcTextureFormats").SelectedItem = TextureFormatWrite.PNG;
                Click(form, "tlstiFormatTextures_Click");
            });
            Assert.Equal(new List<string> { "wall.png" }, obj.TextureList);
            Assert.True(File.Exists(Path.Combine(output, "wall.png")));
        }

        [Fact]
        public void MassTextureEditorRenamesResizesAndConvertsTextures()
        {
            string input = Obj("hall");
            ObjectModel obj = null;
            Run(() => new MainWindow(new string[0]), window =>
            {
                window.OnImportObject(input);
                // Import finishes on a worker. The wait stops once the window's model list holds a
                // model, which is kept for the checks after the window closes.
                posted.WaitFor(() => (obj = Get<List<ObjectModel>>(window, "mdls")?[0]) != null);
                Click(window, "tlstiMassTextureEditor_Click");
                MassTextureEditorForm form = OpenForm<MassTextureEditorForm>();
                // Registered before the rename click, which shows the find and replace dialog
                // modally; wall becomes brick.
                Answer(rename =>
                {
                    Get<TextBox>(rename, "txtFind").Text = "wall";
                    Get<TextBox>(rename, "txtReplace").Text = "brick";
                    Get<Button>(rename, "cmdOK").PerformClick();
                });
                Click(form, "cmdRename_Click");
                Assert.Equal("brick.bmp", Get<List<TextBox>>(form, "txtName")[0].Text);
                Get<List<ComboBox>>(form, "cmbConvert")[0].SelectedItem = TextureFormatWrite.PNG;
                // What the window would show as an error: the preview drawing the rebuilt parts.
                Exception shown = null;
                // Exceptions raised while the message loop dispatches, such as while the preview
                // paints, go to Application.ThreadException rather than to this call. The handler
                // is removed straight after, so it cannot catch errors from other tests.
                System.Threading.ThreadExceptionEventHandler show = (s, e) => shown = e.Exception;
                Application.ThreadException += show;
                Click(form, "cmdUpdate_Click");
                Application.ThreadException -= show;
                Assert.Null(shown);
                form.Close();
            });
            // Both the rename and the conversion are applied. The power-of-two check shows that
            // the update also resized the 100 by 60 texture, and the file is written beside the
            // OBJ.
            Assert.Equal(new List<string> { "brick.png" }, obj.TextureList);
            Assert.True(obj.GetTextureImage("brick.png").Size.IsSizePowerOfTwo());
            Assert.True(File.Exists(Path.Combine(dir, "brick.png")));
        }

        [Fact]
        public void AttachedObjectEditorAddsEffectsAndAutoPlatforms()
        {
            Material floor = new Material(1, 1, 1);
            ObjectModel obj = Model(floor);
            // A second triangle, 5 units up with a black material and its corners in the opposite
            // order, so it faces the other way from the floor.
            obj.GetPart(obj.RootNode, new Material(0, 0, 0), 100).TriangleList.Add(Tri(0, 0, 0, 1, 1, 0, 5));
            Run(() => new AttachedObjectEditor(obj), form =>
            {
                Click(form, "mnuiAddEffect_Click");
                Assert.IsType<AttachedEffect>(Get<ListBox>(form, "lstObjects").SelectedItem);
                // The auto-platform dialog is answered by running it at once.
                Answer(dialog => Click(dialog, "cmdRun_Click"));
                Click(form, "cmdAutoPlatform_Click");
                // A duplicated platform keeps its surface and triangles.
                int index = obj.AttachedObjectList.FindIndex(a => a is AttachedPlatform);
                ((AttachedPlatform)obj.AttachedObjectList[index]).PlatformType = AttachedPlatform.EPlatformType.GRASS;
                // The platform is made grass before it is duplicated, so the copy shows whether
                // the type carries over.
                Get<ListBox>(form, "lstObjects").SelectedIndex = index;
                Click(form, "cmdDuplicate_Click");
            });
            List<SceneGraphNode> attached = obj.AttachedObjectList;
            // One effect, the automatic platform and its copy make three; each platform holds a
            // single triangle.
            Assert.Equal(3, attached.Count);
            List<AttachedPlatform> platforms = attached.OfType<AttachedPlatform>().ToList();
            Assert.Equal(2, platforms.Count);
            Assert.All(platforms, p => Assert.Single(p.TriangleList));
            Assert.All(platforms, p => Assert.Equal(AttachedPlatform.EPlatformType.GRASS, p.PlatformType));
        }

        [Fact]
        public void HierarchyViewerShowsTheSceneGraphAndNodeDetails()
        {
            ObjectModel obj = Model(new Material(1, 0, 0));
            Run(() => new HierarchyViewer(obj), form =>
            {
                TreeView graph = Get<TreeView>(form, "tvwSceneGraph");
                // The root node is shown by its type name, and the part holding the single
                // material is its first child.
                Assert.Equal("SceneGraphNode", graph.Nodes[0].Text);
                graph.SelectedNode = graph.Nodes[0].Nodes[0];
                Assert.Equal("ModelPart", graph.SelectedNode.Text);
                TreeNodeCollection details = Get<TreeView>(form, "tvwNode").Nodes;
                // The triangle count is the last entry of the details tree, with the number, here
                // 1, as its child.
                TreeNode triangles = details[details.Count - 1];
                Assert.Equal("# Triangles", triangles.Text);
                Assert.Equal("1", triangles.Nodes[0].Text);
            });
        }

        [Fact]
        public void GroundPolygonSeasonsEditsACopyOfTheSettings()
        {
            SeasonSettings settings = new SeasonSettings();
            GroundPolygonWizardSeasons form = null;
            // Run returns nothing, so the form is kept through the create delegate to read its
            // result after it closes.
            Run(() => form = new GroundPolygonWizardSeasons(settings), f =>
            {
                // The checkbox list and the start and end lists are indexed by the Season value.
                CheckBox winter = Get<List<CheckBox>>(f, "chkSeasons")[(int)Season.Winter];
                Assert.Equal("Winter", winter.Text);
                winter.Checked = true;
                // A winter from day 335 to day 59 crosses the year end; both days are stored as
                // entered.
                Get<List<NumericUpDown>>(f, "txtStartSeasons")[(int)Season.Winter].Value = 335;
                Get<List<NumericUpDown>>(f, "txtEndSeasons")[(int)Season.Winter].Value = 59;
                Click(f, "cmdSet_Click");
            });
            Assert.True(form.Seasons.IsActive(Season.Winter));
            Assert.Equal(335, form.Seasons.StartDay(Season.Winter));
            Assert.Equal(59, form.Seasons.EndDay(Season.Winter));
            // The settings passed in are left unchanged, so the form edits a copy.
            Assert.False(settings.IsActive(Season.Winter));
        }

        [Fact]
        public void CoordinateConverterGivesFlatEarthOffsets()
        {
            Run(() => new CoordinateConverterForm(), form =>
            {
                Get<NumericUpDown>(form, "txtLatRef").Value = 52;
                Get<NumericUpDown>(form, "txtLonRef").Value = 5;
                Get<NumericUpDown>(form, "txtLatPos").Value = 52.001m;
                Get<NumericUpDown>(form, "txtLonPos").Value = 5;
                // One degree of latitude is about 2π × 6371 km / 360 ≈ 111.2 km, so 0.001 degree
                // north is about 111 m. That falls within 110 to 112, with no east offset.
                Assert.InRange((double)Get<NumericUpDown>(form, "txtYFlat").Value, 110, 112);
                Assert.InRange((double)Get<NumericUpDown>(form, "txtXFlat").Value, -0.01, 0.01);
            });
        }

        [Fact]
        public void MDLTweakerChangesNameRadiusAndShadow()
        {
            // Both files come from Mdl with a radius of 10, which the form shows once the first is
            // loaded.
            string mdl = Mdl("tower.mdl", "Tower");
            string shadow = Mdl("shadow.mdl", "Shadow");
            string saved = Path.Combine(dir, "tower2.mdl");
            Run(() => new MDLTweakerForm(), form =>
            {
                // Each AnswerFile is set up just before the click whose file dialog it answers.
                AnswerFile(mdl);
                Click(form, "OnMDLFileButtonClick");
                Assert.Equal(10m, Get<NumericUpDown>(form, "txtRadius").Value);
                Get<TextBox>(form, "txtName").Text = "Tower2";
                Get<NumericUpDown>(form, "txtRadius").Value = 25;
                AnswerFile(shadow);
                Click(form, "OnCustomShadowButtonClick");
                AnswerFile(saved);
                Click(form, "OnSaveMDLButtonClick");
            });
            RIFFObject result = new RIFFObject();
            result.Read(saved, RIFFFormatInfo.GetFSXFormatInfo());
            // The name is stored as zero-terminated ASCII and the radius as a 4-byte float, so
            // Tower2 and 25 read back from MDLN and RADI.
            Assert.Equal("Tower2\0", System.Text.Encoding.ASCII.GetString(result.FindChild("MDLN").Data));
            Assert.Equal(25f, BitConverter.ToSingle(result.FindChild("RADI").Data, 0));
            // The custom shadow adds a SHAM section inside MDLD.
            Assert.NotNull(result.FindChild("MDLD").FindChild("SHAM"));
        }

        /// <summary>
        /// An FSX MDL holding the sections the tweaker edits.
        /// </summary>
        private string Mdl(string name, string modelName)
        {
            // A RIFF file of form type MDLX, with its sections written in this order.
            RIFFSection riff = new RIFFSection("RIFF", System.Text.Encoding.ASCII.GetBytes("MDLX"));
            riff.AddChild(new RIFFSection("MDLH", new byte[4]));
            riff.AddChild(new RIFFSection("MDLN", System.Text.Encoding.ASCII.GetBytes(modelName + "\0")));
            riff.AddChild(new RIFFSection("MDLG", Guid.NewGuid().ToByteArray()));
            riff.AddChild(new RIFFSection("RADI", BitConverter.GetBytes(10f)));
            // Six 4-byte floats, all zero except the fourth, which is 5.
            byte[] box = new byte[24];
            BitConverter.GetBytes(5f).CopyTo(box, 12);
            riff.AddChild(new RIFFSection("BBOX", box));
            // MDLD holds one child, a TEXT section of four zero bytes.
            RIFFSection data = new RIFFSection("MDLD", new byte[0]);
            data.AddChild(new RIFFSection("TEXT", new byte[4]));
            riff.AddChild(data);
            RIFFObject mdl = new RIFFObject();
            mdl.Sections.Add(riff);
            string file = Path.Combine(dir, name);
            mdl.Write(file);
            return file;
        }

        [Fact]
        public void TextureConverterLoadsResizesAndSavesATexture()
        {
            string file = Bitmap("grass.bmp", 64, 32, System.Drawing.Color.Green);
            string saved = Path.Combine(dir, "grass.png");
            Run(() => new TextureConverterForm(), form =>
            {
                // Dropping the bitmap's path on the form loads it, as a drag from the file manager
                // would.
                Click(form, "TextureConverter_DragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // Size choice 1 halves each side here: 64 by 32 becomes 32 by 16.
                Get<ToolStripComboBox>(form, "cmbSize").SelectedIndex = 1;
                Click(form, "CmdResize_Click");
                // The formats list follows the order of TextureFormatWrite, so the enum value
                // serves as the index.
                Get<ToolStripComboBox>(form, "cmbFormats").SelectedIndex = (int)TextureFormatWrite.PNG;
                AnswerFile(saved);
                Click(form, "CmdSave_Click");
            });
            TextureImage result = new EvviRex.TextureLoader.AllTextureLoader().Read(saved);
            Assert.Equal(32, result.Size.Width);
            Assert.Equal(16, result.Size.Height);
        }

        [Fact]
        public void AnimationEditorFixesTheSelectedAnimationsAtTheFrame()
        {
            ObjectModel obj = Model(new Material(1, 0, 0));
            // Each pass wraps the root's first child in a new animated node, so afterwards gear
            // wraps door, which wraps the part.
            foreach (string name in new[] { "door", "gear" })
            {
                Animation anim = new Animation() { Name = name };
                anim.AddKey(new AnimationKey(0, 0, 0, 0));
                // x and z stay 0; over frames 0 to 100, door moves to 10 in y and gear to 20.
                anim.AddKey(new AnimationKey(100, 0, name == "door" ? 10 : 20, 0));
                SceneGraphNode node = new SceneGraphNode();
                node.Transform.Add(anim);
                node.Children.Add(obj.RootNode.Children[0]);
                obj.RootNode.Children[0] = node;
            }
            ObjectModel fixedObject = null;
            Run(() => new AnimationEditorForm(obj), form =>
            {
                form.ObjectChanged += (level, o, sender, text) => { if (level == ObjectChangeLevel.Geometry) fixedObject = o; };
                Get<TextBox>(form, "txtSearchText").Text = "door";
                Click(form, "cmdSelectNameContaining_Click");
                Get<NumericUpDown>(form, "txtAnimFrame").Value = 50;
                // Fixing door at frame 50, halfway between its keys, removes it from the animation
                // list and leaves only gear.
                Click(form, "cmdFixSelectedAnimations_Click");
                Assert.Single(Get<CheckedListBox>(form, "lstAnims").Items);
            });
            // The door node now holds one transform that is not an animation, and it moves the
            // origin to y = 5, half of 10.
            SceneGraphNode door = fixedObject.NodeList.Find(n => n.Transform.Count == 1 && !(n.Transform[0] is Animation));
            Assert.Equal(5, ((Transformation)door.Transform[0]).Apply(new Vector3d(0, 0, 0, Vector3d.VectorType.Coordinate)).y, 6);
            Assert.Equal("gear", fixedObject.NodeList.Find(n => n.HasAnimation()).GetAnimations()[0].Name);
        }

        [Fact]
        public void AnimationTweakerExportsThroughTheMainWindowAndCompilesTheTweakedSource()
        {
            UseToolStandIns();
            // MakeMDL as the README sets it up: the stand-in's own build folder, where BGLC_9 is looked for.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // With a base folder such as …/bin/Debug/net48/, the trimmed path's parent name is
            // Debug. The tool is then sought in stubs/sdk-tools/makemdl/bin/Debug/net48 five
            // folders up.
            new ObjectWriterSettings().MakeMDLPath = Path.GetFullPath(Path.Combine(bin, "../../../../../stubs/sdk-tools/makemdl/bin",
                Path.GetFileName(Path.GetDirectoryName(bin.TrimEnd('/'))), "net48", "makemdl.exe"));
            // Checked again after the export, which must leave this setting off.
            new ObjectWriterSettings().KeepASMFile = false;
            string input = Obj("plane");
            string output = Path.Combine(dir, "plane_tweaked.mdl");
            RunWithMainWindow(() => new AnimationTweakerForm(), (window, form) =>
            {
                AnswerFile(input);
                Click(form, "cmdInputBrowse_Click");
                // Choosing the input sets the export path to the same folder with _tweaked added
                // to the name.
                Assert.Equal(output, Get<TextBox>(form, "txtExport").Text);
                // The object loads on a worker, so the export waits until the form holds it.
                posted.WaitFor(() => Get<ObjectModel>(form, "currentObject") != null);
                Click(form, "cmdExport_Click");
                posted.WaitFor(() => File.Exists(output));
            });
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(output), 0, 4));
            Assert.Contains("_MCX_temp_local_var label word", File.ReadAllText(Path.Combine(Path.GetTempPath(), "ModelConverterX", "anim_0.asm")));
            Assert.False(new ObjectWriterSettings().KeepASMFile);
        }

        [Fact]
        public void ConvertWizardPlacesTheObjectOnTheMapAndWritesSceneryAndTextures()
        {
            UseToolStandIns();
            string input = Obj("shed");
            RunWithMainWindow(() => new ConvertWizardForm(), (window, wizard) =>
            {
                AnswerFile(input);
                Click(wizard, "cmdInputBrowse_Click");
                // The output name is filled in from the input file name once loading has finished.
                posted.WaitFor(() => Get<TextBox>(wizard, "txtOutputName").Text == "shed");
                Get<NumericUpDown>(wizard, "txtLat").Value = 52;
                Get<NumericUpDown>(wizard, "txtLon").Value = 4;
                Click(wizard, "cmdShowMap_Click");
                MapForm map = OpenForm<MapForm>();
                // A left click on the map's top-left pixel moves the position north and west of
                // 52, 4.
                Click(map, "gMapControl_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(Get<NumericUpDown>(wizard, "txtLat").Value > 52);
                Assert.True(Get<NumericUpDown>(wizard, "txtLon").Value < 4);
                map.Close();
                Get<TextBox>(wizard, "txtOutputFolder").Text = dir;
                Click(wizard, "cmdConvert_Click");
                // Converting writes the BGL into a scenery folder and the texture into a texture
                // folder under the chosen output folder.
                posted.WaitFor(() => File.Exists(Path.Combine(dir, "scenery", "shed.bgl")));
            });
            Assert.True(File.Exists(Path.Combine(dir, "scenery", "shed.bgl")));
            Assert.Single(Directory.GetFiles(Path.Combine(dir, "texture"), "*.bmp"));
        }

        [Fact]
        public void GUIDConverterTranslatesBothWays()
        {
            Run(() => new GUIDConverterForm(), form =>
            {
                TextBox fsx = Get<TextBox>(form, "txtFSX");
                TextBox fs2004 = Get<TextBox>(form, "txtFS2004");
                fsx.Text = "{6C71FB6F-DCCD-11CF-85CC-000026102040}";
                Assert.Equal("6C71FB6F11CFDCCD0000CC8540201026", fs2004.Text);
                // Clearing first makes the next assignment a real change, since assigning the text
                // a box already holds raises no TextChanged.
                fs2004.Text = string.Empty;
                fs2004.Text = "6C71FB6F11CFDCCD0000CC8540201026";
                // Compared in upper case, since the case of the hexadecimal digits may differ.
                Assert.Equal("6C71FB6F-DCCD-11CF-85CC-000026102040", fsx.Text.ToUpper());
            });
        }

        [Fact]
        public void MergeObjectsAddsAnOpenedObjectAtTheOffset()
        {
            ObjectModel obj = Model(new Material(1, 0, 0));
            string other = Obj("fence");
            Run(() => new MergeObjectsForm(new List<ObjectModel> { obj }, obj), form =>
            {
                AnswerFile(other);
                Click(form, "cmdLoad_Click");
                Get<NumericUpDown>(form, "txtXoffset").Value = 100;
                Click(form, "cmdMerge_Click");
            });
            Assert.Equal(2, obj.MaterialList.Count);
            // The wall material joins the red one. The fence spans x 0 to 10, so moved by 100 it
            // ends at 110, beyond the triangle's x = 1.
            Assert.Equal(110, obj.GetBoundingBox().max.x, 6);
        }

        [Fact]
        public void ChangeHistoryListsTheChangesOfTheOtherForms()
        {
            ObjectModel obj = Model(new Material(1, 0, 0));
            // The history window stays open while the editor, opened inside its job on the same
            // thread, makes a change.
            Run(() => new ChangeHistory(), history => Run(() => new AttachedObjectEditor(obj), editor =>
            {
                Click(editor, "mnuiAddLight_Click");
                Assert.Equal("Add attached object", Get<ListBox>(history, "lstActions").Items[0]);
            }));
        }

        [Fact]
        public void UndoAndRedoOfTheMainWindowRevertAnEditorChange()
        {
            string input = Obj("tower");
            Run(() => new MainWindow(new string[0]), window =>
            {
                window.OnImportObject(input);
                posted.WaitFor(() => Get<List<ObjectModel>>(window, "mdls") != null);
                Click(window, "tlstiAttachedObjectEditor_Click");
                AttachedObjectEditor editor = OpenForm<AttachedObjectEditor>();
                Click(editor, "mnuiAddLight_Click");
                // Undo from the main window reverts both the model and the list in the open
                // editor.
                Click(window, "undoToolStripMenuItem_Click");
                Assert.Empty(Get<List<ObjectModel>>(window, "mdls")[0].AttachedObjectList);
                Assert.Empty(Get<ListBox>(editor, "lstObjects").Items);
                Click(window, "redoToolStripMenuItem_Click");
                Assert.IsType<AttachedLight>(Get<List<ObjectModel>>(window, "mdls")[0].AttachedObjectList[0]);
                editor.Close();
            });
        }

        [Fact]
        public void BatchConvertRunsTheOperatorsOnEveryFileThroughTheMainWindow()
        {
            string input = Obj("crate");
            string output = Path.Combine(dir, "out");
            Directory.CreateDirectory(output);
            Run(() => new MainWindow(new string[0]), window =>
            {
                Click(window, "tlstiBatchConvert_Click");
                BatchConvertForm batch = OpenForm<BatchConvertForm>();
                // An import while no run is active is the main window's alone.
                batch.RaiseImportObject(input);
                // Waiting on the model list shows the import reached the main window.
                posted.WaitFor(() => Get<List<ObjectModel>>(window, "mdls") != null);
                // So is an export that finishes then.
                batch.OnExportFinished();
                AnswerFile(input);
                Click(batch, "cmdAdd_Click");
                Get<TextBox>(batch, "txtOutputFolder").Text = output;
                Get<ComboBox>(batch, "cmbExporter").SelectedIndex = ModelConverterMainTests.AC3DIndex() - 1;
                // The operators found in the library, offered on the add button's menu.
                MenuItem convert = new List<MenuItem>(Get<Button>(batch, "cmdAddOperator").ContextMenu.MenuItems.Cast<MenuItem>()).Find(m => m.Text == "Convert textures");
                // The menu item is passed as sender, which is how the handler knows which operator
                // to add.
                Click(batch, "OnContextMenuClick", EventArgs.Empty, convert);
                // The new operator is first in the list; its output folder and format are set on
                // the object directly.
                EvviRex.ObjectEditor.TextureConverter op = (EvviRex.ObjectEditor.TextureConverter)Get<ListBox>(batch, "lstOperator").Items[0];
                op.OutputPath = output;
                op.TextureFormat = TextureFormatWrite.PNG;
                Click(batch, "cmdProcess_Click");
                // The batch empties its file list as files finish, which this wait relies on.
                posted.WaitFor(() => Get<ListBox>(batch, "lstFiles").Items.Count == 0);
                batch.Close();
            });
            Assert.Contains("wall.png", File.ReadAllText(Path.Combine(output, "crate.ac")));
            Assert.True(File.Exists(Path.Combine(output, "wall.png")));
        }

        [Fact]
        public void MissingTextureFinderListsTexturesFoundInNeitherFolder()
        {
            string scenery = Path.Combine(dir, "addon", "scenery");
            Directory.CreateDirectory(scenery);
            Directory.CreateDirectory(Path.Combine(dir, "addon", "texture"));
            string library = Path.Combine(scenery, "lib.bgl");
            File.WriteAllBytes(library, ReaderTests.FsxBglFile());
            string report = Path.Combine(dir, "missing.txt");
            Run(() => new MissingTextureFinder(), form =>
            {
                AnswerFile(library);
                Click(form, "cmdLibrary_Click");
                // Choosing a library in a scenery folder fills in the texture folder beside it.
                Assert.Equal(Path.Combine(dir, "addon", "texture"), Get<TextBox>(form, "txtTexture").Text);
                Get<TextBox>(form, "txtMainTexture").Text = dir;
                Click(form, "cmdSearch_Click");
                AnswerFile(report);
                // Saved after the first search, so the report keeps that search's result.
                Click(form, "cmdSave_Click");
                // An empty brick.dds in the library's texture folder is enough for the texture to
                // count as found.
                File.WriteAllText(Path.Combine(dir, "addon", "texture", "brick.dds"), "");
                Click(form, "cmdSearch_Click");
                Assert.Single(Get<ListBox>(form, "lstMissingTexture").Items);
            });
            Assert.Equal(new[] { "brick.dds", "Done checking lib.bgl!" }, File.ReadAllLines(report));
        }
    }
}
