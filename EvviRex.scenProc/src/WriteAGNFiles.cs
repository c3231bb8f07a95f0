/*
 * Writes the autogen tile of each cell to a folder, using one of two encoders chosen by the
 * version argument, and logs how many tiles were written.
 */
using System;
using System.Collections.Generic;
using EvviRex.Autogen;

namespace EvviRex.scenProc
{
    public class WriteAGNFiles : ProcStep
    {
        const string Keyw_Write = "WRITEAGNFILES";

        public WriteAGNFiles(): base()
        {
        }

        public override string Name()
        {
            return Keyw_Write;
        }

        public override string SampleLine()
        {
            return Keyw_Write + "|version|folder";
        }

        public override string DescriptionText()
        {
            return "Write the created autogen objects to AGN files. The files" + Environment.NewLine +
             "will be written to the specified folder. The version is either" + Environment.NewLine +
             "FSX or FS2004";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 2;
        }

        public override int MaximumAttributes()
        {
            return 2;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum) {
            default: return AttributeType.None;
            // Argument 0 picks the encoder and argument 1 is the output folder. Both are required.
            case 0: return AttributeType.FSVersion;
            case 1: return AttributeType.Folder;
            }
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            string version = arguments[0];
            string folder = arguments[1];
            RaiseEventLogMessage(string.Format("Writing AGN files to folder {0}", folder), EvviRex.Interfaces.EventLogLevel.Information);

            // Both encoders are created once and reused for every cell.
            AGNEncoderX encoderX = new AGNEncoderX();
            AGNEncoder9 encoder9 = new AGNEncoder9();
            int numWritten = 0;
            // Only cells whose autogen tile has LOD data are written and counted, and other cells
            // are skipped without a message.
            foreach (GridCell cell in cells) {
                if (cell.AutogenTile.LOD != null) {
                    // Only the exact string "FSX" selects encoderX. Any other value, including
                    // "FS2004" or a wrongly cased "fsx", uses encoder9.
                    if (version == "FSX") {
                        encoderX.Encode(cell.AutogenTile, folder);
                    }
                    else {
                        encoder9.Encode(cell.AutogenTile, folder);
                    }
                    ++numWritten;
                }
            }

            RaiseEventLogMessage(string.Format("Written {0} autogen files", numWritten), EvviRex.Interfaces.EventLogLevel.Information);
        }
    }
}
