/*
 * Produces an .mdl model in two stages: an inner XWriter writes the model to a temporary .x file
 * beside the target, then an external compiler whose path comes from ObjectWriterSettings turns
 * that file into the .mdl. Progress from the inner writer is scaled into 0–0.9 and the run ends at
 * 1.0. The compiler's standard output and its .log file are forwarded as log events. Write needs a
 * dot decimal separator and an existing compiler path before it touches any file, and afterwards
 * keeps or deletes the intermediate .x and .asm files according to the settings.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace EvviRex
{
    public class MDL9Writer : IObjectWriter
    {
        private XWriter xWriter;

        public delegate void EventLogMessageHandler(EventLogArgs logMessage);

        public event EventLogMessageHandler OnLogMessage;

        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);

        public event ProgressMessageHandler OnProgressMessage;

        public MDL9Writer()
        {
            //Setup an XWriter in order to produce an appropriate .X file
            xWriter = new XWriter(false);
            // These bind to the overloads taking EventLogArgs and ProgressArgs, so the inner
            // writer's messages keep their own source label and its progress is rescaled before
            // callers see it.
            xWriter.OnLogMessage += new XWriter.EventLogMessageHandler(raiseLogEvent);
            xWriter.OnProgressMessage += new XWriter.ProgressMessageHandler(raiseProgressEvent);
        }

        /// <summary>
        /// Process raises this for each output line on a background thread; Data is null once the
        /// stream closes, and the emptiness check filters that out along with blank lines.
        /// </summary>
        private void processOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // Forward the MakeMDL output to the log
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                EventLogArgs lArgs = new EventLogArgs(outLine.Data, "MakeMDL", DateTime.Now, EventLogArgs.EventLogLevel.Information);
                if (OnLogMessage != null) OnLogMessage(lArgs);
            }
        }

        private void raiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs args = new EventLogArgs(message, "MDL9Writer", DateTime.Now, level);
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

        /// <summary>
        /// Multiplying by 0.9 makes the inner stage fill only the first 90 percent, so 0.5 becomes
        /// 0.45; Write reports 1.0 itself once compiling and cleanup are done.
        /// </summary>
        private void raiseProgressEvent(ProgressArgs args)
        {
            //Scale the progress of the inner XWriter
            ProgressArgs xArgs = new ProgressArgs(args.percentage * 0.9);
            if (OnProgressMessage != null)
            {
                OnProgressMessage(xArgs);
            }
        }

        private void raiseLogEvent(EventLogArgs args)
        {
            if (OnLogMessage != null)
            {
                OnLogMessage(args);
            }
        }

        public void Write(String fileName, ObjectModel objectModel)
        {   
            //Define target names for input and output files to MakeMDL
            //- "fileName.x"		.X output file from XWriter
            //- "fileName.mdl"		.MDL final target file 

            ObjectWriterSettings settings = new ObjectWriterSettings();

            // For fileName out\tower.mdl these give out\tower.x, out\tower.mdl and the fixed
            // out\_MCX_temp.x; only the folder and base name of fileName are used, so its own
            // extension does not matter.
            string xKeepFileName = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".x";
            string mdlTargetFileName = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".mdl";
            string mdlTargetFolder = Path.GetDirectoryName(mdlTargetFileName);
            string makeMDLInputFileName = Path.GetDirectoryName(fileName) + "\\" + "_MCX_temp.x";

            
            //MakeMDL only works when the decimal separator is set to dot
            if (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
            {
                this.raiseLogEvent("The decimal character on your machine is not set to dot. This is required for MakeMDL to run, please change it in your Windows Regional settings in the Control Panel.", EventLogArgs.EventLogLevel.Error);
                return;
            }

            if (!File.Exists(settings.MakeMDLPath))
            {
                raiseLogEvent("Failed to locate MakeMDL, please update the path in the options", EventLogArgs.EventLogLevel.Error);
                return;
            }

            raiseLogEvent("Starting writing of file " + fileName, EventLogArgs.EventLogLevel.Information);
            raiseProgressEvent(0.0);
            
            //First Stage:(Use the XWriter in order to create a .x text file)
            xWriter.Write(makeMDLInputFileName, objectModel);

            // The compiler runs in the target folder with its output redirected. Redirection
            // requires UseShellExecute to be off, and BeginOutputReadLine must follow Start for
            // processOutputHandler to receive lines.
            Process p = new Process();

            p.StartInfo.WorkingDirectory = mdlTargetFolder;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;

            p.StartInfo.FileName = settings.MakeMDLPath;
            if (settings.NoCrash)
            {
                // The two argument strings differ only by the extra /crash- switch; both quote the
                // output and input paths, so folders containing spaces still work.
                p.StartInfo.Arguments = "/ts /optimize /crash- /batch /out:\"" + mdlTargetFileName + "\" \"" + makeMDLInputFileName + "\"";

            }
            else
            {
                p.StartInfo.Arguments = "/ts /optimize /batch /out:\"" + mdlTargetFileName + "\" \"" + makeMDLInputFileName + "\"";

            }
            p.StartInfo.CreateNoWindow = true;
            p.OutputDataReceived += new DataReceivedEventHandler(processOutputHandler);

            p.Start();
            p.BeginOutputReadLine();

            // WaitForExit blocks until the compiler exits and its redirected output has been
            // drained, so the cleanup below runs only after the process has finished.
            p.WaitForExit();


            // The temporary .x is always deleted; with KeepXFile it is first copied to the name
            // beside the target, overwriting any existing file there.
            if (settings.KeepXFile)
            {
                File.Copy(makeMDLInputFileName, xKeepFileName, true);
            }
            File.Delete(makeMDLInputFileName);


            // For target tower.mdl the two .asm names are tower.asm and _MCX_temp_0.asm. Without
            // KeepASMFile both are deleted; otherwise the second is copied to tower_0.asm and the
            // include line in tower.asm is rewritten to point at it.
            if (!settings.KeepASMFile)
            {
				string mdlAsmName = Path.ChangeExtension(mdlTargetFileName, ".asm");
				string xAsmName = Path.ChangeExtension(makeMDLInputFileName, null) + "_0.asm";
				File.Delete(mdlAsmName);
				File.Delete(xAsmName);
            }
			else
			{
				string mdlAsmName = Path.ChangeExtension(mdlTargetFileName, ".asm");
				string xAsmName = Path.ChangeExtension(makeMDLInputFileName, null) + "_0.asm";
				string newAsmName = Path.ChangeExtension(mdlTargetFileName, null) + "_0.asm";
				File.Copy(xAsmName, newAsmName, true);
				File.Delete(xAsmName);
				ChangeASMInclude(mdlAsmName, newAsmName);
			}
            //Check Log file and output the contents
            string logName = Path.ChangeExtension(mdlTargetFileName, "log");

            if (File.Exists(logName))
            {
                StreamReader reader = new StreamReader(logName);

                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    raiseLogEvent(line, EventLogArgs.EventLogLevel.Debug);                   
                }
                reader.Close();
                File.Delete(logName);

            }
            
            raiseLogEvent("Finished writing of file " + fileName, EventLogArgs.EventLogLevel.Information);
            raiseProgressEvent(1.0);

        }


        public String[] GetExtension()
        {
            String[] ext = new String[1];
            ext[0] = "MDL";

            return ext;
        }

        public String[] GetDescription()
        {
            String[] desc = new String[1];
            desc[0] = "FS9 MDL object";

            return desc;
        }

        public bool Validate(ObjectModel objectModel)
        {
            return xWriter.Validate(objectModel);
        }

        /// <summary>
        /// Rewrites filename through a temporary _MCX_temp.asm in the same folder. Every line
        /// containing both "include" and "_MCX_temp" is replaced with an include of the new file's
        /// bare name, for example tower_0.asm, and the copy back overwrites the original.
        /// </summary>
        private void ChangeASMInclude(string filename, string newincludename)
        {
            string outname = Path.GetDirectoryName(filename) + "\\" + "_MCX_temp.asm";
            StreamReader reader = new StreamReader(filename);
            StreamWriter writer = new StreamWriter(outname);

            while (!reader.EndOfStream)
            {
                string currLine = reader.ReadLine();
                if (currLine.Contains("include") && currLine.Contains("_MCX_temp"))
                {
                    currLine = "   include " + Path.GetFileName(newincludename);
                }
                writer.WriteLine(currLine);
            }

            reader.Close();
            writer.Close();

            File.Copy(outname, filename, true);
            File.Delete(outname);
        }

    }
}
