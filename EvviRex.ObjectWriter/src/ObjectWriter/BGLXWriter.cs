/*
 * Turns an object model or a whole scenery into a BGL file in three steps. It writes intermediate
 * MDL and XML files next to the target, runs the external BGL compiler on the XML, and then
 * deletes the intermediates unless the settings say to keep them. Each write first checks the
 * settings, and stops early if the decimal separator is not a dot or if the compiler path is not
 * an existing .exe. Log and progress events go to whoever subscribes through the event
 * distributor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter {
	public class BGLXWriter : ISceneryWriter, IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage {
		/// <summary>
		/// Both helper writers are created once in the constructor and reused by every Write call,
		/// so one instance handles both the single-model path and the scenery path.
		/// </summary>
		private MDLXWriter mdlWriter;
		private XMLWriter xmlWriter;

		#region Eventhandling
		public event EventLogMessage EventLogMessage;
		public event ProgressMessage ProgressMessage;
		#endregion

		public BGLXWriter() {
			mdlWriter = new MDLXWriter();
			xmlWriter = new XMLWriter(FSVersion.FlightSimulatorX);
			// Registration lets the distributor route this writer's log and progress events; the
			// finalizer undoes it.
			EventDistributor.Instance.RegisterComponent(this);
		}

		~BGLXWriter() {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		public string[] GetDescription() {
			return new string[] { @"FSX BGL file" };
		}

		public string[] GetExtension() {
			return new string[] { @"BGL" };
		}

		/// <summary>
		/// Called on a pool thread for each line the compiler prints to stdout; Data is null once
		/// the stream ends, so empty or null lines are not logged.
		/// </summary>
		private void ProcessOutputHandler(Object sendingProcess, DataReceivedEventArgs outLine) {
			if (!string.IsNullOrEmpty(outLine.Data) && (EventLogMessage != null)) {
				EventLogMessage(outLine.Data, @"BGLCommp", DateTime.Now, EventLogLevel.Information);
			}
		}

		private void RaiseLogEvent(string message, EventLogLevel level) {
			if (EventLogMessage != null) {
				EventLogMessage(message, @"BGLXWriter", DateTime.Now, level);
			}
		}

		private void RaiseProgressEvent(double progress) {
			if (ProgressMessage != null) {
				ProgressMessage(progress, @"Writing BGLX");
			}
		}

		/// <summary>
		/// Returns false at the first failing check; visualFeedback decides whether the reason goes
		/// to a message box or to an error log entry.
		/// </summary>
		public bool CheckSettingsCorrectForUsage(bool visualFeedback) {
			// The separator comes from the current thread's culture, so a culture using "," fails
			// here.
			if (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".") {
				if (visualFeedback) {
					MessageBox.Show(@"The decimal character on your machine is not set to dot. This is required for XtoMDL to run, please change it in your Windows Regional settings in the Control Panel.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else {
					RaiseLogEvent(@"The decimal character on your machine is not set to dot. This is required for XtoMDL to run, please change it in your Windows Regional settings in the Control Panel.", EventLogLevel.Error);
				}
				return false;
			}

			ObjectWriterSettings osettings = new ObjectWriterSettings();
			// ToLower makes the extension test case-insensitive, so "BGLComp.EXE" passes.
			if (!File.Exists(osettings.FSXBGLCompPath) || Path.GetExtension(osettings.FSXBGLCompPath.ToLower()) != ".exe") {
				if (visualFeedback) {
					MessageBox.Show(@"Failed to locate FSX BGLComp, please update the path in the options", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else {
					RaiseLogEvent(@"Failed to locate FSX BGLComp, please update the path in the options", EventLogLevel.Error);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// The working directory is set to the output folder and the XML path is quoted so paths
		/// with spaces stay one argument. Output is read asynchronously through
		/// ProcessOutputHandler, and the parameterless WaitForExit also waits for that redirected
		/// output to drain.
		/// </summary>
		private void CompileBGL(string xmlFileName, string compilePath) {
			ObjectWriterSettings osettings = new ObjectWriterSettings();
			using (Process myProcess = new Process()) {
				myProcess.StartInfo.WorkingDirectory = compilePath;
				myProcess.StartInfo.UseShellExecute = false;
				myProcess.StartInfo.RedirectStandardOutput = true;
				myProcess.StartInfo.FileName = osettings.FSXBGLCompPath; 
				myProcess.StartInfo.Arguments += string.Format("\"{0}\"", xmlFileName);
				myProcess.StartInfo.CreateNoWindow = true;
				myProcess.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
				myProcess.Start();
				myProcess.BeginOutputReadLine();
				myProcess.WaitForExit();
			}
		}

		/// <summary>
		/// Unlike the scenery overload, this one refuses a locked target before doing anything. For
		/// "C:\out\tower.bgl" it writes "C:\out\tower.mdl" and "C:\out\tower.xml". Progress is only
		/// reported as 0 and 1.
		/// </summary>
		public void Write(string fileName, EvviRex.ObjectModel3D.ObjectModel objectModel) {
			FileInfo file = new FileInfo(fileName);
			if (FileLocked.IsFileLocked(file)) {
				RaiseLogEvent(@"The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
				return;
			}

			if (!CheckSettingsCorrectForUsage(false)) {
				return;
			}

			ObjectWriterSettings osettings = new ObjectWriterSettings();
			string mdlFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".mdl");
			string xmlFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".xml");
			string filePath = Path.GetDirectoryName(fileName);

			RaiseLogEvent(@"Starting writing of file " + fileName, EventLogLevel.Information);

			RaiseProgressEvent(0);

			// Both intermediates must exist before the compiler runs, and cleanup happens only
			// after it exits.
			mdlWriter.Write(mdlFile, objectModel);
			xmlWriter.Write(xmlFile, objectModel);

			CompileBGL(xmlFile, filePath);

			if (!osettings.KeepXML) {
				File.Delete(xmlFile);
			}

			if (!osettings.KeepMDL) {
				File.Delete(mdlFile);
			}

			RaiseLogEvent(@"Finished writing of file " + fileName, EventLogLevel.Information);

			RaiseProgressEvent(1.0);
		}

		/// <summary>
		/// Each model i gets its own index-suffixed MDL file: base "C:\out\area" gives "area0.mdl",
		/// "area1.mdl" and so on. The cleanup loop rebuilds the same names, so both loops must use
		/// the same format.
		/// </summary>
		public void Write(string filename, Scenery scenery) {
			if (!CheckSettingsCorrectForUsage(false)) {
				return;
			}

			ObjectWriterSettings osettings = new ObjectWriterSettings();
			string baseName = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename));

			string filePath = Path.GetDirectoryName(filename);

			RaiseLogEvent(@"Starting writing of file " + filename, EventLogLevel.Information);
			RaiseProgressEvent(0);

			IList<EvviRex.ObjectModel3D.ObjectModel> models = scenery.ObjectModelList;
			for (int i = 0; i < models.Count; i++) {
				string mdlFile = string.Format(@"{0}{1}.mdl", baseName, i);
				mdlWriter.Write(mdlFile, models[i]);
			}

			string xmlFile = baseName + @".xml";
			xmlWriter.Write(xmlFile, scenery);

			CompileBGL(xmlFile, filePath);

			if (!osettings.KeepXML) {
				File.Delete(xmlFile);
			}

			if (!osettings.KeepMDL) {
				for (int i = 0; i < models.Count; i++) {
					string mdlFile = string.Format(@"{0}{1}.mdl", baseName, i);
					File.Delete(mdlFile);
				}
			}

			RaiseLogEvent(@"Finished writing of file " + filename, EventLogLevel.Information);

			RaiseProgressEvent(1.0);
		}
	}
}
