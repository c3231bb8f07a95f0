using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using EvviRex.ObjectModel3D;

namespace EvviRex.MapTools
{
	/// <summary>
	/// Writes models as FS2002 style ground polygons in SCASM source: one Area per model at its
	/// placement, and per layer a routine with a RefPoint, the points of each part and its
	/// textured (LoadBitmap, TexPoly) or coloured (RGBSColor, Poly) polygons. Coordinates are
	/// metres in simulator axes (x east, y up, z north); texture coordinates are in 1/255 steps.
	/// </summary>
	public class SCAGpWriter
	{
		/// <summary>
		/// Layer of textures without a priority of their own.
		/// </summary>
		private const int DefaultLayer = 24;

		/// <summary>
		/// Visibility range in metres of layers without one of their own.
		/// </summary>
		private const int DefaultVisibility = 2000;

		/// <summary>
		/// Simulator variable holding the day of the year (1 to 365).
		/// </summary>
		private const string DayOfYearVariable = "023E";

		private static readonly string[] SeasonSuffix = { "_sp", "_su", "_fa", "_wi", "_hw" };

		private Dictionary<string, int> layerDict = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<int, int> visibilityDict = new Dictionary<int, int>();
		private Dictionary<string, bool> seasonTextureDict = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
		private SeasonSettings seasons = new SeasonSettings();
		private StreamWriter writer;
		private int labelCount;

		/// <summary>
		/// Ground polygons drawn in a ground layer (LayerCall) suppress autogen; when set, each
		/// layer is drawn with its z-bias and a plain Call instead.
		/// </summary>
		public bool PreventAutogenSuppresion { get; set; }

		/// <summary>
		/// The layer of the polygons of each texture; higher layers are drawn on top.
		/// </summary>
		public void SetLayerPriority(Dictionary<string, int> layerDict)
		{
			this.layerDict = new Dictionary<string, int>(layerDict, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The visibility range in metres of each layer.
		/// </summary>
		public void SetVisibilityDict(Dictionary<int, int> visDict)
		{
			this.visibilityDict = new Dictionary<int, int>(visDict);
		}

		/// <summary>
		/// Textures marked true have one variant per season, named with the season's suffix
		/// (grass.bmp gives grass_su.bmp in summer).
		/// </summary>
		public void SetSeasonTextureDict(Dictionary<string, bool> seasonTexDict)
		{
			this.seasonTextureDict = new Dictionary<string, bool>(seasonTexDict, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The days of the year on which each active season's texture variant shows.
		/// </summary>
		public void SetSeasonDates(SeasonSettings seasons)
		{
			this.seasons = seasons.Clone();
		}

		public void Write(string scaFile, List<ObjectModel> objectModels)
		{
			writer = new StreamWriter(scaFile, false);
			labelCount = 0;

			// The header and latitude range cover every model's placement and radius.
			double north = -90, south = 90, east = -180, west = 180;
			foreach (ObjectModel obj in objectModels)
			{
				ObjectPlacement place = Placement(obj);
				double dLat = obj.GetRadius() / 111120.0;
				double dLon = dLat / Math.Max(Math.Cos(place.Latitude * Math.PI / 180), 0.01);
				north = Math.Max(north, place.Latitude + dLat);
				south = Math.Min(south, place.Latitude - dLat);
				east = Math.Max(east, place.Longitude + dLon);
				west = Math.Min(west, place.Longitude - dLon);
			}
			writer.WriteLine("Header( 1 {0} {1} {2} {3} )", Num(north), Num(south), Num(east), Num(west));
			writer.WriteLine("LatRange( {0} {1} )", Num(south), Num(north));
			writer.WriteLine();

			foreach (ObjectModel obj in objectModels)
			{
				WriteArea(obj);
			}
			writer.Close();
		}

		private static ObjectPlacement Placement(ObjectModel obj)
		{
			return obj.Placement ?? new ObjectPlacement(0, 0);
		}

		private static string Num(double value)
		{
			return value.ToString("0.########", NumberFormatInfo.InvariantInfo);
		}

		private string NewLabel()
		{
			return ":L" + (labelCount++);
		}

		private int Layer(ModelPart part)
		{
			int layer;
			return layerDict.TryGetValue(part.Material.DiffuseTexture, out layer) ? layer : DefaultLayer;
		}

		private void WriteArea(ObjectModel obj)
		{
			ObjectPlacement place = Placement(obj);
			SortedDictionary<int, List<ModelPart>> layers = new SortedDictionary<int, List<ModelPart>>();
			foreach (ModelPart part in obj.ModelPartList)
			{
				if (part.EmptyLOD || part.Material == null)
				{
					continue;
				}
				if (!layers.ContainsKey(Layer(part)))
				{
					layers.Add(Layer(part), new List<ModelPart>());
				}
				layers[Layer(part)].Add(part);
			}

			writer.WriteLine("; {0}", obj.Name);
			writer.WriteLine("Area( 5 {0} {1} 22 )", Num(place.Latitude), Num(place.Longitude));
			Dictionary<int, string> layerLabels = new Dictionary<int, string>();
			foreach (int layer in layers.Keys)
			{
				layerLabels.Add(layer, NewLabel());
				if (PreventAutogenSuppresion)
				{
					writer.WriteLine("  ZBias( {0} )", layer);
					writer.WriteLine("  Call( {0} )", layerLabels[layer]);
				}
				else
				{
					writer.WriteLine("  LayerCall( {0} {1} )", layerLabels[layer], layer);
				}
			}
			writer.WriteLine("  Jump( : )");

			foreach (KeyValuePair<int, List<ModelPart>> layer in layers)
			{
				int visibility;
				if (!visibilityDict.TryGetValue(layer.Key, out visibility))
				{
					visibility = DefaultVisibility;
				}
				string endLabel = NewLabel();
				writer.WriteLine("{0}", layerLabels[layer.Key]);
				writer.WriteLine("  RefPoint( 7 {0} 1 {1} {2} v1= {3} v2= 100 )", endLabel, Num(place.Latitude), Num(place.Longitude), visibility);
				foreach (ModelPart part in layer.Value)
				{
					WritePart(obj, part);
				}
				writer.WriteLine("{0}", endLabel);
				writer.WriteLine("  Return");
			}
			writer.WriteLine("EndA");
			writer.WriteLine();
		}

		/// <summary>
		/// A seasonal texture is drawn once per active season, each inside a test of the day of
		/// the year; a season that runs over the year's end (day 355 to 79) takes two tests.
		/// </summary>
		private void WritePart(ObjectModel obj, ModelPart part)
		{
			Transformation trans = obj.RootNode.GetTotalTransformation(part);
			Dictionary<Vertex, int> vertices = part.VertexList;

			// Model axes are z up and y north, the simulator's y up and z north.
			writer.Write("  Points( 0");
			foreach (Vertex vert in vertices.Keys)
			{
				Vector3d coor = trans.Apply(vert.Coor);
				writer.Write(" {0} {1} {2}", Num(coor.x), Num(coor.z), Num(coor.y));
			}
			writer.WriteLine(" )");

			string texture = part.Material.DiffuseTexture;
			bool seasonal;
			if (texture.Length > 0 && seasonTextureDict.TryGetValue(texture, out seasonal) && seasonal)
			{
				bool anyActive = false;
				foreach (Season season in Enum.GetValues(typeof(Season)))
				{
					if (!seasons.IsActive(season))
					{
						continue;
					}
					anyActive = true;
					string seasonTexture = Path.GetFileNameWithoutExtension(texture) + SeasonSuffix[(int)season] + Path.GetExtension(texture);
					int start = seasons.StartDay(season), end = seasons.EndDay(season);
					int[][] ranges = start <= end ? new int[][] { new int[] { start, end } } : new int[][] { new int[] { start, 365 }, new int[] { 1, end } };
					foreach (int[] range in ranges)
					{
						string skipLabel = NewLabel();
						writer.WriteLine("  IfVarRange( {0} {1} {2} {3} )", skipLabel, DayOfYearVariable, range[0], range[1]);
						WritePolygons(part, trans, vertices, seasonTexture);
						writer.WriteLine("{0}", skipLabel);
					}
				}
				if (anyActive)
				{
					return;
				}
			}
			WritePolygons(part, trans, vertices, texture);
		}

		private void WritePolygons(ModelPart part, Transformation trans, Dictionary<Vertex, int> vertices, string texture)
		{
			if (texture.Length > 0)
			{
				writer.WriteLine("  LoadBitmap( 0 C0 EF 0 0 0 {0} )", texture);
			}
			else
			{
				Color diffuse = part.Material.GetColor(Color.colorType.Diffuse);
				writer.WriteLine("  RGBSColor( FF {0} {1} {2} )", (int)Math.Round(diffuse.r * 255), (int)Math.Round(diffuse.g * 255), (int)Math.Round(diffuse.b * 255));
			}
			foreach (Triangle tri in part.TriangleList)
			{
				Vector3d normal = trans.Apply(tri).GetNormal();
				writer.Write("  {0}( {1} {2} {3} 0", texture.Length > 0 ? "TexPoly" : "Poly", Num(Math.Round(normal.x, 4)), Num(Math.Round(normal.z, 4)), Num(Math.Round(normal.y, 4)));
				// Swapping y and z mirrors the model, so the vertex order is reversed to keep the
				// front side.
				for (int i = 2; i >= 0; i--)
				{
					writer.Write(" {0}", vertices[tri.Vertices[i]]);
					if (texture.Length > 0)
					{
						writer.Write(" {0} {1}", TexCoordinate(tri.Vertices[i].TexCoor.x), TexCoordinate(tri.Vertices[i].TexCoor.y));
					}
				}
				writer.WriteLine(" )");
			}
		}

		/// <summary>
		/// 1.0 gives 255; negative values are written as 16 bit words (-1 gives 65535).
		/// </summary>
		private static int TexCoordinate(double value)
		{
			int steps = (int)Math.Round(value * 255);
			return steps < 0 ? steps + 65536 : steps;
		}
	}
}
