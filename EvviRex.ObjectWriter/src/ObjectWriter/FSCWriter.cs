/*
 * Serializes one object model to a binary FSC file with a BinaryWriter using ASCII encoding. Write
 * clones the model, wraps its root in a node that transforms to FS axes and optimizes the scene
 * graph. It then writes a fixed sequence: header, material list, texture list, one object per LOD
 * holding that LOD's parts, and four empty backdrops. The fscFile and currentObject fields are set
 * by Write and read by every helper, so the helpers only work during a Write call. Strings go out
 * length-prefixed, ints as four bytes and doubles as eight, as BinaryWriter writes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.TextureObject;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter {
	public class FSCWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage {
		/// <summary>
		/// Both version numbers are written as ints right after the signature string in
		/// WriteHeader.
		/// </summary>
		private const int majorVersion = 2;
		private const int minorVersion = 1;

		private BinaryWriter fscFile;
		/// <summary>
		/// Holds the clone, so the wrapping and optimizing in Write leave the caller's model
		/// untouched.
		/// </summary>
		private ObjectModel currentObject;

		public FSCWriter() {
			EventDistributor.Instance.RegisterComponent(this);
		}

		~FSCWriter() {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		public string[] GetDescription() {
			return new string[] { @"FSDS object" };
		}

		public string[] GetExtension() {
			return new string[] { @"FSC" };
		}

		private void RaiseLogEvent(string message, EventLogLevel level) {
			EventLogMessage handler = EventLogMessage;
			if (handler != null) {
				handler(message, @"FSCWriter", DateTime.Now, level);
			}
		}

		private void RaiseProgressEvent(double progress) {
			ProgressMessage handler = ProgressMessage;
			if (handler != null) {
				handler(progress, @"Writing FSC");
			}
		}

		/// <summary>
		/// This writer needs no external tools or settings, so it always reports ready.
		/// </summary>
		public bool CheckSettingsCorrectForUsage(bool visualFeedback) {
			return true;
		}

		public event EvviRex.Interfaces.EventLogMessage EventLogMessage;
		public event EvviRex.Interfaces.ProgressMessage ProgressMessage;

		public void Write(string fileName, ObjectModel objectModel) {
			RaiseLogEvent(@"Starting writing of file " + fileName, EventLogLevel.Information);
			RaiseProgressEvent(0);

			// FileMode.Create truncates an existing file; with ASCII encoding, characters outside
			// ASCII in names are written as '?'.
			fscFile = new BinaryWriter(File.Open(fileName, FileMode.Create), Encoding.ASCII);

			currentObject = objectModel.Clone();

			// Add a transformation to FS axes.
			SceneGraphNode transRoot = new SceneGraphNode();
			transRoot.AddTransformToFSAxes();

			// The original root becomes a child, so all its transforms are applied beneath the
			// FS-axes transform.
			transRoot.Children.Add(currentObject.RootNode);
			currentObject.RootNode = transRoot;
			currentObject.OptimizeSceneGraph();
			WriteObjectModel();

			fscFile.Close();

			RaiseLogEvent(@"Finished writing of file " + fileName, EventLogLevel.Information);

			RaiseProgressEvent(1.0);
		}

		/// <summary>
		/// The call order is the file layout; reordering these calls changes the format.
		/// </summary>
		private void WriteObjectModel() {
			WriteHeader();
			WriteMaterialList();
			WriteTextureList();
			WriteObjectList();
			WriteBackdrops();
		}

		/// <summary>
		/// Each of the four fixed backdrop records is int 0, a zero vertex, an empty string and the
		/// double 1.0.
		/// </summary>
		private void WriteBackdrops() {
			for (int i = 0; i < 4; i++) {
				fscFile.Write(0);
				WriteVertex(new Vector3d());

				fscFile.Write(string.Empty);

				fscFile.Write(1.0);
			}
		}

		private void WriteObjectList() {
			// The count is written before the objects, so both GetLODs calls must yield the same
			// LODs.
			fscFile.Write(currentObject.GetLODs().Count);
			foreach (int lod in currentObject.GetLODs()) {
				WriteObject(lod);
			}
		}

		private void WriteObject(int lod) {
			WriteObjectHeader(lod);

			// The count written here must equal the number of parts WritePart writes below. Both
			// use the same LOD filter, and part IDs restart at 0 for every LOD.
			int numParts = CountNumberOfParts(lod);
			fscFile.Write(numParts);

			int partId = 0;
			foreach (ModelPart part in currentObject.ModelPartList) {
				if (part.LOD == lod) {
					WritePart(part, partId);
					partId++;
				}
			}
		}

		private void WritePart(ModelPart part, int ID) {
			fscFile.Write(ID);

			// The total transformation includes the FS-axes root, and its translation and Euler
			// angles are each written as three doubles.
			Transformation trans = currentObject.RootNode.GetTotalTransformation(part);
			WriteVector(trans.GetTranslation());
			WriteVector(trans.GetEulerAngles());
			fscFile.Write(0); // visible

			// rotation speed
			WriteVector(new Vector3d());

			// rotation speed sim time
			WriteVector(new Vector3d());

			// Axis up
			fscFile.Write(0);

			// Axis up ID
			fscFile.Write(0);

			// Axis up Animation time
			fscFile.Write(0);

			// Branch end Only
			fscFile.Write(0);

			// Bounce
			fscFile.Write(0);

			// Acceleration Factor
			fscFile.Write(0.0);

			// The name is derived from the per-LOD ID, for example "part0".
			fscFile.Write(string.Format(@"part{0}", ID));
			fscFile.Write(string.Empty); // Animation
			fscFile.Write(0); // Animation direction
			fscFile.Write(0); // animation type
			fscFile.Write(0); // rotation axis
			fscFile.Write(0); // Mapping
			fscFile.Write(0); // Hidden in Main view
			fscFile.Write(0); // Empty?
			fscFile.Write(0); // Empty?
			fscFile.Write(0); // Empty?
			fscFile.Write(0);
			fscFile.Write((short)0);
			fscFile.Write(0);
			fscFile.Write(0);
			// The material is referenced by display name.
			fscFile.Write(part.Material.DisplayName); // material
			fscFile.Write(0); // colour mask
			fscFile.Write(0); // nNormals

			WriteVertexList(part.VertexList);

			WritePolygonList(part);

			// 7 textures
			for (int i = 0; i < 7; i++) {
				// The same material texture is written into all seven slots.
				WriteTexture(part.Material.Texture);
			}

			// Highlight texture
			fscFile.Write(0);

			// Highlight shade type
			fscFile.Write(0);

			// Smoothing type
			fscFile.Write(0);

			// Part status
			fscFile.Write(0);
		}

		/// <summary>
		/// Triangle i is paired with index array i, so IndexList must have at least as many entries
		/// as TriangleList.
		/// </summary>
		private void WritePolygonList(ModelPart part) {
			List<Triangle> tList = part.TriangleList;
			List<int[]> iList = part.IndexList;
			int triangleCount = tList.Count;
			fscFile.Write(triangleCount);
			for (int i = 0; i < triangleCount; i++) {
				WritePolygon(tList[i], iList[i], part.Material);
			}
		}

		private void WritePolygon(Triangle triangle, int[] index, Material material) {
			// Poly position
			WriteVertex(new Vector3d());

			WriteMaterial(material);

			fscFile.Write(0);

			// Area
			fscFile.Write(0.0);

			// type
			fscFile.Write(0);

			// State
			fscFile.Write(0);

			// bunching
			fscFile.Write(0);

			// nPoints (==3)
			fscFile.Write(3);

			for (int i = 0; i < 3; i++) {
				fscFile.Write(index[i]);
			}

			// normal index
			fscFile.Write(0);

			// normal vector
			Vector3d normal = triangle.GetNormal();
			// The normal is reversed before it is written.
			normal.Flip();
			WriteVectorObject(normal);

			WriteTexture(material.Texture);

			fscFile.Write(1); // nTexCoords

			fscFile.Write(3); // nTexCoordInd

			for (int i = 0; i < 3; i++) {
				// Texture coordinates are scaled to integers, so u 0.5 becomes 8192 and 1.0
				// becomes 16384; Convert.ToInt32 rounds to the nearest value, with halves going to
				// even.
				fscFile.Write(Convert.ToInt32(triangle.Vertices[i].TexCoor.x * 16384.0));
				fscFile.Write(Convert.ToInt32(triangle.Vertices[i].TexCoor.y * 16384.0));
			}

			fscFile.Write(0); // 3dTextur

		}

		/// <summary>
		/// Writes the length, then three zero doubles, then the three components.
		/// </summary>
		private void WriteVectorObject(Vector3d vec) {
			fscFile.Write(vec.Length());
			fscFile.Write(0.0);
			fscFile.Write(0.0);
			fscFile.Write(0.0);
			fscFile.Write(vec.x);
			fscFile.Write(vec.y);
			fscFile.Write(vec.z);
		}

		/// <summary>
		/// Only the keys' coordinates are written, in dictionary enumeration order; the int values
		/// are not written.
		/// </summary>
		private void WriteVertexList(Dictionary<Vertex, int> vertexList) {
			fscFile.Write(vertexList.Count);

			foreach (KeyValuePair<Vertex, int> pair in vertexList) {
				WriteVertex(pair.Key.Coor);
			}
		}

		/// <summary>
		/// Each vertex is framed by int 0 before and after its three doubles.
		/// </summary>
		private void WriteVertex(Vector3d vertex) {
			fscFile.Write(0);
			WriteVector(vertex);
			fscFile.Write(0);
		}

		private void WriteVector(Vector3d vertex) {
			fscFile.Write(vertex.x);
			fscFile.Write(vertex.y);
			fscFile.Write(vertex.z);
		}

		private int CountNumberOfParts(int lod) {
			int ret = 0;
			foreach (ModelPart part in currentObject.ModelPartList) {
				if (part.LOD == lod) {
					ret++;
				}
			}

			return ret;
		}

		private void WriteObjectHeader(int lod) {
			fscFile.Write((short)7);
			fscFile.Write(@"N0");
			fscFile.Write(@"N0");
			fscFile.Write(@"W0");
			fscFile.Write(@"W0");
			fscFile.Write(5);
			fscFile.Write(@"N0");
			fscFile.Write(@"W0");
			fscFile.Write(0.0);
			fscFile.Write((short)10000);
			fscFile.Write(0);
			fscFile.Write(0);
			fscFile.Write(0);
			// The name combines the object name and LOD, for example "Tower_LOD100".
			fscFile.Write(string.Format(@"{0}_LOD{1}", currentObject.Name, lod));
			fscFile.Write(0);
			// The LOD number divides 1000000, so LOD 100 gives 10000; LOD 0 gets the largest
			// distance, which reads back as LOD 0.
			fscFile.Write(lod != 0 ? 1000000 / lod : int.MaxValue);
			fscFile.Write(1);
		}

		private void WriteTextureList() {
			List<Texture> texList = currentObject.TextureObjectList;
			fscFile.Write(texList.Count);
			foreach (Texture tex in texList) {
				WriteTexture(tex);
			}
		}

		private void WriteTexture(Texture tex) {
			// There are three cases. A null texture gives a 0x0 size and an empty name, a texture
			// whose image is found uses that image's size, and one whose image is not found falls
			// back to 256x256.
			TextureImage img = new TextureImage(0, 0);
			string texFileName = string.Empty;
			if (tex != null) {
				texFileName = tex.FileName;
				img = currentObject.GetTextureImage(tex.FileName);
				if (img == null) {
					img = new TextureImage(256, 256);
				}
			}

			fscFile.Write(0); // tex type
			fscFile.Write(0); // frozen
			fscFile.Write(img.Size.Width);
			fscFile.Write(img.Size.Height);
			fscFile.Write(texFileName); // texture name used for png filename
			fscFile.Write(img.Size.Width);
			fscFile.Write(img.Size.Height);
			// For "wall.png" this writes "wall"; for the empty name it writes an empty string.
			fscFile.Write(Path.GetFileNameWithoutExtension(texFileName)); // Texture XML file name
			fscFile.Write(0); // Direct draw
			fscFile.Write(0); // Ground texture
			fscFile.Write(0); // Single channel
			// Distance 1
			fscFile.Write(0);
			// Distance 2
			fscFile.Write(0);
			fscFile.Write(0);
			// Level blending
			fscFile.Write(10f);
			// All 32 bits are set.
			fscFile.Write(uint.MaxValue); // stranspcolour
			fscFile.Write(0); // (v)blend frame rate
			fscFile.Write(0); // loop
		}

		private void WriteMaterialList() {
			List<Material> matList = currentObject.MaterialList;
			fscFile.Write( matList.Count );

			foreach (Material mat in matList) {
				WriteMaterial(mat);
			}
		}

		/// <summary>
		/// Every material record starts with the ints 2 and 1. WritePolygon also calls this, so
		/// material data repeats once per triangle.
		/// </summary>
		private void WriteMaterial(Material mat) {
			fscFile.Write(2);
			fscFile.Write(1);

			fscFile.Write(mat.DisplayName);
			// The packed colours are written in a fixed order: diffuse, ambient, specular,
			// emissive.
			fscFile.Write(mat.GetColor(Color.colorType.Diffuse).PackedColor());
			fscFile.Write(mat.GetColor(Color.colorType.Ambient).PackedColor());
			fscFile.Write(mat.GetColor(Color.colorType.Specular).PackedColor());
			fscFile.Write(mat.GetColor(Color.colorType.Emissive).PackedColor());
			fscFile.Write(mat.SpecularPower);
		}

		private void WriteHeader() {
			// The "FSCAD" signature starts the file, followed by the version ints, object name,
			// creator text, two empty strings, 1.0, 0 and an empty string.
			fscFile.Write(@"FSCAD");

			// Major ID
			fscFile.Write(majorVersion);
			// Minor ID
			fscFile.Write(minorVersion);

			fscFile.Write(currentObject.Name);
			fscFile.Write(@"Created with ModelConverterX");
			fscFile.Write(string.Empty);
			fscFile.Write(string.Empty);

			fscFile.Write(1.0);
			fscFile.Write(0);
			fscFile.Write(string.Empty);
		}
	}
}
