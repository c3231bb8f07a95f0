using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.Interfaces;

namespace EvviRex.ObjectReader
{
	/// <summary>
	/// This class is used to read objects contained in 3D FSX BGL files.
	/// The actual object data is completely contained in the BGL file.
	/// Further the library name file - if available - is taken into
    /// account to name the objects.
	/// </summary>
    public class BGLXReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// defines an event for distributing log messages.
        /// </summary>
        public event EventLogMessage EventLogMessage;

        /// <summary>
        /// defines an event for distributing progress messages.
        /// </summary>
        public event ProgressMessage ProgressMessage;

        private BinaryReader binReader;
		/// <summary>
		/// a list of object names and associated names
		/// if found the preceding TXT file
		/// the names are matched by the guid's
		/// </summary>
		private Dictionary<Guid, String> nameDict;

        /// <summary>
        /// Construktor
        /// </summary>
        public BGLXReader()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Destructor unregisters this component
        /// </summary>
        ~BGLXReader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// sends log messages to the connected event log monitor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
                EventLogMessage(message, "BGLXReader", System.DateTime.Now, level);
        }

        /// <summary>
        /// sends a progress update to the connected progress bar
        /// </summary>
        /// <param name="progress"></param>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
                ProgressMessage(progress, "Reading BGLX");
        }

        /// <summary>
        /// returns a list of file extensions supported by this reader
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            string[] sr = { "BGL" };
            return sr;
        }

        /// <summary>
        /// returns a list of file type description strings supported by this reader
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription ()
		{
			string[] sr = { "BGLComp BGL file" };
			return sr;
		}

		/// <summary>
		/// Determines if this reader can read the specified filename
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool CanRead(String filename)
		{
            // The extension test runs first so that other file types are never opened.
            if (filename.ToLower().Contains(".bgl"))
            {
                UInt16 magic1 = 0;
                UInt16 magic2 = 0;
                BinaryReader fStream = new BinaryReader(
                    File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
                // With four bytes or fewer the magic values stay 0 and the check below fails
                // instead of the read throwing.
                if (fStream.BaseStream.Length > 4)
                {
                    magic1 = fStream.ReadUInt16();
                    magic2 = fStream.ReadUInt16();
                }
                fStream.Close();

                // Both 16-bit values must match, 513 in the first word and 6546 in the second.
                if (magic1 == 513 && magic2 == 6546)
                    return true;
                else
                    return false;
            }
            else
                return false;
		}

        /// <summary>
        /// cleanup any resources used
        /// </summary>
        public void CleanUp()
        {
            if (binReader != null)
                binReader.Close();
            binReader = null;
        }

		/// <summary>
		/// Read the BGL file
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public List<ObjectModel> Read (String filename)
		{
			RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
			RaiseProgressEvent(0.00);

            List<ObjectModel> oml = new List<ObjectModel>();
			Dictionary<Guid, ObjectPlacement> opDict = new Dictionary<Guid, ObjectPlacement>();
			MDLReader mdlReader = new MDLReader();
            // first read the library file in
			ReadNameDict(filename);
            // The name dictionary is filled before the BGL is opened, so names can be looked up
            // while objects are decoded.
            binReader = new BinaryReader(
				File.Open(filename, FileMode.Open, FileAccess.Read),Encoding.ASCII);
			UInt16 magic1 = binReader.ReadUInt16(); // first should be 513
			UInt16 magic2 = binReader.ReadUInt16(); // second should be 6546
			if (magic1 == 513 && magic2 == 6546)
			{
				uint fileSize = binReader.ReadUInt32();
				// The 12 bytes after the file size are skipped unread.
				binReader.BaseStream.Position += 12; // n/a.
				uint nParts = binReader.ReadUInt32();
				// here begins the enclosed mdl support section listing
				binReader.BaseStream.Position += 32;
				// Each section header is 20 bytes: magic, a flag, count, index position, and one
				// more value.
				CheckRange(binReader.BaseStream.Position, nParts, 20);
				for(uint m=0;m<nParts;m++)
				{
					uint magicNo = binReader.ReadUInt32();
					// this seems to be a compression flag
					binReader.BaseStream.Position += 4;
					uint partCount = binReader.ReadUInt32();
					uint indxPos = binReader.ReadUInt32();
					binReader.ReadUInt32();
					// Every section branch restores this position so the outer loop reads the next
					// 20-byte header.
					long backPos = binReader.BaseStream.Position;
	
					// copy of data
					if (magicNo == 0x00000025) //equal to 37
					{
						// Each section index entry is 16 bytes and points at a sub list.
						CheckRange(indxPos, partCount, 16);
						binReader.BaseStream.Position = indxPos;
                        // iterate list with <partCount> entries
						for(uint i=0; i<partCount;i++)
						{
							uint unknown   = binReader.ReadUInt32(); // mostly 2, but sometimes 1
							uint subPCount = binReader.ReadUInt32();
							uint subIndPos = binReader.ReadUInt32();
							uint unknown2 = binReader.ReadUInt32(); // mostly 68 but sometimes 260

							long backPos2=binReader.BaseStream.Position;

							// read the sub list with <subPCount> entries
							CheckRange(subIndPos, subPCount, 4);
							binReader.BaseStream.Position = subIndPos;
                            for (uint ii = 0; ii < subPCount; ii++)
							{
								long subEntryBase = binReader.BaseStream.Position;
								int tagVal = binReader.ReadInt16();
								// dataOffset is relative to subEntryBase
								int dataOffset = binReader.ReadInt16();

								// Only tag 11 entries carry a placement; all others are skipped
								// using their own size.
								if (tagVal == 11)
								{
									// The raw value spans 360 degrees over 6 * 2^28 units from
									// -180, so 3 * 2^28 gives 0 degrees longitude.
									double long0 = ((double)(binReader.ReadInt32())) * (360.0 / ( Math.Pow(2, 28) * 6 )) - 180.0;
									// Latitude runs down from 90 over 2 * 2^28 units, so 2^28
									// gives 0 degrees.
									double lat0 = 90 - ((double)(binReader.ReadInt32())) * (180.0 / (Math.Pow(2, 28) * 2));
									ObjectPlacement p = new ObjectPlacement(lat0, long0);
									// Altitude is stored in thousandths, so 12500 becomes 12.5.
									p.Altitude = ((double)(binReader.ReadInt32()))/1000;
									p.AltIsAgl = Convert.ToBoolean(binReader.ReadInt16());
									// Angles use 65536 units per full turn, so 16384 is 90
									// degrees.
									p.Pitch = ((double)(binReader.ReadInt16())) * (360.0 / 65536);
									p.Roll = ((double)(binReader.ReadInt16())) * (360.0 / 65536);
									p.Heading = ((double)(binReader.ReadInt16())) * (360.0 / 65536);
									p.Complexity = (ImageComplexity)(binReader.ReadInt16());
									binReader.ReadBytes(18); // skip 18 bytes for now

									// for some reason the last guid is encrypted compared to
									// the guid in an external txt file
									Guid g = new Guid(binReader.ReadBytes(16));
									p.Scale = binReader.ReadSingle();
									
									// If a GUID appears twice, the first placement is kept.
									if (!opDict.ContainsKey(g))
										opDict.Add (g,p);
								}
								// jump to the next entry
								binReader.BaseStream.Position = subEntryBase + dataOffset;
							}
							binReader.BaseStream.Position = backPos2;
						}
						binReader.BaseStream.Position = backPos;
					}

					// compiled section data. Needs compilation by the game
					// to gain its final form
                    // this is our main data block
					else if (magicNo == 0x0000002B) // which is equal to 43
					{
						CheckRange(indxPos, partCount, 16);
						binReader.BaseStream.Position = indxPos;
						for(uint i=0; i<partCount; i++)
						{
							// 36 fixed to 0x0
							binReader.ReadUInt32(); 
							uint subPCount = binReader.ReadUInt32();  // fixed to 1
							uint subIndPos = binReader.ReadUInt32();
							// 40 fixed to 0x1 
							binReader.ReadUInt32();

							long backPos2=binReader.BaseStream.Position;
							// Each object entry is 24 bytes: a 16-byte GUID, then the offset and
							// the length.
							CheckRange(subIndPos, subPCount, 24);
							binReader.BaseStream.Position = subIndPos;
                            // this is always just a single entry in the list
							for(uint ii=0; ii < subPCount; ii++)
							{
								RaiseLogEvent("Starting reading of object " +  (ii + 1), EventLogLevel.Information);
								Guid objectGUID = new Guid(binReader.ReadBytes(16));

                                // read pointer to serialized object data block
								uint startOff = binReader.ReadUInt32();
								uint binLength = binReader.ReadUInt32();

								long backPos3=binReader.BaseStream.Position;
								// position to data begin
								CheckRange((long)subIndPos + startOff, binLength, 1);
								binReader.BaseStream.Position = subIndPos + startOff;
							    // Progress is the file position as a fraction of the file length,
							    // between 0 and 1.
							    RaiseProgressEvent ((double)binReader.BaseStream.Position /
									(double)binReader.BaseStream.Length);

								// copy block to mem stream
								using (BinaryReader memReader = new BinaryReader(
									new MemoryStream(binReader.ReadBytes(Convert.ToInt32(binLength)))))
								{
									// call the decoder by supplying mem stream
									ObjectModel om = null;
									om = mdlReader.ReadStream(memReader, binLength);
									// The MDL reader is reused for every object, so its state is
									// cleared after each one.
									mdlReader.CleanUp();

									// this object is complete and gets added to the stack
									if (om != null)
									{
										om.GUID = objectGUID;
										om.FilePath = filename;
										oml.Add (om);
										if (om.Name==null)
										{
											if (nameDict!=null && nameDict.ContainsKey(om.GUID))
												om.Name = nameDict[om.GUID];
											else
												om.Name = Path.GetFileNameWithoutExtension(filename) + oml.IndexOf(om).ToString("00");
										}
									}
								}

								binReader.BaseStream.Position = backPos3;
								RaiseLogEvent("Finished reading of object " + (ii + 1), EventLogLevel.Information);
							}
							binReader.BaseStream.Position = backPos2;
						}
						binReader.BaseStream.Position = backPos;
					}
				}
			}
			else 
				RaiseLogEvent ("This is not a supported BGL file", EventLogLevel.Error);

			// This closes the file even when the magic check failed, but an exception thrown
			// earlier leaves it open until CleanUp.
			binReader.Close();

			// apply placement information to objects
			foreach(ObjectModel om in oml)
			{
				if (opDict.ContainsKey(om.GUID))
						om.Placement = opDict[om.GUID];
			}

			if (oml.Count == 0)
				RaiseLogEvent ("No objects found in file",EventLogLevel.Warning);
			else
				RaiseLogEvent("Finished reading objects", EventLogLevel.Information);

			// The final progress value of 1.0 is sent even when nothing was found.
			RaiseProgressEvent (1.0);

			return oml;
		}

		/// <summary>
		/// this library contains a guid <-> name mapping
		/// this text file is located in the same directory as
		/// the actual library file (if present).
		/// </summary>
		/// <param name="filename"></param>
		private void ReadNameDict (string filename)
		{
			try
			{
				string nameFile = FindNameTXT (filename);
				if (nameFile != null)
				{
					// nameDict stays null when there is no text file, and readers test for null
					// before using it.
					nameDict = new Dictionary<Guid, string>();
					// now search for the appropriate names.
					StreamReader sr = new StreamReader (nameFile);
					while (!sr.EndOfStream)
					{
						// trim off line ends
						string line = sr.ReadLine();
						line = line.Trim();
						if (StartsWithGUID(line))
						{
							// The name is everything after the first space, with inner spaces
							// kept.
							int nameOff = line.IndexOf (' ');
							string gid = line.Substring(0, nameOff);
							string name = line.Substring (nameOff + 1);
							// GUIDs in the text file are written differently from those in the
							// BGL, so they are converted before they are used as keys.
							Guid guid = new Guid (GUIDConverter.FS2004toFSX(gid));
							if (!nameDict.ContainsKey(guid))
								nameDict.Add(guid, name);
						}
					}
					sr.Close();
				}
			}
			catch
			{
				RaiseLogEvent ("Reading of library name TXT file failed, some object names might be incorrect",EventLogLevel.Warning);
				nameDict = null;
			}
		}

		/// <summary>
		/// Ensures that <count> entries of <entrySize> bytes starting at
		/// <offset> lie within the BGL file
		/// </summary>
		private void CheckRange (long offset, long count, long entrySize)
		{
			long length = binReader.BaseStream.Length;
			// The limit is computed by dividing the remaining length, which avoids overflow from
			// multiplying count by size.
			if (offset < 0 || offset > length || count > (length - offset) / entrySize)
				throw new InvalidDataException("The BGL file contains an invalid offset or size");
		}

		/// <summary>
		/// Determines if the string begins with a valid GUID
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		private bool StartsWithGUID (string line)
		{
			string tmp = line.ToUpper();
            // a guid has 32 hex chars noted in upper case letters
			if (tmp.Length > 32 && !tmp.StartsWith ("#"))
			{
				for (int i=0;i<32;i++)
                    if (!((tmp[i] >= '0' && tmp[i] < ':') || (tmp[i] >= 'A' && tmp[i] < 'G')))
						return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Search and return the name file accompanying the bgl
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		private string FindNameTXT (string filename)
		{
			string nameName = Path.ChangeExtension (filename, ".txt");
			if (File.Exists(nameName))
				return nameName;
			else // try a few variations
			{
				// Space Converted to +
				string n2 = nameName.Replace(' ', '+');
				if (File.Exists(n2))
					return n2;
			}
			return null;
		}
    }
}
