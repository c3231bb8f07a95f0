/*
 * Reads an MDL file in four steps: it checks that the file begins with "MZ", scans for a marker,
 * copies the bytes after it into a memory stream, and decodes them into SCASM commands with
 * BGLDecoder. SCASMReader then turns those commands into object models. Decoder progress is mapped
 * onto the first half of the range and SCASMReader progress onto the second, so listeners see one
 * sweep from 0 to 1. The binReader field is shared: CanRead and Read each open it and close it on
 * their normal path, and LocateStartOfObject relies on Read having opened it. The constructor
 * registers the instance with EventDistributor and the finalizer unregisters it.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectReader
{
      /// <summary>
      /// A reader for MDL7 files (FS2000)
      /// </summary>
      public class MDL7Reader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
      {
            /// <summary>
            /// Both events stay null until something subscribes, which is why every Raise method
            /// checks for null before invoking.
            /// </summary>
            public event EventLogMessage EventLogMessage;
            public event ProgressMessage ProgressMessage;

            /// <summary>
            /// The binary reader used for opening the file
            /// </summary>
            private BinaryReader binReader;

            /// <summary>
            /// Creats a new MD7Reader
            /// </summary>
            public MDL7Reader()
            {
                  EventDistributor.Instance.RegisterComponent(this);
            }

            /// <summary>
            /// Raises an log event
            /// </summary>
            /// <param name="message">The log message</param>
            /// <param name="level">The log level</param>
            private void RaiseLogEvent(String message, EventLogLevel level)
            {
                  if (EventLogMessage != null)
                  {
                        // The source name is fixed and the timestamp is local time taken when the
                        // message is raised.
                        EventLogMessage(message, "MDL7Reader", DateTime.Now, level);
                  }
            }

            /// <summary>
            /// Raises an progress event
            /// </summary>
            /// <param name="progress">The progress made</param>
            private void RaiseProgressEvent(double progress)
            {
                  if (ProgressMessage != null)
                  {
                        ProgressMessage(progress, "Reading MDL7");
                  }
            }

            /// <summary>
            /// Raises an progress event
            /// </summary>
            /// <param name="progress">The progress made</param>
            private void RaiseProgressEventSCASM(double progress, String activity)
            {
                  if (ProgressMessage != null)
                  {
                        // Maps SCASMReader's 0 to 1 progress onto 0.5 to 1, so 0.4 is reported as
                        // 0.7.
                        ProgressMessage(0.5 + progress / 2, activity);
                  }
            }

            /// <summary>
            /// Raises an progress event
            /// </summary>
            /// <param name="progress">The progress made</param>
            private void RaiseProgressEventDecomp(double progress, String activity)
            {
                  if (ProgressMessage != null)
                  {
                        // Maps decoder progress onto 0 to 0.5, so 0.6 is reported as 0.3.
                        ProgressMessage(0 + progress / 2, activity);
                  }
            }


            /// <summary>
            /// Removes all references before deletion.
            /// </summary>
            ~MDL7Reader()
            {
                  // This mirrors the registration made in the constructor.
                  EventDistributor.Instance.UnRegisterComponent(this);
            }

            /// <summary>
            /// Returns the extensions supported by this reader
            /// </summary>
            /// <returns>A list of extensions</returns>
            public string[] GetExtension()
            {
                  // The single extension is given in upper case and without a dot.
                  String[] ext = new String[1];
                  ext[0] = "MDL";
                  return ext;
            }

            /// <summary>
            /// Gets the description of the format of this reader
            /// </summary>
            /// <returns>A list of descriptions</returns>
            public string[] GetDescription()
            {
                  String[] desc = new String[1];
                  desc[0] = "FS98/FS2000 MDL object";
                  return desc;
            }

            /// <summary>
            /// Checks if a file can be processed with this reader by checking the header of the file
            /// </summary>
            /// <param name="filename">The filename</param>
            /// <returns>True if the file can be processed, false otherwise</returns>
            public bool CanRead(string filename)
            {
                  // The name check lowercases the filename and looks for a substring, so ".MDL"
                  // matches and so does any name that contains ".mdl" anywhere.
                  String filenameLower = filename.ToLower();
                  if (filenameLower.Contains(".mdl"))
                  {
                        binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);

                        String mz = new String(binReader.ReadChars(2));
                        binReader.Close();
                        // A file shorter than two bytes yields fewer characters, so the comparison
                        // fails and the file is rejected.
                        if (mz == "MZ")
                        {
                              return true;
                        }
                        else
                        {
                              return false;
                        }
                  }
                  else
                  {
                        return false;
                  }
            }

            public void CleanUp()
            {
                  // The null check lets CleanUp run before any read or more than once.
                  if (binReader != null)
                  {
                        binReader.Close();
                  }
                  binReader = null;
            }

            /// <summary>
            /// Reads an MD7 model from a given file.
            /// </summary>
            /// <param name="filename">The filename</param>
            /// <returns>A list of models read from file</returns>
            public List<ObjectModel> Read(String filename)
            {
                  List<ObjectModel> result = new List<ObjectModel>();
                  RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
                  RaiseProgressEvent(0);
                  // The file is reopened here even if CanRead ran first, because CanRead closes
                  // its reader before returning.
                  binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
                  LocateStartOfObject();
                  MemoryStream ms = new MemoryStream();
                  // Everything after the marker is taken, so a 5000-byte file with the position at
                  // 120 gives 4880 bytes.
                  int num = (int)(binReader.BaseStream.Length - binReader.BaseStream.Position);
                  ms.Write(binReader.ReadBytes(num), 0, num);
                  binReader.Close();
                  BGLDecoder d = new BGLDecoder();
                  // The decoder's handler is the halving variant, so decoding fills the first half
                  // of the progress range.
                  d.ProgressMessage += new ProgressMessage(RaiseProgressEventDecomp);
                  List<SCASMCommand> commands = d.DecodeMemoryStream(ms);
                  ObjectReaderSetting settings = new ObjectReaderSetting();
                  if (settings.DebugMode)
                  {
                        foreach (SCASMCommand cmd in commands)
                        {
                              // Builds one log line per command, so a command "Points" with
                              // arguments "1" and "2" becomes "Points( 1 2 )".
                              String line = cmd.Command;
                              if (cmd.Arguments != null && cmd.Arguments.Count > 0)
                              {
                                    line += "( ";
                                    foreach (String arg in cmd.Arguments)
                                    {
                                          line = line + arg + " ";
                                    }
                                    line += ")";
                              }
                              RaiseLogEvent(line, EventLogLevel.Information);
                        }
                  }
                  // An empty command list skips model building, but the finish message and full
                  // progress are still raised and an empty list is returned.
                  if (commands.Count > 0)
                  {
                        SCASMReader reader = new SCASMReader();
                        reader.ProgressMessage += new ProgressMessage(RaiseProgressEventSCASM);
                        // Only the first returned model is used, and any others are dropped.
                        List<ObjectModel> objects = reader.ProcessCommandList(commands, false);
                        if (objects.Count > 0)
                        {
                              objects[0].CleanUp();
                              // The model is kept only if parts remain after CleanUp. It is then
                              // named after the file without its extension.
                              if (objects[0].ModelPartList.Count > 0)
                              {
                                    objects[0].Name = Path.GetFileNameWithoutExtension(filename);
                                    objects[0].FilePath = filename;
                                    objects[0].SetAlphaTextures();
                                    result.Add(objects[0]);
                              }

                        }
                  }
                  RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
                  RaiseProgressEvent(1);
                  return result;
            }

            private void LocateStartOfObject()
            {
                  // Seeks back to the start of the stream before scanning.
                  binReader.BaseStream.Position = 0;
                  // The scan reads 16-bit little-endian words two bytes at a time, so the marker
                  // is found only when it starts at an even offset.
                  int last = binReader.ReadInt16();
                  int current = 0;
                  while (binReader.BaseStream.Position < binReader.BaseStream.Length)
                  {
                        current = binReader.ReadInt16();
                        // The marker is the word 0x76 followed directly by the word 0x3a. If it
                        // never appears, the loop ends at the end of the stream.
                        if (last == 0x76 && current == 0x3a)
                        {
                              break;
                        }
                        last = current;
                  }
                  // Advances the stream past the ten bytes after the marker, so Read copies from
                  // the position that follows them.
                  byte[] data = binReader.ReadBytes(10);
            }
      }
}
