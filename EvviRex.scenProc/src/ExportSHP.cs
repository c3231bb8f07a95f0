using System;
using System.Collections.Generic;
using MapTools;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;
using System.IO;

namespace EvviRex.scenProc
{
	/// <summary>
	/// Writes each non-empty cell to up to three shapefile sets through native ShapeLib handles;
	/// the handle fields are reused per cell, so a cell must be opened, written and closed before
	/// the next one starts.
	/// </summary>
	public class ExportSHP : ProcStep
	{
		#region Private variables

		Dictionary<string, int> attributeIndexDict;

		IntPtr hShpA;
		IntPtr hShpL;
		IntPtr hShpP;

		IntPtr hDbfA;
		IntPtr hDbfL;
		IntPtr hDbfP;

		#endregion

		#region Public methods

		/// <summary>
		/// Constructor
		/// </summary>
		public ExportSHP()
		{
			// The native shapefile library has to be loaded before any ShapeLib call is made.
			ShapeLibLoader.LoadDll();
		}

		/// <summary>
		/// Returns the name of the scenProc step
		/// </summary>
		/// <returns>The scenProc name of the step</returns>
		public override string Name()
		{
			return("EXPORTSHP");
		}

		/// <summary>
		/// Returns a line of text showing an example for the step
		/// </summary>
		/// <returns>The a text describing how to use the step</returns>
		public override string SampleLine()
		{
			return("EXPORTSHP|filter|basename");
		}

		/// <summary>
		/// Returns a line describing the step
		/// </summary>
		/// <returns></returns>
		public override string DescriptionText()
		{
			return("Export the features that match the given filter to" + Environment.NewLine +
			       "shapefiles. Three shapefiles will be created with the" + Environment.NewLine +
			       "basename, one for points, lines and polygons");
		}

        /// <summary>
        /// The function that removes any unneeded memory for the step.
        /// </summary>
        public override void Clean()
        {
        }

		/// <summary>
		/// Returns the minimum number of attributes that is needed to perform the step.
		/// </summary>
		/// <returns>The minimum number of attributes</returns>
		public override int MinimumAttributes()
		{
			return(2);
		}

		/// <summary>
		/// The minimum number if attributes needed to perform the step
		/// </summary>
		/// <returns>The maximum number of attributes</returns>
		public override int MaximumAttributes()
		{
			return(2);
		}

		/// <summary>
		/// Gets the type the attribute in the attributeNum position should have
		/// </summary>
		/// <param name="attributeNum">The attribute number</param>
		/// <returns>The expected type</returns>
		public override AttributeType GetAttributeType(int attributeNum)
		{
			switch (attributeNum)
			{
				case 0:
					return(AttributeType.Filter);
				case 1:
					return(AttributeType.BaseFilename);
				default:
					return(AttributeType.None);
			}
		}

		/// <summary>
		/// Performs the step
		/// </summary>
		/// <param name="cells">The list of all grid cells to process</param>
		/// <param name="arguments">The argument list, which should hold a filter and a basename</param>
		public override void Process(List<GridCell> cells, string[] arguments)
		{
			string filter = arguments[0];
			string basename = arguments[1];
			// The type flags below come from all features in the cell, not from the filtered ones,
			// so a file set can be created and left empty when the filter excludes that type.
			RaiseEventLogMessage(String.Format("Writing SHP file {0}", basename), Interfaces.EventLogLevel.Information);
			foreach (GridCell cell in cells)
			{
				if (cell.Features.Count > 0)
				{
					bool hasPolygons = cell.FilteredFeatures("FTYPE=POLYGON").Count > 0;
					bool hasLines    = cell.FilteredFeatures("FTYPE=LINE").Count    > 0;
					bool hasPoints   = cell.FilteredFeatures("FTYPE=POINT").Count   > 0;
					// The position of the cell in the list goes into the file names, so each cell
					// gets its own set of files.
					OpenFiles(basename, cells.IndexOf(cell), hasPolygons, hasLines, hasPoints);
					AddDBFAttributes(cell, hasPolygons, hasLines, hasPoints);
					// Each feature is written as a polygon, line or point according to its class,
					// even if no file of that type was opened; a filter that lets through a type
					// absent from the cell would write to a stale or zero handle.
					foreach (BaseFeature feature in cell.FilteredFeatures(filter))
					{
						WriteFeature(feature);
					}
					CloseFiles(hasPolygons, hasLines, hasPoints);
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Z is written as 0 for every vertex, so the exported shapes are flat whatever height the
		/// features carry.
		/// </summary>
		private void WriteFeature(BaseFeature feat)
		{
			int vertexCount = feat.NumberOfVertices();
			if (vertexCount > 0)
			{
				double[] x = new double[vertexCount];
				double[] y = new double[vertexCount];
				double[] z = new double[vertexCount];
				for (int i = 0; i < vertexCount; i++)
				{
					Vector3d vertex = feat.GetVertex(i);
					x[i] = vertex.x;
					y[i] = vertex.y;
					z[i] = 0.0;
				}
				if (feat is PolygonFeature)
				{
					IntPtr hShp = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Polygon, vertexCount, x, y, z);
					// Passing -1 appends a new shape; the returned index is the record row its
					// attribute values go into.
					int shapeIndex = ShapeLib.SHPWriteObject(hShpA, -1, hShp);
					ShapeLib.SHPDestroyObject(hShp);
					foreach (string s in feat.GetAttributes())
					{
						// Every attribute name of the feature must be in attributeIndexDict, which
						// holds because it is filled from every attribute in the cell.
						ShapeLib.DBFWriteStringAttribute(hDbfA, shapeIndex, attributeIndexDict[s], feat.GetAttribute(s));
					}
				}
				else if (feat is LineFeature)
				{
					IntPtr hShp = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Arc, vertexCount, x, y, z);
					int shapeIndex = ShapeLib.SHPWriteObject(hShpL, -1, hShp);
					ShapeLib.SHPDestroyObject(hShp);
					foreach (string s in feat.GetAttributes())
					{
						ShapeLib.DBFWriteStringAttribute(hDbfL, shapeIndex, attributeIndexDict[s], feat.GetAttribute(s));
					}
				}
				else
				{
					IntPtr hShp = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Point, vertexCount, x, y, z);
					int shapeIndex = ShapeLib.SHPWriteObject(hShpP, -1, hShp);
					ShapeLib.SHPDestroyObject(hShp);
					foreach (string s in feat.GetAttributes())
					{
						ShapeLib.DBFWriteStringAttribute(hDbfP, shapeIndex, attributeIndexDict[s], feat.GetAttribute(s));
					}
				}
			}
		}

		/// <summary>
		/// Adds one 64 character string field per attribute to each opened DBF. The dictionary
		/// keeps only the last field number returned, so this relies on all three DBFs numbering
		/// fields the same, which holds while they are created together with the same list.
		/// </summary>
		private void AddDBFAttributes(GridCell cell, bool polygon, bool line, bool point)
		{
			attributeIndexDict = new Dictionary<string, int>();
			List<string> attributes = cell.GetAttributeList();
			foreach (string attr in attributes)
			{
				int fieldNo = -1;
				if (polygon)
				{
					fieldNo = ShapeLib.DBFAddField(hDbfA, attr, ShapeLib.DBFFieldType.STRING, 64, 0);
				}
				if (line)
				{
					fieldNo = ShapeLib.DBFAddField(hDbfL, attr, ShapeLib.DBFFieldType.STRING, 64, 0);
				}
				if (point)
				{
					fieldNo = ShapeLib.DBFAddField(hDbfP, attr, ShapeLib.DBFFieldType.STRING, 64, 0);
				}
				attributeIndexDict.Add(attr, fieldNo);
			}
		}

		private void CloseFiles(bool polygon, bool line, bool point)
		{
			if (polygon)
			{
				ShapeLib.SHPClose(hShpA);
				ShapeLib.DBFClose(hDbfA);
			}
			if (line)
			{
				ShapeLib.SHPClose(hShpL);
				ShapeLib.DBFClose(hDbfL);
			}
			if (point)
			{
				ShapeLib.SHPClose(hShpP);
				ShapeLib.DBFClose(hDbfP);
			}
		}

		/// <summary>
		/// File names follow basename_index_a, _l and _p, for example "roads_3_l" for lines in the
		/// fourth cell.
		/// </summary>
		private void OpenFiles(string basename, int index, bool polygon, bool line, bool point)
		{
			if (polygon)
			{
				string basename2 = String.Format("{0}_{1}_a", basename, index);
				hShpA = ShapeLib.SHPCreate(basename2, ShapeLib.ShapeType.Polygon);
				hDbfA = ShapeLib.DBFCreate(basename2);
				CreatePRJ(basename2);
			}
			if (line)
			{
				string basename2 = String.Format("{0}_{1}_l", basename, index);
				hShpL = ShapeLib.SHPCreate(basename2, ShapeLib.ShapeType.Arc);
				hDbfL = ShapeLib.DBFCreate(basename2);
				CreatePRJ(basename2);
			}
			if (point)
			{
				string basename2 = String.Format("{0}_{1}_p", basename, index);
				hShpP = ShapeLib.SHPCreate(basename2, ShapeLib.ShapeType.Point);
				hDbfP = ShapeLib.DBFCreate(basename2);
				CreatePRJ(basename2);
			}
		}

		/// <summary>
		/// Writes a WGS84 geographic projection file next to each shapefile, so the coordinates are
		/// read as degrees.
		/// </summary>
		private void CreatePRJ(string prjName)
		{
			StreamWriter writer = new StreamWriter(prjName + ".prj");
			writer.WriteLine("GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]]");
			writer.Close();
		}
		#endregion

	}
}
