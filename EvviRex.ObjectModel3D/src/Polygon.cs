using System;
using System.Collections.Generic;

namespace EvviRex.ObjectModel3D
{
	/// <summary>
	/// How SetNormal chooses the side a polygon faces: none and model take a given normal;
	/// world faces away from the origin, inverse towards it, automatic up and automaticdown
	/// down; ToleranceAngle and AREA_WEIGHTED_PER_VERTEX keep the polygon's own normal.
	/// </summary>
	public enum AutoNormalOptions
	{
		none,
		model,
		world,
		inverse,
		automaticdown,
		automatic,
		ToleranceAngle,
		AREA_WEIGHTED_PER_VERTEX
	}

	public enum AutoTextureOptions
	{
		none,
		box,
		world,
		littleNavmap
	}

	public enum InsidePolygon
	{
		Inside,
		Outside,
		Border
	}

	[Serializable]
	public class Polygon
	{
		private const double eps = 0.000001;
		/// <summary>
		/// Closed ring: edge i runs from vertex i to vertex i+1, and the last edge returns to
		/// vertex 0.
		/// </summary>
		private List<Edge> edgeList;
		
		public Polygon() {
			edgeList = new List<Edge>();
		}

		public BoundingBox GetBoundingBox()
		{
			return new BoundingBox()
			{
				min = GetMinVector(),
				max = GetMaxVector()
			};
		}

		private Vector3d GetMaxVector()
		{
			Vector3d max = GetVertex(0).Coor.Clone();
			for (int i = 0; i < NumVertices; i++)
			{
				if (GetVertex(i).Coor.x > max.x) max.x = GetVertex(i).Coor.x;
				if (GetVertex(i).Coor.y > max.y) max.y = GetVertex(i).Coor.y;
				if (GetVertex(i).Coor.z > max.z) max.z = GetVertex(i).Coor.z;
			}

			return max;
		}

		private Vector3d GetMinVector()
		{
			Vector3d min = GetVertex(0).Coor.Clone();
			for (int i = 0; i < NumVertices; i++)
			{
				if (GetVertex(i).Coor.x < min.x) min.x = GetVertex(i).Coor.x;
				if (GetVertex(i).Coor.y < min.y) min.y = GetVertex(i).Coor.y;
				if (GetVertex(i).Coor.z < min.z) min.z = GetVertex(i).Coor.z;
			}
			return min;
		}

		public Vector3d GetNormal()
		{
			Vector3d normal = new Vector3d();
		    normal.Type = Vector3d.VectorType.Normal;
			for (int i = 0; i < NumVertices; i++)
			{
				// Newell's method sums over every edge, so it stays stable for non-planar or
				// concave polygons. GetVertex(i + 1) wraps to vertex 0 on the last step.
				normal.x += (GetVertex(i).Coor.y - GetVertex(i + 1).Coor.y)*(GetVertex(i).Coor.z + GetVertex(i + 1).Coor.z);
				normal.y += (GetVertex(i).Coor.z - GetVertex(i + 1).Coor.z)*(GetVertex(i).Coor.x + GetVertex(i + 1).Coor.x);
				normal.z += (GetVertex(i).Coor.x - GetVertex(i + 1).Coor.x)*(GetVertex(i).Coor.y + GetVertex(i + 1).Coor.y);
			}
			normal.Normalize();
			return normal;
		}

		public Vertex GetVertex(int index)
		{
			// Wraps the index modulo the count so callers can step past the end. An empty polygon
			// divides by zero here.
			index %= NumVertices;
			return edgeList[index].Vertices[0];
		}

		/// <summary>
		/// Edge i runs from vertex i to vertex i+1; the index wraps like GetVertex.
		/// </summary>
		public Edge GetEdge(int index)
		{
			return edgeList[index % NumVertices];
		}

		public bool IsPlanar()
		{
			Triangle t = new Triangle();
			// The reference plane comes from the first three vertices. If they are collinear the
			// normal is degenerate and the test means nothing.
			t.Vertices[0] = edgeList[0].Vertices[0].Copy();//di index ke-0
			t.Vertices[1] = edgeList[0].Vertices[1].Copy();//di index ke-1
			t.Vertices[2] = edgeList[1].Vertices[1].Copy();//di index ke-2

			double d = edgeList[0].Vertices[0].Coor.Dot(t.GetNormal());

			foreach (Edge edge in edgeList)
			{
				double d2 = edge.Vertices[0].Coor.Dot(t.GetNormal());
				// Every vertex must lie within eps of the reference plane's distance along the
				// normal.
				if (Math.Abs(d2 - d) > eps) return false;
			}

			return true;
		}
		
		// Creates a polygon that is the same as this one, with all vertices lying on one plane
		public Polygon ProjectPolygon()
		{
			// Needs at least three vertices to define a plane; returns null otherwise.
			if (NumVertices > 2)
			{
				Polygon p = new Polygon();
				Triangle t = new Triangle();
				t.Vertices[0] = this.GetVertex(0).Copy();
				t.Vertices[1] = this.GetVertex(1).Copy();
				t.Vertices[2] = this.GetVertex(2).Copy();
				double[] coef = t.GetPlaneEquationCoefficient();
				Vector3d normal = new Vector3d(coef[0], coef[1], coef[2]);
				double d = coef[3];
				for (int i = 0; i < NumVertices; i++)
				{
					Vertex newVertex = this.GetVertex(i).Copy();
					// Subtracts each vertex's signed distance along the unit normal, dropping it
					// onto the plane through the first three vertices.
					newVertex.Coor = this.GetVertex(i).Coor - normal*(this.GetVertex(i).Coor.Dot(normal) + d);
					p.AddVertex(newVertex);
				}
				return p;
			}
			return null;
		}
		
		public void AddVertex(Vertex v)
		{
			// A one-vertex polygon is a single edge from the vertex back to itself, which keeps
			// the ring closed.
			if (edgeList.Count == 0)
			{
				// No edge exists, so we create the first one, which is from this vertex
			    // to the same vertex
				edgeList.Add(new Edge(v, v));
				return;
			}

			// an edge already exist, so we replace the second vertex with this vertex
			edgeList[edgeList.Count - 1].Vertices[1] = v;

			edgeList.Add(new Edge(v, edgeList[0].Vertices[0]));
		}

		public void AutoTextureMapping()
		{
			AutoTextureMapping(0, 1, 0, 1);
		}
		
		public void AutoTextureMapping(double left, double right, double down, double up)
		{
			Vector3d n = GetNormal();

			double cosX = n.Dot(new Vector3d(1, 0, 0));
			double cosY = n.Dot(new Vector3d(0, 1, 0));
			double cosZ = n.Dot(new Vector3d(0, 0, 1));

			Vector3d vu, vv;

			// Projects onto the axis plane most nearly facing the normal. The sign keeps u running
			// the same way on opposite faces. Ties fall through to the X-Y branch.
			if (Math.Abs(cosX) > Math.Abs(cosY) && Math.Abs(cosX) > Math.Abs(cosZ))
			{
				// Using Y-Z plane
				vu = new Vector3d(0, 0, 1 * Math.Sign(cosX));
				vv = new Vector3d(0, 1, 0);
			}
			else if (Math.Abs(cosY) > Math.Abs(cosX) && Math.Abs(cosY) > Math.Abs(cosZ))
			{
				// Using Z-X plane
				vu = new Vector3d(-1 * Math.Sign(cosY), 0, 0);
				vv = new Vector3d(0, 0, 1);
			}
			else
			{
				// Using X-Y plane
				vu = new Vector3d(-1 * Math.Sign(cosZ), 0, 0);
				vv = new Vector3d(0, 1, 0);
			}

			List<Vector3d> projectedTex = new List<Vector3d>();
			for (int i = 0; i < NumVertices; i++)
			{
				Vector3d tex = new Vector3d();
				tex.x = GetVertex(i).Coor.Dot(vu);
				tex.y = GetVertex(i).Coor.Dot(vv);
				projectedTex.Add(tex);
			}

			double minU = projectedTex[0].x;
			double maxU = projectedTex[0].x;
			double minV = projectedTex[0].y;
			double maxV = projectedTex[0].y;

			foreach (Vector3d tex in projectedTex)
			{
				if (tex.x < minU) minU = tex.x;
				if (tex.x > maxU) maxU = tex.x;
				if (tex.y < minV) minV = tex.y;
				if (tex.y > maxV) maxV = tex.y;
			}

			double uSizeOriginal = maxU - minU;
			double vSizeOriginal = maxV - minV;
			double uSizeNew = right - left;
			double vSizeNew = up - down;

			foreach (Vector3d tex in projectedTex)
			{
				// Remaps each axis linearly into [left,right] and [down,up]. Example: u from 2..6
				// into 0..1 maps 4 to 0.5. A zero-width extent divides by zero.
				tex.x = (((tex.x - minU)*uSizeNew)/uSizeOriginal) + left;
				tex.y = (((tex.y - minV)*vSizeNew)/vSizeOriginal) + down;
			}

			for (int i = 0; i < NumVertices; i++)
			{
				this.GetVertex(i).TexCoor.x = projectedTex[i].x;
				this.GetVertex(i).TexCoor.y = projectedTex[i].y;
			}
		}
		
		// This function removes redundant colocated vertices, 
		// or degenerated edge which is an edge with no length
		public void CleanPolygon()
		{
			// Original polygon: 0--1--2--3--4--5--6--0  BAD
			// One colocated vertex          ^
			// Cleaned polygon : 0--1--2--3--5--6--0

			for (int i = NumVertices - 1; i >= 0; i--) // note that i-- must be at the back
				if (edgeList[i].Vertices[0].Coor == edgeList[i].Vertices[1].Coor)
				{ // remove this edge
					edgeList.RemoveAt(i);
				}

			// Fewer than three vertices cannot enclose an area, so the polygon is emptied.
			if (NumVertices < 3) edgeList.Clear();

			// Original polygon: 0--1--2--3--2--4--5--0 GOOD
			//                            \-----V
			// A vertex that connects a different part of polygon
			// Cleaned polygon : 0--1--3--2--4--5--0
			

			// After a spike at the end of the list is removed, i + 1 lies past the end for one step.
			for (int i = NumVertices - 2; i >= 0; i--)
				if (i + 1 < NumVertices && edgeList[i].Vertices[0].Coor == edgeList[i + 1].Vertices[1].Coor)
				{
					edgeList.RemoveAt(i + 1);
					edgeList.RemoveAt(i);
				}
		}

		public void FlipPolygon()
		{
			// Reversing the list alone would leave each edge pointing the old way, so each edge is
			// also reversed.
			edgeList.Reverse();
			foreach (Edge e in edgeList)
			{
				e.Reverse();
			}
		}

		public void SetNormal(Vector3d normal, bool shading)
		{
			normal.Normalize();
			// Flips the winding when the current normal points the same way as the given one. The
			// stored winding therefore ends up opposite to the stored normal.
			if (GetNormal().Dot(normal) > 0)
			{
				FlipPolygon();
			}
			
			for (int i = 0; i < NumVertices; i++)
			{
				if (shading == false)
				{
					GetVertex(i).Normal = normal.Clone();
				}
				else
				{
					// With shading, existing per-vertex normals are kept and only turned to the
					// same side. Zero-length ones are replaced.
					if (GetVertex(i).Normal.Length() == 0)
					{
						GetVertex(i).Normal = normal.Clone();
					}
					else if (GetVertex(i).Normal.Dot(normal) < 0)
					{
						GetVertex(i).Normal.Flip();
					}
				}
			}
		}
		
		public void SetNormal(AutoNormalOptions option, bool shading)
		{
			Vector3d n = GetNormal();
            n.Type = Vector3d.VectorType.Normal;
			Vector3d vUp = new Vector3d(0,1,0);

			// Signed offset of the plane from the origin, used to choose a side in auto and
			// autoinner.
			double d = n.Dot(GetVertex(0).Coor);

			if (option == AutoNormalOptions.world)
			{
				if (d < 0) n.Flip();
			}
			else if (option == AutoNormalOptions.inverse)
			{
				if (d >= 0) n.Flip();
			}
			else if (option == AutoNormalOptions.automatic)
			{
				if (n.Dot(vUp) < 0) n.Flip();
			}
			else if (option == AutoNormalOptions.automaticdown)
			{
				if (n.Dot(vUp) >= 0) n.Flip();
			}
			
			SetNormal(n, shading);
		}

		public List<Edge> Edges
		{
		    get { return edgeList; }
		}

		public int NumVertices
		{
		    get { return edgeList.Count; }
		}

		public Polygon Clone()
		{
			Polygon p = new Polygon();
			for (int i = 0; i < NumVertices; i++) p.AddVertex(GetVertex(i).Copy());
			return p;
		}

		public Polygon Scale(double scale)
		{
			Polygon p = new Polygon();
			for (int i = 0; i < NumVertices; i++)
			{
				Vertex v = GetVertex(i).Copy();
				v.Coor = v.Coor * scale;
				p.AddVertex(v);
			}
			return p;
		}

		public Polygon Offset(Vector3d offset)
		{
			Polygon p = new Polygon();
			for (int i = 0; i < NumVertices; i++)
			{
				Vertex v = GetVertex(i).Copy();
				v.Coor = v.Coor + offset;
				p.AddVertex(v);
			}
			return p;
		}

		public InsidePolygon IsInside(Vector3d pos)
		{
			Vector3d min = GetMinVector();
			Vector3d max = GetMaxVector();

			// Points outside the bounding box cannot be inside the polygon
			if (max.x < pos.x || min.x > pos.x) return InsidePolygon.Outside;
			if (max.y < pos.y || min.y > pos.y) return InsidePolygon.Outside;
			if (max.z < pos.z || min.z > pos.z) return InsidePolygon.Outside;
			// The ray below runs along the first edge, so a point on that edge is found here.
			if (GetEdge(0).Line.IsOnLine(pos)) return InsidePolygon.Border;

			// Create a ray that goes from a point far along the first edge to the position
			// Use winding number method (works for both convex & concave polygon)
			double magnitude = Math.Max((max - min).Length(), 1.5);

			// The ray starts past the end of the first edge by the box diagonal (at least 1.5),
			// whatever the edge's length, so it begins outside the polygon's extent.
			Vector3d firstEdge = GetVertex(1).Coor - GetVertex(0).Coor;
			Vector3d start = GetVertex(0).Coor + firstEdge * (1 + magnitude / firstEdge.Length());

			Line ray = new Line(start, pos);

			int windingNumber = 0;

			foreach (Edge edge in Edges)
			{
				// A ray touching an edge line where the edge's end lies on the ray counts as
				// on-edge. Ending at a vertex counts 1 and a crossing counts 2.
				if (ray.IntersectsOnCorner(edge.Line) && edge.Line.IntersectsOnLine(ray))
				{
					return InsidePolygon.Border;
				}
				else if (edge.Line.IntersectsOnCorner(ray) && ray.IntersectsOnLine(edge.Line))
				{
					windingNumber += 1;
				}
				else if (edge.Line.IntersectsOnLine(ray) && ray.IntersectsOnLine(edge.Line))
				{
					windingNumber += 2;
				}
			}
			// Inside only when the count is 2 modulo 4, meaning an odd number of full crossings.
			if (windingNumber > 0 && windingNumber % 2 == 0 && windingNumber % 4 != 0)
				return InsidePolygon.Inside;
			return InsidePolygon.Outside;
		}

		public void SplitEdge(Edge e, Vertex v)
		{
			Edge temp = new Edge(v, e.Vertices[1]);
			e.Vertices[1] = v;
			// The new edge goes straight after e, so e must already be in edgeList.
			edgeList.Insert(edgeList.IndexOf(e) + 1, temp);
		}

		public void RemoveVertex(int index)
		{
			if (index == 0)
			{
				// Removing vertex 0 reconnects the closing edge, keeping the ring closed.
				Edges[Edges.Count - 1].Vertices[1] = Edges[index].Vertices[1];
				Edges.RemoveAt(index);
			}
			else
			{
				Edges[index - 1].Vertices[1] = Edges[index].Vertices[1];
				Edges.RemoveAt(index);
			}
		}
	}
}
