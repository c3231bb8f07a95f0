// Stand-in for the COLLADA loader's Document: reads a .dae file (COLLADA 1.4 XML) with System.Xml into the types of DocumentTypes.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace COLLADA
{
	/// <summary>
	/// A COLLADA document: its libraries as lists, the scene's visual scene and the unit. Elements are
	/// matched by local name, so the COLLADA namespace may be declared or not.
	/// </summary>
	public partial class Document
	{
		public Uri baseURI;
		public Asset assets = new Asset();
		/// <summary>
		/// Null when the scene names no visual scene.
		/// </summary>
		public InstanceVisualScene instanceVisualScene;
		public List<Image> images = new List<Image>();
		public List<Material> materials = new List<Material>();
		public List<Effect> effects = new List<Effect>();
		public List<Geometry> geometries = new List<Geometry>();
		public List<Node> nodes = new List<Node>();
		public List<VisualScene> visualScenes = new List<VisualScene>();

		internal Dictionary<string, Source> sources = new Dictionary<string, Source>();
		internal Dictionary<string, List<Input>> vertices = new Dictionary<string, List<Input>>();

		public Document(string path)
		{
			baseURI = new Uri(Path.GetFullPath(path));
			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			xml.Load(path);
			XmlElement root = xml.DocumentElement;

			XmlElement unit = Child(Child(root, "asset"), "unit");
			if (unit != null && unit.HasAttribute("meter"))
			{
				assets.meter = double.Parse(unit.GetAttribute("meter"), CultureInfo.InvariantCulture);
			}

			// A sampler's source element names a surface and has no id: it is not a data source.
			foreach (XmlElement e in Descendants(root, "source"))
			{
				if (e.HasAttribute("id"))
				{
					ReadSource(e);
				}
			}
			foreach (XmlElement e in Descendants(root, "vertices"))
			{
				vertices[e.GetAttribute("id")] = ReadInputs(e);
			}
			// Images may also stand inside an effect or profile, so all of them are taken.
			foreach (XmlElement e in Descendants(root, "image"))
			{
				Image image = new Image();
				image.id = e.GetAttribute("id");
				XmlElement initFrom = Child(e, "init_from");
				if (initFrom != null)
				{
					XmlElement reference = Child(initFrom, "ref");
					image.init_from = new Locator(baseURI, (reference ?? initFrom).InnerText.Trim());
				}
				images.Add(image);
			}
			foreach (XmlElement e in Children(Child(root, "library_materials"), "material"))
			{
				Material material = new Material();
				material.id = e.GetAttribute("id");
				material.instanceEffect = Url(Child(e, "instance_effect"), "url");
				materials.Add(material);
			}
			foreach (XmlElement e in Children(Child(root, "library_effects"), "effect"))
			{
				effects.Add(ReadEffect(e));
			}
			foreach (XmlElement e in Children(Child(root, "library_geometries"), "geometry"))
			{
				Geometry geometry = new Geometry();
				geometry.id = e.GetAttribute("id");
				XmlElement mesh = Child(e, "mesh");
				if (mesh != null)
				{
					geometry.mesh = ReadMesh(mesh);
				}
				geometries.Add(geometry);
			}
			foreach (XmlElement e in Children(Child(root, "library_nodes"), "node"))
			{
				nodes.Add(ReadNode(e));
			}
			foreach (XmlElement e in Children(Child(root, "library_visual_scenes"), "visual_scene"))
			{
				VisualScene scene = new VisualScene();
				scene.id = e.GetAttribute("id");
				foreach (XmlElement n in Children(e, "node"))
				{
					scene.nodes.Add(ReadNode(n));
				}
				visualScenes.Add(scene);
			}
			XmlElement instanceScene = Child(Child(root, "scene"), "instance_visual_scene");
			if (instanceScene != null)
			{
				instanceVisualScene = new InstanceVisualScene();
				instanceVisualScene.url = Url(instanceScene, "url");
			}
		}

		#region Geometry
		private void ReadSource(XmlElement e)
		{
			Source source = new Source();
			XmlElement array = Child(e, "float_array");
			source.data = array != null ? Floats(array.InnerText) : new float[0];
			XmlElement accessor = Child(Child(e, "technique_common"), "accessor");
			if (accessor != null)
			{
				source.stride = accessor.HasAttribute("stride") ? int.Parse(accessor.GetAttribute("stride"), CultureInfo.InvariantCulture) : 1;
				source.offset = accessor.HasAttribute("offset") ? int.Parse(accessor.GetAttribute("offset"), CultureInfo.InvariantCulture) : 0;
			}
			sources[e.GetAttribute("id")] = source;
		}

		private static List<Input> ReadInputs(XmlElement e)
		{
			List<Input> inputs = new List<Input>();
			foreach (XmlElement i in Children(e, "input"))
			{
				Input input = new Input();
				input.semantic = i.GetAttribute("semantic");
				input.offset = i.HasAttribute("offset") ? int.Parse(i.GetAttribute("offset"), CultureInfo.InvariantCulture) : 0;
				input.source = i.GetAttribute("source").TrimStart('#');
				inputs.Add(input);
			}
			return inputs;
		}

		private static Mesh ReadMesh(XmlElement e)
		{
			Mesh mesh = new Mesh();
			foreach (XmlNode n in e.ChildNodes)
			{
				XmlElement pe = n as XmlElement;
				if (pe == null || pe.LocalName == "source" || pe.LocalName == "vertices" || pe.LocalName == "extra")
				{
					continue;
				}
				Primitive prim;
				switch (pe.LocalName)
				{
					case "triangles": prim = new Triangle(); break;
					case "polylist": prim = new Polylist(); break;
					case "polygons": prim = new Polygon(); break;
					case "lines": prim = new Line(); break;
					default: prim = new Primitive(); break;
				}
				prim.material = pe.HasAttribute("material") ? pe.GetAttribute("material") : null;
				prim.Inputs = ReadInputs(pe);
				int stride = 1;
				foreach (Input input in prim.Inputs)
				{
					stride = Math.Max(stride, input.offset + 1);
				}

				// A polygons element writes one p per polygon (a polygon with holes as ph, whose
				// outer p is taken), so its vertex counts come from the lengths of the p lists.
				List<int> indices = new List<int>();
				List<int> counts = new List<int>();
				foreach (XmlNode c in pe.ChildNodes)
				{
					XmlElement ce = c as XmlElement;
					if (ce != null && ce.LocalName == "ph")
					{
						ce = Child(ce, "p");
					}
					if (ce != null && ce.LocalName == "p")
					{
						int[] list = Ints(ce.InnerText);
						indices.AddRange(list);
						counts.Add(list.Length / stride);
					}
				}
				prim.p = indices.ToArray();
				XmlElement vcount = Child(pe, "vcount");
				if (vcount != null)
				{
					prim.vcount = Ints(vcount.InnerText);
				}
				else if (prim is Polygon)
				{
					prim.vcount = counts.ToArray();
				}
				mesh.primitives.Add(prim);
			}
			return mesh;
		}
		#endregion

		#region Effects
		private Effect ReadEffect(XmlElement e)
		{
			Effect effect = new Effect();
			effect.id = e.GetAttribute("id");
			XmlElement common = Child(e, "profile_COMMON");
			if (common != null)
			{
				ProfileCOMMON profile = new ProfileCOMMON();
				foreach (XmlElement param in Children(e, "newparam"))
				{
					ReadNewParam(param, profile);
				}
				foreach (XmlElement param in Children(common, "newparam"))
				{
					ReadNewParam(param, profile);
				}
				profile.technique_extra = ReadExtra(common);
				XmlElement technique = Child(common, "technique");
				if (technique != null)
				{
					profile.technique = new Technique();
					profile.technique.technique_extra = ReadExtra(technique);
					foreach (XmlNode n in technique.ChildNodes)
					{
						XmlElement shader = n as XmlElement;
						if (shader != null && (shader.LocalName == "constant" || shader.LocalName == "lambert" || shader.LocalName == "phong" || shader.LocalName == "blinn"))
						{
							profile.technique.shader = ReadShader(shader);
							break;
						}
					}
				}
				effect.profiles.Add(profile);
			}
			return effect;
		}

		private static void ReadNewParam(XmlElement e, ProfileCOMMON profile)
		{
			NewParam param = new NewParam();
			XmlElement surface = Child(e, "surface");
			XmlElement sampler = Child(e, "sampler2D");
			if (surface != null)
			{
				Surface s = new Surface();
				s.initFrom = Text(Child(surface, "init_from"));
				param.param = s;
			}
			else if (sampler != null)
			{
				Sampler2D s = new Sampler2D();
				s.source = Text(Child(sampler, "source"));
				param.param = s;
			}
			profile.newParams[e.GetAttribute("sid")] = param;
		}

		private static SimpleShader ReadShader(XmlElement e)
		{
			SimpleShader shader = new SimpleShader();
			shader.emission = ReadValue(Child(e, "emission"));
			shader.ambient = ReadValue(Child(e, "ambient"));
			shader.diffuse = ReadValue(Child(e, "diffuse"));
			shader.specular = ReadValue(Child(e, "specular"));
			shader.transparent = ReadValue(Child(e, "transparent"));
			shader.transparency = ReadValue(Child(e, "transparency"));
			return shader;
		}

		/// <summary>
		/// The colour, texture or float that a shader value holds; null for a param reference or
		/// when the value is absent.
		/// </summary>
		private static object ReadValue(XmlElement e)
		{
			if (e == null)
			{
				return null;
			}
			XmlElement color = Child(e, "color");
			if (color != null)
			{
				Color c;
				if (e.LocalName == "transparent")
				{
					TransparentColor t = new TransparentColor();
					t.opaque = e.HasAttribute("opaque") ? e.GetAttribute("opaque") : "A_ONE";
					c = t;
				}
				else
				{
					c = new Color();
				}
				float[] floats = Floats(color.InnerText);
				c.floats = new float[] { 0, 0, 0, 1 };
				Array.Copy(floats, c.floats, Math.Min(4, floats.Length));
				return c;
			}
			XmlElement texture = Child(e, "texture");
			if (texture != null)
			{
				return ReadTexture(texture);
			}
			XmlElement value = Child(e, "float");
			if (value != null)
			{
				Float f = new Float();
				f.theFloat = Floats(value.InnerText)[0];
				return f;
			}
			return null;
		}

		private static Texture ReadTexture(XmlElement e)
		{
			Texture texture = new Texture();
			texture.texture = e.GetAttribute("texture");
			return texture;
		}

		/// <summary>
		/// The double_sided value and bump texture of the element's extra techniques, or null when
		/// the element has no extra technique.
		/// </summary>
		private static TechniqueExtra ReadExtra(XmlElement e)
		{
			TechniqueExtra extra = null;
			foreach (XmlElement ex in Children(e, "extra"))
			{
				foreach (XmlElement technique in Children(ex, "technique"))
				{
					if (extra == null)
					{
						extra = new TechniqueExtra();
					}
					XmlElement doubleSided = Child(technique, "double_sided");
					if (doubleSided != null && extra.doublesided == null)
					{
						extra.doublesided = doubleSided.InnerText.Trim();
					}
					XmlElement bump = Child(Child(technique, "bump"), "texture");
					if (bump != null && extra.bump_texture == null)
					{
						extra.bump_texture = ReadTexture(bump);
					}
				}
			}
			return extra;
		}
		#endregion

		#region Nodes
		private Node ReadNode(XmlElement e)
		{
			Node node = new Node();
			node.id = e.HasAttribute("id") ? e.GetAttribute("id") : null;
			foreach (XmlNode n in e.ChildNodes)
			{
				XmlElement c = n as XmlElement;
				if (c == null)
				{
					continue;
				}
				TransformNode transform = null;
				Instance instance = null;
				switch (c.LocalName)
				{
					case "node":
						if (node.children == null)
						{
							node.children = new List<Node>();
						}
						node.children.Add(ReadNode(c));
						break;
					case "matrix": transform = new Matrix(); break;
					case "translate": transform = new Translate(); break;
					case "rotate": transform = new Rotate(); break;
					case "scale": transform = new Scale(); break;
					case "instance_node": instance = new InstanceNode(); break;
					case "instance_camera": instance = new InstanceCamera(); break;
					case "instance_geometry":
						InstanceGeometry geometry = new InstanceGeometry();
						geometry.bindMaterial = ReadBindMaterial(Child(c, "bind_material"));
						instance = geometry;
						break;
					default:
						if (c.LocalName.StartsWith("instance_"))
						{
							instance = new Instance();
						}
						break;
				}
				if (transform != null)
				{
					transform.values = Floats(c.InnerText);
					if (node.transforms == null)
					{
						node.transforms = new List<TransformNode>();
					}
					node.transforms.Add(transform);
				}
				if (instance != null)
				{
					instance.url = Url(c, "url");
					if (node.instances == null)
					{
						node.instances = new List<Instance>();
					}
					node.instances.Add(instance);
				}
			}
			return node;
		}

		private BindMaterial ReadBindMaterial(XmlElement e)
		{
			if (e == null)
			{
				return null;
			}
			BindMaterial bind = new BindMaterial();
			foreach (XmlElement m in Children(Child(e, "technique_common"), "instance_material"))
			{
				InstanceMaterial material = new InstanceMaterial();
				material.symbol = m.GetAttribute("symbol");
				material.target = Url(m, "target");
				bind.instanceMaterials[material.symbol] = material;
			}
			return bind;
		}
		#endregion

		#region XML helpers
		private Locator Url(XmlElement e, string attribute)
		{
			if (e == null || !e.HasAttribute(attribute))
			{
				return null;
			}
			return new Locator(baseURI, e.GetAttribute(attribute));
		}

		private static XmlElement Child(XmlElement e, string name)
		{
			foreach (XmlElement c in Children(e, name))
			{
				return c;
			}
			return null;
		}

		private static IEnumerable<XmlElement> Children(XmlElement e, string name)
		{
			if (e == null)
			{
				yield break;
			}
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n is XmlElement && n.LocalName == name)
				{
					yield return (XmlElement)n;
				}
			}
		}

		private static IEnumerable<XmlElement> Descendants(XmlElement e, string name)
		{
			foreach (XmlNode n in e.SelectNodes(".//*[local-name()='" + name + "']"))
			{
				yield return (XmlElement)n;
			}
		}

		private static string Text(XmlElement e)
		{
			return e == null ? null : e.InnerText.Trim();
		}

		private static readonly char[] Separators = { ' ', '\t', '\r', '\n' };

		/// <summary>
		/// Numbers that do not parse (such as 1.#QNAN) become NaN.
		/// </summary>
		private static float[] Floats(string text)
		{
			string[] parts = text.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
				{
					values[i] = float.NaN;
				}
			}
			return values;
		}

		private static int[] Ints(string text)
		{
			string[] parts = text.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
			int[] values = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
			}
			return values;
		}
		#endregion
	}
}
