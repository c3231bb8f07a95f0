using System;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Asks for the text to find in all texture names and the text to put in its place; the
    /// replacement starts as the object's name.
    /// </summary>
    public partial class MassTextureEditorRenameForm : Form
    {
        public MassTextureEditorRenameForm(string objName)
        {
            InitializeComponent();
            txtReplace.Text = objName;
        }

        public string Find
        {
            get { return txtFind.Text; }
        }

        public string Replace
        {
            get { return txtReplace.Text; }
        }

        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            // An empty search text cannot be replaced.
            cmdOK.Enabled = txtFind.Text.Length > 0;
        }
    }
}
