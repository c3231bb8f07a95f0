namespace EvviRex.ModelConverterX
{
    partial class CoordinateConverterForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordinateConverterForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtAltRef = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLonRef = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLatRef = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtAltPos = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.txtZGeoc = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.txtYGeoc = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.txtXGeoc = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.txtYFlat = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.txtXFlat = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLonPos = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.txtLatPos = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAltRef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLonRef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLatRef)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAltPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZGeoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtYGeoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtXGeoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtYFlat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtXFlat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLonPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLatPos)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txtAltRef);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtLonRef);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtLatRef);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(574, 57);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reference point";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(395, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(45, 13);
            this.label10.TabIndex = 5;
            this.label10.Text = "Altitude:";
            // 
            // txtAltRef
            // 
            this.txtAltRef.DecimalPlaces = 9;
            this.txtAltRef.Location = new System.Drawing.Point(473, 21);
            this.txtAltRef.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtAltRef.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.txtAltRef.Name = "txtAltRef";
            this.txtAltRef.Size = new System.Drawing.Size(95, 20);
            this.txtAltRef.TabIndex = 4;
            this.txtAltRef.ValueChanged += new System.EventHandler(this.txtAltRef_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(200, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Longitude:";
            // 
            // txtLonRef
            // 
            this.txtLonRef.DecimalPlaces = 9;
            this.txtLonRef.Location = new System.Drawing.Point(278, 19);
            this.txtLonRef.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.txtLonRef.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.txtLonRef.Name = "txtLonRef";
            this.txtLonRef.Size = new System.Drawing.Size(95, 20);
            this.txtLonRef.TabIndex = 2;
            this.txtLonRef.ValueChanged += new System.EventHandler(this.txtLonRef_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Latitude:";
            // 
            // txtLatRef
            // 
            this.txtLatRef.DecimalPlaces = 9;
            this.txtLatRef.Location = new System.Drawing.Point(84, 19);
            this.txtLatRef.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.txtLatRef.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.txtLatRef.Name = "txtLatRef";
            this.txtLatRef.Size = new System.Drawing.Size(95, 20);
            this.txtLatRef.TabIndex = 0;
            this.txtLatRef.ValueChanged += new System.EventHandler(this.txtLatRef_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.txtAltPos);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.txtZGeoc);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.txtYGeoc);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.txtXGeoc);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtYFlat);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.txtXFlat);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.txtLonPos);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtLatPos);
            this.groupBox2.Location = new System.Drawing.Point(12, 75);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(574, 130);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Secondary point";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(395, 21);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(45, 13);
            this.label11.TabIndex = 15;
            this.label11.Text = "Altitude:";
            // 
            // txtAltPos
            // 
            this.txtAltPos.DecimalPlaces = 9;
            this.txtAltPos.Location = new System.Drawing.Point(473, 19);
            this.txtAltPos.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtAltPos.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.txtAltPos.Name = "txtAltPos";
            this.txtAltPos.Size = new System.Drawing.Size(95, 20);
            this.txtAltPos.TabIndex = 14;
            this.txtAltPos.ValueChanged += new System.EventHandler(this.txtAltPos_ValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(200, 99);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 13);
            this.label9.TabIndex = 13;
            this.label9.Text = "Geocentric Z:";
            // 
            // txtZGeoc
            // 
            this.txtZGeoc.DecimalPlaces = 3;
            this.txtZGeoc.Enabled = false;
            this.txtZGeoc.Location = new System.Drawing.Point(278, 97);
            this.txtZGeoc.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.txtZGeoc.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.txtZGeoc.Name = "txtZGeoc";
            this.txtZGeoc.Size = new System.Drawing.Size(95, 20);
            this.txtZGeoc.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(200, 73);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Geocentric Y:";
            // 
            // txtYGeoc
            // 
            this.txtYGeoc.DecimalPlaces = 3;
            this.txtYGeoc.Enabled = false;
            this.txtYGeoc.Location = new System.Drawing.Point(278, 71);
            this.txtYGeoc.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.txtYGeoc.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.txtYGeoc.Name = "txtYGeoc";
            this.txtYGeoc.Size = new System.Drawing.Size(95, 20);
            this.txtYGeoc.TabIndex = 10;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 73);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 13);
            this.label8.TabIndex = 9;
            this.label8.Text = "Geocentric X:";
            // 
            // txtXGeoc
            // 
            this.txtXGeoc.DecimalPlaces = 3;
            this.txtXGeoc.Enabled = false;
            this.txtXGeoc.Location = new System.Drawing.Point(84, 71);
            this.txtXGeoc.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.txtXGeoc.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.txtXGeoc.Name = "txtXGeoc";
            this.txtXGeoc.Size = new System.Drawing.Size(95, 20);
            this.txtXGeoc.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(200, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(64, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Flat earth Y:";
            // 
            // txtYFlat
            // 
            this.txtYFlat.DecimalPlaces = 3;
            this.txtYFlat.Enabled = false;
            this.txtYFlat.Location = new System.Drawing.Point(278, 45);
            this.txtYFlat.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.txtYFlat.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.txtYFlat.Name = "txtYFlat";
            this.txtYFlat.Size = new System.Drawing.Size(95, 20);
            this.txtYFlat.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 47);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Flat earth X:";
            // 
            // txtXFlat
            // 
            this.txtXFlat.DecimalPlaces = 3;
            this.txtXFlat.Enabled = false;
            this.txtXFlat.Location = new System.Drawing.Point(84, 45);
            this.txtXFlat.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.txtXFlat.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.txtXFlat.Name = "txtXFlat";
            this.txtXFlat.Size = new System.Drawing.Size(95, 20);
            this.txtXFlat.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(200, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Longitude:";
            // 
            // txtLonPos
            // 
            this.txtLonPos.DecimalPlaces = 9;
            this.txtLonPos.Location = new System.Drawing.Point(278, 19);
            this.txtLonPos.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.txtLonPos.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.txtLonPos.Name = "txtLonPos";
            this.txtLonPos.Size = new System.Drawing.Size(95, 20);
            this.txtLonPos.TabIndex = 2;
            this.txtLonPos.ValueChanged += new System.EventHandler(this.txtLonPos_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Latitude:";
            // 
            // txtLatPos
            // 
            this.txtLatPos.DecimalPlaces = 9;
            this.txtLatPos.Location = new System.Drawing.Point(84, 19);
            this.txtLatPos.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.txtLatPos.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.txtLatPos.Name = "txtLatPos";
            this.txtLatPos.Size = new System.Drawing.Size(95, 20);
            this.txtLatPos.TabIndex = 0;
            this.txtLatPos.ValueChanged += new System.EventHandler(this.txtLatPos_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(410, 62);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(129, 13);
            this.label12.TabIndex = 16;
            this.label12.Text = "All distances and altitudes";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(410, 78);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(70, 13);
            this.label13.TabIndex = 17;
            this.label13.Text = "are in meters!";
            // 
            // CoordinateConverterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(598, 216);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CoordinateConverterForm";
            this.Text = "Coordinate Converter";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAltRef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLonRef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLatRef)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAltPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZGeoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtYGeoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtXGeoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtYFlat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtXFlat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLonPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLatPos)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown txtLonRef;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown txtLatRef;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown txtLonPos;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown txtLatPos;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown txtYFlat;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown txtXFlat;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown txtZGeoc;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown txtYGeoc;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown txtXGeoc;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown txtAltRef;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown txtAltPos;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
    }
}
