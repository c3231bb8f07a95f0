/*
 * Parses an AC3D text model into one ObjectModel whose scene graph mirrors the file's nested
 * objects. Read resets the per-file state, creates the root node and then hands control to
 * ProcessACFile. ProcessACFile reads one tokenised line at a time and dispatches on its first
 * keyword. Some handlers (numvert, refs, data) pull further lines themselves, so the stream
 * position is shared state between them. The node stack and the child-count stack track which
 * scene node is open, and a mat line must come before the refs lines it applies to, since refs
 * adds triangles to the part that mat selects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using EvviRex.Interfaces;


namespace EvviRex.ObjectReader
{
    /// <summary>
    /// Class to read the AC3d file format
    /// http://www.inivis.com/ac3d/man/ac3dfileformat.html
    /// </summary>
    public class AC3DReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// Shared by CanRead and Read; each of them opens it and closes it again before returning.
        /// </summary>
        System.IO.StreamReader acFile;
        ObjectModel currentObject;
        /// <summary>
        /// The top entry is the node that is currently open: loc and rot transforms, new child
        /// objects and model parts all attach to it. The root node stays at the bottom.
        /// </summary>
        Stack<SceneGraphNode> attachNodeStack;
        /// <summary>
        /// For each open parent that declared kids, holds how many of its children are still
        /// unread.
        /// </summary>
        Stack<int> numberChildStack;
        ModelPart currentPart;

        /// <summary>
        /// Filled in the order the material lines appear, so a mat line's number is an index into
        /// this list.
        /// </summary>
        List<Material> materialList;
        /// <summary>
        /// Holds only the vertices of the object being parsed, because refs indices are local to
        /// that object.
        /// </summary>
        List<Vector3d> vertexList;

        /// <summary>
        /// The texture of the current object, or null; it is reset whenever a new object starts.
        /// </summary>
        Texture currentTexture;

        bool shaded;
        bool doubleSided;
        /// <summary>
        /// The low four bits of the last surf flags; only 0 (polygon) produces triangles.
        /// </summary>
        int surfaceType;

        /// <summary>
        /// Constructor
        /// </summary>
        public AC3DReader()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Unregisters from the event distributor only when the finalizer runs, not when a read
        /// finishes.
        /// </summary>
        ~AC3DReader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// For logging
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null) { EventLogMessage(message, "AC3DReader", DateTime.Now, level); }
        }

        /// <summary>
        /// For progress billboard
        /// </summary>
        /// <param name="progress"></param>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null) { ProgressMessage(progress, "Reading AC3D"); }
        }

        static private double ToDouble(string arg)
        {
            // Parses with the invariant culture, so the decimal point is always '.', whatever the
            // machine's locale is.
            return System.Convert.ToDouble(arg, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Read next line in file and split it into tokens
        /// </summary>
        /// <returns></returns>
        public List<string> ReadNextLine()
        {
            string ln = acFile.ReadLine();
            List<string> ret = new List<string>();
            if (ln != null)
            {
                // The whole line is lowercased, including quoted names and texture paths, so
                // keyword tests elsewhere compare against lowercase strings.
                string[] tokens = ln.ToLower().Split(' ', '\t');

                //take into account text strings
                string toAdd = string.Empty;
                bool inQuote = false;
                foreach (string token in tokens)
                {
                    if (token.Length > 0)
                    {
                        // Quoted strings that were split on whitespace are joined again. For
                        // example, the line name "my box" splits into name, "my and box". The
                        // token "my opens the quote, box" closes it, and the result is [name, "my
                        // box"]. Quote marks stay in the token. Runs of spaces or tabs inside
                        // quotes collapse to one space, because empty tokens are skipped.
                        if (!inQuote && !token.Contains("\"") || (token.StartsWith("\"") && token.EndsWith("\"")))
                        {
                            ret.Add(token);
                        }
                        else if (token.StartsWith("\""))
                        {
                            inQuote = true;
                            toAdd = token;
                        }
                        else if (token.EndsWith("\""))
                        {
                            inQuote = false;
                            toAdd += " " + token;
                            ret.Add(toAdd);
                        }
                        else
                        {
                            toAdd += " " + token;
                        }
                    }
                }
            }
            // An empty list means end of file or a blank line; ProcessACFile treats both as lines
            // to skip.
            return ret;
        }

        private void SetupRootNode()
        {
            SceneGraphNode root = new SceneGraphNode();
            Transformation t = new Transformation();
            // The matrix rows (1,0,0),(0,0,-1),(0,1,0) are a quarter turn about the X axis that
            // exchanges the Y and Z axes for the whole model.
            t.SetRotationByMatrix(1, 0, 0, 0, 0, -1, 0, 1, 0);
            root.Transform.Add(t);
            currentObject.RootNode = root;
            attachNodeStack.Push(root);
        }

        /// <summary>
        /// Must run before SetObjectPathAndName and SetupRootNode, which use the new object and
        /// stack.
        /// </summary>
        private void InitializeObjectss()
        {
            currentObject = new ObjectModel();
            vertexList = new List<Vector3d>();
            attachNodeStack = new Stack<SceneGraphNode>();
            numberChildStack = new Stack<int>();
            materialList = new List<Material>();
        }

        /// <summary>
        /// Drops all parse state. A later Read rebuilds it through InitializeObjectss.
        /// </summary>
        public void CleanUp()
        {
            vertexList = null;
            attachNodeStack = null;
            numberChildStack = null;
            currentObject = null;
            materialList = null;
            currentPart = null;
            currentTexture = null;
        }

        private void SetObjectPathAndName(string filename)
        {
            currentObject.Name = Path.GetFileNameWithoutExtension(filename);
            currentObject.FilePath = filename;
        }

        private List<ObjectModel> ReturnCurrentObject()
        {
            List<ObjectModel> ret = new List<ObjectModel>();
            ret.Add(currentObject);
            return ret;
        }

        /// <summary>
        /// one token per item passed as arguments, for mat item
        /// </summary>
        /// <param name="s"></param>
        private void ProcessMaterial(List<string> s)
        {
            // Fixed token positions: 0 material, 1 name, 3 to 5 rgb, 7 to 9 amb, 11 to 13 emis, 15
            // to 17 spec, 19 shi, 21 trans. The name must end up as one token for these indices to
            // hold. The diffuse alpha is 1 minus trans, so trans 0.25 gives alpha 0.75. Shininess
            // is not read.
            Material mat = new Material();

            //Format: material "name" rgb %f %f %f  amb %f %f %f  emis %f %f %f  spec %f %f %f  shi %d  trans %f
            mat.SetColor(new Color(ToDouble(s[3]), ToDouble(s[4]), ToDouble(s[5]), 1 - ToDouble(s[21]), Color.colorType.Diffuse));
            mat.SetColor(new Color(ToDouble(s[7]), ToDouble(s[8]), ToDouble(s[9]), Color.colorType.Ambient));
            mat.SetColor(new Color(ToDouble(s[11]), ToDouble(s[12]), ToDouble(s[13]), Color.colorType.Emissive));
            mat.SetColor(new Color(ToDouble(s[15]), ToDouble(s[16]), ToDouble(s[17]), Color.colorType.Specular));
            materialList.Add(mat);
        }

        private void ProcessVertices(List<string> s)
        {
            // Cleared for each numvert line, so refs can only reach vertices of the object that
            // holds them.
            vertexList.Clear();
            // Each vertex takes a whole line of its own, with x, y and z as the first three
            // tokens.
            for (int v = 0; v < System.Convert.ToInt32(s[1]); v++)
            {
                List<string> vertLn = ReadNextLine();
                vertexList.Add(new Vector3d(ToDouble(vertLn[0]), ToDouble(vertLn[1]), ToDouble(vertLn[2])));
            }
        }

        private void ProcessTexture(List<string> s)
        {
            // s[1] still carries its quote marks from ReadNextLine.
            currentTexture = new Texture(s[1]);
        }

        private void ProcessMat(List<string> s)
        {
            int matNum = System.Convert.ToInt32(s[1]);
            // Cloned so that setting DoubleSided and Texture does not change the shared material
            // in materialList.
            Material mat = materialList[matNum].Clone();
            // Uses the flags of the latest surf line, so surf must come before mat for a surface
            // to be marked correctly.
            mat.DoubleSided = doubleSided;
            if (currentTexture != null)
            {
                mat.Texture = currentTexture.Clone();
            }
            // Selects the part on the currently open node for this material; the refs lines that
            // follow add triangles to it.
            currentPart = currentObject.GetPart(attachNodeStack.Peek(), mat);
        }

        private void ProcessRefs(List<string> s)
        {
            // Each reference line is read even for surfaces that are then ignored, so the parser
            // stays aligned with the file.
            int numRefs = System.Convert.ToInt32(s[1]);
            Polygon polygon = new Polygon();
            for (int r = 0; r < numRefs; r++)
            {
                List<string> refLn = ReadNextLine();
                int vertex = System.Convert.ToInt32(refLn[0]);
                // refLn[0] indexes vertexList, and refLn[1] and refLn[2] are the u and v texture
                // coordinates.
                Vertex v = new Vertex(vertexList[vertex]);
                v.TexCoor = new Vector3d(ToDouble(refLn[1]), ToDouble(refLn[2]), 0);
                polygon.AddVertex(v);
            }
            // Type 0 is a polygon. Line surfaces (types 1 and 2) are dropped with a warning.
            if (surfaceType == 0)
            {
                //AC3D uses clockwise vertices, opposite to X-File
                Triangle tri = new Triangle(polygon.GetVertex(0), polygon.GetVertex(1), polygon.GetVertex(2));
                polygon.SetNormal(tri.GetNormal(), false);

                // The normal comes from the first three vertices, so at least three refs are
                // needed before triangulating.
                List<Triangle> tris = Triangulator.TriangulatePolygon(polygon);
                foreach (Triangle t in tris)
                {
                    // Each triangle is flipped because AC3D vertex winding is opposite to the
                    // winding this model expects.
                    t.Flip();
                    currentPart.TriangleList.Add(t);
                }
            }
            else
            {
                RaiseLogEvent("Ignoring non-polygon surface", EventLogLevel.Warning);
            }
        }

        private void ProcessData()
        {
            // The data line's length value is not used: only the single line after it is consumed
            // as the payload.
            acFile.ReadLine(); //skip name line
        }

        private void ProcessObject()
        {
            SceneGraphNode child = new SceneGraphNode();
            // The new object becomes a child of the open node and is then pushed, so its own loc,
            // rot, mat and kids lines apply to it.
            attachNodeStack.Peek().Children.Add(child);
            attachNodeStack.Push(child);
            // Prevents the previous object's texture from being carried over to this object's
            // materials.
            currentTexture = null;
        }

        private void ProcessKids(List<string> s)
        {
            // kids closes the current object. Zero means it is a leaf, and a positive count leaves
            // it open for that many children.
            int num_child = System.Convert.ToInt32(s[1]);
            if (num_child == 0)
            {
                // Pops the leaf itself, then counts it off its parent. Example: a parent with kids
                // 2 pushes 2. The first leaf pops and leaves 1 pushed back. The second leaf brings
                // the count to 0, which also pops the parent, and the loop then repeats for the
                // grandparent.
                attachNodeStack.Pop();
                int ch = 0;
                //remove trailing entries if complete
                while (ch == 0 && numberChildStack.Count > 0)
                {
                    ch = numberChildStack.Pop();
                    ch--;
                    if (ch == 0)
                    {
                        attachNodeStack.Pop();
                    }
                    else
                    {
                        numberChildStack.Push(ch);
                    }
                }
            }
            else
            {
                // The node stays on attachNodeStack so that the next num_child objects attach
                // under it.
                numberChildStack.Push(num_child);
            }
        }

        private void ProcessSurf(List<string> s)
        {
            // The flags are hexadecimal, for example 0x30. The value 0x30 is 48, which gives type
            // 48 & 15 = 0, shaded bit 4 = 1 and double-sided bit 5 = 1.
            int surf_type = System.Convert.ToInt32(s[1], 16);
            surfaceType = surf_type & 15;
            shaded = ((surf_type >> 4) & 1) == 1;
            doubleSided = ((surf_type >> 5) & 1) == 1;
        }

        private void ProcessLoc(List<string> s)
        {
            Transformation t = new Transformation();
            t.SetTranslation(ToDouble(s[1]), ToDouble(s[2]), ToDouble(s[3]));
            // Appended after any earlier transforms on the same node, so the order of loc and rot
            // lines is kept.
            attachNodeStack.Peek().Transform.Add(t);
        }

        private void ProcessRot(List<string> s)
        {
            Transformation t = new Transformation();
            // The nine values are passed in file order as a 3x3 rotation matrix.
            t.SetRotationByMatrix(ToDouble(s[1]), ToDouble(s[2]), ToDouble(s[3]),
                ToDouble(s[4]), ToDouble(s[5]), ToDouble(s[6]),
                ToDouble(s[7]), ToDouble(s[8]), ToDouble(s[9]));
            attachNodeStack.Peek().Transform.Add(t);
        }

        private void ProcessACFile(string filename)
        {
            // Opens the file again. The CanRead check has already closed its own reader.
            acFile = new StreamReader(filename);

            // Consumes the header line, so the loop below starts at the first data line.
            IsAC3D(); // to skip over header line

            // Progress is reported about every twentieth of the file size. For a 2,000,000 byte
            // file, delta is 100,000, so events fire once the position passes 100,000, 200,000 and
            // so on.
            long delta = acFile.BaseStream.Length / 20;
            long nextStep = delta;

            while (!acFile.EndOfStream)
            {
                List<string> sLn = ReadNextLine();

                // BaseStream.Position reflects how far the buffered reader has pulled from the
                // file, so it can run ahead of the line just parsed.
                if (nextStep < acFile.BaseStream.Position) 
                {
                    nextStep += delta;
                    RaiseProgressEvent( (double) acFile.BaseStream.Position / acFile.BaseStream.Length );
                 }

                // Lines for these keywords and empty lines are skipped without a warning.
                if (sLn.Count == 0 ||
                    sLn[0] == "numsurf" ||
                    sLn[0] == "texrep" ||
                    sLn[0] == "crease" ||
                    sLn[0] == "name") //ignore
                {
                    continue;
                }
                if (sLn[0] == "material")
                {
                    ProcessMaterial(sLn);
                }
                else if (sLn[0] == "object")
                {
                    ProcessObject();
                }
                else if (sLn[0] == "numvert")
                {
                    ProcessVertices(sLn);
                }
                else if (sLn[0] == "mat")
                {
                    ProcessMat(sLn);
                }
                else if (sLn[0] == "refs")
                {
                    ProcessRefs(sLn);
                }
                else if (sLn[0] == "texture")
                {
                    ProcessTexture(sLn);
                }
                else if (sLn[0] == "data")
                {
                    ProcessData();
                }
                else if (sLn[0] == "kids")
                {
                    ProcessKids(sLn);
                }
                //transformation
                else if (sLn[0] == "surf")
                {
                    ProcessSurf(sLn);
                }
                else if (sLn[0] == "loc")
                {
                    ProcessLoc(sLn);
                }
                else if (sLn[0] == "rot")
                {
                    ProcessRot(sLn);
                }
                else
                {
                    // Unknown keywords are logged and parsing continues with the next line.
                    RaiseLogEvent("Unsupported element " + sLn[0], EventLogLevel.Warning);
                }
            }
            // Reached only if no handler throws. An exception leaves the file open and escapes
            // Read.
            acFile.Close();
        }

        /// <summary>
        /// Read an AC3D file
        /// </summary>
        /// <param name="filename">File name</param>
        /// <returns></returns>
        public List<ObjectModel> Read(string filename)
        {
            // Order matters: the state must exist before the name is set and before the root node
            // is pushed.
            InitializeObjectss();
            SetObjectPathAndName(filename);
            SetupRootNode();
            RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
            RaiseProgressEvent(0);
            ProcessACFile(filename);
            // Runs once, after every part and texture has been created.
            currentObject.SetAlphaTextures();
            RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
            RaiseProgressEvent(1);
            return ReturnCurrentObject();
        }

        /// <summary>
        /// Return the file ext supported by this component
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            string[] ret = new string[1];
            // The extension is given without a dot.
            ret[0] = "AC";
            return ret;
        }

        /// <summary>
        /// Get the description of this filetype
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            string[] ret = new string[1];
            ret[0] = "AC3D object";
            return ret;
        }

        private string ReadLine()
        {
            string ln = acFile.ReadLine();
            // Strips a trailing comment from the header line. Unlike ReadNextLine, this line is
            // not lowercased.
            if (ln.Contains("#"))
            {
                // Cuts the line one character before the '#' and trims it, so "AC3Db # note"
                // becomes "AC3Db".
                return ln.Substring(0, ln.IndexOf("#") - 1).Trim();
            }
            else
            {
                return ln;
            }
        }

        private bool IsAC3D()
        {
            try
            {
                string ln = ReadLine();
                // Case-sensitive test on the raw first line.
                if (ln.StartsWith("AC3D"))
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
                // Any failure reading the header counts as not AC3D. For example, an empty file
                // gives a null line.
                return false;
            }
        }

        /// <summary>
        /// Check if file can be read
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool CanRead(string filename)
        {
            // The extension is compared case-insensitively, and the header is then checked as
            // well.
            if (Path.GetExtension(filename.ToLower()) == ".ac")
            {
                // Reuses the acFile field, which IsAC3D reads from.
                acFile = new StreamReader(filename);
                bool ret = IsAC3D();
                acFile.Close();
                return ret;
            }
            else
            {
                return false;
            }
        }

        #region TransmitEventLogMessage Members

#pragma warning disable 0067
        public event EventLogMessage EventLogMessage;
#pragma warning restore 0067

        #endregion

        #region TransmitProgressMessage Members

#pragma warning disable 0067
        public event ProgressMessage ProgressMessage;
#pragma warning restore 0067
        #endregion
    }
}
