/*
 * Dialog that lets the user edit the integer values in a dictionary of condition variables
 * supplied by the caller. FillGrid turns each dictionary key into one grid row, resolving it to a
 * variable name through the key's Guid or through the key as an offset. It also records each row's
 * allowed range in two lists kept in step with the rows. Cell validation checks edits against
 * those ranges, and the Set button writes every row back into the same dictionary object the
 * caller passed in before closing the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvviRex.Utils;

namespace EvviRex.ObjectReader
{
    public partial class SCASMConditionVariables : Form
    {
        /// <summary>
        /// Shared with the caller, so changes written by cmdApply_Click are visible to it after the
        /// dialog closes.
        /// </summary>
        private Dictionary<string, int> valueDict;
        /// <summary>
        /// Maps some dictionary keys to a Guid used to look up the variable name; keys not present
        /// here are looked up as offsets.
        /// </summary>
        private Dictionary<string, Guid> offsetGuidDict;
        private FSVariablesInfo fsVars;
        /// <summary>
        /// Index n holds the limits for grid row n. This holds because the grid disallows
        /// user-added or deleted rows and FillGrid adds exactly one row and one limit per entry.
        /// </summary>
        private List<long> minValue;
        private List<long> maxValue;

        public SCASMConditionVariables(Dictionary<string, int> valueDict, Dictionary<String, Guid> offsetGuidDict)
        {
            // Must run before FillGrid, which adds rows to valueGrid.
            InitializeComponent();
            this.fsVars = FSVariablesInfo.Instance;
            this.valueDict = valueDict;
            this.offsetGuidDict = offsetGuidDict;
            FillGrid();
        }

        private void FillGrid()
        {
            minValue = new List<long>();
            maxValue = new List<long>();
            foreach (KeyValuePair<string, int> pair in valueDict) 
            {
                if (offsetGuidDict.ContainsKey(pair.Key))
                {
                    string varName = fsVars.GetNameFromGuid(offsetGuidDict[pair.Key]);
                    if (varName != null)
                    {
                        string varDescr = fsVars.GetDescriptionFromName(varName);
                        string varHelp = varDescr;
                        int varVal = fsVars.GetDefaultValueFromName(varName);
                        // Known variables show their default value from fsVars rather than the
                        // value held in valueDict.
                        valueGrid.Rows.Add(new object[] { varName, varVal });
                        valueGrid.Rows[valueGrid.Rows.Count - 1].Cells[0].ToolTipText = varHelp;
                        minValue.Add(fsVars.GetMinValueFromName(varName));
                        maxValue.Add(fsVars.GetMaxValueFromName(varName));
                    }
                    else
                    {
                        // Unknown keys show the raw key and its current value, limited to the
                        // signed 16-bit range -32768 to 32767.
                        valueGrid.Rows.Add(new object[] { pair.Key , pair.Value });
                        minValue.Add(-32768);
                        maxValue.Add(32767);
                    }
                }
                else
                {
                    string varName = fsVars.GetNameFromOffset(pair.Key);
                    if (varName != null)
                    {
                        string varDescr = fsVars.GetDescriptionFromName(varName);
                        string varHelp = varDescr;
                        int varVal = fsVars.GetDefaultValueFromName(varName);
                        valueGrid.Rows.Add(new object[] { varName, varVal });
                        valueGrid.Rows[valueGrid.Rows.Count - 1].Cells[0].ToolTipText = varHelp;
                        minValue.Add(fsVars.GetMinValueFromName(varName));
                        maxValue.Add(fsVars.GetMaxValueFromName(varName));
                    }
                    else
                    {
                        valueGrid.Rows.Add(new object[] { pair.Key, pair.Value });
                        minValue.Add(-32768);
                        maxValue.Add(32767);
                    }
                }
            }
        }

        private void cmdApply_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in valueGrid.Rows)
            {
                // Rows for unknown keys display the key itself, so they match directly here.
                if (valueDict.ContainsKey(row.Cells[0].Value.ToString()))
                {
                    valueDict[row.Cells[0].Value.ToString()] = (Convert.ToInt32(row.Cells[1].Value.ToString()));
                }
                else
                {
                    string varName = row.Cells[0].Value.ToString();
                    // Named rows map back to a key through the first offsetGuidDict entry with the
                    // same Guid, or else through the variable's offset in upper case.
                    Guid varGUID = fsVars.GetGUIDFromName(varName);
                    if (varGUID != Guid.Empty)
                    {
                        foreach (KeyValuePair<string, Guid> pair in offsetGuidDict)
                        {
                            if (pair.Value == varGUID)
                            {
                                valueDict[pair.Key] = (Convert.ToInt32(row.Cells[1].Value.ToString()));
                                break;
                            }
                        }
                    }
                    else
                    {
                        string varOffs = fsVars.GetOffsetFromName(varName);
                        varOffs = varOffs.ToUpper();
                        // Uses the indexer, so an offset not yet in valueDict is added rather than
                        // rejected.
                        valueDict[varOffs] = (Convert.ToInt32(row.Cells[1].Value.ToString()));
                    }
                }
            }

            this.Close();
        }

        private void valueGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                int val;
                if (Int32.TryParse(e.FormattedValue.ToString(), out val))
                {
                    // For example a row limited to 0..1 rejects 2; cancelling keeps the cell in
                    // edit mode until a valid number is entered.
                    if (val < minValue[e.RowIndex] || val > maxValue[e.RowIndex])
                    {
                        SetLabelError();
                        e.Cancel = true;
                    }
                    else
                    {
                        // Restores the help text after an earlier error.
                        SetLabelHelp();
                    }
                }
                else
                {
                    SetLabelError();
                    e.Cancel = true;
                }
            }
        }

        private void SetLabelHelp()
        {
            label1.Image = global::EvviRex.ObjectReader.Resource1.help_browser;
            label1.Text = "       Hover over the variable name to see help text";
        }

        private void SetLabelError()
        {
            label1.Image = global::EvviRex.ObjectReader.Resource1.emblem_important;
            label1.Text = "       Invalid value for variable";
        }
    }
}
