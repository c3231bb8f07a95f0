/*
 * Edits a semicolon-separated path string as a reorderable list. SearchPath must be set before the
 * form loads, because Load splits it into m_SearchPathList, the working copy that every button
 * changes. UpdateList rebuilds the ListView from that copy after each change. Only OK joins the
 * list back into m_SearchPath, so Cancel leaves the string as it was given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvviRex.TextureObject
{
    public partial class SearchPathEditorForm : Form
    {
        /// <summary>
        /// Joined path string, read by the caller after the dialog closes.
        /// </summary>
        private string m_SearchPath;
        /// <summary>
        /// Ordered entries; the ListView items mirror it index for index.
        /// </summary>
        private List<string> m_SearchPathList;

        public SearchPathEditorForm()
        {
            InitializeComponent();
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                m_SearchPathList.Add(folderBrowser.SelectedPath);
                UpdateList();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Each entry is followed by a semicolon, e.g. [a, b] gives "a;b;", and an empty list
            // gives "".
            m_SearchPath = "";
            foreach (string path in m_SearchPathList)
            {
                m_SearchPath = m_SearchPath + path + ";"; 
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            // Remove is only enabled after SelectedIndexChanged has seen a selected item.
            m_SearchPathList.RemoveAt(lstSearchPath.SelectedIndices[0]);
            UpdateList();
            // The rebuilt list has no selection, so the button is turned off again.
            cmdRemove.Enabled = false;
        }        

        private void lstSearchPath_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Writes the edited label back to the list, because the items are rebuilt from
            // m_SearchPathList on every UpdateList. Label is null when the edit is cancelled.
            if (e.Label != null)
            {
                m_SearchPathList[lstSearchPath.SelectedIndices[0]] = e.Label;
            }
        }

        private void lstSearchPath_DoubleClick(object sender, EventArgs e)
        {
            if (lstSearchPath.SelectedItems.Count > 0)
            {
                // Editing works because LabelEdit is enabled on the list; the result arrives in
                // AfterLabelEdit.
                lstSearchPath.SelectedItems[0].BeginEdit();
            }
        }

        private void lstSearchPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstSearchPath.SelectedItems.Count>0)
            {
                cmdRemove.Enabled = true;
                // Up is offered only below the first item and Down only above the last, e.g. with
                // three items and index 2 selected, Up is on and Down is off.
                if (lstSearchPath.SelectedIndices[0] > 0)
                {
                    cmdUp.Enabled = true;
                }
                else
                {
                    cmdUp.Enabled = false;
                }
                if (lstSearchPath.SelectedIndices[0] < lstSearchPath.Items.Count - 1)
                {
                    cmdDown.Enabled = true;
                }
                else
                {
                    cmdDown.Enabled = false;
                }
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
            // Empty segments are skipped, so "a;;b;" loads as [a, b].
            foreach (string path in m_SearchPath.Split(';'))
            {
                if (path.Length > 0)
                {
                    m_SearchPathList.Add(path);
                }
            }
            UpdateList(); 
        }

        private void UpdateList()
        {
            // Clear removes every item along with the selection, which is why the move handlers
            // reselect afterwards.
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
            string path = m_SearchPathList[lstSearchPath.SelectedIndices[0]];
            int selected = lstSearchPath.SelectedIndices[0];
            m_SearchPathList.RemoveAt(selected);
            // Removing and reinserting one slot earlier swaps it with its neighbour, e.g. [a, b,
            // c] with b selected becomes [b, a, c].
            m_SearchPathList.Insert(selected - 1, path);
            UpdateList();
            // Reselecting the moved item keeps it highlighted for further moves.
            lstSearchPath.Items[selected - 1].Selected = true;
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            string path = m_SearchPathList[lstSearchPath.SelectedIndices[0]];
            int selected = lstSearchPath.SelectedIndices[0];
            m_SearchPathList.RemoveAt(selected);
            // E.g. [a, b, c] with b selected becomes [a, c, b].
            m_SearchPathList.Insert(selected + 1, path);
            UpdateList();
            lstSearchPath.Items[selected + 1].Selected = true;
        }

        private void cmdNew_Click(object sender, EventArgs e)
        {
            // Adds the relative entry "texture", which can then be renamed by double-clicking it.
            m_SearchPathList.Add("texture");
            UpdateList();
        }
    }
}
