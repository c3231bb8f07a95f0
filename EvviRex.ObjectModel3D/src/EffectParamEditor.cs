/*
 * Serves as a modal property-grid editor: it opens an EffectParamEditorForm on the current string
 * value and returns the form's Params when the user confirms.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using EvviRex;

namespace EvviRex.ObjectModel3D
{
    class EffectParamEditor : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
            System.IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService editorService =
                    (IWindowsFormsEditorService)provider.GetService
                    (typeof(IWindowsFormsEditorService));

                if (editorService != null)
                {
                    EffectParamEditorForm editor = new EffectParamEditorForm();
                    // The value is cast to string, so a non-null value of any other type throws
                    // InvalidCastException.
                    editor.Params = (string)value;

                    if (editorService.ShowDialog(editor) == DialogResult.OK)
                    {
                        return editor.Params;
                    }
                }
            }
            // Reached on cancel or when no editor service is available; the base editor hands the
            // value back unchanged.
            return base.EditValue(context, provider, value);
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {

            // Without a context, the base editor's style applies.
            if (context != null)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
