namespace IxvaRex
{
    partial class Form_Groupe_Pref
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
            this.grpB_inclure = new System.Windows.Forms.GroupBox();
            this.chkB_inclure_Polyvegetation = new System.Windows.Forms.CheckBox();
            this.chkB_inclure_RectVegetation = new System.Windows.Forms.CheckBox();
            this.chkB_inclure_GenBuilding = new System.Windows.Forms.CheckBox();
            this.chkB_inclure_RowHouse = new System.Windows.Forms.CheckBox();
            this.chkB_inclure_objects = new System.Windows.Forms.CheckBox();
            this.chkB_inclure_PolyBuilding = new System.Windows.Forms.CheckBox();
            this.grpB_type = new System.Windows.Forms.GroupBox();
            this.rdB_Auto = new System.Windows.Forms.RadioButton();
            this.rdB_FSX = new System.Windows.Forms.RadioButton();
            this.rdB_Fs9 = new System.Windows.Forms.RadioButton();
            this.grpB_inclure.SuspendLayout();
            this.grpB_type.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpB_inclure
            // 
            this.grpB_inclure.Controls.Add(this.chkB_inclure_Polyvegetation);
            this.grpB_inclure.Controls.Add(this.chkB_inclure_RectVegetation);
            this.grpB_inclure.Controls.Add(this.chkB_inclure_GenBuilding);
            this.grpB_inclure.Controls.Add(this.chkB_inclure_RowHouse);
            this.grpB_inclure.Controls.Add(this.chkB_inclure_objects);
            this.grpB_inclure.Controls.Add(this.chkB_inclure_PolyBuilding);
            this.grpB_inclure.Location = new System.Drawing.Point(8, 8);
            this.grpB_inclure.Name = "grpB_inclure";
            this.grpB_inclure.Size = new System.Drawing.Size(170, 160);
            this.grpB_inclure.Text = "Données à inclure";
            // 
            // chkB_inclure_Polyvegetation
            // 
            this.chkB_inclure_Polyvegetation.Checked = true;
            this.chkB_inclure_Polyvegetation.Location = new System.Drawing.Point(10, 18);
            this.chkB_inclure_Polyvegetation.Name = "chkB_inclure_Polyvegetation";
            this.chkB_inclure_Polyvegetation.Size = new System.Drawing.Size(150, 22);
            this.chkB_inclure_Polyvegetation.Text = "PolyVegetation";
            // 
            // chkB_inclure_RectVegetation
            // 
            this.chkB_inclure_RectVegetation.Checked = true;
            this.chkB_inclure_RectVegetation.Location = new System.Drawing.Point(10, 40);
            this.chkB_inclure_RectVegetation.Name = "chkB_inclure_RectVegetation";
            this.chkB_inclure_RectVegetation.Size = new System.Drawing.Size(150, 22);
            this.chkB_inclure_RectVegetation.Text = "RectangularVegetation";
            // 
            // chkB_inclure_GenBuilding
            // 
            this.chkB_inclure_GenBuilding.Checked = true;
            this.chkB_inclure_GenBuilding.Location = new System.Drawing.Point(10, 62);
            this.chkB_inclure_GenBuilding.Name = "chkB_inclure_GenBuilding";
            this.chkB_inclure_GenBuilding.Size = new System.Drawing.Size(150, 22);
            this.chkB_inclure_GenBuilding.Text = "GenericBuilding";
            // 
            // chkB_inclure_RowHouse
            // 
            this.chkB_inclure_RowHouse.Checked = true;
            this.chkB_inclure_RowHouse.Location = new System.Drawing.Point(10, 84);
            this.chkB_inclure_RowHouse.Name = "chkB_inclure_RowHouse";
            this.chkB_inclure_RowHouse.Size = new System.Drawing.Size(150, 22);
            this.chkB_inclure_RowHouse.Text = "RowHouse";
            // 
            // chkB_inclure_objects
            // 
            this.chkB_inclure_objects.Checked = true;
            this.chkB_inclure_objects.Location = new System.Drawing.Point(10, 106);
            this.chkB_inclure_objects.Name = "chkB_inclure_objects";
            this.chkB_inclure_objects.Size = new System.Drawing.Size(150, 22);
            this.chkB_inclure_objects.Text = "LibraryObject";
            // 
            // chkB_inclure_PolyBuilding
            // 
            this.chkB_inclure_PolyBuilding.Checked = true;
            this.chkB_inclure_PolyBuilding.Location = new System.Drawing.Point(10, 128);
            this.chkB_inclure_PolyBuilding.Name = "chkB_inclure_PolyBuilding";
            this.chkB_inclure_PolyBuilding.Size = new System.Drawing.Size(150, 22);
            this.chkB_inclure_PolyBuilding.Text = "PolyBuilding";
            // 
            // grpB_type
            // 
            this.grpB_type.Controls.Add(this.rdB_Auto);
            this.grpB_type.Controls.Add(this.rdB_FSX);
            this.grpB_type.Controls.Add(this.rdB_Fs9);
            this.grpB_type.Location = new System.Drawing.Point(8, 174);
            this.grpB_type.Name = "grpB_type";
            this.grpB_type.Size = new System.Drawing.Size(170, 88);
            this.grpB_type.Text = "Type des fichiers AGN";
            // 
            // rdB_Auto
            // 
            this.rdB_Auto.Location = new System.Drawing.Point(10, 18);
            this.rdB_Auto.Name = "rdB_Auto";
            this.rdB_Auto.Size = new System.Drawing.Size(150, 22);
            this.rdB_Auto.Text = "Automatique";
            // 
            // rdB_FSX
            // 
            this.rdB_FSX.Location = new System.Drawing.Point(10, 40);
            this.rdB_FSX.Name = "rdB_FSX";
            this.rdB_FSX.Size = new System.Drawing.Size(150, 22);
            this.rdB_FSX.Text = "FSX forcé";
            // 
            // rdB_Fs9
            // 
            this.rdB_Fs9.Location = new System.Drawing.Point(10, 62);
            this.rdB_Fs9.Name = "rdB_Fs9";
            this.rdB_Fs9.Size = new System.Drawing.Size(150, 22);
            this.rdB_Fs9.Text = "FS9 forcé";
            // 
            // Form_Groupe_Pref
            // 
            this.ClientSize = new System.Drawing.Size(186, 270);
            this.Controls.Add(this.grpB_inclure);
            this.Controls.Add(this.grpB_type);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Form_Groupe_Pref";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Groupe";
            this.grpB_inclure.ResumeLayout(false);
            this.grpB_type.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpB_inclure;
        public System.Windows.Forms.CheckBox chkB_inclure_Polyvegetation;
        public System.Windows.Forms.CheckBox chkB_inclure_RectVegetation;
        public System.Windows.Forms.CheckBox chkB_inclure_GenBuilding;
        public System.Windows.Forms.CheckBox chkB_inclure_RowHouse;
        public System.Windows.Forms.CheckBox chkB_inclure_objects;
        public System.Windows.Forms.CheckBox chkB_inclure_PolyBuilding;
        private System.Windows.Forms.GroupBox grpB_type;
        public System.Windows.Forms.RadioButton rdB_Auto;
        public System.Windows.Forms.RadioButton rdB_FSX;
        public System.Windows.Forms.RadioButton rdB_Fs9;
    }
}
