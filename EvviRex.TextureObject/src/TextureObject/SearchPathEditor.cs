/*
 * A UITypeEditor that edits a string in a modal SearchPathEditorForm. GetEditStyle reports Modal
 * when a context is given, and EditValue passes the current value to the form and returns the
 * form's result only when the dialog closes with OK.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvviRex.TextureObject
{
    class SearchPathEditor : UITypeEditor
    {

        public SearchPathEditor()
        {}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            if ((context != null) && (provider != null))
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    SearchPathEditorForm searchPathForm = new SearchPathEditorForm();
                    // The cast needs the value to be a string or null.
                    searchPathForm.SearchPath = (string)value;
                    if (editorService.ShowDialog(searchPathForm) == DialogResult.OK)
                    {
                        return searchPathForm.SearchPath;
                    }

                }
            }
            // Reached on Cancel or when the context, provider or editor service is missing; the
            // base editor returns the value unchanged.
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
