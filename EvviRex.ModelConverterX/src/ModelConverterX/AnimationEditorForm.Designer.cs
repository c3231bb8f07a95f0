namespace EvviRex.ModelConverterX
{
    partial class AnimationEditorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationEditorForm));
            this.frmAnimControl = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAnimFrame = new System.Windows.Forms.NumericUpDown();
            this.cmdPlayStop = new System.Windows.Forms.Button();
            this.txtMaxFrame = new System.Windows.Forms.NumericUpDown();
            this.txtMinFrame = new System.Windows.Forms.NumericUpDown();
            this.sldAnimFrame = new System.Windows.Forms.TrackBar();
            this.lstAnims = new System.Windows.Forms.CheckedListBox();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.cmdSelectNone = new System.Windows.Forms.Button();
            this.cmdSelectInvert = new System.Windows.Forms.Button();
            this.cmdFixSelectedAnimations = new System.Windows.Forms.Button();
            this.cmdSelectNameContaining = new System.Windows.Forms.Button();
            this.txtSearchText = new System.Windows.Forms.TextBox();
            this.frmAnimControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAnimFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldAnimFrame)).BeginInit();
            this.SuspendLayout();
            // 
            // frmAnimControl
            // 
            this.frmAnimControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.frmAnimControl.Controls.Add(this.label3);
            this.frmAnimControl.Controls.Add(this.label2);
            this.frmAnimControl.Controls.Add(this.txtAnimFrame);
            this.frmAnimControl.Controls.Add(this.cmdPlayStop);
            this.frmAnimControl.Controls.Add(this.txtMaxFrame);
            this.frmAnimControl.Controls.Add(this.txtMinFrame);
            this.frmAnimControl.Controls.Add(this.sldAnimFrame);
            this.frmAnimControl.Location = new System.Drawing.Point(12, 251);
            this.frmAnimControl.Name = "frmAnimControl";
            this.frmAnimControl.Size = new System.Drawing.Size(426, 100);
            this.frmAnimControl.TabIndex = 7;
            this.frmAnimControl.TabStop = false;
            this.frmAnimControl.Text = "Animation Control";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(324, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "max:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(222, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "min:";
            // 
            // txtAnimFrame
            // 
            this.txtAnimFrame.Location = new System.Drawing.Point(87, 19);
            this.txtAnimFrame.Name = "txtAnimFrame";
            this.txtAnimFrame.Size = new System.Drawing.Size(64, 20);
            this.txtAnimFrame.TabIndex = 12;
            // 
            // cmdPlayStop
            // 
            this.cmdPlayStop.Location = new System.Drawing.Point(6, 16);
            this.cmdPlayStop.Name = "cmdPlayStop";
            this.cmdPlayStop.Size = new System.Drawing.Size(75, 23);
            this.cmdPlayStop.TabIndex = 10;
            this.cmdPlayStop.Text = "Play";
            this.cmdPlayStop.UseVisualStyleBackColor = true;
            this.cmdPlayStop.Click += new System.EventHandler(this.cmdStart_Click);
            // 
            // txtMaxFrame
            // 
            this.txtMaxFrame.Location = new System.Drawing.Point(356, 19);
            this.txtMaxFrame.Name = "txtMaxFrame";
            this.txtMaxFrame.Size = new System.Drawing.Size(64, 20);
            this.txtMaxFrame.TabIndex = 9;
            this.txtMaxFrame.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.txtMaxFrame.ValueChanged += new System.EventHandler(this.txtMaxFrame_ValueChanged);
            // 
            // txtMinFrame
            // 
            this.txtMinFrame.Location = new System.Drawing.Point(254, 19);
            this.txtMinFrame.Name = "txtMinFrame";
            this.txtMinFrame.Size = new System.Drawing.Size(64, 20);
            this.txtMinFrame.TabIndex = 8;
            this.txtMinFrame.ValueChanged += new System.EventHandler(this.txtMinFrame_ValueChanged);
            // 
            // sldAnimFrame
            // 
            this.sldAnimFrame.Location = new System.Drawing.Point(6, 49);
            this.sldAnimFrame.Maximum = 100;
            this.sldAnimFrame.Name = "sldAnimFrame";
            this.sldAnimFrame.Size = new System.Drawing.Size(414, 45);
            this.sldAnimFrame.TabIndex = 7;
            this.sldAnimFrame.TickFrequency = 10;
            this.sldAnimFrame.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sldAnimFrame.ValueChanged += new System.EventHandler(this.sldAnimFrame_ValueChanged);
            this.sldAnimFrame.Scroll += new System.EventHandler(this.sldAnimFrame_Scroll);
            // 
            // lstAnims
            // 
            this.lstAnims.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstAnims.DisplayMember = "Name";
            this.lstAnims.FormattingEnabled = true;
            this.lstAnims.Location = new System.Drawing.Point(12, 12);
            this.lstAnims.Name = "lstAnims";
            this.lstAnims.Size = new System.Drawing.Size(426, 169);
            this.lstAnims.TabIndex = 8;
            this.lstAnims.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstAnims_ItemCheck);
            // 
            // cmdSelectAll
            // 
            this.cmdSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectAll.Location = new System.Drawing.Point(12, 193);
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Size = new System.Drawing.Size(75, 23);
            this.cmdSelectAll.TabIndex = 9;
            this.cmdSelectAll.Text = "Select All";
            this.cmdSelectAll.UseVisualStyleBackColor = true;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // cmdSelectNone
            // 
            this.cmdSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectNone.Location = new System.Drawing.Point(93, 193);
            this.cmdSelectNone.Name = "cmdSelectNone";
            this.cmdSelectNone.Size = new System.Drawing.Size(75, 23);
            this.cmdSelectNone.TabIndex = 10;
            this.cmdSelectNone.Text = "Select None";
            this.cmdSelectNone.UseVisualStyleBackColor = true;
            this.cmdSelectNone.Click += new System.EventHandler(this.cmdSelectNone_Click);
            // 
            // cmdSelectInvert
            // 
            this.cmdSelectInvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectInvert.Location = new System.Drawing.Point(174, 193);
            this.cmdSelectInvert.Name = "cmdSelectInvert";
            this.cmdSelectInvert.Size = new System.Drawing.Size(75, 23);
            this.cmdSelectInvert.TabIndex = 11;
            this.cmdSelectInvert.Text = "Select Invert";
            this.cmdSelectInvert.UseVisualStyleBackColor = true;
            this.cmdSelectInvert.Click += new System.EventHandler(this.cmdSelectInvert_Click);
            // 
            // cmdFixSelectedAnimations
            // 
            this.cmdFixSelectedAnimations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdFixSelectedAnimations.Location = new System.Drawing.Point(255, 193);
            this.cmdFixSelectedAnimations.Name = "cmdFixSelectedAnimations";
            this.cmdFixSelectedAnimations.Size = new System.Drawing.Size(135, 23);
            this.cmdFixSelectedAnimations.TabIndex = 12;
            this.cmdFixSelectedAnimations.Text = "Fix Selected Animations";
            this.cmdFixSelectedAnimations.UseVisualStyleBackColor = true;
            this.cmdFixSelectedAnimations.Click += new System.EventHandler(this.cmdFixSelectedAnimations_Click);
            // 
            // cmdSelectNameContaining
            // 
            this.cmdSelectNameContaining.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectNameContaining.Location = new System.Drawing.Point(12, 222);
            this.cmdSelectNameContaining.Name = "cmdSelectNameContaining";
            this.cmdSelectNameContaining.Size = new System.Drawing.Size(135, 23);
            this.cmdSelectNameContaining.TabIndex = 13;
            this.cmdSelectNameContaining.Text = "Select Name Containing:";
            this.cmdSelectNameContaining.UseVisualStyleBackColor = true;
            this.cmdSelectNameContaining.Click += new System.EventHandler(this.cmdSelectNameContaining_Click);
            // 
            // txtSearchText
            // 
            this.txtSearchText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtSearchText.Location = new System.Drawing.Point(153, 224);
            this.txtSearchText.Name = "txtSearchText";
            this.txtSearchText.Size = new System.Drawing.Size(237, 20);
            this.txtSearchText.TabIndex = 14;
            this.txtSearchText.Text = "gear";
            // 
            // AnimationEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 362);
            this.Controls.Add(this.txtSearchText);
            this.Controls.Add(this.cmdSelectNameContaining);
            this.Controls.Add(this.cmdFixSelectedAnimations);
            this.Controls.Add(this.cmdSelectInvert);
            this.Controls.Add(this.cmdSelectNone);
            this.Controls.Add(this.cmdSelectAll);
            this.Controls.Add(this.lstAnims);
            this.Controls.Add(this.frmAnimControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(466, 1000);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(466, 361);
            this.Name = "AnimationEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Animation Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnimationEditorForm_FormClosing);
            this.frmAnimControl.ResumeLayout(false);
            this.frmAnimControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAnimFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldAnimFrame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox frmAnimControl;
        private System.Windows.Forms.NumericUpDown txtAnimFrame;
        private System.Windows.Forms.Button cmdPlayStop;
        private System.Windows.Forms.NumericUpDown txtMaxFrame;
        private System.Windows.Forms.NumericUpDown txtMinFrame;
        private System.Windows.Forms.TrackBar sldAnimFrame;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckedListBox lstAnims;
        private System.Windows.Forms.Button cmdSelectAll;
        private System.Windows.Forms.Button cmdSelectNone;
        private System.Windows.Forms.Button cmdSelectInvert;
        private System.Windows.Forms.Button cmdFixSelectedAnimations;
        private System.Windows.Forms.Button cmdSelectNameContaining;
        private System.Windows.Forms.TextBox txtSearchText;
    }
}
