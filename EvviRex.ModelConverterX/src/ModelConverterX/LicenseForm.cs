using System;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Shows the licence agreement at the first start. Accept closes it with OK, Decline and
    /// closing the window with Cancel.
    /// </summary>
    public partial class LicenseForm : Form
    {
        public LicenseForm()
        {
            InitializeComponent();
            txtAgreement.Text = string.Join(Environment.NewLine, new string[] {
                "Licence agreement",
                "",
                "This program is provided as is, without any warranty. Convert only objects",
                "and textures that you made yourself or that you may use.",
                "",
                "Click Accept to agree and start the program, or Decline to close it."});
        }

        private void cmdAccept_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdDecline_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
