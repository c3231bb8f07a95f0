using System.Windows.Forms;
using EvviRex.Utils;
using System;

namespace EvviRex.ModelConverterX {
  /// <summary>
  /// Dialog to convert GUIDs from FS2004 to FSX and vice versa
  /// </summary>
  public partial class GUIDConverterForm : Form {

    /// <summary>
    /// Constructor
    /// </summary>
    public GUIDConverterForm() {
      InitializeComponent();
    }

    /// <summary>
    /// Update the FS2004 GUID from the FSX GUID
    /// </summary>
    private void UpdateFS2004GUID() {
      // The handler is detached so that writing the result does not fire txtFS2004_TextChanged,
      // which would convert back into txtFSX and loop between the two boxes.
      this.txtFS2004.TextChanged -= new System.EventHandler(this.txtFS2004_TextChanged);

      this.txtFS2004.Text = GUIDConverter.FSXtoFS2004(this.txtFSX.Text);

      this.txtFS2004.TextChanged += new System.EventHandler(this.txtFS2004_TextChanged);
      // An empty conversion result is taken to mean the source GUID was invalid.
      lblInvalid.Visible = (this.txtFS2004.Text == string.Empty );
    }

    /// <summary>
    /// Update the FSX GUID from the FS2004 GUID
    /// </summary>
    private void UpdateFSXGUID() {
      this.txtFSX.TextChanged -= new System.EventHandler(this.txtFSX_TextChanged);

      this.txtFSX.Text = GUIDConverter.FS2004toFSX(this.txtFS2004.Text);

      this.txtFSX.TextChanged += new System.EventHandler(this.txtFSX_TextChanged);
      lblInvalid.Visible = (this.txtFSX.Text == string.Empty);
    }

    private void cmdFSX_Click(object sender, EventArgs e) {
      UpdateFS2004GUID();
    }

    private void cmdFS2004_Click(object sender, EventArgs e) {
      UpdateFSXGUID();
    }

    private void txtFS2004_TextChanged(object sender, EventArgs e) {
      UpdateFSXGUID();
    }

    private void txtFSX_TextChanged(object sender, EventArgs e) {
      UpdateFS2004GUID();
    }
  }
}
