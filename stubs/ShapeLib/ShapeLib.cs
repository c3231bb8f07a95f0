// Stand-in for the MapTools ShapeLib wrapper (shapefile writer over the native shapelib); it keeps the called handle API and writes the files with NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shp.Writers;
using Esri = NetTopologySuite.IO.Esri;

namespace MapTools
{
	/// <summary>
	/// Loads the shapefile library. The writing is managed code here, so there is nothing to load.
	/// </summary>
	public static class ShapeLibLoader
	{
		public static void LoadDll()
		{
		}
	}

	/// <summary>
	/// Shapefile writing through integer handles: SHPCreate/DBFCreate open a set, objects and
	/// attribute rows are collected, and SHPClose/DBFClose write the .shp/.shx and the .dbf.
	/// </summary>
	public class ShapeLib
	{
		public enum ShapeType
		{
			Point = 1,
			POINT = 1,
			Arc = 3,
			Polygon = 5
		}

		public enum DBFFieldType
		{
			STRING,
			DOUBLE
		}

		class ShpSet
		{
			public string BaseName;
			public ShapeType Type;
			public List<Geometry> Shapes = new List<Geometry>();
		}

		class DbfField
		{
			public string Name;
			public DBFFieldType Type;
			public int Width;
			public int Decimals;
		}

		class DbfSet
		{
			public string BaseName;
			public List<DbfField> Fields = new List<DbfField>();
			public List<object[]> Rows = new List<object[]>();
		}

		static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
		static readonly GeometryFactory factory = new GeometryFactory();
		static int lastHandle;

		static IntPtr AddHandle(object item)
		{
			lock (handles)
			{
				IntPtr handle = new IntPtr(++lastHandle);
				handles.Add(handle, item);
				return handle;
			}
		}

		static T GetHandle<T>(IntPtr handle, bool remove) where T : class
		{
			lock (handles)
			{
				object item;
				if (!handles.TryGetValue(handle, out item) || !(item is T))
				{
					throw new ArgumentException("Not a valid shapefile handle: " + handle);
				}
				if (remove)
				{
					handles.Remove(handle);
				}
				return (T)item;
			}
		}

		/// <summary>
		/// The extension of the name, if any, is dropped: "roads.shp" and "roads" give the same set.
		/// </summary>
		static string BaseName(string fileName)
		{
			return Path.HasExtension(fileName) ? Path.ChangeExtension(fileName, null) : fileName;
		}

		public static IntPtr SHPCreate(string szShapeFile, ShapeType shpType)
		{
			return AddHandle(new ShpSet { BaseName = BaseName(szShapeFile), Type = shpType });
		}

		/// <summary>
		/// Makes one shape from n vertices: a point takes the first vertex, an arc is one line and a
		/// polygon one ring, closed here when the last vertex differs from the first. Z is not kept,
		/// as the three types are 2D.
		/// </summary>
		public static IntPtr SHPCreateSimpleObject(ShapeType shpType, int nVertices, double[] adfX, double[] adfY, double[] adfZ)
		{
			List<Coordinate> coords = new List<Coordinate>();
			for (int i = 0; i < nVertices; i++)
			{
				coords.Add(new Coordinate(adfX[i], adfY[i]));
			}
			Geometry shape;
			switch (shpType)
			{
				case ShapeType.Point:
					shape = factory.CreatePoint(coords[0]);
					break;
				case ShapeType.Arc:
					shape = factory.CreateMultiLineString(new[] { factory.CreateLineString(coords.ToArray()) });
					break;
				default:
					if (!coords[0].Equals2D(coords[coords.Count - 1]))
					{
						coords.Add(coords[0].Copy());
					}
					shape = factory.CreateMultiPolygon(new[] { factory.CreatePolygon(coords.ToArray()) });
					break;
			}
			return AddHandle(shape);
		}

		/// <summary>
		/// Writes the object as shape nShapeId, or appends it when nShapeId is -1, and returns its
		/// index, which is also its row in the DBF. The object stays until SHPDestroyObject.
		/// </summary>
		public static int SHPWriteObject(IntPtr hSHP, int nShapeId, IntPtr psObject)
		{
			ShpSet set = GetHandle<ShpSet>(hSHP, false);
			Geometry shape = GetHandle<Geometry>(psObject, false);
			if (nShapeId < 0 || nShapeId >= set.Shapes.Count)
			{
				set.Shapes.Add(shape);
				return set.Shapes.Count - 1;
			}
			set.Shapes[nShapeId] = shape;
			return nShapeId;
		}

		public static void SHPDestroyObject(IntPtr psObject)
		{
			GetHandle<Geometry>(psObject, true);
		}

		/// <summary>
		/// An open DBF of the same name gets a row for every shape, so that shapes written without
		/// attributes still line up with their rows.
		/// </summary>
		public static void SHPClose(IntPtr hSHP)
		{
			ShpSet set = GetHandle<ShpSet>(hSHP, true);
			lock (handles)
			{
				foreach (object item in handles.Values)
				{
					DbfSet dbf = item as DbfSet;
					while (dbf != null && dbf.BaseName == set.BaseName && dbf.Rows.Count < set.Shapes.Count)
					{
						dbf.Rows.Add(new object[dbf.Fields.Count]);
					}
				}
			}
			using (FileStream shp = new FileStream(set.BaseName + ".shp", FileMode.Create))
			using (FileStream shx = new FileStream(set.BaseName + ".shx", FileMode.Create))
			{
				switch (set.Type)
				{
					case ShapeType.Point:
						WriteShapes(new ShpPointWriter(shp, shx, Esri.ShapeType.Point), set.Shapes);
						break;
					case ShapeType.Arc:
						WriteShapes(new ShpPolyLineWriter(shp, shx, Esri.ShapeType.PolyLine), set.Shapes);
						break;
					default:
						WriteShapes(new ShpPolygonWriter(shp, shx, Esri.ShapeType.Polygon), set.Shapes);
						break;
				}
			}
		}

		static void WriteShapes<T>(ShpWriter<T> writer, List<Geometry> shapes) where T : Geometry
		{
			using (writer)
			{
				foreach (Geometry shape in shapes)
				{
					writer.Write((T)shape);
				}
			}
		}

		public static IntPtr DBFCreate(string szDBFFile)
		{
			return AddHandle(new DbfSet { BaseName = BaseName(szDBFFile) });
		}

		/// <summary>
		/// Adds a field and returns its number. Names are cut to the 10 characters a DBF holds; a cut
		/// name that is already taken ends in a number instead ("addr:house", "addr:hous1").
		/// </summary>
		public static int DBFAddField(IntPtr hDBF, string szFieldName, DBFFieldType eType, int nWidth, int nDecimals)
		{
			DbfSet set = GetHandle<DbfSet>(hDBF, false);
			string cut = szFieldName.Length > 10 ? szFieldName.Substring(0, 10) : szFieldName;
			string name = cut;
			for (int n = 1; set.Fields.Exists(f => f.Name == name); n++)
			{
				name = cut.Substring(0, Math.Min(cut.Length, 10 - n.ToString().Length)) + n;
			}
			set.Fields.Add(new DbfField { Name = name, Type = eType, Width = nWidth, Decimals = nDecimals });
			return set.Fields.Count - 1;
		}

		public static int DBFWriteStringAttribute(IntPtr hDBF, int iShape, int iField, string pszFieldValue)
		{
			DbfSet set = GetHandle<DbfSet>(hDBF, false);
			int width = set.Fields[iField].Width;
			return SetValue(set, iShape, iField, pszFieldValue != null && pszFieldValue.Length > width ? pszFieldValue.Substring(0, width) : pszFieldValue);
		}

		public static int DBFWriteDoubleAttribute(IntPtr hDBF, int iShape, int iField, double dFieldValue)
		{
			return SetValue(GetHandle<DbfSet>(hDBF, false), iShape, iField, dFieldValue);
		}

		/// <summary>
		/// Rows are made up to the one written; a row that gets no value keeps empty fields.
		/// </summary>
		static int SetValue(DbfSet set, int row, int field, object value)
		{
			while (set.Rows.Count <= row)
			{
				set.Rows.Add(new object[set.Fields.Count]);
			}
			object[] values = set.Rows[row];
			if (values.Length < set.Fields.Count)
			{
				Array.Resize(ref values, set.Fields.Count);
				set.Rows[row] = values;
			}
			values[field] = value;
			return 1;
		}

		public static void DBFClose(IntPtr hDBF)
		{
			DbfSet set = GetHandle<DbfSet>(hDBF, true);
			List<Esri.Dbf.Fields.DbfField> fields = new List<Esri.Dbf.Fields.DbfField>();
			foreach (DbfField field in set.Fields)
			{
				if (field.Type == DBFFieldType.DOUBLE)
				{
					fields.Add(new DbfNumericDoubleField(field.Name, field.Width, field.Decimals));
				}
				else
				{
					fields.Add(new DbfCharacterField(field.Name, field.Width));
				}
			}
			using (DbfWriter writer = new DbfWriter(set.BaseName + ".dbf", fields, Encoding.UTF8))
			{
				foreach (object[] values in set.Rows)
				{
					for (int i = 0; i < fields.Count; i++)
					{
						writer.Fields[i].Value = i < values.Length ? values[i] : null;
					}
					writer.Write();
				}
			}
		}
	}
}
