using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Ionic.Zip;
using ModelConverterX;

namespace EvviRex
{
	internal class KMZReader : IObjectReader
	{
		#region Event handling implementation

		// This implements the logging event generation which follows the Publish/Subscriber model
		// The Subscriber methods use the BaseFileReader.EventLogArgs to retrieve a log structure 
		/// <summary>
		/// This is the event handler method used by subscribers for receiving log messages
		/// </summary>
		/// <param name="logMessage">The log event triggering that subscribers are notified and called</param>
		public delegate void EventLogMessageHandler(EventLogArgs logMessage);
		/// <summary>
		/// This is the event handler implementation, it's defined when subscribers subscribe to this event
		/// </summary>
		private event EventLogMessageHandler onLogMessage;
		/// <summary>
		/// This is the accessor for subscription to log events
		/// </summary>
		public event EventLogMessageHandler OnLogMessage
		{
			// Synchronized locks on the instance, so concurrent subscribes and unsubscribes don't
			// lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onLogMessage += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onLogMessage -= value; }
		}
		/// <summary>
		/// This method is used internally to generate log message on an internal occurance
		/// </summary>
		/// <param name="message">The message string</param>
		/// <param name="level">The severity level of the log message, check BaseFileReader.EventLogArgs for predefined types</param>
		private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
		{
			EventLogArgs args = new EventLogArgs(message, "KMZReader", DateTime.Now, level);
			// The delegate is null while nobody is subscribed.
			if (onLogMessage != null) { onLogMessage(args); };
		}
		/// <summary>
		/// This method raises a log event from a EventLogArgs instance, used for reraising log messages from subclasses
		/// </summary>
		/// <param name="args">The log event arguments issued from the subclass</param>
		private void RaiseLogEvent(EventLogArgs args)
		{
			if (onLogMessage != null) { onLogMessage(args); };
		}
		/// <summary>
		/// This is the event handler method used by subscribers for receiving progress messages
		/// </summary>
		/// <param name="progressMessage">The progress event triggering that subscribers are notified and called</param>
		public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
		/// <summary>
		/// This is the event handler implmentation for the progress mechanism
		/// </summary>
		private event ProgressMessageHandler onProgressMessage;
		/// <summary>
		/// This is the accessor method for programs subscribing to progress events. It can provide progress, logging, messages etc.
		/// </summary>
		public event ProgressMessageHandler OnProgressMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onProgressMessage += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onProgressMessage -= value; }
		}
		/// <summary>
		/// This method is used to raise the event within the class, uses the BaseFileReader.ProgressArgs as the bearer of information
		/// </summary>
		/// <param name="p">Percentage done between 0->1</param>
		private void RaiseProgressEvent(double p)
		{
			// p runs from 0 at the start to 1 when finished.
			ProgressArgs args = new ProgressArgs(p);
			if (onProgressMessage != null) { onProgressMessage(args); };
		}
		/// <summary>
		/// This method raises a progress event from a ProgressArgs instance, used for reraising progress messages from subclasses
		/// </summary>
		/// <param name="args">The progress event arguments issued from the subclass</param>
		private void RaiseProgressEvent(ProgressArgs args)
		{
			if (onProgressMessage != null) { onProgressMessage(args); };
		}
		#endregion
		/// <summary>
		/// This method returns the file extension supported by this model reader module
		/// </summary>
		/// <returns>Array of extensions supported</returns>
		public string[] GetExtension()
		{
			// A single extension, given without the dot.
			string[] ext = new string[1];
			ext[0] = "KMZ";
			return ext;
		}
		/// <summary>
		/// This method returns the file description of the extension supported by this module
		/// </summary>
		/// <returns>Array of extension descriptions</returns>
		public string[] GetDescription()
		{
			string[] desc = new string[1];
			desc[0] = "Google Earth KMZ object";
			return desc;
		}
		/// <summary>
		/// This method validates a file to make sure it is of the supported type
		/// </summary>
		/// <param name="filename">The full path to the file</param>
		/// <returns>true if valid otherwise false</returns>
		public bool Validate(string filename)
		{
			// Check that it is a KMZ file by extension .kmz
			string filenameCopy = filename.ToLower();
			// This tests for ".kmz" anywhere in the path, not only at the end, so "model.kmz.bak"
			// also passes.
			if (filenameCopy.Contains(".kmz"))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// This method is used by the dataset to call cleanup methods to release resources
		/// </summary>
		public void CleanUp()
		{
		}

		/// <summary>
		/// Every call deletes and recreates the same temp folder, so files left by an earlier read
		/// never end up in this result. The folder is shared by all calls.
		/// </summary>
		public List<ObjectModel> Read(string filename)
		{
			// Send log event
			RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.Debug);
			// Start progress event
			RaiseProgressEvent(0);
			// The final result holder
			List<ObjectModel> lstRes = new List<ObjectModel>();
			// Extract the files to the temp folder
			string tempPath = Path.GetTempPath() + "\\ModelConverterX";
			// Delete existing directory
			if (Directory.Exists(tempPath))
			{ Directory.Delete(tempPath, true); }
			// Create a directoryfor it
			Directory.CreateDirectory(tempPath);
			// Expand the files to this directory
			ZipFile zip = ZipFile.Read(filename);
			// Entries are extracted without their folders, so the top-level GetFiles below also
			// finds .dae files stored in subfolders of the archive. Entries with the same name in
			// different folders map to the same path.
			zip.FlattenFoldersOnExtract = true;
			zip.ExtractAll(tempPath);
			// The archive is released once extracted, because everything after this reads from the
			// extracted copies.
			zip.Dispose();
			DAEReader daeRead = new DAEReader();
			// DAE reader log messages are passed on to this reader's subscribers. Its progress
			// events are not forwarded.
			daeRead.OnLogMessage += new DAEReader.EventLogMessageHandler(RaiseLogEvent);
			// Read the DAE files and add their objects to the result
			foreach (string file in Directory.GetFiles(tempPath))
			{
				// The extension match ignores case. Other extracted files, such as textures, stay
				// in the temp folder.
				if (Path.GetExtension(file).ToLower() == ".dae")
				{
					// Objects are appended in the order Directory.GetFiles returns the files, and
					// that order is not guaranteed.
					List<ObjectModel> tempLst = daeRead.Read(file);
					foreach (ObjectModel item in tempLst)
					{
						lstRes.Add(item);
					}
				}
			}
			// Send finish event
			RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.Debug);
			// Make sure to produce finished event even if there is an error
			RaiseProgressEvent(1.0f);
			// Return the read objectmodels
			return lstRes;
		}
	}
}
