/*
 * Lets a property grid edit a semicolon-separated search path string in SearchPathEditorForm,
 * shown as a modal dialog. The edited string is returned only when the dialog ends with OK.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace EvviRex
{
    class SearchPathEditor : UITypeEditor
    {
        /// <summary>
        /// Falls back to the base editor, which hands back the original value, in three cases:
        /// there is no context or provider, there is no editor service, or the dialog is cancelled.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context != null) && (provider != null))
            {
                IWindowsFormsEditorService est;
                SearchPathEditorForm spef;

                est = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (est != null)
                {
                    spef = new SearchPathEditorForm();
                    spef.SearchPath = (string)value;
                    if (est.ShowDialog(spef) == System.Windows.Forms.DialogResult.OK)
                    {
                        return spef.SearchPath;
                    }
                }
            }

            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // Modal makes the grid show an ellipsis button that calls EditValue.
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
