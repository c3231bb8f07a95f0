/*
 * Edits a texture search path as an ordered list of folders. On Load, the semicolon-separated
 * SearchPath is split into m_SearchPathList. Every button and label edit changes that list, and
 * UpdateList then redraws the ListView from it. OK joins the list back into SearchPath. SearchPath
 * must be assigned before the form is shown, because Load splits it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvviRex
{
    public partial class SearchPathEditorForm : Form
    {
        private string m_SearchPath;
        /// <summary>
        /// Holds the entries while the dialog is open. The ListView is only a display copy rebuilt
        /// from this list, so an index means the same entry in both.
        /// </summary>
        private List<string> m_SearchPathList;
        public SearchPathEditorForm()
        {
            InitializeComponent();
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                m_SearchPathList.Add(fbd.SelectedPath);
                UpdateList();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Each entry gets a trailing semicolon, so entries a and b become "a;b;". Load drops
            // the empty piece after the last semicolon, so the string round-trips.
            m_SearchPath = "";
            foreach (string path in m_SearchPathList)
            {
                m_SearchPath += path + ";";
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            // Remove is enabled only while an item is selected, so selection index 0 exists.
            // UpdateList clears the selection, which is why Remove is disabled explicitly
            // afterwards.
            m_SearchPathList.RemoveAt(lstSearchPath.SelectedIndices[0]);
            UpdateList();
            cmdRemove.Enabled = false;
        }

        private void lstSearchPath_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the edit is cancelled, and the stored entry is then kept.
            if (e.Label != null)
            {
                m_SearchPathList[lstSearchPath.SelectedIndices[0]] = e.Label;
            }
        }

        private void lstSearchPath_DoubleClick(object sender, EventArgs e)
        {
            if (lstSearchPath.SelectedItems.Count > 0)
            {
                lstSearchPath.SelectedItems[0].BeginEdit();
            }
        }

        private void lstSearchPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstSearchPath.SelectedItems.Count > 0)
            {
                cmdRemove.Enabled = true;
                if (lstSearchPath.SelectedIndices[0] > 0)
                    cmdUp.Enabled = true;
                else
                    cmdUp.Enabled = false;
                if (lstSearchPath.SelectedIndices[0] < lstSearchPath.Items.Count - 1)
                    cmdDown.Enabled = true;
                else
                    cmdDown.Enabled = false;
            }
            else
            {
                cmdRemove.Enabled = false;
                cmdUp.Enabled = false;
                cmdDown.Enabled = false;
            }
        }

        private void SearchPathEditorForm_Load(object sender, EventArgs e)
        {
            m_SearchPathList = new List<string>();
            foreach (string path in m_SearchPath.Split(';'))
            {
                // Empty pieces are skipped, such as the one after a trailing semicolon or between
                // two adjacent semicolons.
                if (path.Length > 0)
                {
                    m_SearchPathList.Add(path);
                }
            }
            UpdateList();
        }

        private void UpdateList()
        {
            lstSearchPath.Clear();
            foreach (string path in m_SearchPathList)
            {
                lstSearchPath.Items.Add(path);
            }
        }

        public string SearchPath
        {
            get
            {
                return m_SearchPath;
            }
            set
            {
                m_SearchPath = value;
            }
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            string item = m_SearchPathList[lstSearchPath.SelectedIndices[0]];
            int index = lstSearchPath.SelectedIndices[0];
            m_SearchPathList.RemoveAt(index);
            // Example: entries a, b, c with c selected (index 2) become a, c, b. Reselecting index
            // 1 after the rebuild raises SelectedIndexChanged, which resets the Up and Down
            // buttons.
            m_SearchPathList.Insert(index - 1, item);
            UpdateList();
            lstSearchPath.Items[index - 1].Selected = true;
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            string item = m_SearchPathList[lstSearchPath.SelectedIndices[0]];
            int index = lstSearchPath.SelectedIndices[0];
            m_SearchPathList.RemoveAt(index);
            m_SearchPathList.Insert(index + 1, item);
            UpdateList();
            lstSearchPath.Items[index + 1].Selected = true;
        }

        private void cmdNew_Click(object sender, EventArgs e)
        {
            m_SearchPathList.Add("texture");
            UpdateList();
        }
	}
}
