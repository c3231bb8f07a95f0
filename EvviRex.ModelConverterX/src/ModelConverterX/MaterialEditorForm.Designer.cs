namespace EvviRex.ModelConverterX {
	partial class MaterialEditorForm {
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialEditorForm));
			this.tabMat = new System.Windows.Forms.TabControl();
			this.tabProperties = new System.Windows.Forms.TabPage();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.lstMaterials = new System.Windows.Forms.ListView();
			this.grdProperties = new System.Windows.Forms.PropertyGrid();
			this.tlstProperties = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
			this.cmdSelectAll = new System.Windows.Forms.ToolStripButton();
			this.cmdSelectNone = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.chkHighlight = new ToolStripCheckBox();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tlstiRemove = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tlstiTemplates = new System.Windows.Forms.ToolStripComboBox();
			this.tlstiAppyTemplate = new System.Windows.Forms.ToolStripButton();
			this.tlistTemplateEditor = new System.Windows.Forms.ToolStripButton();
			this.tabTextures = new System.Windows.Forms.TabPage();
			this.lstTextures = new System.Windows.Forms.ListView();
			this.tlstTextures2 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.tlsttTextureFolder = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tlstcTextureFormats = new System.Windows.Forms.ToolStripComboBox();
			this.tlstiUpdateTextures = new System.Windows.Forms.ToolStripSplitButton();
			this.tlstiPowerTwo = new System.Windows.Forms.ToolStripMenuItem();
			this.tlstiOverwriteTextures = new System.Windows.Forms.ToolStripMenuItem();
			this.tlstTextures = new System.Windows.Forms.ToolStrip();
			this.tlstiMatchTextures = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tlstiAllPowerTwo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.tlstiPrefixTextures = new System.Windows.Forms.ToolStripButton();
			this.tabDrawcalls = new System.Windows.Forms.TabPage();
			this.chkRepeatingTextures = new System.Windows.Forms.CheckBox();
			this.cmdPredictDrawcalls = new System.Windows.Forms.Button();
			this.lblDCMTextureSizeUsed = new System.Windows.Forms.Label();
			this.lstResult = new System.Windows.Forms.ListView();
			this.label3 = new System.Windows.Forms.Label();
			this.cmbDCMHeight = new System.Windows.Forms.ComboBox();
			this.cmbDCMWidth = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmdMinimizeDrawcalls = new System.Windows.Forms.Button();
			this.tabOptimize = new System.Windows.Forms.TabPage();
			this.lstOptimize = new System.Windows.Forms.ListView();
			this.mnuOptimize = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuUseLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUseRight = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTextures = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.resizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.convertToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tabMat.SuspendLayout();
			this.tabProperties.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.tlstProperties.SuspendLayout();
			this.tabTextures.SuspendLayout();
			this.tlstTextures2.SuspendLayout();
			this.tlstTextures.SuspendLayout();
			this.tabDrawcalls.SuspendLayout();
			this.tabOptimize.SuspendLayout();
			this.mnuOptimize.SuspendLayout();
			this.mnuTextures.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabMat
			// 
			this.tabMat.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabMat.Controls.Add(this.tabProperties);
			this.tabMat.Controls.Add(this.tabTextures);
			this.tabMat.Controls.Add(this.tabDrawcalls);
			this.tabMat.Controls.Add(this.tabOptimize);
			this.tabMat.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMat.Location = new System.Drawing.Point(0, 0);
			this.tabMat.Multiline = true;
			this.tabMat.Name = "tabMat";
			this.tabMat.SelectedIndex = 0;
			this.tabMat.Size = new System.Drawing.Size(642, 393);
			this.tabMat.TabIndex = 8;
			this.tabMat.SelectedIndexChanged += new System.EventHandler(this.tabMat_SelectedIndexChanged);
			// 
			// tabProperties
			// 
			this.tabProperties.Controls.Add(this.splitContainer2);
			this.tabProperties.Controls.Add(this.tlstProperties);
			this.tabProperties.Location = new System.Drawing.Point(4, 4);
			this.tabProperties.Name = "tabProperties";
			this.tabProperties.Padding = new System.Windows.Forms.Padding(3);
			this.tabProperties.Size = new System.Drawing.Size(634, 367);
			this.tabProperties.TabIndex = 0;
			this.tabProperties.Text = "Properties";
			this.tabProperties.UseVisualStyleBackColor = true;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(3, 28);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.lstMaterials);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.grdProperties);
			this.splitContainer2.Size = new System.Drawing.Size(628, 336);
			this.splitContainer2.SplitterDistance = 192;
			this.splitContainer2.TabIndex = 3;
			this.splitContainer2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer2_SplitterMoved);
			// 
			// lstMaterials
			// 
			this.lstMaterials.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstMaterials.FullRowSelect = true;
			this.lstMaterials.GridLines = true;
			this.lstMaterials.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstMaterials.HideSelection = false;
			this.lstMaterials.Location = new System.Drawing.Point(0, 0);
			this.lstMaterials.Name = "lstMaterials";
			this.lstMaterials.Size = new System.Drawing.Size(192, 336);
			this.lstMaterials.TabIndex = 22;
			this.lstMaterials.UseCompatibleStateImageBehavior = false;
			this.lstMaterials.View = System.Windows.Forms.View.Details;
			this.lstMaterials.SelectedIndexChanged += new System.EventHandler(this.lstMaterials_SelectedIndexChanged);
			this.lstMaterials.DoubleClick += new System.EventHandler(this.lstMaterials_DoubleClick);
			// 
			// grdProperties
			// 
			this.grdProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdProperties.Location = new System.Drawing.Point(0, 0);
			this.grdProperties.Name = "grdProperties";
			this.grdProperties.Size = new System.Drawing.Size(432, 336);
			this.grdProperties.TabIndex = 3;
			this.grdProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.grdProperties_PropertyValueChanged);
			// 
			// tlstProperties
			// 
			this.tlstProperties.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.cmdSelectAll,
            this.cmdSelectNone,
            this.toolStripSeparator4,
            this.chkHighlight,
            this.toolStripSeparator3,
            this.tlstiRemove,
            this.toolStripSeparator1,
            this.tlstiTemplates,
            this.tlstiAppyTemplate,
            this.tlistTemplateEditor});
			this.tlstProperties.Location = new System.Drawing.Point(3, 3);
			this.tlstProperties.Name = "tlstProperties";
			this.tlstProperties.Size = new System.Drawing.Size(628, 25);
			this.tlstProperties.TabIndex = 4;
			this.tlstProperties.Text = "toolStrip2";
			// 
			// toolStripLabel3
			// 
			this.toolStripLabel3.Name = "toolStripLabel3";
			this.toolStripLabel3.Size = new System.Drawing.Size(41, 22);
			this.toolStripLabel3.Text = "Select:";
			// 
			// cmdSelectAll
			// 
			this.cmdSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("cmdSelectAll.Image")));
			this.cmdSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdSelectAll.Name = "cmdSelectAll";
			this.cmdSelectAll.Size = new System.Drawing.Size(25, 22);
			this.cmdSelectAll.Text = "All";
			this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
			// 
			// cmdSelectNone
			// 
			this.cmdSelectNone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdSelectNone.Image = ((System.Drawing.Image)(resources.GetObject("cmdSelectNone.Image")));
			this.cmdSelectNone.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdSelectNone.Name = "cmdSelectNone";
			this.cmdSelectNone.Size = new System.Drawing.Size(40, 22);
			this.cmdSelectNone.Text = "None";
			this.cmdSelectNone.Click += new System.EventHandler(this.cmdSelectNone_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// chkHighlight
			// 
			this.chkHighlight.Checked = false;
			this.chkHighlight.Name = "chkHighlight";
			this.chkHighlight.Size = new System.Drawing.Size(122, 22);
			this.chkHighlight.Text = "Highlight selected";
			this.chkHighlight.CheckedChanged += new System.EventHandler(this.chkHighlight_CheckedChanged);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// tlstiRemove
			// 
			this.tlstiRemove.Image = global::EvviRex.ModelConverterX.Properties.Resources.delete;
			this.tlstiRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlstiRemove.Name = "tlstiRemove";
			this.tlstiRemove.Size = new System.Drawing.Size(70, 22);
			this.tlstiRemove.Text = "Remove";
			this.tlstiRemove.Click += new System.EventHandler(this.tlstiRemove_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tlstiTemplates
			// 
			this.tlstiTemplates.Name = "tlstiTemplates";
			this.tlstiTemplates.Size = new System.Drawing.Size(200, 25);
			// 
			// tlstiAppyTemplate
			// 
			this.tlstiAppyTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tlstiAppyTemplate.Image = ((System.Drawing.Image)(resources.GetObject("tlstiAppyTemplate.Image")));
			this.tlstiAppyTemplate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlstiAppyTemplate.Name = "tlstiAppyTemplate";
			this.tlstiAppyTemplate.Size = new System.Drawing.Size(42, 22);
			this.tlstiAppyTemplate.Text = "Apply";
			this.tlstiAppyTemplate.Click += new System.EventHandler(this.tlstiAppyTemplate_Click);
			// 
			// tlistTemplateEditor
			// 
			this.tlistTemplateEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlistTemplateEditor.Image = global::EvviRex.ModelConverterX.Properties.Resources.plugin_edit;
			this.tlistTemplateEditor.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlistTemplateEditor.Name = "tlistTemplateEditor";
			this.tlistTemplateEditor.Size = new System.Drawing.Size(23, 22);
			this.tlistTemplateEditor.Text = "Material Template Editor";
			this.tlistTemplateEditor.Click += new System.EventHandler(this.tlistTemplateEditor_Click);
			// 
			// tabTextures
			// 
			this.tabTextures.Controls.Add(this.lstTextures);
			this.tabTextures.Controls.Add(this.tlstTextures2);
			this.tabTextures.Controls.Add(this.tlstTextures);
			this.tabTextures.Location = new System.Drawing.Point(4, 4);
			this.tabTextures.Name = "tabTextures";
			this.tabTextures.Padding = new System.Windows.Forms.Padding(3);
			this.tabTextures.Size = new System.Drawing.Size(634, 367);
			this.tabTextures.TabIndex = 1;
			this.tabTextures.Text = "Textures";
			this.tabTextures.UseVisualStyleBackColor = true;
			// 
			// lstTextures
			// 
			this.lstTextures.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstTextures.FullRowSelect = true;
			this.lstTextures.GridLines = true;
			this.lstTextures.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstTextures.LabelEdit = true;
			this.lstTextures.Location = new System.Drawing.Point(3, 53);
			this.lstTextures.Name = "lstTextures";
			this.lstTextures.ShowItemToolTips = true;
			this.lstTextures.Size = new System.Drawing.Size(628, 311);
			this.lstTextures.TabIndex = 0;
			this.lstTextures.UseCompatibleStateImageBehavior = false;
			this.lstTextures.View = System.Windows.Forms.View.Details;
			this.lstTextures.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstTextures_MouseClick);
			this.lstTextures.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lstTextures_AfterLabelEdit);
			this.lstTextures.DoubleClick += new System.EventHandler(this.lstTextures_DoubleClick);
			// 
			// tlstTextures2
			// 
			this.tlstTextures2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.tlsttTextureFolder,
            this.toolStripButton4,
            this.toolStripSeparator5,
            this.tlstcTextureFormats,
            this.tlstiUpdateTextures});
			this.tlstTextures2.Location = new System.Drawing.Point(3, 28);
			this.tlstTextures2.Name = "tlstTextures2";
			this.tlstTextures2.Size = new System.Drawing.Size(628, 25);
			this.tlstTextures2.TabIndex = 2;
			this.tlstTextures2.Text = "toolStrip1";
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size(83, 22);
			this.toolStripLabel2.Text = "Texture folder:";
			// 
			// tlsttTextureFolder
			// 
			this.tlsttTextureFolder.Name = "tlsttTextureFolder";
			this.tlsttTextureFolder.Size = new System.Drawing.Size(300, 25);
			// 
			// toolStripButton4
			// 
			this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton4.Image = global::EvviRex.ModelConverterX.Properties.Resources.folder_saved_search;
			this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton4.Name = "toolStripButton4";
			this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton4.Text = "Select texture folder";
			this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// tlstcTextureFormats
			// 
			this.tlstcTextureFormats.Name = "tlstcTextureFormats";
			this.tlstcTextureFormats.Size = new System.Drawing.Size(75, 25);
			// 
			// tlstiUpdateTextures
			// 
			this.tlstiUpdateTextures.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiPowerTwo,
            this.tlstiOverwriteTextures});
			this.tlstiUpdateTextures.Image = global::EvviRex.ModelConverterX.Properties.Resources.document_save;
			this.tlstiUpdateTextures.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlstiUpdateTextures.Name = "tlstiUpdateTextures";
			this.tlstiUpdateTextures.Size = new System.Drawing.Size(107, 22);
			this.tlstiUpdateTextures.Text = "Save textures";
			this.tlstiUpdateTextures.Click += new System.EventHandler(this.tlstiFormatTextures_Click);
			// 
			// tlstiPowerTwo
			// 
			this.tlstiPowerTwo.Checked = true;
			this.tlstiPowerTwo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tlstiPowerTwo.Name = "tlstiPowerTwo";
			this.tlstiPowerTwo.Size = new System.Drawing.Size(212, 22);
			this.tlstiPowerTwo.Text = "Ensure size power of two";
			this.tlstiPowerTwo.Click += new System.EventHandler(this.tlstiPowerTwo_Click);
			// 
			// tlstiOverwriteTextures
			// 
			this.tlstiOverwriteTextures.Checked = true;
			this.tlstiOverwriteTextures.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tlstiOverwriteTextures.Name = "tlstiOverwriteTextures";
			this.tlstiOverwriteTextures.Size = new System.Drawing.Size(212, 22);
			this.tlstiOverwriteTextures.Text = "Overwrite existing textures";
			this.tlstiOverwriteTextures.Click += new System.EventHandler(this.tlstiOverwriteTextures_Click);
			// 
			// tlstTextures
			// 
			this.tlstTextures.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiMatchTextures,
            this.toolStripSeparator2,
            this.tlstiAllPowerTwo,
            this.toolStripSeparator6,
            this.tlstiPrefixTextures});
			this.tlstTextures.Location = new System.Drawing.Point(3, 3);
			this.tlstTextures.Name = "tlstTextures";
			this.tlstTextures.Size = new System.Drawing.Size(628, 25);
			this.tlstTextures.TabIndex = 1;
			this.tlstTextures.Text = "toolStrip1";
			// 
			// tlstiMatchTextures
			// 
			this.tlstiMatchTextures.Image = global::EvviRex.ModelConverterX.Properties.Resources.toolbarCompare;
			this.tlstiMatchTextures.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlstiMatchTextures.Name = "tlstiMatchTextures";
			this.tlstiMatchTextures.Size = new System.Drawing.Size(105, 22);
			this.tlstiMatchTextures.Text = "Match textures";
			this.tlstiMatchTextures.Click += new System.EventHandler(this.tlstiMatchTextures_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tlstiAllPowerTwo
			// 
			this.tlstiAllPowerTwo.Image = global::EvviRex.ModelConverterX.Properties.Resources.power_two;
			this.tlstiAllPowerTwo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlstiAllPowerTwo.Name = "tlstiAllPowerTwo";
			this.tlstiAllPowerTwo.Size = new System.Drawing.Size(147, 22);
			this.tlstiAllPowerTwo.Text = "Resize all to power of 2";
			this.tlstiAllPowerTwo.Click += new System.EventHandler(this.tlstiAllPowerTwo_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// tlstiPrefixTextures
			// 
			this.tlstiPrefixTextures.Image = global::EvviRex.ModelConverterX.Properties.Resources.display_name;
			this.tlstiPrefixTextures.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlstiPrefixTextures.Name = "tlstiPrefixTextures";
			this.tlstiPrefixTextures.Size = new System.Drawing.Size(167, 22);
			this.tlstiPrefixTextures.Text = "Prefix all with model name";
			this.tlstiPrefixTextures.Click += new System.EventHandler(this.tlstiPrefixTextures_Click_1);
			// 
			// tabDrawcalls
			// 
			this.tabDrawcalls.Controls.Add(this.chkRepeatingTextures);
			this.tabDrawcalls.Controls.Add(this.cmdPredictDrawcalls);
			this.tabDrawcalls.Controls.Add(this.lblDCMTextureSizeUsed);
			this.tabDrawcalls.Controls.Add(this.lstResult);
			this.tabDrawcalls.Controls.Add(this.label3);
			this.tabDrawcalls.Controls.Add(this.cmbDCMHeight);
			this.tabDrawcalls.Controls.Add(this.cmbDCMWidth);
			this.tabDrawcalls.Controls.Add(this.label2);
			this.tabDrawcalls.Controls.Add(this.cmdMinimizeDrawcalls);
			this.tabDrawcalls.Location = new System.Drawing.Point(4, 4);
			this.tabDrawcalls.Name = "tabDrawcalls";
			this.tabDrawcalls.Size = new System.Drawing.Size(634, 367);
			this.tabDrawcalls.TabIndex = 3;
			this.tabDrawcalls.Text = "Drawcalls";
			this.tabDrawcalls.UseVisualStyleBackColor = true;
			// 
			// chkRepeatingTextures
			// 
			this.chkRepeatingTextures.AutoSize = true;
			this.chkRepeatingTextures.Checked = true;
			this.chkRepeatingTextures.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRepeatingTextures.Location = new System.Drawing.Point(13, 35);
			this.chkRepeatingTextures.Name = "chkRepeatingTextures";
			this.chkRepeatingTextures.Size = new System.Drawing.Size(148, 17);
			this.chkRepeatingTextures.TabIndex = 15;
			this.chkRepeatingTextures.Text = "Include repeating textures";
			this.chkRepeatingTextures.UseVisualStyleBackColor = true;
			this.chkRepeatingTextures.CheckedChanged += new System.EventHandler(this.chkRepeatingTextures_CheckedChanged);
			// 
			// cmdPredictDrawcalls
			// 
			this.cmdPredictDrawcalls.Location = new System.Drawing.Point(13, 149);
			this.cmdPredictDrawcalls.Name = "cmdPredictDrawcalls";
			this.cmdPredictDrawcalls.Size = new System.Drawing.Size(127, 34);
			this.cmdPredictDrawcalls.TabIndex = 14;
			this.cmdPredictDrawcalls.Text = "Predict drawcalls";
			this.cmdPredictDrawcalls.UseVisualStyleBackColor = true;
			this.cmdPredictDrawcalls.Click += new System.EventHandler(this.cmdPredictDrawcalls_Click);
			// 
			// lblDCMTextureSizeUsed
			// 
			this.lblDCMTextureSizeUsed.AutoSize = true;
			this.lblDCMTextureSizeUsed.Location = new System.Drawing.Point(10, 133);
			this.lblDCMTextureSizeUsed.Name = "lblDCMTextureSizeUsed";
			this.lblDCMTextureSizeUsed.Size = new System.Drawing.Size(35, 13);
			this.lblDCMTextureSizeUsed.TabIndex = 13;
			this.lblDCMTextureSizeUsed.Text = "label4";
			// 
			// lstResult
			// 
			this.lstResult.Location = new System.Drawing.Point(13, 64);
			this.lstResult.Name = "lstResult";
			this.lstResult.Size = new System.Drawing.Size(278, 66);
			this.lstResult.TabIndex = 12;
			this.lstResult.UseCompatibleStateImageBehavior = false;
			this.lstResult.View = System.Windows.Forms.View.Details;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(213, 11);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(12, 13);
			this.label3.TabIndex = 11;
			this.label3.Text = "x";
			// 
			// cmbDCMHeight
			// 
			this.cmbDCMHeight.FormattingEnabled = true;
			this.cmbDCMHeight.Location = new System.Drawing.Point(231, 8);
			this.cmbDCMHeight.Name = "cmbDCMHeight";
			this.cmbDCMHeight.Size = new System.Drawing.Size(60, 21);
			this.cmbDCMHeight.TabIndex = 10;
			this.cmbDCMHeight.SelectedIndexChanged += new System.EventHandler(this.cmbDCMHeight_SelectedIndexChanged);
			// 
			// cmbDCMWidth
			// 
			this.cmbDCMWidth.FormattingEnabled = true;
			this.cmbDCMWidth.Location = new System.Drawing.Point(147, 8);
			this.cmbDCMWidth.Name = "cmbDCMWidth";
			this.cmbDCMWidth.Size = new System.Drawing.Size(60, 21);
			this.cmbDCMWidth.TabIndex = 9;
			this.cmbDCMWidth.SelectedIndexChanged += new System.EventHandler(this.cmbDCMWidth_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 11);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(110, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "Maximum texture size:";
			// 
			// cmdMinimizeDrawcalls
			// 
			this.cmdMinimizeDrawcalls.Enabled = false;
			this.cmdMinimizeDrawcalls.Location = new System.Drawing.Point(147, 149);
			this.cmdMinimizeDrawcalls.Name = "cmdMinimizeDrawcalls";
			this.cmdMinimizeDrawcalls.Size = new System.Drawing.Size(127, 34);
			this.cmdMinimizeDrawcalls.TabIndex = 4;
			this.cmdMinimizeDrawcalls.Text = "Minimize drawcalls";
			this.cmdMinimizeDrawcalls.UseVisualStyleBackColor = true;
			this.cmdMinimizeDrawcalls.Click += new System.EventHandler(this.cmdMinimizeDrawcalls_Click);
			// 
			// tabOptimize
			// 
			this.tabOptimize.Controls.Add(this.lstOptimize);
			this.tabOptimize.Location = new System.Drawing.Point(4, 4);
			this.tabOptimize.Name = "tabOptimize";
			this.tabOptimize.Size = new System.Drawing.Size(634, 367);
			this.tabOptimize.TabIndex = 2;
			this.tabOptimize.Text = "Optimize";
			this.tabOptimize.UseVisualStyleBackColor = true;
			// 
			// lstOptimize
			// 
			this.lstOptimize.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstOptimize.FullRowSelect = true;
			this.lstOptimize.HideSelection = false;
			this.lstOptimize.Location = new System.Drawing.Point(0, 0);
			this.lstOptimize.Name = "lstOptimize";
			this.lstOptimize.Size = new System.Drawing.Size(634, 367);
			this.lstOptimize.TabIndex = 0;
			this.lstOptimize.UseCompatibleStateImageBehavior = false;
			this.lstOptimize.View = System.Windows.Forms.View.Details;
			this.lstOptimize.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstOptimize_MouseClick);
			this.lstOptimize.SelectedIndexChanged += new System.EventHandler(this.lstOptimize_SelectedIndexChanged);
			// 
			// mnuOptimize
			// 
			this.mnuOptimize.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuUseLeft,
            this.mnuUseRight});
			this.mnuOptimize.Name = "mnuOptimize";
			this.mnuOptimize.Size = new System.Drawing.Size(153, 48);
			// 
			// mnuUseLeft
			// 
			this.mnuUseLeft.Name = "mnuUseLeft";
			this.mnuUseLeft.Size = new System.Drawing.Size(152, 22);
			this.mnuUseLeft.Text = "Use left value";
			this.mnuUseLeft.Click += new System.EventHandler(this.mnuUseLeft_Click);
			// 
			// mnuUseRight
			// 
			this.mnuUseRight.Name = "mnuUseRight";
			this.mnuUseRight.Size = new System.Drawing.Size(152, 22);
			this.mnuUseRight.Text = "Use right value";
			this.mnuUseRight.Click += new System.EventHandler(this.mnuUseRight_Click);
			// 
			// mnuTextures
			// 
			this.mnuTextures.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resizeToolStripMenuItem,
            this.convertToToolStripMenuItem});
			this.mnuTextures.Name = "mnuTextures";
			this.mnuTextures.Size = new System.Drawing.Size(140, 48);
			this.mnuTextures.Opening += new System.ComponentModel.CancelEventHandler(this.mnuTextures_Opening);
			// 
			// resizeToolStripMenuItem
			// 
			this.resizeToolStripMenuItem.Name = "resizeToolStripMenuItem";
			this.resizeToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
			this.resizeToolStripMenuItem.Text = "Resize to...";
			// 
			// convertToToolStripMenuItem
			// 
			this.convertToToolStripMenuItem.Name = "convertToToolStripMenuItem";
			this.convertToToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
			this.convertToToolStripMenuItem.Text = "Convert to...";
			// 
			// MaterialEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(642, 393);
			this.Controls.Add(this.tabMat);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MaterialEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Material Editor";
			this.SizeChanged += new System.EventHandler(this.MaterialEditorForm_SizeChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MaterialEditorForm_FormClosing);
			this.ResizeEnd += new System.EventHandler(this.MaterialEditorForm_ResizeEnd);
			this.tabMat.ResumeLayout(false);
			this.tabProperties.ResumeLayout(false);
			this.tabProperties.PerformLayout();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.tlstProperties.ResumeLayout(false);
			this.tlstProperties.PerformLayout();
			this.tabTextures.ResumeLayout(false);
			this.tabTextures.PerformLayout();
			this.tlstTextures2.ResumeLayout(false);
			this.tlstTextures2.PerformLayout();
			this.tlstTextures.ResumeLayout(false);
			this.tlstTextures.PerformLayout();
			this.tabDrawcalls.ResumeLayout(false);
			this.tabDrawcalls.PerformLayout();
			this.tabOptimize.ResumeLayout(false);
			this.mnuOptimize.ResumeLayout(false);
			this.mnuTextures.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabMat;
		private System.Windows.Forms.TabPage tabProperties;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.ListView lstMaterials;
		private System.Windows.Forms.PropertyGrid grdProperties;
		private System.Windows.Forms.TabPage tabTextures;
		private System.Windows.Forms.TabPage tabOptimize;
		private System.Windows.Forms.ToolStrip tlstProperties;
		private System.Windows.Forms.ToolStripButton tlstiRemove;
		private System.Windows.Forms.ToolStrip tlstTextures;
		private System.Windows.Forms.ToolStripButton tlstiMatchTextures;
		private System.Windows.Forms.ListView lstTextures;
		private System.Windows.Forms.ToolStrip tlstTextures2;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripTextBox tlsttTextureFolder;
		private System.Windows.Forms.ToolStripButton toolStripButton4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ListView lstOptimize;
		private System.Windows.Forms.ContextMenuStrip mnuOptimize;
		private System.Windows.Forms.ToolStripMenuItem mnuUseLeft;
		private System.Windows.Forms.ToolStripMenuItem mnuUseRight;
		private System.Windows.Forms.TabPage tabDrawcalls;
		private System.Windows.Forms.Button cmdMinimizeDrawcalls;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripComboBox tlstiTemplates;
		private System.Windows.Forms.ToolStripButton tlstiAppyTemplate;
		private System.Windows.Forms.ToolStripButton tlistTemplateEditor;
		private System.Windows.Forms.ToolStripLabel toolStripLabel3;
		private System.Windows.Forms.ToolStripButton cmdSelectAll;	
		private System.Windows.Forms.ToolStripButton cmdSelectNone;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private ToolStripCheckBox chkHighlight;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ContextMenuStrip mnuTextures;
		private System.Windows.Forms.ToolStripMenuItem resizeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem convertToToolStripMenuItem;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cmbDCMHeight;
		private System.Windows.Forms.ComboBox cmbDCMWidth;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lstResult;
		private System.Windows.Forms.Label lblDCMTextureSizeUsed;
		private System.Windows.Forms.Button cmdPredictDrawcalls;
		private System.Windows.Forms.CheckBox chkRepeatingTextures;
		private System.Windows.Forms.ToolStripComboBox tlstcTextureFormats;
		private System.Windows.Forms.ToolStripSplitButton tlstiUpdateTextures;
		private System.Windows.Forms.ToolStripMenuItem tlstiPowerTwo;
		private System.Windows.Forms.ToolStripMenuItem tlstiOverwriteTextures;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton tlstiAllPowerTwo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton tlstiPrefixTextures;
	}
}
