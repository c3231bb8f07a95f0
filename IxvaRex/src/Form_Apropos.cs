using System.Windows.Forms;

namespace IxvaRex
{
    /// <summary>
    /// The about window: the program's name and version.
    /// </summary>
    public partial class Form_Apropos : Form
    {
        public Form_Apropos()
        {
            InitializeComponent();
        }
    }
}
