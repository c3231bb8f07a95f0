namespace EvviRex.ObjectEditor
	{
	using System;
	using System.Collections.Generic;
	using EvviRex.ObjectModel3D;

	/// <summary>
	/// Class to extrude a cylinder along a sequence of lines.
	/// </summary>
	public static class Extruder
		{
		/// <summary>
		/// Epsilon factor.
		/// </summary>
		private const double eps = 1e-06;

		/// <summary>
  /// Extrudes a cylinder along a sequence of lines.
  /// </summary>
  /// <param name="lineList">Line sequence.</param>
  /// <param name="radius">Radius of the cylinder.</param>
  /// <param name="count">Amount of cylinder segments.</param>
  /// <param name="localUp">Local up vector.</param>
  /// <returns>The created cylinder indentified as a lit of Triangles.</returns>
  public static List<Triangle> extrudeAlongLine(List<Line> lineList, double radius, int count, Vector3d localUp)
			{
			List<Triangle> faces = new List<Triangle>();

			List<Vector3d> unitCirclePoints = new List<Vector3d>(); //One, unit circle for for the various lines

			//Create a standard circle
			for (int i = 0; i < count; i++)
				{
				double rad =  i * (360.0 / count) * Math.PI / 180; 
				unitCirclePoints.Add(new Vector3d(radius * Math.Cos(rad), radius * Math.Sin(rad), 0));
				}
			// The first point is added again at the end, so count segments need count + 1 points
			// and the last segment closes the ring.
			unitCirclePoints.Add(unitCirclePoints[0].Clone());

			List<List<Vector3d>> vertices = new List<List<Vector3d>>();
			List<List<Vector3d>> normals = new List<List<Vector3d>>();

			foreach (Line line in lineList)
				{
				Vector3d direction = line.Direction.Clone();
				direction.Normalize();

				//Do some sanity checks...
				if (Math.Abs(direction.Dot(localUp)) > 1.0 - eps)		//Parallel vectors are not allowed
					{
					localUp = Math.Abs(direction.x) < 0.9 ? new Vector3d(1.0, 0.0, 0.0) : new Vector3d(0.0, 1.0, 0.0);
					}


				// vx and vy make a frame at right angles to the line; the circle is placed in this
				// plane.
				Vector3d vx = localUp.Cross(direction);
				vx.Normalize();
				Vector3d vy = direction.Cross(vx);

				List<Vector3d> endPoints = new List<Vector3d>();
				List<Vector3d> startPoints = new List<Vector3d>();
				List<Vector3d> normalList = new List<Vector3d>();

				// count + 1 ring points are made per end, matching the closing duplicate of the
				// circle.
				for (int i = 0; i < count + 1; i++)			//Duplicate the first point again for cyclic drawing
					{
					Vector3d cor = unitCirclePoints[i].x * vy + unitCirclePoints[i].y * vx;
					Vector3d normal = cor.Clone();
					normal.Normalize();
					normalList.Add(normal);

					Vector3d start = line.StartPoint + cor;
					Vector3d end = line.EndPoint + cor;

					startPoints.Add(start);				//Set the startpoints for cylinder, re-use the same startpoint twice for cyclic purposes
					endPoints.Add(end);					//Set the endpoints for cylinder, re-use the same endpoint twice for cyclic purposes
					}

				vertices.Add(startPoints);
				vertices.Add(endPoints);
				normals.Add(normalList);
				}

			// Neighbouring segments are joined by moving the end ring of one and the start ring of
			// the next to where their matching edges meet.
			for (int i = 0; i < vertices.Count - 2; i += 2)
				{
				for (int j = 0; j < count + 1; j++)
					{
					Line l1 = new Line(vertices[i][j], vertices[i + 1][j]);
					Line l2 = new Line(vertices[i + 2][j], vertices[i + 3][j]);

					LineIntersection inter = new LineIntersection(l1, l2);
					if (inter.DoIntersect)
						{
						Vector3d intersection = inter.Intersection;
						vertices[i + 1][j] = intersection.Clone();
						vertices[i + 2][j] = intersection.Clone();
						}
					}
				}

			// vertices holds pairs, start ring then end ring, for each line; the pair y / 2 uses
			// that line's normals.
			for (int y = 0; y < vertices.Count; y += 2)
				{
				List<Vector3d> l1 = vertices[y];
				List<Vector3d> l2 = vertices[y + 1];

				// Each of the count quads between the rings is split into two triangles.
				for (int s = 0; s < count; s++)
					{
					Triangle t1 = new Triangle();
					Triangle t2 = new Triangle();

					for (int z = 0; z < 3; z++)
						{
						t1.Vertices[z] = new Vertex();
						t2.Vertices[z] = new Vertex();
						}

					t1.Vertices[2].Coor = l1[s + 1].Clone();
					t1.Vertices[1].Coor = l1[s].Clone();
					t1.Vertices[0].Coor = l2[s].Clone();

					t1.Vertices[2].Normal = normals[y / 2][s + 1].Clone();
					t1.Vertices[1].Normal = normals[y / 2][s].Clone();
					t1.Vertices[0].Normal = normals[y / 2][s].Clone();
					faces.Add(t1);

					t2.Vertices[2].Coor = l2[s + 1].Clone();
					t2.Vertices[1].Coor = l1[s + 1].Clone();
					t2.Vertices[0].Coor = l2[s].Clone();

					t2.Vertices[2].Normal = normals[y / 2][s + 1].Clone();
					t2.Vertices[1].Normal = normals[y / 2][s + 1].Clone();
					t2.Vertices[0].Normal = normals[y / 2][s].Clone();
					faces.Add(t2);
					}
				}

			return faces;
			}
		}
	}
