/*
 * Exports an ObjectModel by writing it as an .x file with XWriter and then compiling that file
 * with the external executable set in XtoMDLPath. CheckSettingsCorrectForUsage validates the
 * decimal separator, the tool path and the ModelDef.xml path. Write then optionally takes over the
 * GUID of an existing output file, splits a clone of the model, writes the .x next to the target
 * and runs the tool synchronously. The switches passed to the tool depend on animation, LOD count,
 * part size and ObjectWriterSettings. Afterwards the .x and .xanim files are deleted unless
 * KeepXFile is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectReader;

namespace EvviRex.ObjectWriter
{
    /// <summary>
    /// The MDLXWriter class
    /// </summary>
    public class MDLXWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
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
        /// Created once in the constructor and shared by every Write call.
        /// </summary>
        private XWriter xWriter;
        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MDLXWriter"/> class.
        /// </summary>
        public MDLXWriter()
        {
            xWriter = new XWriter();
            // Registers this instance with the shared EventDistributor; the finalizer unregisters
            // it.
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MDLXWriter"/> class.
        /// </summary>
        ~MDLXWriter()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Return a string array of Export Object Descriptions, e.g "FSX XWORLD object"
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            // A new array is built on each call, as is the one returned by GetExtension.
            string[] description = { "FSX MDL object" };
            return description;
        }

        /// <summary>
        /// Return a string array of the extension(s) of this export object, e.g {"X","XWORLD"} of the XWriter
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            string[] extension = { "MDL" };
            return extension;
        }
        #endregion

        #region Private methods
        private void processOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // Data is null when the output stream ends and empty for blank lines, and neither is
            // logged.
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                if (EventLogMessage != null)
                {
                    // The source "XtoMDL" separates tool output from the messages raised under
                    // "MDLXWriter".
                    EventLogMessage(outLine.Data, "XtoMDL", DateTime.Now, EventLogLevel.Information);
                }
            }
        }

        private void raiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
            {
                EventLogMessage(message, "MDLXWriter", DateTime.Now, level);
            }
        }

        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
            {
                // Write only ever reports 0 and 1; early returns after 0 never report 1.
                ProgressMessage(progress, "Writing MDLX");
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
                // text is raised as an Error log event. The first failing check returns false, and
                // the later checks are not run.
                if (visualFeedback)
                {
                    MessageBox.Show("The decimal character on your machine is not set to dot. This is required for XtoMDL to run, please change it in your Windows Regional settings in the Control Panel.", Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    raiseLogEvent("The decimal character on your machine is not set to dot. This is required for XtoMDL to run, please change it in your Windows Regional settings in the Control Panel.", EventLogLevel.Error);
                }
                return false;
            }

            ObjectWriterSettings settings = new ObjectWriterSettings();

            // See if we can find XtoMDL
            if (!File.Exists(settings.XtoMDLPath) || Path.GetExtension(settings.XtoMDLPath.ToLower()) != ".exe")
            {
                if (visualFeedback)
                {
                    MessageBox.Show("Failed to locate XtoMDL, please update the path in the options", Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    raiseLogEvent("Failed to locate XtoMDL, please update the path in the options", EventLogLevel.Error);
                }
                // The tool path must exist and have the extension ".exe" in any letter case.
                return false;
            }

            FSSetting fsSettings = new FSSetting();
            // ModelDef.xml is required even for models without animation, although Write passes it
            // to the tool only for animated models.
            if (!File.Exists(fsSettings.ModelDefPath))
            {
                if (visualFeedback)
                {
                    MessageBox.Show("Failed to locate ModelDef.xml, please update the path in the options", Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    raiseLogEvent("Failed to locate ModelDef.xml, please update the path in the options", EventLogLevel.Error);
                }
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
            FileInfo fileInfo = new FileInfo(fileName);
            // The lock check runs first, so a locked target returns before the settings are
            // checked.
            if (EvviRex.Utils.FileLocked.IsFileLocked(fileInfo))
            {
                raiseLogEvent(@"The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
                return;
            }

            ObjectWriterSettings settings = new ObjectWriterSettings();

            // Some Variable Declarations
            string xName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".x");
            // For "C:\m\plane.mdl", xName is "C:\m\plane.x" and mdlName is "C:\m\plane.mdl";
            // mdlName is only used for the GUID lookup and the working folder.
            string mdlName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".mdl");
            string mdlPath = Path.GetDirectoryName(mdlName);

            if (!CheckSettingsCorrectForUsage(false))
            {
                return;
            }

            // Write a X File to Disk
            raiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(0);
            // These two messages are informational and do not change the flow.
            if (objectModel.HasAnimation())
            {
                raiseLogEvent("Object contains animations", EventLogLevel.Information);
            }
            if (objectModel.AttachedObjectList.Count > 0)
            {
                raiseLogEvent("Object contains attachpoints", EventLogLevel.Information);
            }

            // Update the GUID
            if (settings.PreserveGUIDOnExport && File.Exists(mdlName))
            {
                FileInfo mdlinfo = new FileInfo(mdlName);
                // An empty existing file is skipped; otherwise the GUID of its first model is
                // copied onto the caller's model, so exporting over an existing file keeps that
                // file's GUID.
                if (mdlinfo.Length > 0)
                {
                    // Any exception while reading the old file is swallowed, and the model keeps
                    // its own GUID.
                    try
                    {
                        MDLXReader reader = new MDLXReader();
                        List<ObjectModel> models = reader.Read(mdlName);
                        if ((models.Count > 0))
                        {
                            objectModel.GUID = models[0].GUID;
                        }
                    }
                    catch { }
                }
            }
            ObjectModel myOM = objectModel.Clone();
            // Only the third of the three limits is bounded, at 65535; the split runs on the
            // clone.
            myOM.SplitBigParts(Int32.MaxValue, Int32.MaxValue, 65535, true);
            xWriter.Write(xName, myOM);
            // If the clone's GUID changed during splitting or writing, the caller's model takes
            // the new value, so both end up with the same GUID.
            if (myOM.GUID != objectModel.GUID)
            {
                objectModel.GUID = myOM.GUID;
            }

            // Execute XtoMDL
            Process XtoMDLProcess = new Process();
            // The tool runs in the target folder.
            XtoMDLProcess.StartInfo.WorkingDirectory = mdlPath;
            // UseShellExecute must be false for RedirectStandardOutput to be allowed.
            XtoMDLProcess.StartInfo.UseShellExecute = false;
            XtoMDLProcess.StartInfo.RedirectStandardOutput = true;
            XtoMDLProcess.StartInfo.FileName = settings.XtoMDLPath;
            // /xanim is added when the clone is animated, when it has more than one LOD and
            // DrawcallBatching is off, or when its largest part has more than 21845 * 6 - 1 =
            // 131069 triangles; for example, 131070 triangles triggers it and 131069 does not.
            if ((myOM.HasAnimation()) 
                || (myOM.GetNumberOfLODs() > 1 && ! settings.DrawcallBatching) 
                || (myOM.HighestTriangleCountPart() > 21845 * 6 - 1))
            {
                XtoMDLProcess.StartInfo.Arguments += "/xanim ";
            }
            if (settings.NoCrash)
            {
                XtoMDLProcess.StartInfo.Arguments += "/nocrash ";
            }
            if (settings.SampleXML)
            {
                XtoMDLProcess.StartInfo.Arguments += "/xmlsample ";
            }
            if (settings.Keep)
            {
                XtoMDLProcess.StartInfo.Arguments += "/keep ";
            }
            if (settings.SetCrashboxGranularity)
            {
                // The value is formatted with the current culture, which
                // CheckSettingsCorrectForUsage has already required to use "." as the decimal
                // separator, so 0.5 is written as "/crashgranularity:0.5 ".
                XtoMDLProcess.StartInfo.Arguments += string.Format("/crashgranularity:{0} ", settings.CrashboxGranularity);
            }
            // The decision to add /dict is based on the caller's model, not the clone, and the
            // ModelDef path is quoted.
            if (objectModel.HasAnimation())
            {
                FSSetting fsSettings = new FSSetting();
                XtoMDLProcess.StartInfo.Arguments += string.Format("/dict:\"{0}\" ", fsSettings.ModelDefPath);
            }

            // The quoted .x path is always the last argument, after every optional switch and its
            // trailing space.
            XtoMDLProcess.StartInfo.Arguments += string.Format("\"{0}\"", xName);
            XtoMDLProcess.StartInfo.CreateNoWindow = true;
            // The handler must be attached before BeginOutputReadLine starts delivering lines.
            XtoMDLProcess.OutputDataReceived += new DataReceivedEventHandler(processOutputHandler);

            XtoMDLProcess.Start();
            // Asynchronous reading is only valid after Start, and it keeps the output pipe drained
            // while WaitForExit blocks this thread.
            XtoMDLProcess.BeginOutputReadLine();
            // Wait till the process has exited
            XtoMDLProcess.WaitForExit();

            if (! settings.KeepXFile)
            {
                // XtoMDL always keeps the X file so we need to cleanup
                File.Delete(xName);
                // File.Delete does not throw when the file is missing, so this line is harmless
                // when no .xanim was produced.
                File.Delete(Path.ChangeExtension(xName, ".xanim"));
            }
            // Reached only when no earlier check returned, so progress 1 closes the 0 that was
            // reported above.
            raiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(1);
        }
        #endregion
    }
}
