/*
 * Cuts the large triangles of a model into pieces along a square grid in the XY plane, so that no
 * piece crosses a grid cell border. Slice builds the grid from the whole object's bounding box and
 * then runs the cut, which reads that grid. The grid list is the only state shared between the two
 * steps. Each oversized triangle is intersected with every cell it overlaps. The pieces get
 * texture coordinates interpolated from the source triangle, are triangulated and turned to face
 * up, and then replace the part's triangles before the scene graph is optimized.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    public class ObjectSlicer
    {
        private ObjectModel currentObject;
        private List<Polygon> gridPolyList;
        public ObjectSlicer(ObjectModel obj)
        {
            currentObject = obj;
        }

        /// <summary>
        /// size is the edge length of a grid cell in model units. The grid must exist before
        /// SliceObject runs, so these two calls must stay in this order.
        /// </summary>
        public void Slice(double size)
        {
            BuildGridList(size);
            SliceObject();
        }

        private void SliceObject()
        {
            Vector3d up = new Vector3d(0, 0, 1);
            up.Type = Vector3d.VectorType.Normal;

            foreach (ModelPart mp in currentObject.ModelPartList)
            {
                // Collects the replacement triangles for this part. The part's own list is only
                // swapped at the end, so it is never changed while it is being enumerated.
                List<Triangle> triangles = new List<Triangle>();
                foreach (Triangle t in mp.TriangleList)
                {
                    // Only triangles whose bounding-box radius exceeds 50 are cut. Smaller ones
                    // are passed through unchanged in the else branch.
                    if (t.GetBoundingBox().Radius > 50)
                    {
                        // The source corner positions and texture coordinates are kept so that
                        // each cut vertex can be textured by interpolating within this triangle.
                        Vector3d p1 = t.Vertices[0].Coor;
                        Vector3d p2 = t.Vertices[1].Coor;
                        Vector3d p3 = t.Vertices[2].Coor;
                        Vector3d tex1 = t.Vertices[0].TexCoor;
                        Vector3d tex2 = t.Vertices[1].TexCoor;
                        Vector3d tex3 = t.Vertices[2].TexCoor;
                        Polygon tPoly = TriangleToPolygon(t);
                        foreach (Polygon polyGrid in gridPolyList)
                        {
                            // The cheap box test runs first, so the boolean intersection only runs
                            // for cells that can touch the triangle.
                            if (tPoly.GetBoundingBox().Overlaps(polyGrid.GetBoundingBox()))
                            {
                                BooleanOperator op = new BooleanOperator(tPoly, polyGrid);

                                List<Polygon> newPolys = op.Intersection;
                                foreach (Polygon p in newPolys)
                                {
                                    // Every cut piece gets the up normal, whatever the facing of
                                    // the source triangle.
                                    p.SetNormal(up, false);

                                    for (int v = 0; v < p.NumVertices; v++)
                                    {
                                        Vertex vert = p.GetVertex(v);
                                        vert.TexCoor = GetTexCoor(vert.Coor, p1, p2, p3, tex1, tex2, tex3);
                                    }

                                    List<Triangle> tris = Triangulator.TriangulatePolygon(p);
                                    foreach (Triangle t2 in tris)
                                    {
                                        // Triangles whose normal points below the horizontal are
                                        // flipped, so all resulting triangles face up.
                                        if (t2.GetNormal().Dot(up) < 0)
                                        {
                                            t2.Flip();
                                        }
                                        triangles.Add(t2);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        triangles.Add(t);
                    }
                }
                // Replaces the part's triangles in place with the collected list, which holds both
                // the cut pieces and the untouched small triangles.
                mp.TriangleList.Clear();
                mp.TriangleList.AddRange(triangles);
            }

            currentObject.OptimizeSceneGraph();
        }

        /// <summary>
        /// Finds weights a, b, c for p against the triangle corners and blends the texture
        /// coordinates with them. Row 2 of the matrix and the point's z are set to one, so the
        /// solved weights sum to one and only x and y are matched. A point at p1 gives (1, 0, 0)
        /// and returns t1; the XY centroid gives one third each.
        /// </summary>
        private Vector3d GetTexCoor(Vector3d p, Vector3d p1, Vector3d p2, Vector3d p3, Vector3d t1, Vector3d t2, Vector3d t3)
        {
            Vector3d point = p.Clone();
            Matrix m = new Matrix(p1, p2, p3);
            m.Data[2, 0] = 1;
            m.Data[2, 1] = 1;
            m.Data[2, 2] = 1;
            point.z = 1;

            Matrix im = m.Inverse();
            Vector3d abc = im.Multiply(point);
            Vector3d Ptex = (abc.x * t1) + (abc.y * t2) + (abc.z * t3);
            return Ptex;
        }

        private Polygon TriangleToPolygon(Triangle t)
        {
            Polygon poly = new Polygon();
            foreach (Vertex v in t.Vertices)
            {
                poly.AddVertex(v);
            }

            return poly;
        }

        /// <summary>
        /// Cell indices come from the floor of the minimum and the ceiling of the maximum, so the
        /// cells cover the whole box. For example, with size 5 and x from -3 to 7, minX is -1 and
        /// maxX is 2, giving cells starting at -5, 0 and 5 and reaching 10.
        /// </summary>
        private void BuildGridList(double size)
        {
            gridPolyList = new List<Polygon>();
            BoundingBox box = currentObject.GetBoundingBox();

            int minX = (int)Math.Floor(box.min.x / size);
            int maxX = (int)Math.Ceiling(box.max.x / size);
            int minY = (int)Math.Floor(box.min.y / size);
            int maxY = (int)Math.Ceiling(box.max.y / size);

            for (int x = minX; x < maxX; x++)
            {
                for (int y = minY; y < maxY; y++)
                {
                    Polygon poly = new Polygon();
                    // Each cell is a square at z = 0 spanning x*size to (x+1)*size along X and
                    // y*size to (y+1)*size along Y.
                    poly.AddVertex(new Vertex(x * size, y * size, 0));
                    poly.AddVertex(new Vertex(x * size, (y + 1) * size, 0));
                    poly.AddVertex(new Vertex((x + 1) * size, (y + 1) * size, 0));
                    poly.AddVertex(new Vertex((x + 1) * size, y * size, 0));

                    gridPolyList.Add(poly);
                }
            }
        }
    }
}
