using System;
using System.Collections.Generic;

using EvviRex.Utils;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
	/// <summary>
	/// Turns line features into flat textured strips. Ends where lines meet are mitered against the
	/// neighbouring segment so joined lines form one continuous band.
	/// </summary>
	internal class ExtrudeLine : ProcStep
	{
		/// <summary>
		/// Maps every vertex to the distinct vertices it is joined to by a segment in any line;
		/// rebuilt for each cell.
		/// </summary>
		Dictionary<Vector3d, List<Vector3d>> connectionDict;
		MaterialDef matDef;
		/// <summary>
		/// Texture offset reached at each vertex, so a segment starting where another ended
		/// continues the texture without a jump.
		/// </summary>
		Dictionary<Vector3d, double> mappingOffsetDict;

		/// <summary>
		/// Constructor
		/// </summary>
		public ExtrudeLine()
		{
		}

		/// <summary>
		/// Returns the name of the scenProc step
		/// </summary>
		/// <returns>The scenProc name of the step</returns>
		public override string Name()
		{
			return("EXTRUDELINE");
		}

		/// <summary>
		/// Returns a line of text showing an example for the step
		/// </summary>
		/// <returns>The a text describing how to use the step</returns>
		public override string SampleLine()
		{
			return("EXTRUDELINE|filter|width|material");
		}

		/// <summary>
		/// Returns a line describing the step
		/// </summary>
		/// <returns></returns>
		public override string DescriptionText()
		{
			return("Create a polygon by extruding all lines that match the given" + Environment.NewLine +
			       "filter. The line will get the specified width and the name of" + Environment.NewLine +
			       "material that should be used has to be specified. This material" + Environment.NewLine +
			       "is create with the CREATEMATERIAL step");
		}

        /// <summary>
        /// The function that removes any unneeded memory for the step.
        /// </summary>
        public override void Clean()
        {
			connectionDict  = null;
			mappingOffsetDict = null;
			matDef = null;
        }

		/// <summary>
		/// Returns the minimum number of attributes that is needed to perform the step.
		/// </summary>
		/// <returns>The minimum number of attributes</returns>
		public override int MinimumAttributes()
		{
			return(3);
		}

		/// <summary>
		/// The minimum number if attributes needed to perform the step
		/// </summary>
		/// <returns>The maximum number of attributes</returns>
		public override int MaximumAttributes()
		{
			return(3);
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
					return(AttributeType.Number);
				case 2:
					return(AttributeType.String);
				default:
					return(AttributeType.None);
			}
		}

		/// <summary>
		/// Performs the step
		/// </summary>
		/// <param name="cells">The list of all grid cells to process</param>
		/// <param name="arguments">The argument list, which should hold a filter, a width and a material name</param>
		public override void Process(List<GridCell> cells, string[] arguments)
		{
			string filter = arguments[0];
			double defaultWidth = Converter.ToDouble(arguments[1]);
			string materialName = arguments[2];
			RaiseEventLogMessage(String.Format("Extruding lines with filter {0}...", filter), Interfaces.EventLogLevel.Information);
			foreach (GridCell cell in cells)
			{
				List<BaseFeature> lineFeats = cell.FilteredFeatures(filter);
				BuildConnectionDict(lineFeats);
				mappingOffsetDict  = new Dictionary<Vector3d, double>();
				// GetMaterialDef returns null for an unknown name, and GetModelPart then reads its
				// texture, so the material must be created first.
				matDef = cell.GetMaterialDef(materialName);
				ModelPart mp = GetModelPart(cell, matDef);
				foreach (BaseFeature feature in lineFeats)
				{
					if (feature.HasAttribute("WIDTH"))
					{
						// A WIDTH attribute is divided by 1000 before use, so 7500 gives a width
						// of 7.5; zero, negative or unparsable values fall back to the step width.
						double width = Converter.ToDouble(feature.GetAttribute("WIDTH"))/1000.0;
						if (width > 0.0)
						{
							mp.TriangleList.AddRange(ExtrudeFeature(feature as LineFeature, width));
						}
						else
						{
							mp.TriangleList.AddRange(ExtrudeFeature(feature as LineFeature, defaultWidth));
						}
					}
					else
					{
						mp.TriangleList.AddRange(ExtrudeFeature(feature as LineFeature, defaultWidth));
					}
				}
			}
		}

		#region Private methods

		/// <summary>
		/// Built before any extrusion because each segment needs the neighbours at both its ends,
		/// including those of other lines.
		/// </summary>
		private void BuildConnectionDict(List<BaseFeature> lineFeats)
		{
			connectionDict = new Dictionary<Vector3d, List<Vector3d>>();
			foreach (LineFeature line in lineFeats)
			{
				for (int i = 0; i < line.NumberOfVertices(); i++)
				{
					if (!line.IsStartOfLine(i))
					{
						// Both directions are stored, so every connection is found from either
						// end.
						AddConnectionToDict(line.GetVertex(i), line.GetVertex(i - 1));
					}
					if (!line.IsEndOfLine(i))
					{
						AddConnectionToDict(line.GetVertex(i), line.GetVertex(i + 1));
					}
				}
			}
		}

		private void AddConnectionToDict(Vector3d connectionFrom, Vector3d connectionTo)
		{
			if (!connectionDict.ContainsKey(connectionFrom))
			{
				connectionDict.Add(connectionFrom,new List<Vector3d>());
			}
			// Duplicates are skipped so a point shared by several lines lists each neighbour once.
			if (!connectionDict[connectionFrom].Contains(connectionTo))
			{
				connectionDict[connectionFrom].Add(connectionTo);
			}
		}

		private static ModelPart GetModelPart(GridCell cell, MaterialDef matDef)
		{
			double ar = 1.0;
			double ag = 1.0;
			double ab = 1.0;
			Color ambient = new Color(ar, ag, ab, Color.colorType.Ambient);
			Color diffuse = new Color(ar, ag, ab, Color.colorType.Diffuse);
			Material mat = new Material(matDef.Texture, ambient, diffuse);
			ObjectModel om = cell.ObjectModel;
			ModelPart mp = om.GetPart(om.RootNode, mat);
			return(mp);
		}

		private List<Triangle> ExtrudeFeature(LineFeature line, double width)
		{
			List<Triangle> retList = new List<Triangle>();
			for (int i = 0; i < line.NumberOfSegments(); i++)
			{
				Vector3d startPt = line.GetVertex(i);
				Vector3d endPt   = line.GetVertex(i + 1);
				// The following should not even be needed, but for some reason duplicate vertices exist.
				if ((startPt - endPt).Length() > 0.0)
				{
					retList.AddRange(GenerateLineSegment(startPt, endPt, width));
				}
			}
			return(retList);
		}

		/// <summary>
		/// Lines leaving toPos, except the one back to fromPos, sorted by angle against the current
		/// segment.
		/// </summary>
		private List<Line> GenerateSortedConnectingLines(Vector3d toPos, Vector3d fromPos)
		{
			List<Line> lineList = new List<Line>();
			foreach (Vector3d pos in connectionDict[toPos])
			{
				if (pos != fromPos)
				{
					lineList.Add(new Line(toPos, pos));
				}
			}
			lineList = SortLines(lineList, new Line(fromPos, toPos));

			return(lineList);
		}

		/// <summary>
		/// Sorts all lines according the their angle compared to the sortAgainstLine.
		/// Lines with a smaller angle will be placed first
		/// </summary>
		/// <param name="lines">Lines to sort</param>
		/// <param name="sortAgainstLine">Line to sort against</param>
		/// <returns>The sorted list of lines</returns>
		private static List<Line> SortLines(List<Line> lines, Line sortAgainstLine)
		{
			// Angles are used as keys, so two connections at exactly the same angle make Add
			// throw.
			Dictionary<double, Line> anglesToLines = new Dictionary<double, Line>();
			List<double> angles = new List<double>();
			// Calculate a dictionary with angle to line mappings
			foreach (Line line in lines)
			{
				Vector3d lineDir = (line.EndPoint - line.StartPoint);
				Vector3d sortDir = (sortAgainstLine.StartPoint - sortAgainstLine.EndPoint);
				double angle = sortDir.AngleWith(lineDir);
				angles.Add(angle);
				anglesToLines.Add(angle,line);
			}
			// Do a simple ordering of all angles
			angles.Sort();
			// Insert the lines in the order given by the sorting of angles
			List<Line> sortedLines = new List<Line>();
			foreach (double angle in angles)
			{
				sortedLines.Add(anglesToLines[angle]);
			}
			return sortedLines;
		}

		/// <summary>
		/// Generates a simple line segment, considering other connected line when calculating the width in the points.
		/// </summary>
		/// <param name="startPos">Start position of line segment</param>
		/// <param name="endPos">End position of line segment</param>
		/// <param name="width">Width of the segment</param>
		/// <returns>A list of triangles representing the line segment</returns>
		private List<Triangle> GenerateLineSegment(Vector3d startPos, Vector3d endPos, double width)
		{
			Line currentLine    = new Line(startPos, endPos);
			Line reverbedLine   = new Line(endPos, startPos);
			// Generate a list of all lines connected to each end of the current line
			List<Line> startPointLines = GenerateSortedConnectingLines(startPos, endPos);
			List<Line> endPointLines   = GenerateSortedConnectingLines(endPos, startPos);

			// Generate six vertices that the triangles will be
			// constructed with
			List<Vertex> vertices = new List<Vertex>();
			// Start
			vertices.Add(GenerateVertex(startPos, currentLine, startPointLines, width));
			vertices.Add(GenerateVertex(startPos, reverbedLine, startPointLines, width));
			vertices.Add(new Vertex(startPos));
			// End
			vertices.Add(GenerateVertex(endPos, reverbedLine, endPointLines, width));
			vertices.Add(GenerateVertex(endPos, currentLine, endPointLines, width));
			vertices.Add(new Vertex(endPos));

			// Do the texture mapping
			if (!mappingOffsetDict.ContainsKey(startPos))
			{
				mappingOffsetDict.Add(startPos, 0.0);
			}
			double startOffset = mappingOffsetDict[startPos];
			TextureMappingGenerator tmg = new TextureMappingGenerator(startPos, endPos, matDef.MappingCenter, matDef.MappingWidth, width, startOffset);
			// The end offset is stored only if the end vertex has none yet, so the first value
			// recorded wins.
			if (!mappingOffsetDict.ContainsKey(endPos))
			{
				mappingOffsetDict.Add(endPos, tmg.GetEndOffset());
			}
			foreach (Vertex v in vertices)
			{
				tmg.CalculateTextureMapping(v);
			}

			// Have to make some change here, since there seems to be a smoothing
			// of the vertices
			Vector3d axis = new Vector3d(0.0, 0.0, 1.0);
			
			// How many triangles to construct depends on if there were any connections at
			// either side of the line segment
			List<Triangle> triangles = new List<Triangle>();
			// t0 and t2 form the body quad between the four offset corners; t1 and t3 fill the
			// wedge at an end only when more than one other line meets there.
			Triangle t0 = new Triangle(vertices[0], vertices[1], vertices[3], axis);
			triangles.Add(t0);
			if (startPointLines.Count > 1)
			{
				Triangle t1 = new Triangle(vertices[0], vertices[1], vertices[2], axis);
				triangles.Add(t1);
			}
			Triangle t2 = new Triangle(vertices[0], vertices[3], vertices[4], axis);
			triangles.Add(t2);
			if (endPointLines.Count > 1)
			{
				Triangle t3 = new Triangle(vertices[3], vertices[4], vertices[5], axis);
				triangles.Add(t3);
			}
			return(triangles);
		}

		/// <summary>
		/// Generates a new line segment vertex
		/// </summary>
		/// <param name="pos">The position of the new vertex</param>
		/// <param name="line">The current line segment</param>
		/// <param name="connections">All the connections at each end of the line segment</param>
		/// <param name="width">The (default) width of the line</param>
		/// <returns>The generated vertex</returns>
		private static Vertex GenerateVertex(Vector3d pos, Line line, List<Line> connections, double width)
		{
			double radius;
			Vector3d direction;
			if (connections.Count == 0)
			{
				// Simple case, if the point don't have any connections, just make
				// the line go straight out in the direction of the line-segment
				radius = 0.5 * width;
				direction = (line.EndPoint - line.StartPoint);

			}
			else
			{
				// Calculating the direction and the radius is a bit tricky considering
				// the direction that the lines connects to the line segment
				Vector3d segmentDirection = (line.EndPoint - line.StartPoint);
				segmentDirection.Normalize();
				Vector3d lastConnectionDirection;
				// At the start the first sorted connection is used, at the end the last, so each
				// side is mitered against the neighbour on that side.
				if (line.StartPoint == pos)
				{
					lastConnectionDirection = (connections[0].EndPoint - connections[0].StartPoint);
				}
				else
				{
					lastConnectionDirection = (connections[connections.Count - 1].EndPoint - connections[connections.Count - 1].StartPoint);
				}
				if (line.StartPoint == pos)
				{
					// Flipped at the start so both directions point the same way along the path
					// before they are added.
					lastConnectionDirection.Flip();
				}
				lastConnectionDirection.Normalize();

				DetermineRadiusAndDirection(segmentDirection, lastConnectionDirection, width, out direction, out radius);
			}
			// Ok, we have the direction and the radius and we have to determine the position so that the
			// Vertex fits right.
			direction.Normalize();
			Vector3d axis = new Vector3d(0.0, 0.0, 1.0);
			// Crossing with the up axis turns the direction into a horizontal sideways offset of
			// length radius.
			Vector3d off = direction.Cross(axis) * radius;
			return(new Vertex(pos + off));
		}
		/// <summary>
		/// Determines the direction and radius of the vertex. This is used for determining the offset
		/// to the segment vertex, to get the width which should be constant
		/// </summary>
		/// <param name="direction1">The direction of the current line segment</param>
		/// <param name="direction2">The direction of the last connection at the end of the line segment</param>
		/// <param name="width">The default width</param>
		/// <param name="direction">The direction of the line segment</param>
		/// <param name="radius">The radius of the vertex</param>
		private static void DetermineRadiusAndDirection(Vector3d direction1, Vector3d direction2, double width, out Vector3d direction, out double radius)
		{
			// to get the looks of the line segment right, we have to create a offset that depends
			// on the angle of the segments. First, we need the direction vector
			direction = direction1 + direction2;
			// Then we need the radius which is calculated from the angle between the two
			// vectors and the width.
			double ang = direction1.ShortestAngleWith(direction2);
			// Radius is half the width divided by cos of half the angle, keeping the strip width
			// constant around a bend; a 90 degree angle gives 0.5*width/cos(45°) ≈ 0.707*width. At
			// 179 degrees and over the cosine nears zero, so plain half-width is used.
			if (ang < 179.0)
			{
				radius = (0.5 * width) / Math.Cos(ang * Math.PI / 360.0);
			}
			else
			{
				radius = 0.5 * width;
			}
		}
		#endregion
	}
}
