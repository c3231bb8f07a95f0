using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Globalization;

namespace EvviRex
{
    /* The reader for the FSDS scenery file format */


    class FSCReader : IObjectReader
    {
        private BinaryReader fscReader;
        private ObjectModel mObj;
        private SceneGraphNode attachRoot;  // This node is used as a container for all real geometry.
        private List<SceneGraphNode> partList; // A list containing all parts as nodes, used to create a hierarchy afterwards.
        private Dictionary<SceneGraphNode, string> nameDict, parentDict;
        private int activeLOD;
        private SceneGraphNode localRoot;  // The scenegraph node corresponding to the current model part
        private List<Vertex> vertexList;
        private Vector3d axisLocation, axisRotation;

        private enum FSC_unit { METER = 0, FOOT = 1 };

        #region EVENTS

        public event EventLogMessageHandler OnLogMessage;
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);

        /// <summary> Raises a log event with the given text and level. </summary>
        private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs e = new EventLogArgs(message, "FSCReader", DateTime.Now, level);
            if (OnLogMessage != null) OnLogMessage(e);
        }

        /// <summary> Raises a log event using the given arguments. </summary>
        private void RaiseLogEvent(object sender, EventLogArgs args)
        {
            if (OnLogMessage != null) OnLogMessage(args);
        }

        public event ProgressMessageHandler OnProgressMessage;
        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);

        /// <summary> Raises a progress event with the given parameters and with a general event name. </summary>
        private void RaiseProgressEvent(double p)
        {
            ProgressArgs e = new ProgressArgs(p);
            if (OnProgressMessage != null) OnProgressMessage(e);
        }

        #endregion

        #region PUBLIC FUNCTIONS

        public String[] GetExtension()
        {
            return new String[] { "FSC" };
        }

        public String[] GetDescription()
        {
            return new String[] { "FSDS object" };
        }

        public bool Validate(string filename)
        {
            // Check first if it is a valid extension
            string f = filename.ToLower();
            // Any path containing ".fsc" anywhere, not only at the end, is accepted, ignoring
            // case.
            if (f.Contains(".fsc")) return true;
            return false;
        }

        /// <summary>
        /// Dropping references lets one reader instance be reused for another file.
        /// </summary>
        public void CleanUp()
        {
            mObj = null;
            fscReader = null;
            attachRoot = null;
            partList = null;
            nameDict = parentDict = null;
            localRoot = null;
            vertexList = null;
            axisLocation = axisRotation = null;
        }

        /// <summary> Determines whether or not a file of a given filename contains an FSDS scene of a supported version. </summary>
        private bool IsSupportedVersion(string filename)
        {
            bool fileIsSupported = false;

            // Open file in read only mode
            fscReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);

            // Read the name and extension of the file from the file itself
            if (fscReader.PeekChar() == 5)
            {
                if (fscReader.ReadString() == "FSCAD")  // Actually ftom version 8.0, the 3 letter extension was dropped
                {
                    int version = fscReader.ReadInt32();
                    // This value is read only to move past it; only the version decides support.
                    fscReader.ReadInt32();

                    // Files below version 2 are rejected before any geometry is read.
                    if (version < 2)
                    {
                        RaiseLogEvent("FSC files prior to version 2 are not supported", EventLogArgs.EventLogLevel.Info);
                    }
                    else
                    {
                        fileIsSupported = true;
                    }
                }
                else
                {
                    RaiseLogEvent("The FSC file is from a not supported version", EventLogArgs.EventLogLevel.Info);
                }
            }
            else
            {
                RaiseLogEvent("The FSC file is from a not supported version", EventLogArgs.EventLogLevel.Info);
            }

            fscReader.Close();
            return fileIsSupported;
        }


        /// <summary> Reads all the objects of a given file an converts them into a list of ObjectModel objects. </summary>
        public List<ObjectModel> Read(string filename)
        {
            RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.Progress);
            RaiseProgressEvent(0);

            List<ObjectModel> objList = new List<ObjectModel>();

            // The file is opened twice: once to check the header, then again so the full parse
            // starts at the beginning.
            if (IsSupportedVersion(filename))
            {
                // Open file
                fscReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);

                ObjectModel newObj = ReadFSCADDoc();
                fscReader.Close();

                // Bring newly created model to object
                if (newObj != null)
                {
                    newObj.Name = Path.GetFileNameWithoutExtension(filename);
                    newObj.FilePath = filename;
                    objList.Add(newObj);
                }
            }

            RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.Progress);
            RaiseProgressEvent(1.0);

            return objList;
        }

        #endregion

        #region INTERNAL FUNCTIONS

        private ObjectModel ReadFSCADDoc()
        {
            // Every field is read in file order even when unused; skipping one would shift all
            // later reads.
            fscReader.ReadString();     // Date, ignore
            fscReader.ReadInt32();      // Num of parts, all treated as one, so ignore
            fscReader.ReadInt32();      // Show by LOD, ignore

            fscReader.ReadString();     // editor name
            fscReader.ReadString();     // company name
            fscReader.ReadString();     // FSC file version
            fscReader.ReadString();     // File comment, ignore

            fscReader.ReadDouble();     // Version

            FSC_unit unit = (FSC_unit)fscReader.ReadInt32();  // We need to convert this into our internal unit

            fscReader.ReadString();     // The original file name, ignore

            // The global material and texture tables are read only to advance the stream; polygons
            // carry their own material and texture.
            ReadMaterialList();
            ReadTextureList();

            return ReadObjectList(unit);
        }

        private ObjectModel ReadObjectList(FSC_unit unit)
        {
            mObj = new ObjectModel();

            SceneGraphNode root = new SceneGraphNode();
            mObj.RootNode = root;

            attachRoot = new SceneGraphNode();
            Transformation t = new Transformation();
            partList = new List<SceneGraphNode>();
            nameDict = new Dictionary<SceneGraphNode, string>();
            parentDict = new Dictionary<SceneGraphNode, string>();

            // The following rotation is made because y-axis is up in FSC files
            t.SetRotationByMatrix(1, 0, 0, 0, 0, 1, 0, 1, 0);
            attachRoot.Transform.Add(t);
            root.Children.Add(attachRoot);

            // Foot-based files are scaled to metres, 1 foot being 0.3048 m, on the container so
            // every part inherits it.
            if (unit == FSC_unit.FOOT)
            {
                Transformation newT = new Transformation();
                newT.SetScale(0.3048, 0.3048, 0.3048);
                attachRoot.Transform.Add(newT);
            }

            // Every object adds its parts to the same shared lists, so all objects of the file end
            // up in one model.
            int nObj = fscReader.ReadInt32();
            for (int i = 0; i < nObj; i++)
            {
                ReadObject();
            }

            BuildHierarchy();

            mObj.CleanUp();
            return mObj;
        }

        /// <summary>
        /// Parts are attached only after all objects are read, so a parent may appear later in the
        /// file than its child.
        /// </summary>
        private void BuildHierarchy()
        {
            // Form the hierarchy using the parentDict
            string parentName;
            bool found;
            foreach (SceneGraphNode node in partList)
            {
                parentName = parentDict[node];
                found = false;
                // An empty parent name or a name matching no part places the node directly under
                // the container node.
                if (parentName != string.Empty)
                {
                    // When several parts share a name, the first one found becomes the parent.
                    foreach (var pair in nameDict)
                    {
                        if (pair.Value == parentName)
                        {
                            pair.Key.Children.Add(node);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        attachRoot.Children.Add(node);
                }
                else
                    attachRoot.Children.Add(node);
            }
        }

        private void ReadObject()
        {
            fscReader.ReadInt16();      // Version, ignore for now

            fscReader.ReadString();     // Allow visual grip edit, ignore for now
            fscReader.ReadString();     // Allow aspect ratio on vertices, ignore for now
            fscReader.ReadString();     // Allow aspect ratio on centroid, ignore for now
            fscReader.ReadString();     // Aspect ratio type, ignore for now

            fscReader.ReadInt32();      // Property flag, ignore for now

            fscReader.ReadString();     // The layer name of the object, ignore for now
            fscReader.ReadString();     // The comments, ignore for now
            fscReader.ReadDouble();     // The grip scale factor, ignore for now

            fscReader.ReadInt16();      // Grip as square, ignore for now
            fscReader.ReadInt32();      // Centroid node number, ignore for now
            fscReader.ReadInt32();      // Vertex stitching flag, ignore for now
            fscReader.ReadInt32();      // Object select type, ignore for now

            string m_name = fscReader.ReadString();     // The object name
            fscReader.ReadInt32();                      // The active LOD
            fscReader.ReadInt32();      // The object type, ignore for now
            fscReader.ReadInt32();      // Show flag, ignore for now

            // A name such as "Tower_LOD_50" gives LOD 50 from the text after the last "LOD_";
            // names without the marker use 100. A non-numeric suffix makes the conversion throw.
            if (m_name.Contains("LOD_"))
            {
                string[] tmpSplit = m_name.Split(new string[] { "LOD_" }, StringSplitOptions.RemoveEmptyEntries);
                activeLOD = Convert.ToInt32(tmpSplit[tmpSplit.Length - 1]);
            }
            else
                activeLOD = 100;

            int nPart = fscReader.ReadInt32();     // Number of parts
            for (int i = 0; i < nPart; i++)
            {
                ReadPart();
            }
        }

        private void ReadPart()
        {
            fscReader.ReadUInt32();     // GUID, ignore for now

            axisLocation = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());  // Axis location
            axisRotation = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());  // Axis rotation

            fscReader.ReadInt32();    // Group type, ignore for now
            fscReader.ReadDouble(); fscReader.ReadDouble(); fscReader.ReadDouble();     // Group node position, ignore for now
            fscReader.ReadDouble(); fscReader.ReadDouble(); fscReader.ReadDouble();     // Group node angle, ignore for now

            fscReader.ReadInt32();      // Entity dataref, ignore for now
            fscReader.ReadInt32();      // Entity carary dataref, ignore for now
            fscReader.ReadInt32();      // Entity type, ignore for now
            fscReader.ReadInt32();      // Entity subtype, ignore for now
            fscReader.ReadInt32();      // Entity countrycode, ignore for now
            fscReader.ReadDouble();     // Entity scale factor, ignore for now

            // The layer name of this local part of an object
            string m_localname = fscReader.ReadString();

            // The parent of this part
            string m_parentname = fscReader.ReadString();

            fscReader.ReadUInt32();     // Visibility, ignore for now
            fscReader.ReadInt32();      // LODTransition_in, ignore for now
            fscReader.ReadInt32();      // LODTransition_out, ignore for now
            fscReader.ReadInt32();      // Collision test, ignore for now
            fscReader.ReadInt32();      // Collidable, ignore for now
            fscReader.ReadInt32();      // Detectable, ignore for now
            fscReader.ReadInt32();      // Self illuminate, ignore for now
            fscReader.ReadInt32();      // Spec exp, ignore for now
            fscReader.ReadInt32();      // Unknown

            fscReader.ReadUInt16();     // InSim Visible, ignore for now
            fscReader.ReadInt32();      // Transparent, ignore for now
            fscReader.ReadInt32();      // Hide in IOS map, ignore for now
            fscReader.ReadString();     // IOS map label, ignore for now
            fscReader.ReadInt32();      // InSimTest, ignore for now
            fscReader.ReadInt32();      // InSimSelect, ignore for now

            localRoot = new SceneGraphNode();
            Transformation t = new Transformation();
            partList.Add(localRoot);
            nameDict.Add(localRoot, m_localname);
            parentDict.Add(localRoot, m_parentname);

            vertexList = new List<Vertex>();
            int nVertex = fscReader.ReadInt32();      // The number of vertices
            for (int i = 0; i < nVertex; i++)
            {
                vertexList.Add(ReadVertex());
            }

            // We will triangulate here and just store triangles in the part
            int nPolygons = fscReader.ReadInt32();
            for (int i = 0; i < nPolygons; i++)
            {
                ReadPolygon();
            }

            // Read the texture slots
            for (int i = 0; i < 7; i++)
            {
                ReadTexture();
            }

            fscReader.ReadInt32();      // Smooth draw type

            ReadPreset();

            // Both animations share one stream with a fixed identifier, so all parts play on the
            // same timeline.
            AnimationStream stream = new AnimationStream();
            stream.Type = "Standard";
            stream.TypeParam = "AutoPlay, Random";
            stream.GUID = new Guid("A6F1C5D0-BEF6-449e-BAF8-FB777F27808F");

            Animation aTranslate = new Animation(stream);
            Animation aRotate = new Animation(stream);

            int nKeys = fscReader.ReadInt32();      // The number of animation keys
            for (int i = 0; i < nKeys; i++)
            {
                AnimationKey kt, kr;
                ReadKey(out kt, out kr);
                if (kt != null) aTranslate.AddKey(kt);
                if (kr != null) aRotate.AddKey(kr);
            }

            t.SetTranslation(axisLocation);
            // Only without rotation keys is the axis rotation put in the static transform;
            // otherwise it is already folded into every key.
            if (aRotate.Keys.Count == 0)
                t.SetRotationByAxis(axisRotation.x, axisRotation.y, axisRotation.z);

            localRoot.Transform.Add(t);
            if (aTranslate.Keys.Count > 0) localRoot.Transform.Add(aTranslate);
            if (aRotate.Keys.Count > 0) localRoot.Transform.Add(aRotate);

            ReadExtra();
        }

        private void ReadExtra()
        {
            int nExtra = fscReader.ReadInt32();
            for (int i = 0; i < nExtra; i++)
            {
                int n = fscReader.ReadByte();
                string s = new string(fscReader.ReadChars(n));
            }
        }

        private void ReadKey(out AnimationKey kt, out AnimationKey kr)
        {
            // Each key is a length-prefixed XML fragment of at most 255 characters; reading it
            // fully keeps the stream aligned even when no element matches.
            int i = fscReader.ReadByte();
            string args = new string(fscReader.ReadChars(i));
            
            XmlTextReader reader = new XmlTextReader(new StringReader(args));
            reader.XmlResolver = null;

            kr = null;
            kt = null;
            double frame = 0;

            while (reader.Read())
            {
                // The frame must come before Coord or Rot in the fragment; an element read before
                // any AnimKey gets frame 0.
                if (reader.Name == "AnimKey") frame = Convert.ToDouble(reader.GetAttribute("Frame"), CultureInfo.InvariantCulture);
                else if (reader.Name == "Coord")
                {
                    double x = Convert.ToDouble(reader.GetAttribute("X"), CultureInfo.InvariantCulture);
                    double y = Convert.ToDouble(reader.GetAttribute("Y"), CultureInfo.InvariantCulture);
                    double z = Convert.ToDouble(reader.GetAttribute("Z"), CultureInfo.InvariantCulture);

                    // Keyed positions are stored relative to the part's axis location, because
                    // that location is already applied as the node's base translation.
                    Vector3d vPos = new Vector3d(x, y, z) - axisLocation;
                    kt = new AnimationKey(frame, vPos.x, vPos.y, vPos.z);
                }
                else if (reader.Name == "Rot")
                {
                    double x = Convert.ToDouble(reader.GetAttribute("X"), CultureInfo.InvariantCulture);
                    double y = Convert.ToDouble(reader.GetAttribute("Y"), CultureInfo.InvariantCulture);
                    double z = Convert.ToDouble(reader.GetAttribute("Z"), CultureInfo.InvariantCulture);

                    // Keyed rotations have the axis rotation added, since the static rotation is
                    // skipped whenever any rotation key exists.
                    Vector3d vRot = new Vector3d(x, y, z) + axisRotation;
                    kr = new AnimationKey(frame, vRot);
                }
            }
        }

        private void ReadPreset()
        {
            int nPreset = fscReader.ReadInt32();

            for (int i = 0; i < nPreset; i++)
            {
                int n = fscReader.ReadByte();
                string s = new string(fscReader.ReadChars(n));
            }
        }

        private void ReadPolygon()
        {
            // Progress is the fraction of the file consumed, from 0 to 1, reported once per
            // polygon.
            RaiseProgressEvent((double)fscReader.BaseStream.Position / fscReader.BaseStream.Length);

            Polygon poly = new Polygon();

            ReadVertex();       // Center point, ignore
            
            // Material
            Material mat = ReadMaterial();

            fscReader.ReadInt32();      // Polygon texture number, ignore
            fscReader.ReadDouble();     // Shininess factor, ignore
            
            fscReader.ReadInt32();      // Num of triangles, ignore since we triangulate ourselves
            fscReader.ReadInt32();      // Num of quads, ignore
            fscReader.ReadInt32();      // Num sei uns, ignore
            fscReader.ReadInt32();      // Num of star gons, ignore

            int nActive = fscReader.ReadInt32();    // Num of active vertices
            List<Vertex> polyVert = new List<Vertex>();
            for (int i = 0; i < nActive; i++)
            {
                // Indices are positions in this part's vertex list; each polygon takes a copy so
                // its texture coordinates can be set without touching the shared vertex or other
                // polygons.
                polyVert.Add(vertexList[fscReader.ReadInt32()].Copy()); // Vertex indicies
            }

            fscReader.ReadInt32();      // Num of deactive vertices, ignore here since we triangulate ourselves

            Vector3d normal = ReadVector();         // Normal
            normal.Type = Vector3d.VectorType.Relative;
            string tex = ReadTexture();         // Texture

            fscReader.ReadInt32();          // Texture dir angle, ignore for now

            int nTextCoor = fscReader.ReadInt32();
            // New in FSDS v3.0, there is an optional individual texture mapping coordinates table for each vertex
            for (int i = 0; i < nTextCoor; i++)
            {
                // Entries beyond the active vertex count are still read so the stream stays
                // aligned with the next field.
                if (i < nActive)
                {
                    // Texture coordinates are stored as fixed-point integers scaled by 16384, so
                    // 8192 becomes 0.5 and 16384 becomes 1.0.
                    polyVert[i].texcoor.x = fscReader.ReadInt32() / 16384.0;
                    polyVert[i].texcoor.y = fscReader.ReadInt32() / 16384.0;
                }
                else
                {
                    fscReader.ReadInt32();
                    fscReader.ReadInt32();
                }
            }

            fscReader.ReadInt32();      // Joint vertex count, ignore for now

            // A polygon with no active vertices is fully consumed from the stream but adds no
            // triangles.
            if (nActive > 0)
            {
                foreach (Vertex v in polyVert) poly.AddVertex(v);
                poly.SetNormal(normal, false);
                if (tex != null) mat.Texture = new Texture(tex);
                // Triangles are grouped per part node, material and LOD, so polygons sharing all
                // three land in the same model part.
                ModelPart tmpModPart = mObj.GetPart(localRoot, mat, activeLOD);
                bool localResult = false;
                foreach (Triangle t in Triangulator.TriangulatePolygon(poly, ref localResult)) tmpModPart.TriangleList.Add(t);

                // A failed triangulation only logs a warning; reading goes on so later polygons
                // are not lost.
                if (!localResult)
                    RaiseLogEvent("The triangulation failed, some polygons might be missing!", EventLogArgs.EventLogLevel.Warning);
            }
        }

        // Ignore the GUID and the first vector, only the second vector is returned
        private Vector3d ReadVector()
        {
            fscReader.ReadDouble();         // GUID
            Vector3d t = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());     // Rotation or scale
            Vector3d v = new Vector3d(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());     // The real stuff
            return v;
        }

        private Vertex ReadVertex()
        {
            fscReader.ReadInt32();          // Flags
            Vertex v = new Vertex(fscReader.ReadDouble(), fscReader.ReadDouble(), fscReader.ReadDouble());
            fscReader.ReadInt32();          // PlaneID
            return v;
        }

        private List<Material> ReadMaterialList()
        {
            List<Material> tmpMatList = new List<Material>();
            int n = fscReader.ReadInt32();

            for (int i = 0; i < n; i++)
            {
                tmpMatList.Add(ReadMaterial());
            }
            return tmpMatList;
        }

        private Material ReadMaterial()
        {
            fscReader.ReadInt32();              // Slot number
            fscReader.ReadInt32();              // Time
            fscReader.ReadString();             // Name
            Color diffuse = new Color(fscReader.ReadUInt32(), Color.colorType.Diffuse);    // Diffuse color
            Color emission = new Color(fscReader.ReadUInt32(), Color.colorType.Emissive);  // Emission color
            Color specular = new Color(fscReader.ReadUInt32(), Color.colorType.Specular);  // Specular color
            Color ambient = new Color(fscReader.ReadUInt32(), Color.colorType.Ambient);   // Ambient color
            double shininess = fscReader.ReadDouble();       // Specular power
            Material mat = new Material(diffuse, emission, ambient, specular);
            mat.SpecularPower = shininess;
            return mat;

        }

        private List<string> ReadTextureList()
        {
            List<string> tmpTextList = new List<string>();
            int n = fscReader.ReadInt32();

            for (int i = 0; i < n; i++)
            {
                tmpTextList.Add(ReadTexture());
            }
            return tmpTextList;
        }

        private string ReadTexture()
        {
            fscReader.ReadInt32();      // Slot number, no use for this in 3ds max
            fscReader.ReadInt32();      // Time
            fscReader.ReadInt32();      // Kind
            fscReader.ReadInt32();      // bAspect,  keep aspect
            string name = fscReader.ReadString();     // Texture name
            fscReader.ReadInt32();      // X
            fscReader.ReadInt32();      // Y
            fscReader.ReadString();     // dir
            fscReader.ReadInt32();      // Size x
            fscReader.ReadInt32();      // Size y
            fscReader.ReadInt32();      // UV source
            fscReader.ReadInt32();      // sides
            fscReader.ReadInt32();      // upright list
            fscReader.ReadInt32();      // Repeat type
            fscReader.ReadSingle();     // Specular power
            Color tmpColor = new Color(fscReader.ReadUInt32(), Color.colorType.Diffuse);      // Spec color
            fscReader.ReadInt32();      // Visible
            fscReader.ReadInt32();      // Smooth type
            // An empty texture name gives null, so callers can tell that no texture is set.
            if (name.Length > 0) return name;
            return null;
        }

        #endregion
    }
}
