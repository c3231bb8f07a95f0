/*
 * Reads scenery objects from a binary BGL file and returns them as ObjectModel instances. Read
 * checks the two-word header, then walks the top-level entry list until it finds the entry with ID
 * 43. It follows that entry's sub-entries to tables of instance GUIDs with offsets and sizes. Each
 * item is handed, together with the shared binReader, to MDLReader.ReadStream, and MDLReader's log
 * messages are forwarded through this class's event. Before parsing, ReadNameDict loads an
 * optional text file next to the BGL that maps GUIDs to names; these names are given to objects
 * that MDLReader left unnamed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace EvviRex
{
    public class BGLXReader : IObjectReader
    {

	    // define log event
	    public delegate void EventLogMessageHandler(EventLogArgs logMessage);
	    public event EventLogMessageHandler OnLogMessage;

	    // define progress event
	    public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
	    public event ProgressMessageHandler OnProgressMessage;

        /// <summary>
        /// Opened at the start of Read and closed before Read returns, so it only holds a live
        /// stream during one call.
        /// </summary>
        private BinaryReader binReader;
        /// <summary>
        /// Maps instance GUIDs to display names from the companion text file. It is only assigned
        /// when FindNameTXT finds such a file.
        /// </summary>
        private Dictionary<Guid, string> nameDict;

        public string[] GetExtension()
        {
			string[] ext = new string[1];

			ext[0] = "BGL";
			return ext;
        }

        public string[] GetDescription()
        {
			string[] desc = new string[1];

			desc[0] = "BGLComp BGL file";
			return desc;
        }

        /// <summary>
        /// After lowercasing, this is true whenever ".bgl" occurs anywhere in the name, so
        /// "Scene.BGL" passes.
        /// </summary>
        public bool Validate(string filename)
        {
			string name = filename.ToLower();

			if (name.Contains(".bgl"))
			{
				return true;
			}
			else
			{
				return false;
			}
        }

        /// <summary>
        /// Nothing to release here; binReader is closed inside Read itself.
        /// </summary>
        public void CleanUp()
        {
            
        }

	    // Log event wrappers
		private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
		{
			EventLogArgs args = new EventLogArgs(message, "BGLXReader", DateTime.Now, level);
			if (OnLogMessage != null)
			{
				OnLogMessage(args);
			}
		}
		
		/// <summary>
		/// Used as the handler for MDLReader's log event, so its EventLogArgs are passed on
		/// unchanged, with their own source and level.
		/// </summary>
		private void RaiseLogEvent(EventLogArgs args)
		{
			if (OnLogMessage != null)
			{
				OnLogMessage(args);
			}
		}

        // Progress event wrapper
		private void RaiseProgressEvent(double p)
		{
			ProgressArgs args = new ProgressArgs(p);
			if (OnProgressMessage != null)
			{
				OnProgressMessage(args);
			}
		}

        /// <summary>
        /// Every line that begins with 32 hex characters becomes an entry: the text before the
        /// first space is the GUID and the rest is the name, so "&lt;32 hex&gt; Tower A" maps to
        /// "Tower A". A second line with the same GUID makes Dictionary.Add throw.
        /// </summary>
        private void ReadNameDict(string filename)
        {
            string nameTXT = FindNameTXT(filename);

            if (nameTXT!=null)
            {
                nameDict = new Dictionary<Guid, string>();
                
                StreamReader sr = new StreamReader(nameTXT); // open stream to the file 

                while (!sr.EndOfStream) // while the stream is not at the eof 
                { 
                    string line = sr.ReadLine(); // save the current line 
                    // Trimming lets indented lines still pass StartsWithGUID, which tests from the
                    // first character.
                    line = line.Trim();

                    if (StartsWithGUID(line))
                    {
                        int firstSpace = line.IndexOf(' ');
                        string guid = line.Substring(0, firstSpace);
                        string name = line.Substring(firstSpace + 1);
                        nameDict.Add(new Guid(GUIDConverter.FS2004toFSX(guid)), name);
                    }
                } 
 
                sr.Close(); // close the stream 
            }
        }

        /// <summary>
        /// ':' is the character after '9' and 'G' the one after 'F', so each of the first 32
        /// characters must be 0-9 or A-F. ToUpper lets lowercase hex pass too. Length must exceed
        /// 32, so at least one character must follow the hex digits.
        /// </summary>
        private bool StartsWithGUID(string line)
        {
            string test = line.ToUpper();
            if (test.Length > 32 && !test.StartsWith("#"))
            {
                for (int i = 0; i < 32; i++)
                {
                    if ((test[i] < '0' || test[i] >= ':') &&
                        (test[i] < 'A' || test[i] >= 'G'))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tries the BGL path with a .txt extension, then the same path with every space replaced
        /// by '+'. For example, "my scenery/obj one.bgl" tries "my scenery/obj one.txt", then
        /// "my+scenery/obj+one.txt". Returns null when neither exists.
        /// </summary>
        private string FindNameTXT(string filename)
        {
            string nameTXT = Path.ChangeExtension(filename, ".txt");
            if (File.Exists(nameTXT))
            {
                return nameTXT;
            }

            string nameTXTPlus = nameTXT.Replace(' ', '+');
            if (File.Exists(nameTXTPlus))
            {
                return nameTXTPlus;
            }

            return null;
        }

        public List<ObjectModel> Read(string filename)
        {
			RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.info);
			RaiseProgressEvent(0);

			List<ObjectModel> Objects = new List<ObjectModel>();
			MDLReader mdlReader = new MDLReader();
			mdlReader.OnLogMessage += new MDLReader.EventLogMessageHandler(RaiseLogEvent);

			ReadNameDict(filename);

            // The file is opened read-only, sharing read and write with other programs. If anything below throws, the reader is
            // never closed.
            binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.ASCII);

			// Both header words are read as little-endian 16-bit values.
			uint bglTag = binReader.ReadUInt16();

            uint headerFlags = binReader.ReadUInt16();

            // 0x0201 0x1992 BGL header
            if ((bglTag == 0x201) && (headerFlags == 0x1992))
            {
				binReader.ReadUInt32(); // fileLength
				// Together with the skips below, the first top-level entry starts at byte 56: 2 +
				// 2 + 4 + 12 + 4 + 32.
				binReader.BaseStream.Position += 12;
				uint topLevelDataEntryCount = binReader.ReadUInt32();
				binReader.BaseStream.Position += 32;
				// Each top-level entry is read as five 32-bit words, 20 bytes in all. Entries that
				// don't match are stepped over in sequence without seeking.
				for (uint i = 0; i < topLevelDataEntryCount; i++)
				{
					// read entry
					uint entryID = binReader.ReadUInt32();
					binReader.BaseStream.Position += 4;
					uint subEntryCount = binReader.ReadUInt32();
					uint nextEntryOffsetAddr = binReader.ReadUInt32();
					uint nextEntryListPos = binReader.ReadUInt32(); // This should point to the next entry on the list directly after this one.
					
					// Only the first entry with this ID is processed; the break below ignores any
					// later entries.
					if (entryID == 43)
					{
						binReader.BaseStream.Position = nextEntryOffsetAddr;
						
						// now iterate the sub-entries
						for (uint j = 0; j < subEntryCount; j++)
						{
							uint subEntryID = binReader.ReadUInt32();
							uint numSceneryEntries = binReader.ReadUInt32(); // [Num Entries]
							uint offsetToSceneryDataTable = binReader.ReadUInt32();
							uint nextSubEntryListPos = binReader.ReadUInt32();

							// Saved so that the next 16-byte sub-entry header is read after this
							// sub-entry's scenery table has been visited.
							long originalPos = binReader.BaseStream.Position;
							
							binReader.BaseStream.Position = offsetToSceneryDataTable;
							
							for (uint k = 0; k < numSceneryEntries; k++)
							{
								RaiseLogEvent("Starting reading of object " + (k + 1), EventLogArgs.EventLogLevel.info);
								// Each table record is 24 bytes: a 16-byte instance GUID, then an
								// item offset and an item size.
								Guid instanceID = new Guid(binReader.ReadBytes(16)); // [SCENERY_OBJECT_INSTANCE_ID]
								uint offsetToSceneryDataItem = binReader.ReadUInt32();
								uint sceneryDataItemSize = binReader.ReadUInt32();
								long originalPos2 = binReader.BaseStream.Position;
								
								// The item offset is relative to the table start. A table at 0x400
								// with item offset 0x20 puts the item at 0x420.
								binReader.BaseStream.Position = offsetToSceneryDataTable + offsetToSceneryDataItem;
								
								// Progress is the item's start position as a fraction of the whole
								// file length.
								RaiseProgressEvent((double)binReader.BaseStream.Position/(double)binReader.BaseStream.Length);
								ObjectModel Obj = mdlReader.ReadStream(binReader, sceneryDataItemSize);
								// Called after every item so that state in MDLReader does not
								// carry over into the next model.
								mdlReader.CleanUp();
								
								// check if reader could read the model
								if (Obj!=null)
								{
                                    // make up a name for the object and add to list
									Obj.GUID = instanceID;
									Obj.FilePath = filename;
									Objects.Add(Obj);

                                    // if it has no name
                                    if (Obj.Name == null)
                                    {

                                        // if there is a txt with a proper name, get the names, otherwise use flightsim like names
                                        if (nameDict != null && nameDict.ContainsKey(Obj.GUID))
                                        {
                                            Obj.Name = nameDict[Obj.GUID];
                                        }
                                        else
                                        {
                                           // The fallback name is the file name plus the object's
                                           // list index, padded to at least two digits: the third
                                           // object read from "hangar.bgl" gets index 2 and
                                           // becomes "hangar02".
                                           Obj.Name = Path.GetFileNameWithoutExtension(filename) + Objects.IndexOf(Obj).ToString("00");
                                        }
                                    }
								}
								

								// Restoring the position means the next table record is found no
								// matter how many bytes ReadStream consumed.
								binReader.BaseStream.Position = originalPos2;

								RaiseLogEvent("Finished reading of object " + (k + 1), EventLogArgs.EventLogLevel.info);
							}

							binReader.BaseStream.Position = originalPos;
						}

						// we're done here
						break;
					}
				}
            }
            else
            {
				RaiseLogEvent("This is not a supported BGL file", EventLogArgs.EventLogLevel.error);
            }
            binReader.Close();

			// An unsupported header also ends here with an empty list, so that case logs this
			// warning as well as the error.
			if (Objects.Count == 0)
			{
				RaiseLogEvent("No objects found in file", EventLogArgs.EventLogLevel.warning);
			}
			else
			{
				RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.info);
			}
			
			RaiseProgressEvent(1);

			return Objects;
        }
    }
}
