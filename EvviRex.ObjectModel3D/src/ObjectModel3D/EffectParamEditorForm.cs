using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Dialog that edits an effect parameter string such as "NIGHT=1;RANDOM=0,50" as a table of
    /// parameter, min and max; values are kept within each parameter's range.
    /// </summary>
    public partial class EffectParamEditorForm : Form
    {
        public EffectParamEditorForm()
        {
            InitializeComponent();
            // The combo offers only enum names, so Enum.Parse in the Params getter cannot fail on
            // a chosen value.
            colName.Items.AddRange(Enum.GetNames(typeof(EffectParam.EffectParamName)));
        }

        public string Params
        {
            get
            {
                List<string> list = new List<string>();
                foreach (DataGridViewRow row in grdParams.Rows)
                {
                    // Skips the grid's blank entry row and rows with no parameter picked.
                    if (row.IsNewRow || row.Cells[0].Value == null) continue;
                    EffectParam param = new EffectParam();
                    param.Name = (EffectParam.EffectParamName)Enum.Parse(typeof(EffectParam.EffectParamName), (string)row.Cells[0].Value);
                    param.Min = ToInt(row.Cells[1].Value);
                    param.Max = ToInt(row.Cells[2].Value);
                    list.Add(param.ToString());
                }
                return string.Join(";", list.ToArray());
            }
            set
            {
                grdParams.Rows.Clear();
                foreach (string item in (value ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameValues = item.Split('=');
                    // Undefined names are dropped. For a defined name N, "N" gives min 0 and max
                    // 0, and "N=5" gives min 5 and max 0.
                    if (!Enum.IsDefined(typeof(EffectParam.EffectParamName), nameValues[0].Trim())) continue;
                    string[] values = nameValues.Length > 1 ? nameValues[1].Split(',') : new string[0];
                    grdParams.Rows.Add(nameValues[0].Trim(), values.Length > 0 ? values[0].Trim() : "0", values.Length > 1 ? values[1].Trim() : "0");
                }
            }
        }

        private static int ToInt(object cell)
        {
            int result;
            // Empty, null or non-numeric cells read as 0, because TryParse leaves result at 0 on
            // failure.
            int.TryParse(Convert.ToString(cell), out result);
            return result;
        }
    }
}
