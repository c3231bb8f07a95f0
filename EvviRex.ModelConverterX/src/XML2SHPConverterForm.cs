using System;
using System.IO;
using System.Windows.Forms;
using EvviRex.ObjectConverter;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Converts the object placements of a BGLComp XML file into a point shapefile; the MDL
    /// folder gives the names of the placed library objects.
    /// </summary>
    public partial class XML2SHPConverterForm : Form
    {
        public XML2SHPConverterForm()
        {
            InitializeComponent();
            ModelConverterXSetting settings = new ModelConverterXSetting();
            // The MDL folder starts from the batch output folder setting.
            txtMDLFolder.Text = settings.BatchOutputFolder;
        }

        void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        void cmdConvert_Click(object sender, EventArgs e)
        {
            // The length check must come first, because Path.GetDirectoryName throws on an empty
            // string. A name with no folder part fails Directory.Exists and is refused. The MDL
            // folder is not checked here.
            if (File.Exists(txtXmlFile.Text) &&
                txtShpFile.Text.Length > 0 &&
                Directory.Exists(Path.GetDirectoryName(txtShpFile.Text)))
            {
                Xml2ShpConverter conv = new Xml2ShpConverter();
                // If the conversion throws, DialogResult stays unset and the form stays open.
                conv.ConvertXML2SHP(txtXmlFile.Text, txtShpFile.Text, txtMDLFolder.Text);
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
            dlg.Title = "Select XML placement file";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtXmlFile.Text = dlg.FileName;
                // Proposes the output beside the input, e.g. airport.xml gives airport.shp.
                // Picking a new XML file overwrites any SHP path typed before.
                txtShpFile.Text = Path.ChangeExtension(dlg.FileName, ".shp");
            }
        }

        void cmdShpFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Shapefile (*.shp)|*.shp";
            dlg.FilterIndex = 0;
            dlg.Title = "Select SHP output file";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtShpFile.Text = dlg.FileName;
            }
        }

        void cmdMDLFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The browser opens at whatever folder the text box holds.
            dlg.SelectedPath = txtMDLFolder.Text;
            dlg.ShowNewFolderButton = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtMDLFolder.Text = dlg.SelectedPath;
            }
        }
    }
}
