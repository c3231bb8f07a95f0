using System;
using System.Collections.Generic;

namespace EvviRex
{
    public class ModelPart : SceneGraphNode
    {
        List<Triangle> m_triangleList;
        Material m_material;

        public ModelPart()
        {
            m_triangleList = new List<Triangle>();
            m_material = null;
        }

        public ModelPart(Material mat)
        {
            m_triangleList = new List<Triangle>();
            m_material = mat;
        }

        public ModelPart(Material mat, int lod)
        {
            m_triangleList = new List<Triangle>();
            m_material = mat;
            this.LOD = lod;
        }

        /// <summary>
        /// Triangles are cloned, but the material is shared with the copy.
        /// </summary>
        public ModelPart Clone()
        {
            ModelPart clone = new ModelPart(m_material, this.LOD);
            foreach (Triangle tri in m_triangleList)
            {
                clone.TriangleList.Add(tri.Clone());
            }

            return clone;
        }

        public void UpdateTextureMapping(Vector3d scale, Vector3d offset,bool rotated)
        {
            double oldx, oldy;

            foreach (Triangle triangle in TriangleList)
            {
                foreach (Vertex vertex in triangle.Vertices)
                {
                    if (!rotated)
                    {
                        vertex.texcoor.x = vertex.texcoor.x * scale.x + offset.x;
                        vertex.texcoor.y = vertex.texcoor.y * scale.y + offset.y;
                    }
                    else
                    {
                        oldx = vertex.texcoor.x;
                        oldy = vertex.texcoor.y;

                        // In the rotated branch u and v are swapped, and v is flipped within the
                        // scale, v' = scale.y·(1 − u) + offset.y, rotating the mapping a quarter
                        // turn.
                        vertex.texcoor.x = oldy * scale.x + offset.x;
                        vertex.texcoor.y = scale.y - oldx * scale.y + offset.y;
                    }
                }
            }
        }

        public override BoundingBox GetBoundingBox()
        {
            // Grows the base box so that it also covers this part's vertices.
            BoundingBox box = base.GetBoundingBox();

            foreach (Triangle triangle in m_triangleList)
            {
                foreach (Vertex vert in triangle.Vertices)
                {
                    if (vert.coor.x < box.min.x) box.min.x = vert.coor.x;
                    if (vert.coor.x > box.max.x) box.max.x = vert.coor.x;
                    if (vert.coor.y < box.min.y) box.min.y = vert.coor.y;
                    if (vert.coor.y > box.max.y) box.max.y = vert.coor.y;
                    if (vert.coor.z < box.min.z) box.min.z = vert.coor.z;
                    if (vert.coor.z > box.max.z) box.max.z = vert.coor.z;
                }
            }

            return box;
        }

        public override bool HasContent()
        {
            return true;
        }

        public override List<Material> MaterialList
        {
            get
            {
                List<Material> list = base.MaterialList;

                if (this.Material != null)
                    if (!list.Contains(this.Material))
                        list.Add(this.Material);

                return list;
            }
        }        

        public Material Material
        {
            get { return m_material; }
            set { m_material = value; }
        }

        public List<Triangle> TriangleList
        {
            get { return m_triangleList; }
        }

        /// <summary>
        /// Numbers unique vertices in first-seen order. Sharing depends on Vertex equality and
        /// hashing, and the result is rebuilt on every access.
        /// </summary>
        public Dictionary<Vertex,int> VertexList
        {
            get 
            { 
                int i = 0;
                Dictionary<Vertex,int> dict = new Dictionary<Vertex,int>();
                foreach (Triangle tri in TriangleList)
                {
                    foreach (Vertex vert in tri.Vertices)
                    {
                        if (!dict.ContainsKey(vert))
                        {
                            dict.Add(vert, i);
                            i++;
                        }
                    }
                }
                return dict;
            }
        }

        /// <summary>
        /// One index triple per triangle, using the numbering from VertexList.
        /// </summary>
        public List<int[]> IndexList
        {
            get
            {
                List<int[]> indexlist = new List<int[]>();
                Dictionary<Vertex, int> vertlist = VertexList;
                foreach (Triangle tri in TriangleList)
                {
                    int[] array = new int[3];
                    array[0] = vertlist[tri.Vertices[0]];
                    array[1] = vertlist[tri.Vertices[1]];
                    array[2] = vertlist[tri.Vertices[2]];
                    indexlist.Add(array);
                }
                return indexlist;
            }
        }


        /// <summary>
        /// A triangle repeats when its UV range crosses a whole-number boundary. Example: u from
        /// 0.2 to 0.8 gives floor 0 + 1 == ceil 1, which fits; u from 0.5 to 1.5 does not.
        /// Coordinates are normalised only when no triangle repeats.
        /// </summary>
        public bool HasRepeatingTexture()
        {
            double vminx, vmaxx, vminy, vmaxy;

            if (TriangleList.Count > 0)
            {
                foreach (Triangle tri in TriangleList)
                {
                    vminx = tri.Vertices[0].texcoor.x;
                    vmaxx = tri.Vertices[0].texcoor.x;
                    vminy = tri.Vertices[0].texcoor.y;
                    vmaxy = tri.Vertices[0].texcoor.y;

                    foreach (Vertex v in tri.Vertices)
                    {
                        if (v.texcoor.x > vmaxx) vmaxx = v.texcoor.x;
                        if (v.texcoor.x < vminx) vminx = v.texcoor.x;
                        if (v.texcoor.y > vmaxy) vmaxy = v.texcoor.y;
                        if (v.texcoor.y < vminy) vminy = v.texcoor.y;
                    }

                    // A range that ends exactly on an integer, such as 0..1 or 2.0..2.0, fails
                    // this test and also counts as repeating.
                    if ((Math.Floor(vminx) + 1 != Math.Ceiling(vmaxx)) || (Math.Floor(vminy) + 1 != Math.Ceiling(vmaxy)))
                    {
                        return true;
                    }
                }
            }
            MinimizeTextureCoordinates();
            return false;
        }

        private void MinimizeTextureCoordinates()
        {
            double vminx, vmaxx, vminy, vmaxy;

            foreach (Triangle tri in TriangleList)
            {
                vminx = tri.Vertices[0].texcoor.x;
                vmaxx = tri.Vertices[0].texcoor.x;
                vminy = tri.Vertices[0].texcoor.y;
                vmaxy = tri.Vertices[0].texcoor.y;

                foreach (Vertex v in tri.Vertices)
                {
                    if (v.texcoor.x > vmaxx) vmaxx = v.texcoor.x;
                    if (v.texcoor.x < vminx) vminx = v.texcoor.x;
                    if (v.texcoor.y > vmaxy) vmaxy = v.texcoor.y;
                    if (v.texcoor.y < vminy) vminy = v.texcoor.y;
                }

                if (((Math.Floor(vminx) + 1) == Math.Ceiling(vmaxx)) && (Math.Floor(vminy) + 1 == Math.Ceiling(vmaxy)))
                {
                    // Shifts each triangle back into the 0..1 tile by the integer part of its
                    // minimum, for example u 3.2..3.7 becomes 0.2..0.7.
                    if ((Math.Floor(vminx) != 0) || (Math.Floor(vminy) != 0))
                    {
                        foreach (Vertex v in tri.Vertices)
                        {
                            v.texcoor.x = v.texcoor.x - Math.Floor(vminx);
                            v.texcoor.y = v.texcoor.y - Math.Floor(vminy);
                        }
                    }
                }
            }
        }

        public void ResetTextureMapping()
        {
            foreach (Triangle tri in TriangleList)
            {
                // Placeholder mapping inside the unit square, which keeps every triangle
                // non-repeating.
                tri.Vertices[0].texcoor = new Vector3d(0.1, 0.1, 0);
                tri.Vertices[1].texcoor = new Vector3d(0.9, 0.1, 0);
                tri.Vertices[2].texcoor = new Vector3d(0.5, 0.9, 0);
            }
        }
    }
}
