/*
 * Registers a processing step that tags features with a category and value pair. Process reads the
 * filter, category and value from the argument array and calls AddAttribute on every feature that
 * each cell's filter returns. The argument limits and per-index types describe the accepted line
 * shape: three or four pipe-separated arguments after the step name.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.Interfaces;

namespace EvviRex.scenProc
{
    class AddAttribute : ProcStep
    {
        public AddAttribute()
        {
        }

        public override string Name()
        {
            return "ADDATTRIBUTE";
        }



        public override string SampleLine()
        {
            return "ADDATTRIBUTE|filter|category|value|unique";
        }

        public override string DescriptionText()
        {
            return "Add a new attribute to all features matching the filter," + Environment.NewLine +
                   "with the given category and value. If the last argument" + Environment.NewLine +
                   "is provided them an existing value will be replaced." + Environment.NewLine +
                   "else the values will be concatenated";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 3;
        }

        public override int MaximumAttributes()
        {
            return 4;
        }

        /// <summary>
        /// Index 0 is the filter, 1 and 2 are strings and 3 accepts any text; any other index
        /// returns None, which matches the three-to-four range of the limits above.
        /// </summary>
        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0: return AttributeType.Filter;
                case 1: return AttributeType.String;
                case 2: return AttributeType.String;
                case 3: return AttributeType.Any;
                default: break;
            }
            return AttributeType.None;
        }


        public override void Process(List<GridCell> cells, string[] arguments)
        {
            string filter = arguments[0];
            string category = arguments[1];
            string value = arguments[2];
            // unique is true whenever a fourth argument exists, whatever its text, so a fourth
            // argument of "no" or "0" still sets it.
            bool unique = (arguments.Length > 3);
            RaiseEventLogMessage(String.Format("Adding attribute {0} with value {1} to features {2}", category, value, filter), EventLogLevel.Information);

            foreach (GridCell cell in cells)
            {
                // An empty cell list, or a filter that matches nothing, leaves every feature
                // unchanged.
                List<BaseFeature> features = cell.FilteredFeatures(filter);
                foreach (BaseFeature feature in features)
                {
                    // Add attribute
                    feature.AddAttribute(category, value, unique);
                }
            }
        }
    }
}
