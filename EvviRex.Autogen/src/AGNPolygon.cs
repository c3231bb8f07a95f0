using System;
using System.Collections.Generic;

// my namespaces
using EvviRex.ObjectModel3D;

namespace EvviRex.Autogen
{
    /// <summary>
    /// An object of a type GUID outlined by vertices in tile units from the tile's top left corner
    /// (0..1); a closed outline repeats its first vertex at the end. Poly buildings also have an
    /// extrusion depth. The text line holds the GUID, the extrusion depth of the kind, then the
    /// vertices as x y pairs.
    /// </summary>
    public abstract class AGNPolygon : AGNObject
    {
        private readonly bool hasDepth;
        private List<Vector3d> vertices = new List<Vector3d>();
        protected double depth;

        protected AGNPolygon(bool hasDepth)
        {
            this.hasDepth = hasDepth;
        }

        public Guid GUID
        {
            get;
            set;
        }

        public List<Vector3d> Vertices
        {
            get { return vertices; }
        }

        public int NumVertices
        {
            get { return vertices.Count; }
        }

        public void AddVertex(Vector3d vertex)
        {
            vertices.Add(vertex);
        }

        public override AGNObject Parse(string[] words)
        {
            Fields fields = new Fields(words, hasDepth ? 2 : 1, true);
            GUID = fields.NextGuid();
            if (hasDepth)
            {
                depth = fields.NextNumber();
            }
            vertices = fields.Vertices();
            return this;
        }

        public override string ToString()
        {
            return hasDepth ? Line(GUID, depth, vertices) : Line(GUID, vertices);
        }
    }
}
