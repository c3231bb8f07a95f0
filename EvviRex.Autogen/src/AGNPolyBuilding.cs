namespace EvviRex.Autogen
{
    /// <summary>
    /// A building extruded along the outline, of the extrusion type GUID; ExtrusionDepth is the
    /// wall width.
    /// </summary>
    public class AGNPolyBuilding : AGNPolygon
    {
        public AGNPolyBuilding()
            : base(true)
        {
        }

        public double ExtrusionDepth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// A closed outline ends on its first vertex.
        /// </summary>
        public bool Closed
        {
            get { return NumVertices > 2 && Vertices[0] == Vertices[NumVertices - 1]; }
        }
    }
}
