using System.Windows.Forms;

namespace IxvaRex
{
    /// <summary>
    /// The status window where the jobs report. The window is reused, so closing it only hides it.
    /// </summary>
    public partial class Form_txtStatus : Form
    {
        public Form_txtStatus()
        {
            InitializeComponent();
        }

        private void Form_txtStatus_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
