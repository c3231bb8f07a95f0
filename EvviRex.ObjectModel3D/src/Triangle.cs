using System;

namespace EvviRex.ObjectModel3D
{
	[Serializable]
	public class Triangle
	{
		/// <summary>
		/// Always holds exactly three entries; vertex() and every geometric method index 0 to 2
		/// directly.
		/// </summary>
		private Vertex[] m_points;
		
		public Triangle() {
			m_points = new Vertex[3];
			for(int i=0; i<3; i++)
				m_points[i] = new Vertex();
		}
		
		public Triangle(Vertex v0, Vertex v1, Vertex v2)
		{
			m_points = new Vertex[] { v0, v1, v2 };
		}

		/// <summary>
		/// A triangle facing along axis: the winding is turned to agree with it and every vertex
		/// gets it as normal, so no smoothing between neighbours takes place.
		/// </summary>
		public Triangle(Vertex v0, Vertex v1, Vertex v2, Vector3d axis) : this(v0, v1, v2)
		{
			if (GetNormal().Dot(axis) < 0) Flip();
			foreach (Vertex v in m_points)
			{
				v.Normal = axis.Clone();
				v.Normal.Type = Vector3d.VectorType.Normal;
				v.Normal.Normalize();
			}
		}

		/// <summary>
		/// Deep copy: each vertex goes through Copy, so scaling the clone leaves this triangle
		/// untouched.
		/// </summary>
		public Triangle Clone()
		{
			Triangle t = new Triangle();
			for(int i=0; i<3; i++) t.Vertices[i] = m_points[i].Copy();
			return t;
		}

		/// <summary>
		/// Scales about the world origin, not the centroid, so a triangle away from the origin also
		/// moves.
		/// </summary>
		public void Scale(double scale)
		{
			foreach (Vertex m_point in Vertices)
			{
				m_point.Coor *= scale;
			}
		}

		public BoundingBox GetBoundingBox()
		{
			return new BoundingBox()
			{
				min = {
					x = Math.Min(m_points[0].Coor.x, Math.Min(m_points[1].Coor.x, m_points[2].Coor.x)),
					y = Math.Min(m_points[0].Coor.y, Math.Min(m_points[1].Coor.y, m_points[2].Coor.y)),
					z = Math.Min(m_points[0].Coor.z, Math.Min(m_points[1].Coor.z, m_points[2].Coor.z)),
				},
				max = {
					x = Math.Max(m_points[0].Coor.x, Math.Max(m_points[1].Coor.x, m_points[2].Coor.x)),
					y = Math.Max(m_points[0].Coor.y, Math.Max(m_points[1].Coor.y, m_points[2].Coor.y)),
					z = Math.Max(m_points[0].Coor.z, Math.Max(m_points[1].Coor.z, m_points[2].Coor.z)),
				},
			};
		}

		/// <summary>
		/// Out-of-range indices give null instead of throwing, so callers must check the result.
		/// </summary>
		public Vertex vertex(int index)
		{
			if (index >= 0 && index < 3)
				return Vertices[index];
			return null;
		}

		public Vertex[] Vertices
		{
		    get { return m_points; }
		}
		
		// Vertex 0 is considered the origin
		public Vector3d GetNormal()
		{
			// Edge order sets the normal's sign: counter-clockwise vertices seen from outside give
			// an outward normal.
			Vector3d v1 = m_points[1].Coor - m_points[0].Coor;
			Vector3d v2 = m_points[2].Coor - m_points[0].Coor;
			Vector3d normal = v1.Cross(v2);
		    normal.Type = Vector3d.VectorType.Normal;
			// A triangle with colocated or collinear vertices has a zero cross product, so there
			// is nothing to normalize.
			normal.Normalize();
			return normal;
		}

		/// <summary>
		/// Swapping the first and last vertex reverses the winding, which flips the sign of
		/// getNormal.
		/// </summary>
		public void Flip()
		{
			Vertex swap = m_points[0];
			m_points[0] = m_points[2];
			m_points[2] = swap;
		}
		
		// See equation 13.55 from Eric Lengyel's book
		public double GetArea()
		{
			// The summed cross products equal twice the area vector, so the dot with the unit
			// normal gives twice the area. For (0,0,0),(1,0,0),(0,1,0) it returns 1.
			Vector3d a = m_points[0].Coor.Cross(m_points[1].Coor);
			Vector3d b = m_points[1].Coor.Cross(m_points[2].Coor);
			Vector3d c = m_points[2].Coor.Cross(m_points[0].Coor);
			Vector3d d = a + b + c;
			Vector3d n = GetNormal();
			return n.Dot(d);
		}
		
		public bool containsColocatedVertices()
		{
			if (m_points[0].Coor == m_points[1].Coor ||
			    m_points[0].Coor == m_points[2].Coor ||
			    m_points[1].Coor == m_points[2].Coor) return true;
			return false;
		}
		
		// Plane Equation is represented as: ax+by+cz+d = 0
		// Where (abc) are the coordinates of the normal, and d is a constant
		// returns an array containing {a, b, c, d}
		public double[] GetPlaneEquationCoefficient()
		{
			double[] coef = new double[4];
			Vector3d n = GetNormal();
			coef[0] = n.x;
			coef[1] = n.y;
			coef[2] = n.z;
			// d is set so that vertex 0 satisfies the equation, since n.Dot(p0) + d = 0.
			coef[3] = -m_points[0].Coor.Dot(n);
			return coef;
		}
	}
}
