namespace EvviRex.ModelConverterX
{
  partial class AttachedObjectEditor
  {
    /// <summary>
    ///  Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur Windows Form

    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachedObjectEditor));
      this.mnuAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuiAddEmpty = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuiAddEffect = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuiAddLight = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuiAddLibraryObject = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuiAddPlatform = new System.Windows.Forms.ToolStripMenuItem();
      this.cmdAdd = new System.Windows.Forms.ToolStripSplitButton();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.lstObjects = new System.Windows.Forms.ListBox();
      this.grdProperty = new System.Windows.Forms.PropertyGrid();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.cmdDuplicate = new System.Windows.Forms.ToolStripButton();
      this.cmdRemove = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.cmdAutoPlatform = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.cmdClose = new System.Windows.Forms.ToolStripButton();
      this.mnuAdd.SuspendLayout();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // mnuAdd
      // 
      this.mnuAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuiAddEmpty,
            this.mnuiAddEffect,
            this.mnuiAddLight,
            this.mnuiAddLibraryObject,
            this.mnuiAddPlatform});
      this.mnuAdd.Name = "mnuAdd";
      this.mnuAdd.OwnerItem = this.cmdAdd;
      this.mnuAdd.Size = new System.Drawing.Size(146, 114);
      // 
      // mnuiAddEmpty
      // 
      this.mnuiAddEmpty.Name = "mnuiAddEmpty";
      this.mnuiAddEmpty.Size = new System.Drawing.Size(145, 22);
      this.mnuiAddEmpty.Text = "Empty";
      this.mnuiAddEmpty.Click += new System.EventHandler(this.mnuiAddEmpty_Click);
      // 
      // mnuiAddEffect
      // 
      this.mnuiAddEffect.Name = "mnuiAddEffect";
      this.mnuiAddEffect.Size = new System.Drawing.Size(145, 22);
      this.mnuiAddEffect.Text = "Effect";
      this.mnuiAddEffect.Click += new System.EventHandler(this.mnuiAddEffect_Click);
      // 
      // mnuiAddLight
      // 
      this.mnuiAddLight.Name = "mnuiAddLight";
      this.mnuiAddLight.Size = new System.Drawing.Size(145, 22);
      this.mnuiAddLight.Text = "Light";
      this.mnuiAddLight.Click += new System.EventHandler(this.mnuiAddLight_Click);
      // 
      // mnuiAddLibraryObject
      // 
      this.mnuiAddLibraryObject.Name = "mnuiAddLibraryObject";
      this.mnuiAddLibraryObject.Size = new System.Drawing.Size(145, 22);
      this.mnuiAddLibraryObject.Text = "LibraryObject";
      this.mnuiAddLibraryObject.Click += new System.EventHandler(this.mnuiAddLibraryObject_Click);
      // 
      // mnuiAddPlatform
      // 
      this.mnuiAddPlatform.Name = "mnuiAddPlatform";
      this.mnuiAddPlatform.Size = new System.Drawing.Size(145, 22);
      this.mnuiAddPlatform.Text = "Platform";
      this.mnuiAddPlatform.Click += new System.EventHandler(this.mnuiAddPlatform_Click);
      // 
      // cmdAdd
      // 
      this.cmdAdd.DropDown = this.mnuAdd;
      this.cmdAdd.Image = global::EvviRex.ModelConverterX.Properties.Resources.add;
      this.cmdAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.cmdAdd.Name = "cmdAdd";
      this.cmdAdd.Size = new System.Drawing.Size(61, 22);
      this.cmdAdd.Text = "Add";
      this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 25);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.lstObjects);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.grdProperty);
      this.splitContainer1.Size = new System.Drawing.Size(519, 252);
      this.splitContainer1.SplitterDistance = 179;
      this.splitContainer1.TabIndex = 14;
      // 
      // lstObjects
      // 
      this.lstObjects.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lstObjects.FormattingEnabled = true;
      this.lstObjects.Location = new System.Drawing.Point(0, 0);
      this.lstObjects.Name = "lstObjects";
      this.lstObjects.Size = new System.Drawing.Size(179, 251);
      this.lstObjects.TabIndex = 0;
      this.lstObjects.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
      // 
      // grdProperty
      // 
      this.grdProperty.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grdProperty.Location = new System.Drawing.Point(0, 0);
      this.grdProperty.Name = "grdProperty";
      this.grdProperty.Size = new System.Drawing.Size(336, 252);
      this.grdProperty.TabIndex = 2;
      this.grdProperty.ToolbarVisible = false;
      this.grdProperty.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.grdProperty_PropertyValueChanged_1);
      // 
      // toolStrip1
      // 
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdAdd,
            this.cmdDuplicate,
            this.cmdRemove,
            this.toolStripSeparator2,
            this.cmdAutoPlatform,
            this.toolStripSeparator1,
            this.cmdClose});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(519, 25);
      this.toolStrip1.TabIndex = 15;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // cmdDuplicate
      // 
      this.cmdDuplicate.Image = global::EvviRex.ModelConverterX.Properties.Resources.edit_copy;
      this.cmdDuplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.cmdDuplicate.Name = "cmdDuplicate";
      this.cmdDuplicate.Size = new System.Drawing.Size(77, 22);
      this.cmdDuplicate.Text = "Duplicate";
      this.cmdDuplicate.Click += new System.EventHandler(this.cmdDuplicate_Click);
      // 
      // cmdRemove
      // 
      this.cmdRemove.Image = global::EvviRex.ModelConverterX.Properties.Resources.delete;
      this.cmdRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.cmdRemove.Name = "cmdRemove";
      this.cmdRemove.Size = new System.Drawing.Size(70, 22);
      this.cmdRemove.Text = "Remove";
      this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // cmdAutoPlatform
      // 
      this.cmdAutoPlatform.Image = global::EvviRex.ModelConverterX.Properties.Resources.package_add;
      this.cmdAutoPlatform.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.cmdAutoPlatform.Name = "cmdAutoPlatform";
      this.cmdAutoPlatform.Size = new System.Drawing.Size(111, 22);
      this.cmdAutoPlatform.Text = "Auto platform...";
      this.cmdAutoPlatform.Click += new System.EventHandler(this.cmdAutoPlatform_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // cmdClose
      // 
      this.cmdClose.Image = global::EvviRex.ModelConverterX.Properties.Resources.stop;
      this.cmdClose.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new System.Drawing.Size(56, 22);
      this.cmdClose.Text = "Close";
      this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
      // 
      // AttachedObjectEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(519, 277);
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.toolStrip1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AttachedObjectEditor";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Attached Object Editor";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AttachedObjectEditor_FormClosing);
      this.mnuAdd.ResumeLayout(false);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #region Contrôles du Designer

    private System.Windows.Forms.ListBox lstObjects;
    private System.Windows.Forms.PropertyGrid grdProperty;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.ContextMenuStrip mnuAdd;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddEffect;
		private System.Windows.Forms.ToolStripMenuItem mnuiAddLight;
		private System.Windows.Forms.ToolStripMenuItem mnuiAddLibraryObject;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddPlatform;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddEmpty;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton cmdDuplicate;
    private System.Windows.Forms.ToolStripButton cmdRemove;
    private System.Windows.Forms.ToolStripButton cmdAutoPlatform;
    private System.Windows.Forms.ToolStripButton cmdClose;
    private System.Windows.Forms.ToolStripSplitButton cmdAdd;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

    #endregion
  }
}
