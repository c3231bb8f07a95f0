/*
 * Sets the same FS2004-style autogen vegetation values on every grid cell. Process reads two class
 * numbers, a class-1 share, a density and two height pairs from the arguments and writes them into
 * each cell's AutogenTile. Nothing is filtered, so every cell in the list is changed.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;


namespace EvviRex.scenProc
{
    class SetAGNVegetationSettings : ProcStep
    {
        public SetAGNVegetationSettings()
        {
        }

        public override string Name()
        {
            return "SETAGNVEGETATIONSETTINGS";
        }



        public override string SampleLine()
        {
            return "SETAGNVEGETATIONSETTINGS|vegClass1|vegClass2|percentClass1|density|class1min;class1max|class2min;class2max";
        }

        public override string DescriptionText()
        {
            return "Specify the vegetation settings for FS2004 style vegetation." + Environment.NewLine +
                   "First two vegetation classes should be given, followed by the" + Environment.NewLine +
                   "vegetation distribution between those classes (range 0.0-1.0)." + Environment.NewLine +
                   "Next the vegetation density is given (range 0.0-1.0). Finally" + Environment.NewLine +
                   "the minimum and maximum height is given for each class.";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 6;
        }

        public override int MaximumAttributes()
        {
            return 6;
        }

        /// <summary>
        /// The last two arguments are pairs of numbers joined by a semicolon and are marked
        /// Number2; the first four are single numbers.
        /// </summary>
        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0: return AttributeType.Number;
                case 1: return AttributeType.Number;
                case 2: return AttributeType.Number;
                case 3: return AttributeType.Number;
                case 4: return AttributeType.Number2;
                case 5: return AttributeType.Number2;
                default: break;
            }
            return AttributeType.None;
        }


        public override void Process(List<GridCell> cells, string[] arguments)
        {           
            string vegClass1= arguments[0];
            string vegClass2= arguments[1];
            string percent  = arguments[2];
            string density  = arguments[3];

            // Each pair is split on ';' into min then max, so "2;8" gives 2 and 8; a value with no
            // semicolon leaves one element, making the read of index 1 below throw
            // IndexOutOfRangeException, and any parts after a second semicolon are ignored.
            string[] class1Heights = arguments[4].Split(';');
            string[] class2Heights = arguments[5].Split(';');

            RaiseEventLogMessage("Setting autogen vegetation settings...", EventLogLevel.Information);

            foreach (GridCell cell in cells)
            {
                // Conversion happens inside the loop, once per cell, so an empty cell list skips
                // parsing entirely and a bad number throws only when the first cell is reached;
                // these calls use the current culture's number format, and a class such as "1.5"
                // makes ToInt32 throw FormatException.
                cell.AutogenTile.VegetationClass1           = Convert.ToInt32(vegClass1);
                cell.AutogenTile.VegetationClass2           = Convert.ToInt32(vegClass2);
                cell.AutogenTile.PercentageVegetationClass1 = Convert.ToDouble(percent);
                cell.AutogenTile.MaximumVegetationDensity   = Convert.ToDouble(density);
                cell.AutogenTile.VegetationClass1MinHeight  = Convert.ToDouble(class1Heights[0]);
                cell.AutogenTile.VegetationClass1MaxHeight  = Convert.ToDouble(class1Heights[1]);
                cell.AutogenTile.VegetationClass2MinHeight  = Convert.ToDouble(class2Heights[0]);
                cell.AutogenTile.VegetationClass2MaxHeight  = Convert.ToDouble(class2Heights[1]);
            }
        }
    }
}
