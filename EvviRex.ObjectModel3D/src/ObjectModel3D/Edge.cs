using System;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Directed edge from Vertices[0] to Vertices[1]. The vertices are shared with the polygon,
    /// not copied, and edges are compared by reference when used as keys.
    /// </summary>
    [Serializable]
    public class Edge
    {
        private Vertex[] mVertices;

        public Edge(Vertex a, Vertex b)
        {
            mVertices = new Vertex[] { a, b };
        }

        public Vertex[] Vertices
        {
            get { return mVertices; }
        }

        /// <summary>
        /// Built from the current vertices on each call, so it follows moved or replaced vertices.
        /// </summary>
        public Line Line
        {
            get { return new Line(mVertices[0].Coor, mVertices[1].Coor); }
        }

        public void Reverse()
        {
            Vertex swap = mVertices[0];
            mVertices[0] = mVertices[1];
            mVertices[1] = swap;
        }

        public bool IsEqualTo(Edge e)
        {
            return mVertices[0].Coor == e.Vertices[0].Coor && mVertices[1].Coor == e.Vertices[1].Coor;
        }

        public bool IsReverseOf(Edge e)
        {
            return mVertices[0].Coor == e.Vertices[1].Coor && mVertices[1].Coor == e.Vertices[0].Coor;
        }
    }
}
