/*
 * Dialog that runs up to three texture optimisations on a model and reports how many draw calls
 * its highest LOD needs before and after. Start first checks the texture folder. In order, it then
 * removes duplicate textures, replaces colours by textures and merges textures into that folder,
 * each step only if its box is checked, and moves the progress bar through fixed values. After one
 * run Start is hidden and Cancel becomes Close, which then returns OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using EvviRex.ObjectModel3D;

namespace EvviRex
{
    public partial class MinimizeDrawcallsForm : Form
    {
        private Boolean finished;
        private ObjectModel mObj;

        public MinimizeDrawcallsForm(ObjectModel obj)
        {

            InitializeComponent();

            mObj = obj;
            finished = false;

            ModelConverterXSetting setting = new ModelConverterXSetting();
            if (Directory.Exists(setting.LastTextureFolder))
            {
                txtTextureFolder.Text = setting.LastTextureFolder;
            }
            else
            {
                // Falls back to the model file's folder when the saved folder no longer exists.
                txtTextureFolder.Text = Path.GetDirectoryName(mObj.FilePath);
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            if (finished)
            {
                // The result is OK only once Start has run; before that the dialog returns Cancel.
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }

        private void cmdStart_Click(object sender, EventArgs e)
        {
            Int32 drawCalls;
            Int32 removed;
            Int32 merged;
            Int32 newDrawcalls;

            if (!Directory.Exists(txtTextureFolder.Text))
            {
                MessageBox.Show("Please select a valid texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The bar lies over the Start and Cancel buttons, so it is brought to the front while
            // running and hidden again at the end.
            pgbMinimize.BringToFront();
            pgbMinimize.Minimum = 0;
            pgbMinimize.Maximum = 100;
            pgbMinimize.Value = 1;
            pgbMinimize.Visible = true;

            // Draw calls are counted on the highest LOD only, here and again after the steps.
            drawCalls = mObj.GetStatistics().GetLOD(mObj.GetHighestLOD()).DrawCalls;

            pgbMinimize.Value = 5;

            if (chkDuplicate.Checked)
            {
                removed = mObj.RemoveDuplicateTextures();
                lblDuplicate.Text = removed.ToString() + " duplicate textures removed";
                lblDuplicate.Visible = true;
            }

            pgbMinimize.Value = 35;

            if (chkReplaceColour.Checked)
            {
                mObj.ReplaceColoursByTextures();
            }

            pgbMinimize.Value = 50;

            if (chkMergeTextures.Checked)
            {
                merged = mObj.MergeTextures(txtTextureFolder.Text);
                lblMerge.Text = merged.ToString() + " textures merged";
                lblMerge.Visible = true;
            }
            
            pgbMinimize.Value = 95;
            
            newDrawcalls = mObj.GetStatistics().GetLOD(mObj.GetHighestLOD()).DrawCalls;
            lblDrawcalls.Text = "Number of drawcalls minimized from " + drawCalls.ToString() + " to " + newDrawcalls.ToString();
            lblDrawcalls.Visible = true;

            finished = true;
            cmdClose.Text = "Close";
            cmdStart.Visible = false;
            pgbMinimize.Visible = false;
        }

        private void cmdTextureFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog diag = new FolderBrowserDialog();
            diag.SelectedPath = txtTextureFolder.Text;

            ModelConverterXSetting setting = new ModelConverterXSetting();

            if (diag.ShowDialog() == DialogResult.OK)
            {
                txtTextureFolder.Text = diag.SelectedPath;
                // Only a folder picked through the dialog is saved as the next default; typed
                // paths are not stored.
                setting.LastTextureFolder = diag.SelectedPath;
                setting.Save();
            }
        }
    }
}
