namespace EvviRex.ModelConverterX
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// A check box on a tool strip; CheckedChanged is raised with this item as sender.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripCheckBox : ToolStripControlHost
    {
        private CheckBox cb;

        public ToolStripCheckBox() :
                base(new CheckBox())
        {
            // The host's Control is the CheckBox handed to the base constructor, so this cast
            // holds only while that argument stays a CheckBox.
            cb = (CheckBox)Control;
            // A transparent back colour lets the tool strip's own background show behind the box.
            cb.BackColor = System.Drawing.Color.Transparent;
            cb.CheckedChanged += new EventHandler(RaiseCheckedChanged);
        }

        public event EventHandler CheckedChanged;

        private void RaiseCheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
                CheckedChanged(this, e);
        }

        public bool Checked
        {
            get { return cb.Checked; }
            set { cb.Checked = value; }
        }
    }
}
