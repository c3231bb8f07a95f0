/*
 * Dialog that collects an SCASM source file, an XML output file, an MDL folder and an API folder,
 * then hands them to Sca2XmlConverter. The folder fields start from the saved batch settings. The
 * browse buttons fill the fields, and Convert runs only when every path checks out; otherwise it
 * shows an error and the dialog stays open.
 */
using System;
using System.Windows.Forms;
using System.IO;
using EvviRex.ObjectConverter;

namespace EvviRex
{
    public partial class SCAtoXMLConverterForm : Form
    {
        public SCAtoXMLConverterForm()
        {
            InitializeComponent();
            ModelConverterXSetting settings = new ModelConverterXSetting();
            // The API folder is filled only when the last batch file still exists, and it uses
            // that file's directory.
            if (File.Exists(settings.BatchLastFile))
            {
                txtAPIFolder.Text = Path.GetDirectoryName(settings.BatchLastFile);
            }
            txtMDLFolder.Text = settings.BatchOutputFolder;
        }

        void cmdCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets the caller that showed the form modally see
            // that it was cancelled.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        void cmdConvert_Click(object sender, EventArgs e)
        {
            // The length test comes before GetDirectoryName, and && stops at the first failure. A
            // bare file name with no directory fails the directory test.
            if (File.Exists(txtScaFile.Text) == true &&
                txtXmlFile.Text.Length > 0 &&
                Directory.Exists(Path.GetDirectoryName(txtXmlFile.Text)) == true &&
                Directory.Exists(txtMDLFolder.Text) == true &&
                Directory.Exists(txtAPIFolder.Text) == true)
            {
                Sca2XmlConverter conv = new Sca2XmlConverter();
                conv.ConvertSCA2XML(txtScaFile.Text, txtXmlFile.Text, txtMDLFolder.Text, txtAPIFolder.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please enter valid input in all fields", "ModelConverterX error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void cmdScaFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "SCASM source (*.sca)|*.sca";
            dlg.FilterIndex = 0;
            dlg.Title = "Select SCASM source file";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Lower-casing lets Replace find ".sca" even when the extension was typed as
                // ".SCA". For example, "C:\Models\Hangar.SCA" gives "c:\models\hangar.xml".
                txtScaFile.Text = dlg.FileName.ToLower();
                txtXmlFile.Text = txtScaFile.Text.Replace(".sca", ".xml");
            }
        }

        void cmdXmlFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML source (*.xml)|*.xml";
            dlg.FilterIndex = 0;
            dlg.Title = "Select XML output file";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtXmlFile.Text = dlg.FileName.ToLower();
            }
        }

        private void cmdMDLFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The folder dialog opens at the folder already entered, and it does not offer to
            // create a new one.
            dlg.SelectedPath = txtMDLFolder.Text;
            dlg.ShowNewFolderButton = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtMDLFolder.Text = dlg.SelectedPath;
            }
        }

        private void cmdAPIFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = txtAPIFolder.Text;
            dlg.ShowNewFolderButton = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtAPIFolder.Text = dlg.SelectedPath;
            }
        }
    }
}
