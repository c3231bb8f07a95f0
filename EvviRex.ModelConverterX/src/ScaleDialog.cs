using System;
using System.Drawing;
using System.Windows.Forms;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Asks for a scale factor along each axis and shows the object's size after scaling.
    /// </summary>
    public class ScaleDialog : AxisDialog
    {
        private Vector3d size;
        private Label[] lblSize = new Label[3];

        public ScaleDialog(BoundingBox box)
        {
            this.Text = "Scale object";
            SetAxes("factor", 0.001m, 1000, 3, 1);
            // Extent per axis at factor 1. The labels show it times the factor, e.g. 4 m along x
            // at factor 0.5 shows "2 m".
            size = box.max - box.min;
            NumericUpDown[] boxes = { txtX, txtY, txtZ };
            for (int i = 0; i < boxes.Length; i++)
            {
                lblSize[i] = new Label();
                lblSize[i].AutoSize = true;
                // Placed 10 pixels right of its box and 2 lower, so the text lines up with the
                // box's text.
                lblSize[i].Location = new Point(boxes[i].Right + 10, boxes[i].Top + 2);
                this.Controls.Add(lblSize[i]);
                boxes[i].ValueChanged += new EventHandler(this.txtScale_ValueChanged);
            }
            // The extra 80 pixels make room for the size labels right of the boxes.
            this.ClientSize = new Size(this.ClientSize.Width + 80, this.ClientSize.Height);
            // Fills the labels once, since ValueChanged fires only on later edits.
            UpdateSizes();
        }

        public double scale_x
        {
            get { return (double)txtX.Value; }
        }

        public double scale_y
        {
            get { return (double)txtY.Value; }
        }

        public double scale_z
        {
            get { return (double)txtZ.Value; }
        }

        private void UpdateSizes()
        {
            lblSize[0].Text = string.Format("{0:0.###} m", size.x * scale_x);
            lblSize[1].Text = string.Format("{0:0.###} m", size.y * scale_y);
            lblSize[2].Text = string.Format("{0:0.###} m", size.z * scale_z);
        }

        private void txtScale_ValueChanged(object sender, EventArgs e)
        {
            UpdateSizes();
        }
    }
}
