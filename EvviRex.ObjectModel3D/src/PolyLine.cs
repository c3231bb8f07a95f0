using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EvviRex.ObjectModel3D
{
	/// <summary>
	/// Open chain of vertices: unlike a polygon, the last vertex does not join the first.
	/// </summary>
	public class PolyLine
	{
		private List<Vertex> mVertices;

		public PolyLine ()
		{
			mVertices = new List<Vertex>();
		}

		public void AddVertex(Vertex v)
		{
			mVertices.Add(v);
		}

		public List<Vertex> Vertices
		{
			get { return mVertices; }
		}

		public int NumVertices
		{
			get { return mVertices.Count; }
		}

		/// <summary>
		/// One edge between each pair of neighbouring vertices, built anew on each call.
		/// </summary>
		public List<Edge> Edges
		{
			get
			{
				List<Edge> edges = new List<Edge>();
				for (int i = 0; i < mVertices.Count - 1; i++)
				{
					edges.Add(new Edge(mVertices[i], mVertices[i + 1]));
				}
				return edges;
			}
		}

		public void Reverse()
		{
			mVertices.Reverse();
		}

		/// <summary>
		/// An empty line gives the empty box at the origin.
		/// </summary>
		public BoundingBox GetBoundingBox()
		{
			BoundingBox box = new BoundingBox();
			if (mVertices.Count > 0)
			{
				box.min = mVertices[0].Coor.Clone();
				box.max = mVertices[0].Coor.Clone();
			}
			foreach (Vertex v in mVertices)
			{
				box.min = new Vector3d(System.Math.Min(box.min.x, v.Coor.x), System.Math.Min(box.min.y, v.Coor.y), System.Math.Min(box.min.z, v.Coor.z));
				box.max = new Vector3d(System.Math.Max(box.max.x, v.Coor.x), System.Math.Max(box.max.y, v.Coor.y), System.Math.Max(box.max.z, v.Coor.z));
			}
			return box;
		}
	}
}
