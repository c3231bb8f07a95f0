/*
 * Loads MDL model files by handing each file to one of three format-specific readers, tried in a
 * fixed order, then adds livery names found in nearby texture folders to every loaded model. The
 * instance registers with the event distributor on construction and unregisters in its finalizer,
 * and raises a log event when no reader accepts a file.
 */
using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using System;
using System.Collections.Generic;
using System.IO;

namespace EvviRex.ObjectReader
{
	public class MDLReader : IObjectReader, Interfaces.TransmitEventLogMessage
	{
		private MDLXReader readerX;
		private MDL9Reader reader9;
		private MDL7Reader reader7;
		public MDLReader()
		{
			readerX = new MDLXReader();
			reader9 = new MDL9Reader();
			reader7 = new MDL7Reader();
			Interfaces.EventDistributor.Instance.RegisterComponent(this);
		}
		public event Interfaces.EventLogMessage EventLogMessage;
		void RaiseLogEvent(string message, Interfaces.EventLogLevel level)
		{
			if (EventLogMessage != null)
				EventLogMessage(message, "MDLReader", DateTime.Now, level);
		}
		~MDLReader()
		{
			Interfaces.EventDistributor.Instance.UnRegisterComponent(this);
		}
		public string[] GetExtension()
		{
			return new string[] { "MDL" };
		}
		public string[] GetDescription()
		{
			return new string[] { "FS MDL object" };
		}
		public bool CanRead(string filename)
		{
			string fname = filename.ToLower();
			// Substring match, so a name such as "a.mdl.bak" is accepted too.
			if (fname.Contains(".mdl"))
				return true;
			return false;
		}
		public void CleanUp()
		{
			reader7.CleanUp();
			reader9.CleanUp();
			readerX.CleanUp();
		}
		public List<ObjectModel> Read(string filename)
		{
			List<ObjectModel> objs = new List<ObjectModel>();

			// The first reader whose CanRead accepts wins; if none does, objs stays empty and the
			// livery step changes nothing.
			if (readerX.CanRead(filename))
			{
				objs = readerX.Read(filename);
			}
			else if (reader9.CanRead(filename))
			{
				objs = reader9.Read(filename);
			}
			else if (reader7.CanRead(filename))
			{
				objs = reader7.Read(filename);
			}
			else
				RaiseLogEvent(string.Format("The file {0} is of a non-supported MDL format", Path.GetFileName(filename)), Interfaces.EventLogLevel.Error);

			List<string> lives = LocateLiveries(filename);

			foreach(ObjectModel obj in objs)
			{
				// Index 1 keeps each model's existing first livery in front; a model with an empty
				// Liveries list makes InsertRange throw.
				obj.Liveries.InsertRange(1, lives);
			}

			return objs;
		}

		private List<string> LocateLiveries(string filename)
		{
			List<string> lives = new List<string>();

			string flet = Path.GetDirectoryName(filename);
			// Scans the parent of the file's folder, so for acft/model/x.mdl a folder
			// acft/texture.red yields "RED", while plain "TEXTURE" is skipped.
			string acft = Path.GetDirectoryName(flet);
			if (acft != null)
			{
				string[] locs = Directory.GetDirectories(acft, "texture.*");
				foreach (string loc in locs)
				{
					string liv = Path.GetFileName(loc).ToUpper();
					if (liv != "TEXTURE")
					{
						lives.Add(liv.Replace("TEXTURE.", "")); ;
					}
				}
			}

			return lives;
		}

		public ObjectModel ReadStream(BinaryReader read, uint len)
		{
			if (readerX.ValidateStream(read))
			{
				return readerX.ReadStream(read, len);
			}
			if (reader9.ValidateStream(read))
			{
				return reader9.ReadStream(read, len);
			}

			// Only two of the readers are tried for streams; null means neither validated it.
			return null;
		}

	}
}
