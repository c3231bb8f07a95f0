using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    /// <summary>
    /// Class to triangulate a convex or concave polygon.
    /// </summary>
    public class Triangulator
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public Triangulator()
        {
        }

        /// <summary>
        /// Triangulates a polygon.
        /// </summary>
        /// <param name="poly">The polygon</param>
        /// <returns>A list of triangles</returns>
        public static List<Triangle> TriangulatePolygon(Polygon poly)
        {
            // Convenience overload that discards the success flag.
            bool result;
            return TriangulatePolygon(poly, out result);
        }

        /// <summary>
        /// Triangulates a polygon.
        /// </summary>
        /// <param name="inPoly">The polygon</param>
        /// <param name="result">True if well triangulated, false if something went wrong</param>
        /// <returns>A list of triangles</returns>
        public static List<Triangle> TriangulatePolygon(Polygon inPoly, out bool result)
        {
            // The algorithm destroys the polygon, therefore work on a clone of the polygon
            Polygon poly = inPoly.Clone();
            // Cleaning runs before the vertex count check, so a polygon reduced by cleaning to
            // fewer than three vertices gives an empty list.
            poly.CleanPolygon();
            List<Triangle> newTriangles = new List<Triangle>();

            int loopBreaker = 0;
            bool wellTriangulated = true;

            // If a polygon has less than 3 vertices, something is wrong anyway so return an empty list
            if (poly.NumVertices < 3)
            {
                wellTriangulated = false;                
            }
            else
            {            
                //This return a plane, so all computations can be done in 2D space
                Polygon polyPlane = poly.ProjectPolygon();

                // Ear clipping: each pass cuts off one triangle and removes one vertex until three
                // remain.
                while(poly.NumVertices > 3)
                {
                    // Loop break, just in case
                    loopBreaker++;
                    // Guards against a polygon where no valid ear can be found; after 250 passes
                    // the partial result is returned with result set to false.
                    if(loopBreaker > 250)
                    {
                        wellTriangulated = false; 
                        break;
                    }

                    for (int index = 0; index < poly.NumVertices; index++)
                    {
                        // Candidate diagonal from vertex index to index + 2; GetVertex is expected
                        // to wrap past the last vertex.
                        Line l = new Line(polyPlane.GetVertex(index).Coor.Clone(), polyPlane.GetVertex(index + 2).Coor.Clone());
                        bool intersection = false;
                        foreach (Edge e in polyPlane.Edges)
                        {
                            LineIntersection inter = new LineIntersection(l, e.Line);
                            // Touching at a corner of the diagonal is allowed, since the diagonal
                            // always meets the edges at its own end points.
                            if (inter.IntersectsOnA && inter.IntersectsOnB && !inter.IntersectsOnCornerA)
                            {
                                intersection = true;
                            }
                        }
                        if (!intersection)
                        {
                            Vector3d p = (polyPlane.GetVertex(index).Coor + polyPlane.GetVertex(index + 2).Coor) / 2.0;
                            // A diagonal that crosses no edge may still lie outside a concave
                            // polygon, so its midpoint must be inside too.
                            if (polyPlane.IsInside(p) == InsidePolygon.Inside)
                            {
                                Triangle t = new Triangle();
                                // This is dirty because we work on a clone, but other way doesn't work
                                t.Vertices[0] = poly.GetVertex(index).Copy();
                                t.Vertices[1] = poly.GetVertex(index + 1).Copy();
                                t.Vertices[2] = poly.GetVertex(index + 2).Copy();
                                newTriangles.Add(t);
                                if (index != poly.NumVertices - 1)
                                {
                                    // Removing the middle vertex: the edge at index takes the end
                                    // of the next edge, which is then deleted, in both polygons.
                                    poly.Edges[index].Vertices[1] = poly.Edges[index + 1].Vertices[1];
                                    polyPlane.Edges[index].Vertices[1] = polyPlane.Edges[index + 1].Vertices[1];
                                    poly.Edges.RemoveAt(index + 1);
                                    polyPlane.Edges.RemoveAt(index + 1);
                                }
                                else
                                {
                                    // At the last index the next edge wraps to edge 0.
                                    poly.Edges[index].Vertices[1] = poly.Edges[0].Vertices[1];
                                    polyPlane.Edges[index].Vertices[1] = polyPlane.Edges[0].Vertices[1];
                                    poly.Edges.RemoveAt(0);
                                    polyPlane.Edges.RemoveAt(0);
                                }
                                // Restart the search after each removal because the indices have
                                // shifted.
                                break;
                            }
                        }
                    }
                }

                // False when the loop was broken, so no closing triangle is added to a partial
                // result.
                if (poly.NumVertices == 3)
                {
                    Triangle t = new Triangle();

                    t.Vertices[0] = poly.GetVertex(0).Copy();
                    t.Vertices[1] = poly.GetVertex(1).Copy();
                    t.Vertices[2] = poly.GetVertex(2).Copy();

                    // This is also dirty because of the work on a clone
                    newTriangles.Add(t);
                }
            }

            result = wellTriangulated;
            return newTriangles;
        }        
    }
}
