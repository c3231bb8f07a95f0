namespace IxvaRex
{
    partial class Form_txtStatus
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
            this.textBox_status = new IxvaRex.StatusTextBox();
            this.SuspendLayout();
            // 
            // textBox_status
            // 
            this.textBox_status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_status.Multiline = true;
            this.textBox_status.Name = "textBox_status";
            this.textBox_status.ReadOnly = true;
            this.textBox_status.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            // 
            // Form_txtStatus
            // 
            this.ClientSize = new System.Drawing.Size(420, 300);
            this.Controls.Add(this.textBox_status);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "Form_txtStatus";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Status";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_txtStatus_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.TextBox textBox_status;
    }
}
