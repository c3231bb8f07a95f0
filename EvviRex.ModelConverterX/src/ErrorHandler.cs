using System;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Reports an exception: the message of the failed action above the exception's details.
    /// </summary>
    public partial class ErrorHandler : Form
    {
        public ErrorHandler(Exception err, string message)
        {
            InitializeComponent();
            lblMessage.Text = message;
            txtDetails.Text = err.ToString();
        }
    }
}
