using System;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Asks for one value along each axis. The move, rotate and scale dialogs set its title,
    /// unit and range.
    /// </summary>
    public partial class AxisDialog : Form
    {
        public AxisDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Names the unit in the labels and sets the range and the start value of the boxes.
        /// </summary>
        protected void SetAxes(string unit, decimal minimum, decimal maximum, int decimals, decimal value)
        {
            label1.Text = "X (" + unit + "):";
            label2.Text = "Y (" + unit + "):";
            label3.Text = "Z (" + unit + "):";
            foreach (NumericUpDown box in new NumericUpDown[] { txtX, txtY, txtZ })
            {
                box.DecimalPlaces = decimals;
                box.Minimum = minimum;
                box.Maximum = maximum;
                box.Value = value;
            }
        }
    }
}
