using System;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Asks for the rotation in degrees around each axis.
    /// </summary>
    public class RotateDialog : AxisDialog
    {
        public RotateDialog()
        {
            this.Text = "Rotate object";
            SetAxes("degrees", -360, 360, 2, 0);
        }

        // The main window hands rotate_x, rotate_z, rotate_y on as heading, pitch and roll,
        // which turn about Z, Y and X.
        public double rotate_x
        {
            get { return (double)txtZ.Value; }
        }

        public double rotate_y
        {
            get { return (double)txtX.Value; }
        }

        public double rotate_z
        {
            get { return (double)txtY.Value; }
        }
    }
}
