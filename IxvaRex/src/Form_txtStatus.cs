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

    /// <summary>
    /// The status box. The jobs focus it, which selects all its text, and scroll it to its caret;
    /// under Mono, replacing the text of a focused box scrolled down with several lines selected
    /// fails inside TextBox (the shrinking scroll bar reads the old selection), so the box lets
    /// its selection go first.
    /// </summary>
    public class StatusTextBox : TextBox
    {
        public override string Text
        {
            get { return base.Text; }
            set
            {
                SelectionLength = 0;
                base.Text = value;
            }
        }
    }
}
