/*
 * Parses a big-endian OpenFlight file record by record into one ObjectModel scene graph and
 * returns it in a list. Read sets up shared state, then calls ProcessNextOpcode in a loop; each
 * call reads a 2-byte opcode and a 2-byte length and either runs a handler or skips the record.
 * Handlers share mutable fields: currentNode receives transforms, four stacks grow and shrink
 * together on push and pop records, and palettes filled by palette records are used by later face
 * records. A face record picks currentModelPart, and the vertex-list records after it fetch
 * vertices by seeking back into the vertex palette and add triangles to that part. After the loop,
 * PostProcessLODs maps provisional negative LOD levels onto levels computed by LODCalculator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using Color = EvviRex.ObjectModel3D.Color;
using EvviRex.ObjectEditor;

namespace EvviRex.ObjectReader
{
    /// <summary>
    /// Holds parse state in fields, so one instance reads one file per Read call; external
    /// references are read by a separate nested instance.
    /// </summary>
    class FLTReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        #region variables
        /// <summary>
        /// Reader over the file being parsed; CanRead and Read each open a new one, and CanRead
        /// closes its own before returning.
        /// </summary>
        BigEndianBinaryReader fltReader;
        ObjectReaderSetting setting;
        ObjectModel currentObject;
        /// <summary>
        /// Model part chosen by the most recent face record; stays null until the first face, and
        /// vertex lists read before then produce no triangles.
        /// </summary>
        ModelPart currentModelPart;
        /// <summary>
        /// Most recently created node; transform records add to it, and PushTree makes it the
        /// parent for the nodes that follow.
        /// </summary>
        SceneGraphNode currentNode;

        /// <summary>
        /// Parent nodes; new active nodes go under the top entry, and Read seeds it with the model
        /// root.
        /// </summary>
        Stack<SceneGraphNode> attachTo;
         //stack for the masks
        Stack<byte[]> maskStack;
		//stack for child count
		Stack<int> childCountStack;
        //used for determining if we are building lights
        Stack<bool> isLightStack;

        /// <summary>
        /// Grows by 1024 entries per color palette record; a face color index divided by 128
        /// selects the entry.
        /// </summary>
        List<Color> colorPalette;
        /// <summary>
        /// Keyed by the index stored in each material record; Dictionary.Add throws on a duplicate
        /// index.
        /// </summary>
        Dictionary<int, Material> materialPalette;
        Dictionary<int, string> texturePalette;
        /// <summary>
        /// Each entry is a two-element [switchIn, switchOut] range; the entry at position i stands
        /// for provisional level -(i+1).
        /// </summary>
        List<List<double>> lodList;
        /// <summary>
        /// Stream position where the vertex palette record starts, or -1 until one is seen;
        /// vertex-list offsets are measured from here.
        /// </summary>
        long vertexPaletteOffset;
        /// <summary>
        /// Grows by 5 for each subface level currently open and is copied onto every face material.
        /// </summary>
        int zbias;
        /// <summary>
        /// 0 until an LOD record is read, then the negative provisional level from GetLOD; no
        /// record in this class resets it on pop.
        /// </summary>
        int activeLOD;
        /// <summary>
        /// Mask picked by the last switch record; PushTree moves it onto maskStack and resets it to
        /// empty, so it governs only the next child level.
        /// </summary>
        byte[] currentMask;
        /// <summary>
        /// Set by a light-point index record; PushTree saves it on isLightStack and PopTree
        /// restores it.
        /// </summary>
        bool lightActive;
        #endregion

        #region Events
        public event EventLogMessage EventLogMessage;
		public event ProgressMessage ProgressMessage;

        void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
            {
                EventLogMessage(message, "FLTReader", DateTime.Now, level);
            }
        }

		void RaiseProgressEvent(double progress)
		{
			if (ProgressMessage != null)
			{
			    ProgressMessage(progress, "Reading FLT");
			}
		}
		#endregion

        /// <summary>
        /// Registers with the event distributor so this reader's log and progress events reach
        /// subscribers.
        /// </summary>
        public FLTReader()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Undoes the registration, but only when the garbage collector finalizes the instance.
        /// </summary>
        ~FLTReader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }
        #region Public Functions
        public string[] GetExtension()
        {
            return new string[1] { "FLT" };
        }

        public string[] GetDescription()
        {
            return new string[1] { "OpenFlight" };
        }

        /// <summary>
        /// Closes the reader and drops the palettes and stacks; Read builds them all again through
        /// InitializePalettes.
        /// </summary>
        public void CleanUp()
        {
            if (fltReader != null)
            {
                fltReader.Close();
            }
            fltReader = null;
            currentObject = null;
            currentModelPart = null;
            attachTo = null;
            colorPalette = null;
            materialPalette = null;
            texturePalette = null;
            vertexPaletteOffset = -1;
            zbias = 0;
            activeLOD = 0;
            lodList = null;
			childCountStack = null;
			isLightStack = null;
            maskStack = null;
            lightActive = false;
        }

        /// <summary>
        /// Lowercases the name so ".FLT" also matches, then accepts the file only if its first
        /// big-endian 16-bit value is 1, the header opcode.
        /// </summary>
        public bool CanRead(string filename)
        {
            if (Path.GetExtension(filename.ToLower()) == ".flt")
            {
                fltReader = new BigEndianBinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
                int testFormat = fltReader.ReadUInt16();
                fltReader.Close();
                if (testFormat == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the whole parse: reset state, consume records until end of stream, fix LOD levels,
        /// then package the model.
        /// </summary>
        public List<ObjectModel> Read(string filename)
        {
            RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
			RaiseProgressEvent(0);

            setting = new ObjectReaderSetting();
            currentObject = new ObjectModel();
            attachTo = new Stack<SceneGraphNode>();
            // Seeding the stack with the root means top-level nodes attach to the model root.
            attachTo.Push(currentObject.RootNode);
            InitializePalettes();
            
            fltReader = new BigEndianBinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);

            // Each iteration consumes exactly one record as long as every handler reads all of
            // that record's bytes; progress is position divided by length.
            while (fltReader.BaseStream.Position < fltReader.BaseStream.Length)
            {
                ProcessNextOpcode();
				RaiseProgressEvent((double)fltReader.BaseStream.Position / (double)fltReader.BaseStream.Length);
            }
            fltReader.Close();
            // Runs only after the last record, because every LOD range has to be collected before
            // levels can be reassigned.
            PostProcessLODs();
			
			RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
			RaiseProgressEvent(1);
			
			//Package objects and add to list to return
			List<ObjectModel> returnList = new List<ObjectModel>();
            // A model with no parts is not returned, so a file without faces yields an empty list.
            currentObject.CleanUp();
            if (currentObject.ModelPartList.Count > 0)
            {
                currentObject.Name = Path.GetFileNameWithoutExtension(filename);
                currentObject.FilePath = filename;
                currentObject.SetAlphaTextures();
                returnList.Add(currentObject);
            }
            return returnList;
        }

        #endregion

        /// <summary>
        /// Moves parts from each provisional level to a level computed from its range, e.g. lodList
        /// [[500,0],[2000,500]] moves level -1 to GetLOD(500,0)+1 and level -2 to
        /// GetLOD(2000,500)+1.
        /// </summary>
        void PostProcessLODs()
        {
            LODCalculator lodCalc = new LODCalculator(currentObject);
            if (lodList.Count > 0)
            {
                foreach (List<double> lodRange in lodList)
                {
                    int fromLODLevel = -(lodList.IndexOf(lodRange) + 1);
                    int toLODLevel = lodCalc.GetLOD(lodRange[0], lodRange[1]) + 1;
                    currentObject.MoveLOD(fromLODLevel, toLODLevel);
                }
            }
            else
            {
                // Without LOD records every part was created at level 0 and is moved to level 100
                // as a whole.
                currentObject.MoveLOD(0, 100);
            }

        }

        void InitializePalettes()
        {
            colorPalette = new List<Color>();
            materialPalette = new Dictionary<int, Material>();
            texturePalette = new Dictionary<int, string>();
            vertexPaletteOffset = -1;
            zbias = 0;
            activeLOD = 0;
            lodList = new List<List<double>>();
			childCountStack = new Stack<int>();
			isLightStack = new Stack<bool>();
            // Top-level child counter, so nodes outside any push still get sibling indexes for
            // NodeActive.
            childCountStack.Push(0);

            maskStack = new Stack<byte[]>();
            currentMask = new byte[0];
        }

        /// <summary>
        /// The length read here includes the 4-byte opcode and length header, which is why handlers
        /// skip length minus the bytes they have read.
        /// </summary>
        void ProcessNextOpcode()
        {
            int opcode = fltReader.ReadUInt16();
            int length = fltReader.ReadUInt16();

            if (setting.DebugMode)
            {
                // Subtracting 4 reports the start of the record rather than the position after its
                // header.
                RaiseLogEvent("Processing FLT opcode " + opcode + " at position " + (fltReader.BaseStream.Position - 4), EventLogLevel.Information);
            }

            switch (opcode)
            {
                case 1: //Header
                    ReadHeader(length);
                    break;
                case 2: //Group
                    // The node is created even when the switch mask hides it, so its children are
                    // still parsed into a node that is not attached.
                    AddNewNode(NodeActive());
                    SkipOpcodeContent(length);
                    break;
                case 4: //Object
                    AddNewNode(NodeActive());
                    SkipOpcodeContent(length);
                    break;
                case 5:
                    ReadFaceRecord(length);
                    break;
                case 10:
                    // Opens a child level under currentNode.
                    PushTree();
                    break;
                case 11:
                    PopTree();
                    break;
                case 14:
                    ReadDOFRecord();
                    break;
                case 19:
                    // Raises the z-bias for faces inside the subface level.
                    PushSubface();
                    break;
                case 20:
                    PopSubface();
                    break;
                case 21:
                    SkipOpcodeContent(length);
                    break;
                case 22:
                    SkipOpcodeContent(length);
                    break;
                case 31:
                    SkipOpcodeContent(length); 
                    break;
                case 32:
                    ReadColorPalette(length);
                    break;
                case 33:
                    SkipOpcodeContent(length);
                    break;
                case 49:
                    ReadMatrixRecord();
                    break; ;
                case 52:
                    SkipOpcodeContent(length);
                    break;
                case 53:
                    SkipOpcodeContent(length);
                    break;
                case 63:
                    ReadExternalReferenceRecord(length);
                    break;
                case 64:
                    ReadTexturePaletteRecord();
                    break;
                case 67:
                    ReadVertexPaletteRecord();
                    break;
                case 68:
                case 69:
                case 70:                    
                case 71:
                    // Vertex records met in the sequential pass are skipped here; ReadVertex seeks
                    // back to them when a vertex list refers to them.
                    SkipOpcodeContent(length);
                    break;
                case 72:
                    ReadVertexListRecord(length);
                    break;
                case 73:
                    ReadLODRecord(length);
                    break;
                case 78:
                    ReadTranslateRecord();
                    break;
                case 83:
                    SkipOpcodeContent(length);
                    break;
                case 96:
                    ReadSwitchRecord();
                    break;
                case 100:
                    SkipOpcodeContent(length);
                    break;
                case 102:
                    SkipOpcodeContent(length);
                    break;
                case 112:
                    SkipOpcodeContent(length);
                    break;
                case 113:
                    ReadMaterialPaletteRecord();
                    break;
                case 128:
                    SkipOpcodeContent(length);
                    break;
                case 129:
                    SkipOpcodeContent(length);
                    break;
                case 130:
                    ReadLightPointIndex();
                    break;
                // Unknown records are logged and skipped by their length, so parsing continues
                // with the next record.
                default:
                    {
                        RaiseLogEvent("Unknown FLT opcode " + opcode + " at position " + (fltReader.BaseStream.Position - 4), EventLogLevel.Warning);
                        SkipOpcodeContent(length);
                        break;
                    }
            }
            
        }

        /// <summary>
        /// Tests whether the node about to be added is enabled by the switch mask of the enclosing
        /// level; the top of childCountStack is the zero-based index it will get.
        /// </summary>
        bool NodeActive()
        {
            byte[] mask = maskStack.Peek();
            if (mask.Length == 0)
            {
                return true;
            }
			int childIndex = childCountStack.Peek();
            int maskLength = mask.Length;
            // Bytes are counted from the end of the mask: with a 4-byte mask and child index 9,
            // byteIndex = 4 - 1 - 1 = 2 and bitIndex = 1, so bit value 2 of mask[2] decides.
            int byteIndex = maskLength - (childIndex / 8) - 1;
            if (byteIndex < 0 || byteIndex >= maskLength)
            {
                // Child indexes beyond the mask's bits count as disabled.
                return false;
            }
            int bitIndex = (childIndex % 8);
            byte bitVal = (byte)Math.Pow(2, bitIndex);
            if ((mask[byteIndex] & bitVal) == bitVal)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Only sets the light flag and skips a fixed 24 bytes; vertex lists inside the next push
        /// level then become light positions.
        /// </summary>
        private void ReadLightPointIndex()
        {
            lightActive = true;
            fltReader.ReadBytes(24);
            //skipping creating light structures, since we need computational power for
            //all the other stuff. Could be added later
        }

        /// <summary>
        /// Reads fixed switch fields, keeps only the mask whose position equals the current mask
        /// number, and adds an always-attached node; if no position matches, currentMask keeps its
        /// earlier value.
        /// </summary>
        private void ReadSwitchRecord()
        {
            //unknown 
            fltReader.ReadBytes(12);
            //current mask
            int currentMaskNo = fltReader.ReadInt32();
            int numberOfMasks = fltReader.ReadInt32();
            int wordsInMask = fltReader.ReadInt32();
            long remainingBytes = fltReader.BaseStream.Length - fltReader.BaseStream.Position;
            // Multiplying in long keeps huge counts from overflowing int, e.g. 2 masks of 1 word
            // need 8 bytes.
            if (numberOfMasks < 0 || wordsInMask < 0 || (long)numberOfMasks * wordsInMask * 4 > remainingBytes)
            {
                throw new InvalidDataException("Invalid switch record at position " + fltReader.BaseStream.Position);
            }
            //read all children to read, but only save the mask that i selected
            for (int i = 0; i < numberOfMasks; i++)
            {
                byte[] mask = fltReader.ReadBytes(wordsInMask * 4);
                if (currentMaskNo == i)
                {
                    currentMask = mask;
                }
            }
            //adding a new node, because we don't know yet which children are visible
            AddNewNode();
        }

        /// <summary>
        /// Skips 28 bytes, then adds the three doubles as a translation to the node created by an
        /// earlier record.
        /// </summary>
        private void ReadTranslateRecord()
        {
            fltReader.ReadBytes(28);
            Vector3d translation = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            Transformation t = new Transformation();
            t.SetTranslation(translation);
            currentNode.Transform.Add(t);
        }

        /// <summary>
        /// Reads a 200-character name, skips length - 204 bytes (header plus name), adds a node and
        /// loads the referenced file beneath it.
        /// </summary>
        private void ReadExternalReferenceRecord(int length)
        {
            //Filename
            string s = new string(fltReader.ReadChars(200));
            s = RemoveAfterFirstNull(s);
            //skip some bytes
            fltReader.ReadBytes(length - 204);
            //Add a scenegraph node for the external reference
            AddNewNode();
            //Read external, relative paths are taken from the referencing file's folder
            s = Path.Combine(Path.GetDirectoryName(((FileStream)fltReader.BaseStream).Name), s);
            // A missing file is only logged as a warning, leaving the new node empty.
            if (File.Exists(s))
            {
                //Start reading
                RaiseLogEvent("Reading external " + s, EventLogLevel.Information);
                AddExternalModel(s);
            }
            else
            {
                RaiseLogEvent("Failed to read external " + s, EventLogLevel.Warning);
            }
        }

		/// <summary>
		/// A separate reader keeps the external file's palettes and stacks apart from this one;
		/// each returned model's root becomes a child of currentNode.
		/// </summary>
		void AddExternalModel(string filename)
		{
			FLTReader externalReader = new FLTReader();
            List<ObjectModel> objects = externalReader.Read(filename);
            foreach (ObjectModel obj in objects)
            {
                currentNode.Children.Add(obj.RootNode);
            }
		}

        /// <summary>
        /// Reads a fixed 380 bytes after the header without using the record length, then adds a
        /// node carrying one rotation-and-translation transform followed by one scale transform.
        /// </summary>
        private void ReadDOFRecord()
        {
            fltReader.ReadBytes(12);

            Vector3d check1 = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            Vector3d check2 = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            Vector3d check3 = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            fltReader.ReadBytes(16);
            double tx = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double ty = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double tz = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double psi = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double theta = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double theta1 = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double sx = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double sy = fltReader.ReadDouble();
            fltReader.ReadBytes(24);
            double sz = fltReader.ReadDouble();
            fltReader.ReadBytes(16);

            AddNewNode();

            Transformation dofRotation = new Transformation();
            dofRotation.SetRotationByEulerAngles(theta1, psi, theta);
            dofRotation.SetTranslation(tz, ty, tx);
            currentNode.Transform.Add(dofRotation);

            Transformation dofScale = new Transformation();
            dofScale.SetScale(sz, sy, sx);
            currentNode.Transform.Add(dofScale);
        }

        void AddNewNode()
        {
            AddNewNode(true);
        }

        /// <summary>
        /// The sibling count rises even for disabled nodes, so later mask bit indexes stay in line
        /// with sibling positions.
        /// </summary>
        void AddNewNode(bool active)
        {
            currentNode = new SceneGraphNode();
            if (active)
            {
                attachTo.Peek().Children.Add(currentNode);
            }
			childCountStack.Push(childCountStack.Pop() + 1);
        }

        /// <summary>
        /// Reads switch-in and switch-out distances after 12 skipped bytes, skips length - 32
        /// (header, skip and two doubles), and sets the level for later faces.
        /// </summary>
        private void ReadLODRecord(int length)
        {
            AddNewNode();
            fltReader.ReadBytes(12);
            double switchIn = fltReader.ReadDouble();
            double switchOut = fltReader.ReadDouble();
            //skip rest of the opcode
            fltReader.ReadBytes(length - 32);
            activeLOD = GetLOD(switchIn, switchOut);
        }

        /// <summary>
        /// Returns the negative provisional level for a range, reusing an existing entry on exact
        /// match: (500,0) gives -1, a new (2000,500) gives -2, and (500,0) again gives -1.
        /// </summary>
        int GetLOD(double switchIn, double switchOut)
        {
            foreach (List<double> existingRange in lodList)
            {
                if (existingRange[0] == switchIn
                    && existingRange[1] == switchOut)
                {
                    return -(lodList.IndexOf(existingRange) + 1);
                }
            }
            List<double> lodRange = new List<double>();
            lodRange.Add(switchIn);
            lodRange.Add(switchOut);
            lodList.Add(lodRange);
            return -(lodList.IndexOf(lodRange) + 1);
        }

        /// <summary>
        /// Each closed subface level takes back the 5 added when it was opened; two nested levels
        /// give 10 inside.
        /// </summary>
        private void PopSubface()
        {
            zbias -= 5;
        }

        private void PushSubface()
        {
            zbias += 5;
        }

        /// <summary>
        /// Stores the position of this record's header, then skips 4 bytes; the vertex records
        /// after it are skipped in the main pass.
        /// </summary>
        private void ReadVertexPaletteRecord()
        {
            vertexPaletteOffset = fltReader.BaseStream.Position - 4;
            fltReader.ReadBytes(4);
        }

        /// <summary>
        /// Each 4-byte entry is an offset into the vertex palette, e.g. length 16 gives (16 - 4) /
        /// 4 = 3 vertices.
        /// </summary>
        private void ReadVertexListRecord(int length)
        {
            Polygon currentPolygon = new Polygon();
            int vertexCount = (length - 4) / 4;

            for (int i = 0; i < vertexCount; ++i)
            {
                Vertex nextVertex = ReadVertex(fltReader.ReadInt32());
                // Inside a light level each vertex becomes an AttachedLight under the current
                // parent instead of a polygon corner.
                if (isLightStack.Peek())
                {
                    AttachedLight al = new AttachedLight();
                    al.Position = nextVertex.Coor;
                    attachTo.Peek().Children.Add(al);
                }    
                else
                {
                    currentPolygon.AddVertex(nextVertex);
                }
            }

            if (!isLightStack.Peek())
            {
               // Triangles go to the part picked by the latest face record, and are dropped when
               // no face has been read yet.
               if (currentModelPart != null)
               {
                    currentModelPart.TriangleList.AddRange(Triangulator.TriangulatePolygon(currentPolygon));
                }
            }
        }

        /// <summary>
        /// Seeks to the palette offset, decodes one vertex record, then restores the stream
        /// position so the main pass continues after the vertex list.
        /// </summary>
        private Vertex ReadVertex(int p)
        {
			Vertex returnVertex = new Vertex();
            long currentPosition = fltReader.BaseStream.Position;
            long vertexPosition = vertexPaletteOffset + p;
            // An offset before any palette, a negative offset or one without room for a record
            // header yields an empty Vertex and a warning.
            if (vertexPaletteOffset < 0 || p < 0 || vertexPosition + 4 > fltReader.BaseStream.Length)
            {
                RaiseLogEvent("Invalid vertex offset " + p + " at position " + (currentPosition - 4), EventLogLevel.Warning);
                return returnVertex;
            }
            fltReader.BaseStream.Position = vertexPosition;

            int opcode = fltReader.ReadUInt16();
            int length = fltReader.ReadUInt16();
            returnVertex = new Vertex();

            switch (opcode)
            {
                case 68:
                    returnVertex = ReadVertexColorRecord();
                   break;
                case 69:
                    returnVertex = ReadVertexColorNormalRecord();
                   break;
                case 70:                    
                    returnVertex = ReadVertexColorNormalUVRecord();
                   break;
                case 71:
                    returnVertex = ReadVertexColorUVRecord();
                   break;
                 default:
                    {
                        RaiseLogEvent("Unknown FLT opcode " + opcode + " at position " + (fltReader.BaseStream.Position - 4), EventLogLevel.Warning);
                    break;
                    }
            }

            fltReader.BaseStream.Position = currentPosition;
            return returnVertex;
        }

        /// <summary>
        /// Reads fields at fixed offsets, 72 bytes including the header, skips the rest of the
        /// record, and selects the model part for the vertex lists that follow.
        /// </summary>
        private void ReadFaceRecord(int length)
        {
            fltReader.ReadBytes(14);
            int drawType = fltReader.ReadByte();
            fltReader.ReadBytes(9);
            int textureIndex = fltReader.ReadInt16();
            int materialCode = fltReader.ReadInt16();
            fltReader.ReadBytes(36);
            int colorIndex = fltReader.ReadInt32();
            fltReader.ReadBytes(length - 72);

            Material currentMaterial = DetermineFaceMatrial(drawType, textureIndex, materialCode, colorIndex);

            currentModelPart = currentObject.GetPart(currentNode, currentMaterial, activeLOD);

        }

        /// <summary>
        /// Builds a fresh material per face; the palette entry is cloned so per-face changes leave
        /// the palette unchanged.
        /// </summary>
        private Material DetermineFaceMatrial(int drawType, int textureIndex, int materialIndex, int colorIndex)
        {
            Material currentMaterial = new Material();
            
            if (materialIndex != -1 && materialPalette.ContainsKey(materialIndex))
            {
                currentMaterial = materialPalette[materialIndex].Clone();
            }

            // The index packs entry and brightness: 300 selects entry 300 / 128 = 2 with
            // brightness 44 / 127, about 0.35.
            if (colorIndex >= 0 && colorIndex / 128 < colorPalette.Count)
            {
                Color materialColor = colorPalette[colorIndex / 128];
                double colorBright = (colorIndex % 128) / 127.0;

                Color lightColor;
                // With a material index that is not -1 but not in the palette, the diffuse color
                // of the default material is used.
                if (materialIndex != -1)
                {
                    lightColor = currentMaterial.GetColor(Color.colorType.Diffuse);
                }
                else
                {
                    lightColor = new Color(1, 1, 1, 1, Color.colorType.Diffuse);
                }

                // Brightness scales only the color channels; alpha is the product of palette and
                // light alpha.
                Color color = new Color(
                    colorBright * (materialColor.r * lightColor.r),
                    colorBright * (materialColor.g * lightColor.g),
                    colorBright * (materialColor.b * lightColor.b),
                    materialColor.a * lightColor.a,
                    Color.colorType.Diffuse);

                currentMaterial.SetColor(color);
            }

            if (textureIndex != -1 && texturePalette.ContainsKey(textureIndex))
            {
                string texturePath = texturePalette[textureIndex];
                // Forward slashes become backslashes before the texture is created.
                texturePath = texturePath.Replace('/', '\\');
                currentMaterial.Texture = new Texture(texturePath);
            }

            currentMaterial.ZBias = zbias;

            if (drawType == 1)
            {
                currentMaterial.DoubleSided = true;
            }

            return currentMaterial;
        }

        /// <summary>
        /// Reads 16 single-precision values row by row into m[i, j], 64 bytes, and appends them as
        /// one transform to currentNode.
        /// </summary>
        private void ReadMatrixRecord()
        {
            double[,] m = new double[4, 4];

            for (int i = 0; i < 4; ++i)
			{
				for (int j = 0; j < 4; ++j)
				{
					m[i,j] = fltReader.ReadSingle();
				}			
			}
            Transformation t = new Transformation();
            t.SetMatrix(m);
            currentNode.Transform.Add(t);
        }

        /// <summary>
        /// Undoes PushTree on all four stacks together and restores the light flag saved at push
        /// time.
        /// </summary>
        private void PopTree()
        {
            attachTo.Pop();
			childCountStack.Pop();
            maskStack.Pop();
			lightActive = isLightStack.Pop();
        }

        /// <summary>
        /// The pending switch mask moves onto the stack and is cleared, so it applies only to this
        /// new level's children.
        /// </summary>
        private void PushTree()
        {
            attachTo.Push(currentNode);
			childCountStack.Push(0);
            maskStack.Push(currentMask);
            currentMask = new byte[0];
			isLightStack.Push(lightActive);

        }

        /// <summary>
        /// Consumes 60 bytes after the header: 4 skipped, three double coordinates, three float
        /// normal components, two float texture coordinates with 0 as third, 12 skipped.
        /// </summary>
        private Vertex ReadVertexColorNormalUVRecord()
        {
            Vertex returnVertex = new Vertex();
            fltReader.ReadBytes(4); //unused data
            returnVertex.Coor = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            returnVertex.Normal = new Vector3d(fltReader.ReadSingle(), 
                                                fltReader.ReadSingle(), 
                                                fltReader.ReadSingle(), 
												Vector3d.VectorType.Normal);
            returnVertex.TexCoor = new Vector3d(fltReader.ReadSingle(),
                                                fltReader.ReadSingle(),
												0);
            fltReader.ReadBytes(12); //unused color information

            return returnVertex;
        }

        /// <summary>
        /// Consumes 36 bytes after the header: 4 skipped, three double coordinates, 8 skipped;
        /// normal and texture coordinates stay at their defaults.
        /// </summary>
        private Vertex ReadVertexColorRecord()
        {
            Vertex returnVertex = new Vertex();
            fltReader.ReadBytes(4); //unused data
            returnVertex.Coor = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            fltReader.ReadBytes(8); //unused color information
            return returnVertex;
        }

        /// <summary>
        /// Consumes 52 bytes after the header: 4 skipped, three double coordinates, three float
        /// normal components, 12 skipped.
        /// </summary>
        private Vertex ReadVertexColorNormalRecord()
        {
            Vertex returnVertex = new Vertex();
            fltReader.ReadBytes(4); //unused data
            returnVertex.Coor = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            returnVertex.Normal = new Vector3d(fltReader.ReadSingle(),
                                                fltReader.ReadSingle(),
                                                fltReader.ReadSingle(),
												Vector3d.VectorType.Normal);
            fltReader.ReadBytes(12); //unused color data
            return returnVertex;
        }

        /// <summary>
        /// Consumes 44 bytes after the header: 4 skipped, three double coordinates, two float
        /// texture coordinates, 8 skipped.
        /// </summary>
        private Vertex ReadVertexColorUVRecord()
        {
            Vertex returnVertex = new Vertex();
            fltReader.ReadBytes(4); //unused data
            returnVertex.Coor = new Vector3d(fltReader.ReadDouble(), fltReader.ReadDouble(), fltReader.ReadDouble());
            returnVertex.TexCoor = new Vector3d(fltReader.ReadSingle(),
                                                fltReader.ReadSingle(),
                                                0);
            fltReader.ReadBytes(8); //unused color information

            return returnVertex;
        }

        /// <summary>
        /// Reads a fixed 212 bytes after the header, ignoring the record length; a repeated index
        /// makes Dictionary.Add throw.
        /// </summary>
        private void ReadTexturePaletteRecord()
        {
            // file name of texture
            string filename = new string(fltReader.ReadChars(200));
            filename = RemoveAfterFirstNull(filename);
            int index = fltReader.ReadInt32();
            // unused
            fltReader.ReadBytes(8);

            texturePalette.Add(index, filename);
        }

        /// <summary>
        /// Cuts a fixed-width name at its first '\0', e.g. "a.rgb\0\0" becomes "a.rgb".
        /// </summary>
        private string RemoveAfterFirstNull(string s)
        {
            int nullIndex = s.IndexOf('\0');
            return s.Remove(nullIndex);
        }

        /// <summary>
        /// Reads ambient, diffuse, specular and emissive as three floats each; diffuse is held back
        /// so the alpha read after 4 skipped bytes can be set on it first.
        /// </summary>
        private void ReadMaterialPaletteRecord()
        {
            Material theMaterial = new Material();
            int index = fltReader.ReadInt32();
            fltReader.ReadBytes(16);

            theMaterial.SetColor(ReadColor(Color.colorType.Ambient));
            Color lightColor = ReadColor(Color.colorType.Diffuse);
            theMaterial.SetColor(ReadColor(Color.colorType.Specular));
            theMaterial.SetColor(ReadColor(Color.colorType.Emissive));
            fltReader.ReadBytes(4);
            double alpha = fltReader.ReadSingle();
            lightColor.a = alpha;
            theMaterial.SetColor(lightColor);
            // skip reserved
            fltReader.ReadBytes(4);

            materialPalette.Add(index, theMaterial);
        }

        /// <summary>
        /// Consumes 12 bytes; the alpha is left to the Color constructor.
        /// </summary>
        private Color ReadColor(Color.colorType colorType)
        {
            double red = fltReader.ReadSingle();
            double green = fltReader.ReadSingle();
            double blue = fltReader.ReadSingle();
            return new Color(red, green, blue, colorType);
        }

        /// <summary>
        /// Because length counts the 4-byte header, a length of 4 or less skips nothing.
        /// </summary>
        void SkipOpcodeContent(int length)
        {
            if (length > 4)
            {
                fltReader.ReadBytes(length - 4);
            }
        }
        /// <summary>
        /// Skips 128 bytes, reads 1024 four-byte entries scaled from 0-255 to 0-1, then skips
        /// whatever the record holds beyond 4 + 128 + 4096 bytes.
        /// </summary>
        private void ReadColorPalette(int length)
        {
            fltReader.ReadBytes(128);

            for (int i = 0; i < 1024; i++)
            {
                double red = fltReader.ReadByte() / 255.0;
                double green = fltReader.ReadByte() / 255.0;
                double blue = fltReader.ReadByte() / 255.0;
                double alpha = fltReader.ReadByte() / 255.0;
                colorPalette.Add(new Color(alpha, blue, green, red, Color.colorType.Diffuse));
            }

            if (length > 4 + 128 + 4096) //4 bytes for opcode + length, 128 bytes for unknown record, 4096 bytes for color volumne
            {
                fltReader.ReadBytes(length - (4 + 128 + 4096));
            }    
        }
        
        /// <summary>
        /// Skips 58 bytes, reads the unit byte 62 bytes into the record, and adds a node with one
        /// scale transform; any unit other than the four shown keeps the default transform.
        /// </summary>
        private void ReadHeader(int length)
        {
            fltReader.ReadBytes(4+54);  //Jump over unknown info
            AddNewNode();
            Transformation unitTypeHandling = new Transformation();
            currentNode.Transform.Add(unitTypeHandling);
            int unitType = fltReader.ReadByte();
            if (unitType == 1) //kilometers
            {
                unitTypeHandling.SetScale(1000);
            }
            else if (unitType == 4) //feet
            {
                unitTypeHandling.SetScale(0.3048);
            }
            else if (unitType == 5) //inches
            {
                unitTypeHandling.SetScale(0.0254);
            }
            else if (unitType == 8) //nautical miles
            {
                unitTypeHandling.SetScale(1852);
            }
            // 63 bytes are consumed so far: 4 header, 58 skipped, 1 unit byte.
            fltReader.ReadBytes(length - 63);
        }
    }
}
