namespace EvviRex.ModelConverterX
{
    partial class XML2SurfaceTypeForm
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
            this.txtScaFile = new System.Windows.Forms.TextBox();
            this.cmdScaFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdConvert
            // 
            this.cmdConvert.Location = new System.Drawing.Point(242, 72);
            this.cmdConvert.Name = "cmdConvert";
            this.cmdConvert.Size = new System.Drawing.Size(75, 23);
            this.cmdConvert.TabIndex = 0;
            this.cmdConvert.Text = "Convert";
            this.cmdConvert.UseVisualStyleBackColor = true;
            this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(161, 72);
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
            this.label2.Text = "SCA file:";
            // 
            // txtScaFile
            // 
            this.txtScaFile.Location = new System.Drawing.Point(81, 38);
            this.txtScaFile.Name = "txtScaFile";
            this.txtScaFile.Size = new System.Drawing.Size(205, 20);
            this.txtScaFile.TabIndex = 6;
            // 
            // cmdScaFile
            // 
            this.cmdScaFile.Location = new System.Drawing.Point(292, 36);
            this.cmdScaFile.Name = "cmdScaFile";
            this.cmdScaFile.Size = new System.Drawing.Size(25, 20);
            this.cmdScaFile.TabIndex = 7;
            this.cmdScaFile.Text = "...";
            this.cmdScaFile.UseVisualStyleBackColor = true;
            this.cmdScaFile.Click += new System.EventHandler(this.cmdScaFile_Click);
            // 
            // XML2SurfaceTypeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 107);
            this.Controls.Add(this.cmdScaFile);
            this.Controls.Add(this.txtScaFile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdXmlFile);
            this.Controls.Add(this.txtXmlFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdConvert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XML2SurfaceTypeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "XML apron to SurfaceType converter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button cmdConvert;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtXmlFile;
        private System.Windows.Forms.Button cmdXmlFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtScaFile;
        private System.Windows.Forms.Button cmdScaFile;
    }
}
