using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using GRV11.TextureLib;
using ModelConverterX.ModelLib;
using ModelConverterX.Renderer3D;

namespace EvviRex
{
    public class MainWindow : System.Windows.Forms.Form
    {
        public delegate void ObjectChanged(ObjectModel obj);
        public delegate void ObjectListChanged(List<ObjectModel> objs);
        private enum eLogStatusImage { none, info, warning, error };

        public event ObjectListChanged OnObjectListChanged;
        public event ObjectChanged OnObjectChanged;

        private int mdlIndex = 0;
        private List<ObjectModel> mdls;
        private ObjectReader objReader;
        private ObjectWriter objWriter;
        private Renderer3DHandlerType previewHandler;
        private List<object> settingsList;
        private List<EventLogArgs> eventLogList;
        private Boolean batchMode;

        private string startupObject;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiAbout = new System.Windows.Forms.ToolStripButton();
            this.tlstiManual = new System.Windows.Forms.ToolStripButton();
            this.tlstiOptions = new System.Windows.Forms.ToolStripButton();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPreview = new System.Windows.Forms.TabPage();
            this.tlstView = new System.Windows.Forms.ToolStrip();
            this.tlstiResetView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiShowGrid = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowNormals = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowAttachedObjects = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowBoundingBox = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiWireframe = new System.Windows.Forms.ToolStripButton();
            this.tlstiFaces = new System.Windows.Forms.ToolStripButton();
            this.tlstiTexturedFaces = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiDay = new System.Windows.Forms.ToolStripButton();
            this.tlstiNight = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tlstiLODs = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiAnimationPlay = new System.Windows.Forms.ToolStripButton();
            this.tlstiAnimationBackward = new System.Windows.Forms.ToolStripButton();
            this.tlstiAnimationFrame = new System.Windows.Forms.ToolStripTextBox();
            this.tlstiAnimationForward = new System.Windows.Forms.ToolStripButton();
            this.pnlCopyright = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.picCopyright = new System.Windows.Forms.PictureBox();
            this.mgrPreview = new GRV11.GRControl();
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
            this.lstEventLog = new System.Windows.Forms.ListView();
            this.mnuLogCopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyEntryToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tlstLog = new System.Windows.Forms.ToolStrip();
            this.tlstiSaveLog = new System.Windows.Forms.ToolStripButton();
            this.tlstiClearLog = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmbFilterLog = new System.Windows.Forms.ToolStripComboBox();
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
            this.tmAnim = new System.Windows.Forms.Timer(this.components);
            this.tmAnimFw = new System.Windows.Forms.Timer(this.components);
            this.tmAnimBw = new System.Windows.Forms.Timer(this.components);
            this.tmStartupLoad = new System.Windows.Forms.Timer(this.components);
            this.statusStrip.SuspendLayout();
            this.tlstMain.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPreview.SuspendLayout();
            this.tlstView.SuspendLayout();
            this.pnlCopyright.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyright)).BeginInit();
            this.tlstPreview.SuspendLayout();
            this.tabLog.SuspendLayout();
            this.mnuLogCopy.SuspendLayout();
            this.tlstLog.SuspendLayout();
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
            this.flipTrianglesWithInverseNormalsToolStripMenuItem});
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
            this.tabPreview.Controls.Add(this.tlstView);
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
            // tlstView
            // 
            this.tlstView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlstView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiResetView,
            this.toolStripSeparator15,
            this.tlstiShowGrid,
            this.tlstiShowNormals,
            this.tlstiShowAttachedObjects,
            this.tlstiShowBoundingBox,
            this.toolStripSeparator14,
            this.tlstiWireframe,
            this.tlstiFaces,
            this.tlstiTexturedFaces,
            this.toolStripSeparator16,
            this.tlstiDay,
            this.tlstiNight,
            this.toolStripSeparator17,
            this.toolStripLabel1,
            this.tlstiLODs,
            this.toolStripSeparator7,
            this.tlstiAnimationPlay,
            this.tlstiAnimationBackward,
            this.tlstiAnimationFrame,
            this.tlstiAnimationForward});
            this.tlstView.Location = new System.Drawing.Point(3, 28);
            this.tlstView.Name = "tlstView";
            this.tlstView.Size = new System.Drawing.Size(648, 25);
            this.tlstView.TabIndex = 10;
            // 
            // tlstiResetView
            // 
            this.tlstiResetView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiResetView.Image = global::EvviRex.Properties.Resources.view_fullscreen;
            this.tlstiResetView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiResetView.Name = "tlstiResetView";
            this.tlstiResetView.Size = new System.Drawing.Size(23, 22);
            this.tlstiResetView.Text = "Reset view";
            this.tlstiResetView.Click += new System.EventHandler(this.tlstiResetView_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiShowGrid
            // 
            this.tlstiShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowGrid.Image = global::EvviRex.Properties.Resources.grid;
            this.tlstiShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowGrid.Name = "tlstiShowGrid";
            this.tlstiShowGrid.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowGrid.Text = "Display grid";
            this.tlstiShowGrid.Click += new System.EventHandler(this.tlstiShowGrid_Click);
            // 
            // tlstiShowNormals
            // 
            this.tlstiShowNormals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowNormals.Image = global::EvviRex.Properties.Resources.surfnormal;
            this.tlstiShowNormals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowNormals.Name = "tlstiShowNormals";
            this.tlstiShowNormals.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowNormals.Text = "Display &normals";
            this.tlstiShowNormals.Click += new System.EventHandler(this.tlstiShowNormals_Click);
            // 
            // tlstiShowAttachedObjects
            // 
            this.tlstiShowAttachedObjects.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowAttachedObjects.Image = global::EvviRex.Properties.Resources.attach;
            this.tlstiShowAttachedObjects.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowAttachedObjects.Name = "tlstiShowAttachedObjects";
            this.tlstiShowAttachedObjects.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowAttachedObjects.Text = "Display attached objects";
            this.tlstiShowAttachedObjects.Click += new System.EventHandler(this.tlstiShowAttachedObjects_Click);
            // 
            // tlstiShowBoundingBox
            // 
            this.tlstiShowBoundingBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowBoundingBox.Image = global::EvviRex.Properties.Resources.icon_main_wireframe;
            this.tlstiShowBoundingBox.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowBoundingBox.Name = "tlstiShowBoundingBox";
            this.tlstiShowBoundingBox.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowBoundingBox.Text = "toolStripButton1";
            this.tlstiShowBoundingBox.ToolTipText = "Display boundingbox";
            this.tlstiShowBoundingBox.Click += new System.EventHandler(this.tlstiShowBoundingBox_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiWireframe
            // 
            this.tlstiWireframe.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiWireframe.Image = global::EvviRex.Properties.Resources.wireframe;
            this.tlstiWireframe.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiWireframe.Name = "tlstiWireframe";
            this.tlstiWireframe.Size = new System.Drawing.Size(23, 22);
            this.tlstiWireframe.Text = "Wireframe render mode";
            this.tlstiWireframe.Click += new System.EventHandler(this.tlstiWireframe_Click);
            // 
            // tlstiFaces
            // 
            this.tlstiFaces.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiFaces.Image = global::EvviRex.Properties.Resources.coloured_cube1;
            this.tlstiFaces.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiFaces.Name = "tlstiFaces";
            this.tlstiFaces.Size = new System.Drawing.Size(23, 22);
            this.tlstiFaces.Text = "Faces render mode";
            this.tlstiFaces.Click += new System.EventHandler(this.tlstiFaces_Click);
            // 
            // tlstiTexturedFaces
            // 
            this.tlstiTexturedFaces.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiTexturedFaces.Image = global::EvviRex.Properties.Resources.textured_cube1;
            this.tlstiTexturedFaces.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiTexturedFaces.Name = "tlstiTexturedFaces";
            this.tlstiTexturedFaces.Size = new System.Drawing.Size(23, 22);
            this.tlstiTexturedFaces.Text = "Textured faces render mode";
            this.tlstiTexturedFaces.Click += new System.EventHandler(this.tlstiTexturedFaces_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiDay
            // 
            this.tlstiDay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiDay.Image = global::EvviRex.Properties.Resources.sun;
            this.tlstiDay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiDay.Name = "tlstiDay";
            this.tlstiDay.Size = new System.Drawing.Size(23, 22);
            this.tlstiDay.Text = "Render &day";
            this.tlstiDay.Click += new System.EventHandler(this.tlstiDay_Click);
            // 
            // tlstiNight
            // 
            this.tlstiNight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiNight.Image = global::EvviRex.Properties.Resources.moon;
            this.tlstiNight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiNight.Name = "tlstiNight";
            this.tlstiNight.Size = new System.Drawing.Size(23, 22);
            this.tlstiNight.Text = "Render &night";
            this.tlstiNight.Click += new System.EventHandler(this.tlstiNight_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(30, 22);
            this.toolStripLabel1.Text = "LOD";
            // 
            // tlstiLODs
            // 
            this.tlstiLODs.Name = "tlstiLODs";
            this.tlstiLODs.Size = new System.Drawing.Size(75, 25);
            this.tlstiLODs.ToolTipText = "Set LOD to display in preview";
            this.tlstiLODs.DropDownClosed += new System.EventHandler(this.tlstiLODs_DropDownClosed);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiAnimationPlay
            // 
            this.tlstiAnimationPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAnimationPlay.Image = global::EvviRex.Properties.Resources.media_playback_start;
            this.tlstiAnimationPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAnimationPlay.Name = "tlstiAnimationPlay";
            this.tlstiAnimationPlay.Size = new System.Drawing.Size(23, 22);
            this.tlstiAnimationPlay.Text = "toolStripButton1";
            this.tlstiAnimationPlay.ToolTipText = "Play animation";
            this.tlstiAnimationPlay.Click += new System.EventHandler(this.tlstiAnimationPlay_Click);
            // 
            // tlstiAnimationBackward
            // 
            this.tlstiAnimationBackward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAnimationBackward.Image = global::EvviRex.Properties.Resources.media_seek_backward;
            this.tlstiAnimationBackward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAnimationBackward.Name = "tlstiAnimationBackward";
            this.tlstiAnimationBackward.Size = new System.Drawing.Size(23, 22);
            this.tlstiAnimationBackward.Text = "toolStripButton2";
            this.tlstiAnimationBackward.ToolTipText = "Decrease animation frame";
            this.tlstiAnimationBackward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationBackward_MouseUp);
            this.tlstiAnimationBackward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationBackward_MouseDown);
            // 
            // tlstiAnimationFrame
            // 
            this.tlstiAnimationFrame.Name = "tlstiAnimationFrame";
            this.tlstiAnimationFrame.Size = new System.Drawing.Size(50, 25);
            this.tlstiAnimationFrame.Text = "0.0";
            this.tlstiAnimationFrame.ToolTipText = "Animation frame";
            this.tlstiAnimationFrame.Validated += new System.EventHandler(this.tlstiAnimationFrame_Validated);
            this.tlstiAnimationFrame.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tlstiAnimationFrame_KeyPress);
            // 
            // tlstiAnimationForward
            // 
            this.tlstiAnimationForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAnimationForward.Image = global::EvviRex.Properties.Resources.media_seek_forward;
            this.tlstiAnimationForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAnimationForward.Name = "tlstiAnimationForward";
            this.tlstiAnimationForward.Size = new System.Drawing.Size(23, 22);
            this.tlstiAnimationForward.Text = "toolStripButton3";
            this.tlstiAnimationForward.ToolTipText = "Increase animation frame";
            this.tlstiAnimationForward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationForward_MouseUp);
            this.tlstiAnimationForward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationForward_MouseDown);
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
            this.mgrPreview.Text = "GRControl #1";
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
            this.tabLog.Controls.Add(this.lstEventLog);
            this.tabLog.Controls.Add(this.tlstLog);
            this.tabLog.Location = new System.Drawing.Point(4, 4);
            this.tabLog.Name = "tabLog";
            this.tabLog.Padding = new System.Windows.Forms.Padding(3);
            this.tabLog.Size = new System.Drawing.Size(654, 432);
            this.tabLog.TabIndex = 1;
            this.tabLog.Text = "Event log";
            this.tabLog.UseVisualStyleBackColor = true;
            // 
            // lstEventLog
            // 
            this.lstEventLog.ContextMenuStrip = this.mnuLogCopy;
            this.lstEventLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstEventLog.FullRowSelect = true;
            this.lstEventLog.GridLines = true;
            this.lstEventLog.Location = new System.Drawing.Point(3, 28);
            this.lstEventLog.MultiSelect = false;
            this.lstEventLog.Name = "lstEventLog";
            this.lstEventLog.Size = new System.Drawing.Size(648, 401);
            this.lstEventLog.TabIndex = 11;
            this.lstEventLog.UseCompatibleStateImageBehavior = false;
            this.lstEventLog.View = System.Windows.Forms.View.Details;
            // 
            // mnuLogCopy
            // 
            this.mnuLogCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyEntryToClipboardToolStripMenuItem});
            this.mnuLogCopy.Name = "mnuLogCopy";
            this.mnuLogCopy.Size = new System.Drawing.Size(200, 26);
            this.mnuLogCopy.Opening += new System.ComponentModel.CancelEventHandler(this.mnuLogCopy_Opening);
            // 
            // copyEntryToClipboardToolStripMenuItem
            // 
            this.copyEntryToClipboardToolStripMenuItem.Name = "copyEntryToClipboardToolStripMenuItem";
            this.copyEntryToClipboardToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.copyEntryToClipboardToolStripMenuItem.Text = "&Copy entry to clipboard";
            this.copyEntryToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyEntryToClipboardToolStripMenuItem_Click);
            // 
            // tlstLog
            // 
            this.tlstLog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlstLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiSaveLog,
            this.tlstiClearLog,
            this.toolStripSeparator1,
            this.cmbFilterLog});
            this.tlstLog.Location = new System.Drawing.Point(3, 3);
            this.tlstLog.Name = "tlstLog";
            this.tlstLog.Size = new System.Drawing.Size(648, 25);
            this.tlstLog.TabIndex = 10;
            this.tlstLog.Text = "tlstLog";
            // 
            // tlstiSaveLog
            // 
            this.tlstiSaveLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiSaveLog.Image = global::EvviRex.Properties.Resources.accessories_text_editor;
            this.tlstiSaveLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiSaveLog.Name = "tlstiSaveLog";
            this.tlstiSaveLog.Size = new System.Drawing.Size(23, 22);
            this.tlstiSaveLog.Text = "Save event log to file";
            this.tlstiSaveLog.Click += new System.EventHandler(this.tlstiSaveLog_Click);
            // 
            // tlstiClearLog
            // 
            this.tlstiClearLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiClearLog.Image = global::EvviRex.Properties.Resources.edit_clear;
            this.tlstiClearLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiClearLog.Name = "tlstiClearLog";
            this.tlstiClearLog.Size = new System.Drawing.Size(23, 22);
            this.tlstiClearLog.Text = "Clear event log";
            this.tlstiClearLog.Click += new System.EventHandler(this.tlstiClearLog_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // cmbFilterLog
            // 
            this.cmbFilterLog.Items.AddRange(new object[] {
            "Any",
            "Info",
            "Warning",
            "Error"});
            this.cmbFilterLog.Name = "cmbFilterLog";
            this.cmbFilterLog.Size = new System.Drawing.Size(121, 25);
            this.cmbFilterLog.Text = "Set event log filter level";
            this.cmbFilterLog.TextChanged += new System.EventHandler(this.cmbFilterLog_TextChanged);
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
            // tmAnim
            // 
            this.tmAnim.Tick += new System.EventHandler(this.tmAnim_Tick);
            // 
            // tmAnimFw
            // 
            this.tmAnimFw.Interval = 50;
            this.tmAnimFw.Tick += new System.EventHandler(this.tmAnimFw_Tick);
            // 
            // tmAnimBw
            // 
            this.tmAnimBw.Interval = 50;
            this.tmAnimBw.Tick += new System.EventHandler(this.tmAnimBw_Tick);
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
            this.tlstView.ResumeLayout(false);
            this.tlstView.PerformLayout();
            this.pnlCopyright.ResumeLayout(false);
            this.pnlCopyright.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyright)).EndInit();
            this.tlstPreview.ResumeLayout(false);
            this.tlstPreview.PerformLayout();
            this.tabLog.ResumeLayout(false);
            this.tabLog.PerformLayout();
            this.mnuLogCopy.ResumeLayout(false);
            this.tlstLog.ResumeLayout(false);
            this.tlstLog.PerformLayout();
            this.tabOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel ststiStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar ststiProgressBar;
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
        public GRV11.GRControl mgrPreview;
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
        private System.Windows.Forms.ToolStrip tlstLog;
        private System.Windows.Forms.ToolStripButton tlstiSaveLog;
        private System.Windows.Forms.ToolStripButton tlstiClearLog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripComboBox cmbFilterLog;
        private System.Windows.Forms.ListView lstSettings;
        private System.Windows.Forms.PropertyGrid prpGrdOptions;
        private System.ComponentModel.BackgroundWorker bwImporter;
        private System.ComponentModel.BackgroundWorker bwExporter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ListView lstEventLog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.Timer tmAnim;
        private System.Windows.Forms.ToolStripButton tlstiAnimationPlay;
        private System.Windows.Forms.ToolStripButton tlstiAnimationBackward;
        private System.Windows.Forms.ToolStripButton tlstiAnimationForward;
        private System.Windows.Forms.ToolStripTextBox tlstiAnimationFrame;
        private System.Windows.Forms.Timer tmAnimFw;
        private System.Windows.Forms.Timer tmAnimBw;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton tlstiAttachedObjectEditor;
        private System.Windows.Forms.ToolStripButton tlstiManual;
        private System.Windows.Forms.ToolStripButton tlstiLOD;
        private System.Windows.Forms.ToolStripButton tlstiListObjects;
        private System.Windows.Forms.ToolStripStatusLabel ststiObjectCount;
        private System.Windows.Forms.ToolStripMenuItem xMLPlacementToSHPConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xMLApronToSurfaceTypeConverterToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip mnuLogCopy;
        private System.Windows.Forms.ToolStripMenuItem copyEntryToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tlstiOptions;
        private System.Windows.Forms.ToolStripButton tlstiHierarchy;
        private System.Windows.Forms.ToolStripButton tlstiReport;
        private System.Windows.Forms.ToolStripMenuItem missingTextureFinderToolStripMenuItem;
        private System.Windows.Forms.Button cmdRestore;
        private System.Windows.Forms.Panel pnlCopyright;
        private System.Windows.Forms.PictureBox picCopyright;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStrip tlstView;
        private System.Windows.Forms.ToolStripButton tlstiResetView;
        private System.Windows.Forms.ToolStripButton tlstiShowGrid;
        private System.Windows.Forms.ToolStripButton tlstiShowAttachedObjects;
        private System.Windows.Forms.ToolStripButton tlstiShowNormals;
        private System.Windows.Forms.ToolStripButton tlstiShowBoundingBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tlstiLODs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripButton tlstiWireframe;
        private System.Windows.Forms.ToolStripButton tlstiFaces;
        private System.Windows.Forms.ToolStripButton tlstiTexturedFaces;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripButton tlstiDay;
        private System.Windows.Forms.ToolStripButton tlstiNight;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem flipAllTrianglesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textureConverterToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tlstiMassTextureEditor;
        private System.Windows.Forms.Timer tmStartupLoad;
        private System.Windows.Forms.ToolStripButton tlstiMinimizeDrawcalls;
        private System.Windows.Forms.ToolStripMenuItem flipTrianglesWithInverseNormalsToolStripMenuItem;

        private void RaiseObjectListChangedEvent()
        {
            RaiseObjectListChangedEvent(mdls);
        }
        
        private void RaiseObjectListChangedEvent(List<ObjectModel> list)
        {
            if (OnObjectListChanged != null)
                OnObjectListChanged(list);
        }

        private void RaiseObjectChangedEvent()
        {
            if (mdls != null && mdls.Count > 0)
            {
                RaiseObjectChangedEvent(mdls[mdlIndex]);
            }
            else
            {
                RaiseObjectChangedEvent(null);
            }
        }

        private void RaiseObjectChangedEvent(ObjectModel obj)
        {
            if (OnObjectChanged != null)
                OnObjectChanged(obj);
        }

        /// <summary>
        /// The order of steps matters. InitializeComponent must run first so the controls exist
        /// before handlers are attached. eventLogList must be created before
        /// cmbFilterLog.SelectedIndex is set, because that change raises TextChanged, which calls
        /// RefreshEventLog and reads the list.
        /// </summary>
        public MainWindow(string[] args)
        {
            this.InitializeComponent();
            // Log
            eventLogList = new List<EventLogArgs>();
            // Index 0 is "Any", so the log starts unfiltered.
            this.cmbFilterLog.SelectedIndex = 0;

            // Renderer
            previewHandler = new Renderer3DHandlerType();
            previewHandler.OnLogMessage += new Renderer3DHandlerType.EventLogMessageHandler(this.AddEventLog);
            
            // The preview control forwards its OpenGL start, mouse, key and paint events to the
            // renderer handler. The handler therefore has to exist before these lines.
            this.mgrPreview.OpenGLStarted += new GRV11.GRControl.DelegateOpenGLStarted(previewHandler.OpenGLStarted);
            this.mgrPreview.MouseMove += new MouseEventHandler(previewHandler.MouseMove);
            this.mgrPreview.MouseWheel += new MouseEventHandler(previewHandler.MouseWheel);
            this.mgrPreview.KeyPress += new KeyPressEventHandler(previewHandler.KeyPress);
            this.mgrPreview.Paint += new PaintEventHandler(previewHandler.Paint);

            // Writer and reader
            objWriter = new ObjectWriter();
            objReader = new ObjectReader();
            objReader.OnLogMessage += new ObjectReader.EventLogMessageHandler(this.AddEventLog);
            objReader.OnProgressMessage += new ObjectReader.ProgressMessageHandler(this.UpdateProgressBar);
            objWriter.OnLogMessage += new ObjectWriter.EventLogMessageHandler(this.AddEventLog);
            objWriter.OnProgressMessage += new ObjectWriter.ProgressMessageHandler(this.UpdateProgressBar);

            batchMode = false;

            // Options
            this.InitOptions();

            this.UpdateEnabled();
            this.mgrPreview.Refresh();

            // Only the first command-line argument is used as a file to load; any others are
            // ignored.
            if (args.Length > 0)
            {
                // The import is not started here. tmStartupLoad fires after its 1000 ms interval,
                // once the window and the OpenGL control are up, and then loads startupObject.
                this.tmStartupLoad.Enabled = true;
                this.startupObject = args[0];  
            }
        }

        #region Main menu
        /// <summary>
        /// Returns null when the user cancels. The chosen filter index is stored as LastWriterIndex
        /// so the next export offers the same writer.
        /// </summary>
        ExporterParameters SelectFileToExport()
        {
            ModelConverterXSetting conv = new ModelConverterXSetting();

            ExporterParameters retparam = new ExporterParameters();
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Filter = objWriter.getFilterString(); ;
            saveFileDialog.FilterIndex = conv.LastWriterIndex;

            // The starting folder and name come from the current object, not from LastFile.
            // LastFile only has to exist for them to be filled in.
            if (File.Exists(conv.LastFile))
            {
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(mdls[mdlIndex].FilePath);
                saveFileDialog.FileName = mdls[mdlIndex].GetFilename();
            }

            if (DialogResult.OK == saveFileDialog.ShowDialog())
            {
                retparam.FileName = saveFileDialog.FileName;
                retparam.ExporterIndex = saveFileDialog.FilterIndex;
                conv.LastWriterIndex = saveFileDialog.FilterIndex;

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

            openFileDialog.Filter = objReader.getFilterString();
            openFileDialog.FilterIndex = conv.LastReaderIndex;

            if (File.Exists(conv.LastFile))
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(conv.LastFile);
            }

            if (DialogResult.OK == openFileDialog.ShowDialog())
            {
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
            ImportObject(sender.ToString());
        }
        #endregion

        #region Preview
        private void RefreshPreview()
        {
            this.mgrPreview.Refresh();
        }

        /// <summary>
        /// Fits the camera to the current object's bounding box. With no objects loaded it only
        /// repaints.
        /// </summary>
        private void ResetPreview()
        {
            if (mdls != null && mdls.Count > 0 && mdls[mdlIndex] != null)
            {
                previewHandler.ResetView(mdls[mdlIndex].GetBoundingBox());
            }
            RefreshPreview();
           }

        private void UpdatePreview()
        {
            if (mdls != null && mdls.Count > 0)
            {
                previewHandler.ObjectModel = mdls[mdlIndex];
            }
            RefreshPreview();
        }

        private void SetPreview()
        {
            SetPreview(this.mdlIndex);
        }

        /// <summary>
        /// An index of -1 means "nothing loaded". In that case the preview and counter are cleared,
        /// and listeners get null for both the list and the current object. Any other index must be
        /// valid in mdls.
        /// </summary>
        private void SetPreview(int index)
        {
            if (index != -1)
            {
                // The counter is one-based, so index 0 of 5 objects shows "1/5".
                this.ststiObjectCount.Text = (index + 1) + "/" + mdls.Count;
                previewHandler.ObjectModel = mdls[index];

                // The LOD box is rebuilt for each object. SelectedIndex is moved on every pass, so
                // the LOD listed last ends up selected and shown.
                this.tlstiLODs.Items.Clear();
                foreach (int lod in mdls[index].GetLODs())
                {
                    this.tlstiLODs.Items.Add(lod);
                    tlstiLODs.SelectedIndex = tlstiLODs.Items.Count - 1;
                }
                // The renderer's LOD is taken from the combo selection, so it always matches what
                // the box displays.
                previewHandler.LOD = (int)tlstiLODs.SelectedItem;
            }
            else
            {
                previewHandler.ObjectModel = null;
                this.ststiObjectCount.Text = "";


                RaiseObjectListChangedEvent(null);
                RaiseObjectChangedEvent(null);
            }

            ResetPreview();
        }

        private void SCASMMacroToXMLPlacementConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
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
            previewHandler.SaveImage(filename);
        }
        #endregion

        private void tlstiAbout_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog(this);
        }

        #region Batch convert
        /// <summary>
        /// Multiselect is on. The result is the full list of chosen paths, or null on cancel.
        /// </summary>
        string[] SelectBatchConvertFiles()
        {
            ModelConverterXSetting conv = new ModelConverterXSetting();

            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = objReader.getFilterString();
            openFileDialog.FilterIndex = 0;
            openFileDialog.Multiselect = true;

            if (File.Exists(conv.BatchLastFile))
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(conv.BatchLastFile);
            }

            if (DialogResult.OK == openFileDialog.ShowDialog())
            {
                return openFileDialog.FileNames;
            }
            else
            {
                return null;
            }
        }
        #endregion

        private void ClearEventLog()
        {
            eventLogList.Clear();
            RefreshEventLog();
        }

        /// <summary>
        /// Batch conversion imports and exports each file in turn, on the UI thread, and waits for
        /// every background job to finish.
        /// </summary>
        private void tlstiBatchConvert_Click(object sender, EventArgs e)
        {
            BatchConvertForm batchForm = new BatchConvertForm(objWriter.getWriterStrings());

            if (DialogResult.OK != batchForm.ShowDialog())
            {
                return;
            }

            ModelConverterXSetting conv = new ModelConverterXSetting();
            string[] files = SelectBatchConvertFiles();
            if (files == null)
            {
                return;
            }

            // batchMode stops the per-file status reset and log autosave in UpdateFormAfterExport
            // and UpdateFormAfterImport. The log is cleared once here so that it collects messages
            // from every file in the batch.
            batchMode = true;
            ClearEventLog();
            conv.BatchOutputFolder = batchForm.outputFolder;
            // The first selected file is remembered so the next batch dialog opens in the same
            // folder.
            conv.BatchLastFile = files[0];
            conv.Save();

            for (int i = 0; i < files.Length; i++)
            {
                String filename = files[i];
                // A non-zero batchCount makes the import keep the log, skip the recently-used
                // list, and show "Importing object N".
                ImportObject(filename, i + 1);

                // Waits for the importer while still pumping messages.
                // bwImporter_RunWorkerCompleted runs on the UI thread and sets mdls, so without
                // DoEvents this loop would never see the result.
                while (this.bwImporter.IsBusy)
                {
                    Application.DoEvents();
                }

                //add a lod
                if (batchForm.EmptyLOD != -1)
                {
                    foreach (ObjectModel obj in mdls)
                    {
                        ModelPart part = new ModelPart();
                        part.LOD = batchForm.EmptyLOD;
                        part.EmptyLOD = true;
                        obj.RootNode.Children.Add(part);
                    }
                }

                ExporterParameters param = new ExporterParameters();
                // The output name is the input's base name inside the output folder. For example,
                // "C:\in\hangar.mdl" becomes "<out>\hangar"; the writer adds the extension.
                param.FileName = batchForm.outputFolder + "\\" + Path.GetFileNameWithoutExtension(filename);
                param.ExporterIndex = batchForm.selectedWriterIndex;
                param.Batch = true;

                UpdateFormBeforeExport(i + 1);
                bwExporter.RunWorkerAsync(param);

                // Same wait as for the importer, so the next file is not imported while this
                // export is still writing mdls.
                while (this.bwExporter.IsBusy)
                {
                    Application.DoEvents();
                }

                // Each object gets a preview image named after the object, "<out>\<Name>.jpg". The
                // camera is reset to that object's bounding box first.
                if (conv.AutoSavePreview)
                {
                    foreach (ObjectModel obj in mdls)
                    {
                        previewHandler.ObjectModel = obj;
                        previewHandler.ResetView(obj.GetBoundingBox());
                        this.mgrPreview.Refresh();

                        string imagefilename = batchForm.outputFolder + "\\" + obj.Name + ".jpg";
                        previewHandler.SaveImage(imagefilename);
                    }
                }
            }

            // In batch mode the log is saved once, for all files together, as batch_log.txt in the
            // output folder.
            if (conv.AutoSaveEventLog)
            {
                string filename = batchForm.outputFolder + "\\batch_log.txt";
                WriteEventLogToFile(filename);
            }

            // After a batch the loaded objects are dropped and the preview is cleared. The window
            // then looks as if nothing had been imported.
            batchMode = false;
            mdls = null;
            SetPreview(-1);
            UpdateFormAfterImport();
        }

        private void tlstiClearLog_Click(object sender, EventArgs e)
        {
            ClearEventLog();
        }

        /// <summary>
        /// When AutoSavePreview is on, the preview image is saved before the export starts. It goes
        /// next to the output file with a .jpg extension, for example "x.bgl" gives "x.jpg".
        /// </summary>
        private void tlstiExport_Click(object sender, EventArgs e)
        {
            ExporterParameters param = SelectFileToExport();
            ModelConverterXSetting conv = new ModelConverterXSetting();

            if (null != param)
            {
                if (conv.AutoSavePreview)
                {
                    string filename = System.IO.Path.ChangeExtension(param.FileName, "jpg");
                    SavePreview(filename);
                }
                UpdateFormBeforeExport();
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
            ModelConverterXSettings conv = new ModelConverterXSettings();
            this.tlstiImport.DropDownItems.Clear();
            foreach (String filename in conv.GetRecentlyUsedFiles())
            {
                if (File.Exists(filename))
                {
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
            if (mdlIndex < mdls.Count - 1)
            {
                mdlIndex++;
            }
            else
            {
                mdlIndex = 0;
            }

            RaiseObjectChangedEvent();
            SetPreview(mdlIndex);
            RefreshEventLog();
        }

        private void tlstiObjectInformation_Click(object sender, EventArgs e)
        {
            ObjectInformationForm frmObjInfo = new ObjectInformationForm(mdls[mdlIndex]);
            // The information form follows later object switches through OnObjectChanged.
            this.OnObjectChanged += new ObjectChanged(frmObjInfo.SetObject);
            frmObjInfo.Show(this);
        }

        /// <summary>
        /// Steps to the previous object and wraps from the first to the last.
        /// </summary>
        private void tlstiPreviousObject_Click(object sender, EventArgs e)
        {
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
            RefreshEventLog();
        }

        private void tlstiResetView_Click(object sender, EventArgs e)
        {
            ResetPreview();
        }

        /// <summary>
        /// Writes the log as tab-separated text. Non-info entries get an extra empty field before
        /// the message. The file is overwritten, not appended.
        /// </summary>
        private void WriteEventLogToFile(string filename)
        {
            StreamWriter strWriter = new StreamWriter(filename, false);
            foreach (EventLogArgs args in eventLogList)
            {
                if (args.level == EventLogArgs.EventLogLevel.info)
                {
                    strWriter.WriteLine("{0}\t{1}\t{2}\t{3}", args.time.ToShortTimeString(), args.sender,
                        Enum.GetName(typeof(EventLogArgs.EventLogLevel), args.level), args.message);
                }
                else
                {
                    strWriter.WriteLine("{0}\t{1}\t{2}\t\t{3}", args.time.ToShortTimeString(), args.sender,
                        Enum.GetName(typeof(EventLogArgs.EventLogLevel), args.level), args.message);
                }
            }
            strWriter.Close();
        }
        
        private void tlstiSaveLog_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Text file (*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 0;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                WriteEventLogToFile(saveFileDialog1.FileName);
            }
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
                this.SavePreview(saveFileDialog.FileName);
            }
        }

        private void tlstiShowAttachedObjects_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();
            setting.ShowAttachedObjects = !setting.ShowAttachedObjects;
            tlstiShowAttachedObjects.Checked = !tlstiShowAttachedObjects.Checked;
            this.mgrPreview.Refresh();
        }

        private void tlstiShowGrid_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();
            setting.ShowGrid = !setting.ShowGrid;
            tlstiShowGrid.Checked = !tlstiShowGrid.Checked;
            this.mgrPreview.Refresh();
        }

        private void tlstiShowNormals_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();
            setting.ShowNormals = !setting.ShowNormals;
            // The button state is read back from the setting here, while the grid, attachment and
            // bounding-box toggles flip the button's own state.
            this.tlstiShowNormals.Checked = setting.ShowNormals;

            this.RefreshPreview();
        }

        private void tlstiTextures_Click(object sender, EventArgs e)
        {
            MaterialEditorForm matEditorForm = new MaterialEditorForm(mdls[mdlIndex]);
            this.OnObjectChanged += new ObjectChanged(matEditorForm.UpdateList);
            matEditorForm.OnSelectedMaterialChanged += new MaterialEditorForm.SelectedMaterialChanged(previewHandler.SetHighlightedMaterial);
            matEditorForm.OnRequestPreviewRedraw += new MaterialEditorForm.RequestPreviewRedraw(this.UpdatePreview);
            matEditorForm.Show(this);
        }

        private void tlstiTools_ButtonClick(object sender, EventArgs e)
        {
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
            MoveDialog moveForm = new MoveDialog();

            if (moveForm.ShowDialog(this) == DialogResult.OK)
            {
                mdls[mdlIndex].Move(moveForm.move_x, moveForm.move_y, moveForm.move_z);
                SetPreview(mdlIndex);
            }
        }

        private void tlstiTransformRotate_Click(object sender, EventArgs e)
        {
            tlstiTransform.Image = this.tlstiTransformRotate.Image;
            RotateDialog rotateDialog = new RotateDialog();

            if (rotateDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The arguments go in x, z, y order, not x, y, z.
                mdls[mdlIndex].Rotate(rotateDialog.rotate_x, rotateDialog.rotate_z, rotateDialog.rotate_y);
                SetPreview(mdlIndex);
            }
        }

        private void tlstiTransformScale_Click(object sender, EventArgs e)
        {
            tlstiTransform.Image = this.tlstiTransformScale.Image;
            ScaleDialog scaleForm = new ScaleDialog(mdls[mdlIndex].GetBoundingBox());

            if (scaleForm.ShowDialog(this) == DialogResult.OK)
            {
                mdls[mdlIndex].Scale(scaleForm.scale_x, scaleForm.scale_y, scaleForm.scale_z);
                SetPreview(mdlIndex);
            }
        }

        /// <summary>
        /// Brings button states in line with the loaded objects and the stored renderer settings.
        /// Call it after anything that changes mdls or those settings.
        /// </summary>
        private void UpdateEnabled()
        {
            //update objectref buttons
            if (mdls == null || mdls.Count < 2)
            {
                this.tlstiNextObject.Enabled = false;
                this.tlstiPreviousObject.Enabled = false;
            }
            else
            {
                this.tlstiNextObject.Enabled = true;
                this.tlstiPreviousObject.Enabled = true;
            }

            if (mdls != null && mdls.Count > 0 && mdls[mdlIndex] != null)
            {
                this.tlstiResetView.Enabled = true;
                this.tlstiObjectInformation.Enabled = true;
                this.tlstiTextures.Enabled = true;
                this.tlstiMassTextureEditor.Enabled = true;
                this.tlstiMinimizeDrawcalls.Enabled = true;
                this.tlstiAttachedObjectEditor.Enabled = true;
                this.tlstiTransform.Enabled = true;
                this.tlstiExport.Enabled = true;
                this.tlstiSavePreviewImage.Enabled = true;
                this.tlstiReport.Enabled = true;
                this.tlstiLOD.Enabled = true;
                this.tlstiListObjects.Enabled = true;
            }
            else
            {
                this.tlstiResetView.Enabled = false;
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

            //update preview buttons
            Renderer3DSettings setting = new Renderer3DSettings();

            this.tlstiShowNormals.Checked = setting.ShowNormals;
            this.tlstiShowAttachedObjects.Checked = setting.ShowAttachedObjects;
            this.tlstiShowGrid.Checked = setting.ShowGrid;
            this.tlstiShowBoundingBox.Checked = setting.ShowBoundingBox;

            if (setting.RenderMode == RenderMode.Wireframe)
            {
                this.tlstiWireframe.Checked = true;
                this.tlstiFaces.Checked = false;
                this.tlstiTexturedFaces.Checked = false;
            }
            else if (setting.RenderMode == RenderMode.Faces)
            {
                this.tlstiWireframe.Checked = false;
                this.tlstiFaces.Checked = true;
                this.tlstiTexturedFaces.Checked = false;
            }
            else
            {
                this.tlstiWireframe.Checked = false;
                this.tlstiFaces.Checked = false;
                this.tlstiTexturedFaces.Checked = true;
            }

            if (setting.RenderTime == RenderTime.Day)
            {
                this.tlstiDay.Checked = true;
                this.tlstiNight.Checked = false;
            }
            else
            {
                this.tlstiDay.Checked = false;
                this.tlstiNight.Checked = true;
            }

            // Saving the log is only offered when there are entries.
            if (this.eventLogList.Count > 0)
            {
                this.tlstiSaveLog.Enabled = true;
            }
            else
            {
                this.tlstiSaveLog.Enabled = false;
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

            this.ststiProgressBar.Visible = false;
            pnlCopyright.Visible = false;
            RefreshEventLog();
            UpdatePreview();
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
                mdlIndex = 0;
                SetPreview(mdlIndex);
            }
            else
            {
                this.Text = "ModelConverterX";
            }

            RaiseObjectChangedEvent();
            UpdateEnabled();
            RefreshEventLog();
        }

        private void UpdateFormBeforeExport()
        {
            UpdateFormBeforeExport(0);
        }

        /// <summary>
        /// A batchCount of 0 means a single export. Higher values number the object in the status
        /// text.
        /// </summary>
        private void UpdateFormBeforeExport(int batchCount)
        {
            this.ststiStatusLabel.Image = global::EvviRex.Properties.Resources.throbber;
            pnlCopyright.Visible = true;
            if (batchCount == 0)
            {
                this.ststiStatusLabel.Text = "Exporting...";
            }
            else
            {
                this.ststiStatusLabel.Text = "Exporting object " + batchCount + "...";
            }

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
            ModelConverterXSettings settings = new ModelConverterXSettings();

            this.Text = "ModelConverterX - " + Path.GetFileName(fileName);

            conv.LastFile = fileName;
            conv.Save();

            if (batchCount == 0)
            {
                settings.SetRecentlyUsedFile(fileName);
            }

            this.ststiStatusLabel.Image = global::EvviRex.Properties.Resources.throbber;
            if (batchCount == 0)
            {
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

            // Animation is stopped and rewound to frame 0 so the new object does not start
            // mid-animation.
            previewHandler.Time = 0;
            tmAnim.Enabled = false;
            tlstiAnimationPlay.Image = global::EvviRex.Properties.Resources.media_playback_start;
            tlstiAnimationFrame.Text = previewHandler.Time.ToString("0.0");

            // The previous objects are cleared from the preview while the import is running.
            SetPreview(-1);
        }

        private void UpdateLogStatusImage(EventLogArgs.EventLogLevel logStatus)
        {
            switch (logStatus)
            {
                case EventLogArgs.EventLogLevel.info:
                    ststiLogStatus.Image = global::EvviRex.Properties.Resources.dialog_information;
                    ststiLogStatus.ToolTipText = "There is information in the event log";
                    break;
                case EventLogArgs.EventLogLevel.warning:
                    ststiLogStatus.Image = global::EvviRex.Properties.Resources.dialog_warning;
                    ststiLogStatus.ToolTipText = "There are warnings in the event log";
                    break;
                case EventLogArgs.EventLogLevel.error:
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
        private void AddEventLog(EventLogArgs args)
        {
            eventLogList.Add(args);
        }

        /// <summary>
        /// Runs on whichever thread the reader or writer reports from. ReportProgress hands the
        /// value to the UI thread through ProgressChanged. The percentage is a 0–1 fraction scaled
        /// to 0–100, so 0.42 becomes 42.
        /// </summary>
        private void UpdateProgressBar(ProgressArgs args)
        {
            if (bwImporter.IsBusy)
            {
                bwImporter.ReportProgress((int)(args.percentage * 100));
            }

            if (bwExporter.IsBusy)
            {
                bwExporter.ReportProgress((int)(args.percentage * 100));
            }
        }
        #endregion
       
        #region Background workers
        /// <summary>
        /// Runs on a worker thread. A batch with several objects writes into the target's
        /// directory. A single object is written to the given file name.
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
                        objWriter.write(Path.GetDirectoryName(param.FileName), mdls, param.ExporterIndex);
                    }
                    else if (mdls.Count == 1)
                    {
                        objWriter.write(param.FileName, mdls[mdlIndex], param.ExporterIndex);
                    }
                }
                else
                {
                    objWriter.write(param.FileName, mdls[mdlIndex], param.ExporterIndex);
                }
            }
            catch (Exception err)
            {
                ErrorHandler errH = new ErrorHandler(err, "An error occured during exporting the selected file");
                errH.ShowDialog();
            }
        }

        private void bwExporter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.ststiProgressBar.Value = e.ProgressPercentage;
        }

        private void bwExporter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpdateFormAfterExport();
        }

        /// <summary>
        /// If reading throws, e.Result stays null. RunWorkerCompleted then sets mdls to null and
        /// the form updates as empty.
        /// </summary>
        private void bwImporter_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = objReader.read((string)e.Argument);
            }
            catch (Exception err)
            {
                ErrorHandler errH = new ErrorHandler(err, "An error occured during importing the selected file");
                errH.ShowDialog();
            }
        }

        private void bwImporter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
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
                mdls.Sort(ObjectModel.NameComparison);
            }

            RaiseObjectListChangedEvent();
            UpdateFormAfterImport();
        }

        private void ImportObject(string filename)
        {
            ImportObject(filename, 0);
        }

        private void ImportObject(string filename, int batchCount)
        {
            UpdateFormBeforeImport(filename, batchCount);
            bwImporter.RunWorkerAsync(filename);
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
            if (lstSettings.SelectedIndices.Count > 0)
            {
                prpGrdOptions.SelectedObject = settingsList[lstSettings.SelectedIndices[0]];
            }
        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys before the focused control. Ctrl+letter arrives
        /// as a control character equal to the letter's alphabet position: Ctrl-A is 0x01 and
        /// Ctrl-Z is 0x1A. 0x08, 0x09, 0x0A and 0x0D are also what Backspace, Tab, Enter-linefeed
        /// and Enter produce.
        /// </summary>
        private void MainWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 0x01)//Ctrl-A (shortcut)
            {
                this.tlstiShowAttachedObjects_Click(sender, e);
            }
            else if (e.KeyChar == 0x04 && tlstiMinimizeDrawcalls.Enabled)//Ctrl-D
            {
                this.tlstiMinimizeDrawcalls_Click(sender, e);
            }
            else if (e.KeyChar == 0x05 && tlstiAttachedObjectEditor.Enabled)//Ctrl-E (E is used to edit attachpoints)
            {
                this.tlstiAttachedObjectEditor_Click(sender, e);
            }
            else if (e.KeyChar == 0x07)//Ctrl-G (shortcut)
            {
                this.tlstiShowGrid_Click(sender, e);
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
            else if (e.KeyChar == 0x0E)//Ctrl-N (shortcut)
            {
                this.tlstiShowNormals_Click(sender, e);
            }
            else if (e.KeyChar == 0x0F)//Ctrl-O (O is for open)
            {
                this.tlstiImport.ShowDropDown();
            }
            else if (e.KeyChar == 0x10 && tlstiAnimationPlay.Enabled)//Ctrl-P (P is for play)
            {
                this.tlstiAnimationPlay_Click(sender, e);
            }
            else if (e.KeyChar == 0x12 && tlstiResetView.Enabled)//Ctrl-R (R is for reset)
            {
                this.tlstiResetView_Click(sender, e);
            }
            else if (e.KeyChar == 0x13 && tlstiReport.Enabled)//Ctrl-S
            {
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
                ImportObject(filename);
            }
        }

        private void ststiLogStatus_Click(object sender, EventArgs e)
        {
            // Index 1 is the event log tab.
            this.tabControl.SelectedIndex = 1;
        }

        /// <summary>
        /// ListView.Clear also removes the columns, so they are re-added on every refresh. The
        /// Message column takes the width left after the other three (225 px) and a further 25 px.
        /// With a width of 648 it is 398 px.
        /// </summary>
        private void RefreshEventLog()
        {
            lstEventLog.Clear();
            lstEventLog.Columns.Add("Time", 50);
            lstEventLog.Columns.Add("Sender", 100);
            lstEventLog.Columns.Add("Message", lstEventLog.Width - 250);
            lstEventLog.Columns.Add("Level", 75);

            // The status icon shows the highest level in the whole log, not just among the
            // filtered entries. With an empty log it stays at 0.
            EventLogArgs.EventLogLevel maxLevel = 0;
            foreach (EventLogArgs args in eventLogList)
            {
                if (args.level > maxLevel)
                {
                    maxLevel = args.level;
                }

                // Filter index 0 ("Any") shows everything. Otherwise the combo position must equal
                // the level's numeric value, so the combo items must keep the same order as
                // EventLogLevel.
                if (cmbFilterLog.SelectedIndex == 0 || (int)args.level == cmbFilterLog.SelectedIndex)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = args.time.ToLongTimeString();
                    item.SubItems.Add(args.sender);
                    item.SubItems.Add(args.message);
                    item.SubItems.Add(args.level.ToString());
                    // The original entry is kept on the row so the clipboard copy can rebuild its
                    // text.
                    item.Tag = args;
                    lstEventLog.Items.Add(item);
                }
            }

            UpdateLogStatusImage(maxLevel);
        }

        private void cmbFilterLog_TextChanged(object sender, EventArgs e)
        {
            RefreshEventLog();
        }

        private void UpdateLOD()
        {
            if (tlstiLODs.SelectedItem != null)
            {
                previewHandler.LOD = (int)tlstiLODs.SelectedItem;
                RefreshPreview();
            }
        }

        private void tlstiLODs_DropDownClosed(object sender, EventArgs e)
        {
            UpdateLOD();
        }

        #region Animation
        /// <summary>
        /// Sets an absolute time with wrap-around. For example, a value above the animation length
        /// goes to 0 and a negative value goes to the length. When no object is loaded the box is
        /// reset to "0.0".
        /// </summary>
        private void SetAnimationFrame(double time)
        {
            if (mdls != null && mdls.Count > 0 && mdls[mdlIndex] != null)
            {
                previewHandler.Time = time;
                if (previewHandler.Time > mdls[mdlIndex].GetAnimationLength())
                {
                    previewHandler.Time = 0;
                }
                if (previewHandler.Time < 0)
                {
                    previewHandler.Time = mdls[mdlIndex].GetAnimationLength();
                }
                tlstiAnimationFrame.Text = previewHandler.Time.ToString("0.0");
                RefreshPreview();
            }
            else
            {
                tlstiAnimationFrame.Text = "0.0";
            }
        }

        /// <summary>
        /// Moves the time by delta with the same wrap. With a length of 10, time 9.5 plus 1 gives
        /// 10.5, which wraps to 0. Time 0 minus 1 wraps to 10.
        /// </summary>
        private void ChangeAnimationFrame(double delta)
        {
            if (mdls != null && mdls.Count > 0 && mdls[mdlIndex] != null)
            {
                previewHandler.Time += delta;
                if (previewHandler.Time > mdls[mdlIndex].GetAnimationLength())
                {
                    previewHandler.Time = 0;
                }
                if (previewHandler.Time < 0)
                {
                    previewHandler.Time = mdls[mdlIndex].GetAnimationLength();
                }
                tlstiAnimationFrame.Text = previewHandler.Time.ToString("0.0");
                RefreshPreview();
            }
        }

        /// <summary>
        /// Each tick advances one frame. The play rate therefore follows tmAnim's interval.
        /// </summary>
        private void tmAnim_Tick(object sender, EventArgs e)
        {
            ChangeAnimationFrame(1);
        }

        private void tlstiAnimationPlay_Click(object sender, EventArgs e)
        {
            if (tmAnim.Enabled)
            {
                tmAnim.Enabled = false;
                tlstiAnimationPlay.Image = global::EvviRex.Properties.Resources.media_playback_start;
            }
            else
            {
                tmAnim.Enabled = true;
                tlstiAnimationPlay.Image = global::EvviRex.Properties.Resources.media_playback_pause;
            }
        }

        /// <summary>
        /// Holding a step button runs its 50 ms timer, one frame per tick. Releasing the button
        /// stops it.
        /// </summary>
        private void tlstiAnimationForward_MouseDown(object sender, MouseEventArgs e)
        {
            tmAnimFw.Enabled = true;
        }

        /// <summary>
        /// Enter applies the typed value. Only digits, Backspace and '.' reach the box. Every other
        /// key, Enter included, is marked handled and swallowed.
        /// </summary>
        private void tlstiAnimationFrame_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                tlstiAnimationFrame_Validated(sender, e);
            }
            e.Handled = !char.IsDigit(e.KeyChar) && e.KeyChar != '\b' && e.KeyChar != '.';
        }

        private void tlstiAnimationFrame_Validated(object sender, EventArgs e)
        {
            double time;
            if (double.TryParse(sender.ToString(), out time))
            {
                SetAnimationFrame(time);
            }
        }

        private void tmAnimFw_Tick(object sender, EventArgs e)
        {
            ChangeAnimationFrame(1);
        }

        private void tmAnimBw_Tick(object sender, EventArgs e)
        {
            ChangeAnimationFrame(-1);
        }

        private void tlstiAnimationForward_MouseUp(object sender, MouseEventArgs e)
        {
            tmAnimFw.Enabled = false;
        }

        private void tlstiAnimationBackward_MouseDown(object sender, MouseEventArgs e)
        {
            tmAnimBw.Enabled = true;
        }

        private void tlstiAnimationBackward_MouseUp(object sender, MouseEventArgs e)
        {
            tmAnimBw.Enabled = false;
        }
        #endregion

        private void tlstiAttachedObjectEditor_Click(object sender, EventArgs e)
        {
            AttachedObjectEditor attEditor = new AttachedObjectEditor(mdls[mdlIndex]);
            this.OnObjectChanged += new ObjectChanged(attEditor.SetObject);
            attEditor.OnRequestPreviewRedraw += new AttachedObjectEditor.RequestPreviewRedraw(this.UpdatePreview);
            attEditor.OnSelectedAttachedObjectChanged += new AttachedObjectEditor.SelectedAttachedObjectChanged(previewHandler.SetHighlightedAttachedObject);
            attEditor.Show(this);
            this.RefreshPreview();
        }

        private void tlstiManual_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.scenerytools.example/wiki/index.php?title=ModelConverterX");
        }

        private void tlstiLOD_Click(object sender, EventArgs e)
        {
            LODCreator lodF = new LODCreator();
            // The LOD form can ask for a full SetPreview, which rebuilds the LOD list after LODs
            // are created. It can also select a LOD shown in the preview.
            lodF.OnRequestPreviewRedraw += new LODCreator.RequestPreviewRedraw(this.SetPreview);
            lodF.OnSelectedLODChanged += new LODCreator.SelectedLODChanged(this.ChangeLOD);
            lodF.ObjectModel = mdls[mdlIndex];
            lodF.Show(this);
        }

        /// <summary>
        /// A LOD the combo does not list is ignored, so the renderer and combo never disagree.
        /// </summary>
        private void ChangeLOD(int lod)
        {
            if (tlstiLODs.Items.Contains(lod))
            {
                tlstiLODs.SelectedItem = lod;
                UpdateLOD();
            }
        }

        private void tlstiListObjects_Click(object sender, EventArgs e)
        {
            ListObjects listObj = new ListObjects(mdls);
            this.OnObjectListChanged += new ObjectListChanged(listObj.UpdateList);
            listObj.OnObjectChange += new ListObjects.ObjectChangeHandler(this.SetSelectedObject);
            listObj.Show(this);
        }

        /// <summary>
        /// Out-of-range indices from the object list are ignored.
        /// </summary>
        private void SetSelectedObject(int index)
        {
            if (index >= 0 && index < mdls.Count)
            {
                mdlIndex = index;
                SetPreview(mdlIndex);
                RefreshEventLog();
                RaiseObjectChangedEvent();
            }
        }

        private void xMLPlacementToSHPConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            XML2SHPConverterForm xmlConverter = new XML2SHPConverterForm();
            xmlConverter.ShowDialog();
        }

        private void xMLApronToSurfaceTypeConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            XML2SurfaceTypeForm xmlConverter = new XML2SurfaceTypeForm();
            xmlConverter.ShowDialog();
        }

        private void tlstiShowBoundingBox_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();
            setting.ShowBoundingBox = !setting.ShowBoundingBox;
            tlstiShowBoundingBox.Checked = !tlstiShowBoundingBox.Checked;
            this.mgrPreview.Refresh();
        }

        private void mnuLogCopy_Opening(object sender, CancelEventArgs e)
        {
            if (this.lstEventLog.SelectedItems.Count == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The text uses the same layout as the saved log file, including the extra tab for
        /// non-info levels.
        /// </summary>
        private void copyEntryToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.lstEventLog.SelectedItems.Count > 0)
            {
                EventLogArgs args = (EventLogArgs)this.lstEventLog.SelectedItems[0].Tag;
                StringWriter writer = new StringWriter();
                if (args.level == EventLogArgs.EventLogLevel.info)
                {
                    writer.WriteLine("{0}\t{1}\t{2}\t{3}", args.time.ToShortTimeString(), args.sender,
                        args.level, args.message);
                }
                else
                {
                    writer.WriteLine("{0}\t{1}\t{2}\t\t{3}", args.time.ToShortTimeString(), args.sender,
                        args.level, args.message);
                }
                Clipboard.SetText(writer.ToString());
            }
        }

        private void tlstiOptions_Click(object sender, EventArgs e)
        {
            // Index 2 is the Options tab.
            this.tabControl.SelectedIndex = 2;
        }

        private void tlstiHierarchy_Click(object sender, EventArgs e)
        {
            HierarchyViewer frmHierView = new HierarchyViewer(mdls[mdlIndex]);
            this.OnObjectChanged += new ObjectChanged(frmHierView.SetObject);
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
            saveHTMLDialog.FileName = Path.GetDirectoryName(conv.LastFile) + "\\" + Path.GetFileNameWithoutExtension(conv.LastFile) + "_report.html";

            if (saveHTMLDialog.ShowDialog() == DialogResult.OK)
            {
                // The report drives the live preview to render every object. Input during this
                // time changes what ends up in the saved images.
                MessageBox.Show("Starting writing of report. The preview will show all objects currently loaded, please do not touch anything during this time.");
                this.WriteHTMLReport(saveHTMLDialog.FileName, Path.GetFileName(conv.LastFile));
                MessageBox.Show("Finished with writing of report");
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
            ModelConverterXSettings settings = new ModelConverterXSettings();
            //TextureInformation
            List<string> textureList = new List<string>();
            List<string> fxFileList = new List<string>();
            string imageFilepath = Path.GetFileNameWithoutExtension(filename) + "_images";
            string imageFull = Path.GetDirectoryName(filename) + "\\" + imageFilepath;

            if (!Directory.Exists(imageFull))
            {
                Directory.CreateDirectory(imageFull);
            }

            StreamWriter strWriter = new StreamWriter(filename, false);
            strWriter.WriteLine("<html>");
            strWriter.WriteLine("<head>");
            strWriter.WriteLine("<title>Object report for {0}</title>", titlename);
            strWriter.WriteLine("</head>");
            strWriter.WriteLine("<body>");
            strWriter.WriteLine("<h1>Object report for {0}</h1>", titlename);
            strWriter.WriteLine("<hr>");

            foreach (ObjectModel lib in this.mdls)
            {
                strWriter.WriteLine("<table border=\"0\" cellpadding=\"5\" cellspacing=\"5\" width=\"100%\">");
                strWriter.WriteLine("<tr>");
                strWriter.WriteLine("<td width=\"20%\" valign=\"top\">Name</td>");
                strWriter.WriteLine("<td width=\"40%\" valign=\"top\">{0}</td>", lib.Name);
                strWriter.WriteLine("<td width=\"40%\" rowspan=\"4\" valign=\"top\"><img src=\"{0}\" width=\"90%\"></td>", imageFilepath + "\\" + lib.Name + "_" + lib.GUID.ToString() + ".jpg");
                strWriter.WriteLine("</tr>");
                strWriter.WriteLine("<tr>");
                strWriter.WriteLine("<td valign=\"top\">GUID</td>");
                // The GUID is shown in the format picked in the general settings.
                if (settings.GUIDStyle == GUIDConverter.GUIDStyle.OneLine)
                {
                    strWriter.WriteLine("<td valign=\"top\">{0}</td>", lib.GUID.ToString());
                }
                else
                {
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
                foreach (AttachedObject aObj in lib.AttachedObjectList)
                {
                    if (aObj is AttachedEffect)
                    {
                        AttachedEffect effect = aObj as AttachedEffect;
                        strWriter.WriteLine("{0}<br>", effect.AttachPointName + " [" + effect.EffectName + "]");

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

                // The preview is switched to this object and repainted. DoEvents lets the paint
                // finish before the image is saved.
                SetPreview(mdls.IndexOf(lib));
                previewHandler.ResetView(lib.GetBoundingBox());
                RefreshPreview();
                Application.DoEvents();

                string preview_file = imageFull + "\\" + lib.Name + "_" + lib.GUID.ToString() + ".jpg";
                SavePreview(preview_file);
            }

            // The combined overview is only written when more than one object is loaded.
            if (mdls.Count > 1)
            {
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
                    prpGrdOptions.Refresh();
                }
            }
        }

        private void tlstiFaces_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();

            // Nothing happens if the mode is already active, so clicking the checked button does
            // not uncheck it.
            if (setting.RenderMode != RenderMode.Faces)
            {
                this.tlstiWireframe.Checked = false;
                this.tlstiFaces.Checked = true;
                this.tlstiTexturedFaces.Checked = false;
                setting.RenderMode = RenderMode.Faces;
                this.UpdatePreview();
            }
        }

        private void tlstiTexturedFaces_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();

            if (setting.RenderMode != RenderMode.TexturedFaces)
            {
                this.tlstiWireframe.Checked = false;
                this.tlstiFaces.Checked = false;
                this.tlstiTexturedFaces.Checked = true;
                setting.RenderMode = RenderMode.TexturedFaces;
                this.UpdatePreview();
            }
        }

        private void tlstiWireframe_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();
            
            if (setting.RenderMode != RenderMode.Wireframe)
            {
                this.tlstiWireframe.Checked = true;
                this.tlstiFaces.Checked = false;
                this.tlstiTexturedFaces.Checked = false;
                setting.RenderMode = RenderMode.Wireframe;
                this.UpdatePreview();
            }
        }

        private void tlstiDay_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();

            if (setting.RenderTime != RenderTime.Day)
            {
                this.tlstiDay.Checked = true;
                this.tlstiNight.Checked = false;
                setting.RenderTime = RenderTime.Day;
                this.UpdatePreview();           
            }
        }

        private void tlstiNight_Click(object sender, EventArgs e)
        {
            Renderer3DSettings setting = new Renderer3DSettings();

            if (setting.RenderTime != RenderTime.Night)
            {
                this.tlstiDay.Checked = false;
                this.tlstiNight.Checked = true;
                setting.RenderTime = RenderTime.Night;
                this.UpdatePreview();
            }
        }

        /// <summary>
        /// The flip tools act on the current object, so they are only enabled when at least one
        /// object is loaded.
        /// </summary>
        private void tlstiTools_DropDownOpening(object sender, EventArgs e)
        {
            if (mdls != null && mdls.Count > 0)
            {
                this.flipAllTrianglesToolStripMenuItem.Enabled = true;
                this.flipTrianglesWithInverseNormalsToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.flipAllTrianglesToolStripMenuItem.Enabled = false;
                this.flipTrianglesWithInverseNormalsToolStripMenuItem.Enabled = false;
            }
        }

        private void flipAllTrianglesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.mdls[mdlIndex].FlipTriangles();
            this.UpdatePreview();            
        }

        private void textureConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextureConverter texConv = new TextureConverter();
            texConv.Show();
        }

        private void tlstiMassTextureEditor_Click(object sender, EventArgs e)
        {
            MassTextureEditorForm texForm = new MassTextureEditorForm(mdls[mdlIndex]);
            texForm.Show(this);
        }

        /// <summary>
        /// This is a one-shot timer. It imports the startup file and then disables itself.
        /// </summary>
        private void tmStartupLoad_Tick(object sender, EventArgs e)
        {
            this.ImportObject(startupObject);
            this.tmStartupLoad.Enabled = false;
        }

        private void mgrPreview_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is imported.
            Array aFilenames = (Array)e.Data.GetData(DataFormats.FileDrop);
         
            if (aFilenames.Length > 0)
            {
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
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void tlstiMinimizeDrawcalls_Click(object sender, EventArgs e)
        {
            MinimizeDrawcallsForm minForm = new MinimizeDrawcallsForm(mdls[mdlIndex]);
            if (minForm.ShowDialog() == DialogResult.OK)
            {
                this.UpdatePreview();
            }
        }

        private void flipTrianglesWithInverseNormalsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.mdls[mdlIndex].FlipInverseNormals();
            this.UpdatePreview();
        }
    }
}
