// Stand-in for AgnDump.exe: reads an FSX or FS2004 AGN file with the project's decoder and dumps it as XML beside it (name.agn to name.xml).
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using EvviRex.Autogen;
using EvviRex.ObjectModel3D;

namespace SdkTools
{
	static class Program
	{
		/// <summary>
		/// AgnDump file.agn
		/// </summary>
		static int Main(string[] args)
		{
			if (args.Length != 1 || !args[0].ToLowerInvariant().EndsWith(".agn"))
			{
				return SdkTool.Fail("AgnDump", "usage: AgnDump file.agn");
			}
			AGNTile tile = new AGNDecoder().Decode(args[0]);
			if (tile == null)
			{
				return SdkTool.Fail("AgnDump", "no AGN tile in " + args[0]);
			}
			XElement dump = new XElement("AGNDump", new XElement("AGNDescription",
				new XElement("Tile", tile.LOD),
				new XElement("Version", tile.Version),
				new XElement("GenericBuildingTexture", tile.GenericBuildingTexture),
				new XElement("RowHouseTexture", tile.RowHouseTexture),
				new XElement("VegetationClasses", Values(tile.VegetationClass1, tile.VegetationClass2)),
				new XElement("VegetationDensity", Values(tile.PercentageVegetationClass1, tile.MaximumVegetationDensity)),
				new XElement("VegetationHeights", Values(tile.VegetationClass1MinHeight, tile.VegetationClass1MaxHeight, tile.VegetationClass2MinHeight, tile.VegetationClass2MaxHeight))));
			int id = 0;
			foreach (AGNGenericBuilding obj in tile.GetObjects<AGNGenericBuilding>())
			{
				dump.Add(Rectangle("AGNGenericBuilding", id++, obj.GUID, obj.Position, obj.Direction, obj.Offset));
			}
			foreach (AGNLibraryObject obj in tile.GetObjects<AGNLibraryObject>())
			{
				dump.Add(Rectangle("AGNLibraryObject", id++, obj.GUID, obj.Position, obj.Direction, obj.Offset));
			}
			foreach (AGNRowHouse obj in tile.GetObjects<AGNRowHouse>())
			{
				dump.Add(Rectangle("AGNRowHouse", id++, null, obj.Position, obj.Direction, obj.Offset));
			}
			foreach (AGNRectangularVegetation obj in tile.GetObjects<AGNRectangularVegetation>())
			{
				dump.Add(Rectangle("AGNRectangularVegetation", id++, obj.GUID, obj.Position, null, obj.Offset));
			}
			foreach (AGNRectangularVegetationFS9 obj in tile.GetObjects<AGNRectangularVegetationFS9>())
			{
				dump.Add(Rectangle("AGNRectangularVegetation", id++, null, obj.Position, null, obj.Offset));
			}
			foreach (AGNPolyBuilding obj in tile.GetObjects<AGNPolyBuilding>())
			{
				dump.Add(Polygon("AGNPolyBuilding", id++, obj, new XAttribute("closed", obj.Closed), new XElement("Extrusion", new XAttribute("depth", Text(obj.ExtrusionDepth)))));
			}
			foreach (AGNPolyVegetation obj in tile.GetObjects<AGNPolyVegetation>())
			{
				dump.Add(Polygon("AGNPolyVegetation", id++, obj));
			}
			string xml = Path.ChangeExtension(args[0], ".xml");
			dump.Save(xml);
			Console.WriteLine("AgnDump: wrote {0} from {1}", xml, args[0]);
			return 0;
		}

		/// <summary>
		/// A rectangle: its GUID where it has one, its corner (Coord), direction (Norm) and size.
		/// </summary>
		static XElement Rectangle(string kind, int id, Guid? guid, Vector3d position, Vector3d direction, Vector3d offset)
		{
			return new XElement(kind, new XAttribute("id", id),
				guid == null ? null : new XElement("Object", new XAttribute("guid", guid.Value.ToString("B"))),
				Point("Coord", position),
				direction == null ? null : Point("Norm", direction),
				new XElement("Size", new XAttribute("width", Text(offset.x)), new XAttribute("length", Text(offset.y))));
		}

		static XElement Polygon(string kind, int id, AGNPolygon obj, params object[] extra)
		{
			XElement element = new XElement(kind, new XAttribute("id", id), extra, new XElement("Object", new XAttribute("guid", obj.GUID.ToString("B"))));
			foreach (Vector3d vertex in obj.Vertices)
			{
				element.Add(Point("Point", vertex));
			}
			return element;
		}

		static XElement Point(string name, Vector3d point)
		{
			return new XElement(name, new XAttribute("x", Text(point.x)), new XAttribute("y", Text(point.y)));
		}

		static string Values(params double[] values)
		{
			return string.Join(" ", Array.ConvertAll(values, Text));
		}

		/// <summary>
		/// The values are 32-bit floats in the files.
		/// </summary>
		static string Text(double value)
		{
			return ((float)value).ToString("R", CultureInfo.InvariantCulture);
		}
	}
}
