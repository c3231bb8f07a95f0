/*
 * A scene-graph node that owns a list of triangles and one material, and always reports that it
 * has content. It adds its vertices to the base bounding box and its material to the base material
 * list. It derives a deduplicated vertex table and per-triangle index triples from the triangles.
 * It also offers several texture-coordinate passes: scaling and rotating, shifting each triangle
 * by whole tiles, measuring how often the texture repeats, and resetting. Clone and CopyContent
 * both clone the triangles but treat the material differently.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EvviRex.ObjectModel3D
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

        public ModelPart Clone()
        {
            // Keeps the same Material object and the LOD; only the triangles are cloned.
            ModelPart clone = new ModelPart(m_material, this.LOD);
            foreach (Triangle tri in m_triangleList)
            {
                clone.TriangleList.Add(tri.Clone());
            }

            return clone;
        }

        protected override void CopyContent(ConditionalWeakTable<Material, Material> materials)
        {
            // The material goes through the shared table, so parts that used one material in the
            // source end up sharing one clone; GetValue calls the delegate only the first time a
            // material is seen.
            m_triangleList = m_triangleList.ConvertAll(delegate(Triangle t) { return t.Clone(); });
            if (m_material != null) m_material = materials.GetValue(m_material, delegate(Material m) { return m.Clone(); });
        }

        /// <summary>
        /// Without rotation, u and v are scaled and offset. With rotation, the new u comes from the
        /// old v and the new v from the mirrored old u. For example, u = 0.25, v = 0.5, scale (2,
        /// 2) and offset 0 give u = 1 and v = 2 - 0.5 = 1.5.
        /// </summary>
        public void UpdateTextureMapping(Vector3d scale, Vector3d offset,bool rotated)
        {
            double oldx, oldy;

            foreach (Triangle triangle in TriangleList)
            {
                foreach (Vertex vertex in triangle.Vertices)
                {
                    if (!rotated)
                    {
                        vertex.TexCoor.x = vertex.TexCoor.x * scale.x + offset.x;
                        vertex.TexCoor.y = vertex.TexCoor.y * scale.y + offset.y;
                    }
                    else
                    {
                        // Both old values are saved first, because u is overwritten before v is
                        // computed from it.
                        oldx = vertex.TexCoor.x;
                        oldy = vertex.TexCoor.y;

                        vertex.TexCoor.x = oldy * scale.x + offset.x;
                        vertex.TexCoor.y = scale.y - oldx * scale.y + offset.y;
                    }
                }
            }
        }

        public override BoundingBox GetBoundingBox()
        {
            // Grows the base box so that it also covers this part's vertices. An empty base box
            // starts at the first vertex, so that the origin is not taken in.
            BoundingBox box = base.GetBoundingBox();
            if (box.min == box.max && m_triangleList.Count > 0)
            {
                box.min = m_triangleList[0].Vertices[0].Coor.Clone();
                box.max = m_triangleList[0].Vertices[0].Coor.Clone();
            }

            foreach (Triangle triangle in m_triangleList)
            {
                foreach (Vertex vert in triangle.Vertices)
                {
                    if (vert.Coor.x < box.min.x) box.min.x = vert.Coor.x;
                    if (vert.Coor.x > box.max.x) box.max.x = vert.Coor.x;
                    if (vert.Coor.y < box.min.y) box.min.y = vert.Coor.y;
                    if (vert.Coor.y > box.max.y) box.max.y = vert.Coor.y;
                    if (vert.Coor.z < box.min.z) box.min.z = vert.Coor.z;
                    if (vert.Coor.z > box.max.z) box.max.z = vert.Coor.z;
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
                // The part's material is appended only if the base list does not already hold it.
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
        /// Rebuilt on every read. Each distinct Vertex, as judged by Dictionary equality, gets the
        /// next index in order of first appearance.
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
        /// Produces one triple per triangle, in the triangle's vertex order. For example, triangles
        /// (A, B, C) and (C, B, D) give A0, B1, C2, D3 and the triples [0,1,2] and [2,1,3].
        /// </summary>
        public List<int[]> IndexList
        {
            get
            {
                List<int[]> indexlist = new List<int[]>();
                // The vertex table is built once here rather than once per lookup.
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
        /// A triangle fits one tile when floor(min) + 1 equals ceil(max) on both axes: u from 0.2
        /// to 0.8 fits (0 + 1 = 1), while u from 0.5 to 1.5 does not (0 + 1 vs 2). The first
        /// triangle that does not fit returns true at once, with nothing changed. Otherwise,
        /// including when there are no triangles, MinimizeTextureCoordinates shifts the coordinates
        /// before false is returned, so this query edits the part.
        /// </summary>
        public bool HasRepeatingTexture()
        {
            double vminx, vmaxx, vminy, vmaxy;

            if (TriangleList.Count > 0)
            {
                foreach (Triangle tri in TriangleList)
                {
                    vminx = tri.Vertices[0].TexCoor.x;
                    vmaxx = tri.Vertices[0].TexCoor.x;
                    vminy = tri.Vertices[0].TexCoor.y;
                    vmaxy = tri.Vertices[0].TexCoor.y;

                    foreach (Vertex v in tri.Vertices)
                    {
                        if (v.TexCoor.x > vmaxx) vmaxx = v.TexCoor.x;
                        if (v.TexCoor.x < vminx) vminx = v.TexCoor.x;
                        if (v.TexCoor.y > vmaxy) vmaxy = v.TexCoor.y;
                        if (v.TexCoor.y < vminy) vminy = v.TexCoor.y;
                    }

                    if ((Math.Floor(vminx) + 1 != Math.Ceiling(vmaxx)) || (Math.Floor(vminy) + 1 != Math.Ceiling(vmaxy)))
                    {
                        return true;
                    }
                }
            }
            MinimizeTextureCoordinates();
            return false;
        }

        /// <summary>
        /// Moves only triangles that fit inside one tile, by whole tiles, so that their tile
        /// becomes 0 to 1: u from 2.2 to 2.9 becomes 0.2 to 0.9. Triangles already in tile 0 are
        /// left alone.
        /// </summary>
        private void MinimizeTextureCoordinates()
        {
            double vminx, vmaxx, vminy, vmaxy;

            foreach (Triangle tri in TriangleList)
            {
                vminx = tri.Vertices[0].TexCoor.x;
                vmaxx = tri.Vertices[0].TexCoor.x;
                vminy = tri.Vertices[0].TexCoor.y;
                vmaxy = tri.Vertices[0].TexCoor.y;

                foreach (Vertex v in tri.Vertices)
                {
                    if (v.TexCoor.x > vmaxx) vmaxx = v.TexCoor.x;
                    if (v.TexCoor.x < vminx) vminx = v.TexCoor.x;
                    if (v.TexCoor.y > vmaxy) vmaxy = v.TexCoor.y;
                    if (v.TexCoor.y < vminy) vminy = v.TexCoor.y;
                }

                if (((Math.Floor(vminx) + 1) == Math.Ceiling(vmaxx)) && (Math.Floor(vminy) + 1 == Math.Ceiling(vmaxy)))
                {
                    if ((Math.Floor(vminx) != 0) || (Math.Floor(vminy) != 0))
                    {
                        foreach (Vertex v in tri.Vertices)
                        {
                            v.TexCoor.x = v.TexCoor.x - Math.Floor(vminx);
                            v.TexCoor.y = v.TexCoor.y - Math.Floor(vminy);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// How many times the texture repeats across this part in x and y, at least once, once
        /// NormalizeTextureCoordinates has moved each triangle next to the origin: a triangle with
        /// u from 2.5 to 4.2 spans three tiles.
        /// </summary>
        public System.Drawing.Point GetTextureRepitition()
        {
            System.Drawing.Point repeat = new System.Drawing.Point(1, 1);
            foreach (Triangle tri in TriangleList)
            {
                double minx, maxx, miny, maxy;
                GetTextureRange(tri, out minx, out maxx, out miny, out maxy);
                // Measured from the floor of each triangle's own lowest coordinate, so the count
                // is the same before or after NormalizeTextureCoordinates.
                repeat.X = Math.Max(repeat.X, (int)Math.Ceiling(maxx - Math.Floor(minx)));
                repeat.Y = Math.Max(repeat.Y, (int)Math.Ceiling(maxy - Math.Floor(miny)));
            }
            return repeat;
        }

        /// <summary>
        /// Moves every triangle's texture coordinates by whole tiles so that their lowest u and v
        /// lie between 0 and 1; the image looks the same on a repeating texture.
        /// </summary>
        public void NormalizeTextureCoordinates()
        {
            foreach (Triangle tri in TriangleList)
            {
                double minx, maxx, miny, maxy;
                GetTextureRange(tri, out minx, out maxx, out miny, out maxy);
                foreach (Vertex v in tri.Vertices)
                {
                    // Unlike MinimizeTextureCoordinates, this moves every triangle, including
                    // those that span several tiles: u from 2.5 to 4.2 becomes 0.5 to 2.2.
                    v.TexCoor.x -= Math.Floor(minx);
                    v.TexCoor.y -= Math.Floor(miny);
                }
            }
        }

        /// <summary>
        /// Starts from the first vertex, so each triangle needs at least one vertex.
        /// </summary>
        private static void GetTextureRange(Triangle tri, out double minx, out double maxx, out double miny, out double maxy)
        {
            minx = maxx = tri.Vertices[0].TexCoor.x;
            miny = maxy = tri.Vertices[0].TexCoor.y;
            foreach (Vertex v in tri.Vertices)
            {
                minx = Math.Min(minx, v.TexCoor.x);
                maxx = Math.Max(maxx, v.TexCoor.x);
                miny = Math.Min(miny, v.TexCoor.y);
                maxy = Math.Max(maxy, v.TexCoor.y);
            }
        }

        public void ResetTextureMapping()
        {
            foreach (Triangle tri in TriangleList)
            {
                // New Vector3d objects replace the old ones; every triangle gets the same three
                // coordinates, all inside one tile.
                tri.Vertices[0].TexCoor = new Vector3d(0.1, 0.1, 0);
                tri.Vertices[1].TexCoor = new Vector3d(0.9, 0.1, 0);
                tri.Vertices[2].TexCoor = new Vector3d(0.5, 0.9, 0);
            }
        }
    }
}
