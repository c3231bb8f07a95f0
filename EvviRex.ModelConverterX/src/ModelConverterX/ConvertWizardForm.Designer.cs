using System;
using System.Windows.Forms;
namespace EvviRex.ModelConverterX
{
    partial class ConvertWizardForm : Form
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertWizardForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkOverwriteExistingTextures = new System.Windows.Forms.CheckBox();
            this.chkMinimizeAmountTextures = new System.Windows.Forms.CheckBox();
            this.chkPrefixTextureNames = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.optFSX = new System.Windows.Forms.RadioButton();
            this.optFS2004 = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtOutputName = new System.Windows.Forms.TextBox();
            this.cmdOutputBrowse = new System.Windows.Forms.Button();
            this.txtOutputFolder = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmdInputBrowse = new System.Windows.Forms.Button();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmdShowMap = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.txtScale = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.txtHeading = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.txtLon = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.txtLat = new System.Windows.Forms.NumericUpDown();
            this.cmdConvert = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLat)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkOverwriteExistingTextures);
            this.groupBox1.Controls.Add(this.chkMinimizeAmountTextures);
            this.groupBox1.Controls.Add(this.chkPrefixTextureNames);
            this.groupBox1.Location = new System.Drawing.Point(12, 322);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(260, 94);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // chkOverwriteExistingTextures
            // 
            this.chkOverwriteExistingTextures.AutoSize = true;
            this.chkOverwriteExistingTextures.Location = new System.Drawing.Point(6, 65);
            this.chkOverwriteExistingTextures.Name = "chkOverwriteExistingTextures";
            this.chkOverwriteExistingTextures.Size = new System.Drawing.Size(215, 17);
            this.chkOverwriteExistingTextures.TabIndex = 2;
            this.chkOverwriteExistingTextures.Text = "Overwrite textures when already existing";
            this.chkOverwriteExistingTextures.UseVisualStyleBackColor = true;
            // 
            // chkMinimizeAmountTextures
            // 
            this.chkMinimizeAmountTextures.AutoSize = true;
            this.chkMinimizeAmountTextures.Location = new System.Drawing.Point(6, 42);
            this.chkMinimizeAmountTextures.Name = "chkMinimizeAmountTextures";
            this.chkMinimizeAmountTextures.Size = new System.Drawing.Size(156, 17);
            this.chkMinimizeAmountTextures.TabIndex = 1;
            this.chkMinimizeAmountTextures.Text = "Minimize amount of textures";
            this.chkMinimizeAmountTextures.UseVisualStyleBackColor = true;
            // 
            // chkPrefixTextureNames
            // 
            this.chkPrefixTextureNames.AutoSize = true;
            this.chkPrefixTextureNames.Location = new System.Drawing.Point(6, 19);
            this.chkPrefixTextureNames.Name = "chkPrefixTextureNames";
            this.chkPrefixTextureNames.Size = new System.Drawing.Size(121, 17);
            this.chkPrefixTextureNames.TabIndex = 0;
            this.chkPrefixTextureNames.Text = "Prefix texture names";
            this.chkPrefixTextureNames.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.optFSX);
            this.groupBox2.Controls.Add(this.optFS2004);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.txtOutputName);
            this.groupBox2.Controls.Add(this.cmdOutputBrowse);
            this.groupBox2.Controls.Add(this.txtOutputFolder);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox2.Location = new System.Drawing.Point(12, 84);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(260, 115);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Output";
            // 
            // optFSX
            // 
            this.optFSX.AutoSize = true;
            this.optFSX.Checked = true;
            this.optFSX.Location = new System.Drawing.Point(151, 84);
            this.optFSX.Name = "optFSX";
            this.optFSX.Size = new System.Drawing.Size(45, 17);
            this.optFSX.TabIndex = 18;
            this.optFSX.TabStop = true;
            this.optFSX.Text = "FSX";
            this.optFSX.UseVisualStyleBackColor = true;
            // 
            // optFS2004
            // 
            this.optFS2004.AutoSize = true;
            this.optFS2004.Location = new System.Drawing.Point(83, 84);
            this.optFS2004.Name = "optFS2004";
            this.optFS2004.Size = new System.Drawing.Size(62, 17);
            this.optFS2004.TabIndex = 17;
            this.optFS2004.Text = "FS2004";
            this.optFS2004.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 86);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "FS version:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Output name:";
            // 
            // txtOutputName
            // 
            this.txtOutputName.Location = new System.Drawing.Point(83, 58);
            this.txtOutputName.Name = "txtOutputName";
            this.txtOutputName.Size = new System.Drawing.Size(139, 20);
            this.txtOutputName.TabIndex = 14;
            // 
            // cmdOutputBrowse
            // 
            this.cmdOutputBrowse.Location = new System.Drawing.Point(228, 31);
            this.cmdOutputBrowse.Name = "cmdOutputBrowse";
            this.cmdOutputBrowse.Size = new System.Drawing.Size(26, 21);
            this.cmdOutputBrowse.TabIndex = 13;
            this.cmdOutputBrowse.Text = "...";
            this.cmdOutputBrowse.UseVisualStyleBackColor = true;
            this.cmdOutputBrowse.Click += new System.EventHandler(this.cmdOutputBrowse_Click);
            // 
            // txtOutputFolder
            // 
            this.txtOutputFolder.Location = new System.Drawing.Point(9, 32);
            this.txtOutputFolder.Name = "txtOutputFolder";
            this.txtOutputFolder.Size = new System.Drawing.Size(213, 20);
            this.txtOutputFolder.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Select output folder:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmdInputBrowse);
            this.groupBox3.Controls.Add(this.txtInput);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(260, 66);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Input";
            // 
            // cmdInputBrowse
            // 
            this.cmdInputBrowse.Location = new System.Drawing.Point(228, 32);
            this.cmdInputBrowse.Name = "cmdInputBrowse";
            this.cmdInputBrowse.Size = new System.Drawing.Size(26, 21);
            this.cmdInputBrowse.TabIndex = 7;
            this.cmdInputBrowse.Text = "...";
            this.cmdInputBrowse.UseVisualStyleBackColor = true;
            this.cmdInputBrowse.Click += new System.EventHandler(this.cmdInputBrowse_Click);
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(9, 32);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(213, 20);
            this.txtInput.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Select file to convert:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmdShowMap);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.txtScale);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.txtHeading);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.txtLon);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.txtLat);
            this.groupBox4.Location = new System.Drawing.Point(12, 205);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(260, 111);
            this.groupBox4.TabIndex = 14;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Position";
            // 
            // cmdShowMap
            // 
            this.cmdShowMap.Location = new System.Drawing.Point(164, 76);
            this.cmdShowMap.Name = "cmdShowMap";
            this.cmdShowMap.Size = new System.Drawing.Size(90, 23);
            this.cmdShowMap.TabIndex = 8;
            this.cmdShowMap.Text = "Show map";
            this.cmdShowMap.UseVisualStyleBackColor = true;
            this.cmdShowMap.Click += new System.EventHandler(this.cmdShowMap_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(133, 52);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Scale:";
            // 
            // txtScale
            // 
            this.txtScale.DecimalPlaces = 5;
            this.txtScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.txtScale.Location = new System.Drawing.Point(176, 50);
            this.txtScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.txtScale.Name = "txtScale";
            this.txtScale.Size = new System.Drawing.Size(78, 20);
            this.txtScale.TabIndex = 6;
            this.txtScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtScale.ValueChanged += new System.EventHandler(this.txtScale_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(50, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "Heading:";
            // 
            // txtHeading
            // 
            this.txtHeading.DecimalPlaces = 2;
            this.txtHeading.Location = new System.Drawing.Point(62, 48);
            this.txtHeading.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.txtHeading.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this.txtHeading.Name = "txtHeading";
            this.txtHeading.Size = new System.Drawing.Size(65, 20);
            this.txtHeading.TabIndex = 4;
            this.txtHeading.ValueChanged += new System.EventHandler(this.txtHeading_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(133, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(28, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Lon:";
            // 
            // txtLon
            // 
            this.txtLon.DecimalPlaces = 8;
            this.txtLon.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.txtLon.Location = new System.Drawing.Point(164, 21);
            this.txtLon.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.txtLon.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.txtLon.Name = "txtLon";
            this.txtLon.Size = new System.Drawing.Size(90, 20);
            this.txtLon.TabIndex = 2;
            this.txtLon.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.txtLon.ValueChanged += new System.EventHandler(this.txtLon_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(25, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Lat:";
            // 
            // txtLat
            // 
            this.txtLat.DecimalPlaces = 8;
            this.txtLat.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.txtLat.Location = new System.Drawing.Point(37, 19);
            this.txtLat.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.txtLat.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.txtLat.Name = "txtLat";
            this.txtLat.Size = new System.Drawing.Size(90, 20);
            this.txtLat.TabIndex = 0;
            this.txtLat.Value = new decimal(new int[] {
            525,
            0,
            0,
            65536});
            this.txtLat.ValueChanged += new System.EventHandler(this.txtLat_ValueChanged);
            // 
            // cmdConvert
            // 
            this.cmdConvert.Location = new System.Drawing.Point(107, 428);
            this.cmdConvert.Name = "cmdConvert";
            this.cmdConvert.Size = new System.Drawing.Size(75, 23);
            this.cmdConvert.TabIndex = 15;
            this.cmdConvert.Text = "Convert";
            this.cmdConvert.UseVisualStyleBackColor = true;
            this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
            // 
            // ConvertWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 460);
            this.Controls.Add(this.cmdConvert);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(295, 494);
            this.MinimumSize = new System.Drawing.Size(295, 494);
            this.Name = "ConvertWizardForm";
            this.Text = "Convert Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConvertWizardForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLat)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkOverwriteExistingTextures;
        private System.Windows.Forms.CheckBox chkMinimizeAmountTextures;
        private System.Windows.Forms.CheckBox chkPrefixTextureNames;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton optFSX;
        private System.Windows.Forms.RadioButton optFS2004;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtOutputName;
        private System.Windows.Forms.Button cmdOutputBrowse;
        private System.Windows.Forms.TextBox txtOutputFolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button cmdInputBrowse;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown txtLat;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown txtScale;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown txtHeading;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown txtLon;
        private System.Windows.Forms.Button cmdShowMap;
        private System.Windows.Forms.Button cmdConvert;
    }
}
