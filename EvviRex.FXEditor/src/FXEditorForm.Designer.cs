namespace EvviRex.FXEditor
{
    partial class FXEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FXEditorForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.fxEdit = new DigitalRune.Windows.TextEditor.TextEditorControl();
            this.fxPreview = new EvviRex.ObjectRenderer.Renderer3DControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.cmdNew = new System.Windows.Forms.ToolStripSplitButton();
            this.cmdOpen = new System.Windows.Forms.ToolStripSplitButton();
            this.cmdSave = new System.Windows.Forms.ToolStripButton();
            this.cmdSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmdRestartEffect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmdMuteSound = new System.Windows.Forms.ToolStripButton();
            this.cmdFade = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmdOptions = new System.Windows.Forms.ToolStripSplitButton();
            this.fS2004PathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fSXPathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferedFSVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fS2004ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fSXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tmStartupLoad = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AllowDrop = true;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.fxEdit);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.fxPreview);
            this.splitContainer1.Size = new System.Drawing.Size(954, 513);
            this.splitContainer1.SplitterDistance = 486;
            this.splitContainer1.TabIndex = 0;
            // 
            // fxEdit
            // 
            this.fxEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fxEdit.Location = new System.Drawing.Point(0, 0);
            this.fxEdit.Name = "fxEdit";
            this.fxEdit.Size = new System.Drawing.Size(486, 513);
            this.fxEdit.TabIndex = 1;
            this.fxEdit.DocumentChanged += new System.EventHandler<DigitalRune.Windows.TextEditor.Document.DocumentEventArgs>(this.fxEdit_DocumentChanged);
            // 
            // fxPreview
            // 
            this.fxPreview.AllowDrop = true;
            this.fxPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fxPreview.Location = new System.Drawing.Point(0, 0);
            this.fxPreview.Name = "fxPreview";
            this.fxPreview.ShowToolbar = false;
            this.fxPreview.Size = new System.Drawing.Size(464, 513);
            this.fxPreview.TabIndex = 1;
            this.fxPreview.DragDrop += new System.Windows.Forms.DragEventHandler(this.fxPreview_DragDrop);
            this.fxPreview.DragEnter += new System.Windows.Forms.DragEventHandler(this.fxPreview_DragEnter);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdNew,
            this.cmdOpen,
            this.cmdSave,
            this.cmdSaveAs,
            this.toolStripSeparator2,
            this.cmdRestartEffect,
            this.toolStripSeparator1,
            this.cmdMuteSound,
            this.cmdFade,
            this.toolStripSeparator3,
            this.cmdOptions});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(954, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // cmdNew
            // 
            this.cmdNew.Image = global::EvviRex.FXEditor.Properties.Resources.text_x_generic;
            this.cmdNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Size = new System.Drawing.Size(63, 22);
            this.cmdNew.Text = "New";
            this.cmdNew.ButtonClick += new System.EventHandler(this.cmdNew_ButtonClick);
            // 
            // cmdOpen
            // 
            this.cmdOpen.Image = global::EvviRex.FXEditor.Properties.Resources.folder_open;
            this.cmdOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdOpen.Name = "cmdOpen";
            this.cmdOpen.Size = new System.Drawing.Size(68, 22);
            this.cmdOpen.Text = "Open";
            this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Image = global::EvviRex.FXEditor.Properties.Resources.media_floppy;
            this.cmdSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(51, 22);
            this.cmdSave.Text = "Save";
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // cmdSaveAs
            // 
            this.cmdSaveAs.Image = global::EvviRex.FXEditor.Properties.Resources.document_save_as;
            this.cmdSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdSaveAs.Name = "cmdSaveAs";
            this.cmdSaveAs.Size = new System.Drawing.Size(65, 22);
            this.cmdSaveAs.Text = "Save as";
            this.cmdSaveAs.Click += new System.EventHandler(this.cmdSaveAs_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // cmdRestartEffect
            // 
            this.cmdRestartEffect.Image = global::EvviRex.FXEditor.Properties.Resources.view_refresh;
            this.cmdRestartEffect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdRestartEffect.Name = "cmdRestartEffect";
            this.cmdRestartEffect.Size = new System.Drawing.Size(96, 22);
            this.cmdRestartEffect.Text = "Restart effect";
            this.cmdRestartEffect.Click += new System.EventHandler(this.cmdRestartEffect_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // cmdMuteSound
            // 
            this.cmdMuteSound.Image = global::EvviRex.FXEditor.Properties.Resources.audio_volume_muted;
            this.cmdMuteSound.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdMuteSound.Name = "cmdMuteSound";
            this.cmdMuteSound.Size = new System.Drawing.Size(91, 22);
            this.cmdMuteSound.Text = "Mute sound";
            this.cmdMuteSound.Click += new System.EventHandler(this.cmdMuteSound_Click);
            // 
            // cmdFade
            // 
            this.cmdFade.Image = global::EvviRex.FXEditor.Properties.Resources.SmoothBrush;
            this.cmdFade.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdFade.Name = "cmdFade";
            this.cmdFade.Size = new System.Drawing.Size(99, 22);
            this.cmdFade.Text = "Fade particles";
            this.cmdFade.Click += new System.EventHandler(this.cmdFade_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // cmdOptions
            // 
            this.cmdOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fS2004PathToolStripMenuItem,
            this.fSXPathToolStripMenuItem,
            this.preferedFSVersionToolStripMenuItem});
            this.cmdOptions.Image = global::EvviRex.FXEditor.Properties.Resources.preferences_system;
            this.cmdOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdOptions.Name = "cmdOptions";
            this.cmdOptions.Size = new System.Drawing.Size(81, 22);
            this.cmdOptions.Text = "Options";
            this.cmdOptions.ButtonClick += new System.EventHandler(this.cmdOptions_ButtonClick);
            // 
            // fS2004PathToolStripMenuItem
            // 
            this.fS2004PathToolStripMenuItem.Name = "fS2004PathToolStripMenuItem";
            this.fS2004PathToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.fS2004PathToolStripMenuItem.Text = "Set FS2004 path...";
            this.fS2004PathToolStripMenuItem.Click += new System.EventHandler(this.fS2004PathToolStripMenuItem_Click);
            // 
            // fSXPathToolStripMenuItem
            // 
            this.fSXPathToolStripMenuItem.Name = "fSXPathToolStripMenuItem";
            this.fSXPathToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.fSXPathToolStripMenuItem.Text = "Set FSX path...";
            this.fSXPathToolStripMenuItem.Click += new System.EventHandler(this.fSXPathToolStripMenuItem_Click);
            // 
            // preferedFSVersionToolStripMenuItem
            // 
            this.preferedFSVersionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fS2004ToolStripMenuItem,
            this.fSXToolStripMenuItem});
            this.preferedFSVersionToolStripMenuItem.Name = "preferedFSVersionToolStripMenuItem";
            this.preferedFSVersionToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.preferedFSVersionToolStripMenuItem.Text = "Prefered FS version";
            this.preferedFSVersionToolStripMenuItem.DropDownOpening += new System.EventHandler(this.preferedFSVersionToolStripMenuItem_DropDownOpening);
            // 
            // fS2004ToolStripMenuItem
            // 
            this.fS2004ToolStripMenuItem.Name = "fS2004ToolStripMenuItem";
            this.fS2004ToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.fS2004ToolStripMenuItem.Text = "FS2004";
            this.fS2004ToolStripMenuItem.Click += new System.EventHandler(this.fS2004ToolStripMenuItem_Click);
            // 
            // fSXToolStripMenuItem
            // 
            this.fSXToolStripMenuItem.Name = "fSXToolStripMenuItem";
            this.fSXToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.fSXToolStripMenuItem.Text = "FSX";
            this.fSXToolStripMenuItem.Click += new System.EventHandler(this.fSXToolStripMenuItem_Click);
            // 
            // tmStartupLoad
            // 
            this.tmStartupLoad.Interval = 1000;
            this.tmStartupLoad.Tick += new System.EventHandler(this.tmStartupLoad_Tick);
            // 
            // FXEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(954, 538);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FXEditorForm";
            this.Text = "FXEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FXEditorForm_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private DigitalRune.Windows.TextEditor.TextEditorControl fxEdit;
        private EvviRex.ObjectRenderer.Renderer3DControl fxPreview;
        private System.Windows.Forms.ToolStripButton cmdRestartEffect;
        private System.Windows.Forms.ToolStripButton cmdSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton cmdMuteSound;
        private System.Windows.Forms.ToolStripSplitButton cmdNew;
        private System.Windows.Forms.ToolStripButton cmdSaveAs;
        private System.Windows.Forms.ToolStripSplitButton cmdOpen;
        private System.Windows.Forms.ToolStripButton cmdFade;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSplitButton cmdOptions;
        private System.Windows.Forms.ToolStripMenuItem fS2004PathToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fSXPathToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferedFSVersionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fS2004ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fSXToolStripMenuItem;
        private System.Windows.Forms.Timer tmStartupLoad;
    }
}
