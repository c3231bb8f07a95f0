using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using ModelConverterX;

// target namespace for this class
namespace EvviRex
{
	/// <summary>
	/// This reader converts FS2004 MDL9 model files into object models
	/// </summary>
	public class MDL9Reader : IObjectReader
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
		void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
		{
			EventLogArgs args = new EventLogArgs(message, "MDL9Reader", DateTime.Now, level);
			if (onLogMessage != null) { onLogMessage(args); };
		}
		/// <summary>
		/// This method raises a log event from a EventLogArgs instance, used for reraising log messages from subclasses
		/// </summary>
		/// <param name="args">The log event arguments issued from the subclass</param>
		void RaiseLogEvent(EventLogArgs args)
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
		void RaiseProgressEvent(double p)
		{
			ProgressArgs args = new ProgressArgs(p);
			if (onProgressMessage != null) { onProgressMessage(args); };
		}
		#endregion
	
		// This holds the BinaryReader used by the work methods
		BinaryReader binReader;

		Dictionary<string, RIFFSectionInfo> sectionInfoDict;

		///<summary>This is the list of tranformation objects that is used when an indirect translation call is made</summary>
		List<Transformation> transformationList;
		///<summary>This is the dictionary of transformation objects that is used when an indirect translation call is made</summary>
		Dictionary<int, Transformation> translationDict;
		///<summary>This is the dictionary of the animation objects that is used when an indirect call of animation is made</summary>
		Dictionary<int, Animation> animationDict;
		///<summary>This list holds the parent nodes of each node</summary>
		Dictionary<int, int> parentList;
		///<summary>This is the dictionary stored attacpoint numbers</summary>
		Dictionary<int, string> attaDict;
		///<summary>This is a dictionary of AttachedObject objects used by the specific attachpoints</summary>
		Dictionary<string, AttachedObject> attoDict;

		long anipStart;
		long anicStart;
		MemoryStream anipData;

		/// <summary>
		/// The default class constructor
		/// </summary>
		public MDL9Reader()
		{			
			sectionInfoDict = new Dictionary<string, RIFFSectionInfo>();
			// Top level FS2004 MDL Section
			sectionInfoDict.Add("RIFF", new RIFFSectionInfo("", true, 0));
			sectionInfoDict.Add("MDLH", new RIFFSectionInfo("RIFF", false, 0));
			sectionInfoDict.Add("ISFT", new RIFFSectionInfo("RIFF", false, 0));
			sectionInfoDict.Add("CRAS", new RIFFSectionInfo("RIFF", false, 0));
			sectionInfoDict.Add("BBOX", new RIFFSectionInfo("RIFF", false, 0));
			sectionInfoDict.Add("DICT", new RIFFSectionInfo("RIFF", false, 0));
			sectionInfoDict.Add("SHAD", new RIFFSectionInfo("RIFF", false, 0));
			sectionInfoDict.Add("EXTE", new RIFFSectionInfo("RIFF", true, 0));

			// EXTE level sections
			sectionInfoDict.Add("TEXT", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("MATE", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("VERT", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("BGL ", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("TRAN", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("ANIP", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("ANIC", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("SCEN", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("ATTA", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("ATTO", new RIFFSectionInfo("EXTE", false, 0));
			sectionInfoDict.Add("PLAT", new RIFFSectionInfo("EXTE", false, 0));
		}
		/// <summary>
		/// This method returns the file extension supported by this model reader module
		/// </summary>
		/// <returns>Array of extensions supported</returns>
		public string[] GetExtension()
		{
			string[] ext = new string[1];
			ext[0] = "MDL";
			return ext;
		}
		/// <summary>
		/// This method returns the file description of the extension or extensions supported by this module
		/// </summary>
		/// <returns>Array of extension descriptions</returns>
		public string[] GetDescription()
		{
			string[] desc = new string[1];
			desc[0] = "FS2004 MDL object";
			return desc;
		}
		/// <summary>
		/// This method validates a file to make sure it is of the supported type
		/// </summary>
		/// <param name="filename">The full path to the file</param>
		/// <returns>true if valid otherwise false</returns>
		public bool Validate(string filename)
		{
			// Check that it is an MDL9 file
			// First by extension .mdl
			// Next by the "MDL9" tag in the RIFF header
			string filenameCopy = filename.ToLower();
			if (filenameCopy.Contains(".mdl"))
			{
				binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), new ASCIIEncoding());
				binReader.BaseStream.Position = 0x08;
				string temp = new string(binReader.ReadChars(4));
				binReader.Close();
				// This is MDL9 data
				if (temp == "MDL9") { return true; }
				else { return false; }
			}
			return false;
		}

		public bool ValidateStream(BinaryReader read)
		{
			binReader = read;
			long pos = binReader.BaseStream.Position;
			binReader.BaseStream.Position += 8;
			string temp = new string(binReader.ReadChars(4));
			binReader.BaseStream.Position = pos;
			// This is MDL9 data
			if (temp == "MDL9") { return true; }
			else { return false; }
		}
		/// <summary>
		/// This method is used by the dataset to call cleanup methods to release resources
		/// </summary>
		public void CleanUp()
		{
			transformationList = null;
			translationDict = null;
			animationDict = null;
			parentList = null;
			anipStart = 0;
			anicStart = 0;
			anipData = null;
			attaDict = null;
			attoDict = null;
		}

		public ObjectModel ReadStream(BinaryReader read, uint len)
		{
			binReader = read;
			return ReadMDL((long)len);
		}

		private ObjectModel ReadMDL(long len)
		{
			string sectionName, dataType;
			int length;
			RIFFSectionInfo sectionInfo;
			BGLReader reader = new BGLReader();
			List<SCASMCommand> scas = new List<SCASMCommand>();
			reader.OnLogMessage += new BGLReader.EventLogMessageHandler(RaiseLogEvent);
			# region Read RIFF Sections and process
			long filePos = binReader.BaseStream.Position;
			sectionName = new string(binReader.ReadChars(4));
			binReader.ReadInt32();
			dataType = new string(binReader.ReadChars(4));
			// Top level section is an data file
			if (sectionName == "RIFF" && dataType == "MDL9")
			{
				while (binReader.BaseStream.Position < filePos + len)
				{
					sectionName = new string(binReader.ReadChars(4));
					if (sectionName == "\0\0\0\0" || sectionName == "????" || binReader.BaseStream.Length - binReader.BaseStream.Position < 4) { break; }
					length = binReader.ReadInt32();
					long remaining = binReader.BaseStream.Length - binReader.BaseStream.Position;
					if (length < 0)
					{
						RaiseLogEvent("Invalid length for RIFF section: " + sectionName, EventLogArgs.EventLogLevel.Error);
						break;
					}
					if (length > remaining)
					{
						RaiseLogEvent("RIFF section exceeds end of data: " + sectionName, EventLogArgs.EventLogLevel.Warning);
						length = (int)remaining;
					}
					RaiseProgressEvent((double)binReader.BaseStream.Position / (double)(binReader.BaseStream.Length));
					switch (sectionName)
					{
						case "TEXT":
						case "MATE":
						case "VERT":
						case "BGL ":
							{
								MemoryStream ms = new MemoryStream();
								ms.Write(binReader.ReadBytes(length), 0, length);
								List<SCASMCommand> bgl = reader.DecodeMemoryStream(ms);
								if (bgl.Count > 0)
								{
									bgl.RemoveAt(bgl.Count - 1);
									scas.AddRange(bgl);
								}
								break;
							}						
						case "TRAN":
							{
								// Each 64 bytes hold one 4x4 matrix of floats
								ReadTRAN(length / 64);
								break;
							}
						case "ANIP":
							{
								// Position start of the ANIP data and make a copy for later processing
								anipStart = binReader.BaseStream.Position;
								anipData = new MemoryStream();
								anipData.Write(binReader.ReadBytes(length), 0, length);
								break;
							}
						case "ANIC":
							{
								anicStart = binReader.BaseStream.Position;
								MemoryStream ms = new MemoryStream();
								ms.Write(binReader.ReadBytes(length), 0, length);
								List<SCASMCommand> bgl = reader.DecodeMemoryStream(ms);
								if (bgl.Count > 0)
								{
									ProcessANIC(bgl);
								}
								break;
							}
						case "SCEN":
							{
								ReadSCEN();
								break;
							}
						case "ATTA":
							{
								ReadATTA(length);
								break;
							}
						case "ATTO":
							{
								ReadATTO(length);
								break;
							}
						default:
							{
								if (sectionInfoDict.TryGetValue(sectionName, out sectionInfo))
								{
									if (!sectionInfo.hasChild)
									{
										byte[] buffer1 = new byte[length];
										binReader.Read(buffer1, 0, length);
									}
									else
									{
										byte[] buffer2 = new byte[sectionInfo.dataLength];
										binReader.Read(buffer2, 0, sectionInfo.dataLength);
									}
								}
								else
								{
									RaiseLogEvent("Unsupported RIFF section: " + sectionName, EventLogArgs.EventLogLevel.Warning);
									byte[] buffer3 = new byte[length];
									binReader.Read(buffer3, 0, length);
								}
								break;
							}
					}
				}
			}
			else
			{
				RaiseLogEvent("This is not a supported MDL file, file is of type " + dataType, EventLogArgs.EventLogLevel.Error);
				return null;
			}
			# endregion
			// Finish SCAS processing and generate final 3DModel
			scas.AddRange(ProcessAttachpoint());
			scas = ReplaceIndirect(scas);
			SCASMReader objMake = new SCASMReader();
			objMake.OnLogMessage += new SCASMReader.EventLogMessageHandler(RaiseLogEvent);
			Dictionary<string, int> labels = objMake.ProcessLabels(scas);
			return objMake.Generate3DModel(scas, labels);
		}

		private List<SCASMCommand> ProcessAttachpoint()
		{
			List<SCASMCommand> result = new List<SCASMCommand>();
			StringWriter sWrt;
			if (attaDict != null)
			{
				foreach (KeyValuePair<int, string> pair in attaDict)
				{
					sWrt = new StringWriter();
					sWrt.WriteLine("SetMatrixIndirect( {0} )", pair.Key);
					result.Add(new SCASMCommand(sWrt.ToString()));
					if (attoDict != null && attoDict.ContainsKey(pair.Value))
					{
						if (attoDict[pair.Value] is AttachedEffect)
						{
							AttachedEffect af = attoDict[pair.Value] as AttachedEffect;
							sWrt = new StringWriter();
							sWrt.WriteLine("GObj( EFFECT {0} \"{1}\" {2} )", af.EffectName, af.EffectParameters, pair.Value);
							result.Add(new SCASMCommand(sWrt.ToString()));
						}
						else if (attoDict[pair.Value] is AttachedLibraryObject)
						{
							AttachedLibraryObject al = attoDict[pair.Value] as AttachedLibraryObject;
							sWrt = new StringWriter();
							sWrt.WriteLine("GObj( OBJECT {0} {1} {2} )", al.GUID, al.Scale, pair.Value);
							result.Add(new SCASMCommand(sWrt.ToString()));
						}
						else
						{
							sWrt = new StringWriter();
							sWrt.WriteLine("GObj( EMPTY {0} )", pair.Value);
							result.Add(new SCASMCommand(sWrt.ToString()));
						}
					}
					else
					{
						sWrt = new StringWriter();
						sWrt.WriteLine("GObj( EMPTY {0} )", pair.Value);
						result.Add(new SCASMCommand(sWrt.ToString()));
					}
				}
				sWrt = new StringWriter();
				sWrt.WriteLine("SetMatrixIndirect( 0 )");
				result.Add(new SCASMCommand(sWrt.ToString()));
			}
			return result;
		}
		/// <summary>
		/// This method replaces any indirect control statements within the given SCAS list with final dataset ready instructions, this adds transformations and/or animations to containers
		/// </summary>
		/// <param name="scas">The list of SCAS commands to modify</param>
		/// <returns>The processed list of SCAS commands with all control statements in place</returns>
		private List<SCASMCommand> ReplaceIndirect(List<SCASMCommand> scas)
		{
			List<SCASMCommand> result = new List<SCASMCommand>();

			List<int> chain;
			int currChain;
			TransformItem itm;
			Matrix m;
			StringWriter sWrt;
			Animation anItem;

			foreach (SCASMCommand cmd in scas)
			{
				// Set container for following statements
				if (cmd.Command == "SetMatrixIndirect")
				{
					result.Add(new SCASMCommand("TransformEndAll"));
					// Process parent chain
					chain = new List<int>();
					currChain = Convert.ToInt32(cmd.Arguments[0]);
					chain.Add(currChain);
					while (parentList[currChain] != -1 && parentList[currChain] != currChain)
					{
						currChain = parentList[currChain];
						chain.Add(currChain);
					}
					chain.Reverse();
					// Build transformation and animation sequence
					foreach (int n in chain)
					{
						if (translationDict.ContainsKey(n))
						{
							itm = translationDict[n];
							m = itm.GetTransformation().Matrix;
							sWrt = new StringWriter();
							sWrt.Write("Transform_Mat( {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} )", 
								m.Data[0, 3], m.Data[1, 3], m.Data[2, 3], 
								m.Data[0, 0], m.Data[1, 0], m.Data[2, 0], m.Data[0, 1], 
								m.Data[1, 1], m.Data[2, 1], m.Data[0, 2], m.Data[1, 2], m.Data[2, 2]); 
							result.Add(new SCASMCommand(sWrt.ToString()));
						}
						if (animationDict.ContainsKey(n))
						{
							anItem = animationDict[n];
							sWrt = new StringWriter();
							sWrt.Write("AnimationData( {0} {1}", anItem.Keys.Count, (anItem.Keys[0].Type == AnimationKey.KeyType.Translation) ? 1 : 3);
							foreach (AnimationKey item1 in anItem.Keys)
							{
								if (item1.Type == AnimationKey.KeyType.Translation)
								{
									sWrt.Write(" {0} {1} {2} {3}", item1.Time, item1.tx, item1.ty, item1.tz);
								}
								else if (item1.Type == AnimationKey.KeyType.Rotation)
								{
									sWrt.Write(" {0} {1} {2} {3} {4}", item1.Time, item1.qx, item1.qy, item1.qz, item1.qw);
								}
							}
							sWrt.Write(" )");
							result.Add(new SCASMCommand(sWrt.ToString()));
						}
					}
				}
				else
				{
					result.Add(cmd);
				}
			}
			return result;
		}
		/// <summary>
		/// Reads the ATTO section into a Dictionary of AttachedObject objects
		/// </summary>
		/// <param name="length">Number of bytes to read in total</param>
		private void ReadATTO(int length)
		{
			attoDict = new Dictionary<string, AttachedObject>();
			long filePos = binReader.BaseStream.Position;
			while (binReader.BaseStream.Position < filePos + length)
			{
				// Skip over alway blank int32.
				binReader.BaseStream.Position += 4;
				int attoType = binReader.ReadUInt16();
				int attoLength = binReader.ReadUInt16();
				int attoNameOffset = binReader.ReadUInt16();
				binReader.BaseStream.Position += 18;
				if (attoType == 0x02)
				{
					// The library object type
					AttachedLibraryObject alo = new AttachedLibraryObject();
					int nameLength = attoLength - attoNameOffset;
					alo.GUID = new Guid(binReader.ReadBytes(16));
					alo.Scale = (double)binReader.ReadSingle();
					string name = new string(binReader.ReadChars(nameLength));
					alo.AttachPointName = name.Trim('\0');
					attoDict.Add(alo.AttachPointName, alo);
				}
				else if (attoType == 0x04)
				{
					// The lens flare and colored lights object type
					AttachedEffect eff = new AttachedEffect();
					int nameLength = attoLength - attoNameOffset;
					int effLength = (attoLength - nameLength) - 24;
					string effName = new string(binReader.ReadChars(effLength));
					string attopoint = new string(binReader.ReadChars(nameLength));
					char[] split = { '\0' };
					string[] seff = effName.Trim('\0').Split(split, StringSplitOptions.RemoveEmptyEntries);
					eff.EffectName = seff[0];
					if (seff.Length > 1)
					{
						eff.EffectParameters = seff[1];
					}
					else
					{
						eff.EffectParameters = "0";
					}
					eff.AttachPointName = attopoint.Trim('\0');
					if (!attoDict.ContainsKey(eff.AttachPointName))
					{
						attoDict.Add(eff.AttachPointName, eff);
					}
				}
				else
				{
					// Skip unknown types
					binReader.BaseStream.Position += attoLength - 24;
				}
				binReader.BaseStream.Position += 4;
			}
		}
		/// <summary>
		/// Reads the ATTA section into a dictionary of attachpoints on the model
		/// </summary>
		/// <param name="length">The number of bytes to read from the file total</param>
		private void ReadATTA(int length)
		{
			// First make a restore point
			long filePos = binReader.BaseStream.Position;
			// Make an attachpoint dictionary
			attaDict = new Dictionary<int, string>();
			int numOfAtt = binReader.ReadInt32();
			for (int i = 0; i < numOfAtt; i++)
			{
				// Restore point
				long bPos = binReader.BaseStream.Position;
				int index = binReader.ReadInt16();
				int offset = binReader.ReadInt16();
				// Restore point
				long rPos = binReader.BaseStream.Position;
				binReader.BaseStream.Position = bPos + offset;
				char c;
				string att = "";
				while ((c = binReader.ReadChar()) != 0)
				{
					att += c;
				}
				if (!attaDict.ContainsKey(index))
				{
					attaDict.Add(index, att);
				}
				binReader.BaseStream.Position = rPos;
			}
			// Seek to end of the section
			binReader.BaseStream.Position = filePos + length;
		}
		/// <summary>
		/// Reads the SCEN section into a dictionary of parent/child positions
		/// </summary>
		private void ReadSCEN()
		{
			// Index with parent numbers
			parentList = new Dictionary<int, int>();
			parentList.Add(0, -1);
			// Read the pickup child parts from the SCEN
			int numChild = binReader.ReadUInt16();
			for (int i = 0; i < numChild; i++)
			{
				int child = binReader.ReadInt16();
				int sibling = binReader.ReadInt16();
				int parent = binReader.ReadInt16();
				binReader.BaseStream.Position += 6;
				if (parent != -1)
				{
					if (parent == child)
					{
						parentList[child] = -1;
					}
					else
					{
						if (!parentList.ContainsKey(parent))
						{
							parentList.Add(parent, -1);
						}
						parentList[child] = parent;
					}
				}
				if (sibling != -1 && !parentList.ContainsKey(sibling))
				{
					parentList.Add(sibling, child);
				}
			}
		}
		/// <summary>
		/// Processes the ANIC list of SCAS commands
		/// </summary>
		/// <param name="scas">The list of SCAS commands read from the ANIC section</param>
		private void ProcessANIC(List<SCASMCommand> scas)
		{
			translationDict = new Dictionary<int, Transformation>();
			animationDict = new Dictionary<int, Animation>();
			long varbase = 0;
			foreach (SCASMCommand cmd in scas)
			{
				if (cmd.Command == "TransformIndirect")
				{
					translationDict.Add(Convert.ToInt32(cmd.Arguments[1]), transformationList[Convert.ToInt32(cmd.Arguments[0])]);
				}
				else if (cmd.Command == "VarBase")
				{
					varbase = anicStart - anipStart + (long)cmd.LineNumber + Convert.ToInt32(cmd.Arguments[0]);
				}
				else if (cmd.Command == "AnimateIndirect")
				{
					Transformation translation = new Transformation();
					Animation animation = new Animation();
					// Make a fresh reader
					BinaryReader reader = new BinaryReader(anipData);
					// Seek to offset and read animation sections
					long offset = (long)varbase + Convert.ToInt32(cmd.Arguments[3]);
					// Seek to first animation key
					reader.BaseStream.Position = offset;
					int type = reader.ReadInt16();
					// Skip over variables not currently in use
					reader.BaseStream.Position += 68;
					int keynum = reader.ReadInt16();
					for (int i = 0; i < keynum; i++)
					{
						if (type == 0x0001)
						{
							AnimationKey akt = new AnimationKey(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
							animation.AddKey(akt);
						}
						else if (type == 0x0003)
						{
							AnimationKey akt = new AnimationKey(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), -reader.ReadSingle());
							// Inverted due to different coordinate systems
							animation.AddKey(akt);
						}
					}
					int node = Convert.ToInt32(cmd.Arguments[7]);
					if (!animationDict.ContainsKey(node))
					{
						animationDict.Add(node, animation);
					}
					translation.SetTranslation(Convert.ToDouble(cmd.Arguments[4]), Convert.ToDouble(cmd.Arguments[5]), Convert.ToDouble(cmd.Arguments[6]));
					if (!translationDict.ContainsKey(node))
					{
						translationDict.Add(node, translation);
					}
				}
			}
		}
		/// <summary>
		/// Reads the TRAN section
		/// </summary>
		/// <param name="count">The number of 4x4 matrices to read</param>
		private void ReadTRAN(int count)
		{
			transformationList = new List<Transformation>();
			for (int i = 0; i < count; i++)
			{
				Transformation m = new Transformation();
				double[,] mData = new double[4, 4];
				for (int y = 0; y < 4; y++)
				{
					for (int x = 0; x < 4; x++)
					{
						mData[x, y] = (double)binReader.ReadSingle();
					}
				}
				m.SetMatrix(mData);
				transformationList.Add(m);
			}
		}

		private void PostProcess()
		{
		}
		/// <summary>
		/// This method is used to find and read object geometry from a given file
		/// </summary>
		/// <param name="filename">The full path to the file</param>
		/// <returns>The found objectmodels</returns>
		public List<ObjectModel> Read(string filename)
		{
			// Send log event
			RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.Debug);
			// Start progress event
			RaiseProgressEvent(0);
			// Open a binary reader on the file
			binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), new ASCIIEncoding());
			// Use the worker method to get the objects
			ObjectModel objRes = ReadMDL(binReader.BaseStream.Length);
			// The final result holder
			List<ObjectModel> lstRes = new List<ObjectModel>();
			// If the file did not contain any object then return an empty list
			if (objRes != null)
			{
				// Assign extra file name info to the ObjectModel
				objRes.Name = Path.GetFileNameWithoutExtension(filename);
				objRes.FilePath = filename;
				// Add the newly processed object list to the list of previously read items
				lstRes.Add(objRes);
			}
			binReader.Close();
			// Send finish event
			RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.Debug);
			// Make sure to produce finished event even if there is an error
			RaiseProgressEvent(1.0f);
			// Return the read objectmodels
			return lstRes;
		}


	}
}
