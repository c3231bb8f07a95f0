/*
 * Holds an open polyline as a feature tagged FTYPE LINE and builds polylines that approximate
 * circular arcs, DXF bulge arcs and elliptical arcs. The bulge and ellipse overloads of
 * CreateCurvedPolyLine work out a center and a radius and call the center-radius overload, which
 * samples the arc counterclockwise in steps of at most 2 degrees. The ellipse overload then
 * squeezes those samples along its minor axis.
 */
#region Using directives

using System;

using EvviRex.ObjectModel3D;

#endregion


namespace EvviRex.scenProc
{
    class LineFeature : BaseFeature
    {
        readonly PolyLine line;

        public LineFeature()
        {
            line = new PolyLine();
            AddAttribute("FTYPE", "LINE", true);
        }

        #region overrides

        /// <summary>
        /// Rotation turns about the origin and comes before the shift; the scale argument is not
        /// used.
        /// </summary>
        public override BaseFeature Copy(Vector3d offset, double rotation, Vector3d scale)
        {
            LineFeature newFeature = new LineFeature();
            Transformation rotationTransformation = new Transformation();
            rotationTransformation.SetRotationByAxis(0.0, 0.0, rotation);
               
            for (int i = 0; i < NumberOfVertices(); i++)
            {
                newFeature.AddVertex((rotationTransformation.Apply(GetVertex(i))) + offset);
            }

            CopyAttributesTo(newFeature);
            return newFeature;
        }

        public override double GetArea()
        {
            //can't really calculate an area for a polyline, lets return 0.0
            return 0.0;
        }


        public override BoundingBox GetBoundingBox()
        {
            return line.GetBoundingBox();
        }

        //for lines we simply using the minimum area polygon of the bounding box
        public override Polygon GetMinimumAreaPolygon()
        {
            return GetBoundingBox().AsPolygon();
        }

        public override int NumberOfVertices()
        {
            return line.NumVertices;
        }

        public override void AddVertex(Vector3d pos)
        {
            line.AddVertex(new Vertex(pos));
        }

        public override Vector3d GetVertex(int index)
        {
            // Indices wrap, so index 5 on a five-vertex line gives vertex 0; on an empty line the
            // modulo throws DivideByZeroException.
            index %= line.NumVertices;
            return line.Vertices[index].Coor;
        }

        #endregion

        public int NumberOfSegments()
        {
            return line.Edges.Count;
        }

        public bool IsStartOfLine(int index)
        {
            if (index == 0)
                return true;
            
            return false;
        }

        public bool IsEndOfLine(int index)
        {
            if (index == line.NumVertices - 1)
                return true;

            return false;
        }

        public void Reverse()
        {
            line.Reverse();
        }

        /// <summary>
        /// θ is twice the arctangent of |bulge|, which is half the arc's sweep for a DXF bulge. R
        /// is then half the chord over sin θ, and top is the distance from the chord midpoint to
        /// the center. Example: bulge 1, a semicircle, gives θ = 90°, R = D/2 and top about 0.
        /// </summary>
        internal static LineFeature CreateCurvedPolyLine(Vector3d startPoint, Vector3d endPoint, double bulge)
        {
            Vector3d ab = endPoint - startPoint;
            double D = ab.Length();

            double θ = 2 * Math.Atan(Math.Abs(bulge));
            double R = 0.5 * D / Math.Sin(θ);
            double top = 0.5 * D / Math.Tan(θ);

            Vector3d m = 0.5 * (startPoint + endPoint);

            //calculate another vector from the mtop perpendicular to ab
            Vector3d ab_normal = ab.Clone();
            ab_normal.Normalize();
            Vector3d mtop;
            
            // Positive bulge puts the center to the left of start-to-end. When |bulge| exceeds 1,
            // tan θ is negative, top flips sign and the arc passes 180°.
            if (bulge > 0)
                mtop = new Vector3d(-ab_normal.y, ab_normal.x, 0.0);
            else
                mtop = new Vector3d(ab_normal.y, -ab_normal.x, 0.0);

            Vector3d C = m + top * mtop;

            Vector3d calcUpDir = new Vector3d(0.0, 1.0, 0.0);
            Vector3d CAnorm = startPoint - C;
            CAnorm.Normalize();
            Vector3d CBnorm = endPoint - C;
            CBnorm.Normalize();
            
            // Radius angles in degrees with 0 along +x, as the center-radius overload expects; a
            // radius along +x makes 90° with the up vector and yields 0, and negative results are
            // moved into 0 to 360.
            double start = 90 - calcUpDir.AngleWith(CAnorm);
            double end = 90 - calcUpDir.AngleWith(CBnorm);
            if (start < 0)
                start += 360;
            if (end < 0)
                end += 360;

            LineFeature returnFeature;
            // For negative bulge the counterclockwise arc from end to start is built and then
            // reversed, so the vertices still run from startPoint to endPoint.
            if (bulge > 0)
                returnFeature = CreateCurvedPolyLine(C, R, start, end);
            else
            {
                returnFeature = CreateCurvedPolyLine(C, R, end, start);
                returnFeature.Reverse();
            }

            return returnFeature;

        }

        /// <summary>
        /// Samples the circle arc of radius |majorEnd| and, around center, turns each point so the
        /// major axis lies on x, scales it in y by minorPercentage and turns it back. For example,
        /// radius 10 with 0.5 gives a minor semi-axis of 5.
        /// </summary>
        internal static LineFeature CreateCurvedPolyLine(Vector3d center, Vector3d majorEnd, double minorPercentage, double startAngle, double endAngle)
        {

            double radius = majorEnd.Length();
            LineFeature circle = CreateCurvedPolyLine(center, radius, startAngle, endAngle);

            Vector3d axis = new Vector3d(1.0, 0.0, 0.0);
            majorEnd.Normalize();

            // Counterclockwise from the x axis to the major axis.
            double majorAngle = majorEnd.AngleWith(axis);

            Transformation undo = new Transformation();
            undo.SetRotationByAxis(0.0, 0.0, -majorAngle);

            Transformation scale = new Transformation();
            scale.SetScale(1.0, minorPercentage, 1.0);

            Transformation redo = new Transformation();
            redo.SetRotationByAxis(0.0, 0.0, majorAngle);

            LineFeature newFeature = new LineFeature();
            for (int i = 0; i < circle.NumberOfVertices(); i++)
            {
                Vector3d temp = circle.GetVertex(i);
                temp -= center;
                temp = undo.Apply(temp);
                temp = scale.Apply(temp);
                temp = redo.Apply(temp);
                temp += center;
                newFeature.AddVertex(temp);
            }
            

            return newFeature;
        }

        /// <summary>
        /// If start exceeds end, 360 is added to end, so 350 to 10 covers 20 degrees. The sweep is
        /// cut into floor(sweep/2)+1 equal steps and both ends are emitted: 0 to 90 gives 46 steps
        /// of about 1.96° and 47 vertices, and equal angles give two identical points.
        /// </summary>
        internal static LineFeature CreateCurvedPolyLine(Vector3d center, double radius, double startAngle, double endAngle)
        {
            LineFeature returnFeature = new LineFeature();

            if (startAngle > endAngle)
                endAngle += 360.0;

            int numberOfSegments = (int)((endAngle - startAngle) / 2.0) + 1;

            double dphi = (endAngle - startAngle) / numberOfSegments;
            double phi = startAngle;
            for (int index = 0; index < numberOfSegments + 1; index++)
            {
                Vector3d temp = new Vector3d();
                temp.x = center.x + radius * Math.Cos((phi) * Math.PI / 180.0);
                temp.y = center.y + radius * Math.Sin((phi) * Math.PI / 180.0);
                
                returnFeature.AddVertex(temp);

                phi += dphi;
            }


            return returnFeature;
        }

        public override void Optimize()
        {
        }
    }
}
