using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Edits the list of material templates in place: user templates can be added, renamed,
    /// given property values and removed; the built-in ones are shown only. On closing, every
    /// user template is written to the templates folder beside the executable.
    /// </summary>
    public partial class MaterialTemplateEditor : Form
    {
        private List<MaterialTemplate> templates;
        private MaterialTemplateUser shownTemplate;

        /// <summary>
        /// Takes the caller's list and edits it in place; the combo column offers Material property
        /// names, sorted alphabetically.
        /// </summary>
        public MaterialTemplateEditor(List<MaterialTemplate> templates)
        {
            InitializeComponent();
            this.templates = templates;
            List<string> names = new List<string>();
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(typeof(Material)))
            {
                // Only settable, browsable properties whose converter parses a string are offered,
                // because every template value is kept as a string.
                if (!prop.IsReadOnly && prop.IsBrowsable && prop.Converter.CanConvertFrom(typeof(string)))
                {
                    names.Add(prop.Name);
                }
            }
            names.Sort();
            colProperty.Items.AddRange(names.ToArray());
            UpdateList();
        }

        private void UpdateList()
        {
            lstTemplates.Items.Clear();
            foreach (MaterialTemplate template in templates)
            {
                lstTemplates.Items.Add(template);
            }
            ShowTemplate();
        }

        /// <summary>
        /// Shows the selected template; only a user template can be edited.
        /// </summary>
        private void ShowTemplate()
        {
            shownTemplate = lstTemplates.SelectedItem as MaterialTemplateUser;
            grdValues.Rows.Clear();
            txtName.Text = (lstTemplates.SelectedItem == null) ? string.Empty : lstTemplates.SelectedItem.ToString();
            txtName.Enabled = grdValues.Enabled = cmdRemove.Enabled = (shownTemplate != null);
            if (shownTemplate != null)
            {
                foreach (KeyValuePair<string, string> kvp in shownTemplate.Values)
                {
                    grdValues.Rows.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Takes the name and the property rows of the shown template back into it.
        /// </summary>
        private void StoreTemplate()
        {
            if (shownTemplate == null)
            {
                return;
            }
            shownTemplate.Name = txtName.Text;
            shownTemplate.Values.Clear();
            foreach (DataGridViewRow row in grdValues.Rows)
            {
                // The grid's blank new row and rows with no property are skipped. If a property
                // appears twice, the lower row wins; an empty value cell is stored as an empty
                // string.
                if (!row.IsNewRow && row.Cells[0].Value != null)
                {
                    shownTemplate.Values[row.Cells[0].Value.ToString()] = Convert.ToString(row.Cells[1].Value);
                }
            }
        }

        private void lstTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // StoreTemplate must run first: shownTemplate still points at the previously selected
            // template, so its edits are saved before ShowTemplate switches to the new one.
            StoreTemplate();
            ShowTemplate();
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            // Stored before UpdateList, which rebuilds the grid and would drop unsaved edits.
            StoreTemplate();
            MaterialTemplateUser template = new MaterialTemplateUser();
            template.Name = "New template";
            templates.Add(template);
            UpdateList();
            lstTemplates.SelectedItem = template;
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            if (shownTemplate != null)
            {
                templates.Remove(shownTemplate);
                shownTemplate = null;
                UpdateList();
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MaterialTemplateEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            StoreTemplate();
            string folder = MaterialEditorForm.TemplateFolder;
            Directory.CreateDirectory(folder);
            // Existing files are deleted first so removed or renamed templates leave no stale file
            // behind.
            foreach (string file in Directory.GetFiles(folder, "*.mcxmat"))
            {
                File.Delete(file);
            }
            foreach (MaterialTemplate template in templates)
            {
                MaterialTemplateUser user = template as MaterialTemplateUser;
                if (user != null)
                {
                    // Each invalid file-name character becomes an underscore, so "a/b" is saved as
                    // "a_b.mcxmat". Two names that map to the same file leave only the later one.
                    string name = string.Join("_", user.Name.Split(Path.GetInvalidFileNameChars()));
                    user.Write(Path.Combine(folder, name + ".mcxmat"));
                }
            }
        }
    }
}
