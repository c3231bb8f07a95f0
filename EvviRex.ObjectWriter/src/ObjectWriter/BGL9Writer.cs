using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter {
	/// <summary>
	/// The FS2004 twin of BGLXWriter: writes a model or scenery as FS2004 MDL files and BGLComp
	/// XML beside the target, runs the FS2004 BGL compiler on the XML and deletes the
	/// intermediates unless the settings keep them.
	/// </summary>
	public class BGL9Writer : ISceneryWriter, IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage {
		private MDL9Writer mdlWriter;
		private XMLWriter xmlWriter;

		#region Eventhandling
		public event EventLogMessage EventLogMessage;
		public event ProgressMessage ProgressMessage;
		#endregion

		public BGL9Writer() {
			mdlWriter = new MDL9Writer();
			xmlWriter = new XMLWriter(FSVersion.FS2004);
			EventDistributor.Instance.RegisterComponent(this);
		}

		~BGL9Writer() {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		public string[] GetDescription() {
			return new string[] { @"FS2004 BGL file" };
		}

		public string[] GetExtension() {
			return new string[] { @"BGL" };
		}

		private void ProcessOutputHandler(Object sendingProcess, DataReceivedEventArgs outLine) {
			if (!string.IsNullOrEmpty(outLine.Data) && (EventLogMessage != null)) {
				EventLogMessage(outLine.Data, @"BGLComp", DateTime.Now, EventLogLevel.Information);
			}
		}

		private void RaiseLogEvent(string message, EventLogLevel level) {
			if (EventLogMessage != null) {
				EventLogMessage(message, @"BGL9Writer", DateTime.Now, level);
			}
		}

		private void RaiseProgressEvent(double progress) {
			if (ProgressMessage != null) {
				ProgressMessage(progress, @"Writing BGL9");
			}
		}

		/// <summary>
		/// Needs a dot as decimal separator and the FS2004 BGLComp at its path.
		/// </summary>
		public bool CheckSettingsCorrectForUsage(bool visualFeedback) {
			string problem = null;
			ObjectWriterSettings osettings = new ObjectWriterSettings();
			if (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".") {
				problem = @"The decimal character on your machine is not set to dot. This is required for MakeMDL to run, please change it in your Windows Regional settings in the Control Panel.";
			}
			else if (!File.Exists(osettings.FS2004BGLCompPath) || Path.GetExtension(osettings.FS2004BGLCompPath.ToLower()) != ".exe") {
				problem = @"Failed to locate FS2004 BGLComp, please update the path in the options";
			}
			if (problem == null) {
				return true;
			}
			if (visualFeedback) {
				MessageBox.Show(problem, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else {
				RaiseLogEvent(problem, EventLogLevel.Error);
			}
			return false;
		}

		private void CompileBGL(string xmlFileName, string compilePath) {
			ObjectWriterSettings osettings = new ObjectWriterSettings();
			using (Process myProcess = new Process()) {
				myProcess.StartInfo.WorkingDirectory = compilePath;
				myProcess.StartInfo.UseShellExecute = false;
				myProcess.StartInfo.RedirectStandardOutput = true;
				myProcess.StartInfo.FileName = osettings.FS2004BGLCompPath;
				myProcess.StartInfo.Arguments = string.Format("\"{0}\"", xmlFileName);
				myProcess.StartInfo.CreateNoWindow = true;
				myProcess.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
				myProcess.Start();
				myProcess.BeginOutputReadLine();
				myProcess.WaitForExit();
			}
		}

		public void Write(string fileName, ObjectModel objectModel) {
			if (FileLocked.IsFileLocked(new FileInfo(fileName))) {
				RaiseLogEvent(@"The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
				return;
			}
			List<ObjectModel> models = new List<ObjectModel>();
			models.Add(objectModel);
			Write(fileName, models, null);
		}

		public void Write(string fileName, Scenery scenery) {
			Write(fileName, new List<ObjectModel>(scenery.ObjectModelList), scenery);
		}

		/// <summary>
		/// One model's MDL takes the BGL's name; the models of a scenery are numbered by list
		/// index (town0.mdl, town1.mdl for town.bgl), as XMLWriter names them.
		/// </summary>
		private void Write(string fileName, List<ObjectModel> models, Scenery scenery) {
			if (!CheckSettingsCorrectForUsage(false)) {
				return;
			}

			ObjectWriterSettings osettings = new ObjectWriterSettings();
			string filePath = Path.GetDirectoryName(fileName);
			string baseName = Path.Combine(filePath, Path.GetFileNameWithoutExtension(fileName));
			string xmlFile = baseName + @".xml";

			RaiseLogEvent(@"Starting writing of file " + fileName, EventLogLevel.Information);
			RaiseProgressEvent(0);

			List<string> mdlFiles = new List<string>();
			for (int i = 0; i < models.Count; i++) {
				// The FS2004 library name comes from the GUID, so a model gets one before both
				// the MDL and the XML are written.
				if (models[i].GUID == Guid.Empty) {
					models[i].GUID = Guid.NewGuid();
				}
				mdlFiles.Add(scenery == null ? baseName + @".mdl" : baseName + i + @".mdl");
				mdlWriter.Write(mdlFiles[i], models[i]);
			}

			if (scenery != null) {
				xmlWriter.Write(xmlFile, scenery);
			}
			else {
				xmlWriter.Write(xmlFile, models[0]);
			}

			CompileBGL(xmlFile, filePath);

			if (!osettings.KeepXML) {
				File.Delete(xmlFile);
			}
			if (!osettings.KeepMDL) {
				foreach (string mdlFile in mdlFiles) {
					File.Delete(mdlFile);
				}
			}

			RaiseLogEvent(@"Finished writing of file " + fileName, EventLogLevel.Information);
			RaiseProgressEvent(1.0);
		}
	}
}
