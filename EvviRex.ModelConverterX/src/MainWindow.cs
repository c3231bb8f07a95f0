/*
 * Runs the converter's main window: it holds the imported objects in mdls and the index of the one
 * shown in mdlIndex, reads files on bwImporter, writes them on bwExporter, and reports every
 * change to the preview, the event log, the undo history and the open tool forms through the
 * shared event distributor. An import goes through UpdateFormBeforeImport, which empties the
 * listeners, then the reader on the worker, then bwImporter_RunWorkerCompleted, which sorts the
 * list by name, sends it and shows the first object. An export starts from the save dialog or from
 * another form's request and ends in UpdateFormAfterExport. Most toolbar and tool actions index
 * mdls[mdlIndex], so UpdateEnabled must switch them off while mdls is null or empty. The Options
 * tab pairs each list row with a settings object by position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectReader;
using EvviRex.ObjectRenderer;
using EvviRex.ObjectWriter;
using EvviRex.TextureObject;
using EvviRex.Utils;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Holds the loaded objects and does the imports and exports that the other forms ask for
    /// through the event distributor; the preview and the event log follow its messages.
    /// </summary>
    public class MainWindow : System.Windows.Forms.Form, TransmitObjectChanged, TransmitObjectListChanged, TransmitExportFinished,
        TransmitDisplayLOD, ReceiveImportObject, ReceiveExportObject, ReceiveProgressMessage, ReceiveObjectChanged
    {
        private enum eLogStatusImage { none, info, warning, error };

        /// <summary>
        /// Carries the whole sorted list after an import, or null once the window clears its
        /// objects. RaiseObjectListChangedEvent sends nothing when no one has subscribed.
        /// </summary>
        public event ObjectListChanged ObjectListChanged;
        /// <summary>
        /// Carries the level of a change, the object it concerns, this window as sender and a text.
        /// OnObjectChanged ignores messages whose sender is this window, so the window does not
        /// react to what it sent itself.
        /// </summary>
        public event ObjectChanged ObjectChanged;
        /// <summary>
        /// Raised only for exports that another form asked for through OnExportObject, after the
        /// worker is done and the form has been reset for the next job.
        /// </summary>
        public event ExportFinished ExportFinished;
        /// <summary>
        /// Carries the LOD number chosen in the LOD creator, passed on by ChangeLOD.
        /// </summary>
        public event DisplayLOD DisplayLODChanged;

        /// <summary>
        /// Index into mdls of the object shown. It is set to 0 after each import, and the next,
        /// previous and list handlers keep it within 0 to Count - 1.
        /// </summary>
        private int mdlIndex = 0;
        /// <summary>
        /// The imported objects, sorted by name. It is null before the first import, after a read
        /// that threw, and after another form clears the object.
        /// </summary>
        private List<ObjectModel> mdls;
        /// <summary>
        /// Builds the open dialog's filter string and the batch form's reader filter, and does the
        /// reading on the import worker.
        /// </summary>
        private AllObjectReader objReader;
        /// <summary>
        /// Builds the save dialog's filter and the batch form's writer names and extensions, and
        /// does the writing on the export worker. The writer is chosen by the one-based filter
        /// index of the save dialog.
        /// </summary>
        private AllObjectWriter objWriter;
        /// <summary>
        /// Answers the Undo and Redo items of the Tools drop-down, including their enabled state
        /// and texts. It is unregistered from the distributor when the window is disposed.
        /// </summary>
        private UndoRedo undoRedo;
        /// <summary>
        /// Non-null only while an export requested by another form runs. The completion handler
        /// raises ExportFinished only when it is set. It is cleared before that event is raised, so
        /// a new request made from a handler of that event is not wiped out.
        /// </summary>
        private ExporterParameters requestedExport;
        /// <summary>
        /// The settings objects behind the Options tab, in the same order as the rows of
        /// lstSettings.
        /// </summary>
        private List<object> settingsList;
        /// <summary>
        /// When true, the after-import and after-export steps leave the status text alone and skip
        /// the log auto-save; the progress bar is hidden either way.
        /// </summary>
        private Boolean batchMode;

        /// <summary>
        /// Full path of the file named on the command line, imported by the startup timer's first
        /// tick.
        /// </summary>
        private string startupObject;

        protected override void Dispose(bool disposing)
        {
            // disposing is false on a finalizer call. In that case neither the components nor the
            // distributor registrations are touched, and only the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // A closed window no longer answers the other forms, nor records, shows or logs
                // what they send.
                EventDistributor.Instance.UnRegisterComponent(this);
                EventDistributor.Instance.UnRegisterComponent(undoRedo);
                EventDistributor.Instance.UnRegisterComponent(mgrPreview);
                EventDistributor.Instance.UnRegisterComponent(eventLog);
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.ststiLogStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.ststiStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ststiProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.ststiObjectCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.tlstMain = new System.Windows.Forms.ToolStrip();
            this.tlstiImport = new System.Windows.Forms.ToolStripSplitButton();
            this.tlstiExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiBatchConvert = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiTools = new System.Windows.Forms.ToolStripSplitButton();
            this.sCASMMacroToXMLPlacementConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xMLPlacementToSHPConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xMLApronToSurfaceTypeConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textureConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.missingTextureFinderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipAllTrianglesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipTrianglesWithInverseNormalsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.animationEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.animationTweakerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.coordinateConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gUIDConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mDLTweakerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiAbout = new System.Windows.Forms.ToolStripButton();
            this.tlstiManual = new System.Windows.Forms.ToolStripButton();
            this.tlstiOptions = new System.Windows.Forms.ToolStripButton();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPreview = new System.Windows.Forms.TabPage();
            this.pnlCopyright = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.picCopyright = new System.Windows.Forms.PictureBox();
            this.mgrPreview = new EvviRex.ObjectRenderer.Renderer3DControl();
            this.tlstPreview = new System.Windows.Forms.ToolStrip();
            this.tlstiPreviousObject = new System.Windows.Forms.ToolStripButton();
            this.tlstiNextObject = new System.Windows.Forms.ToolStripButton();
            this.tlstiListObjects = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiObjectInformation = new System.Windows.Forms.ToolStripButton();
            this.tlstiHierarchy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiTextures = new System.Windows.Forms.ToolStripButton();
            this.tlstiMassTextureEditor = new System.Windows.Forms.ToolStripButton();
            this.tlstiMinimizeDrawcalls = new System.Windows.Forms.ToolStripButton();
            this.tlstiAttachedObjectEditor = new System.Windows.Forms.ToolStripButton();
            this.tlstiTransform = new System.Windows.Forms.ToolStripSplitButton();
            this.tlstiTransformMove = new System.Windows.Forms.ToolStripMenuItem();
            this.tlstiTransformRotate = new System.Windows.Forms.ToolStripMenuItem();
            this.tlstiTransformScale = new System.Windows.Forms.ToolStripMenuItem();
            this.tlstiLOD = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiSavePreviewImage = new System.Windows.Forms.ToolStripButton();
            this.tlstiReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tabLog = new System.Windows.Forms.TabPage();
            this.eventLog = new EvviRex.EventLog.EventLog();
            this.tabOptions = new System.Windows.Forms.TabPage();
            this.cmdRestore = new System.Windows.Forms.Button();
            this.lstSettings = new System.Windows.Forms.ListView();
            this.prpGrdOptions = new System.Windows.Forms.PropertyGrid();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.bwImporter = new System.ComponentModel.BackgroundWorker();
            this.bwExporter = new System.ComponentModel.BackgroundWorker();
            this.tmStartupLoad = new System.Windows.Forms.Timer(this.components);
            this.statusStrip.SuspendLayout();
            this.tlstMain.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPreview.SuspendLayout();
            this.pnlCopyright.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyright)).BeginInit();
            this.tlstPreview.SuspendLayout();
            this.tabLog.SuspendLayout();
            this.tabOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ststiLogStatus,
            this.ststiStatusLabel,
            this.ststiProgressBar,
            this.ststiObjectCount});
            this.statusStrip.Location = new System.Drawing.Point(0, 483);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Size = new System.Drawing.Size(662, 22);
            this.statusStrip.TabIndex = 8;
            this.statusStrip.Text = "Status strip";
            // 
            // ststiLogStatus
            // 
            this.ststiLogStatus.BackColor = System.Drawing.SystemColors.Control;
            this.ststiLogStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ststiLogStatus.Image = global::EvviRex.Properties.Resources.dialog_warning;
            this.ststiLogStatus.Name = "ststiLogStatus";
            this.ststiLogStatus.Size = new System.Drawing.Size(16, 17);
            this.ststiLogStatus.ToolTipText = "There are warnings in the event log";
            this.ststiLogStatus.Click += new System.EventHandler(this.ststiLogStatus_Click);
            // 
            // ststiStatusLabel
            // 
            this.ststiStatusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ststiStatusLabel.Name = "ststiStatusLabel";
            this.ststiStatusLabel.Size = new System.Drawing.Size(631, 17);
            this.ststiStatusLabel.Spring = true;
            this.ststiStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ststiProgressBar
            // 
            this.ststiProgressBar.Name = "ststiProgressBar";
            this.ststiProgressBar.Size = new System.Drawing.Size(150, 16);
            this.ststiProgressBar.Visible = false;
            // 
            // ststiObjectCount
            // 
            this.ststiObjectCount.Name = "ststiObjectCount";
            this.ststiObjectCount.Size = new System.Drawing.Size(0, 17);
            // 
            // tlstMain
            // 
            this.tlstMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlstMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiImport,
            this.tlstiExport,
            this.toolStripSeparator8,
            this.tlstiBatchConvert,
            this.toolStripSeparator9,
            this.tlstiTools,
            this.toolStripSeparator10,
            this.tlstiAbout,
            this.tlstiManual,
            this.tlstiOptions});
            this.tlstMain.Location = new System.Drawing.Point(0, 0);
            this.tlstMain.Name = "tlstMain";
            this.tlstMain.Size = new System.Drawing.Size(662, 25);
            this.tlstMain.TabIndex = 9;
            this.tlstMain.Text = "toolStrip1";
            // 
            // tlstiImport
            // 
            this.tlstiImport.Image = global::EvviRex.Properties.Resources.document_open;
            this.tlstiImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiImport.Name = "tlstiImport";
            this.tlstiImport.Size = new System.Drawing.Size(75, 22);
            this.tlstiImport.Text = "&Import";
            this.tlstiImport.ToolTipText = "Import objects";
            this.tlstiImport.ButtonClick += new System.EventHandler(this.tlstiImport_ButtonClick);
            this.tlstiImport.DropDownOpening += new System.EventHandler(this.tlstiImport_DropDownOpening);
            // 
            // tlstiExport
            // 
            this.tlstiExport.Enabled = false;
            this.tlstiExport.Image = global::EvviRex.Properties.Resources.document_save_as;
            this.tlstiExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiExport.Name = "tlstiExport";
            this.tlstiExport.Size = new System.Drawing.Size(60, 22);
            this.tlstiExport.Text = "&Export";
            this.tlstiExport.ToolTipText = "Export objects";
            this.tlstiExport.Click += new System.EventHandler(this.tlstiExport_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiBatchConvert
            // 
            this.tlstiBatchConvert.Image = global::EvviRex.Properties.Resources.view_refresh;
            this.tlstiBatchConvert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiBatchConvert.Name = "tlstiBatchConvert";
            this.tlstiBatchConvert.Size = new System.Drawing.Size(100, 22);
            this.tlstiBatchConvert.Text = "&Batch convert";
            this.tlstiBatchConvert.ToolTipText = "Batch convert objects";
            this.tlstiBatchConvert.Click += new System.EventHandler(this.tlstiBatchConvert_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiTools
            // 
            this.tlstiTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sCASMMacroToXMLPlacementConverterToolStripMenuItem,
            this.xMLPlacementToSHPConverterToolStripMenuItem,
            this.xMLApronToSurfaceTypeConverterToolStripMenuItem,
            this.textureConverterToolStripMenuItem,
            this.missingTextureFinderToolStripMenuItem,
            this.flipAllTrianglesToolStripMenuItem,
            this.flipTrianglesWithInverseNormalsToolStripMenuItem,
            this.animationEditorToolStripMenuItem,
            this.animationTweakerToolStripMenuItem,
            this.convertWizardToolStripMenuItem,
            this.coordinateConverterToolStripMenuItem,
            this.gUIDConverterToolStripMenuItem,
            this.mDLTweakerToolStripMenuItem,
            this.mergeObjectsToolStripMenuItem,
            this.changeHistoryToolStripMenuItem,
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem});
            this.tlstiTools.Image = global::EvviRex.Properties.Resources.applications_system;
            this.tlstiTools.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiTools.Name = "tlstiTools";
            this.tlstiTools.Size = new System.Drawing.Size(105, 22);
            this.tlstiTools.Text = "Special &tools";
            this.tlstiTools.ToolTipText = "Special tools";
            this.tlstiTools.ButtonClick += new System.EventHandler(this.tlstiTools_ButtonClick);
            this.tlstiTools.DropDownOpening += new System.EventHandler(this.tlstiTools_DropDownOpening);
            // 
            // sCASMMacroToXMLPlacementConverterToolStripMenuItem
            // 
            this.sCASMMacroToXMLPlacementConverterToolStripMenuItem.Name = "sCASMMacroToXMLPlacementConverterToolStripMenuItem";
            this.sCASMMacroToXMLPlacementConverterToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.sCASMMacroToXMLPlacementConverterToolStripMenuItem.Text = "&SCASM Macro to XML placement converter...";
            this.sCASMMacroToXMLPlacementConverterToolStripMenuItem.ToolTipText = "Convert a SCASM file containing Macro commands to a BGLComp XML placement file";
            this.sCASMMacroToXMLPlacementConverterToolStripMenuItem.Click += new System.EventHandler(this.SCASMMacroToXMLPlacementConverterToolStripMenuItem_Click);
            // 
            // xMLPlacementToSHPConverterToolStripMenuItem
            // 
            this.xMLPlacementToSHPConverterToolStripMenuItem.Name = "xMLPlacementToSHPConverterToolStripMenuItem";
            this.xMLPlacementToSHPConverterToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.xMLPlacementToSHPConverterToolStripMenuItem.Text = "&XML placement to SHP converter...";
            this.xMLPlacementToSHPConverterToolStripMenuItem.Click += new System.EventHandler(this.xMLPlacementToSHPConverterToolStripMenuItem_Click);
            // 
            // xMLApronToSurfaceTypeConverterToolStripMenuItem
            // 
            this.xMLApronToSurfaceTypeConverterToolStripMenuItem.Name = "xMLApronToSurfaceTypeConverterToolStripMenuItem";
            this.xMLApronToSurfaceTypeConverterToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.xMLApronToSurfaceTypeConverterToolStripMenuItem.Text = "XML &Apron to SurfaceType converter...";
            this.xMLApronToSurfaceTypeConverterToolStripMenuItem.Click += new System.EventHandler(this.xMLApronToSurfaceTypeConverterToolStripMenuItem_Click);
            // 
            // textureConverterToolStripMenuItem
            // 
            this.textureConverterToolStripMenuItem.Name = "textureConverterToolStripMenuItem";
            this.textureConverterToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.textureConverterToolStripMenuItem.Text = "&Texture converter...";
            this.textureConverterToolStripMenuItem.Click += new System.EventHandler(this.textureConverterToolStripMenuItem_Click);
            // 
            // missingTextureFinderToolStripMenuItem
            // 
            this.missingTextureFinderToolStripMenuItem.Name = "missingTextureFinderToolStripMenuItem";
            this.missingTextureFinderToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.missingTextureFinderToolStripMenuItem.Text = "&Missing texture finder...";
            this.missingTextureFinderToolStripMenuItem.Click += new System.EventHandler(this.missingTextureFinderToolStripMenuItem_Click);
            // 
            // flipAllTrianglesToolStripMenuItem
            // 
            this.flipAllTrianglesToolStripMenuItem.Name = "flipAllTrianglesToolStripMenuItem";
            this.flipAllTrianglesToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.flipAllTrianglesToolStripMenuItem.Text = "&Flip all triangles";
            this.flipAllTrianglesToolStripMenuItem.Click += new System.EventHandler(this.flipAllTrianglesToolStripMenuItem_Click);
            // 
            // flipTrianglesWithInverseNormalsToolStripMenuItem
            // 
            this.flipTrianglesWithInverseNormalsToolStripMenuItem.Name = "flipTrianglesWithInverseNormalsToolStripMenuItem";
            this.flipTrianglesWithInverseNormalsToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.flipTrianglesWithInverseNormalsToolStripMenuItem.Text = "Fl&ip triangles with inverse normals";
            this.flipTrianglesWithInverseNormalsToolStripMenuItem.Click += new System.EventHandler(this.flipTrianglesWithInverseNormalsToolStripMenuItem_Click);
            // 
            // animationEditorToolStripMenuItem
            // 
            this.animationEditorToolStripMenuItem.Name = "animationEditorToolStripMenuItem";
            this.animationEditorToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.animationEditorToolStripMenuItem.Text = "Animation &editor...";
            this.animationEditorToolStripMenuItem.Click += new System.EventHandler(this.animationEditorToolStripMenuItem_Click);
            // 
            // animationTweakerToolStripMenuItem
            // 
            this.animationTweakerToolStripMenuItem.Name = "animationTweakerToolStripMenuItem";
            this.animationTweakerToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.animationTweakerToolStripMenuItem.Text = "Animation t&weaker...";
            this.animationTweakerToolStripMenuItem.Click += new System.EventHandler(this.animationTweakerToolStripMenuItem_Click);
            // 
            // convertWizardToolStripMenuItem
            // 
            this.convertWizardToolStripMenuItem.Name = "convertWizardToolStripMenuItem";
            this.convertWizardToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.convertWizardToolStripMenuItem.Text = "&Convert wizard...";
            this.convertWizardToolStripMenuItem.Click += new System.EventHandler(this.convertWizardToolStripMenuItem_Click);
            // 
            // coordinateConverterToolStripMenuItem
            // 
            this.coordinateConverterToolStripMenuItem.Name = "coordinateConverterToolStripMenuItem";
            this.coordinateConverterToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.coordinateConverterToolStripMenuItem.Text = "C&oordinate converter...";
            this.coordinateConverterToolStripMenuItem.Click += new System.EventHandler(this.coordinateConverterToolStripMenuItem_Click);
            // 
            // gUIDConverterToolStripMenuItem
            // 
            this.gUIDConverterToolStripMenuItem.Name = "gUIDConverterToolStripMenuItem";
            this.gUIDConverterToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.gUIDConverterToolStripMenuItem.Text = "&GUID converter...";
            this.gUIDConverterToolStripMenuItem.Click += new System.EventHandler(this.gUIDConverterToolStripMenuItem_Click);
            // 
            // mDLTweakerToolStripMenuItem
            // 
            this.mDLTweakerToolStripMenuItem.Name = "mDLTweakerToolStripMenuItem";
            this.mDLTweakerToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.mDLTweakerToolStripMenuItem.Text = "M&DL tweaker...";
            this.mDLTweakerToolStripMenuItem.Click += new System.EventHandler(this.mDLTweakerToolStripMenuItem_Click);
            // 
            // mergeObjectsToolStripMenuItem
            // 
            this.mergeObjectsToolStripMenuItem.Name = "mergeObjectsToolStripMenuItem";
            this.mergeObjectsToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.mergeObjectsToolStripMenuItem.Text = "Merge o&bjects...";
            this.mergeObjectsToolStripMenuItem.Click += new System.EventHandler(this.mergeObjectsToolStripMenuItem_Click);
            // 
            // changeHistoryToolStripMenuItem
            // 
            this.changeHistoryToolStripMenuItem.Name = "changeHistoryToolStripMenuItem";
            this.changeHistoryToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.changeHistoryToolStripMenuItem.Text = "C&hange history...";
            this.changeHistoryToolStripMenuItem.Click += new System.EventHandler(this.changeHistoryToolStripMenuItem_Click);
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.undoToolStripMenuItem.Text = "&Undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.redoToolStripMenuItem.Text = "&Redo";
            this.redoToolStripMenuItem.Click += new System.EventHandler(this.redoToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiAbout
            // 
            this.tlstiAbout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlstiAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAbout.Image = global::EvviRex.Properties.Resources.help_browser;
            this.tlstiAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAbout.Name = "tlstiAbout";
            this.tlstiAbout.Size = new System.Drawing.Size(23, 22);
            this.tlstiAbout.Text = "About ModelConverterX";
            this.tlstiAbout.Click += new System.EventHandler(this.tlstiAbout_Click);
            // 
            // tlstiManual
            // 
            this.tlstiManual.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlstiManual.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiManual.Image = global::EvviRex.Properties.Resources.internet_news_reader;
            this.tlstiManual.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiManual.Name = "tlstiManual";
            this.tlstiManual.Size = new System.Drawing.Size(23, 22);
            this.tlstiManual.Text = "Show manual (internet)";
            this.tlstiManual.Click += new System.EventHandler(this.tlstiManual_Click);
            // 
            // tlstiOptions
            // 
            this.tlstiOptions.Image = global::EvviRex.Properties.Resources.preferences_system;
            this.tlstiOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiOptions.Name = "tlstiOptions";
            this.tlstiOptions.Size = new System.Drawing.Size(69, 22);
            this.tlstiOptions.Text = "&Options";
            this.tlstiOptions.Click += new System.EventHandler(this.tlstiOptions_Click);
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl.Controls.Add(this.tabPreview);
            this.tabControl.Controls.Add(this.tabLog);
            this.tabControl.Controls.Add(this.tabOptions);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 25);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(662, 458);
            this.tabControl.TabIndex = 10;
            // 
            // tabPreview
            // 
            this.tabPreview.Controls.Add(this.pnlCopyright);
            this.tabPreview.Controls.Add(this.mgrPreview);
            this.tabPreview.Controls.Add(this.tlstPreview);
            this.tabPreview.Location = new System.Drawing.Point(4, 4);
            this.tabPreview.Name = "tabPreview";
            this.tabPreview.Padding = new System.Windows.Forms.Padding(3);
            this.tabPreview.Size = new System.Drawing.Size(654, 432);
            this.tabPreview.TabIndex = 0;
            this.tabPreview.Text = "3D preview";
            this.tabPreview.UseVisualStyleBackColor = true;
            // 
            // pnlCopyright
            // 
            this.pnlCopyright.BackColor = System.Drawing.Color.Yellow;
            this.pnlCopyright.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCopyright.Controls.Add(this.label5);
            this.pnlCopyright.Controls.Add(this.label4);
            this.pnlCopyright.Controls.Add(this.label3);
            this.pnlCopyright.Controls.Add(this.label2);
            this.pnlCopyright.Controls.Add(this.label1);
            this.pnlCopyright.Controls.Add(this.picCopyright);
            this.pnlCopyright.Location = new System.Drawing.Point(28, 78);
            this.pnlCopyright.Name = "pnlCopyright";
            this.pnlCopyright.Size = new System.Drawing.Size(370, 150);
            this.pnlCopyright.TabIndex = 9;
            this.pnlCopyright.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(195, 107);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "to convert this object?";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(160, 90);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(194, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Do you have permission from the author";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(244, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(16, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "or";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(171, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(163, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Are you the author of this object?";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(160, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(183, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "While you are exporting...";
            // 
            // picCopyright
            // 
            this.picCopyright.Image = EvviRex.Properties.Resources._357px_Questionmark_copyright_es_svg;
            this.picCopyright.Location = new System.Drawing.Point(18, 28);
            this.picCopyright.Name = "picCopyright";
            this.picCopyright.Size = new System.Drawing.Size(126, 92);
            this.picCopyright.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCopyright.TabIndex = 0;
            this.picCopyright.TabStop = false;
            // 
            // mgrPreview
            // 
            this.mgrPreview.AllowDrop = true;
            this.mgrPreview.BackColor = System.Drawing.Color.White;
            this.mgrPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mgrPreview.Location = new System.Drawing.Point(3, 28);
            this.mgrPreview.Name = "mgrPreview";
            this.mgrPreview.Size = new System.Drawing.Size(648, 401);
            this.mgrPreview.TabIndex = 7;
            this.mgrPreview.TabStop = false;
            this.mgrPreview.DragDrop += new System.Windows.Forms.DragEventHandler(this.mgrPreview_DragDrop);
            this.mgrPreview.DragEnter += new System.Windows.Forms.DragEventHandler(this.mgrPreview_DragEnter);
            // 
            // tlstPreview
            // 
            this.tlstPreview.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlstPreview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiPreviousObject,
            this.tlstiNextObject,
            this.tlstiListObjects,
            this.toolStripSeparator6,
            this.tlstiObjectInformation,
            this.tlstiHierarchy,
            this.toolStripSeparator5,
            this.tlstiTextures,
            this.tlstiMassTextureEditor,
            this.tlstiMinimizeDrawcalls,
            this.tlstiAttachedObjectEditor,
            this.tlstiTransform,
            this.tlstiLOD,
            this.toolStripSeparator3,
            this.tlstiSavePreviewImage,
            this.tlstiReport,
            this.toolStripSeparator11});
            this.tlstPreview.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tlstPreview.Location = new System.Drawing.Point(3, 3);
            this.tlstPreview.Name = "tlstPreview";
            this.tlstPreview.Size = new System.Drawing.Size(648, 25);
            this.tlstPreview.TabIndex = 8;
            this.tlstPreview.Text = "tlstPreview";
            // 
            // tlstiPreviousObject
            // 
            this.tlstiPreviousObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiPreviousObject.Image = global::EvviRex.Properties.Resources.go_previous;
            this.tlstiPreviousObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiPreviousObject.Name = "tlstiPreviousObject";
            this.tlstiPreviousObject.Size = new System.Drawing.Size(23, 22);
            this.tlstiPreviousObject.Text = "Previous object";
            this.tlstiPreviousObject.Click += new System.EventHandler(this.tlstiPreviousObject_Click);
            // 
            // tlstiNextObject
            // 
            this.tlstiNextObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiNextObject.Image = global::EvviRex.Properties.Resources.go_next;
            this.tlstiNextObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiNextObject.Name = "tlstiNextObject";
            this.tlstiNextObject.Size = new System.Drawing.Size(23, 22);
            this.tlstiNextObject.Text = "Next object";
            this.tlstiNextObject.Click += new System.EventHandler(this.tlstiNextObject_Click);
            // 
            // tlstiListObjects
            // 
            this.tlstiListObjects.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiListObjects.Image = global::EvviRex.Properties.Resources.text_x_generic;
            this.tlstiListObjects.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiListObjects.Name = "tlstiListObjects";
            this.tlstiListObjects.Size = new System.Drawing.Size(23, 22);
            this.tlstiListObjects.Text = "List objects";
            this.tlstiListObjects.Click += new System.EventHandler(this.tlstiListObjects_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiObjectInformation
            // 
            this.tlstiObjectInformation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiObjectInformation.Image = global::EvviRex.Properties.Resources.edit_find;
            this.tlstiObjectInformation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiObjectInformation.Name = "tlstiObjectInformation";
            this.tlstiObjectInformation.Size = new System.Drawing.Size(23, 22);
            this.tlstiObjectInformation.Text = "Object information";
            this.tlstiObjectInformation.Click += new System.EventHandler(this.tlstiObjectInformation_Click);
            // 
            // tlstiHierarchy
            // 
            this.tlstiHierarchy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiHierarchy.Enabled = false;
            this.tlstiHierarchy.Image = global::EvviRex.Properties.Resources.Hierarchy;
            this.tlstiHierarchy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiHierarchy.Name = "tlstiHierarchy";
            this.tlstiHierarchy.Size = new System.Drawing.Size(23, 22);
            this.tlstiHierarchy.Text = "Object hierarchy";
            this.tlstiHierarchy.Click += new System.EventHandler(this.tlstiHierarchy_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiTextures
            // 
            this.tlstiTextures.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiTextures.Image = global::EvviRex.Properties.Resources.x_office_drawing;
            this.tlstiTextures.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiTextures.Name = "tlstiTextures";
            this.tlstiTextures.Size = new System.Drawing.Size(23, 22);
            this.tlstiTextures.Text = "Textures";
            this.tlstiTextures.ToolTipText = "Material editor";
            this.tlstiTextures.Click += new System.EventHandler(this.tlstiTextures_Click);
            // 
            // tlstiMassTextureEditor
            // 
            this.tlstiMassTextureEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiMassTextureEditor.Image = global::EvviRex.Properties.Resources.x_office_drawing_template;
            this.tlstiMassTextureEditor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiMassTextureEditor.Name = "tlstiMassTextureEditor";
            this.tlstiMassTextureEditor.Size = new System.Drawing.Size(23, 22);
            this.tlstiMassTextureEditor.Text = "Mass texture editor";
            this.tlstiMassTextureEditor.Click += new System.EventHandler(this.tlstiMassTextureEditor_Click);
            // 
            // tlstiMinimizeDrawcalls
            // 
            this.tlstiMinimizeDrawcalls.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiMinimizeDrawcalls.Image = global::EvviRex.Properties.Resources.images;
            this.tlstiMinimizeDrawcalls.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiMinimizeDrawcalls.Name = "tlstiMinimizeDrawcalls";
            this.tlstiMinimizeDrawcalls.Size = new System.Drawing.Size(23, 22);
            this.tlstiMinimizeDrawcalls.Text = "Minimize drawcalls...";
            this.tlstiMinimizeDrawcalls.Click += new System.EventHandler(this.tlstiMinimizeDrawcalls_Click);
            // 
            // tlstiAttachedObjectEditor
            // 
            this.tlstiAttachedObjectEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAttachedObjectEditor.Image = global::EvviRex.Properties.Resources.document_properties;
            this.tlstiAttachedObjectEditor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAttachedObjectEditor.Name = "tlstiAttachedObjectEditor";
            this.tlstiAttachedObjectEditor.Size = new System.Drawing.Size(23, 22);
            this.tlstiAttachedObjectEditor.Text = "Attached object editor";
            this.tlstiAttachedObjectEditor.Click += new System.EventHandler(this.tlstiAttachedObjectEditor_Click);
            // 
            // tlstiTransform
            // 
            this.tlstiTransform.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiTransform.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiTransformMove,
            this.tlstiTransformRotate,
            this.tlstiTransformScale});
            this.tlstiTransform.Image = global::EvviRex.Properties.Resources.transform_scale;
            this.tlstiTransform.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiTransform.Name = "tlstiTransform";
            this.tlstiTransform.Size = new System.Drawing.Size(32, 22);
            this.tlstiTransform.Text = "Transform object";
            this.tlstiTransform.ButtonClick += new System.EventHandler(this.tlstiTransform_ButtonClick);
            // 
            // tlstiTransformMove
            // 
            this.tlstiTransformMove.Image = global::EvviRex.Properties.Resources.transform_move;
            this.tlstiTransformMove.Name = "tlstiTransformMove";
            this.tlstiTransformMove.Size = new System.Drawing.Size(153, 22);
            this.tlstiTransformMove.Text = "Move object...";
            this.tlstiTransformMove.ToolTipText = "Move object";
            this.tlstiTransformMove.Click += new System.EventHandler(this.tlstiTransformMove_Click);
            // 
            // tlstiTransformRotate
            // 
            this.tlstiTransformRotate.Image = global::EvviRex.Properties.Resources.transform_rotate;
            this.tlstiTransformRotate.Name = "tlstiTransformRotate";
            this.tlstiTransformRotate.Size = new System.Drawing.Size(153, 22);
            this.tlstiTransformRotate.Text = "Rotate object...";
            this.tlstiTransformRotate.ToolTipText = "Rotate object";
            this.tlstiTransformRotate.Click += new System.EventHandler(this.tlstiTransformRotate_Click);
            // 
            // tlstiTransformScale
            // 
            this.tlstiTransformScale.Image = global::EvviRex.Properties.Resources.transform_scale;
            this.tlstiTransformScale.Name = "tlstiTransformScale";
            this.tlstiTransformScale.Size = new System.Drawing.Size(153, 22);
            this.tlstiTransformScale.Text = "Scale object...";
            this.tlstiTransformScale.ToolTipText = "Scale object";
            this.tlstiTransformScale.Click += new System.EventHandler(this.tlstiTransformScale_Click);
            // 
            // tlstiLOD
            // 
            this.tlstiLOD.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiLOD.Image = global::EvviRex.Properties.Resources.Simplify_Icon;
            this.tlstiLOD.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiLOD.Name = "tlstiLOD";
            this.tlstiLOD.Size = new System.Drawing.Size(23, 22);
            this.tlstiLOD.Text = "Generate LODs...";
            this.tlstiLOD.Click += new System.EventHandler(this.tlstiLOD_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiSavePreviewImage
            // 
            this.tlstiSavePreviewImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiSavePreviewImage.Image = global::EvviRex.Properties.Resources.image_x_generic;
            this.tlstiSavePreviewImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiSavePreviewImage.Name = "tlstiSavePreviewImage";
            this.tlstiSavePreviewImage.Size = new System.Drawing.Size(23, 22);
            this.tlstiSavePreviewImage.Text = "Save pre&view image";
            this.tlstiSavePreviewImage.Click += new System.EventHandler(this.tlstiSavePreviewImage_Click);
            // 
            // tlstiReport
            // 
            this.tlstiReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiReport.Image = global::EvviRex.Properties.Resources.internet_news_reader;
            this.tlstiReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiReport.Name = "tlstiReport";
            this.tlstiReport.Size = new System.Drawing.Size(23, 22);
            this.tlstiReport.Text = "Object report";
            this.tlstiReport.Click += new System.EventHandler(this.tlstiReport_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // tabLog
            // 
            this.tabLog.Controls.Add(this.eventLog);
            this.tabLog.Location = new System.Drawing.Point(4, 4);
            this.tabLog.Name = "tabLog";
            this.tabLog.Padding = new System.Windows.Forms.Padding(3);
            this.tabLog.Size = new System.Drawing.Size(654, 432);
            this.tabLog.TabIndex = 1;
            this.tabLog.Text = "Event log";
            this.tabLog.UseVisualStyleBackColor = true;
            // 
            // eventLog
            // 
            this.eventLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventLog.Location = new System.Drawing.Point(3, 3);
            this.eventLog.Name = "eventLog";
            this.eventLog.Size = new System.Drawing.Size(648, 426);
            this.eventLog.TabIndex = 11;
            this.eventLog.HighestEventLevelChanged += new EvviRex.EventLog.EventLog.HighestEventLevel(this.UpdateLogStatusImage);
            // 
            // tabOptions
            // 
            this.tabOptions.Controls.Add(this.cmdRestore);
            this.tabOptions.Controls.Add(this.lstSettings);
            this.tabOptions.Controls.Add(this.prpGrdOptions);
            this.tabOptions.Location = new System.Drawing.Point(4, 4);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabOptions.Size = new System.Drawing.Size(654, 432);
            this.tabOptions.TabIndex = 2;
            this.tabOptions.Text = "Options";
            this.tabOptions.UseVisualStyleBackColor = true;
            // 
            // cmdRestore
            // 
            this.cmdRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRestore.Location = new System.Drawing.Point(8, 400);
            this.cmdRestore.Name = "cmdRestore";
            this.cmdRestore.Size = new System.Drawing.Size(168, 26);
            this.cmdRestore.TabIndex = 8;
            this.cmdRestore.Text = "Restore default settings";
            this.cmdRestore.UseVisualStyleBackColor = true;
            this.cmdRestore.Click += new System.EventHandler(this.cmdRestore_Click);
            // 
            // lstSettings
            // 
            this.lstSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstSettings.Location = new System.Drawing.Point(8, 6);
            this.lstSettings.Name = "lstSettings";
            this.lstSettings.Size = new System.Drawing.Size(168, 388);
            this.lstSettings.TabIndex = 7;
            this.lstSettings.UseCompatibleStateImageBehavior = false;
            this.lstSettings.View = System.Windows.Forms.View.List;
            this.lstSettings.SelectedIndexChanged += new System.EventHandler(this.lstSettings_SelectedIndexChanged);
            // 
            // prpGrdOptions
            // 
            this.prpGrdOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prpGrdOptions.Location = new System.Drawing.Point(182, 6);
            this.prpGrdOptions.Name = "prpGrdOptions";
            this.prpGrdOptions.Size = new System.Drawing.Size(439, 420);
            this.prpGrdOptions.TabIndex = 6;
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // bwImporter
            // 
            this.bwImporter.WorkerReportsProgress = true;
            this.bwImporter.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwImporter_DoWork);
            this.bwImporter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwImporter_RunWorkerCompleted);
            this.bwImporter.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwImporter_ProgressChanged);
            // 
            // bwExporter
            // 
            this.bwExporter.WorkerReportsProgress = true;
            this.bwExporter.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwExporter_DoWork);
            this.bwExporter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwExporter_RunWorkerCompleted);
            this.bwExporter.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwExporter_ProgressChanged);
            // 
            // tmStartupLoad
            // 
            this.tmStartupLoad.Interval = 1000;
            this.tmStartupLoad.Tick += new System.EventHandler(this.tmStartupLoad_Tick);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(662, 505);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tlstMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainWindow";
            this.Text = "ModelConverterX";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainWindow_KeyPress);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tlstMain.ResumeLayout(false);
            this.tlstMain.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPreview.ResumeLayout(false);
            this.tabPreview.PerformLayout();
            this.pnlCopyright.ResumeLayout(false);
            this.pnlCopyright.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyright)).EndInit();
            this.tlstPreview.ResumeLayout(false);
            this.tlstPreview.PerformLayout();
            this.tabLog.ResumeLayout(false);
            this.tabLog.PerformLayout();
            this.tabOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Designer container. InitializeComponent creates tmStartupLoad with it, so Dispose
        /// disposes the timer together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel ststiStatusLabel;
        /// <summary>
        /// Hidden between jobs. Each worker's ProgressChanged sets its value, 0 to 100.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar ststiProgressBar;
        /// <summary>
        /// Shows the highest level reached in the event log; a click opens the Event log tab.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel ststiLogStatus;
        private System.Windows.Forms.ToolStrip tlstMain;
        private System.Windows.Forms.ToolStripSplitButton tlstiImport;
        private System.Windows.Forms.ToolStripButton tlstiExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton tlstiBatchConvert;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSplitButton tlstiTools;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton tlstiAbout;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPreview;
        private System.Windows.Forms.TabPage tabLog;
        private System.Windows.Forms.TabPage tabOptions;
        /// <summary>
        /// The 3D preview. It draws the object named in the ObjectChanged messages, saves the
        /// images for SavePreview and accepts file drops that start an import.
        /// </summary>
        public EvviRex.ObjectRenderer.Renderer3DControl mgrPreview;
        /// <summary>
        /// Its HighestEventLevelChanged event drives the status icon through UpdateLogStatusImage.
        /// </summary>
        private EvviRex.EventLog.EventLog eventLog;
        private System.Windows.Forms.ToolStripMenuItem sCASMMacroToXMLPlacementConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStrip tlstPreview;
        private System.Windows.Forms.ToolStripButton tlstiNextObject;
        private System.Windows.Forms.ToolStripButton tlstiPreviousObject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tlstiObjectInformation;
        private System.Windows.Forms.ToolStripButton tlstiTextures;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSplitButton tlstiTransform;
        private System.Windows.Forms.ToolStripMenuItem tlstiTransformMove;
        private System.Windows.Forms.ToolStripMenuItem tlstiTransformRotate;
        private System.Windows.Forms.ToolStripMenuItem tlstiTransformScale;
        private System.Windows.Forms.ToolStripButton tlstiSavePreviewImage;
        private System.Windows.Forms.ListView lstSettings;
        private System.Windows.Forms.PropertyGrid prpGrdOptions;
        /// <summary>
        /// Reads the file named in its argument. ImportObject starts it only when it is idle, so
        /// one file is read at a time.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwImporter;
        private System.ComponentModel.BackgroundWorker bwExporter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton tlstiAttachedObjectEditor;
        private System.Windows.Forms.ToolStripButton tlstiManual;
        private System.Windows.Forms.ToolStripButton tlstiLOD;
        private System.Windows.Forms.ToolStripButton tlstiListObjects;
        /// <summary>
        /// One-based counter such as "2/5", empty while nothing is loaded.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel ststiObjectCount;
        private System.Windows.Forms.ToolStripMenuItem xMLPlacementToSHPConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xMLApronToSurfaceTypeConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tlstiOptions;
        private System.Windows.Forms.ToolStripButton tlstiHierarchy;
        private System.Windows.Forms.ToolStripButton tlstiReport;
        private System.Windows.Forms.ToolStripMenuItem missingTextureFinderToolStripMenuItem;
        private System.Windows.Forms.Button cmdRestore;
        /// <summary>
        /// Question panel over the preview, shown from the start of an export until it finishes.
        /// </summary>
        private System.Windows.Forms.Panel pnlCopyright;
        private System.Windows.Forms.PictureBox picCopyright;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem flipAllTrianglesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textureConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tlstiMassTextureEditor;
        /// <summary>
        /// Interval of 1000 ms; it is enabled only when a file is given on the command line.
        /// </summary>
        private System.Windows.Forms.Timer tmStartupLoad;
        private System.Windows.Forms.ToolStripButton tlstiMinimizeDrawcalls;
        private System.Windows.Forms.ToolStripMenuItem flipTrianglesWithInverseNormalsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem animationEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem animationTweakerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem convertWizardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem coordinateConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gUIDConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mDLTweakerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeObjectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeHistoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;

        private void RaiseObjectListChangedEvent()
        {
            // mdls may be null here after a read that threw, and that null goes out as "nothing
            // loaded".
            RaiseObjectListChangedEvent(mdls);
        }
        
        private void RaiseObjectListChangedEvent(List<ObjectModel> list)
        {
            // With no subscribers nothing is sent.
            if (ObjectListChanged != null)
                ObjectListChanged(list);
        }

        /// <summary>
        /// Tells every listener which object is shown now: a newly shown object is ModelLoaded,
        /// no object at all clears them (AllObjects).
        /// </summary>
        private void RaiseObjectChangedEvent()
        {
            // The null and count checks come first because mdls[mdlIndex] would throw on an empty
            // or missing list.
            if (mdls != null && mdls.Count > 0)
            {
                // The text names the object, for example "Show object Hangar" for an object called
                // Hangar.
                RaiseObjectChangedEvent(ObjectChangeLevel.ModelLoaded, mdls[mdlIndex], "Show object " + mdls[mdlIndex].Name);
            }
            else
            {
                RaiseObjectChangedEvent(ObjectChangeLevel.AllObjects, null, "Cleared objects");
            }
        }

        private void RaiseObjectChangedEvent(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
        {
            // this is passed as the sender, so the window's own OnObjectChanged can recognise the
            // message and skip it.
            if (ObjectChanged != null)
                ObjectChanged(level, obj, this, changeDescription);
        }

        private void RaiseExportFinishedEvent()
        {
            // With no subscribers nothing is sent; only bwExporter_RunWorkerCompleted calls this.
            if (ExportFinished != null)
                ExportFinished();
        }

        /// <summary>
        /// The order of steps matters. InitializeComponent must run first so the controls exist
        /// before the window registers: the preview and the event log register themselves as
        /// they are created, and receive what the window sends from then on.
        /// </summary>
        public MainWindow(string[] args)
        {
            this.InitializeComponent();

            // Writer and reader; their log and progress messages come through the distributor.
            objWriter = new AllObjectWriter();
            objReader = new AllObjectReader();
            // The window holds the undo history, the distributor only a weak reference to it.
            undoRedo = new UndoRedo();
            // From this point on, messages sent through the distributor to the window's receiving
            // interfaces reach it, and its own events can go out.
            EventDistributor.Instance.RegisterComponent(this);

            batchMode = false;

            // Options
            this.InitOptions();

            // With mdls still null this turns off the arrows and every object action. Import,
            // batch convert, the tools menu, about, manual and options stay enabled.
            this.UpdateEnabled();
            // Paints the empty preview once, before any object is loaded.
            this.mgrPreview.Refresh();

            // Only the first command-line argument is used as a file to load; any others are
            // ignored.
            if (args.Length > 0)
            {
                // The import is not started here. tmStartupLoad fires after its 1000 ms interval,
                // once the window and the OpenGL control are up, and then loads startupObject.
                this.tmStartupLoad.Enabled = true;
                // GetFullPath resolves a relative argument against the current directory. LastFile
                // and the recent-file list then receive an absolute path.
                this.startupObject = Path.GetFullPath(args[0]);
            }
        }

        #region Main menu
        /// <summary>
        /// Returns null when the user cancels. The chosen filter index is stored as LastWriterIndex
        /// so the next export offers the same writer.
        /// </summary>
        ExporterParameters SelectFileToExport()
        {
            // LastWriterIndex and LastFile are read from this object, and the chosen filter index
            // is saved back through it.
            ModelConverterXSetting conv = new ModelConverterXSetting();

            // Filled only when the user confirms; on cancel it is dropped and null is returned.
            ExporterParameters retparam = new ExporterParameters();
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            // The filter comes from the writer, so the chosen filter index can be handed back to
            // it as ExporterIndex.
            saveFileDialog.Filter = objWriter.getFilterString(); ;
            saveFileDialog.FilterIndex = conv.LastWriterIndex;

            // The starting folder and name come from the current object, not from LastFile.
            // LastFile only has to exist for them to be filled in.
            if (File.Exists(conv.LastFile))
            {
                // Export is enabled only while an object is loaded, and this dialog is opened only
                // from the export button, so mdls[mdlIndex] exists here.
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(mdls[mdlIndex].FilePath);
                saveFileDialog.FileName = mdls[mdlIndex].GetFilename();
            }

            if (DialogResult.OK == saveFileDialog.ShowDialog())
            {
                retparam.FileName = saveFileDialog.FileName;
                // One-based, as SaveFileDialog numbers its filters.
                retparam.ExporterIndex = saveFileDialog.FilterIndex;
                // The object is fixed here. Switching objects while the worker writes does not
                // change what is written.
                retparam.Object = mdls[mdlIndex];
                conv.LastWriterIndex = saveFileDialog.FilterIndex;

                // Saved only on OK, so a cancelled dialog keeps the earlier writer choice.
                conv.Save();
                return retparam;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the chosen path, or null on cancel. The reader filter index is remembered the
        /// same way as the writer's.
        /// </summary>
        String SelectFileToImport()
        {
            ModelConverterXSetting conv = new ModelConverterXSetting();

            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = objReader.GetFilterString();
            // Opens on the reader filter chosen last time.
            openFileDialog.FilterIndex = conv.LastReaderIndex;

            if (File.Exists(conv.LastFile))
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(conv.LastFile);
            }

            if (DialogResult.OK == openFileDialog.ShowDialog())
            {
                // Saved only when a file is chosen. A cancelled dialog keeps the earlier reader
                // choice.
                conv.LastReaderIndex = openFileDialog.FilterIndex;
                conv.Save();

                return openFileDialog.FileName;
            }
            else
            {
                return null;
            }
        }

        private void mnuiAbout_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        private void mnuiRecentUsedFile_Click(object sender, EventArgs e)
        {
            // The sender is a drop-down item whose text is the full path, and a ToolStripItem's
            // ToString gives its text. For example, the item "C:\a\hangar.mdl" imports that file.
            ImportObject(sender.ToString());
        }
        #endregion

        #region Preview
        private void RefreshPreview()
        {
            // Repaints only and sends no message, so the preview draws whatever object it received
            // last.
            this.mgrPreview.Refresh();
        }

        /// <summary>
        /// Tells the preview and the other listeners how the current object changed.
        /// </summary>
        private void UpdatePreview(ObjectChangeLevel level, string changeDescription)
        {
            // With no objects there is nothing to report, and only the repaint happens.
            if (mdls != null && mdls.Count > 0)
            {
                RaiseObjectChangedEvent(level, mdls[mdlIndex], changeDescription);
            }
            RefreshPreview();
        }

        /// <summary>
        /// The LOD creator asks for this after it added or removed a LOD, so the preview rebuilds
        /// its LOD list.
        /// </summary>
        private void SetPreview()
        {
            UpdatePreview(ObjectChangeLevel.Geometry, "Changed LODs");
        }

        /// <summary>
        /// An index of -1 means "nothing loaded". In that case the counter is cleared, and
        /// listeners get null for both the list and the current object. Any other index must be
        /// valid in mdls; the preview takes the object shown from the ObjectChanged message that
        /// the callers send.
        /// </summary>
        private void SetPreview(int index)
        {
            if (index != -1)
            {
                // The counter is one-based, so index 0 of 5 objects shows "1/5".
                this.ststiObjectCount.Text = (index + 1) + "/" + mdls.Count;
            }
            else
            {
                this.ststiObjectCount.Text = "";


                // The list message and the clearing message go out together. List forms empty, and
                // the preview and the editors let go of the old object while the import runs.
                RaiseObjectListChangedEvent(null);
                RaiseObjectChangedEvent(ObjectChangeLevel.AllObjects, null, "Cleared objects");
            }

            RefreshPreview();
        }

        private void SCASMMacroToXMLPlacementConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal, so the window waits until the converter is closed.
            SCAtoXMLConverterForm converterForm = new SCAtoXMLConverterForm();
            converterForm.ShowDialog();
        }

        /// <summary>
        /// Repaints first so the saved image shows the current state rather than the last painted
        /// frame.
        /// </summary>
        void SavePreview(string filename)
        {
            this.RefreshPreview();
            mgrPreview.SaveImage(filename);
        }
        #endregion

        private void tlstiAbout_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            // Owned by this window and modal, so it stays above the window until closed.
            aboutBox.ShowDialog(this);
        }

        private void ClearEventLog()
        {
            eventLog.ClearEventLog();
        }

        /// <summary>
        /// The batch form runs on its own: it asks this window to import each file and to export
        /// each object, and goes on when the window reports the export finished.
        /// </summary>
        private void tlstiBatchConvert_Click(object sender, EventArgs e)
        {
            // The batch form gets only names, extensions and the reader filter. The reading and
            // the writing stay with this window's two workers.
            BatchConvertForm batchForm = new BatchConvertForm(objWriter.getWriterStrings(), objWriter.getWriterExtensions(), objReader.GetFilterString());
            // Modeless and owned, so the main window keeps answering the batch form's import and
            // export requests while both are open.
            batchForm.Show(this);
        }

        /// <summary>
        /// When AutoSavePreview is on, the preview image is saved before the export starts. It goes
        /// next to the output file with a .jpg extension, for example "x.bgl" gives "x.jpg".
        /// </summary>
        private void tlstiExport_Click(object sender, EventArgs e)
        {
            ExporterParameters param = SelectFileToExport();
            ModelConverterXSetting conv = new ModelConverterXSetting();

            // A null result means the dialog was cancelled, and nothing is saved or written.
            if (null != param)
            {
                if (conv.AutoSavePreview)
                {
                    string filename = System.IO.Path.ChangeExtension(param.FileName, "jpg");
                    SavePreview(filename);
                }
                // The status text, question panel and progress bar are set up before the worker
                // starts. The bar therefore starts at 0 and is visible before the first report
                // arrives.
                UpdateFormBeforeExport();
                // param carries the file name, the writer index and the object chosen in the
                // dialog.
                bwExporter.RunWorkerAsync(param);
            }
        }

        private void tlstiGenerateLOD_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The recent-file menu is rebuilt every time it opens. Files that no longer exist are left
        /// out.
        /// </summary>
        private void tlstiImport_DropDownOpening(object sender, EventArgs e)
        {
            // The recent-file list lives in ModelConverterXSettings, a different class from the
            // ModelConverterXSetting that holds LastFile and the filter indices.
            ModelConverterXSettings conv = new ModelConverterXSettings();
            // Clearing first stops items from piling up across openings.
            this.tlstiImport.DropDownItems.Clear();
            foreach (String filename in conv.GetRecentlyUsedFiles())
            {
                if (File.Exists(filename))
                {
                    // The item's text is the full path, which mnuiRecentUsedFile_Click reads back
                    // as the file to import.
                    this.tlstiImport.DropDownItems.Add(filename, null, new EventHandler(this.mnuiRecentUsedFile_Click));
                }
            }
        }

        /// <summary>
        /// Steps to the next object and wraps from the last back to the first. The button is only
        /// enabled with two or more objects.
        /// </summary>
        private void tlstiNextObject_Click(object sender, EventArgs e)
        {
            // With 3 objects, index 0 or 1 goes up by one and index 2 wraps to 0.
            if (mdlIndex < mdls.Count - 1)
            {
                mdlIndex++;
            }
            else
            {
                mdlIndex = 0;
            }

            // The ObjectChanged message goes out before the counter is updated; the preview takes
            // the object from the message.
            RaiseObjectChangedEvent();
            SetPreview(mdlIndex);
        }

        private void tlstiObjectInformation_Click(object sender, EventArgs e)
        {
            // The information form follows later object switches through the ObjectChanged
            // messages.
            ObjectInformationForm frmObjInfo = new ObjectInformationForm(mdls[mdlIndex]);
            // Modeless and owned by the window, so it stays above it while the user goes on
            // working.
            frmObjInfo.Show(this);
        }

        /// <summary>
        /// Steps to the previous object and wraps from the first to the last.
        /// </summary>
        private void tlstiPreviousObject_Click(object sender, EventArgs e)
        {
            // With 3 objects, index 2 or 1 goes down by one and index 0 wraps to 2.
            if (mdlIndex > 0)
            {
                mdlIndex--;
            }
            else
            {
                mdlIndex = mdls.Count - 1;
            }

            RaiseObjectChangedEvent();
            SetPreview(mdlIndex);
        }

        /// <summary>
        /// The event log writes every entry it holds, tab separated; the file is overwritten.
        /// </summary>
        private void WriteEventLogToFile(string filename)
        {
            eventLog.WriteEventLogToFile(filename);
        }

        private void tlstiSavePreviewImage_Click(object sender, EventArgs e)
        {
            ModelConverterXSetting conv = new ModelConverterXSetting();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "JPG Image|*.jpg";
            saveFileDialog.FilterIndex = 0;

            // The dialog suggests the last imported file's folder and base name. The JPG filter
            // adds the extension.
            if (File.Exists(conv.LastFile))
            {
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(conv.LastFile);
                saveFileDialog.FileName = Path.GetFileNameWithoutExtension(conv.LastFile);
            }

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // SavePreview repaints before saving, so the image shows the object as it is now.
                this.SavePreview(saveFileDialog.FileName);
            }
        }

        private void tlstiTextures_Click(object sender, EventArgs e)
        {
            // The editor follows object switches, sends its changes and highlights materials in
            // the preview through the event distributor.
            MaterialEditorForm matEditorForm = new MaterialEditorForm(mdls[mdlIndex]);
            matEditorForm.Show(this);
        }

        private void tlstiTools_ButtonClick(object sender, EventArgs e)
        {
            // The main part of the split button only opens its drop-down, just as the arrow does.
            this.tlstiTools.ShowDropDown();
        }

        /// <summary>
        /// The split button repeats whichever transform was used last. A sub-item click copies that
        /// item's image onto the split button, and the image reference is compared here. Until one
        /// of them is clicked, the comparisons fail and the click falls through to scale.
        /// </summary>
        private void tlstiTransform_ButtonClick(object sender, EventArgs e)
        {
            if (this.tlstiTransform.Image == this.tlstiTransformMove.Image)
            {
                this.tlstiTransformMove_Click(sender, e);
            }
            else if (this.tlstiTransform.Image == this.tlstiTransformRotate.Image)
            {
                this.tlstiTransformRotate_Click(sender, e);
            }
            else
            {
                this.tlstiTransformScale_Click(sender, e);
            }
        }

        private void tlstiTransformMove_Click(object sender, EventArgs e)
        {
            tlstiTransform.Image = this.tlstiTransformMove.Image;
            // The dialog supplies move_x, move_y and move_z. The object is moved only when the
            // dialog returns OK.
            MoveDialog moveForm = new MoveDialog();

            if (moveForm.ShowDialog(this) == DialogResult.OK)
            {
                // Move changes the current object itself. UpdatePreview then reports the change at
                // Geometry level to the listeners and repaints.
                mdls[mdlIndex].Move(moveForm.move_x, moveForm.move_y, moveForm.move_z);
                UpdatePreview(ObjectChangeLevel.Geometry, "Move object");
            }
        }

        private void tlstiTransformRotate_Click(object sender, EventArgs e)
        {
            tlstiTransform.Image = this.tlstiTransformRotate.Image;
            RotateDialog rotateDialog = new RotateDialog();

            // Cancel leaves the object unchanged, though the split button already repeats rotate
            // from now on.
            if (rotateDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The arguments go in x, z, y order, not x, y, z.
                mdls[mdlIndex].Rotate(rotateDialog.rotate_x, rotateDialog.rotate_z, rotateDialog.rotate_y);
                UpdatePreview(ObjectChangeLevel.Geometry, "Rotate object");
            }
        }

        private void tlstiTransformScale_Click(object sender, EventArgs e)
        {
            tlstiTransform.Image = this.tlstiTransformScale.Image;
            // The scale dialog gets the bounding box of the object as it is before scaling.
            ScaleDialog scaleForm = new ScaleDialog(mdls[mdlIndex].GetBoundingBox());

            if (scaleForm.ShowDialog(this) == DialogResult.OK)
            {
                // Three separate factors, one per axis, as the dialog returns them.
                mdls[mdlIndex].Scale(scaleForm.scale_x, scaleForm.scale_y, scaleForm.scale_z);
                UpdatePreview(ObjectChangeLevel.Geometry, "Scale object");
            }
        }

        /// <summary>
        /// Brings button states in line with the loaded objects. Call it after anything that
        /// changes mdls.
        /// </summary>
        private void UpdateEnabled()
        {
            //update objectref buttons
            if (mdls == null || mdls.Count < 2)
            {
                // Stepping needs at least two objects. With one object or none, both arrows are
                // off.
                this.tlstiNextObject.Enabled = false;
                this.tlstiPreviousObject.Enabled = false;
            }
            else
            {
                this.tlstiNextObject.Enabled = true;
                this.tlstiPreviousObject.Enabled = true;
            }

            // The object actions need an object at mdlIndex. A null entry disables them the same
            // way an empty list does.
            if (mdls != null && mdls.Count > 0 && mdls[mdlIndex] != null)
            {
                this.tlstiObjectInformation.Enabled = true;
                this.tlstiHierarchy.Enabled = true;
                this.tlstiTextures.Enabled = true;
                this.tlstiMassTextureEditor.Enabled = true;
                this.tlstiMinimizeDrawcalls.Enabled = true;
                this.tlstiAttachedObjectEditor.Enabled = true;
                this.tlstiTransform.Enabled = true;
                // Export is among them, which is why SelectFileToExport can read mdls[mdlIndex]
                // without a check of its own.
                this.tlstiExport.Enabled = true;
                this.tlstiSavePreviewImage.Enabled = true;
                this.tlstiReport.Enabled = true;
                this.tlstiLOD.Enabled = true;
                this.tlstiListObjects.Enabled = true;
            }
            else
            {
                this.tlstiObjectInformation.Enabled = false;
                this.tlstiHierarchy.Enabled = false;
                this.tlstiTextures.Enabled = false;
                this.tlstiMassTextureEditor.Enabled = false;
                this.tlstiMinimizeDrawcalls.Enabled = false;
                this.tlstiAttachedObjectEditor.Enabled = false;
                this.tlstiTransform.Enabled = false;
                this.tlstiExport.Enabled = false;
                this.tlstiSavePreviewImage.Enabled = false;
                this.tlstiReport.Enabled = false;
                this.tlstiLOD.Enabled = false;
                this.tlstiListObjects.Enabled = false;
            }
        }

        #region Form population
        /// <summary>
        /// Outside batch mode this clears the status and, if enabled, saves the log beside the last
        /// imported file.
        /// </summary>
        private void UpdateFormAfterExport()
        {
            if (!batchMode)
            {
                this.ststiStatusLabel.Image = null;
                this.ststiStatusLabel.Text = "";

                ModelConverterXSetting conv = new ModelConverterXSetting();

                if (conv.AutoSaveEventLog)
                {
                    // The log name is derived from LastFile. For example, "C:\a\b.mdl" becomes
                    // "C:\a\b.txt" and then "C:\a\b_log.txt".
                    string filename = Path.ChangeExtension(conv.LastFile, "txt");
                    filename = filename.Replace(".txt", "_log.txt");
                    WriteEventLogToFile(filename);
                }
            }

            // These run in batch mode as well: the bar is hidden, the question panel goes away and
            // the preview repaints.
            this.ststiProgressBar.Visible = false;
            pnlCopyright.Visible = false;
            RefreshPreview();
        }

        private void UpdateFormAfterImport()
        {
            if (!batchMode)
            {
                this.ststiStatusLabel.Image = null;
                this.ststiStatusLabel.Text = "";
            }

            this.ststiProgressBar.Visible = false;

            // After an import the first object (index 0 after sorting) is shown. With no objects
            // only the window title is reset.
            if (mdls != null && mdls.Count > 0)
            {
                // Reset to 0 because the old index may lie beyond the end of the new list.
                mdlIndex = 0;
                // The counter is set first, for example "1/4", and then the ObjectChanged message
                // names the first object.
                SetPreview(mdlIndex);
                RaiseObjectChangedEvent();
            }
            else
            {
                // The listeners were cleared when the import started. Clearing them again would
                // take the reader's messages on why nothing was read out of the event log.
                this.Text = "ModelConverterX";
            }

            // Runs last, so the buttons follow the new list, or turn off when the read gave no
            // objects.
            UpdateEnabled();
        }

        private void UpdateFormBeforeExport()
        {
            // 0 marks a single export: the status reads "Exporting..." without a number.
            UpdateFormBeforeExport(0);
        }

        /// <summary>
        /// A batchCount of 0 means a single export. Higher values number the object in the status
        /// text.
        /// </summary>
        private void UpdateFormBeforeExport(int batchCount)
        {
            // The throbber image stays until the after-export step clears it; that step leaves it
            // in place in batch mode.
            this.ststiStatusLabel.Image = global::EvviRex.Properties.Resources.throbber;
            // The question panel stays over the preview until UpdateFormAfterExport hides it.
            pnlCopyright.Visible = true;
            if (batchCount == 0)
            {
                this.ststiStatusLabel.Text = "Exporting...";
            }
            else
            {
                this.ststiStatusLabel.Text = "Exporting object " + batchCount + "...";
            }

            // Reset to 0 so the bar does not show a previous job's final value.
            this.ststiProgressBar.Value = 0;
            this.ststiProgressBar.Visible = true;
        }

        /// <summary>
        /// Resets the UI for a new import. LastFile is updated for every import. The recent-file
        /// list and the log-clearing happen only for single imports (batchCount 0).
        /// </summary>
        private void UpdateFormBeforeImport(String fileName, int batchCount)
        {
            ModelConverterXSetting conv = new ModelConverterXSetting();

            // The title names the file before it is read, for example "ModelConverterX -
            // hangar.mdl".
            this.Text = "ModelConverterX - " + Path.GetFileName(fileName);

            // The save dialogs, the log auto-save and the report all name their files after
            // LastFile.
            conv.LastFile = fileName;
            conv.Save();
            // Read after that save: a settings object saves every value it holds, so one read
            // before it would write the old LastFile back.
            ModelConverterXSettings settings = new ModelConverterXSettings();

            if (batchCount == 0)
            {
                // Only single imports enter the recent-file list, so a batch does not crowd it.
                settings.SetRecentlyUsedFile(fileName);
            }

            this.ststiStatusLabel.Image = global::EvviRex.Properties.Resources.throbber;
            if (batchCount == 0)
            {
                // With batchCount 3 the other branch shows "Importing object 3 ...".
                this.ststiStatusLabel.Text = "Importing...";
            }
            else
            {
                this.ststiStatusLabel.Text = "Importing object " + batchCount.ToString() + " ...";
            }

            this.ststiProgressBar.Value = 0;
            this.ststiProgressBar.Visible = true;

            if (batchCount == 0)
            {
                this.ClearEventLog();
            }

            // The previous objects are cleared from the preview while the import is running.
            SetPreview(-1);
        }

        private void UpdateLogStatusImage(EventLogLevel logStatus)
        {
            // Information, Warning and Error each get their own icon and tooltip. Any other level
            // clears both, leaving the status strip without a log icon.
            switch (logStatus)
            {
                case EventLogLevel.Information:
                    ststiLogStatus.Image = global::EvviRex.Properties.Resources.dialog_information;
                    ststiLogStatus.ToolTipText = "There is information in the event log";
                    break;
                case EventLogLevel.Warning:
                    ststiLogStatus.Image = global::EvviRex.Properties.Resources.dialog_warning;
                    ststiLogStatus.ToolTipText = "There are warnings in the event log";
                    break;
                case EventLogLevel.Error:
                    ststiLogStatus.Image = global::EvviRex.Properties.Resources.dialog_error;
                    ststiLogStatus.ToolTipText = "There are errors in the event log";
                    break;
                default:
                    ststiLogStatus.Image = null;
                    ststiLogStatus.ToolTipText = "";
                    break;
            }
        }
        #endregion

        #region Readers, Writers
        /// <summary>
        /// Runs on whichever thread the reader or writer reports from. ReportProgress hands the
        /// value to the UI thread through ProgressChanged. The percentage is a 0–1 fraction scaled
        /// to 0–100, so 0.42 becomes 42. Progress while neither worker runs is not shown, nor what
        /// the preview reports on the window's own thread: a worker that is done but has not yet
        /// handed back its result would refuse it.
        /// </summary>
        public void OnProgressMessage(double progress, string action)
        {
            if (!InvokeRequired)
            {
                return;
            }

            // Both workers are checked, and each busy one gets the value; their ProgressChanged
            // handlers set the same bar.
            if (bwImporter.IsBusy)
            {
                // The cast truncates, so 0.999 gives 99 and only a full 1.0 gives 100.
                bwImporter.ReportProgress((int)(progress * 100));
            }

            if (bwExporter.IsBusy)
            {
                bwExporter.ReportProgress((int)(progress * 100));
            }
        }
        #endregion
       
        #region Background workers
        /// <summary>
        /// Runs on a worker thread. A batch with several objects writes into the target's
        /// directory. A single object, the one the parameters carry, is written to the given file
        /// name.
        /// </summary>
        private void bwExporter_DoWork(object sender, DoWorkEventArgs e)
        {
            ModelConverterXSetting conv = new ModelConverterXSetting();
            ExporterParameters param = (ExporterParameters)e.Argument;

            try
            {
                if (param.Batch)
                {
                    // With zero objects in a batch nothing is written.
                    if (mdls.Count > 1)
                    {
                        // Several objects go to the folder of FileName, and the writer receives
                        // the whole list.
                        objWriter.write(Path.GetDirectoryName(param.FileName), mdls, param.ExporterIndex);
                    }
                    else if (mdls.Count == 1)
                    {
                        // A batch holding a single object goes to FileName itself, like a normal
                        // export.
                        objWriter.write(param.FileName, mdls[mdlIndex], param.ExporterIndex);
                    }
                }
                else
                {
                    // The object was fixed when the request was made, not read from mdls now.
                    objWriter.write(param.FileName, param.Object, param.ExporterIndex);
                }
            }
            catch (Exception err)
            {
                // The dialog blocks this worker thread until it is closed, so the completion step
                // and the reset of the form wait for it.
                ErrorHandler errH = new ErrorHandler(err, "An error occured during exporting the selected file");
                errH.ShowDialog();
            }
        }

        private void bwExporter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressChanged runs on the UI thread, so the bar can be set directly.
            this.ststiProgressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// An export another form asked for is answered with ExportFinished, after the window is
        /// ready for the next request.
        /// </summary>
        private void bwExporter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The form is reset before the requester hears of the finish, so a next request finds
            // the window ready.
            UpdateFormAfterExport();
            if (requestedExport != null)
            {
                requestedExport = null;
                RaiseExportFinishedEvent();
            }
        }

        /// <summary>
        /// If reading throws, e.Result stays null. RunWorkerCompleted then sets mdls to null and
        /// the form updates as empty.
        /// </summary>
        private void bwImporter_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument is the file name that ImportObject passed to RunWorkerAsync.
                e.Result = objReader.Read((string)e.Argument);
            }
            catch (Exception err)
            {
                ErrorHandler errH = new ErrorHandler(err, "An error occured during importing the selected file");
                // The dialog blocks this worker thread until closed, so the completion step waits
                // for it.
                errH.ShowDialog();
            }
        }

        private void bwImporter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread through ReportProgress, so the bar can be set directly.
            this.ststiProgressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread. Objects are sorted by name, so index 0 after import is the first
        /// name, not the first in the file.
        /// </summary>
        private void bwImporter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            mdls = (List<ObjectModel>)e.Result;
            if (mdls != null)
            {
                // Sorting happens before any listener gets the list, so a list form's row index
                // and mdlIndex point at the same object.
                mdls.Sort(ObjectModel.NameComparison);
            }

            // The list goes out before UpdateFormAfterImport shows the first object.
            RaiseObjectListChangedEvent();
            UpdateFormAfterImport();
        }

        private void ImportObject(string filename)
        {
            // 0 marks a single import: the event log is cleared and the file enters the
            // recent-file list.
            ImportObject(filename, 0);
        }

        /// <summary>
        /// The worker reads one file at a time: a request while it is still busy is left out.
        /// </summary>
        private void ImportObject(string filename, int batchCount)
        {
            if (bwImporter.IsBusy)
            {
                return;
            }
            // The title, status and listeners are reset before the read starts. mdls itself keeps
            // the old objects until the completion step replaces them.
            UpdateFormBeforeImport(filename, batchCount);
            bwImporter.RunWorkerAsync(filename);
        }

        public void OnImportObject(string filename)
        {
            // Another form's import request takes the same path as the import button, including
            // the busy check.
            ImportObject(filename);
        }

        /// <summary>
        /// Writes the object the request carries on the export worker; the request is answered
        /// with ExportFinished once it is written.
        /// </summary>
        public void OnExportObject(ExporterParameters param)
        {
            // The export worker must be idle here, because BackgroundWorker.RunWorkerAsync throws
            // InvalidOperationException while it is busy.
            requestedExport = param;
            UpdateFormBeforeExport();
            bwExporter.RunWorkerAsync(param);
        }

        /// <summary>
        /// An editor that hands on another model (undo and redo, drawcall minimizing) makes it the
        /// current object. A form that clears the object (the convert wizard and the batch
        /// converter after their run) empties the window.
        /// </summary>
        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
        {
            // Three cases are skipped: the window's own messages, and any message while nothing is
            // loaded, when there is no slot in mdls to store an object in.
            if (sender == this || mdls == null || mdls.Count == 0)
            {
                return;
            }
            if (obj == null)
            {
                // Dropping the list turns every object action off through UpdateEnabled. The
                // counter and the title go back to their empty state.
                mdls = null;
                this.ststiObjectCount.Text = "";
                this.Text = "ModelConverterX";
                UpdateEnabled();
            }
            else
            {
                // Only the current slot is replaced. The list order and mdlIndex stay the same, so
                // no ObjectListChanged is sent.
                mdls[mdlIndex] = obj;
            }
        }
        #endregion

        #region Options
        /// <summary>
        /// The order of lijst must match the order of settingsList.
        /// lstSettings_SelectedIndexChanged looks up the setting object by the selected row's
        /// position.
        /// </summary>
        private void InitOptions()
        {
            List<string> lijst = new List<string>();
            settingsList = new List<object>();

            lijst.Add("General settings");
            lijst.Add("Renderer settings");
            lijst.Add("Importer settings");
            lijst.Add("Exporter settings");
            lijst.Add("Texture settings");
            lijst.Add("ObjectModel settings");
            // The simulator folders and the modeldef.xml path, which the writers and the convert
            // wizard read; only the registry fills them otherwise.
            lijst.Add("Flight simulator settings");

            ModelConverterXSettings generalSet = new ModelConverterXSettings();
            Renderer3DSettings renderSet = new Renderer3DSettings();
            ObjectReaderSettings importSet = new ObjectReaderSettings();
            ObjectWriterSettings exportSet = new ObjectWriterSettings();
            TextureSettings textureSet = new TextureSettings();
            ObjectModel3DSetting modelSet = new ObjectModel3DSetting();
            settingsList.Add(generalSet);
            settingsList.Add(renderSet);
            settingsList.Add(importSet);
            settingsList.Add(exportSet);
            settingsList.Add(textureSet);
            settingsList.Add(modelSet);
            // Seventh entry, matching the seventh row, "Flight simulator settings".
            settingsList.Add(new FSSetting());

            for (int i = 0; i < lijst.Count; i++)
            {
                lstSettings.Items.Add(lijst[i]);
            }
            // Selecting the first row raises SelectedIndexChanged, so the property grid opens on
            // the general settings.
            lstSettings.Items[0].Selected = true;
        }

        private void lstSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the selection moves from one row to another, the ListView raises this event
            // once with no row selected. That call is skipped.
            if (lstSettings.SelectedIndices.Count > 0)
            {
                // The row position indexes settingsList, which is why both lists must keep the
                // same order.
                prpGrdOptions.SelectedObject = settingsList[lstSettings.SelectedIndices[0]];
            }
        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys before the focused control. Ctrl+letter arrives
        /// as a control character equal to the letter's alphabet position: Ctrl-A is 0x01 and
        /// Ctrl-Z is 0x1A. 0x08, 0x09, 0x0A and 0x0D are also what Backspace, Tab, Enter-linefeed
        /// and Enter produce, so a control character counts only while Ctrl is held.
        /// </summary>
        private void MainWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < 0x20 && (Control.ModifierKeys & Keys.Control) == 0)
            {
                return;
            }
            // The checks run in order and the first match wins. A key acts only while its button
            // is enabled, so no tool opens without a loaded object.
            if (e.KeyChar == 0x04 && tlstiMinimizeDrawcalls.Enabled)//Ctrl-D
            {
                this.tlstiMinimizeDrawcalls_Click(sender, e);
            }
            else if (e.KeyChar == 0x05 && tlstiAttachedObjectEditor.Enabled)//Ctrl-E (E is used to edit attachpoints)
            {
                this.tlstiAttachedObjectEditor_Click(sender, e);
            }
            else if (e.KeyChar == 0x08 && tlstiHierarchy.Enabled)//Ctrl-H (H stands for Hierarchy)
            {
                this.tlstiHierarchy_Click(sender, e);
            }
            else if (e.KeyChar == 0x09 && tlstiObjectInformation.Enabled)//Ctrl-I (I is for Information)
            {
                this.tlstiObjectInformation_Click(sender, e);
            }
            else if (e.KeyChar == 0x0A && tlstiListObjects.Enabled)//Ctrl-J (J is for listing objects)
            {
                this.tlstiListObjects_Click(sender, e);
            }
            else if (e.KeyChar == 0x0C && tlstiLOD.Enabled)//Ctrl-L (L is for LOD)
            {
                this.tlstiLOD_Click(sender, e);
            }
            else if (e.KeyChar == 0x0D && tlstiMassTextureEditor.Enabled)//Ctrl-M
            {
                this.tlstiMassTextureEditor_Click(sender, e);
            }
            else if (e.KeyChar == 0x0F)//Ctrl-O (O is for open)
            {
                // Opens the recent-file list rather than the file dialog. There is no enabled
                // check, because the import button is not disabled anywhere in this class.
                this.tlstiImport.ShowDropDown();
            }
            else if (e.KeyChar == 0x13 && tlstiReport.Enabled)//Ctrl-S
            {
                // Ctrl-S writes the object report; it does not start an export.
                this.tlstiReport_Click(sender, e);
            }
            else if (e.KeyChar == 0x14 && tlstiTextures.Enabled)//Ctrl-T (T is for textures)
            {
                this.tlstiTextures_Click(sender, e);
            }
            else if (e.KeyChar == 0x16 && tlstiSavePreviewImage.Enabled)//Ctrl-V
            {
                this.tlstiSavePreviewImage_Click(sender, e);
            }
            else if (e.KeyChar == 0x18 && tlstiNextObject.Enabled)//Ctrl-X
            {
                tlstiNextObject_Click(sender, e);
            }
            else if (e.KeyChar == 0x1A && tlstiPreviousObject.Enabled)//Ctrl-Z (Z is for undo, last, previous)
            {
                tlstiPreviousObject_Click(sender, e);
            }
            else if (e.KeyChar == 'M' && tlstiTransformMove.Enabled)
            {
                // Only upper-case letters match, so M with Shift or Caps Lock opens the move
                // dialog, and a lower-case m does nothing.
                tlstiTransformMove_Click(sender, e);
            }
            else if (e.KeyChar == 'R' && tlstiTransformRotate.Enabled)
            {
                tlstiTransformRotate_Click(sender, e);
            }
            else if (e.KeyChar == 'S' && tlstiTransformScale.Enabled)
            {
                tlstiTransformScale_Click(sender, e);
            }
        }
        #endregion

        private void tlstiImport_ButtonClick(object sender, EventArgs e)
        {
            string filename = SelectFileToImport();
            if (filename != null)
            {
                // A null name means the dialog was cancelled.
                ImportObject(filename);
            }
        }

        private void ststiLogStatus_Click(object sender, EventArgs e)
        {
            // Index 1 is the event log tab.
            this.tabControl.SelectedIndex = 1;
        }

        private void tlstiAttachedObjectEditor_Click(object sender, EventArgs e)
        {
            // The editor follows object switches, sends its changes and highlights the selected
            // attached object in the preview through the event distributor.
            AttachedObjectEditor attEditor = new AttachedObjectEditor(mdls[mdlIndex]);
            attEditor.Show(this);
            this.RefreshPreview();
        }

        private void tlstiManual_Click(object sender, EventArgs e)
        {
            // Opens the manual page through the shell, which hands it to the default browser.
            System.Diagnostics.Process.Start("http://www.scenerytools.example/wiki/index.php?title=ModelConverterX");
        }

        private void tlstiLOD_Click(object sender, EventArgs e)
        {
            LODCreator lodF = new LODCreator();
            // The LOD form can ask for a full SetPreview, which rebuilds the LOD list after LODs
            // are created. It can also select a LOD shown in the preview.
            lodF.OnRequestPreviewRedraw += new LODCreator.RequestPreviewRedraw(this.SetPreview);
            // A LOD picked in the creator goes through ChangeLOD to the DisplayLODChanged
            // listeners.
            lodF.OnSelectedLODChanged += new LODCreator.SelectedLODChanged(this.ChangeLOD);
            lodF.ObjectModel = mdls[mdlIndex];
            // Modeless and owned, so the creator stays open next to the preview while LODs are
            // made.
            lodF.Show(this);
        }

        /// <summary>
        /// The preview shows the LOD if the object has it.
        /// </summary>
        private void ChangeLOD(int lod)
        {
            if (DisplayLODChanged != null)
            {
                DisplayLODChanged(lod);
            }
        }

        private void tlstiListObjects_Click(object sender, EventArgs e)
        {
            // The form starts from the current list. Its constructor registers it with the
            // distributor, so it receives later lists and removes itself when closed.
            ListObjects listObj = new ListObjects(mdls);
            // A row index equals the object index in mdls, because both keep the sorted order.
            listObj.OnObjectChange += new ListObjects.ObjectChangeHandler(this.SetSelectedObject);
            listObj.Show(this);
        }

        /// <summary>
        /// Out-of-range indices from the object list are ignored.
        /// </summary>
        private void SetSelectedObject(int index)
        {
            // With 3 objects, 0 to 2 are taken; 3 and -1 are ignored.
            if (index >= 0 && index < mdls.Count)
            {
                mdlIndex = index;
                // The counter is set first and then the ObjectChanged message goes out, the same
                // order as after an import.
                SetPreview(mdlIndex);
                RaiseObjectChangedEvent();
            }
        }

        private void xMLPlacementToSHPConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            XML2SHPConverterForm xmlConverter = new XML2SHPConverterForm();
            // Modal, so the window waits until the converter is closed.
            xmlConverter.ShowDialog();
        }

        private void xMLApronToSurfaceTypeConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            XML2SurfaceTypeForm xmlConverter = new XML2SurfaceTypeForm();
            xmlConverter.ShowDialog();
        }

        private void tlstiOptions_Click(object sender, EventArgs e)
        {
            // Index 2 is the Options tab.
            this.tabControl.SelectedIndex = 2;
        }

        private void tlstiHierarchy_Click(object sender, EventArgs e)
        {
            // Shown without an owner. It draws the object current at this moment and does not
            // follow later switches.
            HierarchyViewer frmHierView = new HierarchyViewer(mdls[mdlIndex]);
            frmHierView.Show();
        }

        private void tlstiReport_Click(object sender, EventArgs e)
        {
            ModelConverterXSetting conv = new ModelConverterXSetting();
            SaveFileDialog saveHTMLDialog = new SaveFileDialog();
            saveHTMLDialog.Title = "Select output HTML file";
            saveHTMLDialog.Filter = "HTML file (*.html)|*.html";
            saveHTMLDialog.FilterIndex = 0;
            // The suggested name is "<folder>\<base>_report.html", based on the last imported
            // file.
            saveHTMLDialog.FileName = Path.Combine(Path.GetDirectoryName(conv.LastFile), Path.GetFileNameWithoutExtension(conv.LastFile) + "_report.html");

            if (saveHTMLDialog.ShowDialog() == DialogResult.OK)
            {
                // The report drives the live preview to render every object. Input during this
                // time changes what ends up in the saved images.
                MessageBox.Show("Starting writing of report. The preview will show all objects currently loaded, please do not touch anything during this time.");
                // The title is the last imported file's name, for example "hangar.mdl".
                this.WriteHTMLReport(saveHTMLDialog.FileName, Path.GetFileName(conv.LastFile));
                MessageBox.Show("Finished with writing of report");
                // Opens the finished page in the program the shell links to .html files.
                System.Diagnostics.Process.Start(saveHTMLDialog.FileName);
            }
        }

        /// <summary>
        /// The report writes an HTML page plus a "&lt;report base&gt;_images" folder next to it.
        /// Each object's image is named Name_GUID.jpg. The img src uses the folder name only, so
        /// the page and folder must stay side by side.
        /// </summary>
        private void WriteHTMLReport(string filename, string titlename)
        {
            // Its GUIDStyle decides in which format each GUID is printed in the page.
            ModelConverterXSettings settings = new ModelConverterXSettings();
            //TextureInformation
            List<string> textureList = new List<string>();
            // Both lists gather unique names over all objects for the overview at the end of the
            // page.
            List<string> fxFileList = new List<string>();
            // Relative folder for the img src, with imageFull as the same folder on disk. For
            // "C:\r\lib.html" these are "lib_images" and "C:\r\lib_images".
            string imageFilepath = Path.GetFileNameWithoutExtension(filename) + "_images";
            string imageFull = Path.Combine(Path.GetDirectoryName(filename), imageFilepath);

            // An existing folder is reused, and images of the same name in it are overwritten by
            // this run.
            if (!Directory.Exists(imageFull))
            {
                Directory.CreateDirectory(imageFull);
            }

            // false overwrites any earlier report of the same name.
            StreamWriter strWriter = new StreamWriter(filename, false);
            strWriter.WriteLine("<html>");
            strWriter.WriteLine("<head>");
            strWriter.WriteLine("<title>Object report for {0}</title>", titlename);
            strWriter.WriteLine("</head>");
            strWriter.WriteLine("<body>");
            strWriter.WriteLine("<h1>Object report for {0}</h1>", titlename);
            strWriter.WriteLine("<hr>");

            // Each entry switches the shown object, so after the report the last object in the
            // list stays selected.
            foreach (ObjectModel lib in this.mdls)
            {
                strWriter.WriteLine("<table border=\"0\" cellpadding=\"5\" cellspacing=\"5\" width=\"100%\">");
                strWriter.WriteLine("<tr>");
                strWriter.WriteLine("<td width=\"20%\" valign=\"top\">Name</td>");
                strWriter.WriteLine("<td width=\"40%\" valign=\"top\">{0}</td>", lib.Name);
                // The src uses a forward slash and the same Name_GUID.jpg name that the image is
                // saved under further down.
                strWriter.WriteLine("<td width=\"40%\" rowspan=\"4\" valign=\"top\"><img src=\"{0}\" width=\"90%\"></td>", imageFilepath + "/" + lib.Name + "_" + lib.GUID.ToString() + ".jpg");
                strWriter.WriteLine("</tr>");
                strWriter.WriteLine("<tr>");
                strWriter.WriteLine("<td valign=\"top\">GUID</td>");
                // The GUID is shown in the format picked in the general settings.
                if (settings.GUIDStyle == GUIDConverter.GUIDStyle.FSX)
                {
                    strWriter.WriteLine("<td valign=\"top\">{0}</td>", lib.GUID.ToString());
                }
                else
                {
                    // Every style other than FSX gets the FS2004 form of the GUID.
                    strWriter.WriteLine("<td valign=\"top\">{0}</td>", GUIDConverter.FSXtoFS2004(lib.GUID.ToString()));
                }
                strWriter.WriteLine("</tr>");
                strWriter.WriteLine("<tr>");
                strWriter.WriteLine("<td valign=\"top\">Textures</td>");
                strWriter.WriteLine("<td valign=\"top\">");
                foreach (string tex in lib.TextureList)
                {
                    strWriter.WriteLine("{0}<br>", tex);
                    // The per-object lists are also merged without duplicates into the
                    // library-wide texture and effect lists.
                    if (!textureList.Contains(tex))
                    {
                        textureList.Add(tex);
                    }
                }
                strWriter.WriteLine("</td>");
                strWriter.WriteLine("</tr>");
                strWriter.WriteLine("<tr>");
                strWriter.WriteLine("<td valign=\"top\">Attachpoints</td>");
                strWriter.WriteLine("<td valign=\"top\">");
                // Each attached object is listed by attach point. Effects add their effect name,
                // library objects their GUID and lights their colour; other kinds show the attach
                // point only.
                foreach (AttachedObject aObj in lib.AttachedObjectList)
                {
                    if (aObj is AttachedEffect)
                    {
                        AttachedEffect effect = aObj as AttachedEffect;
                        strWriter.WriteLine("{0}<br>", effect.AttachPointName + " [" + effect.EffectName + "]");

                        // Effect names, like textures, are kept once each for the overview.
                        if (!fxFileList.Contains(effect.EffectName))
                        {
                            fxFileList.Add(effect.EffectName);
                        }
                    }
                    else if (aObj is AttachedLibraryObject)
                    {
                        AttachedLibraryObject libObj = aObj as AttachedLibraryObject;
                        strWriter.WriteLine("{0}<br>", libObj.AttachPointName + " [" + libObj.GUID.ToString() + "]");
                    }
                    else if (aObj is AttachedLight)
                    {
                        AttachedLight light = aObj as AttachedLight;
                        // Light colour channels are 0–1 fractions scaled to 0–255. For example,
                        // 0.5 becomes 127.
                        strWriter.WriteLine("{0}<br>", light.AttachPointName + " [R" + (int)(light.Color.r * 255) + " G" + (int)(light.Color.g * 255) + " B" + (int)(light.Color.b * 255) + "]");
                    }
                    else
                    {
                        strWriter.WriteLine("{0}<br>", aObj.AttachPointName);
                    }
                }
                strWriter.WriteLine("</td>");
                strWriter.WriteLine("</tr>");
                strWriter.WriteLine("</table>");
                strWriter.WriteLine("<hr>");

                // The window is switched to this object, so the preview resets its view to it, and
                // repainted. DoEvents lets the paint finish before the image is saved.
                SetSelectedObject(mdls.IndexOf(lib));
                RefreshPreview();
                Application.DoEvents();

                // The same folder and file name as the img src above, so the page finds the image.
                string preview_file = Path.Combine(imageFull, lib.Name + "_" + lib.GUID.ToString() + ".jpg");
                SavePreview(preview_file);
            }

            // The combined overview is only written when more than one object is loaded.
            if (mdls.Count > 1)
            {
                // Sorted by the default string comparison, so the overview is alphabetical while
                // each object's own rows keep the object's order.
                textureList.Sort();
                fxFileList.Sort();
                strWriter.WriteLine("<h2>Total library overview</h2>");
                strWriter.WriteLine("<p><b>Textures</b>:<br>");
                foreach (string tex in textureList)
                {
                    strWriter.WriteLine("{0}<br>", tex);
                }

                strWriter.WriteLine("<p><b>Effect files</b>:<br>");
                foreach (string fx in fxFileList)
                {
                    strWriter.WriteLine("{0}<br>", fx);
                }
                strWriter.WriteLine("<hr>");
            }
            strWriter.WriteLine("<p><font size=\"-1\">Created by <a href=\"http://www.scenerytools.example/forum/forumdisplay.php?f=87\">ModelConverterX</a></font>");
            strWriter.WriteLine("</body>");
            strWriter.WriteLine("</html>");
            // Closing flushes the buffered page to the file.
            strWriter.Close();
        }

        private void missingTextureFinderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MissingTextureFinder textureFinder = new MissingTextureFinder();
            textureFinder.ShowDialog();
        }

        /// <summary>
        /// Resets only the settings object shown in the property grid, then redraws the grid.
        /// </summary>
        private void cmdRestore_Click(object sender, EventArgs e)
        {
            foreach (object obj in settingsList)
            {
                // A reference comparison: settingsList holds the very objects that were handed to
                // the grid.
                if (prpGrdOptions.SelectedObject == obj)
                {
                    if (obj is ModelConverterXSettings)
                    {
                        ModelConverterXSettings setting = obj as ModelConverterXSettings;
                        setting.Reset();
                    }
                    else if (obj is Renderer3DSettings)
                    {

                        Renderer3DSettings setting = obj as Renderer3DSettings;
                        setting.Reset();
                    }
                    else if (obj is ObjectReaderSettings)
                    {
                        ObjectReaderSettings setting = obj as ObjectReaderSettings;
                        setting.Reset();
                    }
                    else if (obj is ObjectWriterSettings)
                    {
                        ObjectWriterSettings setting = obj as ObjectWriterSettings;
                        setting.Reset();
                    }
                    else if (obj is TextureSettings)
                    {
                        TextureSettings setting = obj as TextureSettings;
                        setting.Reset();
                    }
                    else if (obj is FSSetting)
                    {
                        FSSetting setting = obj as FSSetting;
                        setting.Reset();
                    }
                    prpGrdOptions.Refresh();
                }
            }
        }

        /// <summary>
        /// The flip tools, the animation editor and the merge act on the current object, so they
        /// are only enabled when at least one object is loaded. Undo and redo name the change
        /// they take back or do again.
        /// </summary>
        private void tlstiTools_DropDownOpening(object sender, EventArgs e)
        {
            if (mdls != null && mdls.Count > 0)
            {
                this.flipAllTrianglesToolStripMenuItem.Enabled = true;
                this.flipTrianglesWithInverseNormalsToolStripMenuItem.Enabled = true;
                this.animationEditorToolStripMenuItem.Enabled = true;
                this.mergeObjectsToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.flipAllTrianglesToolStripMenuItem.Enabled = false;
                this.flipTrianglesWithInverseNormalsToolStripMenuItem.Enabled = false;
                this.animationEditorToolStripMenuItem.Enabled = false;
                this.mergeObjectsToolStripMenuItem.Enabled = false;
            }
            // Checked each time the menu opens, so the items follow the history's current state.
            this.undoToolStripMenuItem.Enabled = undoRedo.CanUndo();
            // Trim drops the trailing space when the history gives no text, so "&Undo " becomes
            // "&Undo".
            this.undoToolStripMenuItem.Text = ("&Undo " + undoRedo.NextUndoText()).Trim();
            this.redoToolStripMenuItem.Enabled = undoRedo.CanRedo();
            this.redoToolStripMenuItem.Text = ("&Redo " + undoRedo.NextRedoText()).Trim();
        }

        private void flipAllTrianglesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Changes the current object itself; the Geometry message then tells the listeners.
            this.mdls[mdlIndex].FlipTriangles();
            this.UpdatePreview(ObjectChangeLevel.Geometry, "Flip all triangles");
        }

        private void textureConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextureConverterForm texConv = new TextureConverterForm();
            // Modeless and unowned; it takes no object from the window.
            texConv.Show();
        }

        private void tlstiMassTextureEditor_Click(object sender, EventArgs e)
        {
            MassTextureEditorForm texForm = new MassTextureEditorForm(mdls[mdlIndex]);
            // Modeless and owned by the window; it works on the current object.
            texForm.Show(this);
        }

        /// <summary>
        /// This is a one-shot timer. It imports the startup file and then disables itself.
        /// </summary>
        private void tmStartupLoad_Tick(object sender, EventArgs e)
        {
            // The startup file goes through the usual import path with batchCount 0, so it enters
            // the recent-file list.
            this.ImportObject(startupObject);
            this.tmStartupLoad.Enabled = false;
        }

        private void mgrPreview_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is imported.
            Array aFilenames = (Array)e.Data.GetData(DataFormats.FileDrop);
         
            if (aFilenames.Length > 0)
            {
                // While an import is running, the drop does nothing, through ImportObject's busy
                // check.
                this.ImportObject(aFilenames.GetValue(0).ToString());
            }
        }

        /// <summary>
        /// Only file drops are accepted.
        /// </summary>
        private void mgrPreview_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Copy shows the copy cursor and lets DragDrop fire when the files are released.
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The dialog works on a copy, so the preview keeps drawing the object it knows until the
        /// minimized one replaces it.
        /// </summary>
        private void tlstiMinimizeDrawcalls_Click(object sender, EventArgs e)
        {
            ObjectModel minimized = mdls[mdlIndex].Clone();
            MinimizeDrawcallsForm minForm = new MinimizeDrawcallsForm(minimized);
            // Cancel drops the copy and leaves the original object in mdls.
            if (minForm.ShowDialog() == DialogResult.OK)
            {
                // The copy replaces the original in its slot, so the list order and the counter
                // stay the same.
                mdls[mdlIndex] = minimized;
                this.UpdatePreview(ObjectChangeLevel.Geometry, "Minimize drawcalls");
            }
        }

        private void flipTrianglesWithInverseNormalsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Changes the current object itself; the Geometry message then tells the listeners.
            this.mdls[mdlIndex].FlipInverseNormals();
            this.UpdatePreview(ObjectChangeLevel.Geometry, "Flip triangles with inverse normals");
        }

        private void animationEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modeless and owned; the editor works on the current object.
            AnimationEditorForm animEditor = new AnimationEditorForm(mdls[mdlIndex]);
            animEditor.Show(this);
        }

        /// <summary>
        /// The tweaker imports and exports through this window.
        /// </summary>
        private void animationTweakerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AnimationTweakerForm tweaker = new AnimationTweakerForm();
            tweaker.Show(this);
        }

        /// <summary>
        /// The wizard imports and exports through this window and opens the map itself.
        /// </summary>
        private void convertWizardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConvertWizardForm wizard = new ConvertWizardForm();
            wizard.Show(this);
        }

        private void coordinateConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CoordinateConverterForm converter = new CoordinateConverterForm();
            converter.Show(this);
        }

        private void gUIDConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GUIDConverterForm converter = new GUIDConverterForm();
            converter.Show(this);
        }

        private void mDLTweakerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MDLTweakerForm tweaker = new MDLTweakerForm();
            tweaker.Show(this);
        }

        private void mergeObjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The merge form gets the whole list and the current object.
            MergeObjectsForm mergeForm = new MergeObjectsForm(mdls, mdls[mdlIndex]);
            mergeForm.Show(this);
        }

        private void changeHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeHistory history = new ChangeHistory();
            // Modeless and owned, so it stays open next to the window.
            history.Show(this);
        }

        /// <summary>
        /// The restored object comes back as a Revert change, which makes it the current object.
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            undoRedo.Undo();
        }

        private void redoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The object redone comes back through the distributor in the same way as an undo.
            undoRedo.Redo();
        }
    }
}
