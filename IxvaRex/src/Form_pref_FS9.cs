using System.Windows.Forms;

namespace IxvaRex
{
    /// <summary>
    /// The vegetation values written into FS9 tiles: those of the tile in edit, or, where
    /// "manuel" is checked, the ones typed here. The window is reused, so closing it only hides it.
    /// </summary>
    public partial class Form_pref_FS9 : Form
    {
        public Form_pref_FS9()
        {
            InitializeComponent();
        }

        private void Form_pref_FS9_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
