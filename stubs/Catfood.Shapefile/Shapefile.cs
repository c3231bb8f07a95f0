// Stand-in for the Catfood.Shapefile reader; it reads the .shp and .dbf with NetTopologySuite.IO.Esri.Shapefile instead of OLEDB.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using Esri = NetTopologySuite.IO.Esri;

namespace Catfood.Shapefile
{
	/// <summary>
	/// The shape kinds that are told apart. A record of another kind (an empty or multipoint shape)
	/// is a plain Shape whose Type is 0, the null shape.
	/// </summary>
	public enum ShapeType
	{
		Point = 1,
		PolyLine = 3,
		Polygon = 5
	}

	public struct PointD
	{
		public double X;
		public double Y;

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public class Shape
	{
		internal Shape(ShapeType type, IDataRecord dataRecord)
		{
			Type = type;
			DataRecord = dataRecord;
		}

		public ShapeType Type { get; private set; }

		/// <summary>
		/// The record's row of the .dbf: text fields are strings, numeric and float fields doubles,
		/// empty values DBNull.
		/// </summary>
		public IDataRecord DataRecord { get; private set; }
	}

	public class ShapePoint : Shape
	{
		internal ShapePoint(IDataRecord dataRecord, PointD point)
			: base(ShapeType.Point, dataRecord)
		{
			Point = point;
		}

		public PointD Point { get; private set; }
	}

	public class ShapePolyLine : Shape
	{
		internal ShapePolyLine(IDataRecord dataRecord, List<PointD[]> parts)
			: base(ShapeType.PolyLine, dataRecord)
		{
			Parts = parts;
		}

		public List<PointD[]> Parts { get; private set; }
	}

	public class ShapePolygon : Shape
	{
		/// <summary>
		/// Each ring is one part: per polygon the outer ring, then its holes.
		/// </summary>
		internal ShapePolygon(IDataRecord dataRecord, List<PointD[]> parts)
			: base(ShapeType.Polygon, dataRecord)
		{
			Parts = parts;
		}

		public List<PointD[]> Parts { get; private set; }
	}

	/// <summary>
	/// All shapes of a shapefile with their attributes, read when it is opened. The connection
	/// string template is not used: the .dbf is read directly.
	/// </summary>
	public class Shapefile : IDisposable, IEnumerable<Shape>
	{
		List<Shape> shapes = new List<Shape>();

		public Shapefile(string path, string connectionStringTemplate)
		{
			DataTable table = new DataTable();
			List<Geometry> geometries = new List<Geometry>();
			// Rings are taken as written, as the shapefile format allows: a polygon whose ring runs out to
			// a hole and back, as clipping leaves it, is no error.
			ShapefileReaderOptions options = new ShapefileReaderOptions() { GeometryBuilderMode = GeometryBuilderMode.IgnoreInvalidShapes };
			using (ShapefileReader reader = Esri.Shapefile.OpenRead(path, options))
			{
				foreach (DbfField field in reader.Fields)
				{
					table.Columns.Add(field.Name, ColumnType(field.FieldType));
				}
				bool deleted;
				while (reader.Read(out deleted))
				{
					if (deleted)
					{
						continue;
					}
					object[] values = new object[table.Columns.Count];
					for (int i = 0; i < values.Length; i++)
					{
						object value = reader.Fields[i].Value;
						values[i] = value == null ? DBNull.Value : Convert.ChangeType(value, table.Columns[i].DataType, CultureInfo.InvariantCulture);
					}
					table.Rows.Add(values);
					geometries.Add(reader.Geometry);
				}
			}
			// Each enumerated record is a copy of its row, so it stays valid after the reader moves on.
			DbEnumerator records = new DbEnumerator(table.CreateDataReader());
			for (int index = 0; records.MoveNext(); index++)
			{
				shapes.Add(CreateShape(geometries[index], (IDataRecord)records.Current));
			}
		}

		static Type ColumnType(DbfType type)
		{
			switch (type)
			{
				case DbfType.Numeric:
				case DbfType.Float:
					return typeof(double);
				case DbfType.Date:
					return typeof(DateTime);
				case DbfType.Logical:
					return typeof(bool);
				default:
					return typeof(string);
			}
		}

		static Shape CreateShape(Geometry geometry, IDataRecord record)
		{
			if (geometry == null || geometry.IsEmpty)
			{
				return new Shape(0, record);
			}
			if (geometry is Point)
			{
				return new ShapePoint(record, new PointD(geometry.Coordinate.X, geometry.Coordinate.Y));
			}
			List<PointD[]> parts = new List<PointD[]>();
			for (int i = 0; i < geometry.NumGeometries; i++)
			{
				Geometry part = geometry.GetGeometryN(i);
				if (part is Polygon polygon)
				{
					parts.Add(ToPoints(polygon.ExteriorRing));
					foreach (LineString hole in polygon.InteriorRings)
					{
						parts.Add(ToPoints(hole));
					}
				}
				else if (part is LineString line)
				{
					parts.Add(ToPoints(line));
				}
			}
			if (geometry is IPolygonal)
			{
				return new ShapePolygon(record, parts);
			}
			if (geometry is ILineal)
			{
				return new ShapePolyLine(record, parts);
			}
			return new Shape(0, record);
		}

		static PointD[] ToPoints(LineString line)
		{
			PointD[] points = new PointD[line.NumPoints];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new PointD(line.GetCoordinateN(i).X, line.GetCoordinateN(i).Y);
			}
			return points;
		}

		public int Count
		{
			get { return shapes.Count; }
		}

		public void Close()
		{
			shapes.Clear();
		}

		public void Dispose()
		{
			Close();
		}

		public IEnumerator<Shape> GetEnumerator()
		{
			return shapes.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
