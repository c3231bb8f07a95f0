/*
 * Builds the tweaker window: creates its controls, lays them out in a fixed tool window, and hooks
 * the buttons, the name box and each spinner to the handlers in the other part of this class,
 * which read and write sections of the loaded model. The spinners keep two decimals. Bounding box
 * corners range from -100000 to 10000, while the radius keeps the default minimum of zero, so
 * radii below zero cannot be entered.
 */
namespace EvviRex.ModelConverterX
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using EvviRex.Utils;
    
    public partial class MDLTweakerForm
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Called in every case so the base form can release its own controls and window
            // handle.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDLTweakerForm));
            this.cmdSaveMDL = new System.Windows.Forms.Button();
            this.cmdMDLFile = new System.Windows.Forms.Button();
            this.txtMDLFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkCustomShadow = new System.Windows.Forms.CheckBox();
            this.txtBBoxZmax = new System.Windows.Forms.NumericUpDown();
            this.txtBBoxYmax = new System.Windows.Forms.NumericUpDown();
            this.txtBBoxXmax = new System.Windows.Forms.NumericUpDown();
            this.txtBBoxZmin = new System.Windows.Forms.NumericUpDown();
            this.txtBBoxYmin = new System.Windows.Forms.NumericUpDown();
            this.txtBBoxXmin = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.txtRadius = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.txtGUID = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdCustomShadow = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxZmax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxYmax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxXmax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxZmin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxYmin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxXmin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRadius)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdSaveMDL
            // 
            this.cmdSaveMDL.Location = new System.Drawing.Point(126, 236);
            this.cmdSaveMDL.Name = "cmdSaveMDL";
            this.cmdSaveMDL.Size = new System.Drawing.Size(165, 23);
            this.cmdSaveMDL.TabIndex = 0;
            this.cmdSaveMDL.Text = "Save MDL...";
            this.cmdSaveMDL.UseVisualStyleBackColor = true;
            this.cmdSaveMDL.Click += new System.EventHandler(this.OnSaveMDLButtonClick);
            // 
            // cmdMDLFile
            // 
            this.cmdMDLFile.Location = new System.Drawing.Point(378, 10);
            this.cmdMDLFile.Name = "cmdMDLFile";
            this.cmdMDLFile.Size = new System.Drawing.Size(29, 22);
            this.cmdMDLFile.TabIndex = 1;
            this.cmdMDLFile.Text = "...";
            this.cmdMDLFile.UseVisualStyleBackColor = true;
            this.cmdMDLFile.Click += new System.EventHandler(this.OnMDLFileButtonClick);
            // 
            // txtMDLFile
            // 
            this.txtMDLFile.Location = new System.Drawing.Point(67, 12);
            this.txtMDLFile.Name = "txtMDLFile";
            this.txtMDLFile.Size = new System.Drawing.Size(305, 20);
            this.txtMDLFile.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "MDL file:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkCustomShadow);
            this.groupBox1.Controls.Add(this.txtBBoxZmax);
            this.groupBox1.Controls.Add(this.txtBBoxYmax);
            this.groupBox1.Controls.Add(this.txtBBoxXmax);
            this.groupBox1.Controls.Add(this.txtBBoxZmin);
            this.groupBox1.Controls.Add(this.txtBBoxYmin);
            this.groupBox1.Controls.Add(this.txtBBoxXmin);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtRadius);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtGUID);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cmdCustomShadow);
            this.groupBox1.Location = new System.Drawing.Point(12, 38);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(395, 192);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "MDL properties";
            // 
            // chkCustomShadow
            // 
            this.chkCustomShadow.AutoSize = true;
            this.chkCustomShadow.Location = new System.Drawing.Point(9, 157);
            this.chkCustomShadow.Name = "chkCustomShadow";
            this.chkCustomShadow.Size = new System.Drawing.Size(153, 17);
            this.chkCustomShadow.TabIndex = 19;
            this.chkCustomShadow.Text = "Has custom shadow model";
            this.chkCustomShadow.UseVisualStyleBackColor = true;
            // 
            // txtBBoxZmax
            // 
            this.txtBBoxZmax.DecimalPlaces = 2;
            this.txtBBoxZmax.Location = new System.Drawing.Point(277, 127);
            this.txtBBoxZmax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtBBoxZmax.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.txtBBoxZmax.Name = "txtBBoxZmax";
            this.txtBBoxZmax.Size = new System.Drawing.Size(83, 20);
            this.txtBBoxZmax.TabIndex = 18;
            this.txtBBoxZmax.ValueChanged += new System.EventHandler(this.OnBBoxZmaxValueChanged);
            // 
            // txtBBoxYmax
            // 
            this.txtBBoxYmax.DecimalPlaces = 2;
            this.txtBBoxYmax.Location = new System.Drawing.Point(186, 127);
            this.txtBBoxYmax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtBBoxYmax.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.txtBBoxYmax.Name = "txtBBoxYmax";
            this.txtBBoxYmax.Size = new System.Drawing.Size(83, 20);
            this.txtBBoxYmax.TabIndex = 17;
            this.txtBBoxYmax.ValueChanged += new System.EventHandler(this.OnBBoxYmaxValueChanged);
            // 
            // txtBBoxXmax
            // 
            this.txtBBoxXmax.DecimalPlaces = 2;
            this.txtBBoxXmax.Location = new System.Drawing.Point(97, 127);
            this.txtBBoxXmax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtBBoxXmax.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.txtBBoxXmax.Name = "txtBBoxXmax";
            this.txtBBoxXmax.Size = new System.Drawing.Size(83, 20);
            this.txtBBoxXmax.TabIndex = 16;
            this.txtBBoxXmax.ValueChanged += new System.EventHandler(this.OnBBoxXmaxValueChanged);
            // 
            // txtBBoxZmin
            // 
            this.txtBBoxZmin.DecimalPlaces = 2;
            this.txtBBoxZmin.Location = new System.Drawing.Point(277, 101);
            this.txtBBoxZmin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtBBoxZmin.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.txtBBoxZmin.Name = "txtBBoxZmin";
            this.txtBBoxZmin.Size = new System.Drawing.Size(83, 20);
            this.txtBBoxZmin.TabIndex = 15;
            this.txtBBoxZmin.ValueChanged += new System.EventHandler(this.OnBBoxZminValueChanged);
            // 
            // txtBBoxYmin
            // 
            this.txtBBoxYmin.DecimalPlaces = 2;
            this.txtBBoxYmin.Location = new System.Drawing.Point(186, 101);
            this.txtBBoxYmin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtBBoxYmin.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.txtBBoxYmin.Name = "txtBBoxYmin";
            this.txtBBoxYmin.Size = new System.Drawing.Size(83, 20);
            this.txtBBoxYmin.TabIndex = 14;
            this.txtBBoxYmin.ValueChanged += new System.EventHandler(this.OnBBoxYminValueChanged);
            // 
            // txtBBoxXmin
            // 
            this.txtBBoxXmin.DecimalPlaces = 2;
            this.txtBBoxXmin.Location = new System.Drawing.Point(97, 101);
            this.txtBBoxXmin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtBBoxXmin.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.txtBBoxXmin.Name = "txtBBoxXmin";
            this.txtBBoxXmin.Size = new System.Drawing.Size(83, 20);
            this.txtBBoxXmin.TabIndex = 13;
            this.txtBBoxXmin.ValueChanged += new System.EventHandler(this.OnBBoxXminValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 103);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(75, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Bounding box:";
            // 
            // txtRadius
            // 
            this.txtRadius.DecimalPlaces = 2;
            this.txtRadius.Location = new System.Drawing.Point(97, 71);
            this.txtRadius.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Size = new System.Drawing.Size(83, 20);
            this.txtRadius.TabIndex = 11;
            this.txtRadius.ValueChanged += new System.EventHandler(this.OnRadiusValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Radius:";
            // 
            // txtGUID
            // 
            this.txtGUID.Location = new System.Drawing.Point(97, 45);
            this.txtGUID.Name = "txtGUID";
            this.txtGUID.Size = new System.Drawing.Size(292, 20);
            this.txtGUID.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "GUID:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(97, 19);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(292, 20);
            this.txtName.TabIndex = 7;
            this.txtName.TextChanged += new System.EventHandler(this.OnNameTextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Name:";
            // 
            // cmdCustomShadow
            // 
            this.cmdCustomShadow.Location = new System.Drawing.Point(195, 153);
            this.cmdCustomShadow.Name = "cmdCustomShadow";
            this.cmdCustomShadow.Size = new System.Drawing.Size(165, 23);
            this.cmdCustomShadow.TabIndex = 5;
            this.cmdCustomShadow.Text = "Insert custom shadow model...";
            this.cmdCustomShadow.UseVisualStyleBackColor = true;
            this.cmdCustomShadow.Click += new System.EventHandler(this.OnCustomShadowButtonClick);
            // 
            // MDLTweakerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 272);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtMDLFile);
            this.Controls.Add(this.cmdMDLFile);
            this.Controls.Add(this.cmdSaveMDL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MDLTweakerForm";
            this.Text = "MDL Tweaker";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxZmax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxYmax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxXmax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxZmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxYmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBBoxXmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRadius)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// These fields are assigned only in InitializeComponent, so the constructor must call it
        /// before any handler uses them.
        /// </summary>
        private System.Windows.Forms.Button cmdSaveMDL;
        private System.Windows.Forms.Button cmdMDLFile;
        private System.Windows.Forms.TextBox txtMDLFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button cmdCustomShadow;
        private System.Windows.Forms.TextBox txtGUID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown txtRadius;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown txtBBoxZmax;
        private System.Windows.Forms.NumericUpDown txtBBoxYmax;
        private System.Windows.Forms.NumericUpDown txtBBoxXmax;
        private System.Windows.Forms.NumericUpDown txtBBoxZmin;
        private System.Windows.Forms.NumericUpDown txtBBoxYmin;
        private System.Windows.Forms.NumericUpDown txtBBoxXmin;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkCustomShadow;
    }
}
