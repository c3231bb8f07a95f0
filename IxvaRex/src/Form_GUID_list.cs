using System.Windows.Forms;

namespace IxvaRex
{
    /// <summary>
    /// The GUID picker: the names and GUIDs of one list (grouping, region or single model) of the
    /// Autogen description files; the main window takes the one selected.
    /// </summary>
    public partial class Form_GUID_list : Form
    {
        public Form_GUID_list()
        {
            InitializeComponent();
        }
    }
}
