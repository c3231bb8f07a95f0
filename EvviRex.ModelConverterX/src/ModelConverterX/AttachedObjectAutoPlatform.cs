/*
 * A small dialog that collects the options for automatic platform creation: a normal-upwards
 * threshold, and optionally one material chosen from the list the caller passes in. Run and Cancel
 * set DialogResult and close, and the caller reads the three properties after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
  public partial class AttachedObjectAutoPlatform : Form
  {
    public AttachedObjectAutoPlatform(List<string> materials)
    {
      InitializeComponent();
      this.cmbMaterial.DataSource = materials;
    }
    private void cmdCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      Close();
    }
    private void cmdRun_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      Close();
    }

    public bool FilterMaterial
    {
      get { return this.chkFilterMaterial.Checked; }
    }
    public string MaterialName
    {
      get { return this.cmbMaterial.SelectedItem.ToString(); }
    }
    public double NormalUpwards
    {
      get { return (double)this.txtNormalUpwards.Value; }
    }

    /// <summary>
    /// The material combo stays disabled until the filter box is ticked, and follows it from then
    /// on.
    /// </summary>
    private void chkFilterMaterial_CheckedChanged(object sender, EventArgs e)
    {
      this.cmbMaterial.Enabled = this.chkFilterMaterial.Checked;
    }
  }
}
