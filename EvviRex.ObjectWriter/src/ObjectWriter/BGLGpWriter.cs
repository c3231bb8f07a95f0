using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using EvviRex.Interfaces;
using EvviRex.MapTools;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter
{
	/**
	 * Class to write scenery object to a FS2002 (FS9) ground polygon BGL file.
	 * This class first writes the objects to a FS9 style SCA file. Next, the SCA
	 * file is compiled to a BGL file using SCASM.
	 */
	public class BGLGpWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
	{

		/// <summary>
		/// The intermediate SCA source is produced by this writer and compiled to BGL by the
		/// external SCASM compiler.
		/// </summary>
		private SCAGpWriter scaWriter = null;

		public event EventLogMessage EventLogMessage;
		public event ProgressMessage ProgressMessage;

		/**
		 * Constructor.
		 */
		public BGLGpWriter()
		{
			this.scaWriter = new SCAGpWriter();
			EventDistributor.Instance.RegisterComponent(this);
		}

		~BGLGpWriter()
		{
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		public String[] GetDescription()
		{
			String[] extensions = { "FS2002 style ground polygon BGL file" };
			return extensions;
		}

		public String[] GetExtension()
		{
			String[] extensions = { "BGL" };
			return extensions;
		}

		/**
		 * Verify that the path setting is correct.
		 */
		public bool CheckSettingsCorrectForUsage(bool visualFeedback)
		{
			ObjectWriterSettings objSet = new ObjectWriterSettings();
			// The compiler path must name an existing file ending in ".exe", checked
			// case-insensitively.
			if (!File.Exists(objSet.SCASMPath) || Path.GetExtension(objSet.SCASMPath.ToLower()) != ".exe")
			{
				if (visualFeedback)
				{
					System.Windows.Forms.MessageBox.Show("Failed to locate SCASM, please update the path in the options",
						System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else
				{
					RaiseLogEvent("Failed to locate SCASM, please update the path in the options", EventLogLevel.Error);
				}
				return false;
			}
			return true;
		}

		/**
		 * Verify that the path setting is correct.
		 */
		public bool CheckSettings()
		{
			return CheckSettingsCorrectForUsage(false);
		}

		/**
		 * Handler for a process message.
		 *
		 * @param sendingProcess the executing process
		 * @param outLine the signalled string
		 */
		void ProcessOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
		{
			// Collect the process output.
			if (!String.IsNullOrEmpty(outLine.Data) && this.EventLogMessage != null)
			{
				// push the message to the UI
				EventLogMessage(outLine.Data, "SCASM", DateTime.Now, EventLogLevel.Information);
			}
		}

		/**
		 * Sends an event to a possible event receiver indicating that a
		 * log message is available.
		 * The message is sent to all subscribers.
		 *
		 * @param message the log message
		 * @param level the degree of severity of the event
		 */
		private void RaiseLogEvent(String message, EventLogLevel level)
		{
			if (this.EventLogMessage != null)
			{
				EventLogMessage(message, "BGLGpWriter", DateTime.Now, level);
			}
		}

		/**
		 * Sends an event to a possible event receiver indicating that
		 * conversion process progress has been made.
		 *
		 * @param progress the amount that has been converted so far,
		 * between 0.0 (0%) and 1.0 (100%)
		 */
		private void RaiseProgressEvent(double progress)
		{
			if (this.ProgressMessage != null)
			{
				ProgressMessage(progress, "Writing BGL ground polygons");
			}
		}

		public void Write(string fileName, List<ObjectModel> objectModels)
		{
			ObjectWriterSettings objWriterSettings = new ObjectWriterSettings();
			// The output always gets a ".bgl" extension whatever was chosen; a kept SCA copy goes
			// beside it with the same base name.
			String xOutputPath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".bgl");
			String scaFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".sca");
			// The SCA source goes to a unique temporary file first, so nothing is left beside the
			// output unless KeepSCA is set.
			String tempScaFile = Path.GetTempFileName();
			String bglPath = Path.GetDirectoryName(fileName);

			// The settings check comes after the temporary file has been created, so an early
			// return here leaves that file behind.
			if (!this.CheckSettings())
			{
				return;
			}

			RaiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
			RaiseProgressEvent(0);

			// first create the sca file
			this.scaWriter.Write(tempScaFile, objectModels);

			// and then convert it to a BGL file using SCASM
			// setup the process to run
			System.Diagnostics.Process lProcess = new System.Diagnostics.Process();
			lProcess.StartInfo.WorkingDirectory = bglPath;
			// Redirecting output needs UseShellExecute off; each line is forwarded to the log as a
			// debug message.
			lProcess.StartInfo.UseShellExecute = false;
			lProcess.StartInfo.RedirectStandardOutput = true;
			lProcess.StartInfo.FileName = objWriterSettings.SCASMPath;
			// Both paths are quoted so that spaces in them survive as single arguments.
			lProcess.StartInfo.Arguments += "\"" + tempScaFile + "\" \"" + xOutputPath + "\"";
			lProcess.StartInfo.CreateNoWindow = true;

			// event
			lProcess.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
			lProcess.Start();

			// Start the asynchronous read of the output stream.
			lProcess.BeginOutputReadLine();

			// Wait for process to exit.
			lProcess.WaitForExit();

			if (objWriterSettings.KeepSCA)
			{
				// An existing SCA file at the destination is overwritten.
				File.Copy(tempScaFile, scaFile, true);
			}
			// remove temporary file used for SCA
			File.Delete(tempScaFile);

			RaiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
			RaiseProgressEvent(1.0);
		}

		public void Write(string fileName, ObjectModel objectModel)
		{
			// First check for proper file name
			System.IO.FileInfo lFileInfo = new System.IO.FileInfo(fileName);
			// Only the requested name is checked; the file actually written always has the ".bgl"
			// extension.
			if (EvviRex.Utils.FileLocked.IsFileLocked(lFileInfo))
			{
				RaiseLogEvent("The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
				return;
			}

			// single object write function
			List<ObjectModel> objectList = new List<ObjectModel>();
			objectList.Add(objectModel);
			Write(fileName, objectList);
		}

		public void SetLayerPriority(Dictionary<String, int> layerDict)
		{
			scaWriter.SetLayerPriority(layerDict);
		}

		public void SetVisibilityDict(Dictionary<int, int> visDict)
		{
			scaWriter.SetVisibilityDict(visDict);
		}

		public bool PreventAutogenSuppresion
		{
			set
			{
				scaWriter.PreventAutogenSuppresion = value;
			}
			get
			{
				return scaWriter.PreventAutogenSuppresion;
			}
		}

		public void SetSeasonTextureDict(Dictionary<string, bool> seasonTexDict)
		{
			scaWriter.SetSeasonTextureDict(seasonTexDict);
		}

		public void SetSeasonDates(SeasonSettings seasons)
		{
			scaWriter.SetSeasonDates(seasons);
		}
	}
}
