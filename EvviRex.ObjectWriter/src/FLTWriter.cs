/*
 * Converts an ObjectModel into an OpenFlight (.flt) file and can also write one attribute file per
 * texture. Write opens the stream and writes the header. writeObjectModel then builds shared
 * tables (all vertices with a start offset per part, unique texture names, materials and LOD
 * values) and writes the color, material, texture and vertex palettes before the hierarchy. The
 * hierarchy comes from a recursive scene-graph walk in which every node becomes a group with its
 * matrix, wrapped in push/pop records. Faces refer to palettes only by list position, so palette
 * order and lookup order must stay the same.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace EvviRex
{
	/// <summary>
	/// Holds the open stream and the current model's tables in fields, so one Write call has to
	/// finish before another starts on the same instance.
	/// </summary>
	public class FLTWriter : IObjectWriter
	{
		/// <summary>
		/// The member name becomes the texture file extension in writeTexturePalette.
		/// ObjectWriterSettings stores the member as its int value, so reordering the members
		/// changes what stored settings mean.
		/// </summary>
		public enum FLTTextureFormat
		{
			RGB,
			DDS,
			BMP
		}

		public delegate void EventLogMessageHandler(EventLogArgs logMessage);
		public event EventLogMessageHandler OnLogMessage;
		public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
		public event ProgressMessageHandler OnProgressMessage;

		/// <summary>
		/// Output stream shared by every record writer; it is valid only between its creation and
		/// Close in Write.
		/// </summary>
		private BigEndianBinaryWriter fltFile;
		private string outputFolder;

		/// <summary>
		/// Position in vertexList where each part's vertices begin; writeModelPart adds it to the
		/// part's local triangle indices.
		/// </summary>
		private Dictionary<ModelPart, int> vertexArrayOffset;
		private List<Vertex> vertexList;
		private List<string> textureList;
		private List<Material> materialList;
		private List<int> lodList;
		/// <summary>
		/// Bounding-box radius of the whole model, used for every LOD switch distance rather than a
		/// radius per part.
		/// </summary>
		private double objectRadius;

		/// <summary>
		/// Counters that number the record names; each record writer increments its counter after
		/// the name has been built, so the first face is f0 and the first LOD/object pair is
		/// LOD0/o0. They are never reset.
		/// </summary>
		private int objectCount = 0;
		private int groupCount = 0;
		private int faceCount = 0;

		/// <summary>
		/// Tags every message with this writer's name and the current local time; the args are
		/// built even when nothing is subscribed.
		/// </summary>
		private void raiseLogEvent(string message, EventLogArgs.EventLogLevel level)
		{
			EventLogArgs args = new EventLogArgs(message, "FLTWriter", DateTime.Now, level);
			if (OnLogMessage != null)
			{
				OnLogMessage(args);
			}
		}

		/// <summary>
		/// p is a fraction of the work done; Write reports only 0 and 1.
		/// </summary>
		private void raiseProgressEvent(double p)
		{
			ProgressArgs args = new ProgressArgs(p);
			if (OnProgressMessage != null)
			{
				OnProgressMessage(args);
			}
		}

		public void Write(string fileName, ObjectModel objectModel)
		{
			raiseLogEvent("Starting writing of file " + fileName, EventLogArgs.EventLogLevel.INFO);
			raiseProgressEvent(0);

			// Kept so texture attribute files land in the same folder as the .flt.
			outputFolder = Path.GetDirectoryName(fileName);

			// The output always gets the .flt extension in the input's folder, whatever extension
			// fileName had, e.g. house.obj becomes house.flt; FileMode.Create overwrites an
			// existing file.
			String SaveFileName = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".flt";
			fltFile = new BigEndianBinaryWriter(File.Open(SaveFileName, FileMode.Create), Encoding.ASCII);

			// The header has to be the first record, and all other records follow in call order.
			writeHeader();
			writeObjectModel(objectModel);

			fltFile.Close();

			raiseLogEvent("Finished writing of file " + fileName, EventLogArgs.EventLogLevel.INFO);
			raiseProgressEvent(1);
		}

		/// <summary>
		/// Concatenates every part's vertices in ModelPartList order and records where each part
		/// starts. Example: parts with 4 and 3 vertices give offsets 0 and 4 and a 7-entry list.
		/// Dictionary.Add throws ArgumentException if the same part appears twice in ModelPartList.
		/// </summary>
		private List<Vertex> GenerateVertexList(ObjectModel objectModel)
		{
			List<Vertex> _vertexList = new List<Vertex>();
			vertexArrayOffset = new Dictionary<ModelPart, int>();

			foreach (ModelPart modelPart in objectModel.ModelPartList)
			{
				vertexArrayOffset.Add(modelPart, _vertexList.Count);

				Dictionary<Vertex, int> vertices = modelPart.VertexList;

				// Only the keys are read, so a vertex's palette position is its position in key
				// enumeration plus the part's offset.
				foreach (Vertex v in vertices.Keys)
				{
					_vertexList.Add(v);
				}
			}

			return _vertexList;
		}

		/// <summary>
		/// Collects distinct texture file names in first-seen order; a name's position in the list
		/// is the texture index that faces write. Parts without a material or texture add nothing,
		/// and a repeated name is kept once through the linear Contains check.
		/// </summary>
		private List<string> GenerateTextureList(ObjectModel objectModel)
		{
			List<string> _textureList = new List<string>();
			foreach (ModelPart modelPart in objectModel.ModelPartList)
			{
				if (modelPart.Material != null)
				{
					Texture t = modelPart.Material.Texture;
					if (t != null && !_textureList.Contains(t.FileName))
					{
						_textureList.Add(t.FileName);
					}
				}
			}
			return _textureList;
		}

		/// <summary>
		/// Writes a group record followed by the node's matrix. Inside one push/pop level it writes
		/// the part geometry, if the node is a ModelPart, and then recurses into the children, so
		/// the file's nesting mirrors the scene graph.
		/// </summary>
		private void writeSceneGraphNode(SceneGraphNode node)
		{
			writeGroup("g" + groupCount.ToString());
			Transformation t = node.GetTransformation();
			writeTransformationMatrix(t.Matrix);
			writePushLevel();

			if (node is ModelPart)
			{
				writeModelPart((ModelPart)node);
			}

			foreach (SceneGraphNode child in node.Children)
			{
				writeSceneGraphNode(child);
			}
			
			writePopLevel();
		}

		/// <summary>
		/// Writes LOD, then object, then faces, each a level deeper. Faces are triangles: only the
		/// first three entries of each index array are read, and each is shifted by the part's
		/// offset into the shared vertex palette.
		/// </summary>
		private void writeModelPart(ModelPart part)
		{
			//
			// Determine vertex offset of this part
			//
			int vertexOffsetCount = vertexArrayOffset[part];

			//
			// Determine color
			//
			int color = -1;
			// The material's position in materialList is also its position in the color and
			// material palettes; it stays -1 without a material and becomes -1 if the material is
			// not in the list.
			if (part.Material != null)
			{
				color = materialList.IndexOf(part.Material);
			}

			//
			// Determine texture
			//
			int texture = -1;
			if (part.Material != null && part.Material.HasTextures())
			{
				texture = textureList.IndexOf(part.Material.Texture.FileName);
			}

			//
			// Write LOD 
			//
			int lodOffset = lodList.IndexOf(part.LOD);

			// Neighboring LOD values, e.g. lodList [100, 50, 20] with part.LOD 50 gives prev 100
			// and next 20. The first entry has no prev, the last has no next, and a single-entry
			// list gives -1 for both.
			int prevLOD = -1;
			if (lodOffset > 0)
			{
				prevLOD = lodList[lodOffset - 1];
			}

			int nextLOD = -1;
			if ((lodOffset != lodList.Count-1) && lodList.Count > 1)
			{
				nextLOD = lodList[lodOffset + 1];
			}

			//
			// Write LOD
			//
			writeLOD("LOD" + objectCount.ToString(), objectRadius, part.LOD, nextLOD, prevLOD);
			writePushLevel();

			//
			// Write object
			//
			writeObject("o" + objectCount.ToString());
			writePushLevel();

			//
			// Write all the polygons
			//
			foreach(int[] index in part.IndexList)
			{
				// color goes in both as the color index and as the material index, since both
				// palettes follow materialList order.
				writeFace("f" + faceCount.ToString(), color, texture, color, part.Material);
				writePushLevel();

				List<int> VertexOffsets = new List<int>();
				for(int vertNum = 0; vertNum < 3; vertNum++)
				{
					// Example: a part starting at palette index 10 with triangle (0, 2, 3) yields
					// 10, 12 and 13.
					VertexOffsets.Add(vertexOffsetCount + index[vertNum]);
				}

				writeVertexList(VertexOffsets);

				writePopLevel();
			}

			// These close the object level and then the LOD level, matching the two pushes above.
			writePopLevel();
			writePopLevel();
		}

		/// <summary>
		/// The tables are built first because the palettes and writeModelPart read them from
		/// fields. The root is wrapped in two fixed groups, g1 and g2, and the three levels opened
		/// here are closed after the walk.
		/// </summary>
		private void writeObjectModel(ObjectModel objectModel)
		{
			objectModel.GetLODs();

			vertexList = GenerateVertexList(objectModel);
			textureList = GenerateTextureList(objectModel);
			materialList = objectModel.MaterialList;
			lodList = objectModel.GetLODs();
			
			objectRadius = objectModel.GetBoundingBox().Radius;

			writeColorPalette(materialList);
			writeMaterialPalette(materialList);
			writeTexturePalette(textureList);
			writeVertexPalette(vertexList);
			
			writePushLevel();
			writeGroup("g1");
			writePushLevel();
			
			writeGroup("g2");
			writePushLevel();

			writeSceneGraphNode(objectModel.RootNode);

			writePopLevel();
			writePopLevel();
			writePopLevel();
		}

		/// <summary>
		/// Returns exactly len chars: at most len-1 from s, then a NUL, then space padding.
		/// Examples: ("g12", 8) gives g12, a NUL and four spaces, and ("abcdefghij", 8) gives
		/// abcdefg and a NUL. len must be at least 1, or Substring throws.
		/// </summary>
		private char[] limitString(string s, int len)
		{
			if (s.Length > len-1)
			{
				s = s.Substring(0,len-1);
			}

			s += (char)0;

			if (s.Length < len)
			{
				s = s.PadRight(len);
			}

			return s.ToCharArray();
		}

		/// <summary>
		/// Push and pop are 4-byte records holding only the opcode and length; every push needs a
		/// matching pop for the nesting to close.
		/// </summary>
		private void writePushLevel()
		{
			fltFile.Write((short)10);
			fltFile.Write((ushort)4);
		}

		private void writePopLevel()
		{
			fltFile.Write((short)11);
			fltFile.Write((ushort)4);
		}

		private void writePushSubface()
		{
			fltFile.Write((short)19);
			fltFile.Write((ushort)4);
		}

		private void writePopSubface()
		{
			fltFile.Write((short)20);
			fltFile.Write((ushort)4);
		}

		private void writePushAttribute()
		{
			fltFile.Write((short)122);
			fltFile.Write((ushort)8);
			fltFile.Write((int)-1);
		}

		private void writePopAttribute()
		{
			fltFile.Write((short)123);
			fltFile.Write((ushort)4);
		}

		/// <summary>
		/// Fixed-size header (324 bytes declared) with counts and next-ID fields left at zero. The
		/// only field that varies is the current local date and time, cut to 31 characters plus a
		/// NUL.
		/// </summary>
		private void writeHeader()
		{
			fltFile.Write((short)1);								// ASCII Opcode for the header
			fltFile.Write((ushort)324);								// Record length
			
			fltFile.Write(limitString("db", 8));					// ID
			
			fltFile.Write((int)1620);								// Format Revision level
			fltFile.Write((int)1);									// Edit revision level
			
			fltFile.Write(limitString(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString(), 32));	// Date/Time last version
			
			fltFile.Write((short)0);								// group count
			fltFile.Write((short)0);								// LOD count
			fltFile.Write((short)0);								// Object count
			fltFile.Write((short)0);								// Polygon count

			fltFile.Write((short)1);								// Master units
			fltFile.Write((byte)0);									// Master Coordinatesystem, 0 - flat
			fltFile.Write((byte)1);									// Equator and PM relationship?
			fltFile.Write((uint)2147483648);						// Vertex co-ordinate packing

			fltFile.Write((int)0);									// Next group Node ID
			fltFile.Write((int)0);									// Next LOD Node ID
			fltFile.Write((int)0);									// Next Object ID
			fltFile.Write((int)0);									// Next Face Node ID
			fltFile.Write((int)0);									// Unit Multiplier
			fltFile.Write((int)0);									// Tesselation flags
			fltFile.Write((int)0);									// Vertex/Matrix/Morph/Storage/
			fltFile.Write((int)0);
			fltFile.Write((int)0);
			fltFile.Write((int)0);
			fltFile.Write((int)0);
			fltFile.Write((int)0);
			fltFile.Write((int)0);
			fltFile.Write((int)0);

			fltFile.Write((short)0);								// Vertex Storage count
			fltFile.Write((short)1);
			fltFile.Write((int)100);								// databasebase origin/34bit (bit 32 = execution flags)
			
			fltFile.Write((double)0);								// SW X origin
			fltFile.Write((double)0);								// SW Y origin
			fltFile.Write((double)0);								// Delta X
			fltFile.Write((double)0);								// Delta Y
		
			// Projection type
			fltFile.Write((short)0);
			fltFile.Write((short)0);

			// Other fields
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
			
			fltFile.Write(limitString(" ",6));						// Revision reference
			fltFile.Write((double)0);
			fltFile.Write((double)0);
			fltFile.Write((ushort)0);
			fltFile.Write((ushort)0);
			fltFile.Write((int)0);
			fltFile.Write((double)0);
			fltFile.Write((double)0);
		}

		/// <summary>
		/// 44-byte group record. The name field keeps 7 characters plus a NUL, so longer names are
		/// followed by a long-ID record.
		/// </summary>
		private void writeGroup(string name)
		{
			groupCount++;

			fltFile.Write((short)2);							// ASCII OpCode
			fltFile.Write((ushort)44);							// Length
			fltFile.Write(limitString(name,8));					// Group name
			fltFile.Write((short)0);							// Relative priority - not used
			fltFile.Write((short)0);							// Reserved
			fltFile.Write((int)0);								// Flags - not used
			fltFile.Write((short)0);							// Transition Sequence Number
			fltFile.Write((short)0);							// Special Effect ID 2
			fltFile.Write((short)0);							// Significance
			fltFile.Write((byte)0);								// Layer code
			fltFile.Write((byte)0);								// Reserved
			fltFile.Write((int)0);								// Reserved
			fltFile.Write((int)0);								// Reserved
			fltFile.Write((int)0);								// Reserved
			fltFile.Write((int)0);								// Reserved

			// The threshold matches the 7 characters limitString(name, 8) keeps.
			if (name.Length > 7)
			{
				writeLongID(name);
			}
		}

		/// <summary>
		/// 28-byte object record; as with groups, a name longer than 7 characters also gets a
		/// long-ID record.
		/// </summary>
		private void writeObject(string name)
		{
			objectCount++;

			fltFile.Write((short)4);							// ASCII OpCode
			fltFile.Write((ushort)28);							// Length
			fltFile.Write(limitString(name, 8));				// Object name
			fltFile.Write((int)0);								// Flags (keep on/fixed)
			fltFile.Write((short)0);							// Relative Priority
			fltFile.Write((ushort)0);							// Dummy
			fltFile.Write((short)0);							// Dummy
			fltFile.Write((short)0);							// Unknown
			fltFile.Write((short)0);							// Significance
			fltFile.Write((short)0);							// Dummy

			if (name.Length > 7)
			{
				writeLongID(name);
			}
		}

		/// <summary>
		/// 80-byte face record. The draw type is 1 for double-sided materials and 0 otherwise, and
		/// the transparency byte is 1 when the material reports transparency. Texture and material
		/// indices are cast to short, so -1 is written as is.
		/// </summary>
		private void writeFace(string name, int color, int texture, int material, Material mat)
		{
			faceCount++;
			
			fltFile.Write((short)5);							// ASCII OpCode
			fltFile.Write((ushort)80);							// Length
			fltFile.Write(limitString(name, 8));				// Face name
			fltFile.Write((int)0);								// IR Color code
			fltFile.Write((short)0);							// Relative priority

			if (mat != null && mat.DoubleSided)
			{
				fltFile.Write((byte)1);
			}
			else
			{
				fltFile.Write((byte)0);							// Draw type - 0 draw solid with backface culling
			}
			fltFile.Write((byte)1);								// Texture White
			fltFile.Write((ushort)0);							// Color Name Index
			fltFile.Write((ushort)0);							// Reserved

			fltFile.Write((byte)0);								// Template billboard
			if (mat != null && mat.HasTransparency())
			{
				fltFile.Write((byte)1);							// Detail texture billboard / Semitransparent
			}
			else
			{
				fltFile.Write((byte)0);							
			}

			fltFile.Write((short)(-1));							// Texture Pattern Index
			fltFile.Write((short)texture);						// Texture Index
			fltFile.Write((short)material);						// Material Index
			fltFile.Write((short)0);							// SFX ID 1
			fltFile.Write((short)0);							// SFX ID 2
			fltFile.Write((int)0);								// Flags
			fltFile.Write((ushort)0);							// LOD Generation Ctrl
			fltFile.Write((byte)0);								// This level only 
			fltFile.Write((byte)0);								// Unused
			fltFile.Write((int)0);								// Flags
			fltFile.Write((byte)2);								// Light Mode
			fltFile.Write(limitString(" ",7));					// Reserved
			fltFile.Write((uint)0);								// Packed color
			fltFile.Write((uint)0);								// Alternating color
			fltFile.Write((short)(-1));							// Texture Mapping Index
			fltFile.Write((short)0);							// Reserved
			// Example: color 3 gives 3*128+127 = 511; without a material, color -1 gives -1.
			fltFile.Write((int)(color) * 128 + 127 );			// Replacement color
			fltFile.Write((int)-1);								// Center
			fltFile.Write((short)0);							// Transparency
			fltFile.Write((short)(-1));							// LOD Center Index

			if (name.Length > 7)
			{
				writeLongID(name);
			}
		}

		/// <summary>
		/// Each reference is a byte offset into the vertex palette: 8 header bytes, then 64 bytes
		/// per vertex record. So palette index 12 becomes 8+12*64 = 776, and three references make
		/// the record length 4+12 = 16.
		/// </summary>
		private void writeVertexList(List<int> offsets)
		{
			fltFile.Write((short)72);							// ASCII Opcode
			fltFile.Write((ushort)(4+4*offsets.Count));			// Length
		
			foreach (int offset in offsets)
			{
				fltFile.Write((int)(8 + 64 * offset));				// Vertex Offset from first palette element
			}
		}

		/// <summary>
		/// 80-byte LOD record; center, transition range and morph are written as zero.
		/// </summary>
		private void writeLOD(string name, double switchIn, double switchOut)
		{
			fltFile.Write((short)73);							// ASCII Opcode
			fltFile.Write((ushort)80);							// Length
			fltFile.Write(limitString(name, 8));				// LOD name
			fltFile.Write((int)0);								// Flags
			fltFile.Write((double)switchIn);					// Switch IN distance (toward obj)
			fltFile.Write((double)switchOut);					// Switch OUT distance (away from obj)
			fltFile.Write((short)0);							// Special effect ID 1
			fltFile.Write((short)0);							// Special effect ID 2
			fltFile.Write((int)0);								// Significant
			fltFile.Write((double)0);					// Center X
			fltFile.Write((double)0);					// Center Y
			fltFile.Write((double)0);					// Center Z
			fltFile.Write((double)0);					// Transition range (range between LOD switches)
			fltFile.Write((double)0);					// Morph control
		}

		private void writeLOD(string name, double radius)
		{
			ObjectWriterSetting settings = new ObjectWriterSetting();

			double switchIn = radius * settings.LODMultiplier;
			
			writeLOD(name, switchIn, 0);
		}
		/// <summary>
		/// Turns pixel sizes into distances. pixels*FOV/resolution is an angle in degrees, which is
		/// converted to radians, and radius/atan(angle) is the distance at which the model radius
		/// spans that angle. Example: radius 10, 100 px, FOV 45 and resolution 1000 give 4.5
		/// degrees (0.0785 rad), so the distance is about 127.
		/// </summary>
		private void writeLOD(string name, double radius_m, int radius_pix, int radius_next, int radius_prev)
		{
			ObjectWriterSetting settings = new ObjectWriterSetting();

			double switch_in = (radius_m) / Math.Atan(radius_pix * settings.LODFOV * Math.PI / settings.LODResolution / 180);
			double switch_in_next = (radius_m) / Math.Atan(radius_next * settings.LODFOV * Math.PI / settings.LODResolution / 180);
			double switch_in_prev = (radius_m) / Math.Atan(radius_prev * settings.LODFOV * Math.PI / settings.LODResolution / 180);

			double switch_out;
			double switch_in_out;

			// Switch-out is halfway to the next LOD's distance, or 0 for the last LOD; the value
			// computed from -1 is then discarded.
			if (radius_next == -1)
			{
				switch_out = (double)0;
			}
			else
			{
				switch_out = (switch_in + switch_in_next) / 2;
			}

			// The first LOD switches in at ten times its own distance; the others switch in
			// halfway to the previous LOD, so neighbors share a boundary, e.g. 64 and 127 both
			// meet at 95.5.
			if (radius_prev == -1)
			{
				switch_in_out = switch_in * 10;
			}
			else
			{
				switch_in_out = (switch_in + switch_in_prev) / 2;
			}

			writeLOD(name, switch_in_out, switch_out);
		}
		
		/// <summary>
		/// Sixteen floats after a 4-byte header (length 68). The outer loop is the row, so the
		/// first four floats are Data[0..3, 0].
		/// </summary>
		private void writeTransformationMatrix(Matrix mat)
		{
			fltFile.Write((short)49);								// ASCII Opcode	
			fltFile.Write((ushort)(68));							// Length
			
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					fltFile.Write((float)mat.Data[column, row]);
				}
			}
		}

		/// <summary>
		/// Long-name record with the name field rounded up to a multiple of 4, e.g. a 9-character
		/// name gets a 12-character field and record length 16. limitString ends the field with a
		/// NUL.
		/// </summary>
		private void writeLongID(string name)
		{
			int length;

			if (name.Length%4 == 0)
			{
				length = name.Length;
			}
			else
			{
				length = name.Length + (4 - name.Length%4);
			}

			fltFile.Write((short)33);
			fltFile.Write((ushort)(length+4));
			fltFile.Write(limitString(name, length));
		}

		/// <summary>
		/// The record length is 8, but the int that follows is the palette's total size including
		/// the vertex records, e.g. 3 vertices give 8+192 = 200. Vertices follow in list order,
		/// which is the order writeVertexList's offsets count on.
		/// </summary>
		private void writeVertexPalette(List<Vertex> vertices)
		{
			fltFile.Write((short)67);								// ASCII Opcode
			fltFile.Write((ushort)(8));								// Length
			fltFile.Write((int)(8 + vertices.Count * 64));			// Available bytes, fixed length header (=8)

			foreach (Vertex v in vertices)
			{
				writeVertex(v);
			}
		}

		/// <summary>
		/// 64-byte vertex record: 8 bytes of opcode, length, color name and flags, 24 bytes of
		/// double coordinates, 12 of normal, 8 of texture coordinates and 12 of color fields.
		/// </summary>
		private void writeVertex(Vertex v)
		{
			fltFile.Write((short)70);								// ASCII Opcode
			fltFile.Write((ushort)(64));							// Length
			fltFile.Write((ushort)0);								// Color Name Index
			fltFile.Write((ushort)4);								// Flags -> Normal & Textured vertex

			fltFile.Write((double)v.coor.x);						// X
			fltFile.Write((double)v.coor.y);						// Y
			fltFile.Write((double)v.coor.z);						// Z
			
			fltFile.Write((float)v.normal.x);						// Normal (X)
			fltFile.Write((float)v.normal.y);						// Normal (Y)
			fltFile.Write((float)v.normal.z);						// Normal (Z)

			fltFile.Write((float)v.texcoor.x);						// Texture X
			fltFile.Write((float)v.texcoor.y);						// Texture Y

			fltFile.Write((int)0);									// Vertex Color Index

			fltFile.Write((uint)0);									// RGBA
			fltFile.Write((int)0);									// Vertex Node ID - not used
		}

		/// <summary>
		/// 4-byte header, 128 reserved bytes and 1024 packed colors (4+128+4096 = 4228). Each
		/// material's diffuse color comes first in list order, and the remaining slots hold
		/// Color(1,1,1).
		/// </summary>
		private void writeColorPalette(List<Material> colors)
		{
			fltFile.Write((short)32);								// ASCII Opcode
			fltFile.Write((ushort)(4228) );							// Length
			fltFile.Write(limitString(" ", 128));					// Reserved
			
			foreach (Material m in colors)
			{
				Color c = m.Find(Color.colorType.diffuse);
				fltFile.Write(c.PackedColor());
			}

			Color defaultColor = new Color(1,1,1,Color.colorType.diffuse);
			for (int i = 0; i < 1024 - colors.Count; i++)
			{
				fltFile.Write(defaultColor.PackedColor());
			}
		}

		/// <summary>
		/// Each record's index is its material's list position, the same value writeModelPart gets
		/// from IndexOf.
		/// </summary>
		private void writeMaterialPalette(List<Material> materials)
		{
			int index = 0;
			foreach (Material m in materials)
			{
				writeMaterialPalette(m,index++);
			}
		}

		/// <summary>
		/// 84-byte material record whose name is the decimal index. Specular is written as zeros
		/// when IgnoreSpecularColor is set, alpha comes from the diffuse color, and shininess is
		/// always 0.
		/// </summary>
		private void writeMaterialPalette(Material material, int index)
		{
			ObjectWriterSetting settings = new ObjectWriterSetting();

			Color diffuseColor = material.Find(Color.colorType.diffuse);
			Color ambientColor = material.Find(Color.colorType.ambient);
			Color specularColor = material.Find(Color.colorType.specular);
			Color emissionColor = material.Find(Color.colorType.emission);

			fltFile.Write((short)113);								// ASCII Opcode
			fltFile.Write((short)84);								// Length
			fltFile.Write(index);									// Index
			fltFile.Write(limitString(index.ToString(),12));		// Name	
			fltFile.Write((int)1);									// Flags
		
			fltFile.Write((float)ambientColor.r);					// Ambient color Red
			fltFile.Write((float)ambientColor.g);					// Ambient color Green
			fltFile.Write((float)ambientColor.b);					// Ambient color Blue
			fltFile.Write((float)diffuseColor.r);					// Diffuse color Red
			fltFile.Write((float)diffuseColor.g);					// Diffuse color Green
			fltFile.Write((float)diffuseColor.b);					// Diffuse color Blue
			
			if (settings.IgnoreSpecularColor)
			{
				fltFile.Write((float)0);
				fltFile.Write((float)0);
				fltFile.Write((float)0);
			}
			else
			{
				fltFile.Write((float)specularColor.r);					// Specular color Red	
				fltFile.Write((float)specularColor.g);					// Specular color Green
				fltFile.Write((float)specularColor.b);					// Specular color Blue
			}
			
			fltFile.Write((float)emissionColor.r);					// Emission color Red
			fltFile.Write((float)emissionColor.g);					// Emission color Green
			fltFile.Write((float)emissionColor.b);					// Emission color Blue
			fltFile.Write((float)0);							// Shininess 0.0 - 128.0
			fltFile.Write((float)diffuseColor.a);					// Alpha 0.0 - 1.0	
			fltFile.Write((int)0);									// Reserved
		}

		private void writeTexturePalette(List<string> textures)
		{
			int index = 0;
			foreach (string t in textures)
			{
				if (t != null)
				{
					writeTexturePalette(t, index);
				}
				// The index advances even for null names, so palette indices stay equal to list
				// positions.
				index++;
			}
		}

		/// <summary>
		/// Swaps the extension for the configured format's enum name, e.g. wall.png with DDS
		/// becomes wall.DDS, then cuts the name to 199 characters plus a NUL in a 216-byte record.
		/// </summary>
		private void writeTexturePalette(string texture, int index)
		{
			ObjectWriterSetting settings = new ObjectWriterSetting();
			
			string fileName = Path.GetFileNameWithoutExtension(texture);

			fileName = fileName + "." + ((FLTTextureFormat)settings.TextureFormat).ToString();

			// The attribute file is named after the converted file, e.g. wall.DDS.attr, and
			// written in the output folder before this palette record.
			if (settings.WriteATTR)
			{
				writeTextureAttributeFile(fileName);
			}
			
			fltFile.Write((short)64);								// ASCII Opcode
			fltFile.Write((ushort)(216));							// Length
			fltFile.Write(limitString(fileName, 200));				// Filename
			fltFile.Write((uint)index);								// Index
			fltFile.Write((int)0);									// Patterns - not used
			fltFile.Write((short)0);								// Reserved
			fltFile.Write((short)0);								// Reserved
		}

		/// <summary>
		/// Creates or overwrites the file; all content is fixed, and only the file name depends on
		/// the texture. The stream is opened and closed here.
		/// </summary>
		private void writeTextureAttributeFile(string name)
		{
			string SaveFileName = outputFolder + "\\" + name + ".attr";
			BigEndianBinaryWriter attrFile = new BigEndianBinaryWriter(File.Open(SaveFileName, FileMode.Create), Encoding.ASCII);

			attrFile.Write((int)64); // Bytes
			attrFile.Write((int)64); // SizeW
			attrFile.Write((int)1000); // SizeX
			attrFile.Write((int)1000); // SizeY
			attrFile.Write((int)64); // ChannelCount
			attrFile.Write((int)0); // Two
			attrFile.Write((int)0); // Three
			attrFile.Write((int)4); // WrapW
			attrFile.Write((int)6); // WrapX
			attrFile.Write((int)0); // WrapY
			attrFile.Write((int)3); // MagFilter
			attrFile.Write((int)3); // MinFilter
			attrFile.Write((int)0); // Texture enabled, also check FLT record MSB_texture_white
			attrFile.Write((int)0); // Text color enabled !?
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);

			for (int k = 0; k < 8; k++)
			{
				attrFile.Write((int)0); // Top9
			}

			attrFile.Write((int)0);
			attrFile.Write((double)1000.0); // Rotation_deg
			attrFile.Write((double)1000.0); // Scaling_percent
			attrFile.Write((int)100); // Filt_percent
			attrFile.Write((int)1570); // Filt_per90
			attrFile.Write((int)0); // Filt
			attrFile.Write((int)1);
			attrFile.Write((int)0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((int)0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((int)2);
			attrFile.Write((int)2);
			attrFile.Write((int)0);

			for (int k = 0; k < 8; k++)
			{
				attrFile.Write((int)0);
			}

			attrFile.Write((double)0.0);
			attrFile.Write((double)0.0);
			attrFile.Write((double)0.0);
			attrFile.Write((double)0.0);

			for (int k = 0; k < 5; k++)
			{
				attrFile.Write((float)0.0);
			}

			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((float)0.0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			attrFile.Write((int)0);
			
			for (int k = 0; k < 147; k++)
			{
				attrFile.Write((int)0); // Top56
			}

			attrFile.Write(limitString(" ",512)); // Data_path
			for (int k = 0; k < 13; k++)
			{
				attrFile.Write((int)0); // Bottom13
			}

			// Version
			attrFile.Write((int)0);
			attrFile.Write((int)1620);
			attrFile.Write((int)0);

			attrFile.Close();
		}

		/// <summary>
		/// Single-element arrays giving the extension and the description for this writer.
		/// </summary>
		public string[] GetExtension ()
		{
			return new string[] { "FLT" };
		}

		public string[] GetDescription ()
		{
			return new string[] { "OpenFlight" };
		}

		/// <summary>
		/// Accepts every model without inspecting it.
		/// </summary>
		public bool Validate (ObjectModel objectModel)
		{
			return true;
		}
	}
}
