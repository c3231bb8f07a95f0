/*
 * Turns a RIFF-structured MDL model into a list of SCASM commands and, for the reading entry
 * points, into an ObjectModel by passing those commands to SCASMReader. DecodeToSCA walks the
 * sections in stream order through the shared binReader field, decodes some sections to commands
 * at once and stores others in per-file fields for later use. TRAN and ANIP must appear before
 * ANIC, because ProcessANIC indexes transformationList and reads from anipData. After the walk,
 * the stored DICT, ATTA and ATTO data become extra commands, and ReplaceIndirect expands each
 * SetMatrixIndirect using the SCEN hierarchy and the ANIC results. CleanUp clears that per-file
 * state so one instance can read the next file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using EvviRex.Utils;

namespace EvviRex.ObjectReader {
	/// <summary>
	/// Each instance registers itself with EventDistributor on construction so that its log and
	/// progress events reach subscribers.
	/// </summary>
	public class MDL9Reader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage {

		#region Internal Events
		public event EventLogMessage EventLogMessage;
		public event ProgressMessage ProgressMessage;

		/// <summary>
		/// Does nothing when no handler is attached; every message carries the fixed source name
		/// "MDL9Reader" and the local time.
		/// </summary>
		private void RaiseLogEvent(string message, EventLogLevel level) {
			if (EventLogMessage != null) {
				EventLogMessage(message, "MDL9Reader", DateTime.Now, level);
			}
		}

		private void RaiseProgressEvent(double progress) {
			if (ProgressMessage != null) {
				ProgressMessage(progress, "Reading MDL9");
			}
		}

		#endregion

		// Start of actual program
		private BinaryReader binReader = null;
		/// <summary>
		/// Known RIFF tags. HasChild marks the container sections RIFF and EXTE, whose DataLength
		/// of 0 means only their header is consumed and their contents are walked as further
		/// sections. Leaf sections with no case of their own, such as MDLH or BBOX, are skipped by
		/// length.
		/// </summary>
		private Dictionary<string, RIFFSectionInfo> sectionInfoDict = null;
		
		/// <summary>
		/// Filled by ReadTRAN in file order; a TransformIndirect command's first argument indexes
		/// into it.
		/// </summary>
		private List<Transformation> transformationList = null;
		/// <summary>
		/// Maps an index or animation offset to a transformation: static ones come from
		/// TransformIndirect, and animated ones carry the base translation from AnimateIndirect.
		/// </summary>
		private Dictionary<int, Transformation> translationDict = null;
		private Dictionary<int, Animation> animationDict = null;
		/// <summary>
		/// Built by ReadSCEN: each key is a node index and each value is the index reached in the
		/// next step toward the root, where -1 ends the chain.
		/// </summary>
		private Dictionary<int, int> parentList = null;
		/// <summary>
		/// ATTA entry index to attach point name; ProcessAttachpoint enumerates it to emit one
		/// SetMatrixIndirect and one GObj per entry.
		/// </summary>
		private Dictionary<int, string> attaDict = null;
		/// <summary>
		/// Attach point name to the object read from ATTO, looked up by the names stored in
		/// attaDict.
		/// </summary>
		private Dictionary<string, AttachedObject> attoDict = null;
		/// <summary>
		/// Keyed by the animation offset written as uppercase hex, with the value being the 16-byte
		/// GUID read from DICT.
		/// </summary>
		private Dictionary<string, Guid> offsetAnimationNameDict = null;
		private Dictionary<int, string> animationSimParamDict = null;
		/// <summary>
		/// Stream positions where the ANIP and ANIC payloads begin; their difference rebases
		/// VarBase offsets from ANIC into the ANIP buffer.
		/// </summary>
		private long anipStart;
		private long anicStart;
		/// <summary>
		/// A copy of the whole ANIP payload, read again at random offsets for each AnimateIndirect.
		/// </summary>
		private MemoryStream anipData = null;

		public MDL9Reader() {
			sectionInfoDict = new Dictionary<string, RIFFSectionInfo>();
			sectionInfoDict.Add("RIFF", new RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("MDLH", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("ISFT", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("CRAS", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("BBOX", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("DICT", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SHAD", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("EXTE", new RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("TEXT", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("MATE", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("VERT", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("BGL ", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("TRAN", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("ANIP", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("ANIC", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SCEN", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("ATTA", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("ATTO", new RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("PLAT", new RIFFSectionInfo(false, 0));
			EventDistributor.Instance.RegisterComponent(this);
		}

		/// <summary>
		/// Unregistration happens only when the garbage collector finalizes the instance.
		/// </summary>
		~MDL9Reader() {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		#region IObjectReader Members

		/// <summary>
		/// Gives the extension(s) of supported files, could be more than one (mcx, mcr)
		/// </summary>
		/// <returns>String Array of supported extensions</returns>
		public string[] GetExtension() {
			string[] retArr = new string[] { "MDL" };
			return retArr;
		}

		/// <summary>
		/// Short description of supported object type
		/// </summary>
		/// <returns>String with description</returns>
		public string[] GetDescription() {
			string[] retArr = new string[] { "FS2002/FS2004 MDL object" };
			return retArr;
		}

		/// <summary>
		/// Returns whether or not the object reader can read specified file
		/// </summary>
		/// <param name="filename">Full path to file</param>
		/// <returns>Whether the object assumes file can be read</returns>
		public bool CanRead(string filename) {
			// The name test is a lowercase substring match. The RIFF form type sits at byte 8,
			// after the 4-byte "RIFF" tag and the 4-byte length, and both MDL9 and MDL8 are
			// accepted here.
			if (filename.ToLower().Contains(".mdl")) {
				binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
				binReader.BaseStream.Position = 8;
				string type = new string(binReader.ReadChars(4));
				binReader.Close();
				if (type == "MDL9" || type == "MDL8") {
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Returns whether or not the data in the binaryreader is of this objecttype
		/// </summary>
		/// <param name="read">The binaryreader, possibly after decompression</param>
		/// <returns>True if this reader can read the data in this file</returns>
		public bool ValidateStream(BinaryReader read) {
			// Peeks at the form type 8 bytes past the current position and then restores the
			// position, so the caller's stream is left unmoved. Only MDL9 passes here, while
			// CanRead also takes MDL8.
			binReader = read;
			long startpos = binReader.BaseStream.Position;
			binReader.BaseStream.Position += 8;
			string type = new string(binReader.ReadChars(4));
			binReader.BaseStream.Position = startpos;
			if (type == "MDL9") {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The section table built in the constructor is kept, while every per-file field is reset
		/// so that state from the last file cannot leak into the next one.
		/// </summary>
		public void CleanUp() {
			if (binReader != null) {
				binReader.Close();
			}
			binReader = null;
			transformationList = null;
			translationDict = null;
			animationDict = null;
			parentList = null;
			anipStart = 0;
			anicStart = 0;
			anipData = null;
			attaDict = null;
			attoDict = null;
			animationSimParamDict = null;
			offsetAnimationNameDict = null;
		}

		/// <summary>
		/// The len value bounds the section walk, counted from the reader's current position rather
		/// than from the start of the stream.
		/// </summary>
		public ObjectModel ReadStream(BinaryReader read, uint len) {
			binReader = read;
			return ReadMDL(len);
		}

		/// <summary>
		/// Answers with the SCASM file
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public List<SCASMCommand> DecodeToSCA(string filename) {
			binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
			List<SCASMCommand> retList = DecodeToSCA(binReader.BaseStream.Length);
			binReader.Close();
			return retList;
		}

		/// <summary>
		/// Object version of MDL9, 8 and 7 are parsed separately.
		/// </summary>
		/// <returns></returns>
		private List<SCASMCommand> DecodeToSCA(long len) {
			// The 12-byte header is a tag, a length that is read but not checked, and a form type.
			// Sections are then read while the position is below startPos + len - 8. For example,
			// with startPos 0 and len 1000 the walk continues while the position is under 992. A
			// null return means the header did not match.
			int length;
			RIFFSectionInfo info;
			ObjectReaderSetting settings = new ObjectReaderSetting();
			BGLDecoder rwBGL = new BGLDecoder();
			List<SCASMCommand> commandList = new List<SCASMCommand>();
			long startPos = binReader.BaseStream.Position;
			string startSectionName = new string(binReader.ReadChars(4));
			int sectionLen = binReader.ReadInt32();
			string fileTypeID = new string(binReader.ReadChars(4));
			if (startSectionName == "RIFF") {
				if (fileTypeID == "MDL9" || fileTypeID == "MDL8") {
					while (binReader.BaseStream.Position < (startPos + len - 8)) {
						string sectionName = new string(binReader.ReadChars(4));
						// A tag of four NUL or four '?' characters is treated as the end of the
						// section data.
						if (sectionName == "\0\0\0\0") { break; }
						if (sectionName == "????") { break; }
						if (binReader.BaseStream.Length - binReader.BaseStream.Position < 4) { break; }
						length = binReader.ReadInt32();
						// A negative length, or one reaching past the end of the stream, aborts
						// the whole decode with an empty list and closes the reader.
						if (length < 0 || length > (binReader.BaseStream.Length - binReader.BaseStream.Position)) {
							// Invalid length, end the reading
							RaiseLogEvent("Invalid length for RIFF section: " + sectionName, EventLogLevel.Error);
							binReader.Close();
							return new List<SCASMCommand>();
						}
						if (settings.DebugMode) {
							RaiseLogEvent("Found section " + sectionName, EventLogLevel.Information);
						}
						// The fraction of the stream consumed, from 0 to 1, taken before the
						// section body is read.
						RaiseProgressEvent(((double)binReader.BaseStream.Position / (double)binReader.BaseStream.Length));
						switch (sectionName) {
							case "CRAS":
								commandList.Add(ReadCRAS(length));
								break;
							// These three sections are decoded like BGL code, but any trailing
							// Return is stripped from them; the "BGL " section keeps its own.
							case "TEXT":
							case "MATE":
							case "VERT":
								List<SCASMCommand> textReturnList = ReadBGL(length, rwBGL, true);
								if (textReturnList.Count > 0) {
									commandList.AddRange(textReturnList);
								}
								break;
							case "BGL ":
								List<SCASMCommand> bglReturnList = ReadBGL(length, rwBGL, false);
								if (bglReturnList.Count > 0) {
									commandList.AddRange(bglReturnList);
								}
								break;
							case "TRAN":
								// Each TRAN record is 16 four-byte floats, or 64 bytes, so a
								// length of 192 yields three matrices.
								ReadTRAN(length / 64);
								break;
							case "ANIP":
								// The start position is recorded before the bytes are consumed,
								// because ProcessANIC needs it to rebase offsets.
								anipStart = binReader.BaseStream.Position;
								anipData = new MemoryStream();
								anipData.Write(binReader.ReadBytes(length), 0, length);
								break;
							case "ANIC":
								// ANIC is decoded and processed at once, so the TRAN and ANIP data
								// it refers to must already have been read.
								anicStart = binReader.BaseStream.Position;
								using (MemoryStream anicMem = new MemoryStream()) {
									anicMem.Write(binReader.ReadBytes(length), 0, length);
									List<SCASMCommand> anicReturnList = rwBGL.DecodeMemoryStream(anicMem);
									if (anicReturnList.Count > 0) {
										ProcessANIC(anicReturnList);
									}
								}
								break;
							case "SCEN":
								ReadSCEN();
								break;
							case "ATTA":
								ReadATTA(length);
								break;
							case "ATTO":
								ReadATTO(length);
								break;
							case "DICT":
								ReadDICT(length);
								break;
							case "PLAT":
								List<SCASMCommand> platReturnList = ReadPLAT(length);
								if (platReturnList.Count > 0) {
									// A Call32 to the platform label goes to the head of the list,
									// and the label, the platform commands and a Return go to the
									// tail.
									commandList.Insert(0, new SCASMCommand("Call32( :mcx_platforms )"));
									commandList.Add(new SCASMCommand(":mcx_platforms"));
									commandList.AddRange(platReturnList);
									commandList.Add(new SCASMCommand("Return"));
								}
								break;
							default:
								// For a known container, zero bytes are read, so the next loop
								// pass reads its first child header; a known leaf is skipped
								// whole. An unknown section is skipped only when its length is
								// positive and fits before the end of the stream; otherwise,
								// including at length 0, the decode ends with an empty list.
								if (sectionInfoDict.TryGetValue(sectionName, out info)) {
									if (!info.HasChild) {
										byte[] data = new byte[length];
										binReader.Read(data, 0, length);
									} else {
										byte[] data2 = new byte[info.DataLength];
										binReader.Read(data2, 0, info.DataLength);
									}
								} else {
									RaiseLogEvent("Unsupported RIFF section: " + sectionName, EventLogLevel.Warning);
									if (length > 0 && length < (binReader.BaseStream.Length - binReader.BaseStream.Position)) {
										byte[] data = new byte[length];
										binReader.Read(data, 0, length);
									} else {
										// Invalid length, end the reading
										binReader.Close();
										return new List<SCASMCommand>();
									}
								}
								break;
						}
					}
					// Var dict should be before main sections of object
					if (offsetAnimationNameDict != null) {
						// Tracing the inserts at index 0 gives the final order: Call32 to the
						// attach points, then the VarDict commands, then any platform Call32, then
						// the section commands. The attach point subroutine comes last.
						commandList.InsertRange(0, ProcessVarDict());
					}
					commandList.Insert(0, new SCASMCommand("Call32( :mcx_attachpoints )"));
					commandList.Add(new SCASMCommand(":mcx_attachpoints"));
					commandList.AddRange(ProcessAttachpoint());
					commandList.Add(new SCASMCommand("Return"));
					// Must run after ProcessAttachpoint, because the SetMatrixIndirect commands it
					// expands include those just appended.
					commandList = ReplaceIndirect(commandList);

					return commandList;
				}
			}
			RaiseLogEvent("This is not a supported MDL file, file is of type " + fileTypeID, EventLogLevel.Error);
			return null;
		}

		/// <summary>
		/// Reads a CRAS sections
		/// </summary>
		/// <param name="length">Length of data in the section</param>
		/// <returns>One SCASM command</returns>
		private SCASMCommand ReadCRAS(int length) {
			// A section of 2 bytes or less consumes 2 bytes and becomes EmptyCrashOctTree.
			// Otherwise the reader consumes 12 skipped bytes, a 2-byte node count, six floats,
			// eight Int16 values, 8 bytes per node and 2 trailing bytes, for 56 + 8 × nodeCount
			// bytes in all. For example, 3 nodes consume 80 bytes.
			if (length > 2) {
				using (StringWriter crasWrite = new StringWriter()) {
					crasWrite.Write("CrashOctTree( ");
					// Range values, not used
					for (int r = 0; r < 6; r++) {
						binReader.ReadInt16();
					}
					int nodeCount = binReader.ReadInt16();
					crasWrite.Write("{0} {1} {2} ", binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle());
					crasWrite.Write("{0} {1} {2} ", binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle());
					crasWrite.Write("{0} {1} {2} {3} {4} {5} {6} {7} ", binReader.ReadInt16(), binReader.ReadInt16(), binReader.ReadInt16(), binReader.ReadInt16(), binReader.ReadInt16(), binReader.ReadInt16(), binReader.ReadInt16(), binReader.ReadInt16());
					for (int i = 0; i < nodeCount; i++) {
						crasWrite.Write("{0} {1} {2} {3} {4} {5} {6} {7} ", binReader.ReadByte(), binReader.ReadByte(), binReader.ReadByte(), binReader.ReadByte(), binReader.ReadByte(), binReader.ReadByte(), binReader.ReadByte(), binReader.ReadByte());
					}
					binReader.ReadBytes(2);
					crasWrite.Write(")");
					return new SCASMCommand(crasWrite.ToString());
				}
			}
			binReader.ReadBytes(2);
			return new SCASMCommand("EmptyCrashOctTree");
		}

		/// <summary>
		/// Method to read the MDL section and turn it into a ObjectModel based on a memorystream
		/// This method can be viewed as a "factory", but the MDL format doesn't make the division clean
		/// </summary>
		private ObjectModel ReadMDL(long len) {
			// Use other ReadMDL to convert to SCASM
			List<SCASMCommand> scaList = DecodeToSCA(len);
			// Only the first model produced by SCASMReader is returned; an empty command list or
			// an empty model list gives null.
			if (scaList.Count > 0) {
				SCASMReader scaRead = new SCASMReader();
				List<ObjectModel> objList = scaRead.ProcessCommandList(scaList, false);
				if (objList.Count > 0) {
					return objList[0];
				} else {
					return null;
				}
			} else {
				return null;
			}
		}

		/// <summary>
		/// Copies exactly length bytes into a memory stream so that BGLDecoder sees only this
		/// section.
		/// </summary>
		private List<SCASMCommand> ReadBGL(int length, BGLDecoder bglRead, bool stripReturn) {
			using (MemoryStream memStream = new MemoryStream()) {
				memStream.Write(binReader.ReadBytes(length), 0, length);
				List<SCASMCommand> returnList = bglRead.DecodeMemoryStream(memStream);
				if (stripReturn) {
					returnList = RemoveReturnAtEnd(returnList);
				}
				return returnList;
			}
		}

		/// <summary>
		/// Walks backward from the end over label lines, those starting with ':', and removes the
		/// first other command if it is "return" in any case. For example, [A, Return, :x] becomes
		/// [A, :x]. The list must hold at least one non-label command.
		/// </summary>
		private static List<SCASMCommand> RemoveReturnAtEnd(List<SCASMCommand> scas) {
			bool keepSearch = true;
			int lineToRemove = scas.Count - 1;
			while (keepSearch) {
				if (scas[lineToRemove].Command.StartsWith(":")) {
					lineToRemove--;
				} else {
					keepSearch = false;
				}
			}
			if (scas[lineToRemove].Command.ToLower() == "return") {
				scas.RemoveAt(lineToRemove);
			}
			return scas;
		}

		/// <summary>
		/// Emits one VarDict per DICT entry, pairing the hex offset with its GUID.
		/// </summary>
		private List<SCASMCommand> ProcessVarDict() {
			List<SCASMCommand> retList = new List<SCASMCommand>();
			foreach (KeyValuePair<string, Guid> kvp in offsetAnimationNameDict) {
				using (StringWriter sw = new StringWriter()) {
					sw.Write("VarDict( {0} {1} )", kvp.Key, kvp.Value);
					retList.Add(new SCASMCommand(sw.ToString()));
				}
			}
			return retList;
		}

		/// <summary>
		/// For each ATTA entry it emits SetMatrixIndirect with the entry index, then one GObj. The
		/// GObj is EFFECT or OBJECT when ATTO has an object of that kind under the same name, and
		/// EMPTY otherwise. A final SetMatrixIndirect( -1 ) makes ReplaceIndirect emit only
		/// TransformEndAll, which resets the transform after the last attach point.
		/// </summary>
		private List<SCASMCommand> ProcessAttachpoint() {
			List<SCASMCommand> retList = new List<SCASMCommand>();
			if (attaDict != null) {
				foreach (KeyValuePair<int, string> kvp in attaDict) {
					using (StringWriter sw = new StringWriter()) {
						sw.WriteLine("SetMatrixIndirect( {0} )", kvp.Key);
						retList.Add(new SCASMCommand(sw.ToString()));
					}
					using (StringWriter sw = new StringWriter()) {
						if (attoDict != null && attoDict.ContainsKey(kvp.Value)) {
							if (attoDict[kvp.Value] is AttachedEffect) {
								AttachedEffect ae = attoDict[kvp.Value] as AttachedEffect;
								sw.WriteLine("GObj( EFFECT {0} \"{1}\" {2} )", ae.EffectName, ae.EffectParameters, kvp.Value);
								retList.Add(new SCASMCommand(sw.ToString()));
							} else if (attoDict[kvp.Value] is AttachedLibraryObject) {
								AttachedLibraryObject ao = attoDict[kvp.Value] as AttachedLibraryObject;
								sw.WriteLine("GObj( OBJECT {0} {1} {2} )", ao.GUID, ao.Scale, kvp.Value);
								retList.Add(new SCASMCommand(sw.ToString()));
							} else {
								sw.WriteLine("GObj( EMPTY {0} )", kvp.Value);
								retList.Add(new SCASMCommand(sw.ToString()));
							}
						} else {
							sw.WriteLine("GObj( EMPTY {0} )", kvp.Value);
							retList.Add(new SCASMCommand(sw.ToString()));
						}
					}
				}
				using (StringWriter sw = new StringWriter()) {
					sw.WriteLine("SetMatrixIndirect( -1 )");
					retList.Add(new SCASMCommand(sw.ToString()));
				}
			}
			return retList;
		}

		/// <summary>
		/// Replaces each SetMatrixIndirect with TransformEndAll followed by the transforms of every
		/// node from the root down to the given index. All other commands pass through unchanged.
		/// </summary>
		private List<SCASMCommand> ReplaceIndirect(List<SCASMCommand> scas) {
			List<SCASMCommand> returnList = new List<SCASMCommand>();
			foreach (SCASMCommand sca in scas) {
				if (sca.Command == "SetMatrixIndirect" || sca.Command == "SetMatrixIndirect") {
					returnList.Add(new SCASMCommand("TransformEndAll"));
					List<int> hierarchyIndex = new List<int>();
					int currentIndex = Convert.ToInt32(sca.Arguments[0]);
					// The chain follows parentList until a value of -1, a node that maps to
					// itself, or a node with no entry. For example, with {0:-1, 5:0}, index 5
					// gives [5, 0], which is reversed to [0, 5] so the root is applied first.
					if (currentIndex >= 0) {
						hierarchyIndex.Add(currentIndex);
						while (parentList != null && parentList.ContainsKey(currentIndex) && parentList[currentIndex] != -1 && parentList[currentIndex] != currentIndex) {
							currentIndex = parentList[currentIndex];
							hierarchyIndex.Add(currentIndex);
						}
						hierarchyIndex.Reverse();
					}
					foreach (int animationIndex in hierarchyIndex) {
						if (translationDict == null || animationDict == null) {
							break;
						}
						// A static node is written as Transform_Mat: first the translation from
						// column 3 of the matrix, then the three basis columns, each to six
						// decimal places.
						if (translationDict.ContainsKey(animationIndex) && !animationDict.ContainsKey(animationIndex)) {
							TransformItem ti = translationDict[animationIndex];
							Matrix m = ti.GetTransformation().Matrix;
							using (StringWriter sw = new StringWriter()) {
								sw.Write("Transform_Mat( {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} )", m.Data[0, 3].ToString("0.000000"), m.Data[1, 3].ToString("0.000000"), m.Data[2, 3].ToString("0.000000"),
										m.Data[0, 0].ToString("0.000000"), m.Data[1, 0].ToString("0.000000"), m.Data[2, 0].ToString("0.000000"),
										m.Data[0, 1].ToString("0.000000"), m.Data[1, 1].ToString("0.000000"), m.Data[2, 1].ToString("0.000000"),
										m.Data[0, 2].ToString("0.000000"), m.Data[1, 2].ToString("0.000000"), m.Data[2, 2].ToString("0.000000"));
								returnList.Add(new SCASMCommand(sw.ToString()));
							}
						}
						// ProcessANIC adds the animation and translation keys for the same offset
						// together, so the translationDict lookup below finds an entry.
						if (animationDict.ContainsKey(animationIndex)) {
							Animation a = animationDict[animationIndex];
							TransformItem ti = translationDict[animationIndex];
							Vector3d v = ti.GetTransformation().GetTranslation();
							using (StringWriter sw = new StringWriter()) {
								// The fourth field is 1 when the first key is a translation and 3
								// otherwise, followed by the base translation; each key then adds
								// its time and either three position values or four quaternion
								// values.
								sw.Write("AnimationData( {0} {1} {2} {3} {4} {5} {6} ",
									0, 0, a.Keys.Count, (a.Keys[0].Type == AnimationKey.AnimationKeyType.Translation ? 1 : 3),
									v.x, v.y, v.z);
								foreach (AnimationKey ak in a.Keys) {
									if (ak.Type == AnimationKey.AnimationKeyType.Translation) {
										sw.Write(" {0} {1} {2} {3}", ak.Time.ToString("0.000000"), ak.tx.ToString("0.000000"), ak.ty.ToString("0.000000"), ak.tz.ToString("0.000000"));
									} else if (ak.Type == AnimationKey.AnimationKeyType.Quaternion) {
										sw.Write(" {0} {1} {2} {3} {4}", ak.Time.ToString("0.000000"), ak.qx.ToString("0.000000"), ak.qy.ToString("0.000000"), ak.qz.ToString("0.000000"), ak.qw.ToString("0.000000"));
									}
								}
								sw.Write(" )");
								returnList.Add(new SCASMCommand(sw.ToString()));
							}
						}
					}
				} else {
					returnList.Add(sca);
				}
			}
			return returnList;
		}

		/// <summary>
		/// Each entry is 28 bytes. A nonzero kind is followed by an offset, 4 skipped bytes and a
		/// 16-byte GUID. A zero kind is followed by 24 characters that are appended to the text of
		/// the last offset seen, or of -1 before any offset. A length of 84 gives three entries,
		/// and a repeated offset makes Dictionary.Add throw.
		/// </summary>
		private void ReadDICT(int length) {
			offsetAnimationNameDict = new Dictionary<string, Guid>();
			animationSimParamDict = new Dictionary<int, string>();
			int animationIndex = -1;
			int sectionCount = length / 28;
			for (int i = 0; i < sectionCount; i++) {
				int dictionarySection = binReader.ReadInt32();
				if (dictionarySection != 0) {
					int animationOffset = binReader.ReadInt32();
					binReader.ReadInt32();
					Guid animationName = new Guid(binReader.ReadBytes(16));
					animationIndex = animationOffset;
					offsetAnimationNameDict.Add(animationOffset.ToString("X"), animationName);
				} else {
					string simSpecificParam = new string(binReader.ReadChars(24));
					if (!animationSimParamDict.ContainsKey(animationIndex)) {
						animationSimParamDict.Add(animationIndex, simSpecificParam);
					} else {
						animationSimParamDict[animationIndex] += simSpecificParam;
					}
				}
			}
		}

		/// <summary>
		/// Platform headers of 8 bytes are read back to back. Each header's second field is the
		/// byte distance from that header's start to its vertex list of vertexCount float triples;
		/// the reader jumps there and then returns to just after the header. Names run platform00,
		/// platform01 and so on.
		/// </summary>
		private List<SCASMCommand> ReadPLAT(int length) {
			List<SCASMCommand> retList = new List<SCASMCommand>();
			long startPosition = binReader.BaseStream.Position;
			int platCount = binReader.ReadInt32();
			for (int i = 0; i < platCount; i++) {
				short wordLenSection = binReader.ReadInt16();
				short byteLenDataSection = binReader.ReadInt16();
				short vertexCount = binReader.ReadInt16();
				short type = binReader.ReadInt16();

				using (StringWriter sw = new StringWriter()) {
					sw.Write("Platform( platform{0} {1} ", i.ToString("00"), type);
					long dataPos = binReader.BaseStream.Position;
					binReader.BaseStream.Position += byteLenDataSection - 8;
					for (int j = 0; j < vertexCount; j++) {
						sw.Write("{0} {1} {2} ", binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle());
					}
					sw.Write(")");
					retList.Add(new SCASMCommand(sw.ToString()));
					binReader.BaseStream.Position = dataPos;
				}
			}
			// Whatever the headers said, the stream ends up exactly at the end of the section.
			binReader.BaseStream.Position = startPosition + length;
			return retList;
		}

		/// <summary>
		/// Each record is a 4-byte link, a type, a byte length and a name offset, then 18 skipped
		/// bytes, so 24 bytes from the type field onward. The type-specific body follows, then a
		/// 4-byte id. Records are read until the section length is used up.
		/// </summary>
		private void ReadATTO(int length) {
			attoDict = new Dictionary<string, AttachedObject>();
			long startPosition = binReader.BaseStream.Position;
			while (binReader.BaseStream.Position < startPosition + length) {
				binReader.BaseStream.Position += 4; // next
				ushort type = binReader.ReadUInt16();
				ushort byteLen = binReader.ReadUInt16();
				ushort andLen = binReader.ReadUInt16();
				binReader.BaseStream.Position += 18; // reserved 4B and min max of bounding box
				if (type == 2) {
					// LOD
					AttachedLibraryObject ao = new AttachedLibraryObject();
					int nameLength = byteLen - andLen;
					ao.GUID = new Guid(binReader.ReadBytes(16));
					ao.Scale = binReader.ReadSingle();
					string apName = new string(binReader.ReadChars(nameLength)).Trim('\0');
					ao.AttachPointName = apName;
					if (!attoDict.ContainsKey(apName)) {
						attoDict.Add(apName, ao);
					} else {
						RaiseLogEvent("Attachpoint with duplicate name found, this one skipped: " + apName, EventLogLevel.Warning);
					}
				} else if (type == 4) {
					// Effect
					AttachedEffect ae = new AttachedEffect();
					int nameLength = byteLen - andLen;
					// The effect text fills the space between the 24 header bytes and the name.
					// For example, byteLen 60 and andLen 40 give a 20-byte name and 16 bytes of
					// effect text.
					int effectLength = byteLen - nameLength - 24;
					string effNames = new string(binReader.ReadChars(effectLength)).Trim('\0');
					string apName = new string(binReader.ReadChars(nameLength)).Trim('\0');
					// The effect text holds NUL-separated parts: the first is the effect name and
					// the second, if present, its parameters, which default to "0".
					string[] arr = effNames.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
					ae.EffectName = arr[0];
					if (arr.Length > 1) {
						ae.EffectParameters = arr[1];
					} else {
						ae.EffectParameters = "0";
					}
					ae.AttachPointName = apName;
					if (!attoDict.ContainsKey(apName)) {
						attoDict.Add(apName, ae);
					} else {
						RaiseLogEvent("Attachpoint with duplicate name found, this one skipped: " + apName, EventLogLevel.Warning);
					}
				} else {
					// Other record types are skipped using their byte length less the 24 header
					// bytes already read.
					binReader.BaseStream.Position += byteLen - 24;
				}
				binReader.BaseStream.Position += 4; // id
			}
		}

		/// <summary>
		/// After a count, each 4-byte entry holds an index and a name offset measured from the
		/// start of that entry. For example, an entry at position P with offset 40 has its
		/// NUL-terminated name at P + 40. The reader then returns to just after the entry, and a
		/// repeated index keeps the first name.
		/// </summary>
		private void ReadATTA(int length) {
			long startPosition = binReader.BaseStream.Position;
			attaDict = new Dictionary<int, string>();
			int attaCount = binReader.ReadInt32();
			for (int i = 0; i < attaCount; i++) {
				long currentStartPos = binReader.BaseStream.Position;
				short unknown = binReader.ReadInt16();
				short offset = binReader.ReadInt16();
				long curPos = binReader.BaseStream.Position;
				binReader.BaseStream.Position = (currentStartPos + offset);
				string theName = "";
				char theChar;
				while ((theChar = binReader.ReadChar()) != '\0') {
					theName += theChar;
				}
				if (!attaDict.ContainsKey(unknown)) {
					attaDict.Add(unknown, theName);
				}
				binReader.BaseStream.Position = curPos;
			}
			binReader.BaseStream.Position = startPosition + length;
		}

		/// <summary>
		/// Node 0 is seeded as the root. Each 12-byte entry holds child, sibling and parent indices
		/// plus 6 skipped bytes.
		/// </summary>
		private void ReadSCEN() {
			parentList = new Dictionary<int, int>();
			// Add root
			parentList.Add(0, -1);
			// Read structure
			int sectionCount = binReader.ReadUInt16();
			for (int i = 0; i < sectionCount; i++) {
				int childNode = binReader.ReadInt16();
				int siblingNode = binReader.ReadInt16();
				int parentNode = binReader.ReadInt16();
				binReader.BaseStream.Position += 6; // 0:ALL 6:FULL12 3:AXIS9
				int currentSection = i;
				if (parentNode != -1 && !parentList.ContainsKey(parentNode)) {
					// Handle sections on same hierarchy level and root hierarchy sections
					if (parentNode == currentSection) {
						parentList.Add(parentNode, -1);
					}
					// If the current entry is not yet mapped, the new parent is entered as a root;
					// otherwise the parent takes the value already stored for the current entry.
					if (!parentList.ContainsKey(currentSection)) {
						parentList.Add(parentNode, -1);
					} else {
						parentList[parentNode] = parentList[currentSection];
					}
				}
				// A sibling is stored with the current entry index as its value, so the chain
				// walked in ReplaceIndirect passes through it; Add throws if the sibling already
				// has an entry.
				if (siblingNode != -1) {
					parentList.Add(siblingNode, currentSection);
				}
			}
		}

		/// <summary>
		/// Processes the decoded ANIC commands in order, so a VarBase sets the base used by each
		/// AnimateIndirect that follows it.
		/// </summary>
		private void ProcessANIC(List<SCASMCommand> scas) {
			translationDict = new Dictionary<int, Transformation>();
			animationDict = new Dictionary<int, Animation>();
			long varBaseLoc = 0;
			// First we need to parse the ANIC RIFF chunk to know where in the file data should be read
			foreach (SCASMCommand sca in scas) {
				if (sca.Command == "TransformIndirect") {
					translationDict.Add(Convert.ToInt32(sca.Arguments[1]), transformationList[Convert.ToInt32(sca.Arguments[0])]);
				} else if (sca.Command == "VarBase") {
					int value = Convert.ToInt32(sca.Arguments[0]);
					if (value != 0) {
						// Rebases an offset relative to the command into the ANIP buffer. For
						// example, with anipStart 1000, anicStart 1500, LineNumber 20 and value
						// -480, the base is 500 + 20 - 480 = 40. A value of 0 keeps the previous
						// base.
						varBaseLoc = (anicStart - anipStart) + sca.LineNumber + value;
					}
				} else if (sca.Command == "AnimateIndirect") {
					Transformation t = new Transformation();
					Animation a = new Animation();
					BinaryReader anipData2 = new BinaryReader(anipData);
					// At the base plus the fourth argument sit an Int16 type, 68 skipped bytes and
					// an Int16 key count. Type 1 keys are four floats, and type 3 keys are five
					// floats with the last one negated. For any other type, no bytes are read for
					// the keys.
					long anipPos = varBaseLoc + Convert.ToInt32(sca.Arguments[3]);
					anipData2.BaseStream.Position = anipPos;
					int animationType = anipData2.ReadInt16();
					anipData2.BaseStream.Position += 68;
					int keyCount = anipData2.ReadInt16();
					for (int i2 = 0; i2 < keyCount; i2++) {
						if (animationType == 1) {
							AnimationKey key = new AnimationKey(anipData2.ReadSingle(), anipData2.ReadSingle(), anipData2.ReadSingle(), anipData2.ReadSingle());
							a.AddKey(key);
						} else if (animationType == 3) {
							AnimationKey key = new AnimationKey(anipData2.ReadSingle(), anipData2.ReadSingle(), anipData2.ReadSingle(), anipData2.ReadSingle(), -anipData2.ReadSingle());
							a.AddKey(key);
						}
					}
					// Mapping file offset to animation
					int offset = Convert.ToInt32(sca.Arguments[7]);
					if (!animationDict.ContainsKey(offset)) {
						animationDict.Add(offset, a);
					}
					// Check to see if there is any translation
					t.SetTranslation(Convert.ToDouble(sca.Arguments[4], CultureInfo.InvariantCulture), Convert.ToDouble(sca.Arguments[5], CultureInfo.InvariantCulture), Convert.ToDouble(sca.Arguments[6], CultureInfo.InvariantCulture));
					if (!translationDict.ContainsKey(offset)) {
						translationDict.Add(offset, t);
					}
				}
			}
		}

		/// <summary>
		/// Floats are stored column by column: the outer loop is the column and the inner loop is
		/// the row. So floats 12 to 14 land in column 3, which Transform_Mat emits as the
		/// translation.
		/// </summary>
		private void ReadTRAN(int count) {
			transformationList = new List<Transformation>();
			for (int i = 0; i < count; i++) {
				Transformation t = new Transformation();
				double[,] matrix = new double[4, 4];
				for (int mc = 0; mc < 4; mc++) {
					for (int mr = 0; mr < 4; mr++) {
						matrix[mr, mc] = binReader.ReadSingle();
					}
				}
				t.SetMatrix(matrix);
				transformationList.Add(t);
			}
		}
		#endregion

		#region IObjectReader Members

		/// <summary>
		/// Reads the whole file and returns zero or one model, named after the file without its
		/// extension.
		/// </summary>
		public List<ObjectModel> Read(string filename) {
			RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
			RaiseProgressEvent(0);
			binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
			ObjectModel retObj = ReadMDL(binReader.BaseStream.Length);
			binReader.Close();
			List<ObjectModel> retList = new List<ObjectModel>();
			if (retObj != null) {
				retObj.Name = System.IO.Path.GetFileNameWithoutExtension(filename);
				retObj.FilePath = filename;
				retObj.SetAlphaTextures();
				retList.Add(retObj);
			}
			RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
			RaiseProgressEvent(1);
			return retList;
		}
		#endregion
	}
}
