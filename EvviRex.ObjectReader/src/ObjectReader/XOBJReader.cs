/*
 * Reads a text OBJ file whose second line is "800" into a single ObjectModel. Read resets all
 * per-file state, builds a root scene node with an axis-swapping rotation and selects a default
 * white material part. It then checks the three header lines, after which ProcessOBJFile
 * dispatches each remaining line by its lowercased first word. "vt" lines fill a vertex pool,
 * "idx" and "idx10" lines fill an index pool, and "tris" lines turn index ranges into triangles on
 * the active part. Attribute lines switch the active part, and anim lines push or pop scene nodes.
 * LOD groups get temporary negative numbers that PostProcessLODs remaps once the whole file has
 * been read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectReader
{
    public class XOBJReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        
        /// <summary>
        /// These are pools for the whole file: tris lines point into indexList, and indexList
        /// entries point into vertexList.
        /// </summary>
        List<Vertex> vertexList;
        List<int> indexList;
        StreamReader objFile;
        /// <summary>
        /// Maps each temporary LOD number to the near and far distances given on its attr_lod line.
        /// </summary>
        Dictionary<int, double[]> lodDict;
        /// <summary>
        /// The top node is where new parts and animations attach. The root pushed by SetupRootNode
        /// sits at the bottom.
        /// </summary>
        Stack<SceneGraphNode> attachNodeStack;

        ObjectModel currentObject;
        /// <summary>
        /// The part that receives triangles. Every material-changing line replaces it through
        /// GetPart, passing a cloned and modified material, so parts created earlier keep their own
        /// material.
        /// </summary>
        ModelPart activePart;

        /// <summary>
        /// ProcessOBJFile sets this to -100 and each attr_lod decrements it, so the first LOD group
        /// is -101 and the second -102. Geometry read before any attr_lod stays in group -100.
        /// </summary>
        int currentLOD; 

        public event EventLogMessage EventLogMessage;
        public event ProgressMessage ProgressMessage;

        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
            {
                EventLogMessage(message, "XOBJReader", System.DateTime.Now, level);
            }
        }

        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
            {
                ProgressMessage(progress, "Reading XOBJ");
            }
        }

        /// <summary>
        /// Registers this instance with the shared EventDistributor; the finalizer unregisters it
        /// when the object is collected.
        /// </summary>
        public XOBJReader()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        ~XOBJReader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        static private double ToDouble(String arg)
        {
            return Convert.ToDouble(arg, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Lowercases the line, splits it on spaces and tabs and drops empty pieces, so "TRIS
        /// 0\t6" becomes ["tris","0","6"] and a blank line becomes an empty list.
        /// </summary>
        static public List<String> ReadNextLine(StreamReader stream)
        {
            String line = stream.ReadLine().ToLower();
            List<String> array = new List<String>();

            if (line != null)
            {
                char[] delimitator = new char[2];
                delimitator[0] = ' ';
                delimitator[1] = '\t';

                String[] arr = line.Split(delimitator);

                foreach (String s in arr)
                {
                    if (s.Length > 0)
                    {
                        array.Add(s);
                    }
                }
            }

            return array;
        }

        private void SetupRootNode()
        {
            SceneGraphNode node = new SceneGraphNode();

            Transformation transformation = new Transformation();
            // This matrix swaps the y and z axes with one sign flip; it is set on the root node of
            // the model.
            transformation.SetRotationByMatrix( 1, 0,  0,
                                                0, 0, -1,
                                                0, 1,  0);
            
            node.Transform.Add(transformation);

            currentObject.RootNode = node;
            attachNodeStack.Push(node);
        }

        private void ResetDefaultMaterial()
        {
            Color diffuse = new Color(1, 1, 1, Color.colorType.Diffuse);
            Color ambient = new Color(1, 1, 1, Color.colorType.Ambient);
            Color specular = new Color(0, 0, 0, Color.colorType.Specular);
            Color emission = new Color(0, 0, 0, Color.colorType.Emissive);

            // The default material is white diffuse and ambient with black specular and emission,
            // attached to the current top node. This GetPart overload receives colors rather than
            // currentLOD.
            activePart = currentObject.GetPart(attachNodeStack.Peek(), diffuse, ambient, specular, emission);
        }

        private void InitializeObjectss()
        {
            currentObject = new ObjectModel();
            vertexList = new List<Vertex>();
            indexList = new List<int>();
            lodDict = new Dictionary<int, double[]>();
            attachNodeStack = new Stack<SceneGraphNode>();

        }

        private void SetObjectPathAndName(string filename)
        {
            currentObject.Name = Path.GetFileNameWithoutExtension(filename);
            currentObject.FilePath = filename;
        }

        private List<ObjectModel> ReturnCurrentObject()
        {
            return new List<ObjectModel>() { currentObject };
        }


        private void ProcessVertex(List<String> s)
        {
            Vertex v = new Vertex();
            // A vt line is "vt x y z nx ny nz u v": a position, a normal and two texture
            // coordinates, with the third texture coordinate fixed at 0. A line with fewer than
            // nine fields after the keyword throws.
            v.Coor = new Vector3d(ToDouble(s[1]), ToDouble(s[2]), ToDouble(s[3]));
            v.Normal = new Vector3d(ToDouble(s[4]), ToDouble(s[5]), ToDouble(s[6]), Vector3d.VectorType.Normal);
            v.TexCoor = new Vector3d(ToDouble(s[7]), ToDouble(s[8]), 0);
            vertexList.Add(v);
        }

        private void ProcessIndex(List<String> s)
        {
            int v = Convert.ToInt32(s[1]);
            indexList.Add(v);
        }

        /// <summary>
        /// An idx10 line carries exactly ten indices after the keyword, appended in order.
        /// </summary>
        private void ProcessTenIndices(List<String> s)
        {
            for (int i = 0; i < 10; i++)
            {
                int v = Convert.ToInt32(s[i + 1]);
                indexList.Add(v);
            }
        }

        /// <summary>
        /// A tris line gives a start offset into indexList and a count. Each group of three indices
        /// becomes one triangle of copied vertices taken in reverse order, which flips the winding.
        /// For example, "tris 6 6" reads indexList[6..11] and builds the triangles (8,7,6) and
        /// (11,10,9).
        /// </summary>
        private void ProcessTriangles(List<String> s)
        {
            int firstIndex = Convert.ToInt32(s[1]);
            int numberOfIndices = Convert.ToInt32(s[2]);


            for (int j = 0; j < numberOfIndices; j += 3)
            {
                Triangle t = new Triangle(  vertexList[indexList[firstIndex + j + 2]].Copy(),
                                            vertexList[indexList[firstIndex + j + 1]].Copy(), 
                                            vertexList[indexList[firstIndex + j]].Copy());
                activePart.TriangleList.Add(t);
            }
        }

        private void ProcessTexture(List<String> s)
        {
            if (s.Count > 1)
            {
                // The texture is set on the active part's existing material without cloning it. A
                // line without a file name is ignored.
                activePart.Material.Texture = new Texture(s[1]);
            }
        }

        private void ProcessNightTexture(List<String> s)
        {
            if (s.Count > 1)
            {
                // The lit texture is attached as a sub texture of the texture set by an earlier
                // texture line.
                activePart.Material.Texture.AddSubTexture(s[1], Texture.TextureType.Emissive);
            }
        }

        private void ProcessBumpTexture(List<String> s)
        {
            if (s.Count > 1)
            {
                activePart.Material.Texture.AddSubTexture(s[1], Texture.TextureType.Bump); 
            }
        }

        /// <summary>
        /// Each attr_lod opens a new LOD group: it records the distances under the next temporary
        /// number and switches to a part at that LOD with a copy of the current material. For
        /// example, a first "attr_lod 0 1000" stores -101 → {0, 1000}.
        /// </summary>
        private void ProcessLOD(List<String> s)
        {
            currentLOD--;

            double[] dist = new double[2];

            dist[0] = ToDouble(s[1]);
            dist[1] = ToDouble(s[2]);

            lodDict.Add(currentLOD, dist);

            Material material = activePart.Material.Clone();
            activePart = currentObject.GetPart(attachNodeStack.Peek(), material, currentLOD);
        }

        private void ProcessAnimationBegin()
        {
            // The new child becomes the current node, so the following anim_trans and anim_rotate
            // lines and all geometry up to anim_end attach to it.
            SceneGraphNode node = new SceneGraphNode();
            attachNodeStack.Peek().Children.Add(node);
            attachNodeStack.Push(node);

            Material material = activePart.Material.Clone();
            activePart = currentObject.GetPart(attachNodeStack.Peek(), material, currentLOD);
        }

        private void ProcessAnimationEnd()
        {
            // Returns to the parent node and continues on a part there that keeps the current
            // material.
            attachNodeStack.Pop();

            Material material = activePart.Material.Clone();
            activePart = currentObject.GetPart(attachNodeStack.Peek(), material, currentLOD);
        }

        private void ProcessCull()
        {
            Material material = activePart.Material.Clone();
            // Later triangles become single-sided; attr_no_cull sets double-sided the same way.
            // Because the material is cloned, earlier parts keep their setting.
            material.DoubleSided = false;
            activePart = currentObject.GetPart(attachNodeStack.Peek(), material, currentLOD);
        }

        private void ProcessNoCull()
        {
            Material material = activePart.Material.Clone();
            material.DoubleSided = true;
            activePart = currentObject.GetPart(attachNodeStack.Peek(), material, currentLOD);
        }

        private void PostProcessObject()
        {
            PostProcessLODs();
            currentObject.SetAlphaTextures();
            currentObject.CleanUp();
        }

        private void ProcessAmbientRGB(List<String> s)
        {
            ChangeMaterialColor(s, Color.colorType.Ambient);
        }

        private void ProcessSpecularRGB(List<String> s)
        {
            ChangeMaterialColor(s, Color.colorType.Specular);
        }

        private void ProcessEmissionRGB(List<String> s)
        {
            ChangeMaterialColor(s, Color.colorType.Emissive);
        }

        private void ChangeMaterialColor(List<String> s, Color.colorType type)
        {
            Material material = activePart.Material.Clone();
            // s[1], s[2] and s[3] are red, green and blue; the type argument selects which color
            // slot SetColor fills.
            Color color = new Color(ToDouble(s[1]), ToDouble(s[2]), ToDouble(s[3]), type);
            material.SetColor(color);
            activePart = currentObject.GetPart(attachNodeStack.Peek(), material, currentLOD);
        }

        private void ProcessPolyOffset(List<String> s)
        {
            Material material = activePart.Material.Clone();
            // The attr_poly_os value becomes the ZBias of a cloned material.
            material.ZBias = ToDouble(s[1]);
            activePart = currentObject.GetPart(attachNodeStack.Peek(), material, currentLOD);
        }

        private void ProcessOBJFile()
        {
            currentLOD = -100;

            // Progress is reported roughly every twentieth of the file. In a 2000-byte file the
            // threshold is 100, so an event fires each time the position passes 100, 200 and so
            // on, carrying position divided by length.
            long progressThreshold = objFile.BaseStream.Length / 20;
            long progress = progressThreshold;

            while (!objFile.EndOfStream)
            {
                List<String> s = ReadNextLine(objFile);

                if (progress < objFile.BaseStream.Position)
                {
                    progress += progressThreshold;
                    RaiseProgressEvent((double)objFile.BaseStream.Position / objFile.BaseStream.Length);

                }

                // Comment lines and these keywords are skipped silently, while any unmatched
                // keyword raises a warning.
                if (s.Count == 0 || s[0].StartsWith("#") || s[0] == "point_counts"  || s[0] == "slung_load_weight"
                                     || s[0] == "cockpit_region" || s[0] == "attr_cockpit" || s[0] == "attr_no_cockpit"
                                     || s[0] == "attr_cockpit_region")
                {

                    // Just skipping
                }
                else if (s[0] == "vt")
                {
                    ProcessVertex(s);
                }
                else if (s[0] == "idx")
                {
                    ProcessIndex(s);
                }
                else if (s[0] == "idx10")
                {
                    ProcessTenIndices(s);
                }
                else if (s[0] == "tris")
                {
                    ProcessTriangles(s);
                }
                else if (s[0] == "texture")
                {
                    ProcessTexture(s);
                }
                else if (s[0] == "texture_lit")
                {
                    ProcessNightTexture(s);
                }
                else if (s[0] == "texture_normal")
                {
                    ProcessBumpTexture(s);
                }
                else if (s[0] == "attr_no_cull")
                {
                    ProcessNoCull();
                }
                else if (s[0] == "attr_cull")
                {
                    ProcessCull();
                }
                else if (s[0] == "attr_ambient_rgb")
                {
                    ProcessAmbientRGB(s);
                }
                else if (s[0] == "attr_specular_rgb")
                {
                    ProcessSpecularRGB(s);
                }
                else if (s[0] == "attr_emission_rgb")
                {
                    ProcessEmissionRGB(s);
                }
                else if (s[0] == "attr_reset")
                {
                    ResetDefaultMaterial();
                }
                else if (s[0] == "attr_poly_os")
                {
                    ProcessPolyOffset(s);
                }
                else if (s[0] == "attr_lod")
                {
                    ProcessLOD(s);
                }
                else if (s[0] == "anim_begin")
                {
                    ProcessAnimationBegin();
                }

                else if (String.Compare(s[0],"anim_end", true) == 0) // ROTATEDOOR uses ANIM_END instead of anim_end!
                {
                    ProcessAnimationEnd();
                }
                else if (s[0] == "anim_trans")
                {

                    AddTranslationAnimation(s);
                }
                else if (s[0] == "anim_rotate")
                {
                    AddRotationAnimation(s);
                }

                else
                {
                    RaiseLogEvent("Unsupported element " + s[0], EventLogLevel.Warning);
                }

            }

            // Post-processing runs only after the last line, because LOD remapping needs all the
            // geometry in place.
            PostProcessObject();
        } 

        public List<ObjectModel> Read(String filename)
        {
            InitializeObjectss();
            SetObjectPathAndName(filename);

            SetupRootNode();
            ResetDefaultMaterial();

            RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
            RaiseProgressEvent(0);

            this.objFile = new StreamReader(filename);

            // The header check consumes the first three lines, so ProcessOBJFile starts after
            // them. On failure, the object returned has only the root node and the default part.
            if (IsValidVersion())
            {
                ProcessOBJFile();
            
            }
            else
            {
                RaiseLogEvent("This version of X-Plane OBJ is not supported", EventLogLevel.Error);
                return ReturnCurrentObject();
            }
            this.objFile.Close();

            RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
            RaiseProgressEvent(1);

            return ReturnCurrentObject();
        }

        private void AddTranslationAnimation(List<string> s)
        {
            Animation animation = new Animation();
            
            // Used for "anim_trans x1 y1 z1 x2 y2 z2": the first offset is keyed at time 0 and the
            // second at time 100, and any further fields are ignored.
            AnimationKey key0 = new AnimationKey(0, ToDouble(s[1]), ToDouble(s[2]), ToDouble(s[3]));
            animation.AddKey(key0);

            AnimationKey key1 = new AnimationKey(100, ToDouble(s[4]), ToDouble(s[5]), ToDouble(s[6]));
            animation.AddKey(key1);

            attachNodeStack.Peek().Transform.Add(animation);
        }

        private void AddRotationAnimation(List<string> s)
        {
            Animation animation = new Animation();

            Vector3d axis = new Vector3d(ToDouble(s[1]), ToDouble(s[2]), ToDouble(s[3]));

            // s[1..3] give one axis shared by both keys; s[4] is the angle at time 0 and s[5] the
            // angle at time 100.
            AnimationKey key0 = new AnimationKey(0, axis, ToDouble(s[4]));
            animation.AddKey(key0);

            AnimationKey key1 = new AnimationKey(100, axis, ToDouble(s[5]));
            animation.AddKey(key1);

            attachNodeStack.Peek().Transform.Add(animation);
        }

        private void PostProcessLODs()
        {
            // With no attr_lod lines, group -100 moves to LOD 100. Otherwise LODCalculator turns
            // each near/far pair into an LOD number and moves that group to it.
            if (lodDict.Count == 0)
            {
                currentObject.MoveLOD(-100, 100);
            }
            else
            {
                LODCalculator cal = new LODCalculator(currentObject);

                foreach (KeyValuePair<int, double[] > p in lodDict)
                {
                    int newLod = cal.GetLOD(p.Value[0], p.Value[1]);
                    currentObject.MoveLOD(p.Key, newLod);
                }
            }
        }

        public String[] GetExtension()
        {
            String[] array = new String[1];
            array[0] = "OBJ";

            return array;   
        }

        public String[] GetDescription()
        {
            String[] array = new String[1];
            array[0] = "X-Plane OBJ";

            return array;
        }

        /// <summary>
        /// A full-line comment becomes an empty string, and a trailing comment is cut off with the
        /// rest trimmed. Unlike ReadNextLine, this method does not lowercase.
        /// </summary>
        private string ReadLine()
        {
            String line = objFile.ReadLine();
            if (line.StartsWith("#"))
            {
                return String.Empty;
            }
            else if (line.Contains(("#")))
            {
                return line.Substring(0, line.IndexOf("#") - 1).Trim();
            }
            else
            {
                return line;
            }


        }

        /// <summary>
        /// The first line is ignored; the second must be exactly "800" and the third exactly "OBJ".
        /// Any exception, such as hitting the end of a file shorter than three lines, counts as
        /// invalid.
        /// </summary>
        private bool IsValidVersion()
        {
            try
            {
                ReadLine();
                String version = ReadLine();
                String name = ReadLine();

                if (version == "800" && name == "OBJ")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same read pattern as IsValidVersion, but only the third line is checked.
        /// </summary>
        private bool IsXPlaneOBJ()
        {
            try
            {
                ReadLine();
                ReadLine();

                String name = ReadLine();

                if (name == "OBJ")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

        }
        public Boolean CanRead(String filename)
        {
            // Only files with an .obj extension, in any case, are opened. The stream is closed
            // again, so Read later opens a fresh one from the start.
            if (Path.GetExtension(filename.ToLower()) == ".obj")
            {
                this.objFile = new StreamReader(filename);
                bool canReturn = IsXPlaneOBJ();
                this.objFile.Close();
                return canReturn;
            }
            return false;
        }

        /// <summary>
        /// Drops all per-file state; Read reinitializes it, so the reader can be used again
        /// afterwards.
        /// </summary>
        public void CleanUp()
        {
            if (objFile != null)
            {
                objFile.Close();
            }
            objFile = null;
            vertexList = null;
            indexList = null;
            lodDict = null;
            attachNodeStack = null;
            currentObject = null;
            activePart = null;
        }
    }

}
