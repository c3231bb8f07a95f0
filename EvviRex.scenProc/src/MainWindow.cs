/*
 * Implements a script editor and runner: it loads a text script, checks it as it is edited, offers
 * tooltips and completion, saves it and runs it on a background worker. At startup it checks the
 * simulator and SDK paths, then builds lookup dictionaries from XML files under those paths, from
 * an embedded projection list and from every ProcStep type found by reflection, and hands them to
 * completion providers. Editor events take the caret or mouse column and split the line on '|' to
 * find the step key and attribute index. They then ask the SceneryProcessor for the attribute
 * type, which picks a tooltip, a completion list or a file or folder picker. spcFilename is shared
 * state: loading, saving and running all use it, and SetRunning enables the buttons and editing
 * only once it is set and no run is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Reflection;

using EvviRex.Interfaces;
using EvviRex.Utils;

namespace EvviRex.scenProc
{
    public partial class MainWindow : Form, ReceiveProgressMessage
    {
		#region Variables
		/// <summary>
		/// Path of the script being edited; null until Open, New, Save as, a drop or a command-line
		/// argument sets it, and SetRunning keeps editing, saving and running disabled while it is
		/// null.
		/// </summary>
		string spcFilename;
		/// <summary>
		/// Single processor used for line validation, attribute-type lookups and the background
		/// run.
		/// </summary>
		SceneryProcessor scenProc;
		/// <summary>
		/// Maps each step name to its help text; filled by reflection in FillHelpDict and used for
		/// tooltips on a line's first word.
		/// </summary>
		Dictionary<string, string> helpDict;
		/// <summary>
		/// Keys in this and the next two dictionaries are lowercased GUID strings and values are
		/// friendly names, so lookups must lowercase the text taken from the script.
		/// </summary>
		Dictionary<string, string> agnTerrainClassDict;
		Dictionary<string, string> agnRoofDict;
		Dictionary<string, string> agnExtrusionDict;
		/// <summary>
		/// Keys are GUIDs wrapped in braces after conversion, unlike the other GUID dictionaries.
		/// </summary>
		Dictionary<string, string> agnObjectDict;
		/// <summary>
		/// Maps a projection value from the embedded list to the text on the line before it, plus
		/// the NOREPROJ entry that maps to itself.
		/// </summary>
		Dictionary<string, string> projDict;
        /// <summary>
        /// Set only by the "/run" command-line switch; makes a run that finishes without an
        /// exception close the window.
        /// </summary>
        bool closeAfterFinish = false;
        #endregion

        #region MainWindow
        public MainWindow(string[] args)
        {
            InitializeComponent();
            // Path check comes first so that FillDicts, which creates its own settings objects,
            // reads SDKPath and FSXPath after the options dialog has had a chance to change them.
            CheckPaths();
            FillDicts();
            scenProc = new SceneryProcessor();
            // Must follow FillDicts, because the completion providers are given the dictionaries
            // it creates; before that the fields are null.
            PrepareCompletionData();

            // Paired with UnRegisterComponent in MainWindow_FormClosing.
            EventDistributor.Instance.RegisterComponent(this);
            // With no file loaded yet this leaves the editor read-only and Run and Save disabled,
            // so the user must open or create a script first.
            SetRunning(false);

            // The first argument is a script file to open; "/run" must be the second argument,
            // spelled exactly so, to run it at once and close the window when the run finishes
            // without an exception.
            if (args.Length > 0)
            {
                spcFilename = args[0];
                LoadConfiguration();

                if ((args.Length > 1) && (args[1] == "/run"))
                {
                    closeAfterFinish = true;
                    // Unlike cmdRun_Click this does not save first; the file is run as it is on
                    // disk.
                    RunConfiguration();
                }
            }
        }

        /// <summary>
        /// Called during a run; BackgroundWorker passes the values to bwRun_ProgressChanged on the
        /// UI thread. progress is a fraction: 0.456 becomes 45.6 and rounds to 46, while 0.125
        /// gives 12.5, which Convert.ToInt32 rounds to the even 12. The result goes into
        /// pgbProgress.Value, whose default range is 0 to 100, so progress should stay between 0
        /// and 1. ReportProgress works only because the designer sets WorkerReportsProgress to
        /// true.
        /// </summary>
        public void OnProgressMessage(double progress, string action)
        {
            bwRun.ReportProgress(Convert.ToInt32(progress * 100), action);
        }
        #endregion

        #region FillDicts
        /// <summary>
        /// The XML-based dictionaries stay empty when their source file does not exist, so tooltips
        /// and completion for that kind simply find nothing.
        /// </summary>
        private void FillDicts()
        {
            FillHelpDict();
            FillAGNTerrainClassDict();
            FillAGNRoofDict();
            FillAGNExtrusionDict();
            FillAGNObjectDict();
            FillProjectionDict();
        }

        /// <summary>
        /// Reads the embedded list as pairs of neighbouring lines: the key is the first line
        /// without its first two characters, and the value is the second line from two characters
        /// after its first '&gt;' to the end. For example "# Alpha" followed by "&lt;9&gt; beta"
        /// gives projDict["beta"] = "Alpha". A pair is used only when the second line is not empty
        /// and does not start with '#', and the first line is longer than one character.
        /// </summary>
        private void FillProjectionDict()
        {
            projDict = new Dictionary<string, string>();
            projDict.Add("NOREPROJ", "NOREPROJ");

            String[] lines = Regex.Split(Properties.Resources.epsg, "\n");
            // Stops one short of the end because each step also reads the following line.
            for (int i = 0; i < (lines.Length - 1); i++)
            {
                string line1 = lines[i];
                string line2 = lines[i + 1];

                if (!line2.StartsWith("#") && (line2.Length > 0) && (line1.Length > 1))
                {
                    string key = line1.Substring(2);
                    int pos = line2.IndexOf(">");
                    string value = line2.Substring(pos + 2);
                    // When a value repeats, the first key found for it is kept.
                    if (!projDict.ContainsKey(value))
                    {
                        projDict.Add(value, key);
                    }
                }
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Warns and opens the options dialog once when either folder is missing; the paths are not
        /// checked again after the dialog closes.
        /// </summary>
        private void CheckPaths()
        {
            scenProcSettings settings = new scenProcSettings();
            if (!Directory.Exists(settings.SDKPath) || !Directory.Exists(settings.FSXPath))
            {
                System.Windows.Forms.MessageBox.Show("Please set the paths to FSX and the FSX SDK", "Path invalid", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                using (OptionsForm optionsForm = new OptionsForm())
                {
                    optionsForm.ShowDialog();
                }
            }
        }

        #region PrepareCompletionData
        /// <summary>
        /// Each provider is created once in PrepareCompletionData and returned again on every
        /// completion request.
        /// </summary>
        CodeCompletionFilter filterCompletetion;
        CodeCompletionSteps stepsCompletion;
        CodeCompletionVegetation vegetationCompletion;
        CodeCompletionRoof roofCompletion;
        CodeCompletionExtrusion extrusionCompletion;
        CodeCompletionLibObject libObjectCompletion;
        CodeCompletionProjection projCompletion;
        CodeCompletionFSVersion versionCompletion;

        private void PrepareCompletionData()
        {
            filterCompletetion = new CodeCompletionFilter();
            stepsCompletion = new CodeCompletionSteps();
            vegetationCompletion = new CodeCompletionVegetation(agnTerrainClassDict);
            roofCompletion = new CodeCompletionRoof(agnRoofDict);
            extrusionCompletion = new CodeCompletionExtrusion(agnExtrusionDict);
            libObjectCompletion = new CodeCompletionLibObject(agnObjectDict);
            projCompletion = new CodeCompletionProjection(projDict);
            versionCompletion = new CodeCompletionFSVersion();
        }
        
        #endregion

        #region Create Data-Dicts
        /// <summary>
        /// Reads REGION/CLASS entries from the simulator's Autogen default.xml; each CLASS needs
        /// NAME and GUID children, because SelectSingleNode returns null for a missing one and
        /// reading InnerText from it throws.
        /// </summary>
        private void FillAGNObjectDict()
        {
            agnObjectDict = new Dictionary<string, string>();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlElement root;

            scenProcSettings settings = new scenProcSettings();
            string path = Path.Combine(settings.FSXPath, "Autogen", "default.xml");

            if (File.Exists(path))
            {
                doc.Load(path);
                root = doc.DocumentElement;

                foreach (XmlNode regionNode in root.SelectNodes("REGION"))
                {
                    foreach (XmlNode classNode in regionNode.SelectNodes("CLASS"))
                    {
                        string name = classNode.SelectSingleNode("NAME").InnerText;
                        string guid = classNode.SelectSingleNode("GUID").InnerText.ToLower();
                        // The GUID is lowercased, converted by GUIDConverter.FS2004toFSX and
                        // wrapped in braces to form the key.
                        string guidfsx = "{" + GUIDConverter.FS2004toFSX(guid) + "}";
                        // A GUID listed in several regions keeps the name from its first
                        // occurrence.
                        if (!agnObjectDict.ContainsKey(guidfsx))
                        {

                            agnObjectDict.Add(guidfsx, name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects roof entries and roof groups from the SDK's RoofDescriptions.xml into one
        /// dictionary, keyed by the lowercased id attribute.
        /// </summary>
        private void FillAGNRoofDict()
        {
            agnRoofDict = new Dictionary<string, string>();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlElement root;

            scenProcSettings settings = new scenProcSettings();
            string path = Path.Combine(settings.SDKPath, "Environment kit", "Autogen SDK", "Autogen source xml", "RoofDescriptions.xml");

            if (File.Exists(path))
            {
                doc.Load(path);
                root = doc.DocumentElement;
                
                XmlNode rootEntry  = root.SelectSingleNode("Autogen.BuildingRoofs");
                foreach (XmlNode roofEntry in rootEntry.SelectNodes("RoofEntry"))
                {
                    string name = roofEntry.SelectSingleNode("FriendlyName").InnerText;
                    string guid = roofEntry.Attributes.GetNamedItem("id").Value.ToLower();
                    // Dictionary.Add throws on a repeated key, so an id that appears twice, even
                    // once as an entry and once as a group, stops startup with an exception.
                    agnRoofDict.Add(guid, name);
                }

                XmlNode rootGroup = root.SelectSingleNode("Autogen.BuildingRoofGroups");
                foreach (XmlNode roofGroup in rootGroup.SelectNodes("Grouping"))
                {
                    string name = roofGroup.SelectSingleNode("FriendlyName").InnerText;
                    string guid = roofGroup.Attributes.GetNamedItem("id").Value.ToLower();
                    agnRoofDict.Add(guid, name);
                }
            }

        }

        /// <summary>
        /// Same pattern as FillAGNRoofDict for Extrusions.xml: building profiles and
        /// regionalization groups share one dictionary keyed by lowercased id.
        /// </summary>
        private void FillAGNExtrusionDict()
        {
            agnExtrusionDict = new Dictionary<string, string>();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlElement root;

            scenProcSettings settings = new scenProcSettings();
            string path = Path.Combine(settings.SDKPath, "Environment kit", "Autogen SDK", "Autogen source xml", "Extrusions.xml");

            if (File.Exists(path))
            {
                doc.Load(path);
                root = doc.DocumentElement;

                XmlNode rootEntry = root.SelectSingleNode("Extrusions.PolylineBuildings");
                foreach (XmlNode entry in rootEntry.SelectNodes("PolylineBuildingProfile"))
                {
                    string name = entry.SelectSingleNode("FriendlyName").InnerText;
                    string guid = entry.Attributes.GetNamedItem("id").Value.ToLower();
                    agnExtrusionDict.Add(guid, name);
                }

                XmlNode rootGroup = root.SelectSingleNode("Extrusions.PolylineBuildingGroups");
                foreach (XmlNode group in rootGroup.SelectNodes("Regionalization"))
                {
                    string name = group.SelectSingleNode("FriendlyName").InnerText;
                    string guid = group.Attributes.GetNamedItem("id").Value.ToLower();
                    agnExtrusionDict.Add(guid, name);
                }
            }
        }

        /// <summary>
        /// Unlike roofs and extrusions, the key comes from the TargetGuid child element rather than
        /// an id attribute.
        /// </summary>
        private void FillAGNTerrainClassDict()
        {
            agnTerrainClassDict = new Dictionary<string, string>();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlElement root;

            scenProcSettings settings = new scenProcSettings();
            string path = Path.Combine(settings.SDKPath, "Environment kit", "Autogen SDK", "Autogen source xml", "TerrainAutogenClassDescriptions.xml");

            if (File.Exists(path))
            {
                doc.Load(path);
                root = doc.DocumentElement;

                XmlNode rootEntry = root.SelectSingleNode("Autogen.DefaultTerrainCoverage");
                foreach (XmlNode entry in rootEntry.SelectNodes("CoverageEntry"))
                {
                    string name = entry.SelectSingleNode("FriendlyName").InnerText;
                    string guid = entry.SelectSingleNode("TargetGuid").InnerText.ToLower();
                    agnTerrainClassDict.Add(guid, name);
                }
            }
        }

        /// <summary>
        /// Every type in this assembly that can be assigned to ProcStep, apart from ProcStep
        /// itself, is built to ask for its name and help text. Types with no public constructor are
        /// skipped. Otherwise the first public constructor is invoked with no arguments, so it must
        /// take none. Two steps returning the same Name make Add throw.
        /// </summary>
        private void FillHelpDict()
        {
            helpDict = new Dictionary<string, string>();
            Assembly assembly = Assembly.GetExecutingAssembly();

            Type procStepType = typeof(ProcStep);

            foreach (Type type in assembly.GetTypes())
            {
                if (procStepType.IsAssignableFrom(type))
                {
                    if (type != procStepType)
                    {
                        ConstructorInfo[] constructors = type.GetConstructors();
                        if (constructors.Length > 0)
                        {
                            object[] parameters = new object[0];
                            ProcStep step = (ProcStep)constructors[0].Invoke(parameters);
                            helpDict.Add(step.Name(), step.HelpText());
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Toolbar
        /// <summary>
        /// On OK the chosen file becomes spcFilename and is loaded at once; unsaved edits in the
        /// editor are replaced.
        /// </summary>
        private void cmdOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Select SPC file";
                ofd.Filter = "scenProc configuration (*.spc)|*.spc|All files (*.*)|*.*";
                ofd.FilterIndex = 0;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    spcFilename = ofd.FileName;
                    LoadConfiguration();
                }
            }
        }

        /// <summary>
        /// Passes the script path to SceneryProcessor.SetWorkingFolder, loads the text and shows
        /// the path in the title. SetRunning(false) then unlocks editing, Run and Save, because
        /// spcFilename is now set.
        /// </summary>
        private void LoadConfiguration()
        {
            SceneryProcessor.SetWorkingFolder(spcFilename);
            txtConfiguration.LoadFile(spcFilename);
            this.Text = "scenProc - " + spcFilename;

            SetRunning(false);
        }

        /// <summary>
        /// Writes the editor text to spcFilename; the Save buttons are disabled while it is null,
        /// and the other callers set it just before.
        /// </summary>
        private void SaveConfiguration()
        {
            txtConfiguration.SaveFile(spcFilename);
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            SaveConfiguration();
        }

        /// <summary>
        /// Saves first because the worker hands ProcessFile the file name, not the editor text, so
        /// unsaved edits would not be run.
        /// </summary>
        private void cmdRun_Click(object sender, EventArgs e)
        {
            SaveConfiguration();
            RunConfiguration();
        }

        /// <summary>
        /// The log is cleared so it shows only this run's messages. SetRunning(true) disables Run
        /// before the worker starts, which keeps a second RunWorkerAsync from reaching a busy
        /// worker, as that would throw.
        /// </summary>
        private void RunConfiguration()
        {
            eventLog1.ClearEventLog();
            statusStrip.Visible = true;
            SetRunning(true);
            bwRun.RunWorkerAsync();
        }

        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }
        #endregion

        #region Background Thread
        /// <summary>
        /// Runs on the UI thread, so it may update the status label and progress bar; UserState
        /// carries the action text from OnProgressMessage.
        /// </summary>
        private void bwRun_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            txtStatus.Text = (string)e.UserState;
            pgbProgress.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on a worker thread and must not touch controls; an exception thrown here ends up in
        /// e.Error of bwRun_RunWorkerCompleted.
        /// </summary>
        private void bwRun_DoWork(object sender, DoWorkEventArgs e)
        {
            scenProc.ProcessFile(spcFilename);
        }

        /// <summary>
        /// An exception that ended the run is logged, and the window then stays open to show it.
        /// </summary>
        private void bwRun_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Hides the progress display shown by RunConfiguration and unlocks the UI before the
            // result is handled.
            statusStrip.Visible = false;
            SetRunning(false);
            if (e.Error != null)
            {
                eventLog1.OnEventLogMessage(e.Error.Message, "SceneryProcessor", DateTime.Now, EventLogLevel.Error);
            }
            else if (closeAfterFinish)
            {
                Close();
            }
        }
        #endregion

        #region txtConfiguration events
        /// <summary>
        /// Skips positions outside the text and requests another handler has already answered.
        /// Attribute types with a dictionary get the friendly name of the value under the mouse.
        /// GUID values are lowercased to match the keys, and projection names are matched exactly.
        /// Any other position shows the help text for the line's first word, so hovering anywhere
        /// else on a step line explains that step.
        /// </summary>
        private void txtConfiguration_ToolTipRequest(object sender, DigitalRune.Windows.TextEditor.ToolTipRequestEventArgs e)
        {
            if (!e.InDocument || e.ToolTipShown)
            {
                return;
            }

            DigitalRune.Windows.TextEditor.Document.TextLocation textLocation = e.LogicalPosition;
            DigitalRune.Windows.TextEditor.Document.IDocument document = txtConfiguration.Document;
            DigitalRune.Windows.TextEditor.Document.LineSegment lineSeg = document.GetLineSegment(textLocation.Y);

            if (lineSeg != null)
            {
                string line = document.GetText(lineSeg);
                DigitalRune.Windows.TextEditor.Highlighting.TextWord textWord = lineSeg.GetWord(0);

                // Both calls use the mouse column, so the type and the value come from the same
                // '|'-separated field.
                AttributeType currentAttributeType = GetCurrentAttributeType(textLocation.X, line);
                string currentValue = GetCurrentAttribute(textLocation.X, line);

                switch (currentAttributeType)
                {
                    case AttributeType.VegetationGUID:
                        if (agnTerrainClassDict.ContainsKey(currentValue.ToLower()))
                        {
                            e.ShowToolTip(agnTerrainClassDict[currentValue.ToLower()]);
                        }
                        break;
                    case AttributeType.RoofGUID:
                        if (agnRoofDict.ContainsKey(currentValue.ToLower()))
                        {
                            e.ShowToolTip(agnRoofDict[currentValue.ToLower()]);
                        }
                        break;
                    case AttributeType.PolyBuildingGUID:
                        if (agnExtrusionDict.ContainsKey(currentValue.ToLower()))
                        {
                            e.ShowToolTip(agnExtrusionDict[currentValue.ToLower()]);
                        }
                        break;
                    case AttributeType.LibraryObjectGUID:
                        if (agnObjectDict.ContainsKey(currentValue.ToLower()))
                        {
                            e.ShowToolTip(agnObjectDict[currentValue.ToLower()]);
                        }
                        break;
                    case AttributeType.Projection:
                        if (projDict.ContainsKey(currentValue))
                        {
                            e.ShowToolTip(projDict[currentValue]);
                        }
                        break;
                    default:
                        if (textWord != null)
                        {
                            if (!string.IsNullOrEmpty(textWord.Word))
                            {
                                if (helpDict.ContainsKey(textWord.Word))
                                {
                                    e.ShowToolTip(helpDict[textWord.Word]);
                                }
                            }
                        }
                        break;

                }
            }
        }
        #endregion

        #region GetCurrentAttribute
        /// <summary>
        /// Finds the '|'-separated field containing column col by adding each field's length plus
        /// one for its separator. For "A|bc|d" the running totals are 2, 5 and 7, so col 3 returns
        /// "bc", and col 1, on the first '|', returns "A": a separator belongs to the field before
        /// it. A caret just past the end still returns the last field, and null comes back only for
        /// a column beyond that.
        /// </summary>
        private string GetCurrentAttribute(int col, string line)
        {
            String[] Entries = line.Split(new char[] { '|' });

            int currentLength = 0;
            for (int i = 0; i < Entries.Length; i++)
            {
                currentLength += Entries[i].Length;
                currentLength += 1;
                if (col < currentLength)
                {
                    return Entries[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns None for a line without '|'. Otherwise the key is the text before the first '|',
        /// and the attribute index counts the '|' characters before col, starting from -1. In
        /// "Step|x|y" column 5 ('x') gives index 0, column 7 ('y') gives 1, and any column up to 4
        /// gives -1. SceneryProcessor.GetAttributeType turns the key and index into a type.
        /// </summary>
        private AttributeType GetCurrentAttributeType(int col, string line)
        {
            int indexOf = line.IndexOf('|');
            if (indexOf == -1)
            {
                return AttributeType.None;
            }
            else
            {
                string key = line.Substring(0, indexOf);
                int currentAttribute = -1;

                for (int i = 0; i < col; i++)
                {
                    if (line[i] == '|')
                    {
                        currentAttribute++;
                    }
                }

                return scenProc.GetAttributeType(key, currentAttribute);
            }
        }
        #endregion

        #region Code completion
        /// <summary>
        /// Picks the completion list for the caret position, or null when the attribute type has
        /// none.
        /// </summary>
        private DigitalRune.Windows.TextEditor.Completion.ICompletionDataProvider GetCompletionProvider()
        {
            DigitalRune.Windows.TextEditor.Document.IDocument document = txtConfiguration.Document;
            DigitalRune.Windows.TextEditor.Caret caret = txtConfiguration.ActiveTextAreaControl.Caret;

            int line = caret.Line;
            int col = caret.Column;

            DigitalRune.Windows.TextEditor.Document.LineSegment lineSeg = document.GetLineSegment(line);
            string currentLine = document.GetText(lineSeg);

            int seperatorPos = currentLine.IndexOf('|');

            // On a line not starting with '#', a caret strictly before the first '|', or a line
            // with no '|', offers step names. A caret right at the '|' falls through to the
            // attribute lookup with index -1.
            if (!currentLine.StartsWith("#"))
            {
                if ((seperatorPos == -1) || (seperatorPos > col))
                {
                    return stepsCompletion;
                }
            }

            AttributeType currentAttribute = GetCurrentAttributeType(col, currentLine);
            switch (currentAttribute)
            {
                case AttributeType.Filter:
                    return filterCompletetion;
                case AttributeType.VegetationGUID:
                    return vegetationCompletion;
                case AttributeType.RoofGUID:
                    return roofCompletion;
                case AttributeType.PolyBuildingGUID:
                    return extrusionCompletion;
                case AttributeType.LibraryObjectGUID:
                    return libObjectCompletion;
                case AttributeType.Projection:
                    return projCompletion;
                case AttributeType.FSVersion:
                    return versionCompletion;
            }

            return null;
        }

        /// <summary>
        /// Does nothing while a completion window is already open or when no provider fits. A zero
        /// key opens the window with the last argument false, a letter opens it with true, and any
        /// other character opens nothing.
        /// </summary>
        private void txtConfiguration_CompletionRequest(object sender, DigitalRune.Windows.TextEditor.Completion.CompletionEventArgs e)
        {
            if (txtConfiguration.CompletionWindowVisible)
            {
                return;
            }

            DigitalRune.Windows.TextEditor.Completion.ICompletionDataProvider cdp = GetCompletionProvider();

            if (cdp != null)
            {
                if (e.Key == '\x0000')
                {
                    txtConfiguration.ShowCompletionWindow(cdp, e.Key, false);
                }
                else if (char.IsLetter(e.Key))
                {
                    txtConfiguration.ShowCompletionWindow(cdp, e.Key, true);
                }
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Each change only arms the 250 ms timer. Setting Enabled to true on a timer that is
        /// already running does not restart its countdown, so during continuous typing the document
        /// is validated about every 250 ms rather than only after typing stops.
        /// </summary>
        private void txtConfiguration_DocumentChanged(object sender, DigitalRune.Windows.TextEditor.Document.DocumentEventArgs e)
        {
            validateTimer.Enabled = true;
        }

        /// <summary>
        /// Also clears the event log, so messages from a finished run disappear on the next edit.
        /// Old markers are removed before each pass so fixed lines lose their underline.
        /// </summary>
        private void ValidateDocument()
        {
            eventLog1.ClearEventLog();
     
            DigitalRune.Windows.TextEditor.Document.IDocument document = txtConfiguration.Document;
            document.MarkerStrategy.Clear();

            for (int i = 0; i < document.TotalNumberOfLines; i++)
            {
                DigitalRune.Windows.TextEditor.Document.LineSegment lineSeg = document.LineSegmentCollection[i];
                string line = document.GetText(lineSeg);

                // Comment lines and empty lines are never checked; any other line that
                // SceneryProcessor.ValidateLine rejects gets a red wavy underline spanning the
                // whole line.
                if (!line.StartsWith("#") && (line.Length > 0) && (!scenProc.ValidateLine(line)))
                {
                    DigitalRune.Windows.TextEditor.Markers.Marker marker = new DigitalRune.Windows.TextEditor.Markers.Marker(lineSeg.Offset, lineSeg.Length, DigitalRune.Windows.TextEditor.Markers.MarkerType.WaveLine, System.Drawing.Color.Red);
                    document.MarkerStrategy.AddMarker(marker);
                }
            }

            // Redraws the editor so added and removed markers show at once.
            txtConfiguration.Refresh();
        }

        /// <summary>
        /// Disarms the timer first so each burst of changes leads to one validation, until
        /// DocumentChanged arms it again.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            validateTimer.Enabled = false;
            ValidateDocument();
        }
        #endregion

        private void cmdOptions_Click(object sender, EventArgs e)
        {
            using (OptionsForm optionsForm = new OptionsForm())
            {
                optionsForm.ShowDialog();
            }
        }

        #region Context menu
        /// <summary>
        /// The attribute type comes from the caret column, not from the mouse position; the menu
        /// only appears at the mouse. Types other than Filename and Folder show no menu.
        /// </summary>
        private void txtConfiguration_ContextMenuRequest(object sender, MouseEventArgs e)
        {
            DigitalRune.Windows.TextEditor.Document.IDocument document = txtConfiguration.Document;
            DigitalRune.Windows.TextEditor.Caret caret = txtConfiguration.ActiveTextAreaControl.Caret;

            int line = caret.Line;
            int col = caret.Column;

            DigitalRune.Windows.TextEditor.Document.LineSegment lineSeg = document.GetLineSegment(line);
            string currentLine = document.GetText(lineSeg);

            AttributeType currentAttribute = GetCurrentAttributeType(col, currentLine);
            switch (currentAttribute)
            {
                case AttributeType.Filename:
                    mnuSelectFile.Show(txtConfiguration, e.Location);
                    break;
                case AttributeType.Folder:
                    mnuSelectFolder.Show(txtConfiguration, e.Location);
                    break;
            }

        }

        /// <summary>
        /// Opens a file dialog prefilled with the field under the caret and, on OK, rewrites the
        /// whole line with that field replaced by the chosen path.
        /// </summary>
        private void selectFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DigitalRune.Windows.TextEditor.Document.IDocument document = txtConfiguration.Document;
            DigitalRune.Windows.TextEditor.Caret caret = txtConfiguration.ActiveTextAreaControl.Caret;

            int line = caret.Line;
            int col = caret.Column;
            
            DigitalRune.Windows.TextEditor.Document.LineSegment lineSeg = document.GetLineSegment(line);
            string currentLine = document.GetText(lineSeg);
            string currentAttribute = GetCurrentAttribute(col, currentLine);

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.FileName = currentAttribute;
                ofd.Filter = "Shapefile (*.shp)|*.shp|OpenStreetMap (*.osm)|*.osm|DXF (*.dxf)|*.dxf|DDS (*.dds)|*.dds|BMP (*.bmp)|*.bmp|All files (*.*)|*.*";
                ofd.FilterIndex = 0;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    string newValue = ofd.FileName;
                    // Only the attribute under the caret is replaced; it starts after the last '|'
                    // before the caret.
                    int start = currentLine.LastIndexOf('|', col - 1) + 1;
                    // For "Step|a.shp|x" with the caret at column 7, LastIndexOf('|', 6) is 4, so
                    // start is 5, and "a.shp" (length 5) is cut out, giving "Step|" + new path +
                    // "|x".
                    currentLine = currentLine.Substring(0, start) + newValue + currentLine.Substring(start + currentAttribute.Length);
                    
                    txtConfiguration.Document.Replace(lineSeg.Offset, lineSeg.Length, currentLine);
                }
            }
         
        }

        /// <summary>
        /// Same replacement as selectFileToolStripMenuItem_Click, using a folder browser that
        /// starts at the current field's text.
        /// </summary>
        private void selectFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DigitalRune.Windows.TextEditor.Document.IDocument document = txtConfiguration.Document;
            DigitalRune.Windows.TextEditor.Caret caret = txtConfiguration.ActiveTextAreaControl.Caret;

            int line = caret.Line;
            int col = caret.Column;

            DigitalRune.Windows.TextEditor.Document.LineSegment lineSeg = document.GetLineSegment(line);
            string currentLine = document.GetText(lineSeg);
            string currentAttribute = GetCurrentAttribute(col, currentLine);

            using (FolderBrowserDialog fb = new FolderBrowserDialog())
            {
                fb.SelectedPath = currentAttribute;

                if (fb.ShowDialog() == DialogResult.OK)
                {
                    string newValue = fb.SelectedPath;
                    // Only the attribute under the caret is replaced; it starts after the last '|'
                    // before the caret.
                    int start = currentLine.LastIndexOf('|', col - 1) + 1;
                    currentLine = currentLine.Substring(0, start) + newValue + currentLine.Substring(start + currentAttribute.Length);

                    txtConfiguration.Document.Replace(lineSeg.Offset, lineSeg.Length, currentLine);
                }
            }
        }
        #endregion
        /// <summary>
        /// While running, every toolbar button is disabled and the editor is read-only. When idle,
        /// Options, Open and New are always enabled. Run, Save, Save as and editing are enabled
        /// only if spcFilename is set.
        /// </summary>
        private void SetRunning(bool running)
        {
            if (running)
            {
                cmdRun.Enabled = false;
                cmdOpen.Enabled = false;
                cmdSave.Enabled = false;
                cmdSaveAs.Enabled = false;
                cmdOptions.Enabled = false;
                cmdNew.Enabled = false;
                txtConfiguration.Document.ReadOnly = true;
            }
            else
            {
                cmdOptions.Enabled = true;
                cmdOpen.Enabled = true;
                cmdNew.Enabled = true;

                if (spcFilename != null)
                {
                    cmdRun.Enabled = true;
                    cmdSave.Enabled = true;
                    cmdSaveAs.Enabled = true;
                    txtConfiguration.Document.ReadOnly = false;
                }
                else
                {
                    cmdRun.Enabled = false;
                    cmdSave.Enabled = false;
                    cmdSaveAs.Enabled = false;
                    txtConfiguration.Document.ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Saves the current text under the new name and then reloads it, so the working folder and
        /// window title follow the new path.
        /// </summary>
        private void cmdSaveAs_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog ofd = new SaveFileDialog())
            {
                ofd.Filter = "scenProc configuration (*.spc)|*.spc|All files (*.*)|*.*";
                ofd.FilterIndex = 0;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    spcFilename = ofd.FileName;
                    SaveConfiguration();
                    LoadConfiguration();
                }
            }
        }

        /// <summary>
        /// Clears the editor and writes the empty text to the chosen path, replacing any existing
        /// file there, then loads it so it becomes the current script.
        /// </summary>
        private void cmdNew_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog ofd = new SaveFileDialog())
            {
                ofd.Filter = "scenProc configuration (*.spc)|*.spc|All files (*.*)|*.*";
                ofd.FilterIndex = 0;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    spcFilename = ofd.FileName;
                    txtConfiguration.Document.TextContent = string.Empty;
                    SaveConfiguration();
                    LoadConfiguration();
                }
            }
        }

        /// <summary>
        /// Attached to the form's DragDrop event; only the first dropped path is loaded. Any
        /// exception, from data that is not a file list or from a file that cannot be loaded, is
        /// caught and ignored.
        /// </summary>
        private void txtConfiguration_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                Array dragFiles = (Array)e.Data.GetData(DataFormats.FileDrop);
                spcFilename = dragFiles.GetValue(0).ToString();
                LoadConfiguration();
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// Offers a copy effect only for file drops, so dropping text or other data is refused
        /// before DragDrop runs.
        /// </summary>
        private void txtConfiguration_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
	}
}
