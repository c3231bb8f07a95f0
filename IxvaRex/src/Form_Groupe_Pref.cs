using System.Windows.Forms;

namespace IxvaRex
{
    /// <summary>
    /// The choices of a group of tile folders: the kinds of objects to include and how the tiles
    /// are read (automatic, FSX or FS9).
    /// </summary>
    public partial class Form_Groupe_Pref : Form
    {
        public Form_Groupe_Pref()
        {
            InitializeComponent();
        }
    }
}
