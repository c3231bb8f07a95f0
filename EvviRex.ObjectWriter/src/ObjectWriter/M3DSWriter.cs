/*
 * Writes an object model as a binary 3DS file, built from nested chunks that each start with a
 * 2-byte id and a 4-byte length that counts the 6-byte header itself. Write clones and splits the
 * model, then writeObjectModel emits the header, every material and every non-empty part in order.
 * Chunk lengths must be known before a chunk's contents are written, so each writer has a matching
 * get*Length function that computes the same byte count in advance. The shared BinaryWriter and
 * source directory are set by Write and used by every other writer, so those writers only work
 * during a Write call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;

using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.TextureObject;

namespace EvviRex.ObjectWriter
{
    public class M3DSWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// Output stream shared by all writer methods; it is opened and closed within one Write
        /// call.
        /// </summary>
        BinaryWriter m3dsFile;
        /// <summary>
        /// Directory of the source model, ending in a separator, used to find texture files
        /// relative to the model.
        /// </summary>
        string sourceLocation;

        public M3DSWriter()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }


        #region Interface TransmitEventLogMessage + TransmitProgressMessage
        /// <summary>
        /// Backing delegates for the two events; they are null until a handler is added, which is
        /// why the Raise methods check for null.
        /// </summary>
        private EventLogMessage l;
        private ProgressMessage n;

        /// <summary>
        /// The add and remove accessors are synchronized so concurrent subscriptions cannot lose a
        /// handler while the delegate is being recombined.
        /// </summary>
        public event EventLogMessage EventLogMessage
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add { l = (EventLogMessage)System.Delegate.Combine(l, value); }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove { l = (EventLogMessage)System.Delegate.Remove(l, value); }
        }
        public event ProgressMessage ProgressMessage
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add { n = (ProgressMessage)System.Delegate.Combine(n, value); }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove { n = (ProgressMessage)System.Delegate.Remove(n, value); }
        }

        /// <summary>
        /// Passes the message to every log subscriber with this writer's name and the current time,
        /// and does nothing when nobody subscribed.
        /// </summary>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (l != null)
            {
                l(message, "M3DSWriter", DateTime.Now, level);
            }
        }
        /// <summary>
        /// Reports progress as a fraction from 0 to 1 under a fixed label.
        /// </summary>
        private void RaiseProgressEvent(double progress)
        {
            if (n != null)
            {
                n(progress, "Writing M3DS");
            }
        }
        /// <summary>
        /// Balances the registration made in the constructor, which happens only when the object is
        /// finalized.
        /// </summary>
        ~M3DSWriter()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }
        #endregion

        #region Interface IObjectWriter
        /// <summary>
        /// No settings are checked; this writer always reports itself usable.
        /// </summary>
        public bool CheckSettingsCorrectForUsage(bool visualFeedback)
        {
            return true;
        }

        /// <summary>
        /// Opens the output, writes the model and closes the output, reporting progress 0 at the
        /// start and 1 at the end; it returns early with an error log if the target file is locked.
        /// </summary>
        public void Write(string fileName, ObjectModel objectModel)
        {
            FileInfo testFile = new FileInfo(fileName);
            if (FileLocked.IsFileLocked(testFile))
            {
                RaiseLogEvent("The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
                return;
            }
            RaiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(0);

            // Texture lookups during material writing search relative to the directory of the
            // source model, not the output directory.
            sourceLocation = Path.GetDirectoryName(objectModel.FilePath) + Path.DirectorySeparatorChar;

            // The extension is always replaced with .3ds, so "out/car.obj" is written as
            // "out/car.3ds".
            string newFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".3ds");

            // ASCII encoding makes each written char one byte, which the length functions rely on
            // when they count name characters as bytes.
            m3dsFile = new BinaryWriter(File.Open(newFile, FileMode.Create), Encoding.ASCII);

            // Work on a clone so splitting does not change the caller's model; the split limits
            // keep vertex and face counts within the 16-bit counts the mesh chunks store.
            ObjectModel tempModel = objectModel.Clone();
            tempModel.SplitBigParts(int.MaxValue, short.MaxValue, short.MaxValue, false);

            writeObjectModel(tempModel);

            m3dsFile.Close();

            RaiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(1);
        }

        #region Writing functions
        /// <summary>
        /// Materials are written before objects, and the 0x0100 chunk sits between them;
        /// getEditLength counts all three parts, so anything added here must be added there too.
        /// </summary>
        void writeObjectModel(ObjectModel obj)
        {
            writeHeader(obj);

            for (int m = 0; m < obj.MaterialList.Count; m++)
            {
                writeMaterial(obj.MaterialList[m], m);
            }

            //Marker for meters
            m3dsFile.Write((short)0x0100);
            // The 10 is the 6-byte header plus one 4-byte float; the value written is 1 / 0.0254,
            // about 39.37.
            m3dsFile.Write((uint)10);
            m3dsFile.Write(1 / 0.0254f);

            foreach (ModelPart p in obj.ModelPartList)
            {
                // Parts with EmptyLOD are skipped here and also in getEditLength, which keeps the
                // declared length equal to what is written.
                if (!p.EmptyLOD)
                {
                    Transformation trans = obj.RootNode.GetTotalTransformation(p);
                    // The material name written for this part is derived from its position in the
                    // material list, matching the names given in writeMaterial.
                    int matIndex = obj.MaterialList.IndexOf(p.Material);
                    // Progress is the part's position over the total count, so with 4 parts the
                    // third reports 0.5.
                    RaiseProgressEvent(((double)obj.ModelPartList.IndexOf(p)) / obj.ModelPartList.Count);
                    writeObject(p, obj.ModelPartList.IndexOf(p), trans, matIndex);
                }
            }
        }


        //Write the header of the file
        void writeHeader(ObjectModel obj)
        {
            //M3D Maker
            m3dsFile.Write((short)0x4D4D);
            // The main length is computed from the whole model before any of it is written,
            // because the stream is never rewound to patch lengths.
            m3dsFile.Write((uint)getMainLength(obj));

            m3dsFile.Write((short)0x02); //Header

            //M3D version: v3
            m3dsFile.Write((int)0xA);
            // The 0x02 chunk is 10 bytes: 2-byte id, length 0xA and the 4-byte value 3.
            m3dsFile.Write((int)0x3);

            //Editting version
            m3dsFile.Write((short)0x3D3D);
            // Edit chunk length covers the version chunk, the 0x0100 chunk, all non-empty objects
            // and all materials.
            m3dsFile.Write(getEditLength(obj));

            //Editting version M3D version marker
            m3dsFile.Write((short)0x3D3E);
            // The 0x3D3E chunk is also 10 bytes, which getEditLength counts as its first extra 10.
            m3dsFile.Write((int)0xA);

            //Editting version M3D version number: v3
            m3dsFile.Write((int)0x3);
        }

        /// <summary>
        /// Builds a 10-character name from the part index and LOD. For example, index 28 with LOD 5
        /// gives letter1 = 28 % 26 + 65 = 'C' and letter2 = 28 / 26 + 65 = 'B', so the name is
        /// "BC_LOD_005".
        /// </summary>
        void writeObject(ModelPart p, int index, Transformation t, int matIndex)
        {
            byte letter1 = (byte)((index % 26) + 65);
            byte letter2 = (byte)((index / 26) + 65);
            string name = "" + Convert.ToChar(letter2) + Convert.ToChar(letter1) + "_LOD_" + p.LOD.ToString("000");

            //Object: 00000
            m3dsFile.Write((short)0x4000);
            // 11 of the counted bytes are the name: exactly 10 chars plus a terminating zero.
            m3dsFile.Write((uint)getObjectLength(p));

            //Write object name
            m3dsFile.Write(name.ToCharArray(), 0, 10);
            m3dsFile.Write((byte)0);

            //Write object data
            writeMesh(p, t, matIndex);
        }

        /// <summary>
        /// The mesh length adds the vertex, index and mapping chunks; the material group chunk is
        /// counted inside the index length, so it is nested in the face chunk in the byte stream.
        /// </summary>
        void writeMesh(ModelPart p, Transformation t, int matIndex)
        {
            m3dsFile.Write((short)0x4100);
            m3dsFile.Write((uint)getMeshLength(p));

            // Vertices and mapping both enumerate the same vertex dictionary, so the nth texture
            // coordinate lines up with the nth position.
            writeVertex(p, t);
            writeMapping(p);
            writeIndices(p);
            writeMaterialGroups(p, matIndex);
        }

        void writeVertex(ModelPart p, Transformation t)
        {
            // Only the keys are used; each key contributes one position of three floats, 12 bytes,
            // as counted in getVertexLength.
            Dictionary<Vertex, int> verList = p.VertexList;

            m3dsFile.Write((short)0x4110);
            m3dsFile.Write((uint)getVertexLength(p));

            // The count is stored as 16 bits, which is why Write splits parts before writing.
            m3dsFile.Write((ushort)verList.Count);

            foreach (Vertex ver in verList.Keys)
            {
                Vector3d pos = ver.Coor;

                //Apply the given Transformation t
                if (t != null)
                {
                    // Positions are baked into world space here, so no node hierarchy is written.
                    pos = t.Apply(pos);
                }

                m3dsFile.Write((float)pos.x);
                m3dsFile.Write((float)pos.y);
                m3dsFile.Write((float)pos.z);
            }
        }

        /// <summary>
        /// Each face takes 8 bytes: three 16-bit vertex indices plus a 16-bit flag word, matching 8
        /// * IndexList.Count in getIndexLength.
        /// </summary>
        void writeIndices(ModelPart p)
        {
            List<int[]> triList = p.IndexList;

            m3dsFile.Write((short)0x4120);
            m3dsFile.Write((uint)getIndexLength(p));

            m3dsFile.Write((ushort)triList.Count);

            for (int i = 0; i < triList.Count; i++)
            {
                m3dsFile.Write((ushort)triList[i][0]);
                m3dsFile.Write((ushort)triList[i][1]);
                m3dsFile.Write((ushort)triList[i][2]);
                //write (unused) face flags
                m3dsFile.Write((ushort)0x7);
            }
        }

        /// <summary>
        /// Assigns faces 0 to n-1 to the single material of the part, named the same way as in
        /// writeMaterial.
        /// </summary>
        void writeMaterialGroups(ModelPart p, int matIndex)
        {
            m3dsFile.Write((short)0x4130);
            m3dsFile.Write((uint)getMaterialGroupLength(p));

            //material name, 5 chars for integer -> char
            string matName = "mat" + matIndex.ToString("00");
            // For index 7 the name is "mat07": five chars and a zero byte give the 6 bytes counted
            // in getMaterialGroupLength.
            m3dsFile.Write(matName.ToCharArray(), 0, 5);
            m3dsFile.Write((byte)0);

            //face count
            m3dsFile.Write((ushort)p.TriangleList.Count);

            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                m3dsFile.Write((ushort)i);
            }
        }

        /// <summary>
        /// Writes one U and V float pair per vertex in dictionary order, 8 bytes each.
        /// </summary>
        void writeMapping(ModelPart p)
        {
            Dictionary<Vertex, int> verList = p.VertexList;

            m3dsFile.Write((short)0x4140);
            m3dsFile.Write((uint)getMappingLength(p));

            m3dsFile.Write((ushort)verList.Count);

            foreach (Vertex ver in verList.Keys)
            {
                m3dsFile.Write((float)ver.TexCoor.x);
                m3dsFile.Write((float)ver.TexCoor.y);
            }
        }
        #endregion

        #region Writing Material
        /// <summary>
        /// Writes one material block with fixed sub-chunks totalling 171 bytes, followed by up to
        /// three texture chunks. getMaterialLength repeats the same texture name lookups, so the
        /// declared length matches the bytes written.
        /// </summary>
        void writeMaterial(Material m, int index)
        {
            //Material
            m3dsFile.Write((ushort)0xAFFF);
            m3dsFile.Write((uint)getMaterialLength(m));

            //Material name
            m3dsFile.Write((ushort)0xA000);
            // 12 = 6-byte header + 5 name chars + zero terminator.
            m3dsFile.Write((int)12);

            //name (of 5 characters + '\0')
            string matName = "mat" + index.ToString("00");
            m3dsFile.Write(matName.ToCharArray(), 0, 5);
            m3dsFile.Write((byte)0);

            //Material Ambient, Color24 chunk
            m3dsFile.Write((ushort)0xA010);
            // 15 = 6-byte header + the 9-byte Color24 sub-chunk.
            m3dsFile.Write((int)15);
            writeColor24(m.GetColor(Color.colorType.Ambient));

            //Material Diffuse, Color24 chunk
            m3dsFile.Write((ushort)0xA020);
            m3dsFile.Write((int)15);
            writeColor24(m.GetColor(Color.colorType.Diffuse));

            //Material Spectral, Color24 chunk
            m3dsFile.Write((ushort)0xA030);
            m3dsFile.Write((int)15);
            writeColor24(m.GetColor(Color.colorType.Specular));

            //Material Shininess Intensity, Perc32 chunk
            m3dsFile.Write((ushort)0xA040);
            // 14 = 6-byte header + the 8-byte percentage sub-chunk.
            m3dsFile.Write((int)14);
            writeIntegerPercentage(0);

            //Material Shininess, Perc32 chunk
            m3dsFile.Write((ushort)0xA041);
            m3dsFile.Write((int)14);
            writeIntegerPercentage(0);

            //Material Transparency, Perc32 chunk
            m3dsFile.Write((ushort)0xA050);
            m3dsFile.Write((int)14);
            Color diffuse = m.GetColor(Color.colorType.Diffuse);
            // Transparency is derived from diffuse alpha: an alpha of 0.75 gives (1 - 0.75) * 100
            // = 25.
            writeIntegerPercentage((int)((1 - diffuse.a) * 100));

            //Material Two side
            m3dsFile.Write((ushort)0xA052);
            m3dsFile.Write((int)14);
            writeIntegerPercentage(0);

            //Material Color Self
            m3dsFile.Write((ushort)0xA053);
            m3dsFile.Write((int)14);
            writeIntegerPercentage(0);

            //Material solid mode
            m3dsFile.Write((ushort)0xA100);
            m3dsFile.Write((int)8);
            m3dsFile.Write((ushort)3);

            //Material Multi shininess strength
            m3dsFile.Write((ushort)0xA084);
            m3dsFile.Write((int)14);
            writeIntegerPercentage(0);

            //Material Multi shininess
            m3dsFile.Write((ushort)0xA08A);
            // This chunk has only its 6-byte header and no payload.
            m3dsFile.Write((int)6);

            //Material sort by name
            m3dsFile.Write((ushort)0xA087);
            m3dsFile.Write((int)10);
            m3dsFile.Write((float)1);

            //Textures
            Texture t = m.Texture;

            if (t != null)
            {
                // The BMP/DDS equivalence setting is turned off only while the main texture is
                // looked up, then restored to its earlier value.
                TextureSettings ts = new TextureSettings();
                bool mastersetting = ts.BMPDDSEquivalence;
                ts.BMPDDSEquivalence = false;

                string textureLocation = TextureSearcher.FindTexture(t.FileName, sourceLocation);
                string textureName = DOSFilenameGenerator.GetDOSFilename(textureLocation, t.FileName);

                ts.BMPDDSEquivalence = mastersetting;

                //Texture 1
                m3dsFile.Write((ushort)0xA200);
                // Texture chunk size is name length + 39: 6 header + 8 intensity + (6 + name + 1)
                // load chunk + 8 direction chunk + 10 offset chunk. A 12-character name gives 51.
                m3dsFile.Write((int)(textureName.Length + 39));

                //Intensity
                writeIntegerPercentage(100);

                //Load parameters
                m3dsFile.Write((ushort)0xA300);
                // 7 = 6-byte header + the terminating zero after the name chars.
                m3dsFile.Write((int)(textureName.Length + 7));
                m3dsFile.Write(textureName.ToCharArray(), 0, textureName.Length);
                m3dsFile.Write((byte)0);

                //UV direction: Standard
                m3dsFile.Write((ushort)0xA351);
                m3dsFile.Write((int)8);
                m3dsFile.Write((ushort)0);

                //UV Offset: 0/0
                m3dsFile.Write((ushort)0xA353);
                // 10 = 6-byte header + a single 4-byte float.
                m3dsFile.Write((int)10);
                m3dsFile.Write((float)0);

                // The reflection and bump maps repeat the same sub-chunk layout as the main
                // texture, each under its own chunk id.
                if (t.HasSubTexture(Texture.TextureType.Reflection))
                {
                    string subTexture = t.GetSubTexture(Texture.TextureType.Reflection);
                    textureLocation = TextureSearcher.FindTexture(subTexture, sourceLocation);
                    textureName = DOSFilenameGenerator.GetDOSFilename(textureLocation, subTexture);

                    //Texture 2
                    m3dsFile.Write((ushort)0xA33D);
                    m3dsFile.Write((int)(textureName.Length + 39));

                    //Intensity
                    writeIntegerPercentage(100);

                    //Load parameters
                    m3dsFile.Write((ushort)0xA300);
                    m3dsFile.Write((int)(textureName.Length + 7));
                    m3dsFile.Write(textureName.ToCharArray(), 0, textureName.Length);
                    m3dsFile.Write((byte)0);

                    //UV direction: Standard
                    m3dsFile.Write((ushort)0xA351);
                    m3dsFile.Write((int)8);
                    m3dsFile.Write((ushort)0);

                    //UV Offset: 0/0
                    m3dsFile.Write((ushort)0xA353);
                    m3dsFile.Write((int)10);
                    m3dsFile.Write((float)0);
                }

                //Texture 3
                if (t.HasSubTexture(Texture.TextureType.Bump))
                {
                    string subTexture = t.GetSubTexture(Texture.TextureType.Bump);
                    textureLocation = TextureSearcher.FindTexture(subTexture, sourceLocation);
                    textureName = DOSFilenameGenerator.GetDOSFilename(textureLocation, subTexture);

                    m3dsFile.Write((ushort)0xA230);
                    m3dsFile.Write((int)(textureName.Length + 39));

                    //Intensity
                    writeIntegerPercentage(100);

                    //Load parameters
                    m3dsFile.Write((ushort)0xA300);
                    m3dsFile.Write((int)(textureName.Length + 7));
                    m3dsFile.Write(textureName.ToCharArray(), 0, textureName.Length);
                    m3dsFile.Write((byte)0);

                    //UV direction: Standard
                    m3dsFile.Write((ushort)0xA351);
                    m3dsFile.Write((int)8);
                    m3dsFile.Write((ushort)0);

                    //UV Offset: 0/0
                    m3dsFile.Write((ushort)0xA353);
                    m3dsFile.Write((int)10);
                    m3dsFile.Write((float)0);
                }

            }
        }

        //Get the size of the material info
        int getMaterialLength(Material m)
        {
            // 171 is the sum of the fixed sub-chunks in writeMaterial: 6 + 12 + 3 * 15 + 5 * 14 +
            // 8 + 14 + 6 + 10.
            Texture t = m.Texture;

            //Size of material segment
            int size = 171;

            if (t != null)
            {
                // The texture lookups must give the same names as in writeMaterial, since any
                // difference in name length would make the declared length disagree with the bytes
                // written.
                string textureLocation = TextureSearcher.FindTexture(t.FileName, sourceLocation);
                string textureName = DOSFilenameGenerator.GetDOSFilename(textureLocation, t.FileName);

                //Add texture 1
                size += textureName.Length + 39;

                if (t.HasSubTexture(Texture.TextureType.Reflection))
                {
                    string subTexture = t.GetSubTexture(Texture.TextureType.Reflection);
                    textureLocation = TextureSearcher.FindTexture(subTexture, sourceLocation);
                    textureName = DOSFilenameGenerator.GetDOSFilename(textureLocation, subTexture);

                    //Size of texture 2
                    size += textureName.Length + 39;
                }

                if (t.HasSubTexture(Texture.TextureType.Bump))
                {
                    string subTexture = t.GetSubTexture(Texture.TextureType.Bump);
                    textureLocation = TextureSearcher.FindTexture(subTexture, sourceLocation);
                    textureName = DOSFilenameGenerator.GetDOSFilename(textureLocation, subTexture);

                    //Size of texture 3
                    size += textureName.Length + 39;
                }
            }

            return size;
        }
        #endregion

        #region Chunck Writers
        /// <summary>
        /// Color24 is 9 bytes: 6 header + three bytes. Each component is scaled to 0–255 and
        /// truncated, so 0.5 becomes 127.
        /// </summary>
        void writeColor24(Color c)
        {
            m3dsFile.Write((ushort)0x0011);
            m3dsFile.Write((int)9);
            m3dsFile.Write((byte)(c.r * 255));
            m3dsFile.Write((byte)(c.g * 255));
            m3dsFile.Write((byte)(c.b * 255));
        }

        /// <summary>
        /// Percentage sub-chunk of 8 bytes: 6 header + one 16-bit value.
        /// </summary>
        void writeIntegerPercentage(int perc)
        {
            m3dsFile.Write((ushort)0x0030);
            m3dsFile.Write((int)8);
            m3dsFile.Write((ushort)perc);
        }
        #endregion

        #region Length functions
        /// <summary>
        /// 6 for the main header, 10 for the 0x02 version chunk, plus the edit chunk.
        /// </summary>
        int getMainLength(ObjectModel obj)
        {
            int size = 6;

            size += 10;
            size += getEditLength(obj);

            return size;
        }

        /// <summary>
        /// 6 header + 10 for the 0x3D3E chunk + 10 for the 0x0100 chunk written in
        /// writeObjectModel.
        /// </summary>
        int getEditLength(ObjectModel obj)
        {
            int size = 6;

            size += 10;
            size += 10;

            foreach (ModelPart p in obj.ModelPartList)
            {
                if (!p.EmptyLOD)
                    size += getObjectLength(p);
            }


            foreach (Material m in obj.MaterialList)
            {
                size += getMaterialLength(m);
            }
            return size;
        }

        /// <summary>
        /// Does not add getMaterialGroupLength directly because getIndexLength already includes it.
        /// </summary>
        int getMeshLength(ModelPart p)
        {
            int size = 6;

            size += getVertexLength(p);
            size += getIndexLength(p);
            size += getMappingLength(p);

            return size;
        }

        int getVertexLength(ModelPart p)
        {
            int size = 6;

            size += 2;
            size += 12 * p.VertexList.Count;

            return size;
        }

        int getIndexLength(ModelPart p)
        {
            int size = 6;

            size += 2;
            // Includes the material group chunk that writeMaterialGroups writes right after the
            // faces.
            size += 8 * p.IndexList.Count;
            size += getMaterialGroupLength(p);

            return size;
        }

        int getMaterialGroupLength(ModelPart p)
        {
            int size = 6;

            //Material name, 5 chars for integer -> char
            size += 6;

            // 2-byte face count plus 2 bytes per face index.
            size += 2 + 2 * p.TriangleList.Count;

            return size;
        }

        int getMappingLength(ModelPart p)
        {
            int size = 6;

            size += 2;
            size += 8 * p.VertexList.Count;

            return size;
        }

        /// <summary>
        /// 6 header + 11 name bytes + mesh. For a part with 4 vertices, 2 faces and 2 triangles,
        /// the mesh is 6 + 56 + 42 + 40 = 144, so the object is 161.
        /// </summary>
        int getObjectLength(ModelPart p)
        {
            int size = 6;

            size += 11;
            size += getMeshLength(p);

            return size;
        }
        #endregion
        #endregion


        /// <summary>
        /// File extension this writer produces, without the leading dot.
        /// </summary>
        public string[] GetExtension()
        {
            return new string[] { "3DS" };
        }

        public string[] GetDescription()
        {
            return new string[] { "3DS Max object" };
        }      
    }
}
