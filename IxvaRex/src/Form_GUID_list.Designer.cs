namespace IxvaRex
{
    partial class Form_GUID_list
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
            this.lstV_Guid = new System.Windows.Forms.ListView();
            this.col_Nom = new System.Windows.Forms.ColumnHeader();
            this.col_Guid = new System.Windows.Forms.ColumnHeader();
            this.rdb_Grouping = new System.Windows.Forms.RadioButton();
            this.rdb_Region = new System.Windows.Forms.RadioButton();
            this.rdb_model = new System.Windows.Forms.RadioButton();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstV_Guid
            // 
            this.lstV_Guid.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.col_Nom, this.col_Guid });
            this.lstV_Guid.FullRowSelect = true;
            this.lstV_Guid.HideSelection = false;
            this.lstV_Guid.Location = new System.Drawing.Point(8, 36);
            this.lstV_Guid.MultiSelect = false;
            this.lstV_Guid.Name = "lstV_Guid";
            this.lstV_Guid.Size = new System.Drawing.Size(520, 360);
            this.lstV_Guid.View = System.Windows.Forms.View.Details;
            // 
            // col_Nom
            // 
            this.col_Nom.Text = "Nom";
            this.col_Nom.Width = 240;
            // 
            // col_Guid
            // 
            this.col_Guid.Text = "GUID";
            this.col_Guid.Width = 260;
            // 
            // rdb_Grouping
            // 
            this.rdb_Grouping.Checked = true;
            this.rdb_Grouping.Location = new System.Drawing.Point(8, 8);
            this.rdb_Grouping.Name = "rdb_Grouping";
            this.rdb_Grouping.Size = new System.Drawing.Size(120, 22);
            this.rdb_Grouping.Text = "Grouping";
            // 
            // rdb_Region
            // 
            this.rdb_Region.Location = new System.Drawing.Point(136, 8);
            this.rdb_Region.Name = "rdb_Region";
            this.rdb_Region.Size = new System.Drawing.Size(120, 22);
            this.rdb_Region.Text = "Region";
            // 
            // rdb_model
            // 
            this.rdb_model.Location = new System.Drawing.Point(264, 8);
            this.rdb_model.Name = "rdb_model";
            this.rdb_model.Size = new System.Drawing.Size(140, 22);
            this.rdb_model.Text = "Model simple";
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_ok.Location = new System.Drawing.Point(453, 402);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 25);
            this.btn_ok.Text = "OK";
            // 
            // Form_GUID_list
            // 
            this.AcceptButton = this.btn_ok;
            this.CancelButton = this.btn_ok;
            this.ClientSize = new System.Drawing.Size(536, 434);
            this.Controls.Add(this.lstV_Guid);
            this.Controls.Add(this.rdb_Grouping);
            this.Controls.Add(this.rdb_Region);
            this.Controls.Add(this.rdb_model);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_GUID_list";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choix d'un GUID";
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.ListView lstV_Guid;
        private System.Windows.Forms.ColumnHeader col_Nom;
        private System.Windows.Forms.ColumnHeader col_Guid;
        public System.Windows.Forms.RadioButton rdb_Grouping;
        public System.Windows.Forms.RadioButton rdb_Region;
        public System.Windows.Forms.RadioButton rdb_model;
        private System.Windows.Forms.Button btn_ok;
    }
}
