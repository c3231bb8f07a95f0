namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Small ready-made geometry.
    /// </summary>
    public static class ObjectCreator
    {
        /// <summary>
        /// A tiny triangle at the origin facing +z, standing in for a part that needs some geometry,
        /// such as the mesh of an attach point.
        /// </summary>
        public static Triangle SimpleTriangle()
        {
            Triangle t = new Triangle(new Vertex(0, 0, 0), new Vertex(0.1, 0, 0), new Vertex(0, 0.1, 0));
            foreach (Vertex v in t.Vertices)
            {
                v.Normal = new Vector3d(0, 0, 1, Vector3d.VectorType.Normal);
            }
            return t;
        }
    }
}
