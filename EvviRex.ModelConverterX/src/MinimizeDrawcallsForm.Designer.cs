namespace EvviRex
{
    partial class MinimizeDrawcallsForm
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

        #region Windowsフォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MinimizeDrawcallsForm));
            this.cmdTextureFolder = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTextureFolder = new System.Windows.Forms.TextBox();
            this.cmdStart = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.lblDuplicate = new System.Windows.Forms.Label();
            this.lblMerge = new System.Windows.Forms.Label();
            this.lblDrawcalls = new System.Windows.Forms.Label();
            this.pgbMinimize = new System.Windows.Forms.ProgressBar();
            this.chkDuplicate = new System.Windows.Forms.CheckBox();
            this.chkReplaceColour = new System.Windows.Forms.CheckBox();
            this.chkMergeTextures = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cmdTextureFolder
            // 
            this.cmdTextureFolder.Location = new System.Drawing.Point(248, 25);
            this.cmdTextureFolder.Name = "cmdTextureFolder";
            this.cmdTextureFolder.Size = new System.Drawing.Size(24, 20);
            this.cmdTextureFolder.TabIndex = 6;
            this.cmdTextureFolder.Text = "...";
            this.cmdTextureFolder.UseVisualStyleBackColor = true;
            this.cmdTextureFolder.Click += new System.EventHandler(this.cmdTextureFolder_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Texture folder:";
            // 
            // txtTextureFolder
            // 
            this.txtTextureFolder.Location = new System.Drawing.Point(12, 25);
            this.txtTextureFolder.Name = "txtTextureFolder";
            this.txtTextureFolder.Size = new System.Drawing.Size(230, 20);
            this.txtTextureFolder.TabIndex = 4;
            // 
            // cmdStart
            // 
            this.cmdStart.Location = new System.Drawing.Point(67, 219);
            this.cmdStart.Name = "cmdStart";
            this.cmdStart.Size = new System.Drawing.Size(75, 23);
            this.cmdStart.TabIndex = 8;
            this.cmdStart.Text = "Start";
            this.cmdStart.UseVisualStyleBackColor = true;
            this.cmdStart.Click += new System.EventHandler(this.cmdStart_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(149, 219);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 9;
            this.cmdClose.Text = "Cancel";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // lblDuplicate
            // 
            this.lblDuplicate.AutoSize = true;
            this.lblDuplicate.Location = new System.Drawing.Point(12, 71);
            this.lblDuplicate.Name = "lblDuplicate";
            this.lblDuplicate.Size = new System.Drawing.Size(130, 13);
            this.lblDuplicate.TabIndex = 11;
            this.lblDuplicate.Text = "X duplicate textures found";
            this.lblDuplicate.Visible = false;
            // 
            // lblMerge
            // 
            this.lblMerge.AutoSize = true;
            this.lblMerge.Location = new System.Drawing.Point(12, 164);
            this.lblMerge.Name = "lblMerge";
            this.lblMerge.Size = new System.Drawing.Size(92, 13);
            this.lblMerge.TabIndex = 13;
            this.lblMerge.Text = "X textures merged";
            this.lblMerge.Visible = false;
            // 
            // lblDrawcalls
            // 
            this.lblDrawcalls.AutoSize = true;
            this.lblDrawcalls.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDrawcalls.Location = new System.Drawing.Point(12, 193);
            this.lblDrawcalls.Name = "lblDrawcalls";
            this.lblDrawcalls.Size = new System.Drawing.Size(247, 13);
            this.lblDrawcalls.TabIndex = 14;
            this.lblDrawcalls.Text = "Number of drawcalls minimized from X to Y";
            this.lblDrawcalls.Visible = false;
            // 
            // pgbMinimize
            // 
            this.pgbMinimize.Location = new System.Drawing.Point(15, 219);
            this.pgbMinimize.Name = "pgbMinimize";
            this.pgbMinimize.Size = new System.Drawing.Size(257, 23);
            this.pgbMinimize.TabIndex = 15;
            this.pgbMinimize.Visible = false;
            // 
            // chkDuplicate
            // 
            this.chkDuplicate.AutoSize = true;
            this.chkDuplicate.Checked = true;
            this.chkDuplicate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDuplicate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDuplicate.Location = new System.Drawing.Point(15, 51);
            this.chkDuplicate.Name = "chkDuplicate";
            this.chkDuplicate.Size = new System.Drawing.Size(169, 17);
            this.chkDuplicate.TabIndex = 17;
            this.chkDuplicate.Text = "Detect duplicate textures";
            this.chkDuplicate.UseVisualStyleBackColor = true;
            // 
            // chkReplaceColour
            // 
            this.chkReplaceColour.AutoSize = true;
            this.chkReplaceColour.Checked = true;
            this.chkReplaceColour.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReplaceColour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkReplaceColour.Location = new System.Drawing.Point(15, 107);
            this.chkReplaceColour.Name = "chkReplaceColour";
            this.chkReplaceColour.Size = new System.Drawing.Size(118, 17);
            this.chkReplaceColour.TabIndex = 18;
            this.chkReplaceColour.Text = "Replace colours";
            this.chkReplaceColour.UseVisualStyleBackColor = true;
            // 
            // chkMergeTextures
            // 
            this.chkMergeTextures.AutoSize = true;
            this.chkMergeTextures.Checked = true;
            this.chkMergeTextures.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMergeTextures.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkMergeTextures.Location = new System.Drawing.Point(15, 144);
            this.chkMergeTextures.Name = "chkMergeTextures";
            this.chkMergeTextures.Size = new System.Drawing.Size(110, 17);
            this.chkMergeTextures.TabIndex = 19;
            this.chkMergeTextures.Text = "Merge textures";
            this.chkMergeTextures.UseVisualStyleBackColor = true;
            // 
            // MinimizeDrawcallsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 256);
            this.Controls.Add(this.chkMergeTextures);
            this.Controls.Add(this.chkReplaceColour);
            this.Controls.Add(this.chkDuplicate);
            this.Controls.Add(this.lblDrawcalls);
            this.Controls.Add(this.lblMerge);
            this.Controls.Add(this.lblDuplicate);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdStart);
            this.Controls.Add(this.cmdTextureFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTextureFolder);
            this.Controls.Add(this.pgbMinimize);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MinimizeDrawcallsForm";
            this.Text = "Minimize Drawcalls";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cmdTextureFolder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTextureFolder;
        private System.Windows.Forms.Button cmdStart;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Label lblDuplicate;
        private System.Windows.Forms.Label lblMerge;
        private System.Windows.Forms.Label lblDrawcalls;
        private System.Windows.Forms.ProgressBar pgbMinimize;
        private System.Windows.Forms.CheckBox chkDuplicate;
        private System.Windows.Forms.CheckBox chkReplaceColour;
        private System.Windows.Forms.CheckBox chkMergeTextures;
    }
}
