using System;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + Application.ProductVersion;
        }
    }
}
