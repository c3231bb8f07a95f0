/*
 * Reads a KMZ archive into a list of 3D object models, each named after the archive file. Read
 * extracts the archive into a fresh temporary folder, then passes each top-level KML file to
 * ParseKML and each top-level DAE file to ReadDAEFile, and both add to the shared objs list.
 * ParseKML also adds one ObjectPlacement to places for each KML Model element and loads the DAE
 * file that the Model's Link names. Read then attaches the first placement to the first model. The
 * objs and places lists last from Read until CleanUp, so Read must run first, and calls are not
 * meant to overlap.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using Ionic.Zip;
using System.Xml;
using System.Globalization;

namespace EvviRex.ObjectReader
{
      /// <summary>
      /// Registered with the event distributor from construction, so its log and progress events
      /// reach listeners; the finalizer removes the registration.
      /// </summary>
      class KMZReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
      {
            public event EventLogMessage EventLogMessage;
            public event ProgressMessage ProgressMessage;


            /// <summary>
            /// The model that will be returned
            /// </summary>
            private List<ObjectModel> objs;
            /// <summary>
            /// Placements gathered from KML Model elements in document order; Read uses only the
            /// first.
            /// </summary>
            private List<ObjectPlacement> places;

            /// <summary>
            /// Creates a new KMZ reader
            /// </summary>
            public KMZReader()
            {
                  EventDistributor.Instance.RegisterComponent(this);
            }

            /// <summary>
            /// Tags the message with this reader's name and the current local time; nothing is sent
            /// when no handler is attached.
            /// </summary>
            private void RaiseLogEvent(String message, EventLogLevel level)
            {
                  if (EventLogMessage != null)
                  {
                        EventLogMessage(message, "KMZReader", DateTime.Now, level);
                  }
            }

            /// <summary>
            /// Read raises only 0 at its start and 1 at its end, with no values in between.
            /// </summary>
            private void RaiseProgressEvent(double progress)
            {
                  if (ProgressMessage != null)
                  {
                        ProgressMessage(progress, "Reading KMZ");
                  }
            }

            /// <summary>
            /// Cleans the reader, by removing all references to objects.
            /// </summary>
            ~KMZReader()
            {
                  EventDistributor.Instance.UnRegisterComponent(this);
            }

            public string[] GetExtension()
            {
                  String[] ext = new String[1];
                  ext[0] = "KMZ";
                  return ext;
            }

            public string[] GetDescription()
            {
                  String[] desc = new String[1];
                  desc[0] = "Google Earth KMZ object";
                  return desc;
            }

            public bool CanRead(string filename)
            {
                  // Matches ".kmz" anywhere in the lowered name, not only at the end, so
                  // "a.kmz.bak" also returns true.
                  String filenameLower = filename.ToLower();
                  if (filenameLower.Contains(".kmz"))
                  {
                        return true;
                  }
                  return false;
            }

            public void CleanUp()
            {
                  objs = null;
                  places = null;
            }

            /// <summary>
            /// Deletes any existing folder of this name, with its contents, before recreating it,
            /// so files left by an earlier Read are not scanned again.
            /// </summary>
            private static String EnsureTempFolderExists()
            {
                  String path = Path.GetTempPath() + "ModelConverterX";
                  if (Directory.Exists(path))
                  {
                        Directory.Delete(path, true);
                  }
                  Directory.CreateDirectory(path);
                  return path;
            }

            private static bool IsInsideFolder(String folder, String entryName)
            {
                  // Trimming and then appending one separator makes the prefix test stop at a
                  // folder boundary: a root ending in "ModelConverterX\" does not match a target
                  // inside "ModelConverterX2\".
                  String root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                  // GetFullPath resolves ".." segments, so an entry "../x.dae" resolves to a path
                  // beside the folder and fails the prefix test.
                  String target = Path.GetFullPath(Path.Combine(root, entryName));
                  return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Each model from the DAE file gets the given name, replacing the name DAEReader gave
            /// it, and is added to objs, so objs must already exist (Read creates it).
            /// </summary>
            private void ReadDAEFile(String filename, String name)
            {
                  DAEReader d = new DAEReader();
                  List<ObjectModel> model = d.Read(filename);
                  foreach (ObjectModel m in model)
                  {
                        m.Name = name;
                        objs.Add(m);
                  }
            }

            public List<ObjectModel> Read(String filename)
            {
                  RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
                  RaiseProgressEvent(0);

                  // New lists on each call, so a second Read discards the results of the first.
                  objs = new List<ObjectModel>();
                  places = new List<ObjectPlacement>();
                  String path = EnsureTempFolderExists();
                  ZipFile zf = ZipFile.Read(filename);
                  // Keeps the archive's folder structure on extract, so relative hrefs in KML
                  // files still point at the extracted files.
                  zf.FlattenFoldersOnExtract = false;
                  foreach (ZipEntry entry in zf)
                  {
                        // An entry whose resolved path falls outside the extraction folder is not
                        // written; it is logged as a warning instead.
                        if (IsInsideFolder(path, entry.FileName))
                        {
                              entry.Extract(path);
                        }
                        else
                        {
                              RaiseLogEvent("Skipped archive entry outside the extraction folder: " + entry.FileName, EventLogLevel.Warning);
                        }
                  }
                  zf.Dispose();
                  // Only files directly in the folder are scanned; DAE files in subfolders are
                  // loaded only when a KML Link points at them.
                  foreach (String file in Directory.GetFiles(path))
                  {
                        // The name comes from the archive, not the entry, so every model gets the
                        // same name, e.g. "house" for "C:\in\house.kmz".
                        String name = Path.GetFileNameWithoutExtension(filename);
                        if (Path.GetExtension(file).ToLower() == ".kml")
                        {
                              ParseKML(file, name);
                        }
                        else if (Path.GetExtension(file).ToLower() == ".dae")
                        {
                              ReadDAEFile(file, name);
                        }
                  }
                  // Only the first placement and the first model are paired, and nothing is
                  // assigned when no KML Model element was found.
                  if (places.Count > 0 && objs.Count > 0)
                  {
                        objs[0].Placement = places[0];
                  }
                  RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
                  RaiseProgressEvent(1);
                  return objs;
            }

            private void ParseKML(String f, String name)
            {
                  // The file is queried once for each KML namespace; a pass whose namespace does
                  // not match the file's elements selects no nodes and adds nothing.
                  ParseKML(f, "http://earth.google.com/kml/2.1", name);
                  ParseKML(f, "http://www.opengis.net/kml/2.2", name);
            }

            private void ParseKML(String f, String ns, String name)
            {
                  XmlDocument doc = new XmlDocument();
                  // With a null resolver, Load does not fetch external resources that the file
                  // references, such as a DTD.
                  doc.XmlResolver = null;
                  doc.Load(f);
                  XmlElement docEl = doc.DocumentElement;

                  XmlNamespaceManager mm = new XmlNamespaceManager(doc.NameTable);
                  mm.AddNamespace("ns", ns);
                  // Searches only Folder elements that are direct children of the root, and
                  // Placemark and Model only as direct children of those; elements elsewhere are
                  // ignored.
                  XmlNodeList folders = docEl.SelectNodes("ns:Folder", mm);
                  foreach (XmlNode folder in folders)
                  {
                        XmlNodeList placemarks = folder.SelectNodes("ns:Placemark", mm);
                        foreach (XmlNode place in placemarks)
                        {
                              XmlNodeList models = place.SelectNodes("ns:Model", mm);
                              foreach (XmlNode model in models)
                              {
                                    XmlNode location = model.SelectSingleNode("ns:Location", mm);
                                    // Invariant culture parses "52.5" as 52.5 whatever decimal
                                    // separator the machine's locale uses.
                                    double lat = Convert.ToDouble(location.SelectSingleNode("ns:latitude", mm).InnerText, CultureInfo.InvariantCulture);
                                    double lon = Convert.ToDouble(location.SelectSingleNode("ns:longitude", mm).InnerText, CultureInfo.InvariantCulture);
                                    ObjectPlacement pos = new ObjectPlacement(lat, lon);
                                    pos.Altitude = Convert.ToDouble(location.SelectSingleNode("ns:altitude", mm).InnerText, CultureInfo.InvariantCulture);
                                    XmlNode rot = model.SelectSingleNode("ns:Orientation", mm);
                                    if (rot != null)
                                    {
                                          pos.Heading = Convert.ToDouble(rot.SelectSingleNode("ns:heading", mm).InnerText, CultureInfo.InvariantCulture);
                                          // The KML tilt value is stored as Pitch.
                                          pos.Pitch = Convert.ToDouble(rot.SelectSingleNode("ns:tilt", mm).InnerText, CultureInfo.InvariantCulture);
                                          pos.Roll = Convert.ToDouble(rot.SelectSingleNode("ns:roll", mm).InnerText, CultureInfo.InvariantCulture);
                                    }
                                    XmlNode scale = model.SelectSingleNode("ns:Scale", mm);
                                    if (scale != null)
                                    {
                                          // Only the x component of Scale is read, and it is used
                                          // as one uniform factor.
                                          pos.Scale = Convert.ToDouble(scale.SelectSingleNode("ns:x", mm).InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The placement is added before the link is read, so it is
                                    // kept even when its model is on the web and not loaded.
                                    places.Add(pos);
                                    XmlNode link = model.SelectSingleNode("ns:Link", mm);
                                    String path = link.SelectSingleNode("ns:href", mm).InnerText;
                                    // A relative href is resolved against the KML file's folder,
                                    // e.g. "models/house.dae" beside "doc.kml"; an href starting
                                    // with "http:" is logged as an error and not read.
                                    if (!path.StartsWith("http:"))
                                    {
                                          ReadDAEFile(Path.Combine(Path.GetDirectoryName(f), path), name);
                                    }
                                    else
                                    {
                                          RaiseLogEvent("KMZ files that reference models from the web are not supported", EventLogLevel.Error);
                                    }
                              }
                        }
                  }
            }
      }
}
