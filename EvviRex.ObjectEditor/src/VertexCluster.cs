using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    public class VertexCluster
    {
        private List<VertexGrade> mVertices;

        public VertexCluster()
        {
            mVertices = new List<VertexGrade>();
        }

        public void AddVertex(VertexGrade vertex)
        {
            mVertices.Add(vertex);
        }

        public List<VertexGrade> Vertices
        {
            get
            {
                return mVertices;
            }
        }

        /// <summary>
        /// Grade-weighted average of the cluster's vertices; grades 1 and 3 at x = 0 and x = 4 give
        /// x = 3. When the grades sum to zero, as with both weights at zero, every vertex counts
        /// the same.
        /// </summary>
        public Vector3d ClusteredVertex()
        {
            Vector3d v = new Vector3d();
            double divisor = 0;
            foreach (VertexGrade vertex in mVertices)
            {
                v += vertex.Grade * vertex.Vertex;
                divisor += vertex.Grade;
            }
            if (divisor == 0)
            {
                foreach (VertexGrade vertex in mVertices)
                {
                    v += vertex.Vertex;
                }
                divisor = mVertices.Count;
            }
            v = v / divisor;
            return v;
        }
    }
}
