/*
 * Serializes an ObjectModel into a binary 3DS file, where every chunk is a 2-byte id, then a
 * 4-byte length that counts its own 6-byte header plus all nested data, then its payload. Write
 * opens the output, and writeObjectModel emits the main and editor chunks, one material chunk per
 * material, a master scale chunk, and one object chunk per part not flagged EmptyLOD. Because each
 * length comes before its data, the get...Length functions recompute every chunk size from the
 * same lists that the write functions later walk, so the two sets must agree byte for byte. Log
 * and progress events report the start, per-part progress and completion.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EvviRex
{
    public class M3DSWriter : IObjectWriter
    {
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        public event EventLogMessageHandler OnLogMessage;
        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
        public event ProgressMessageHandler OnProgressMessage;

		/// <summary>
		/// Open only for the duration of Write; every write helper appends to this stream in order,
		/// so the chunks come out in the sequence the helpers are called.
		/// </summary>
		private BinaryWriter m3dsFile;
		private string outputFolder;
		/// <summary>
		/// Folder of the source model, with a trailing backslash, used as the base for texture
		/// lookups in both writeMaterial and getMaterialLength so both resolve the same file names.
		/// </summary>
		private string sourceLocation;

        /// <summary>
        /// Tags each log event with "M3DSWriter" as its source; nothing is built for listeners if
        /// none are attached beyond the args object.
        /// </summary>
        private void raiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs args = new EventLogArgs(message, "M3DSWriter", DateTime.Now, level);
            if (OnLogMessage != null)
            {
                OnLogMessage(args);
            }
        }

        private void raiseProgressEvent(double p)
        {
            ProgressArgs args = new ProgressArgs(p);
            if (OnProgressMessage != null)
            {
                OnProgressMessage(args);
            }
        }

		/// <summary>
		/// Writes the whole file in one pass; the caller's extension is ignored and the output
		/// always gets ".3ds" in the same folder.
		/// </summary>
		public void Write(string fileName, ObjectModel objectModel)
        {
            this.raiseLogEvent("Starting writing of file " + fileName, EventLogArgs.EventLogLevel.Info);
            this.raiseProgressEvent(0.0);

            outputFolder = Path.GetDirectoryName(fileName);
            // Taken from the model's own path, not the output path, so textures are searched next
            // to the source model.
            sourceLocation = Path.GetDirectoryName(objectModel.FilePath) + "\\";

            // For example "C:\out\plane.mdl" becomes "C:\out\plane.3ds".
            string uncFilename = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".3ds";
            m3dsFile = new BinaryWriter(File.Open(uncFilename, FileMode.Create), System.Text.Encoding.ASCII);
            // Prepare16Bit runs before anything is measured or written and CleanUp only after, so
            // the length functions and the write functions see the part lists in the same state.
            objectModel.Prepare16Bit();
            writeObjectModel(objectModel);
            objectModel.CleanUp();
            m3dsFile.Close();

            this.raiseLogEvent("Finished writing of file " + fileName, EventLogArgs.EventLogLevel.Info);
            this.raiseProgressEvent(1.0);
        }
		
		// Write the object model to the BinaryWriter
		private void writeObjectModel(ObjectModel obj)
		{
			writeHeader(obj);
			for (int i = 0; i < obj.MaterialList.Count; i++)
			{
				writeMaterial(obj.MaterialList[i], i);
			}

            // Master scale chunk: 6-byte header plus a 4-byte float, hence length 0x0A; the value
            // is 1/0.0254, about 39.37. It is counted as the second "10" in getEditLength.
            m3dsFile.Write((short)0x0100);
            m3dsFile.Write((uint)0x0A);
            m3dsFile.Write(1.0f / 0.0254f);


            foreach (ModelPart p in obj.ModelPartList)
            {
                // Parts flagged EmptyLOD are skipped here and in getEditLength, so edit length and
                // file content agree.
                if (! p.EmptyLOD)
                {
                    Transformation t = obj.RootNode.GetTotalTransformation(p);

                    // The index in the full part list, including skipped EmptyLOD parts, feeds
                    // both the progress value and the object name, so names stay tied to list
                    // position.
                    int idx = obj.ModelPartList.IndexOf(p);
                    int matIndex = obj.MaterialList.IndexOf(p.Material);
                    // For example the part at index 3 of 10 reports 0.3; Write reports 1.0 once
                    // everything is closed.
                    this.raiseProgressEvent(((double)idx) / ((double) obj.ModelPartList.Count));

                    writeObject(p, idx, t, matIndex);
                }
            }
			return;
		}
		
		
		
		// Write the default header of a 3DS-file
		private void writeHeader(ObjectModel obj)
		{
			// Main chunk; its length from getMainLength covers this 6-byte header, the 10-byte
			// version chunk and the whole editor chunk.
			m3dsFile.Write((short)  0x4D4D);
			m3dsFile.Write((uint) getMainLength(obj));
			// Version chunk of 10 bytes: 6-byte header plus a 4-byte int.
			m3dsFile.Write((short)  0x0002);
			m3dsFile.Write((int)  0x0A);
			m3dsFile.Write((int)  3); // version 3 !!!!!

            // Editor chunk, which holds the mesh version, the materials, the master scale and the
            // objects that getEditLength adds up.
            m3dsFile.Write((short) 0x3D3D);
            m3dsFile.Write(getEditLength(obj));
            m3dsFile.Write((short) 0x3D3E);	// mesh version
            m3dsFile.Write(0x0A);
            m3dsFile.Write(3);
        }

		// Write a 3DS file/object
		private void writeObject(ModelPart p, int index, Transformation t, int matIndex)
		{
			// Two letters from the part index, low digit second: index 0 gives "AA", index 27
			// gives "BB", so with a three-digit LOD such as 100 the name is "BB_LOD_100".
			byte idxHigh = (byte) (65 + (index % 26));
			byte idxLow = (byte) (65 + (index / 26));

            string obName = Convert.ToChar(idxLow).ToString() + Convert.ToChar(idxHigh).ToString() + "_LOD_" + p.LOD.ToString("000");

			m3dsFile.Write((short) 0x4000);
			m3dsFile.Write((uint) getObjectLength(p));
			// The name is exactly 10 characters while LOD has three digits; these 10 plus the
			// terminating zero byte are the 11 name bytes in getObjectLength.
			m3dsFile.Write(obName.ToCharArray(), 0, 10);
            m3dsFile.Write((byte)0);
			writeMesh(p, t, matIndex);
		}
		
		// Write a mesh to the BinaryWriter
		private void writeMesh(ModelPart p, Transformation t, int matIndex)
		{			
			// Sub-chunks go out as vertices, mapping, then faces with the material group nested
			// inside the face chunk, matching the sum in getMeshLength.
			m3dsFile.Write((short) 0x4100);
			m3dsFile.Write((uint) getMeshLength(p));
			writeVertex(p, t);
			writeMapping(p);
			writeIndices(p);
			writeMaterialGroups(p, matIndex);
		}
		
		// Write a vertex list to the BinaryWriter
		private void writeVertex(ModelPart p, Transformation t)
		{
            // Vertices are written in the dictionary's key order; writeMapping enumerates the same
            // unmodified dictionary, so the i-th UV pair belongs to the i-th vertex.
            Dictionary <Vertex, int> verts = p.VertexList;

            m3dsFile.Write((short) 0x4110);
            m3dsFile.Write((uint)getVertexLength(p));
			// The count is stored in 16 bits, so the list is expected to fit in an unsigned short.
			m3dsFile.Write((ushort) verts.Count);
            foreach (Vertex v in verts.Keys)
			{
                Vector3d vert = v.coor;
                if (t != null)
                {
                    // With no transformation the raw coordinates are written; otherwise the part's
                    // total transformation from the root node places it in model space.
                    vert = t.Apply(vert);
                }
                m3dsFile.Write((float)vert.x);
                m3dsFile.Write((float)vert.y);
                m3dsFile.Write((float)vert.z);
			}
		}
		
		// Write a polygon list to the BinaryWriter
		private void writeIndices(ModelPart p)
		{
            System.Collections.Generic.List<int[]> idxs = p.IndexList;

			m3dsFile.Write((short)(0x4120)); 
			m3dsFile.Write((uint)getIndexLength(p));
			// Each face takes 8 bytes: three 16-bit vertex indices and a 16-bit flag word, as
			// counted in getIndexLength.
			m3dsFile.Write((ushort) idxs.Count);
			for(int i = 0; i < idxs.Count; i++)
			{
                m3dsFile.Write((ushort)idxs[i][0]);
                m3dsFile.Write((ushort)idxs[i][1]);
                m3dsFile.Write((ushort)idxs[i][2]);
                m3dsFile.Write((ushort) 0x7); // visible edge flags
			}
		}
		
		// Write a material group to the BinaryWriter
		private void writeMaterialGroups(ModelPart p, int matIndex)
		{			
			m3dsFile.Write((short) 0x4130);
			m3dsFile.Write((uint)getMaterialGroupLength(p));
			// Same naming rule as writeMaterial, so the group points at the material written for
			// that list position, e.g. index 4 gives "mat04".
			string materialName = "mat" + matIndex.ToString("00");
            m3dsFile.Write(materialName.ToCharArray(), 0, 5);
            m3dsFile.Write((byte)0);
            // Lists face numbers 0 to n-1, assigning every triangle of the part to this single
            // material.
            m3dsFile.Write((ushort) p.TriangleList.Count);
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                m3dsFile.Write((ushort)i);
            }
		}
		
		// Write a mapping to the BinaryWriter
		private void writeMapping(ModelPart p)
		{
            Dictionary <Vertex, int> verts = p.VertexList;

			m3dsFile.Write((short) 0x4140); 
			m3dsFile.Write((uint)getMappingLength(p));
			// Same count and order as writeVertex, giving one 8-byte UV pair per vertex.
			m3dsFile.Write((ushort) verts.Count);
            foreach (Vertex v in verts.Keys)
			{
                m3dsFile.Write((float)v.texcoor.x);
                m3dsFile.Write((float)v.texcoor.y);
			}
		}
				
		// Write a material to the BinaryWriter
		private void writeMaterial(Material m, int index)
		{
            // Material chunk; getMaterialLength mirrors every sub-chunk below, so adding or
            // removing one here requires the same change there.
            m3dsFile.Write((ushort) 0xAFFF);
            m3dsFile.Write((uint)getMaterialLength(m));
            
            m3dsFile.Write((ushort)0xA000);
            // Name chunk: 6-byte header, 5 name characters and a zero byte.
            m3dsFile.Write(6 + 5 + 1);
            
            string materialName = "mat" + index.ToString("00");
            m3dsFile.Write(materialName.ToCharArray(), 0, 5);
            m3dsFile.Write((byte)0);
            
            m3dsFile.Write((ushort)0xA010);
            // Each color chunk is a 6-byte header plus a 9-byte writeColor24 sub-chunk, counted as
            // 3 * 15 in getMaterialLength.
            m3dsFile.Write(6 + 9);
            writeColor24(m.Find(Color.colorType.Ambient));
            
            m3dsFile.Write((ushort)0xA020);
            m3dsFile.Write(6 + 9);
            writeColor24(m.Find(Color.colorType.Diffuse));
            
            m3dsFile.Write((ushort)0xA030);
            m3dsFile.Write(6 + 9);
            writeColor24(m.Find(Color.colorType.Specular));
            
            m3dsFile.Write((ushort)0xA040); // shininess
            m3dsFile.Write(6 + 8);
            writeIntegerPercentage(0);
            
            m3dsFile.Write((ushort)0xA041); // shininess strength
            m3dsFile.Write(6 + 8);
            writeIntegerPercentage(0);
                        
            m3dsFile.Write((ushort)0xA050); // transparency
            m3dsFile.Write(6 + 8);
            Color d = m.Find(Color.colorType.Diffuse);
            // Transparency comes from the diffuse alpha, truncated to an integer: alpha 0.75 gives
            // 25.
            writeIntegerPercentage((int) ((1.0 - d.a)*100.0));
            
            m3dsFile.Write((ushort)0xA052); // falloff
            m3dsFile.Write(6 + 8);
            writeIntegerPercentage(0);
            
            m3dsFile.Write((ushort)0xA053); // reflection blur
            m3dsFile.Write(6 + 8);
            writeIntegerPercentage(0);
                        
            m3dsFile.Write((ushort)0xA100); // shading
            m3dsFile.Write(6 + 2);
            // Fixed shading value 3, the 2-byte payload of this 8-byte chunk.
            m3dsFile.Write((ushort)3);
            
            m3dsFile.Write((ushort)0xA084); // self illumination
            m3dsFile.Write(6 + 8);
            writeIntegerPercentage(0);
            
            m3dsFile.Write((ushort)0xA08A); // transparency falloff
            // Header only, with no payload.
            m3dsFile.Write(6);
            
            m3dsFile.Write((ushort)0xA087); // wire size
            m3dsFile.Write(6 + 4);
            m3dsFile.Write(1.0f);
                        
			Texture tex = m.Texture;
            if (tex != null)
            {
                // The texture name is resolved here and again in getMaterialLength; both calls
                // must yield the same DOS name or the material's stated length will not match the
                // bytes written.
                string baseImageFilename = TextureSearcher.FindTexture(tex.FileName, sourceLocation);
				string dosFilename = DOSFilenameGenerator.GetDOSFilename(baseImageFilename, tex.FileName);

                m3dsFile.Write((ushort)0xA200); // texture map
                // The 33 bytes are the 8-byte percentage, the filename chunk's 7 bytes of header
                // and terminator, the 8-byte options chunk and the 10-byte U-scale chunk.
                m3dsFile.Write(6 + dosFilename.Length + 33);
                writeIntegerPercentage(100);
                
                m3dsFile.Write((ushort)0xA300); // mapping filename
                // Filename chunk: 6-byte header, the name, and a zero terminator.
                m3dsFile.Write(dosFilename.Length + 7);
                m3dsFile.Write(dosFilename.ToCharArray(), 0, dosFilename.Length);
                m3dsFile.Write((byte)0);
                
                m3dsFile.Write((ushort)0xA351); // Map Options
                m3dsFile.Write(6 + 2);
                m3dsFile.Write((short)0);

                m3dsFile.Write((ushort)0xA353); // Map U-Scale
                m3dsFile.Write(6 + 4);
                m3dsFile.Write((float)0);
                
                // Reflection and alpha maps use the same layout as the base texture map with only
                // the chunk id changed, each adding name length plus 39 bytes.
                if (tex.HasSubTexture(Texture.TextureType.Reflection))
                {
                    string reflImageFilename = tex.GetSubTexture(Texture.TextureType.Reflection);
                    baseImageFilename = TextureSearcher.FindTexture(reflImageFilename, sourceLocation);
                    dosFilename = DOSFilenameGenerator.GetDOSFilename(baseImageFilename, reflImageFilename);

                    m3dsFile.Write((ushort)0xA33D); // reflection map
                    m3dsFile.Write(6 + dosFilename.Length + 33);
                    writeIntegerPercentage(100);

                    m3dsFile.Write((ushort)0xA300); // mapping filename
                    m3dsFile.Write(dosFilename.Length + 7);
                    m3dsFile.Write(dosFilename.ToCharArray(), 0, dosFilename.Length);
                    m3dsFile.Write((byte)0);

                    m3dsFile.Write((ushort)0xA351); // Map Options
                    m3dsFile.Write(6 + 2);
                    m3dsFile.Write((short)0);

                    m3dsFile.Write((ushort)0xA353); // Map U-Scale
                    m3dsFile.Write(6 + 4);
                    m3dsFile.Write((float)0);
                }

                if (tex.HasSubTexture(Texture.TextureType.Alpha))
                {
                    string alphaImageFilename = tex.GetSubTexture(Texture.TextureType.Alpha);
                    baseImageFilename = TextureSearcher.FindTexture(alphaImageFilename, sourceLocation);
                    dosFilename = DOSFilenameGenerator.GetDOSFilename(baseImageFilename, alphaImageFilename);

                    m3dsFile.Write((ushort)0xA230); // opacity map
                    m3dsFile.Write(6 + dosFilename.Length + 33);
                    writeIntegerPercentage(100);

                    m3dsFile.Write((ushort)0xA300); // mapping filename
                    m3dsFile.Write(dosFilename.Length + 7);
                    m3dsFile.Write(dosFilename.ToCharArray(), 0, dosFilename.Length);
                    m3dsFile.Write((byte)0);

                    m3dsFile.Write((ushort)0xA351); // Map Options
                    m3dsFile.Write(6 + 2);
                    m3dsFile.Write((short)0);

                    m3dsFile.Write((ushort)0xA353); // Map U-Scale
                    m3dsFile.Write(6 + 4);
                    m3dsFile.Write((float)0);
                }
            }

        }
		
		/// <summary>
		/// Base size 171 bytes: 18 for the material header and name chunk, 45 for three colors, 70
		/// for five percentages (shininess, strength, transparency, falloff, blur), then 8 shading,
		/// 14 self illumination, 6 transparency falloff and 10 wire size.
		/// </summary>
		private int getMaterialLength(Material m)
		{
			int l = 6 + 6 + 5 + 1;
			l += 3 * 15;
			l += 5 * 14;
			l += 8;
			l += 14;
			l += 6;
			l += 10;
			Texture tex = m.Texture;
			if (tex != null)
			{
				string baseImageFilename = TextureSearcher.FindTexture(tex.FileName, sourceLocation);
				string dosFilename = DOSFilenameGenerator.GetDOSFilename(baseImageFilename, tex.FileName);
				// A map chunk is its 6-byte header plus name length plus 33, so a 12-character DOS
				// name adds 51 bytes.
				l += dosFilename.Length + 39;
                if (tex.HasSubTexture(Texture.TextureType.Reflection))
                {
                    string reflImageFilename = tex.GetSubTexture(Texture.TextureType.Reflection);
                    baseImageFilename = TextureSearcher.FindTexture(reflImageFilename, sourceLocation);
                    dosFilename = DOSFilenameGenerator.GetDOSFilename(baseImageFilename, reflImageFilename);
                    l += dosFilename.Length + 39;
                }

                if (tex.HasSubTexture(Texture.TextureType.Alpha))
                {
                    string alphaImageFilename = tex.GetSubTexture(Texture.TextureType.Alpha);
                    baseImageFilename = TextureSearcher.FindTexture(alphaImageFilename, sourceLocation);
                    dosFilename = DOSFilenameGenerator.GetDOSFilename(baseImageFilename, alphaImageFilename);
                    l += dosFilename.Length + 39;
                }

            }

			return l;
		}
		
		// 9 bytes
		private void writeColor24(Color c)
		{
			// Color sub-chunk of 9 bytes: 6-byte header plus one byte each for red, green and
			// blue.
			m3dsFile.Write((short)0x0011);
			m3dsFile.Write(9);
			// Components in 0..1 are scaled and truncated, so 0.5 becomes 127.
			m3dsFile.Write((byte)(c.r * 255));
			m3dsFile.Write((byte)(c.g * 255));
			m3dsFile.Write((byte)(c.b * 255));
		}
		
		// 8 bytes
		private void writeIntegerPercentage(int perc)
		{
			// Percentage sub-chunk of 8 bytes: 6-byte header plus a 16-bit value.
			m3dsFile.Write((short)0x30);
			m3dsFile.Write(8);
			m3dsFile.Write((short)perc);
			return;
		}
				
		#region Length functions
		// 3DS file format works by providing length integers before the actually data
		// This would be fairly easy if all data was of constant length and all files were
		// exactly the same .... but no, can't be that easy ...
		// So I've to manually count up all of the different length for all different data elements
		// Couldn't find any easier way, hopefully this code is ok.
		private int getMainLength(ObjectModel obj)
		{
			// The header and version here match what writeHeader emits before the editor chunk.
			int l = 6; //header
            l += 10; // version
			l += this.getEditLength(obj);
			return l;
		}
		
		/// <summary>
		/// Skips EmptyLOD parts by the same test as writeObjectModel; materials are counted
		/// regardless of their order in the file.
		/// </summary>
		private int getEditLength(ObjectModel obj)
		{
			int l = 6; //header
			l += 10; // version
			l += 10; // master scale
            foreach (ModelPart p in obj.ModelPartList)
			{
				if (! p.EmptyLOD) l += getObjectLength(p);
			}
			foreach (Material m in obj.MaterialList)
			{
				l += getMaterialLength(m);
			}			
			return l;
		}
		
		/// <summary>
		/// The material group chunk is counted inside getIndexLength, not here, because it is
		/// nested in the face chunk.
		/// </summary>
		private int getMeshLength(ModelPart p)
		{
			int l = 6; //header
			l += getVertexLength(p);
			l += getIndexLength(p);
			l += getMappingLength(p);
			return l;
		}
		
		// Could be calculated in another way, but it works
		private int getVertexLength(ModelPart p)
		{
			int l = 6;  //header
			l += 2; //number of verts
			// With 4 vertices this gives 6 + 2 + 48 = 56.
			l += 12 * p.VertexList.Count; // 12 bytes each time
			return l;
		}
		
		// Could be calculated in another way, but it works
		private int getIndexLength(ModelPart p)
		{
			int l = 6;  //header
			l += 2; //number of poly
			// Faces are counted from IndexList, while the nested material group is sized from
			// TriangleList, as each writer uses.
			l += 8 * p.IndexList.Count; // 8 bytes each time
			l += getMaterialGroupLength(p);
			return l;
		}

		private int getMaterialGroupLength(ModelPart p)
		{
			int l = 6;  //header
			l += 6; // name
			l += 2 + 2 * p.TriangleList.Count; // 2 bytes each time
			return l;
		}

		// Could be calculated in another way, but it works
		private int getMappingLength(ModelPart p)
		{
			int l = 6;  //header
			l += 2; //number of verts
			l += 8 * p.VertexList.Count; // 8 bytes each time
			return l;
		}
		
		/// <summary>
		/// Example with 4 vertices, 2 faces and 2 triangles: vertex 56, mapping 40, material group
		/// 18, faces 42, mesh 144, object 6 + 11 + 144 = 161.
		/// </summary>
		private int getObjectLength(ModelPart p)
		{
			int l = 6;  //header
			l += 11;  // name
			l += getMeshLength(p);
			return l;
		}		
		#endregion

        public string[] GetExtension()
        {
            string[] e = new string[1];
            e[0] = "3DS";
            return e;
        }

        public string[] GetDescription()
        {
            string[] d = new string[1];
            d[0] = "3DS Max object";
            return d;
        }

        /// <summary>
        /// Accepts every model; no checks are made before writing.
        /// </summary>
        public bool Validate(ObjectModel objectModel)
        {
            return true;
        }
    }
}
