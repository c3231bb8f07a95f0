/*
 * Exports an ObjectModel by writing it as an .x file with XWriter and then compiling that file
 * with the external executable set in MakeMDLPath. Write first checks that the target is not
 * locked, that CheckSettingsCorrectForUsage passes and that no LOD exceeds 65535 vertices. It then
 * writes a temporary "_MCX_temp.x" next to the target, runs the tool on it and waits for it to
 * finish. Afterwards it renames or deletes the intermediate .x and .asm files according to
 * ObjectWriterSettings. Tool console output and the tool's .log file are forwarded as
 * EventLogMessage events, and progress is reported only as 0 at the start and 1 at the end.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectReader;

namespace EvviRex.ObjectWriter
{
    /// <summary>
    /// The MDL9Writer class
    /// </summary>
    public class MDL9Writer : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
    {
        #region Public Events
        /// <summary>
        /// Occurs when new log data is available
        /// </summary>
        public event EventLogMessage EventLogMessage;

        /// <summary>
        /// Occurs when a new progress status is available
        /// </summary>
        public event ProgressMessage ProgressMessage;
        #endregion

        #region Private Variables
        /// <summary>
        /// Created once in the constructor and reused by every Write call to produce the
        /// intermediate .x file.
        /// </summary>
        private XWriter xWriter;
        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MDL9Writer"/> class.
        /// </summary>
        public MDL9Writer()
        {
            xWriter = new XWriter(false);
            // Registers this instance with the shared EventDistributor; the finalizer unregisters
            // it.
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MDL9Writer"/> class.
        /// </summary>
        ~MDL9Writer()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }        
        #endregion

        #region Private Methods
        /// <summary>
        /// Receives each line the tool writes to standard output on a background thread, once
        /// BeginOutputReadLine has started reading.
        /// </summary>
        private void processOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // Data is null when the output stream ends and empty for blank lines, and neither is
            // logged.
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                if (EventLogMessage != null)
                {
                    // The source "MakeMDL" separates tool output from the messages this writer
                    // raises itself under "MDL9Writer".
                    EventLogMessage(outLine.Data, "MakeMDL", DateTime.Now, EventLogLevel.Information);
                }
            }
        }

        private void raiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
            {
                EventLogMessage(message, "MDL9Writer", DateTime.Now, level);
            }
        }

        /// <summary>
        /// Write only ever reports 0 and 1, and the paths that return early after reporting 0 never
        /// report 1.
        /// </summary>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
            {
                ProgressMessage(progress, "Writing MDL9");
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Does a basic check if we are able to compile XML files for the sim.
        /// </summary>
        /// <returns></returns>
        public bool CheckSettingsCorrectForUsage(bool visualFeedback)
        {
            // Let's see if the decimal separator is a comma or a dot, as this will kill our process
            if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
            {
                // With visualFeedback set, the user sees a blocking message box; otherwise the
                // same text is raised as an Error log event. The checks run in order and the first
                // failure returns false, so a bad decimal separator hides a bad tool path.
                if (visualFeedback)
                {
                    MessageBox.Show("The decimal character on your machine is not set to dot. This is required for MakeMDL to run, please change it in your Windows Regional settings in the Control Panel.", Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    raiseLogEvent("The decimal character on your machine is not set to dot. This is required for MakeMDL to run, please change it in your Windows Regional settings in the Control Panel.", EventLogLevel.Error);
                }
                return false;
            }

            ObjectWriterSettings settings = new ObjectWriterSettings();

            // See if we can find MakeMDL
            if (!File.Exists(settings.MakeMDLPath) || Path.GetExtension(settings.MakeMDLPath.ToLower()) != ".exe")
            {
                if (visualFeedback)
                {
                    MessageBox.Show("Failed to locate MakeMDL, please update the path in the options", Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    raiseLogEvent("Failed to locate MakeMDL, please update the path in the options", EventLogLevel.Error);
                }
                // The path must exist and end in ".exe" in any letter case, because the extension
                // is compared after ToLower.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Write the model to a given file. 
        /// Make sure the textures are in the same folder as the file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="objectModel"></param>
        public void Write(string fileName, ObjectModel objectModel)
        {
            // The lock check runs before the settings check, so a locked target only logs the lock
            // error.
            FileInfo fileInfo = new FileInfo(fileName);
            if (EvviRex.Utils.FileLocked.IsFileLocked(fileInfo))
            {
                raiseLogEvent(@"The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
                return;
            }

            ObjectWriterSettings settings = new ObjectWriterSettings();

            // Some Variable Declarations
            string xName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".x");
            // All paths come from the folder and base name of fileName: for "C:\m\plane.mdl",
            // xName is "C:\m\plane.x", mdlName is "C:\m\plane.mdl" and mdlPath is "C:\m".
            string mdlName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".mdl");
            string mdlPath = Path.GetDirectoryName(mdlName);
            // The temporary name is fixed, so every export into the same folder uses
            // "_MCX_temp.x", and the ASM names derived below also start with "_MCX_temp".
            string tempXName = Path.Combine(Path.GetDirectoryName(fileName), "_MCX_temp.x");

            // Passes false so that failures are logged instead of shown in a dialog.
            if (! CheckSettingsCorrectForUsage(false))
            {
                return;
            }

            // Write a X File to Disk
            raiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(0);

            //Check to see if any parts exceed 65535 vertices
            foreach (StatisticsLOD sLod in objectModel.GetStatistics().LOD)
            {
                // Any single LOD over the limit aborts the export before a file is written;
                // exactly 65535 vertices is still accepted.
                if (sLod.Vertices > 65535)
                {
                    raiseLogEvent("This object has over 65535 vertices and can not be exported to FS2004 MDL", EventLogLevel.Error);
                    return;
                }
            }

            ObjectModel myOM = objectModel.Clone();
            // With integer arithmetic, 65535 * 5 = 327675, divided by 6 and truncated gives 54612,
            // and adding 1 gives 54613 as the first limit; the other two limits are
            // Int32.MaxValue. The split runs on the clone, not on the model passed in.
            myOM.SplitBigParts(65535 * 5 / 6 + 1, Int32.MaxValue, Int32.MaxValue, false);
            xWriter.Write(tempXName, myOM);

            // Execute XtoMDL
            Process makeMDLProcess = new Process();
            // The tool runs in the target folder, which is where the cleanup below looks for its
            // .asm and .log files.
            makeMDLProcess.StartInfo.WorkingDirectory = mdlPath;
            // UseShellExecute must be false for RedirectStandardOutput to be allowed.
            makeMDLProcess.StartInfo.UseShellExecute = false;
            makeMDLProcess.StartInfo.RedirectStandardOutput = true;
            makeMDLProcess.StartInfo.FileName = settings.MakeMDLPath;
            // Each optional switch is appended with a trailing space, which keeps it separate from
            // the fixed switches and paths added last.
            if (settings.SampleXML)
            {
                makeMDLProcess.StartInfo.Arguments += "/xml ";
            }
            if (settings.NoCrash)
            {
                makeMDLProcess.StartInfo.Arguments += "/crash- ";
            }
            if (settings.KeepASMFile)
            {
                makeMDLProcess.StartInfo.Arguments += "/keep ";
            }
            // For the example above, the tail reads /ts /optimize /batch /out:"C:\m\plane.mdl"
            // "C:\m\_MCX_temp.x"; both paths are quoted so that folders with spaces still work.
            makeMDLProcess.StartInfo.Arguments += "/ts " + "/optimize " + "/batch " + "/out:\"" + mdlName + "\" \"" + tempXName + "\"";
            makeMDLProcess.StartInfo.CreateNoWindow = true;
            // The handler must be attached before BeginOutputReadLine starts delivering lines.
            makeMDLProcess.OutputDataReceived += new DataReceivedEventHandler(processOutputHandler);

            makeMDLProcess.Start();
            // Asynchronous reading is only valid after Start, and it keeps the output pipe drained
            // so the tool cannot stall while this thread blocks in WaitForExit.
            makeMDLProcess.BeginOutputReadLine();
            // Wait till the process has exited
            makeMDLProcess.WaitForExit();

            // The temporary .x overwrites any existing .x of the same name; the temporary file
            // itself is always deleted afterwards.
            if (settings.KeepXFile)
            {
                File.Copy(tempXName, xName, true);
            }
            File.Delete(tempXName);

            // In case the ASM and XML Sample did not succeed, delete the Files
            if (! settings.KeepASMFile)
            {
                string asmFile = Path.ChangeExtension(mdlName, ".asm");
                // Without KeepASMFile, the target's .asm and any "_MCX_temp_0.asm" left in the
                // folder are deleted if present.
                string asmTempFile = tempXName.Replace(".x", "_0.asm");

                if (File.Exists(asmFile))
                {
                    File.Delete(asmFile);
                }
                if (File.Exists(asmTempFile))
                {
                    File.Delete(asmTempFile);
                }
            }
            else
            {
                // With KeepASMFile, for "C:\m\plane.mdl" these become "C:\m\plane.asm",
                // "C:\m\_MCX_temp.asm", "C:\m\_MCX_temp_0.asm" and "C:\m\plane_0.asm".
                string asmFile = Path.ChangeExtension(mdlName, ".asm");
                string asmTempFile = tempXName.Replace(".x", ".asm");
                string xmlTempfile = tempXName.Replace(".x", "_0.asm");
                string tempXMLfile = mdlName.Replace(".mdl", "_0.asm");
                // The "_0" file is renamed by copying and then deleting, which overwrites any
                // earlier copy.
                if (File.Exists(xmlTempfile))
                {
                    File.Copy(xmlTempfile, tempXMLfile, true);
                    File.Delete(xmlTempfile);
                }
                // File.Move fails if the destination exists, so an existing target .asm is deleted
                // first.
                if (File.Exists(asmTempFile))
                {
                    if (File.Exists(asmFile))
                    {
                        File.Delete(asmFile);
                    }
                    File.Move(asmTempFile, asmFile);
                    // This runs after the move so that the rewritten include points at the renamed
                    // "_0" file, and so that the "_MCX_temp.asm" created by ChangeASMInclude
                    // cannot collide with the file that was just moved away.
                    ChangeASMInclude(asmFile, tempXMLfile);
                }
            }

            // Batch Log hat den Namen der compilierten MDL mit Extension log
            string logName = Path.ChangeExtension(mdlName, "log");
            // ChangeExtension accepts "log" without a dot, so "C:\m\plane.mdl" gives
            // "C:\m\plane.log". Every line of that file is raised as a Warning, without filtering.
            if (File.Exists(logName))
            {
                StreamReader log = new StreamReader(logName);
                while (! log.EndOfStream)
                {
                    string logRow = log.ReadLine();
                    raiseLogEvent(logRow, EventLogLevel.Warning);
                }
                log.Close();
            }
            // Reached only when no earlier check returned, so the finishing message and progress 1
            // mark a complete run.
            raiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(1);
        }
        
        
        
        /// <summary>
        /// Return a string array of the extension(s) of this export object, e.g {"X","XWORLD"} of the XWriter
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            // A new array is built on each call, so a caller that changes it does not affect later
            // calls.
            string[] extension = {"MDL"}; 
            return extension;
        }
        
        
        
        /// <summary>
        /// Return a string array of Export Object Descriptions, e.g "FSX XWORLD object"
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            string[] description = {"FS9 MDL object"};
            return description;
        }
        #endregion
        /// <summary>
        /// Rewrites the file in place through a temporary "_MCX_temp.asm" in the same folder. Each
        /// line is copied unchanged except the include lines for the temporary file, and then the
        /// temporary file replaces the original and is deleted.
        /// </summary>
        private void ChangeASMInclude(string filename, string newincludename)
        {
            string tempfilename = Path.Combine(Path.GetDirectoryName(filename), "_MCX_temp.asm");
            StreamReader origASM = new StreamReader(filename);
            StreamWriter tempASM = new StreamWriter(tempfilename);
            while (!origASM.EndOfStream)
            {
                string line = origASM.ReadLine();
                // Both substrings must appear, matched case-sensitively, and the whole line is
                // replaced: with newincludename "C:\m\plane_0.asm" it becomes "   include
                // plane_0.asm".
                if (line.Contains("include") && line.Contains("_MCX_temp"))
                {
                    line = @"   include " + Path.GetFileName(newincludename);
                }
                tempASM.WriteLine(line);
            }
            origASM.Close();
            tempASM.Close();
            File.Copy(tempfilename, filename, true);
            File.Delete(tempfilename);
        }
    }
}
