/*
 * Wraps a polygon as a feature tagged FTYPE POLYGON and adds the operations that need a real area:
 * clipping against a grid polygon, cutting out an inner polygon, area, a point-inside test and an
 * oriented bounding rectangle. The two clipping methods hand both shapes to BooleanOperator and
 * turn each resulting polygon into a new feature that carries this feature's attributes. Copy
 * scales, rotates and shifts every vertex.
 */
#region Using directives

using System;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;

#endregion


namespace EvviRex.scenProc
{
    public class PolygonFeature : BaseFeature
    {
        Polygon poly;

        public PolygonFeature()
        {
            poly = new Polygon();
            AddAttribute("FTYPE", "POLYGON", true);
        }

        public override void Optimize()
        {
            poly.CleanPolygon();
        }

        /// <summary>
        /// May return no features, or several when the clip splits the shape; this feature itself
        /// is not changed.
        /// </summary>
        public List<PolygonFeature> Intersection(Polygon gridPoly)
        {
            List<PolygonFeature> returnList = new List<PolygonFeature>();

            BooleanOperator b = new BooleanOperator(poly, gridPoly);

            foreach (Polygon p in b.Intersection)
            {
                PolygonFeature newFeature = new PolygonFeature();
                CopyAttributesTo(newFeature);
                returnList.Add(newFeature);
                for (int i = 0; i < p.NumVertices; i++)
                {
                    newFeature.AddVertex(p.GetVertex(i).Coor);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Subtracts the given polygon from this one.
        /// </summary>
        /// <param name="innerPoly">The inner poly.</param>
        public List<PolygonFeature> SubtractInnerPolygon(PolygonFeature innerPoly)
        {
            // Each polygon in AminusB becomes its own feature, so the list is empty when AminusB
            // holds none.
            List<PolygonFeature> returnList = new List<PolygonFeature>();

            BooleanOperator b = new BooleanOperator(poly, innerPoly.poly);

            foreach (Polygon p in b.AminusB)
            {
                PolygonFeature newFeature = new PolygonFeature();
                CopyAttributesTo(newFeature);
                returnList.Add(newFeature);
                for (int i = 0; i < p.NumVertices; i++)
                {
                    newFeature.AddVertex(p.GetVertex(i).Coor);
                }
            }

            return returnList;
        }

        #region overrides

        /// <summary>
        /// Each vertex is scaled first, then rotated about z, then shifted, so a scale of (2, 1, 1)
        /// stretches along the unrotated x axis before the rotation turns it.
        /// </summary>
        public override BaseFeature Copy(Vector3d offset, double rotation, Vector3d scale)
        {
            //make the copy of the feature and return it
            PolygonFeature newPoly = new PolygonFeature();

            Transformation rotationTransformation = new Transformation();
            rotationTransformation.SetRotationByAxis(0.0, 0.0, rotation);

            Transformation scaleTransformation = new Transformation();
            scaleTransformation.SetScale(scale.x, scale.y, scale.z);

            for (int i = 0; i < NumberOfVertices(); i++)
            {
                newPoly.AddVertex(rotationTransformation.Apply(scaleTransformation.Apply(GetVertex(i))) + offset);
            }

            CopyAttributesTo(newPoly);
            return newPoly;
        }


        public override BoundingBox GetBoundingBox()
        {
            return poly.GetBoundingBox();
        }

        /// <summary>
        /// For each edge from vertex i to i+1, the vertices are projected onto the edge direction
        /// and onto its in-plane perpendicular, and the edge with the smallest extent product wins;
        /// the closing edge from the last vertex back to the first is not tried. The rectangle is
        /// then built in the winning edge's frame and mapped back with the inverse matrix.
        /// </summary>
        public override Polygon GetMinimumAreaPolygon()
        {
            // Despite its name this is the up axis; crossing it with an edge along x,
            // (0,0,1)×(1,0,0), gives the perpendicular (0,1,0).
            Vector3d yaxis = new Vector3d(0.0, 0.0, 1.0);

            double minArea = Double.MaxValue;
            int minIndex = -1;
            //loop through the different edges to see which one represents our convexhull orientation best
            for (int i = 0; i < NumberOfVertices()-1; i++)
            {
                Vector3d xaxis = GetVertex(i + 1) - GetVertex(i);
                xaxis.Normalize();
                // A zero-length edge from repeated vertices falls back to the x axis.
                if (xaxis.Length() == 0.0)
                    xaxis = new Vector3d(1.0, 0.0, 0.0);

                Vector3d zaxis = yaxis.Cross(xaxis);

                //transform all points on the hull in this new coordinate system
                double minx = Double.MaxValue;
                double maxx = Double.MinValue;
                double minz = Double.MaxValue;
                double maxz = Double.MinValue;

                for (int j = 0; j < NumberOfVertices(); j++)
                {
                    Vector3d v = GetVertex(j);
                    double x = v.Dot(xaxis);
                    double z = v.Dot(zaxis);

                    minx = Math.Min(minx, x);
                    maxx = Math.Max(maxx, x);
                    minz = Math.Min(minz, z);
                    maxz = Math.Max(maxz, z);
                }

                double xdif = maxx - minx;
                double zdif = maxz - minz;

                double tempArea = xdif * zdif;

                if (tempArea < minArea)
                {
                    minArea = tempArea;
                    minIndex = i;
                }
            }

            //construct the polygon with these values
            Vector3d xaxis2 = GetVertex(minIndex + 1) - GetVertex(minIndex);
            xaxis2.Normalize();
            if (xaxis2.Length() == 0.0)
                xaxis2 = new Vector3d(1.0, 0.0, 0.0);

            // The cross product runs the other way here, so this perpendicular points opposite to
            // the one used in the search, for example (0,-1,0) for an edge along x; the extents
            // are the same.
            Vector3d zaxis2 = xaxis2.Cross(yaxis);

            //construct the transformation matrix
            Matrix trans = new Matrix(xaxis2, zaxis2, yaxis);
            Matrix invTrans = trans.Inverse();

            //transform all points on the hull in this new coordinate system
            double minx2 = Double.MaxValue;
            double maxx2 = Double.MinValue;
            double minz2 = Double.MaxValue;
            double maxz2 = Double.MinValue;
            for (int j = 0; j < NumberOfVertices(); j++)
            {
                Vector3d v = GetVertex(j);
                Vector3d vn = trans.Multiply(v);

                minx2 = Math.Min(minx2, vn.x);
                maxx2 = Math.Max(maxx2, vn.x);
                minz2 = Math.Min(minz2, vn.y);
                maxz2 = Math.Max(maxz2, vn.y);
            }

            // Corners in order around the rectangle in the winning edge's frame, with the third
            // coordinate set to 0.
            List<Vector3d> tempList = new List<Vector3d>();
            tempList.Add(new Vector3d(minx2, minz2, 0.0));
            tempList.Add(new Vector3d(maxx2, minz2, 0.0));
            tempList.Add(new Vector3d(maxx2, maxz2, 0.0));
            tempList.Add(new Vector3d(minx2, maxz2, 0.0));

            //convert back to the normal coordinates and save
            Polygon returnPoly = new Polygon();
            foreach (Vector3d p in tempList)
            {
                Vector3d v = invTrans.Multiply(p);
                returnPoly.AddVertex(new Vertex(v));
            }

            return returnPoly;
        }

        /// <summary>
        /// Uses the shoelace formula with Math.Abs, so the winding direction does not matter. For
        /// the unit square (0,0),(1,0),(1,1),(0,1) the terms are 0, 1, 1 and 0, giving 2 × 0.5 = 1.
        /// </summary>
        public override double GetArea()
        {
            //use the polygon area trick
            //gather the sums over the different points
            double returnValue = 0.0;
            for (int i = 0; i < NumberOfVertices(); i++)
            {
                Vector3d v = GetVertex(i);
                Vector3d w = GetVertex(i + 1);
                returnValue += v.x * w.y - w.x * v.y;
            }

            returnValue *= 0.5;
            return Math.Abs(returnValue);
        }

        public override int NumberOfVertices()
        {
            return poly.NumVertices;
        }

        public override void AddVertex(Vector3d pos)
        {
            poly.AddVertex(new Vertex(pos));
        }

        public override Vector3d GetVertex(int index)
        {
            return poly.GetVertex(index).Coor;
        }

        #endregion

        /// <summary>
        /// Only the Inside result counts; every other InsidePolygon value gives false.
        /// </summary>
        internal bool IsInside(Vector3d pos)
        {
            return poly.IsInside(pos) == InsidePolygon.Inside;
        }
    }

}
