/*
 * Wraps a private list of triangles, created empty by the constructor.
 */
using System.Collections.Generic;

namespace EvviRex.ObjectModel3D
{
    public class TriangleList
    {
        private List<Triangle> m_list;

        public TriangleList()
        {
            m_list = new List<Triangle>();
        }
    }
}
