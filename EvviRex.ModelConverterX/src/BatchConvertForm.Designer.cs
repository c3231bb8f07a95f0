namespace EvviRex
{
    partial class BatchConvertForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchConvertForm));
            this.cmbExporter = new System.Windows.Forms.ComboBox();
            this.cmdSelectObjects = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtOutputFolder = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdFolderSelect = new System.Windows.Forms.Button();
            this.chkEmptyLOD = new System.Windows.Forms.CheckBox();
            this.txtLOD = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.txtLOD)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbExporter
            // 
            this.cmbExporter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbExporter.FormattingEnabled = true;
            this.cmbExporter.Location = new System.Drawing.Point(254, 12);
            this.cmbExporter.Name = "cmbExporter";
            this.cmbExporter.Size = new System.Drawing.Size(221, 21);
            this.cmbExporter.TabIndex = 1;
            this.cmbExporter.SelectedIndexChanged += new System.EventHandler(this.cmbExporter_SelectedIndexChanged);
            // 
            // cmdSelectObjects
            // 
            this.cmdSelectObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSelectObjects.Location = new System.Drawing.Point(380, 91);
            this.cmdSelectObjects.Name = "cmdSelectObjects";
            this.cmdSelectObjects.Size = new System.Drawing.Size(125, 23);
            this.cmdSelectObjects.TabIndex = 2;
            this.cmdSelectObjects.Text = "Select Objects...";
            this.cmdSelectObjects.UseVisualStyleBackColor = true;
            this.cmdSelectObjects.Click += new System.EventHandler(this.cmdSelectObjects_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(249, 91);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(125, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(152, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Select the ObjectWriter to use:";
            // 
            // txtOutputFolder
            // 
            this.txtOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutputFolder.Location = new System.Drawing.Point(254, 39);
            this.txtOutputFolder.Name = "txtOutputFolder";
            this.txtOutputFolder.Size = new System.Drawing.Size(221, 20);
            this.txtOutputFolder.TabIndex = 6;
            this.txtOutputFolder.TextChanged += new System.EventHandler(this.txtOutputFolder_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(179, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Select the folder to place the output:";
            // 
            // cmdFolderSelect
            // 
            this.cmdFolderSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFolderSelect.Location = new System.Drawing.Point(481, 39);
            this.cmdFolderSelect.Name = "cmdFolderSelect";
            this.cmdFolderSelect.Size = new System.Drawing.Size(24, 20);
            this.cmdFolderSelect.TabIndex = 8;
            this.cmdFolderSelect.Text = "...";
            this.cmdFolderSelect.UseVisualStyleBackColor = true;
            this.cmdFolderSelect.Click += new System.EventHandler(this.cmdFolderSelect_Click);
            // 
            // chkEmptyLOD
            // 
            this.chkEmptyLOD.AutoSize = true;
            this.chkEmptyLOD.Location = new System.Drawing.Point(15, 66);
            this.chkEmptyLOD.Name = "chkEmptyLOD";
            this.chkEmptyLOD.Size = new System.Drawing.Size(101, 17);
            this.chkEmptyLOD.TabIndex = 9;
            this.chkEmptyLOD.Text = "Add empty LOD";
            this.chkEmptyLOD.UseVisualStyleBackColor = true;
            this.chkEmptyLOD.CheckedChanged += new System.EventHandler(this.chkEmptyLOD_CheckedChanged);
            // 
            // txtLOD
            // 
            this.txtLOD.Enabled = false;
            this.txtLOD.Location = new System.Drawing.Point(254, 65);
            this.txtLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.txtLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtLOD.Name = "txtLOD";
            this.txtLOD.Size = new System.Drawing.Size(62, 20);
            this.txtLOD.TabIndex = 10;
            this.txtLOD.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // BatchConvertForm
            // 
            this.AcceptButton = this.cmdSelectObjects;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(509, 126);
            this.Controls.Add(this.txtLOD);
            this.Controls.Add(this.chkEmptyLOD);
            this.Controls.Add(this.cmdFolderSelect);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtOutputFolder);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdSelectObjects);
            this.Controls.Add(this.cmbExporter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(515, 150);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(515, 150);
            this.Name = "BatchConvertForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Batch Convert Objects";
            ((System.ComponentModel.ISupportInitialize)(this.txtLOD)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbExporter;
        private System.Windows.Forms.Button cmdSelectObjects;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtOutputFolder;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cmdFolderSelect;
        private System.Windows.Forms.CheckBox chkEmptyLOD;
        private System.Windows.Forms.NumericUpDown txtLOD;
    }
}
