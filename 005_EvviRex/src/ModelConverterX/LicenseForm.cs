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
                "ModelConverterX licence agreement",
                "",
                "ModelConverterX is free to use for creating and converting scenery objects.",
                "It may not be sold, and it may not be distributed without this agreement.",
                "",
                "Only convert objects that you made yourself or that you have the author's",
                "permission to convert. You are responsible for respecting the copyright of",
                "the objects and textures you convert.",
                "",
                "ModelConverterX is provided as is, without any warranty. The author is not",
                "liable for any damage or loss of data caused by its use.",
                "",
                "Click Accept to agree with these terms and start ModelConverterX, or Decline",
                "to close it."});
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
