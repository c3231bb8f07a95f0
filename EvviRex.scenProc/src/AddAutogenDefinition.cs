/*
 * Three processing steps each set one autogen property on the AutogenTile of every cell in the
 * list they are given. Each step reports its keyword, a sample line, help text, and an argument
 * count and type. Process reads arguments[0], logs a message and assigns the parsed value to each
 * cell's AutogenTile. None of the steps keeps state, so their Clean methods do nothing.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using EvviRex.Utils;

namespace EvviRex.scenProc
{
    /// <summary>
    /// Sets the generic building texture on the autogen tile of every cell. Only cells present when
    /// this step runs are changed.
    /// </summary>
    class SetAGNBuildingTexture : ProcStep
    {
        /// <summary>
        /// Both Name and SampleLine build on this constant, so the keyword and the sample line
        /// always match.
        /// </summary>
        const string Keyw_Texture = "SETAGNBUILDINGTEXTURE";

        public SetAGNBuildingTexture()
        {
        }

        public override string Name()
        {
            return Keyw_Texture;
        }

        public override string SampleLine()
        {
            return Keyw_Texture + "|texture";
        }

        public override string DescriptionText()
        {
            return "Specify the texture to use for the autogen buildings. Do not" +
                   "include the extension, only the base filename";
        }

        /// <summary>
        /// Nothing is cached between runs, so there is nothing to reset.
        /// </summary>
        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            // The minimum and maximum are both 1, so the step expects exactly one argument, and
            // Process reads only arguments[0].
            return 1;
        }

        public override int MaximumAttributes()
        {
            return 1;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            // The step takes a single argument, so any index other than 0 reports None.
            switch (attributeNum) {
            default: return AttributeType.None;
            case 0: return AttributeType.BaseFilename;
            }
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            // The name is stored as given, with no extension check or trimming here.
            string texture = arguments[0];
            // The message is logged before the loop, so it appears even when the cell list is
            // empty.
            RaiseEventLogMessage("Setting autogen building texture...", EvviRex.Interfaces.EventLogLevel.Information);
            // All cells share the same texture name.
            foreach (GridCell cell in cells) {
                // Each cell's previous texture is overwritten.
                cell.AutogenTile.GenericBuildingTexture = texture;
            }
        }
    }

    /// <summary>
    /// Sets, for every cell, the share of autogen buildings in each of four floor-count bands.
    /// </summary>
    class SetAGNBuildingHeight : ProcStep
    {
        const string Keyw_Height = "SETAGNBUILDINGHEIGHT";

        public SetAGNBuildingHeight()
        {
        }

        public override string Name()
        {
            return Keyw_Height;
        }

        public override string SampleLine()
        {
            return Keyw_Height + "|heights";
        }

        public override string DescriptionText()
        {
            return "Specify the height distribution of autogen buildings. The" + Environment.NewLine +
                   "heights are given as 4 values between 0.0 and 1.0, seperated" + Environment.NewLine +
                   "by semicolons";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 1;
        }

        public override int MaximumAttributes()
        {
            return 1;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum) {
            default: return AttributeType.None;
            // Number4 matches the four semicolon-separated values that Process reads.
            case 0: return AttributeType.Number4;
            }
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            // The whole height spec arrives as one argument and is split below.
            string heights = arguments[0];
            // At least four semicolon-separated values are needed. With fewer, vals[3] throws;
            // values after the fourth are ignored.
            string[] vals = heights.Split(';');
            RaiseEventLogMessage("Setting autogen building heigth...", EvviRex.Interfaces.EventLogLevel.Information);
            // The split and the parsing of vals[0] happen for every cell, but they always give the
            // same results, because the text does not change inside the loop.
            foreach (GridCell cell in cells)
            {
                // The values map in order to the 1-2, 3-5, 6-8 and 9-12 floor bands. For example,
                // "0.4;0.3;0.2;0.1" gives 0.4 to 1-2 floors.
                cell.AutogenTile.Percentage12Floor = Converter.ToDouble(vals[0]);
                // Nothing here checks that the values lie between 0.0 and 1.0 or that they add up
                // to 1. Every cell gets the same four numbers.
                cell.AutogenTile.Percentage35Floor = Converter.ToDouble(vals[1]);
                cell.AutogenTile.Percentage68Floor = Converter.ToDouble(vals[2]);
                cell.AutogenTile.Percentage912Floor = Converter.ToDouble(vals[3]);
            }
        }
    }

    /// <summary>
    /// Works like SetAGNBuildingTexture, but sets the rowhouse texture instead.
    /// </summary>
    class SetAGNRowHouseTexture : ProcStep
    {
        /// <summary>
        /// This constant has the same name as the one in SetAGNBuildingTexture, but each is private
        /// to its own class, so the keywords stay distinct.
        /// </summary>
        const string Keyw_Texture = "SETAGNROWHOUSETEXTURE";

        public SetAGNRowHouseTexture()
        {
        }

        public override string Name()
        {
            return Keyw_Texture;
        }

        public override string SampleLine()
        {
            return Keyw_Texture + "|texture";
        }

        public override string DescriptionText()
        {
            return "Specify the texture to use for the autogen rowhouse buidlings." + Environment.NewLine +
                   "Do not include the extension, only the base filename";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 1;
        }

        public override int MaximumAttributes()
        {
            return 1;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum) {
            default: return AttributeType.None;
            // The argument is a base filename, like the generic building texture.
            case 0: return AttributeType.BaseFilename;
            }
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            string texture = arguments[0];
            RaiseEventLogMessage("Setting autogen rowhouse texture...", EvviRex.Interfaces.EventLogLevel.Information);
            foreach (GridCell cell in cells) {
                // Only RowHouseTexture changes; the generic building texture and the height shares
                // stay as they are.
                cell.AutogenTile.RowHouseTexture = texture;
            }
        }
    }
}
