using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;

using EvviRex.Coordinates;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.TextureObject;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter
{
    /// <summary>
    /// Writer of OpenFlight-files.
    /// </summary>
    public class FLTWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// Texture formats supported by flt
        /// </summary>
        public enum FLTTextureFormat { RGB = 0, DDS, BMP };

        int objectCount = 0;
        int groupCount = 0;
        int faceCount = 0;

        BigEndianBinaryWriter fltFile;
        string outputFolder;
        Dictionary<ModelPart,int> vertexArrayOffset;

        List<Vertex> vertexList;
        List<string> textureList;
        List<Material> materialList;

        LODCalculator lodCalc;
        ObjectModel currentObject;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FLTWriter"/> class.
        /// </summary>
        public FLTWriter()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Occurs when a log event is raised.
        /// </summary>
        public event EventLogMessage EventLogMessage;

        /// <summary>
        /// Occurs when a progress event is raised.
        /// </summary>
        public event ProgressMessage ProgressMessage;

        #endregion Events

        #region Event raising

        /// <summary>
        /// Raises the log event.
        /// </summary>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            // The delegate is copied first so an unsubscribe on another thread between the check
            // and the call cannot cause a null call.
            EventLogMessage m = EventLogMessage;

            if (m != null)
            {
                m(message, "FLTWriter", DateTime.Now, level);
            }
        }

        /// <summary>
        /// Raises the progress event.
        /// </summary>
        private void RaiseProgressEvent(double progress)
        {
            ProgressMessage p = ProgressMessage;

            if (p != null)
            {
                p(progress, "Writing FLT");
            }
        }

        #endregion Event raising

        #region Destructor

        /// <summary>
        ///  Destructor, unregisters this object.
        /// </summary>
        ~FLTWriter()
        {
            // The finalizer unregisters from the singleton distributor. If the distributor holds a
            // strong reference, this finalizer cannot run until the writer is unregistered some
            // other way.
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        #endregion Destructor

        #region IObjectWriter Members

        /// <summary>
        /// Check if the writing will use settings that has any visual impact on the final object
        /// </summary>
        /// <param name="visualFeedback">Setting it true will show feedback to the user of what can be changed to
        /// preserve visual quality.</param>
        /// <returns>True if no incorrect or visial impact setting will be used.</returns>
        public bool CheckSettingsCorrectForUsage(bool visualFeedback)
        {
            // No settings executed
            return true;
        }

        /// <summary>
        /// Writes the specified file with the supplied object model.
        /// </summary>
        /// <param name="fileName">The filename of the file to write to.</param>
        /// <param name="objectModel">The object model to be written.</param>
        public void Write(string fileName, ObjectModel objectModel)
        {
            currentObject = objectModel;

            //Check if file is locked (opened by another program)
            FileInfo fileInfo = new FileInfo(fileName);
            // The method returns without writing anything when the target is locked, and reports
            // this only through the log event.
            if (FileLocked.IsFileLocked(fileInfo))
            {
                RaiseLogEvent("The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
                return;
            }

            RaiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(0.0);

            outputFolder = Path.GetDirectoryName(fileName);
            
            // Whatever extension the caller gives, the output is written with ".flt" in the same
            // folder.
            string fltFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".flt");
            fltFile = new BigEndianBinaryWriter(File.Open(fltFileName, FileMode.Create), Encoding.ASCII);

            WriteHeader();
            WriteObjectModel();

            fltFile.Close();

            RaiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(1.0);
        }

        /// <summary>
        /// Generates a list of vertices.
        /// </summary>
        /// <returns>A list of references to vertices.</returns>
        private List<Vertex> GenerateVertexList()
        {
            List<Vertex> vertices = new List<Vertex>();
            vertexArrayOffset = new Dictionary<ModelPart, int>();

            foreach (ModelPart part in currentObject.ModelPartList)
            {
                // The offset is the running vertex count before this part's vertices are appended.
                // Faces use it to turn part-local indices into positions in the shared palette, so
                // the iteration order here must match the order WriteVertexPalette writes.
                vertexArrayOffset.Add(part, vertices.Count);

                foreach (Vertex v in part.VertexList.Keys)
                {
                    vertices.Add(v);
                }
            }
            return vertices;
        }

        /// <summary>
        /// Generates a list of textures.
        /// </summary>
        /// <returns>A list of references to textures.</returns>
        private List<string> GenerateTextureList()
        {
            List<string> textures = new List<string>();

            foreach (ModelPart part in currentObject.ModelPartList)
            {
                if (part.Material != null)
                {
                    Texture texture = part.Material.Texture;
                    // Texture files are deduplicated by file name, so parts sharing a texture
                    // share one palette entry.
                    if (texture != null && !textures.Contains(texture.FileName))
                    {
                        textures.Add(texture.FileName);
                    }
                }
            }
            return textures;
        }
        
        /// <summary>
        /// Writes the scene graph node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="lod">The lod.</param>
        private void WriteSceneGraphNode(SceneGraphNode node, int lod)
        {
            // groupCount is incremented inside WriteGroup, so group names stay unique across the
            // whole file, including repeated LOD walks.
            WriteGroup("g" + groupCount);

            // Transformation
            if (node.Transform.Count > 0)
            {
                Transformation transform = node.GetTransformation();
                WriteTransformationMatrix(transform.Matrix);
            }

            // Transform records are written before the push so they attach to this group and not
            // to its children.
            WritePushLevel();

            if (node is ModelPart)
            {
                ModelPart modelPart = (ModelPart)node;
                if (modelPart.LOD == lod)
                {
                    WriteModelPart(modelPart);
                }
            }

            foreach (SceneGraphNode child in node.Children)
            {
                WriteSceneGraphNode(child, lod);
            }

            WritePopLevel();
        }

        /// <summary>
        /// Writes the model part.
        /// </summary>
        /// <param name="part">The part.</param>
        private void WriteModelPart(ModelPart part)
        {
            // Throws KeyNotFoundException for any part that was not in ModelPartList when
            // GenerateVertexList ran.
            int vertexOffset = vertexArrayOffset[part];
            int material = -1;
            int texture = -1;
            
            if (part.Material != null)
            {
                // IndexOf returns -1 when the material is not in the object's MaterialList, and
                // that -1 is then written as the face's material and colour index.
                material = materialList.IndexOf(part.Material);
            }
            if (part.Material != null && part.Material.HasTextures())
            {
                // The index matches the texture palette only because GenerateTextureList and
                // WriteTexturePalette keep the same order, with duplicates removed by file name.
                texture = textureList.IndexOf(part.Material.Texture.FileName);
            }

            WriteObject("o" + objectCount);
            WritePushLevel();

            foreach (int[] index in part.IndexList)
            {
                WriteFace("f" + faceCount, material, texture, material, part.Material);
                WritePushLevel();

                List<int> offsets = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    // Faces always take exactly the first three indices, so only triangles are
                    // written. An index array shorter than three throws.
                    offsets.Add(vertexOffset + index[i]);
                }
                WriteVertexList(offsets);

                WritePopLevel();
            }

            WritePopLevel();
        }
        
        /// <summary>
        /// Writes the object model.
        /// </summary>
        private void WriteObjectModel()
        {
            vertexList = GenerateVertexList();
            textureList = GenerateTextureList();
            // The list is shared with the object model, not copied, and is used for both the
            // colour and material palettes.
            materialList = currentObject.MaterialList;

            WriteColorPalette(materialList);
            WriteMaterialPalette(materialList);
            WriteTexturePalette(textureList);
            WriteVertexPalette(vertexList);
            
            // Push and pop calls must stay balanced. The two pops at the end close this push and
            // the one after "topgrp".
            WritePushLevel();
            WriteGroup("topgrp");
            WritePushLevel();

            // Each LOD gets its own LOD node and a full walk of the scene graph, but only parts
            // whose LOD matches are written. Groups and transforms are therefore repeated for
            // every LOD.
            foreach (int lod in currentObject.GetLODs())
            {
                WriteLOD(lod);

                WritePushLevel();
                WriteSceneGraphNode(currentObject.RootNode, lod);
                WritePopLevel();
            }

            WritePopLevel();
            WritePopLevel();
        }

        #endregion IObjectWriter Members

        #region Util Methods

        /// <summary>
        /// Cuts the string or adds padding to it.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="len">The length (including space for trailing '\0')</param>
        /// <returns>A trimmed or expanded string, with the result ending with '\0'</returns>
        private char[] LimitString(string s, int len)
        {
            // The result always has exactly len characters, with at least one '\0' inside it.
            // Example: ("topgrp", 8) gives "topgrp\0" plus one space, while ("LOD12345", 8) is cut
            // to "LOD1234\0".
            if (s.Length > len - 1)
            {
                s = s.Substring(0, len - 1);
            }

            s = s + '\0';

            if (s.Length < len)
            {
                // Padding uses spaces after the terminator, not more zeros.
                s = s.PadRight(len);
            }

            return s.ToCharArray();
        }

        #endregion Util Methods

        #region Utils for Writing OpenFlight

        /// <summary>
        /// Writes the push level.
        /// </summary>
        private void WritePushLevel()
        {
            //record type push level
            fltFile.Write((short)10);

            //record size
            fltFile.Write((ushort)4);
        }

        /// <summary>
        /// Writes the pop level.
        /// </summary>
        private void WritePopLevel()
        {
            //record type pop level
            fltFile.Write((short)11);

            //record size
            fltFile.Write((ushort)4);
        }

        /// <summary>
        /// Writes the push subface.
        /// </summary>
        private void WritePushSubface()
        {
            //record type push subface
            fltFile.Write((short)19);

            //record size
            fltFile.Write((ushort)4);
        }

        /// <summary>
        /// Writes the pop subface.
        /// </summary>
        private void WritePopSubface()
        {
            //record type pop subface
            fltFile.Write((short)20);

            //record size
            fltFile.Write((ushort)4);
        }

        #endregion Utils for writing OpenFlight

        #region Main parts tokens

        /// <summary>
        /// Writes the header.
        /// </summary>
        private void WriteHeader()
        {
            //record type header
            fltFile.Write((short)1);

            //record length
            fltFile.Write((ushort)324);

            //ascii Id 8 char (Database Id 8 '\0') (char since 8 byte ascii string) 
            fltFile.Write(LimitString("db", 8));

            //Format revision number (ex: FLT 16.2, 16=first 2=second) (16 since OpenFlight 16.2)
            fltFile.Write(1620);

            //Edit revision (preferably to be used as LOD)
            fltFile.Write(1);

            //Date and Time the file was last revised 
            fltFile.Write(LimitString(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString(), 32));

            //Next group node ID
            fltFile.Write((short)0);

            //Next LOD node ID
            fltFile.Write((short)0);

            //Next object node ID
            fltFile.Write((short)0);

            //Next face node ID
            fltFile.Write((short)0);

            //Unit multiplier
            fltFile.Write((short)1);

            //Coordinates units
            fltFile.Write((byte)0);

            //Next texture pattern ID
            fltFile.Write((byte)1);

            //Flag bits
            fltFile.Write((UInt32)1 << 31);

            //Offset to a "descendent" node projection group node (note: not used for EvviRex)
            fltFile.Write((Int32)0);

            //Offset to next ancestor node projection group node (note: not used for EvviRex)
            fltFile.Write((Int32)0);

            //Reserved space (fill out as 0)
            for (int i = 0; i < 12; i++)
            {
                fltFile.Write(0);
            }

            fltFile.Write((short)0);
            fltFile.Write((short)1);

            fltFile.Write((int)100);

            //Sw-se database origin coordinate (Lat,long if using geographic coord)
            fltFile.Write((double)0);
            fltFile.Write((double)0);

            //Delta-x, delta-y for the sw-se database origin coordinates (Blank if geographic coord)
            fltFile.Write((double)0);
            fltFile.Write((double)0);

            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((int)0);

            fltFile.Write((int)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);

            fltFile.Write((short)0);

            fltFile.Write((int)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((int)0);

            fltFile.Write((short)0);
            fltFile.Write((short)0);
            fltFile.Write((short)0);

            fltFile.Write(LimitString(" ", 6));
            fltFile.Write((double)0);
            fltFile.Write((double)0);
            fltFile.Write((ushort)0);
            fltFile.Write((ushort)0);
            fltFile.Write((int)0);
            fltFile.Write((double)0);
            fltFile.Write((double)0);
        }

        /// <summary>
        /// Writes a group.
        /// </summary>
        /// <param name="name">The name.</param>
        private void WriteGroup(string name)
        {
            ++groupCount;

            //record type group
            fltFile.Write((short)2);

            //record size
            fltFile.Write((ushort)44);

            //pad ascii id to 8 char string
            fltFile.Write(LimitString(name, 8));

            //relative priority
            fltFile.Write((short)0);

            //flags
            fltFile.Write((short)0);

            //bounding volume reference point
            fltFile.Write((int)0);

            //special effects id 1
            fltFile.Write((short)0);

            //special effects id 2
            fltFile.Write((short)0);

            //significance
            fltFile.Write((short)0);

            //layer code
            fltFile.Write((byte)0);

            //reserved
            fltFile.Write((byte)0);

            //padding
            fltFile.Write(0);

            //padding
            fltFile.Write(0);

            //padding
            fltFile.Write(0);

            //Loop count
            fltFile.Write(0);

            // The 8-byte ID field holds only 7 characters plus '\0'. Longer names follow as a long
            // ID record so the full name is kept.
            if (name.Length > 7)
            {
                WriteLongID(name);
            }
        }

        /// <summary>
        /// Writes an object node
        /// </summary>
        /// <param name="name">The name.</param>
        private void WriteObject(string name)
        {
            ++objectCount;

            //record type object
            fltFile.Write((short)4);

            //record size
            fltFile.Write((ushort)28);

            //pad ascii id to 8 char string
            fltFile.Write(LimitString(name, 8));

            //flags
            fltFile.Write((int)0);

            //relative priority
            fltFile.Write((short)0);

            //Transparency
            fltFile.Write((ushort)0);

            //special effects id 1
            fltFile.Write((short)0);

            //special effects id 2
            fltFile.Write((short)0);

            //significance
            fltFile.Write((short)0);

            //spare
            fltFile.Write((short)0);

            if (name.Length > 7)
            {
                WriteLongID(name);
            }
        }

        /// <summary>
        /// Writes a face node
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="color">The color (index)</param>
        /// <param name="texture">The texture (index)</param>
        /// <param name="material">The material (index)</param>
        /// <param name="mat">The material</param>
        private void WriteFace(string name, int color, int texture, int material, Material mat)
        {
            ++faceCount;

            //record type face
            fltFile.Write((short)5);

            //record size
            fltFile.Write((ushort)80);

            //pad ascii id to 8 char string
            fltFile.Write(LimitString(name, 8));

            //IR color code, not used
            fltFile.Write((int)0);

            //relative priority
            fltFile.Write((short)0);

            //draw type: 0=solid backface, 1=solid no backface, 2=wire closed, 3=wire, etc
            if (mat != null && mat.DoubleSided)
                fltFile.Write((byte)1);
            else
                fltFile.Write((byte)0);

            //do not use texture
            fltFile.Write((byte)1);

            //color name index
            fltFile.Write((ushort)0);

            //alt color name index
            fltFile.Write((ushort)0);

            //reserved
            fltFile.Write((byte)0);

            //enable texture white
            if (mat != null && mat.HasTransparency())
                fltFile.Write((byte)1);
            else
                fltFile.Write((byte)0);

            //primary color index
            fltFile.Write((short)-1);

            //alt color index
            fltFile.Write((short)texture);

            //shader index
            fltFile.Write((short)material);

            //padding = 10 + #verts * (2 + [0,2,2,4])

            //record type vertex list node
            fltFile.Write((short)5);

            //record size = 11
            fltFile.Write((short)901);

            //infrared magnitude
            fltFile.Write((int)0);

            //padding
            fltFile.Write((ushort)0);

            //secondary color name index
            fltFile.Write((byte)0);

            //reserved
            fltFile.Write((byte)0);

            //padding
            fltFile.Write((int)0);

            //primary color name index
            fltFile.Write((byte)2);

            //primary color name
            fltFile.Write(LimitString(" ", 7));
            
            //padding
            fltFile.Write((UInt32)0);
            fltFile.Write((UInt32)0);
            fltFile.Write((short)-1);
            fltFile.Write((short)0);

            //Material index packed color
            fltFile.Write(color * 128 + 127);

            //Vertex color index
            fltFile.Write(-1);
            
            fltFile.Write((short)0);
            
            //Reserved
            fltFile.Write((short)-1);

            if (name.Length > 7)
            {
                WriteLongID(name);
            }
        }

        /// <summary>
        /// Write vertex list specifying indexes into vertex lists
        /// </summary>
        /// <param name="offsets">The offsets.</param>
        private void WriteVertexList(List<int> offsets)
        {
            //record type vertex list node
            fltFile.Write((short)72);

            //record size
            fltFile.Write((ushort)(4 + 4*offsets.Count));

            //int vertex list
            foreach (int x in offsets)
            {
                // Each vertex palette entry is a 64-byte vertex record and the palette record
                // header is 8 bytes, so vertex n sits at byte 8 + 64*n inside the palette.
                // Example: global vertex 3 is written as offset 200.
                fltFile.Write((int)(8+64*x));
            }
        }
        
        /// <summary>
        /// Writes the LOD.
        /// </summary>
        /// <param name="lod">The lod.</param>
        private void WriteLOD(int lod)
        {
            lodCalc = new LODCalculator(currentObject);
            ObjectWriterSetting setting = new ObjectWriterSetting();

            BoundingBox bbox = currentObject.GetBoundingBox();
            // Example: with radius 10, lowest LOD 4 and lod 2, this gives 2*10*4/2 = 40. lod 0
            // divides by zero, giving infinity or NaN.
            double switchOutDistance = 2.0 * bbox.Radius * Convert.ToDouble(currentObject.GetLowestLOD()) / Convert.ToDouble(lod);

            //record type LOD
            fltFile.Write((short)73);

            //record size
            fltFile.Write((ushort)80);

            //pad ascii id to 8 char string
            fltFile.Write(LimitString(string.Format("LOD{0}", lod), 8));

            //Flag
            fltFile.Write((int)0);

            //Switch IN distance
            fltFile.Write(lodCalc.GetSwitchInDistance(lod) * setting.LODMultiplier);

            //Switch OUT distance
            fltFile.Write(lodCalc.GetSwitchOutDistance(lod) * setting.LODMultiplier);

            //Special effect ID 1
            fltFile.Write((ushort)0);

            //Special effect ID 2
            fltFile.Write((ushort)0);

            //Significance
            fltFile.Write((int)0);

            //Center
            {
                fltFile.Write(bbox.Center.x);
                fltFile.Write(bbox.Center.y);
                fltFile.Write(bbox.Center.z);
            }

            //Transition range
            fltFile.Write((double)0);

            //Switch out distance
            fltFile.Write(switchOutDistance);
        }
        
        /// <summary>
        /// Writes the transformation matrix.
        /// </summary>
        /// <param name="mat">The matrix.</param>
        private void WriteTransformationMatrix(Matrix mat)
        {
            //record type matrix node
            fltFile.Write((short)49);

            //record size
            fltFile.Write((ushort)68);

            for (int j = 0; j < 4; j++)
            {
                // The inner loop walks i, so each column of Data is written before the next one.
                // This writes the matrix transposed relative to row-by-row order.
                for (int i = 0; i < 4; i++)
                {
                    fltFile.Write((float)mat.Data[i, j]);
                }
            }
        }
        #endregion

        #region Extension node tokens

        /// <summary>
        /// Writes the long ID.
        /// </summary>
        /// <param name="name">The name.</param>
        private void WriteLongID(string name)
        {
            int npad;

            //streight rounding down
            if (name.Length % 4 == 0)
            {
                // The record length is kept a multiple of 4. Example: a 9-character name pads to
                // 12, giving a record size of 16. When the length is already a multiple of 4,
                // LimitString truncates the last character to fit the '\0'.
                npad = name.Length;
            }
            else
            {
                npad = name.Length + (4 - name.Length % 4);
            }

            //record type extension node
            fltFile.Write((short)33);

            //record size
            fltFile.Write((ushort)(npad + 4));

            // pad ascii id to credebal length
            fltFile.Write(LimitString(name, npad));
        }
        #endregion

        #region Palette tokens

        /// <summary>
        /// Writes the vertex palette.
        /// </summary>
        /// <param name="vertices">The vertices.</param>
        private void WriteVertexPalette(List<Vertex> vertices)
        {
            //record type vertex palette
            fltFile.Write((short)67);

            //record size
            fltFile.Write((ushort)8);

            //total vertex node size
            fltFile.Write(8 + vertices.Count * 64);

            foreach (Vertex v in vertices)
            {
                WriteVertex(v);
            }
        }

        /// <summary>
        /// Writes the vertex.
        /// </summary>
        /// <param name="v">The vertex.</param>
        private void WriteVertex(Vertex v)
        {
            //record type vertex
            fltFile.Write((short)70);

            //record size
            fltFile.Write((ushort)64);

            //Color name index
            fltFile.Write((ushort)0);

            //Flags
            fltFile.Write((ushort)0x2000);

            //Vertex coordinate
            fltFile.Write((double)v.Coor.x);
            fltFile.Write((double)v.Coor.y);
            fltFile.Write((double)v.Coor.z);

            //Normal
            fltFile.Write((float)v.Normal.x);
            fltFile.Write((float)v.Normal.y);
            fltFile.Write((float)v.Normal.z);

            //Texture coordinate
            fltFile.Write((float)v.TexCoor.x);
            fltFile.Write((float)v.TexCoor.y);

            //Intensity
            fltFile.Write((int)0x0);

            //vertex color index
            fltFile.Write((uint)0);

            //pack color
            fltFile.Write((int)0);
        }

        /// <summary>
        /// Writes the color palette.
        /// </summary>
        /// <param name="colors">The colors.</param>
        private void WriteColorPalette(List<Material> colors)
        {
            //record type color palette
            fltFile.Write((short)32);

            //record size
            fltFile.Write((ushort)4228);

            //ASCII ID
            fltFile.Write(LimitString(" ", 128));

            // The colour palette order matches materialList, so a material index is also its
            // colour index.
            foreach (Material material in colors)
            {
                Color c = material.GetColor(Color.colorType.Diffuse);
                fltFile.Write((UInt32)c.PackedColor());
            }

            // End of colors filled by ffffffff
            Color endColor = new Color(1, 1, 1, Color.colorType.Diffuse);
            // The palette always has 1024 entries. More than 1024 materials would overflow the
            // fixed 4228-byte record size.
            for (int i = 0; i < 1024 - colors.Count; i++)
            {
                fltFile.Write((UInt32)endColor.PackedColor());
            }
        }

        /// <summary>
        /// Writes the material palette.
        /// </summary>
        /// <param name="materials">The materials.</param>
        private void WriteMaterialPalette(List<Material> materials)
        {
            int i = 0;
            foreach (Material material in materials)
            {
                WriteMaterialPalette(material, i);
                i++;
            }
        }

        /// <summary>
        /// Writes the material palette.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="index">The index.</param>
        private void WriteMaterialPalette(Material material, int index)
        {
            // Settings are read fresh for each material, so the specular switch applies per call.
            ObjectWriterSetting setting = new ObjectWriterSetting();
            Color diffuse = material.GetColor(Color.colorType.Diffuse);
            Color ambient = material.GetColor(Color.colorType.Ambient);
            Color specular = material.GetColor(Color.colorType.Specular);
            Color emissive = material.GetColor(Color.colorType.Emissive);

            //record type material palette
            fltFile.Write((short)113);

            //record size
            fltFile.Write((ushort)84);

            fltFile.Write(index);
            fltFile.Write(LimitString(index.ToString(), 12));

            // Flags
            fltFile.Write(1);

            fltFile.Write((float)ambient.r);
            fltFile.Write((float)ambient.g);
            fltFile.Write((float)ambient.b);

            fltFile.Write((float)diffuse.r);
            fltFile.Write((float)diffuse.g);
            fltFile.Write((float)diffuse.b);

            if (setting.IgnoreSpecularColor)
            {
                fltFile.Write((float)0.0f);
                fltFile.Write((float)0.0f);
                fltFile.Write((float)0.0f);
            }
            else
            {
                fltFile.Write((float)specular.r);
                fltFile.Write((float)specular.g);
                fltFile.Write((float)specular.b);
            }

            fltFile.Write((float)emissive.r);
            fltFile.Write((float)emissive.g);
            fltFile.Write((float)emissive.b);

            // Alpha
            fltFile.Write(0f);
            // The material alpha comes from the diffuse colour's alpha.
            fltFile.Write((float)diffuse.a);

            // No IR
            fltFile.Write((int)0);
        }

        /// <summary>
        /// Writes the texture palette.
        /// </summary>
        /// <param name="textures">The textures.</param>
        private void WriteTexturePalette(List<string> textures)
        {
            int i = 0;
            foreach (string tex in textures)
            {
                // Null entries are skipped, but i still advances, so the written index keeps
                // pointing at the texture's list position.
                if (tex != null)
                {
                    WriteTexturePalette(tex, i);
                }
                i++;
            }
        }

        /// <summary>
        /// Writes the texture palette.
        /// </summary>
        /// <param name="texture">The texture.</param>
        /// <param name="index">The index.</param>
        private void WriteTexturePalette(string texture, int index)
        {
            ObjectWriterSetting setting = new ObjectWriterSetting();

            //modify file name based on settings
            string fileName = Path.GetFileNameWithoutExtension(texture) + "." + ((FLTTextureFormat)setting.TextureFormat).ToString();
            if (setting.WriteATTR)
            {
                WriteTextureAttributeFile(fileName);
            }

            //record type texture palette
            fltFile.Write((short)64);

            //record size
            fltFile.Write((ushort)216);

            fltFile.Write(LimitString(fileName, 200));

            fltFile.Write(index);
            fltFile.Write(0);
            fltFile.Write(0);
        }

        /// <summary>
        /// Writes the texture attribute file.
        /// </summary>
        /// <param name="name">The name.</param>
        private void WriteTextureAttributeFile(string name)
        {
            string attrFileName = Path.Combine(outputFolder, name + ".attr");
            // The attribute file shares the texture name plus ".attr" and is always written into
            // the .flt's folder, overwriting any existing file.
            BigEndianBinaryWriter attrFile = new BigEndianBinaryWriter(File.Open(attrFileName, FileMode.Create), Encoding.ASCII);
            TextureImage texAttr = currentObject.GetTextureImage(name);

            if (texAttr == null)
            {
                // Textures unknown to the object get attributes for a 256x256 image.
                texAttr = new TextureImage(256, 256);
            }
            
            attrFile.Write((int)texAttr.Size.Width);
            attrFile.Write((int)texAttr.Size.Height);

            attrFile.Write((int)0);
            attrFile.Write((int)0);
            attrFile.Write((int)0);
            attrFile.Write((int)0);

            // Components
            if (texAttr.HasAlphaChannel())
            {
                attrFile.Write(5);
            }
            else
            {
                attrFile.Write(4);
            }

            // Format
            attrFile.Write(6);

            attrFile.Write(1);
            attrFile.Write(0);
            attrFile.Write(0);

            attrFile.Write(0);
            attrFile.Write(0);
            attrFile.Write(0);
            attrFile.Write(0);
            attrFile.Write(0);

            for (int i = 0; i < 8; i++)
            {
                attrFile.Write(0);
            }

            attrFile.Write(0);

            attrFile.Write(20.0);
            attrFile.Write(20.0);

            attrFile.Write((int)0);
            attrFile.Write(1640);  // Format revision

            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Single)0.0f);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);

            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);

            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);

            attrFile.Write((Int32)2);
            attrFile.Write((Int32)2);
            attrFile.Write((Int32)0);

            for (int i = 0; i < 8; i++)
            {
                attrFile.Write((Int32)0);
            }

            attrFile.Write((double)0);
            attrFile.Write((double)0);
            attrFile.Write((double)0);
            attrFile.Write((double)0);

            for (int i = 0; i < 5; i++)
            {
                attrFile.Write((float)0);
            }

            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);

            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);
            attrFile.Write((Single)0);

            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);
            attrFile.Write((Int32)0);

            for (int i = 0; i < 147; i++)
            {
                attrFile.Write((Int32)0);
            }

            for (int i = 0; i < 512; i++)
            {
                attrFile.Write((byte)0);
            }

            for (int i = 0; i < 13; i++)
            {
                attrFile.Write(0);
            }

            // Part of reserved[0]
            attrFile.Write((Int32)0);

            // Format revision
            attrFile.Write(1640);

            // Rest of reserved
            attrFile.Write((Int32)0);
            attrFile.Close();
        }
        #endregion

        #region IObjectWriter Members

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            string[] extension = new[] { "FLT" };
            return extension;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            string[] description = new[] { "OpenFlight" };
            return description;
        }

        #endregion
    }
}
