namespace IxvaRex
{
    partial class Form_pref_FS9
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.chkB_VegetationClasses_manuel = new System.Windows.Forms.CheckBox();
            this.txtB_VegetationClasses_1 = new System.Windows.Forms.TextBox();
            this.txtB_VegetationClasses_2 = new System.Windows.Forms.TextBox();
            this.chkB_VegetationDensity_manuel = new System.Windows.Forms.CheckBox();
            this.txtB_VegetationDensity_1 = new System.Windows.Forms.TextBox();
            this.txtB_VegetationDensity_2 = new System.Windows.Forms.TextBox();
            this.chkB_VegetationHeights_manuel = new System.Windows.Forms.CheckBox();
            this.txtB_VegetationHeights_1 = new System.Windows.Forms.TextBox();
            this.txtB_VegetationHeights_2 = new System.Windows.Forms.TextBox();
            this.txtB_VegetationHeights_3 = new System.Windows.Forms.TextBox();
            this.txtB_VegetationHeights_4 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // chkB_VegetationClasses_manuel
            // 
            this.chkB_VegetationClasses_manuel.Location = new System.Drawing.Point(8, 8);
            this.chkB_VegetationClasses_manuel.Name = "chkB_VegetationClasses_manuel";
            this.chkB_VegetationClasses_manuel.Size = new System.Drawing.Size(200, 22);
            this.chkB_VegetationClasses_manuel.Text = "Vegetation Classes (manuel)";
            // 
            // txtB_VegetationClasses_1
            // 
            this.txtB_VegetationClasses_1.Location = new System.Drawing.Point(8, 32);
            this.txtB_VegetationClasses_1.Name = "txtB_VegetationClasses_1";
            this.txtB_VegetationClasses_1.Size = new System.Drawing.Size(48, 20);
            // 
            // txtB_VegetationClasses_2
            // 
            this.txtB_VegetationClasses_2.Location = new System.Drawing.Point(60, 32);
            this.txtB_VegetationClasses_2.Name = "txtB_VegetationClasses_2";
            this.txtB_VegetationClasses_2.Size = new System.Drawing.Size(48, 20);
            // 
            // chkB_VegetationDensity_manuel
            // 
            this.chkB_VegetationDensity_manuel.Location = new System.Drawing.Point(8, 64);
            this.chkB_VegetationDensity_manuel.Name = "chkB_VegetationDensity_manuel";
            this.chkB_VegetationDensity_manuel.Size = new System.Drawing.Size(200, 22);
            this.chkB_VegetationDensity_manuel.Text = "Vegetation Density (manuel)";
            // 
            // txtB_VegetationDensity_1
            // 
            this.txtB_VegetationDensity_1.Location = new System.Drawing.Point(8, 88);
            this.txtB_VegetationDensity_1.Name = "txtB_VegetationDensity_1";
            this.txtB_VegetationDensity_1.Size = new System.Drawing.Size(48, 20);
            // 
            // txtB_VegetationDensity_2
            // 
            this.txtB_VegetationDensity_2.Location = new System.Drawing.Point(60, 88);
            this.txtB_VegetationDensity_2.Name = "txtB_VegetationDensity_2";
            this.txtB_VegetationDensity_2.Size = new System.Drawing.Size(48, 20);
            // 
            // chkB_VegetationHeights_manuel
            // 
            this.chkB_VegetationHeights_manuel.Location = new System.Drawing.Point(8, 120);
            this.chkB_VegetationHeights_manuel.Name = "chkB_VegetationHeights_manuel";
            this.chkB_VegetationHeights_manuel.Size = new System.Drawing.Size(200, 22);
            this.chkB_VegetationHeights_manuel.Text = "Vegetation Heights (manuel)";
            // 
            // txtB_VegetationHeights_1
            // 
            this.txtB_VegetationHeights_1.Location = new System.Drawing.Point(8, 144);
            this.txtB_VegetationHeights_1.Name = "txtB_VegetationHeights_1";
            this.txtB_VegetationHeights_1.Size = new System.Drawing.Size(48, 20);
            // 
            // txtB_VegetationHeights_2
            // 
            this.txtB_VegetationHeights_2.Location = new System.Drawing.Point(60, 144);
            this.txtB_VegetationHeights_2.Name = "txtB_VegetationHeights_2";
            this.txtB_VegetationHeights_2.Size = new System.Drawing.Size(48, 20);
            // 
            // txtB_VegetationHeights_3
            // 
            this.txtB_VegetationHeights_3.Location = new System.Drawing.Point(112, 144);
            this.txtB_VegetationHeights_3.Name = "txtB_VegetationHeights_3";
            this.txtB_VegetationHeights_3.Size = new System.Drawing.Size(48, 20);
            // 
            // txtB_VegetationHeights_4
            // 
            this.txtB_VegetationHeights_4.Location = new System.Drawing.Point(164, 144);
            this.txtB_VegetationHeights_4.Name = "txtB_VegetationHeights_4";
            this.txtB_VegetationHeights_4.Size = new System.Drawing.Size(48, 20);
            // 
            // Form_pref_FS9
            // 
            this.ClientSize = new System.Drawing.Size(220, 176);
            this.Controls.Add(this.chkB_VegetationClasses_manuel);
            this.Controls.Add(this.txtB_VegetationClasses_1);
            this.Controls.Add(this.txtB_VegetationClasses_2);
            this.Controls.Add(this.chkB_VegetationDensity_manuel);
            this.Controls.Add(this.txtB_VegetationDensity_1);
            this.Controls.Add(this.txtB_VegetationDensity_2);
            this.Controls.Add(this.chkB_VegetationHeights_manuel);
            this.Controls.Add(this.txtB_VegetationHeights_1);
            this.Controls.Add(this.txtB_VegetationHeights_2);
            this.Controls.Add(this.txtB_VegetationHeights_3);
            this.Controls.Add(this.txtB_VegetationHeights_4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Form_pref_FS9";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Valeurs FS9";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_pref_FS9_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.CheckBox chkB_VegetationClasses_manuel;
        public System.Windows.Forms.TextBox txtB_VegetationClasses_1;
        public System.Windows.Forms.TextBox txtB_VegetationClasses_2;
        public System.Windows.Forms.CheckBox chkB_VegetationDensity_manuel;
        public System.Windows.Forms.TextBox txtB_VegetationDensity_1;
        public System.Windows.Forms.TextBox txtB_VegetationDensity_2;
        public System.Windows.Forms.CheckBox chkB_VegetationHeights_manuel;
        public System.Windows.Forms.TextBox txtB_VegetationHeights_1;
        public System.Windows.Forms.TextBox txtB_VegetationHeights_2;
        public System.Windows.Forms.TextBox txtB_VegetationHeights_3;
        public System.Windows.Forms.TextBox txtB_VegetationHeights_4;
    }
}
