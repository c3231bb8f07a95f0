/*
 * Hosts a WinForms TrackBar as a tool strip item, re-raising its value changes with this item as
 * sender; the slider starts 25 pixels high, without ticks, with a maximum of 100.
 */
namespace EvviRex.ObjectRenderer
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripTraceBarItem : ToolStripControlHost
    {
        private TrackBar tb;

        public ToolStripTraceBarItem() : 
                base(new TrackBar())
        {           
            // Control is the TrackBar given to the base constructor; the cast keeps a typed
            // reference to it.
            tb = (TrackBar)Control;
            // AutoSize is turned off so the fixed Height takes effect.
            tb.AutoSize = false;
            tb.Height = 25;
            tb.TickStyle = TickStyle.None;
            tb.Maximum = 100;
            tb.ValueChanged += new EventHandler(RaiseValueChanged);
        }
               
        public event EventHandler ValueChanged;

        private void RaiseValueChanged(object sender, EventArgs e)
        {
            if(ValueChanged != null)
                ValueChanged(this, e);
        }

        public void SetMaximum(double max)
        {
            // Fractional maxima are truncated toward zero, so 99.9 becomes 99.
            tb.Maximum = (int)max;
        }

        public int Value
        {
            get { return tb.Value; }

            // TrackBar throws ArgumentOutOfRangeException for a value outside Minimum to Maximum.
            set { tb.Value = value; }
        }
    }
}
