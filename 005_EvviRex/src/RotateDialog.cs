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

        public double rotate_x
        {
            get { return (double)txtX.Value; }
        }

        public double rotate_y
        {
            get { return (double)txtY.Value; }
        }

        public double rotate_z
        {
            get { return (double)txtZ.Value; }
        }
    }
}
