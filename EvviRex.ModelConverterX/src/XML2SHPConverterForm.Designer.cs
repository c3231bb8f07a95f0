namespace EvviRex.ModelConverterX
{
    partial class XML2SHPConverterForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmdConvert = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtXmlFile = new System.Windows.Forms.TextBox();
            this.cmdXmlFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtShpFile = new System.Windows.Forms.TextBox();
            this.cmdShpFile = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMDLFolder = new System.Windows.Forms.TextBox();
            this.cmdMDLFolder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdConvert
            // 
            this.cmdConvert.Location = new System.Drawing.Point(242, 98);
            this.cmdConvert.Name = "cmdConvert";
            this.cmdConvert.Size = new System.Drawing.Size(75, 23);
            this.cmdConvert.TabIndex = 0;
            this.cmdConvert.Text = "Convert";
            this.cmdConvert.UseVisualStyleBackColor = true;
            this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(161, 98);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "XML file:";
            // 
            // txtXmlFile
            // 
            this.txtXmlFile.Location = new System.Drawing.Point(81, 12);
            this.txtXmlFile.Name = "txtXmlFile";
            this.txtXmlFile.Size = new System.Drawing.Size(205, 20);
            this.txtXmlFile.TabIndex = 3;
            // 
            // cmdXmlFile
            // 
            this.cmdXmlFile.Location = new System.Drawing.Point(292, 10);
            this.cmdXmlFile.Name = "cmdXmlFile";
            this.cmdXmlFile.Size = new System.Drawing.Size(25, 20);
            this.cmdXmlFile.TabIndex = 4;
            this.cmdXmlFile.Text = "...";
            this.cmdXmlFile.UseVisualStyleBackColor = true;
            this.cmdXmlFile.Click += new System.EventHandler(this.cmdXmlFile_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "SHP file:";
            // 
            // txtShpFile
            // 
            this.txtShpFile.Location = new System.Drawing.Point(81, 38);
            this.txtShpFile.Name = "txtShpFile";
            this.txtShpFile.Size = new System.Drawing.Size(205, 20);
            this.txtShpFile.TabIndex = 6;
            // 
            // cmdShpFile
            // 
            this.cmdShpFile.Location = new System.Drawing.Point(292, 36);
            this.cmdShpFile.Name = "cmdShpFile";
            this.cmdShpFile.Size = new System.Drawing.Size(25, 20);
            this.cmdShpFile.TabIndex = 7;
            this.cmdShpFile.Text = "...";
            this.cmdShpFile.UseVisualStyleBackColor = true;
            this.cmdShpFile.Click += new System.EventHandler(this.cmdShpFile_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "MDL folder:";
            // 
            // txtMDLFolder
            // 
            this.txtMDLFolder.Location = new System.Drawing.Point(81, 64);
            this.txtMDLFolder.Name = "txtMDLFolder";
            this.txtMDLFolder.Size = new System.Drawing.Size(205, 20);
            this.txtMDLFolder.TabIndex = 9;
            // 
            // cmdMDLFolder
            // 
            this.cmdMDLFolder.Location = new System.Drawing.Point(292, 62);
            this.cmdMDLFolder.Name = "cmdMDLFolder";
            this.cmdMDLFolder.Size = new System.Drawing.Size(25, 20);
            this.cmdMDLFolder.TabIndex = 10;
            this.cmdMDLFolder.Text = "...";
            this.cmdMDLFolder.UseVisualStyleBackColor = true;
            this.cmdMDLFolder.Click += new System.EventHandler(this.cmdMDLFolder_Click);
            // 
            // XML2SHPConverterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 133);
            this.Controls.Add(this.cmdMDLFolder);
            this.Controls.Add(this.txtMDLFolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmdShpFile);
            this.Controls.Add(this.txtShpFile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdXmlFile);
            this.Controls.Add(this.txtXmlFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdConvert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XML2SHPConverterForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "XML placement to SHP converter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button cmdConvert;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtXmlFile;
        private System.Windows.Forms.Button cmdXmlFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtShpFile;
        private System.Windows.Forms.Button cmdShpFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtMDLFolder;
        private System.Windows.Forms.Button cmdMDLFolder;
    }
}
