/*
 * Registers an argument-free step that gives every feature in every cell an attribute named Uuid,
 * holding a freshly generated GUID so that each feature gets a different value.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;

namespace EvviRex.scenProc
{
    class AssignUuid : ProcStep
    {
        public AssignUuid()
        {
        }

        public override string Name()
        {
            return "ASSIGNUUID";
        }



        public override string SampleLine()
        {
            return "ASSIGNUUID";
        }

        public override string DescriptionText()
        {
            return "Add an attribute with the name Uuid and an unique UUID as" + Environment.NewLine +
                   "value to all features";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 0;
        }

        public override int MaximumAttributes()
        {
            return 0;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            return AttributeType.None;
        }


        public override void Process(List<GridCell> cells, string[] arguments)
        {
            {

                foreach (GridCell cell in cells)
                {
                    foreach (BaseFeature feature in cell.Features)
                    {
                        // The doubled braces are format escapes, so the value is the GUID wrapped
                        // in curly braces, as {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}; no filter is
                        // applied, so all features of the cell are tagged.
                        feature.AddAttribute("Uuid", String.Format("{{{0}}}", Guid.NewGuid()));
                    }
                }
            }
        }
    }
}
