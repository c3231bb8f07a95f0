using System;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Asks for the distance in meters to move the object along each axis.
    /// </summary>
    public class MoveDialog : AxisDialog
    {
        public MoveDialog()
        {
            this.Text = "Move object";
            SetAxes("m", -100000, 100000, 3, 0);
        }

        public double move_x
        {
            get { return (double)txtX.Value; }
        }

        public double move_y
        {
            get { return (double)txtY.Value; }
        }

        public double move_z
        {
            get { return (double)txtZ.Value; }
        }
    }
}
