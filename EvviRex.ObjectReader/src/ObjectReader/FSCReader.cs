/*
 * Reads a binary FSC file into one ObjectModel. IsSupportedVersion opens the file once to check
 * the header and closes it. Read then reopens the file, and ReadFSCADDoc walks it strictly in file
 * order: header, material list, texture list, then objects made of parts made of polygons.
 * ReadObject sets activeLOD, and ReadPart sets localRoot, vertexList and the axis fields.
 * ReadPolygon and ReadKey then use those fields, so each object and part must be read fully before
 * the next one starts. Once every object is read, BuildHierarchy links parts to their parents by
 * name, and UpdateLODs turns derived LOD values into distances.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;
using System.Xml;

namespace EvviRex.ObjectReader
{
      /// <summary>
      /// A reader for FSC files (OpenFS)
      /// </summary>
      internal class FSCReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
      {
            public event EventLogMessage EventLogMessage;
            public event ProgressMessage ProgressMessage;

            /// <summary>
            /// The binary reader used to parse the data.
            /// </summary>
            private BinaryReader fscReader;
            /// <summary>
            /// The model that will be returned.
            /// </summary>
            private ObjectModel mObj;
            /// <summary>
            /// Child of the model root that carries the axes transform and, for files in feet, the
            /// scale. Parts whose parent name is empty or unresolved are attached here.
            /// </summary>
            private SceneGraphNode attachRoot;
            /// <summary>
            /// Every part node in the order read, so BuildHierarchy can attach each one exactly
            /// once.
            /// </summary>
            private List<SceneGraphNode> partList;
            /// <summary>
            /// Both dictionaries are keyed by the part node and are filled together in ReadPart, so
            /// every node in partList has an entry in each.
            /// </summary>
            private Dictionary<SceneGraphNode, String> nameDict;
            private Dictionary<SceneGraphNode, String> parentDict;
            /// <summary>
            /// Set by ReadObject and used by ReadPolygon for every polygon of every part of that
            /// object.
            /// </summary>
            private int activeLOD;
            /// <summary>
            /// Holds only LOD values computed from distance and screen size, without duplicates.
            /// LOD values taken from names or the default are not in this list.
            /// </summary>
            private List<int> lodValues;
            /// <summary>
            /// Node of the part currently being read. ReadPolygon files its triangles under it.
            /// </summary>
            private SceneGraphNode localRoot;
            /// <summary>
            /// Vertices of the current part only. Polygon vertex indices refer to this list.
            /// </summary>
            private List<Vertex> vertexList;
            /// <summary>
            /// Kept in fields because ReadKey needs them to express animation keys relative to the
            /// part axis.
            /// </summary>
            private Vector3d axisLocation;
            private Vector3d axisRotation;

            /// <summary>
            /// Allowed units for objects
            /// </summary>
            private enum FSC_unit
            {
                  /// <summary>
                  /// Read as an Int32 in ReadFSCADDoc. Only FOOT triggers scaling, so any other
                  /// stored value is handled as meters.
                  /// </summary>
                  METER = 0,
                  FOOT
            }

            /// <summary>
            /// Creats a new FSC reader.
            /// </summary>
            public FSCReader()
            {
                  // The component is registered here and unregistered only in the finalizer, so it
                  // stays known to EventDistributor for as long as the object is alive.
                  EventDistributor.Instance.RegisterComponent(this);
            }

            private void RaiseLogEvent(String message, EventLogLevel level)
            {
                  if (EventLogMessage != null)
                  {
                        EventLogMessage(message, "FSCReader", DateTime.Now, level);
                  }
            }

            private void RaiseProgressEvent(double progress)
            {
                  if (ProgressMessage != null)
                  {
                        ProgressMessage(progress, "Reading FSC");
                  }
            }

            /// <summary>
            /// Cleans the reader, by removing all references to objects.
            /// </summary>
            ~FSCReader()
            {
                  EventDistributor.Instance.UnRegisterComponent(this);
            }

            public string[] GetExtension()
            {
                  string[] ext = new String[1];
                  ext[0] = "FSC";
                  return ext;
            }

            public string[] GetDescription()
            {
                  String[] desc = new String[1];
                  desc[0] = "FSDS object";
                  return desc;
            }

            /// <summary>
            /// The test looks for ".fsc" anywhere in the lower-cased name rather than only at the
            /// end, so "model.fsc.bak" also returns true.
            /// </summary>
            public bool CanRead(string filename)
            {
                  String filenameLower = filename.ToLower();
                  if (filenameLower.Contains(".fsc"))
                  {
                        return true;
                  }
                  return false;
            }

            /// <summary>
            /// ReadObjectList creates the collections again, so the reader can read another file
            /// after this.
            /// </summary>
            public void CleanUp()
            {
                  if (fscReader != null)
                  {
                        fscReader.Close();
                  }
                  fscReader = null;
                  mObj = null;
                  fscReader = null;
                  attachRoot = null;
                  partList = null;
                  nameDict = null;
                  parentDict = null;
                  localRoot = null;
                  vertexList = null;
                  axisLocation = null;
                  axisRotation = null;
                  lodValues = null;
            }

            /// <summary>
            /// Checks if the file can be parsed by this reader.
            /// </summary>
            /// <param name="filename">The filename string</param>
            /// <returns>True if the file is supported by this reader, false otherwise</returns>
            private bool IsSupportedVersion(String filename)
            {
                  bool result = false;
                  // BinaryReader.ReadString expects a length prefix followed by that many bytes,
                  // which ASCII decodes one per character.
                  fscReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), System.Text.Encoding.ASCII);
                  // "FSCAD" has five characters, so a valid header starts with a length prefix of
                  // 5. Peeking does not consume it, so the following ReadString still sees the
                  // full string.
                  if (fscReader.PeekChar() == 0x05)
                  {
                        if (fscReader.ReadString() == "FSCAD")
                        {
                              // The revision is read only to advance the stream.
                              int version = fscReader.ReadInt32();
                              int revision = fscReader.ReadInt32();
                              if (version >= 2)
                              {
                                    result = true;
                              }
                              else
                              {
                                    RaiseLogEvent("FSC files prior to version 2 are not supported", EventLogLevel.Error);
                              }
                        }
                        else
                        {
                              RaiseLogEvent("The FSC file is from a not supported version", EventLogLevel.Error);
                        }
                  }
                  else
                  {
                        RaiseLogEvent("The FSC file is from a not supported version", EventLogLevel.Error);
                  }
                  // The reader is closed whether or not the check passed. Read opens the file
                  // again, so ReadFSCADDoc starts at the first byte and rereads this header.
                  fscReader.Close();
                  return result;
            }

            /// <summary>
            /// Reads an FSC object from a given location.
            /// </summary>
            /// <param name="filename">The filename</param>
            /// <returns>A list of objects from that file</returns>
            public List<ObjectModel> Read(String filename)
            {
                  // The start and end log messages and progress values 0 and 1 are raised even
                  // when the version check fails, in which case the returned list is empty.
                  RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
                  RaiseProgressEvent(0);

                  List<ObjectModel> result = new List<ObjectModel>();
                  if (IsSupportedVersion(filename))
                  {
                        fscReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), System.Text.Encoding.ASCII);
                        ObjectModel mdl = ReadFSCADDoc();
                        fscReader.Close();

                        if (mdl != null)
                        {
                              // For example, "C:\models\plane.fsc" gives the name "plane".
                              mdl.Name = Path.GetFileNameWithoutExtension(filename);
                              mdl.FilePath = filename;
                              result.Add(mdl);
                        }
                  }

                  RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
                  RaiseProgressEvent(1.0);
                  return result;
            }

            private ObjectModel ReadFSCADDoc()
            {
                  // The header fields are read again only to move past them. Their order must
                  // match the file layout exactly, or every later read is misaligned.
                  fscReader.ReadString();          //name => e.g. "FSCAD_17E53C0"
                  fscReader.ReadInt32();           //version
                  fscReader.ReadInt32();           //revision
                  fscReader.ReadString();          //aircraft
                  fscReader.ReadString();          //author name
                  fscReader.ReadString();          //email
                  fscReader.ReadString();          //date
                  fscReader.ReadDouble();          //pitch angle
                  FSC_unit unit = (FSC_unit)fscReader.ReadInt32();
                  fscReader.ReadString();          //comment
                  // Both lists are read only to advance the stream, and their return values are
                  // discarded. Each polygon carries its own inline material and texture records.
                  ReadMaterialList();
                  ReadTextureList();
                  return ReadObjectList(unit);
            }

            private ObjectModel ReadObjectList(FSC_unit unit)
            {
                  mObj = new ObjectModel();
                  // The root holds attachRoot, and attachRoot holds every part node, either
                  // directly or through its parent part.
                  SceneGraphNode rootNode = new SceneGraphNode();
                  mObj.RootNode = rootNode;

                  attachRoot = new SceneGraphNode();
                  partList = new List<SceneGraphNode>();
                  nameDict = new Dictionary<SceneGraphNode, String>();
                  parentDict = new Dictionary<SceneGraphNode, String>();
                  lodValues = new List<int>();
                  attachRoot.AddTransformToFSAxes();
                  rootNode.Children.Add(attachRoot);
                  // One foot is 0.3048 m, so a vertex stored 10 units from the origin ends up
                  // 3.048 m away. The scale is added to attachRoot after the axes transform.
                  if (unit == FSC_unit.FOOT)
                  {
                        Transformation scale = new Transformation();
                        scale.SetScale(0.3048d, 0.3048d, 0.3048d);
                        attachRoot.Transform.Add(scale);
                  }


                  // With zero objects, the model holds only the root and attachRoot.
                  int numObjects = fscReader.ReadInt32();
                  for (int i = 0; i < numObjects; i++)
                  {
                        ReadObject();
                  }

                  // The hierarchy is built only after all objects are read, because a part may
                  // name a parent that appears later in the file.
                  BuildHierarchy();
                  // UpdateLODs uses the model's bounding box, so it must run after all triangles
                  // have been added.
                  UpdateLODs();

                  mObj.CleanUp();
                  return mObj;
            }

            /// <summary>
            /// Converts the values that ReadObject computed as 1,000,000 × screenSize / lastDist
            /// into distances scaled by the model size.
            /// </summary>
            private void UpdateLODs()
            {
                  // For example, a bounding radius of 10 gives 24.5.
                  double radius = 2.45 * mObj.GetBoundingBox().Radius;
                  foreach (int lod in lodValues)
                  {
                        // With radius 24.5 and lod 200000, this gives 24.5 × 200000 / 1,000,000 =
                        // 4.9, truncated to 4.
                        int newDist = (int)(radius * lod / 1000000d);
                        mObj.MoveLOD(lod, newDist);
                  }
            }

            /// <summary>
            /// For each part, this searches nameDict for a node whose name equals the part's parent
            /// name. The search is linear, so the total cost grows with the square of the part
            /// count. When several parts share a name, the first match met while enumerating the
            /// dictionary becomes the parent.
            /// </summary>
            private void BuildHierarchy()
            {
                  foreach (SceneGraphNode node in partList)
                  {
                        // This lookup cannot miss, because ReadPart adds every node in partList to
                        // parentDict.
                        String parentName = parentDict[node];
                        bool foundParent = false;
                        // A part with an empty parent name is a top-level part and goes straight
                        // under attachRoot.
                        if (parentName != String.Empty)
                        {
                              foreach (KeyValuePair<SceneGraphNode, String> entry in nameDict)
                              {
                                    if (entry.Value == parentName)
                                    {
                                          entry.Key.Children.Add(node);
                                          foundParent = true;
                                          break;
                                    }
                              }
                              // An unmatched parent name does not stop the part from loading; it
                              // is attached at the top level instead.
                              if (!foundParent)
                              {
                                    attachRoot.Children.Add(node);
                              }
                        }
                        else
                        {
                              attachRoot.Children.Add(node);
                        }
                  }
            }

            /// <summary>
            /// Every field up to the LOD fields is read only to keep the stream aligned. The LOD
            /// chosen here applies to all parts that follow within this object.
            /// </summary>
            private void ReadObject()
            {
                  fscReader.ReadInt16();           //doubleSide
                  fscReader.ReadString();          //noshadow_cast
                  fscReader.ReadString();          //noshadow_receive
                  fscReader.ReadString();          //noShadow
                  fscReader.ReadString();          //nominimpact
                  fscReader.ReadInt32();           //tcas coefficient
                  fscReader.ReadString();          //group
                  fscReader.ReadString();          //comment
                  fscReader.ReadDouble();          //minimum pixel size for lod
                  fscReader.ReadInt16();           //visibility type
                  fscReader.ReadInt32();           //distance outer
                  fscReader.ReadInt32();           //distance inner
                  fscReader.ReadInt32();           //distance middle
                  String name = fscReader.ReadString();      //lod name
                  fscReader.ReadInt32();           //lod area
                  int lastDist = fscReader.ReadInt32();      //lod last dist
                  int screenSize = fscReader.ReadInt32();    //lod screen size
                  // The number after the last "LOD_" becomes the LOD. For example, "Hull_LOD_50"
                  // splits into "Hull_" and "50", giving 50. Trailing text that is not a number
                  // makes Convert.ToInt32 throw a FormatException.
                  if (name.Contains("LOD_"))
                  {
                        String[] split = { "LOD_" };
                        String[] vals = name.Split(split, StringSplitOptions.RemoveEmptyEntries);
                        activeLOD = Convert.ToInt32(vals[vals.Length - 1]);
                  }
                  else if (lastDist != 0 && screenSize != 0)
                  {
                        // Integer arithmetic: screenSize 20 and lastDist 100 give 1,000,000 × 20 /
                        // 100 = 200000. UpdateLODs later scales this value back into a distance.
                        activeLOD = 1000000 * screenSize / lastDist;
                        if (!lodValues.Contains(activeLOD))
                        {
                              lodValues.Add(activeLOD);
                        }
                  }
                  else
                  {
                        // Used when the name has no "LOD_" and either distance or screen size is
                        // zero.
                        activeLOD = 100;
                  }

                  int numParts = fscReader.ReadInt32();
                  for (int i = 0; i < numParts; i++)
                  {
                        ReadPart();
                  }
            }

            /// <summary>
            /// Reads one part record. Only the axis location and rotation, the name, the parent
            /// name, the geometry and the animation keys are used; every other field is read only
            /// to stay aligned.
            /// </summary>
            private void ReadPart()
            {
                  fscReader.ReadUInt32();       //color
                  axisLocation = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
                  axisRotation = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
                  fscReader.ReadInt32();        //axis model
                  // Both scale vectors are read only to advance the stream.
                  Vector3d axisScale = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
                  Vector3d showScale = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
                  fscReader.ReadInt32();        //axis act
                  fscReader.ReadInt32();        //axis shadow
                  fscReader.ReadInt32();        //part hid
                  fscReader.ReadInt32();        //part create
                  fscReader.ReadInt32();        //animation
                  fscReader.ReadDouble();       //poly weighting
                  String name = fscReader.ReadString();         //name
                  String parentname = fscReader.ReadString();   //parentname
                  fscReader.ReadUInt32();       //norender
                  fscReader.ReadInt32();        //showbbox
                  fscReader.ReadInt32();        //showface
                  fscReader.ReadInt32();        //smoothface
                  fscReader.ReadInt32();        //hold
                  fscReader.ReadInt32();        //autohold
                  fscReader.ReadInt32();        //shiny
                  fscReader.ReadInt32();        //no z write
                  fscReader.ReadInt32();        //no z test
                  fscReader.ReadUInt16();       //blend type
                  fscReader.ReadInt32();        //blend src
                  fscReader.ReadInt32();        //blend dst
                  fscReader.ReadString();       //contents
                  fscReader.ReadInt32();        //mass arrow
                  fscReader.ReadInt32();        //angular accel arrow

                  // The node is registered before the geometry is read, because ReadPolygon adds
                  // triangles for localRoot through mObj.GetPart.
                  localRoot = new SceneGraphNode();
                  Transformation transform = new Transformation();
                  partList.Add(localRoot);
                  nameDict.Add(localRoot, name);
                  parentDict.Add(localRoot, parentname);

                  // A fresh list for each part, so polygon indices refer only to this part's
                  // vertices.
                  vertexList = new List<Vertex>();
                  int numVertex = fscReader.ReadInt32();
                  for (int i = 0; i < numVertex; i++)
                  {
                        vertexList.Add(ReadVertex());
                  }

                  int numFaces = fscReader.ReadInt32();
                  for (int i = 0; i < numFaces; i++)
                  {
                        ReadPolygon();
                  }

                  // Each part record is followed by exactly seven texture records, read and
                  // discarded here.
                  for (int i = 0; i < 7; i++)
                  {
                        ReadTexture();
                  }

                  fscReader.ReadInt32();        //bad vertex size
                  ReadPreset();
                  Animation acRot = new Animation();
                  Animation acTrans = new Animation();

                  int numKeys = fscReader.ReadInt32();
                  for (int i = 0; i < numKeys; i++)
                  {
                        AnimationKey kT, kR;
                        // A single key can yield a translation, a rotation, both or neither,
                        // depending on which elements its XML holds.
                        ReadKey(out kT, out kR);
                        if (kT != null)
                        {
                              acTrans.AddKey(kT);
                        }
                        if (kR != null)
                        {
                              acRot.AddKey(kR);
                        }
                  }
                  // The part always gets its axis location as a translation, even when it is
                  // animated.
                  transform.SetTranslation(axisLocation);
                  // When rotation keys exist, ReadKey has already added axisRotation into each
                  // key, so the static rotation is left out.
                  if (acRot.Keys.Count == 0)
                  {
                        transform.SetRotationByAxis(axisRotation.x, -axisRotation.y, axisRotation.z);
                  }
                  // The transforms are added in this order: static transform, translation
                  // animation, then rotation animation. Empty animations are not added.
                  localRoot.Transform.Add(transform);
                  if (acTrans.Keys.Count > 0)
                  {
                        localRoot.Transform.Add(acTrans);
                  }

                  if (acRot.Keys.Count > 0)
                  {
                        localRoot.Transform.Add(acRot);
                  }

                  // The extra block comes last in a part record, so it must be read after the
                  // animation keys.
                  ReadExtra();
            }

            private void ReadExtra()
            {
                  int numExtra = fscReader.ReadInt32();
                  for (int i = 0; i < numExtra; i++)
                  {
                        // ReadByte gives 0 to 255, so each extra string holds at most 255
                        // characters. The text is read and discarded.
                        int n = fscReader.ReadByte();
                        String strp = new String(fscReader.ReadChars(n));
                  }
            }

            /// <summary>
            /// Parses one key stored as a byte-length-prefixed XML fragment. The Frame attribute of
            /// AnimKey sets the time for Coord and Rot elements that follow; if either comes first,
            /// it uses frame 0. When an element repeats, the last one wins.
            /// </summary>
            private void ReadKey(out AnimationKey kt, out AnimationKey kr)
            {
                  int n = fscReader.ReadByte();
                  String strp = new String(fscReader.ReadChars(n));
                  XmlTextReader xReader = new XmlTextReader(new StringReader(strp));
                  // With no resolver, the reader does not fetch external resources referenced by
                  // the XML.
                  xReader.XmlResolver = null;
                  kr = null;
                  kt = null;
                  double frame = 0;
                  while (xReader.Read())
                  {
                        if (xReader.Name == "AnimKey")
                        {
                              frame = Convert.ToDouble(xReader.GetAttribute("Frame"), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (xReader.Name == "Coord")
                        {
                              double x = Convert.ToDouble(xReader.GetAttribute("X"), System.Globalization.CultureInfo.InvariantCulture);
                              double y = Convert.ToDouble(xReader.GetAttribute("Y"), System.Globalization.CultureInfo.InvariantCulture);
                              double z = Convert.ToDouble(xReader.GetAttribute("Z"), System.Globalization.CultureInfo.InvariantCulture);
                              // Stored positions are absolute, so they are made relative to the
                              // part axis. For example, X=5 with an axis X of 2 gives 3.
                              Vector3d pos = new Vector3d(x, y, z) - axisLocation;
                              kt = new AnimationKey(frame, pos.x, pos.y, pos.z);
                        }
                        else if (xReader.Name == "Rot")
                        {
                              double x = Convert.ToDouble(xReader.GetAttribute("X"), System.Globalization.CultureInfo.InvariantCulture);
                              double y = Convert.ToDouble(xReader.GetAttribute("Y"), System.Globalization.CultureInfo.InvariantCulture);
                              double z = Convert.ToDouble(xReader.GetAttribute("Z"), System.Globalization.CultureInfo.InvariantCulture);
                              // Stored rotations are relative to the axis rotation, so it is added
                              // first and the X angle is then negated. For example, X=10 with an
                              // axis X of 5 gives -15.
                              Vector3d rot = new Vector3d(x, y, z) + axisRotation;
                              rot.x = -rot.x;
                              kr = new AnimationKey(frame, rot);
                        }
                  }
            }

            /// <summary>
            /// Preset strings use the same byte-length layout as extras and are discarded.
            /// </summary>
            private void ReadPreset()
            {
                  int numPresets = fscReader.ReadInt32();
                  for (int i = 0; i < numPresets; i++)
                  {
                        int n = fscReader.ReadByte();
                        String strp = new String(fscReader.ReadChars(n));
                  }
            }

            private void ReadPolygon()
            {
                  // Progress is the stream position as a fraction of the file length, raised once
                  // per polygon.
                  RaiseProgressEvent((double)fscReader.BaseStream.Position / (double)fscReader.BaseStream.Length);
                  Polygon p = new Polygon();
                  // A leading vertex record is read and discarded.
                  ReadVertex();                       //another vertex
                  Material mat = ReadMaterial();
                  fscReader.ReadInt32();              //normal draw threshold
                  fscReader.ReadDouble();             //normal draw distance
                  fscReader.ReadInt32();              //normalRender
                  fscReader.ReadInt32();              //Face Draw
                  fscReader.ReadInt32();              //face normal draw
                  int numVertices = fscReader.ReadInt32();
                  List<Vertex> vertices = new List<Vertex>();
                  for (int i = 0; i < numVertices; i++)
                  {
                        // An index outside this part's vertexList throws. Copying lets each
                        // polygon set its own texture coordinates without changing a vertex shared
                        // with other polygons.
                        vertices.Add(vertexList[fscReader.ReadInt32()].Copy());
                  }
                  fscReader.ReadInt32();        //normals
                  Vector3d normal = ReadVector();
                  normal.Type = Vector3d.VectorType.Normal;
                  // Null when the record holds an empty filename.
                  String texture = ReadTexture();
                  fscReader.ReadInt32();        //colors
                  // The coordinate count may differ from the vertex count. Extra pairs are
                  // skipped, and vertices beyond the count keep their TexCoor unchanged.
                  int numTextureCoordinates = fscReader.ReadInt32();
                  for (int i = 0; i < numTextureCoordinates; i++)
                  {
                        if (i < numVertices)
                        {
                              // Each stored integer is divided by 16384, so 8192 becomes 0.5 and
                              // 16384 becomes 1.0.
                              vertices[i].TexCoor.x = fscReader.ReadInt32() / 16384d;
                              vertices[i].TexCoor.y = fscReader.ReadInt32() / 16384d;
                        }
                        else
                        {
                              fscReader.ReadInt32();
                              fscReader.ReadInt32();
                        }
                  }

                  fscReader.ReadInt32();      //bad uv size

                  // A polygon with no vertices is still read in full, so the stream stays aligned,
                  // but it adds no triangles.
                  if (numVertices > 0)
                  {
                        foreach (Vertex v in vertices)
                        {
                              p.AddVertex(v);
                        }
                        p.SetNormal(normal, false);
                        if (texture != null)
                        {
                              // The texture goes on this polygon's own material instance, read
                              // inline above.
                              mat.Texture = new Texture(texture);
                        }
                        // Triangles are added to the part that GetPart returns for this node, this
                        // material and the LOD of the current object.
                        ModelPart part = mObj.GetPart(localRoot, mat, activeLOD);
                        bool success;
                        Triangle[] trias = EvviRex.ObjectEditor.Triangulator.TriangulatePolygon(p, out success).ToArray();
                        foreach (Triangle t in trias)
                        {
                              part.TriangleList.Add(t);
                        }
                        // Triangles that were produced are still kept; only the warning marks the
                        // failure.
                        if (!success)
                        {
                              RaiseLogEvent("The triangulation failed, some polygons might be missing!", EventLogLevel.Warning);
                        }
                  }
            }

            /// <summary>
            /// A record holds a leading double and two vectors. Only the second vector is returned,
            /// as the normal; the rest is read only to advance the stream.
            /// </summary>
            private Vector3d ReadVector()
            {
                  fscReader.ReadDouble();             //unknown
                  Vector3d axisUnit = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
                  Vector3d normal = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
                  return normal;
            }

            /// <summary>
            /// A record holds an Int32, three doubles for the position and another Int32. Only the
            /// position is kept.
            /// </summary>
            private Vertex ReadVertex()
            {
                  fscReader.ReadInt32();        //special vertex
                  Vertex result = new Vertex(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
                  fscReader.ReadInt32();        //skip conf
                  return result;
            }

            /// <summary>
            /// A count followed by that many material records. The caller discards the returned
            /// list.
            /// </summary>
            private List<Material> ReadMaterialList()
            {
                  List<Material> result = new List<Material>();
                  int numMat = fscReader.ReadInt32();
                  for (int i = 0; i < numMat; i++)
                  {
                        result.Add(ReadMaterial());
                  }

                  return result;
            }

            private Material ReadMaterial()
            {
                  fscReader.ReadInt32();     //textured
                  fscReader.ReadInt32();     //special
                  fscReader.ReadString();    //name
                  // The file stores ambient, diffuse, emissive and specular in that order, while
                  // the Material constructor takes ambient, diffuse, specular, emission.
                  Color ambient = new Color(fscReader.ReadUInt32(), Color.colorType.Ambient);
                  Color diffuse = new Color(fscReader.ReadUInt32(), Color.colorType.Diffuse);
                  Color emission = new Color(fscReader.ReadUInt32(), Color.colorType.Emissive);
                  Color specular = new Color(fscReader.ReadUInt32(), Color.colorType.Specular);
                  double power = fscReader.ReadDouble();
                  Material result = new Material(ambient, diffuse, specular, emission);
                  result.SpecularPower = power;
                  return result;
            }

            private List<String> ReadTextureList()
            {
                  List<String> tex = new List<string>();
                  int num = fscReader.ReadInt32();
                  for (int i = 0; i < num; i++)
                  {
                        tex.Add(ReadTexture());
                  }
                  return tex;
            }

            /// <summary>
            /// Reads one fixed-layout texture record and keeps only the filename. An empty filename
            /// returns null, which ReadPolygon uses to leave the material without a texture.
            /// </summary>
            private String ReadTexture()
            {
                  fscReader.ReadInt32();             //useclampmodes 
                  fscReader.ReadInt32();             //usecompression
                  fscReader.ReadInt32();             //hasMipMaps
                  fscReader.ReadInt32();             //gammacorrected
                  String texture = fscReader.ReadString();        //filename
                  fscReader.ReadInt32();             //bits alpha transparency
                  fscReader.ReadInt32();             //alpha transparency
                  fscReader.ReadString();            //rename
                  fscReader.ReadInt32();             //address mode
                  fscReader.ReadInt32();             //address mode u
                  fscReader.ReadInt32();             //address mode v
                  fscReader.ReadInt32();             //min filter
                  fscReader.ReadInt32();             //mag filter
                  fscReader.ReadInt32();             //mip filter
                  fscReader.ReadSingle();            //border color alpha
                  // The border colour is built only to consume its four bytes; the object is
                  // discarded.
                  new Color(fscReader.ReadUInt32(), Color.colorType.Ambient);           //border color
                  fscReader.ReadInt32();             //use ref 1
                  fscReader.ReadInt32();             //ref 2
                  if (texture.Length > 0)
                  {
                        return texture;
                  }
                  else
                  {
                        return null;
                  }
            }

      }
}
