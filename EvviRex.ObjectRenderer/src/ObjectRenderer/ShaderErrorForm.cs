using System.Collections.Generic;
using System.Windows.Forms;

namespace EvviRex.ObjectRenderer
{
    /// <summary>
    /// Lists the graphics card and the shader compile logs and tells how far the preview still
    /// works.
    /// </summary>
    public partial class ShaderErrorForm : Form
    {
        public ShaderErrorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends a heading and its lines to the error list.
        /// </summary>
        public void AddErrors(string heading, List<string> lines)
        {
            txtErrors.AppendText(heading + "\r\n");
            foreach (string line in lines)
            {
                txtErrors.AppendText("    " + line + "\r\n");
            }
        }

        public void ShowLimitedShader()
        {
            lblMessage.Text = "The shaders of the preview could not be compiled on this graphics card. The preview uses a simpler shader and works with limited functionality.";
        }

        public void ShowNoShader()
        {
            lblMessage.Text = "The shaders of the preview could not be compiled on this graphics card. The preview will not work.";
        }
    }
}
