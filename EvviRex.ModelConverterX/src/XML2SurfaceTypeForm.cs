using System;
using System.IO;
using System.Windows.Forms;
using EvviRex.ObjectConverter;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Converts the aprons of an airport XML file into SCASM SurfaceType areas.
    /// </summary>
    public partial class XML2SurfaceTypeForm : Form
    {
        public XML2SurfaceTypeForm()
        {
            InitializeComponent();
        }

        void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        void cmdConvert_Click(object sender, EventArgs e)
        {
            // The length check must come before Path.GetDirectoryName, which throws on an empty
            // string. An output name with no folder part is refused.
            if (File.Exists(txtXmlFile.Text) &&
                txtScaFile.Text.Length > 0 &&
                Directory.Exists(Path.GetDirectoryName(txtScaFile.Text)))
            {
                Xml2SurfaceTypeConverter conv = new Xml2SurfaceTypeConverter();
                // If the conversion throws, DialogResult stays unset and the form stays open.
                conv.ConvertXML2SCA(txtXmlFile.Text, txtScaFile.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please enter valid input in all fields", "ModelConverterX error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void cmdXmlFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XML source (*.xml)|*.xml";
            dlg.FilterIndex = 0;
            dlg.Title = "Select airport XML file";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtXmlFile.Text = dlg.FileName;
                // Proposes the output beside the input, e.g. airport.xml gives airport.sca,
                // replacing any SCA path typed before.
                txtScaFile.Text = Path.ChangeExtension(dlg.FileName, ".sca");
            }
        }

        void cmdScaFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "SCASM source (*.sca)|*.sca";
            dlg.FilterIndex = 0;
            dlg.Title = "Select SCA output file";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtScaFile.Text = dlg.FileName;
            }
        }
    }
}
