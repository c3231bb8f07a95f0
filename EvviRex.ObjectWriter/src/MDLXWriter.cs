/*
 * Produces an MDL model in two stages: XWriter writes a DirectX .x file next to the target, then
 * the external XtoMDL tool, located through ObjectWriterSettings, compiles it into the .mdl.
 * XWriter's log events are passed on unchanged and its progress is scaled into the first 90
 * percent, while each line the tool prints becomes an Info log event. Before writing, the GUID of
 * any existing non-empty MDL at the target is copied into the model, and the intermediate files
 * are removed afterwards unless the settings keep them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace EvviRex
{
    public class MDLXWriter : IObjectWriter
    {
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        public event EventLogMessageHandler OnLogMessage;
        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
        public event ProgressMessageHandler OnProgressMessage;

        /// <summary>
        /// Created once per instance and shared by Validate and Write, so validation and the .x
        /// output follow the same rules.
        /// </summary>
        private XWriter xWriter;

        public MDLXWriter()
		{
            xWriter = new XWriter();
            // These bind to the overloads taking event args, so XWriter's messages keep their own
            // source and its progress gets rescaled.
            xWriter.OnLogMessage += new XWriter.EventLogMessageHandler(raiseLogEvent);
            xWriter.OnProgressMessage += new XWriter.ProgressMessageHandler(raiseProgressEvent);
        }

		public string[] GetDescription()
		{
			string[] d = new string[1];
			d[0] = "FSX MDL object";
			return d;
		}

		public string[] GetExtension()
		{
			string[] e = new string[1];
			e[0] = "MDL";
			return e;
		}

		public bool Validate(ObjectModel objectModel)
		{
            // Validity is decided entirely by the .x writer, since XtoMDL only consumes its
            // output.
            return xWriter.Validate(objectModel);
		}		

		#region Writing

        /// <summary>
        /// This event is raised when the XtoMDL process has written text.  The output is taken and parsed for logging messages. 
        /// </summary>
        private void processOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // Blank lines and the null sent when the output stream ends are skipped.
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                EventLogArgs args = new EventLogArgs(outLine.Data, "XtoMDL", DateTime.Now, EventLogArgs.EventLogLevel.Info);
                if (OnLogMessage != null)
                {
                    OnLogMessage(args);
                }
            }
        }

        private void raiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs args = new EventLogArgs(message, "MDLXWriter", DateTime.Now, level);
            if (OnLogMessage != null)
            {
                OnLogMessage(args);
            }
        }

        private void raiseLogEvent(EventLogArgs args)
        {
            if (OnLogMessage != null)
            {
                OnLogMessage(args);
            }
        }

        private void raiseProgressEvent(double p)
        {
            ProgressArgs args = new ProgressArgs(p);
            if (OnProgressMessage != null)
            {
                OnProgressMessage(args);
            }
        }

        private void raiseProgressEvent(ProgressArgs args)
        {
            // XWriter's 1.0 becomes 0.9, leaving the last step for Write's own 1.0 after XtoMDL
            // finishes.
            ProgressArgs newArgs = new ProgressArgs(args.percentage*0.9);
            if (OnProgressMessage != null)
            {
                OnProgressMessage(newArgs);
            }
        }
		
		// Write the object
		public void Write(string fileName, ObjectModel objectModel)
        {
            // Settings are read fresh on each call, so option changes apply to the next write.
            ObjectWriterSettings o = new ObjectWriterSettings();
            
            // Both files sit in the target folder with the target's base name, e.g. "plane.x" and
            // "plane.mdl".
            string filenameX = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".x";
            string filenameMDL = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".mdl"; 
            
            string xtoMDLPath = Path.GetDirectoryName(o.XtoMDLPath);
            string mdlPath = Path.GetDirectoryName(filenameMDL);

            System.Globalization.CultureInfo myCustomCulture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            myCustomCulture.NumberFormat.NumberDecimalSeparator = ".";
            myCustomCulture.NumberFormat.NumberGroupSeparator = ",";

            // Checks the current thread's culture and stops before any file is written if the
            // decimal separator is not a dot.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
            {
                this.raiseLogEvent("The decimal character on your machine is not set to dot. This is required for XtoMDL to run, please change it in your Windows Regional settings in the Control Panel.", EventLogArgs.EventLogLevel.Error);
                return;
            }

            // A missing tool also ends the call early with an error log and no output.
            if (! File.Exists(o.XtoMDLPath))
            {
                this.raiseLogEvent("Failed to locate XtoMDL, please update the path in the options", EventLogArgs.EventLogLevel.Error);
                return;
            }

            this.raiseLogEvent("Starting writing of file " + fileName, EventLogArgs.EventLogLevel.Info);
            this.raiseProgressEvent(0.0);

            if (objectModel.HasAnimation())
            {
                this.raiseLogEvent("Object contains animations", EventLogArgs.EventLogLevel.Info);
            }

            if (objectModel.AttachedObjectList.Count > 0)
            {
                this.raiseLogEvent("Object contains attachpoints", EventLogArgs.EventLogLevel.Info);
            }

            // Reusing the GUID of a previously written MDL keeps the regenerated file's identity;
            // the model object is changed in place.
            if (File.Exists(filenameMDL))
            {
                FileInfo f = new FileInfo(filenameMDL);
                if (f.Length > 0)
                {
                    MDLXReader reader = new MDLXReader();
                    List<ObjectModel> models = reader.Read(filenameMDL);
                    if (models.Count > 0)
                    {
                        objectModel.GUID = models[0].GUID;
                    }
                }
            }

            // The .x file must be complete before XtoMDL starts, since the tool reads it from
            // disk.
            xWriter.Write(filenameX, objectModel);

            Process p = new Process();
            p.StartInfo.WorkingDirectory = mdlPath;
            // Shell execution must be off for standard output to be redirected.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.FileName = o.XtoMDLPath;

            // For example a model with 3 LODs and drawcall batching turned off gets "/xanim" even
            // without animation.
            if (objectModel.HasAnimation() || (objectModel.GetNumberOfLODs() > 1 && o.DrawcallBatching == false))
            {
                p.StartInfo.Arguments += "/xanim ";
            }

            if (o.NoCrash)
            {
                p.StartInfo.Arguments += "/nocrash ";
            }
            if (o.SampleXML)
            {
                p.StartInfo.Arguments += "/xmlsample ";
            }

            if (o.Keep)
            {
                p.StartInfo.Arguments += "/keep ";
            }

            // The .x path goes last and in quotes so folders with spaces survive as one argument.
            p.StartInfo.Arguments += '"' + filenameX + '"';
            p.StartInfo.CreateNoWindow = true;
            p.OutputDataReceived += new DataReceivedEventHandler(processOutputHandler);
            p.Start();

            // Start the asynchronous read of the output stream.
            p.BeginOutputReadLine();
            // Blocks until XtoMDL exits; output lines may arrive through processOutputHandler on
            // another thread while this waits.
            p.WaitForExit();

            if (!o.KeepXFile)
            {
                // Deleting a file that does not exist does not throw, so the .xanim removal is
                // harmless when none was produced.
                File.Delete(filenameX);
                File.Delete( Path.ChangeExtension(filenameX, ".xanim") );
            }

            this.raiseLogEvent("Finished writing of file " + fileName, EventLogArgs.EventLogLevel.Info);
            // Reached once XtoMDL has exited; progress 1.0 completes the 0.9 range passed on from
            // XWriter.
            this.raiseProgressEvent(1.0);
        }

		#endregion

	}
}
