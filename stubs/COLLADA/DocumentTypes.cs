// Stand-in for the COLLADA loader's document types: the parts of a .dae file that the DAE reader reads, filled by Document.cs.
using System;
using System.Collections.Generic;

namespace COLLADA
{
	public partial class Document
	{
		/// <summary>
		/// A reference written as a URI: Fragment is the id after '#' (empty without one), Uri the
		/// reference resolved against the document's location.
		/// </summary>
		public class Locator
		{
			public string Fragment;
			public Uri Uri;

			internal Locator(Uri baseUri, string value)
			{
				int hash = value.IndexOf('#');
				Fragment = hash == -1 ? "" : value.Substring(hash + 1);
				// Unescaped first: Mono escapes the '%' of an escaped reference again when combining.
				Uri = new Uri(baseUri, Uri.UnescapeDataString(value));
			}
		}

		/// <summary>
		/// The document's asset data: the length of one unit in meters (1 when not given).
		/// </summary>
		public class Asset
		{
			public double meter = 1;
		}

		public class InstanceVisualScene
		{
			public Locator url;
		}

		public class Image
		{
			public string id;
			public Locator init_from;
		}

		public class Material
		{
			public string id;
			public Locator instanceEffect;
		}

		public class Effect
		{
			public string id;
			public List<IProfile> profiles = new List<IProfile>();
		}

		public interface IProfile
		{
		}

		public class ProfileCOMMON : IProfile
		{
			/// <summary>
			/// The newparam elements of the effect and its profile, by sid.
			/// </summary>
			public Dictionary<string, NewParam> newParams = new Dictionary<string, NewParam>();
			public Technique technique;
			/// <summary>
			/// The profile's extra technique, or null when it has none.
			/// </summary>
			public TechniqueExtra technique_extra;
		}

		public class Technique
		{
			public SimpleShader shader;
			/// <summary>
			/// The technique's extra technique, or null when it has none.
			/// </summary>
			public TechniqueExtra technique_extra;
		}

		/// <summary>
		/// Values that exporters write in an extra technique: double_sided and a bump texture.
		/// </summary>
		public class TechniqueExtra
		{
			public string doublesided;
			public Texture bump_texture;
		}

		/// <summary>
		/// A newparam; param is a Sampler2D, a Surface, or null for other kinds.
		/// </summary>
		public class NewParam
		{
			public object param;
		}

		public class Sampler2D
		{
			/// <summary>
			/// The sid of the surface newparam.
			/// </summary>
			public string source;
		}

		public class Surface
		{
			/// <summary>
			/// The id of the image.
			/// </summary>
			public string initFrom;
		}

		/// <summary>
		/// The constant, lambert, phong or blinn shader of a technique. Each value is a Color
		/// (TransparentColor for transparent), a Texture, a Float, or null when absent.
		/// </summary>
		public class SimpleShader
		{
			public object emission;
			public object ambient;
			public object diffuse;
			public object specular;
			public object transparent;
			public object transparency;
		}

		/// <summary>
		/// RGBA; a colour written with three values gets alpha 1.
		/// </summary>
		public class Color
		{
			public float[] floats;
		}

		public class TransparentColor : Color
		{
			/// <summary>
			/// A_ONE (the default), A_ZERO, RGB_ONE or RGB_ZERO.
			/// </summary>
			public string opaque;
		}

		public class Texture
		{
			/// <summary>
			/// A sampler sid, or an image id when the effect has no newparams.
			/// </summary>
			public string texture;
		}

		public class Float
		{
			public float theFloat;
		}

		public class Geometry
		{
			public string id;
			/// <summary>
			/// Null when the geometry holds no mesh.
			/// </summary>
			public Mesh mesh;
		}

		public class Mesh
		{
			public List<Primitive> primitives = new List<Primitive>();
		}

		/// <summary>
		/// One primitive element of a mesh. p holds all index lists in document order; vcount holds
		/// the vertex count of each polygon (polylist and polygons only). Kinds with no class of their
		/// own (linestrips, tristrips, trifans) are plain Primitives.
		/// </summary>
		public class Primitive
		{
			/// <summary>
			/// The material symbol, or null without a material attribute.
			/// </summary>
			public string material;
			public List<Input> Inputs = new List<Input>();
			public int[] p = new int[0];
			public int[] vcount = new int[0];
		}

		public class Triangle : Primitive
		{
		}

		public class Polylist : Primitive
		{
		}

		public class Polygon : Primitive
		{
		}

		public class Line : Primitive
		{
		}

		public class Input
		{
			public string semantic;
			public int offset;
			// The id of the source or vertices element the input reads.
			internal string source;
		}

		/// <summary>
		/// A node; children, transforms and instances are null when the node has none.
		/// </summary>
		public class Node
		{
			public string id;
			public List<Node> children;
			public List<TransformNode> transforms;
			public List<Instance> instances;
		}

		/// <summary>
		/// A transform element; the indexer gives its values in document order.
		/// </summary>
		public abstract class TransformNode
		{
			internal float[] values;

			public float this[int i]
			{
				get { return values[i]; }
			}
		}

		/// <summary>
		/// A 4x4 matrix, written row by row.
		/// </summary>
		public class Matrix : TransformNode
		{
			public float this[int row, int col]
			{
				get { return values[row * 4 + col]; }
			}
		}

		public class Translate : TransformNode
		{
		}

		public class Scale : TransformNode
		{
		}

		/// <summary>
		/// Axis in [0..2], angle in degrees in [3].
		/// </summary>
		public class Rotate : TransformNode
		{
		}

		/// <summary>
		/// An instance element; kinds with no class of their own (lights, controllers) are plain
		/// Instances.
		/// </summary>
		public class Instance
		{
			public Locator url;
		}

		public class InstanceNode : Instance
		{
		}

		public class InstanceCamera : Instance
		{
		}

		public class InstanceGeometry : Instance
		{
			/// <summary>
			/// Null when the instance binds no material.
			/// </summary>
			public BindMaterial bindMaterial;
		}

		public class BindMaterial
		{
			/// <summary>
			/// The instance_material elements by symbol.
			/// </summary>
			public Dictionary<string, InstanceMaterial> instanceMaterials = new Dictionary<string, InstanceMaterial>();
		}

		public class InstanceMaterial
		{
			public string symbol;
			public Locator target;
		}

		public class VisualScene
		{
			public string id;
			public List<Node> nodes = new List<Node>();
		}

		// A source's float data as its accessor reads it.
		internal class Source
		{
			internal float[] data;
			internal int offset;
			internal int stride = 1;
		}
	}
}
