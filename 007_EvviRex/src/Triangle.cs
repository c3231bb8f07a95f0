using System;

namespace EvviRex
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
				m_point.coor *= scale;
			}
		}

		public BoundingBox GetBoundingBox()
		{
			return new BoundingBox()
			{
				min = {
					x = Math.Min(m_points[0].coor.x, Math.Min(m_points[1].coor.x, m_points[2].coor.x)),
					y = Math.Min(m_points[0].coor.y, Math.Min(m_points[1].coor.y, m_points[2].coor.y)),
					z = Math.Min(m_points[0].coor.z, Math.Min(m_points[1].coor.z, m_points[2].coor.z)),
				},
				max = {
					x = Math.Max(m_points[0].coor.x, Math.Max(m_points[1].coor.x, m_points[2].coor.x)),
					y = Math.Max(m_points[0].coor.y, Math.Max(m_points[1].coor.y, m_points[2].coor.y)),
					z = Math.Max(m_points[0].coor.z, Math.Max(m_points[1].coor.z, m_points[2].coor.z)),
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
		public Vector3d getNormal()
		{
			// Edge order sets the normal's sign: counter-clockwise vertices seen from outside give
			// an outward normal.
			Vector3d v1 = m_points[1].coor - m_points[0].coor;
			Vector3d v2 = m_points[2].coor - m_points[0].coor;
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
		public void flipTriangle()
		{
			Vertex swap = m_points[0];
			m_points[0] = m_points[2];
			m_points[2] = swap;
		}
		
		// See equation 13.55 from Eric Lengyel's book
		public double getArea()
		{
			// The summed cross products equal twice the area vector, so the dot with the unit
			// normal gives twice the area. For (0,0,0),(1,0,0),(0,1,0) it returns 1.
			Vector3d a = m_points[0].coor.Cross(m_points[1].coor);
			Vector3d b = m_points[1].coor.Cross(m_points[2].coor);
			Vector3d c = m_points[2].coor.Cross(m_points[0].coor);
			Vector3d d = a + b + c;
			Vector3d n = getNormal();
			return n.Dot(d);
		}
		
		public bool containsColocatedVertices()
		{
			if (m_points[0].coor == m_points[1].coor ||
			    m_points[0].coor == m_points[2].coor ||
			    m_points[1].coor == m_points[2].coor) return true;
			return false;
		}
		
		// Plane Equation is represented as: ax+by+cz+d = 0
		// Where (abc) are the coordinates of the normal, and d is a constant
		// returns an array containing {a, b, c, d}
		public double[] GetPlaneEquationCoefficient()
		{
			double[] coef = new double[4];
			Vector3d n = getNormal();
			coef[0] = n.x;
			coef[1] = n.y;
			coef[2] = n.z;
			// d is set so that vertex 0 satisfies the equation, since n.Dot(p0) + d = 0.
			coef[3] = -m_points[0].coor.Dot(n);
			return coef;
		}
	}
}
