namespace EvviRex
{
    partial class SCAtoXMLConverterForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SCAtoXMLConverterForm));
            this.cmdConvert = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdScaFile = new System.Windows.Forms.Button();
            this.txtScaFile = new System.Windows.Forms.TextBox();
            this.txtXmlFile = new System.Windows.Forms.TextBox();
            this.cmdXmlFile = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdMDLFolder = new System.Windows.Forms.Button();
            this.txtMDLFolder = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmdAPIFolder = new System.Windows.Forms.Button();
            this.txtAPIFolder = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // cmdConvert
            // 
            this.cmdConvert.Location = new System.Drawing.Point(242, 116);
            this.cmdConvert.Name = "cmdConvert";
            this.cmdConvert.Size = new System.Drawing.Size(75, 23);
            this.cmdConvert.TabIndex = 0;
            this.cmdConvert.Text = "Convert";
            this.cmdConvert.UseVisualStyleBackColor = true;
            this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(161, 116);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdScaFile
            // 
            this.cmdScaFile.Location = new System.Drawing.Point(292, 10);
            this.cmdScaFile.Name = "cmdScaFile";
            this.cmdScaFile.Size = new System.Drawing.Size(25, 20);
            this.cmdScaFile.TabIndex = 3;
            this.cmdScaFile.Text = "...";
            this.cmdScaFile.UseVisualStyleBackColor = true;
            this.cmdScaFile.Click += new System.EventHandler(this.cmdScaFile_Click);
            // 
            // txtScaFile
            // 
            this.txtScaFile.Location = new System.Drawing.Point(81, 12);
            this.txtScaFile.Name = "txtScaFile";
            this.txtScaFile.Size = new System.Drawing.Size(205, 20);
            this.txtScaFile.TabIndex = 4;
            // 
            // txtXmlFile
            // 
            this.txtXmlFile.Location = new System.Drawing.Point(81, 38);
            this.txtXmlFile.Name = "txtXmlFile";
            this.txtXmlFile.Size = new System.Drawing.Size(205, 20);
            this.txtXmlFile.TabIndex = 5;
            // 
            // cmdXmlFile
            // 
            this.cmdXmlFile.Location = new System.Drawing.Point(292, 36);
            this.cmdXmlFile.Name = "cmdXmlFile";
            this.cmdXmlFile.Size = new System.Drawing.Size(25, 20);
            this.cmdXmlFile.TabIndex = 6;
            this.cmdXmlFile.Text = "...";
            this.cmdXmlFile.UseVisualStyleBackColor = true;
            this.cmdXmlFile.Click += new System.EventHandler(this.cmdXmlFile_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "SCA file:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "XML file:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "MDL folder:";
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
            // txtMDLFolder
            // 
            this.txtMDLFolder.Location = new System.Drawing.Point(81, 64);
            this.txtMDLFolder.Name = "txtMDLFolder";
            this.txtMDLFolder.Size = new System.Drawing.Size(205, 20);
            this.txtMDLFolder.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "API folder:";
            // 
            // cmdAPIFolder
            // 
            this.cmdAPIFolder.Location = new System.Drawing.Point(292, 88);
            this.cmdAPIFolder.Name = "cmdAPIFolder";
            this.cmdAPIFolder.Size = new System.Drawing.Size(25, 20);
            this.cmdAPIFolder.TabIndex = 13;
            this.cmdAPIFolder.Text = "...";
            this.cmdAPIFolder.UseVisualStyleBackColor = true;
            this.cmdAPIFolder.Click += new System.EventHandler(this.cmdAPIFolder_Click);
            // 
            // txtAPIFolder
            // 
            this.txtAPIFolder.Location = new System.Drawing.Point(81, 90);
            this.txtAPIFolder.Name = "txtAPIFolder";
            this.txtAPIFolder.Size = new System.Drawing.Size(205, 20);
            this.txtAPIFolder.TabIndex = 12;
            // 
            // SCAtoXMLConverterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 154);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmdAPIFolder);
            this.Controls.Add(this.txtAPIFolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmdMDLFolder);
            this.Controls.Add(this.txtMDLFolder);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdXmlFile);
            this.Controls.Add(this.txtXmlFile);
            this.Controls.Add(this.txtScaFile);
            this.Controls.Add(this.cmdScaFile);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdConvert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(340, 180);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(340, 180);
            this.Name = "SCAtoXMLConverterForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "SCASM Macro to XML placement converter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button cmdConvert;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdScaFile;
        private System.Windows.Forms.TextBox txtScaFile;
        private System.Windows.Forms.TextBox txtXmlFile;
        private System.Windows.Forms.Button cmdXmlFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cmdMDLFolder;
        private System.Windows.Forms.TextBox txtMDLFolder;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button cmdAPIFolder;
        private System.Windows.Forms.TextBox txtAPIFolder;
    }
}
