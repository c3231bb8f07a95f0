/*
 * Dialog that collects batch-conversion options: a writer from the supplied list, an existing
 * output folder and an optional empty LOD value. The combo box and folder box store their values
 * in private fields through change handlers. The caller reads the read-only properties after the
 * dialog closes with OK, which Select Objects only allows once the folder text names an existing
 * directory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace EvviRex
{
    public partial class BatchConvertForm : Form
    {
        private String m_outputFolder;
        private Int32 m_writerIndex;

        public BatchConvertForm(List<String> exporters)
        {
            InitializeComponent();

            foreach (String s in exporters)
            {
                cmbExporter.Items.Add(s);
            }

            // The list must hold at least one entry. This assignment raises SelectedIndexChanged,
            // so m_writerIndex starts at 0.
            cmbExporter.SelectedIndex = 0;
        }

        public String outputFolder
        {
            get { return m_outputFolder; }
        }

        public Int32 selectedWriterIndex
        {
            // Shifted by one, so the first combo entry gives 1.
            get { return m_writerIndex + 1; }
        }

        public Int32 EmptyLOD
        {
            get
            {
                if (chkEmptyLOD.Checked)
                    return (Int32)txtLOD.Value;

                // Returns -1 when the box is unchecked; otherwise the spinner value, kept within
                // 1..1000 and defaulting to 5.
                return -1;
            }
        }

        private void txtOutputFolder_TextChanged(object sender, EventArgs e)
        {
            // Only existing directories are stored, so outputFolder keeps the last valid path
            // typed, and stays null before any.
            if (Directory.Exists(txtOutputFolder.Text))
            {
                m_outputFolder = txtOutputFolder.Text;
            }
        }

        private void cmbExporter_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_writerIndex = cmbExporter.SelectedIndex;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cmdSelectObjects_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(txtOutputFolder.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("Please enter a valid output folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdFolderSelect_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog diag = new FolderBrowserDialog();
            ModelConverterXSetting setting = new ModelConverterXSetting();

            diag.SelectedPath = setting.BatchOutputFolder;

            if (diag.ShowDialog() == DialogResult.OK)
            {
                // Setting the text fires txtOutputFolder_TextChanged, which stores the chosen
                // path.
                txtOutputFolder.Text = diag.SelectedPath;
            }
        }

        private void chkEmptyLOD_CheckedChanged(object sender, EventArgs e)
        {
            txtLOD.Enabled = chkEmptyLOD.Checked;
        }
    }
}
