/*
 * Models a line through two points. The direction p2 - p1 is not normalised, so the parameter s is
 * 0 at the start point and 1 at the end point. The point methods project onto the infinite line
 * and report s. The intersection tests use the closest-point distance with a tolerance of eps, and
 * the on-line and corner tests then check s on this line only.
 */
using System;

namespace EvviRex.ObjectModel3D
{
    //-----------------------------------------
    // intersects beetwen two lines           |
    //-----------------------------------------
    public class Line
    {
        private Vector3d[] m_points;
        private Vector3d m_rico;
        /// <summary>
        /// Intersection rejects meeting points that lie farther than this from the start point.
        /// </summary>
        private double max_inters=10000;
        private const double eps = 0.000001;

        //Constructor
        public Line(Vector3d p1, Vector3d p2)
        {
            m_points = new Vector3d[2];
            m_points[0] = p1;
            m_points[1] = p2;
            m_rico = p2 - p1;
        }

        //---------------------------------
        //Props
        //---------------------------------
        public Vector3d StartPoint
        {
            get { return m_points[0]; }
        }

        public Vector3d EndPoint
        {
            get { return m_points[1]; }
        }

        public Vector3d Direction
        {
            get { return m_rico; }
        }

        public double Length
        {
            get { return m_rico.Length(); }
        }

        /// <summary>
        /// The perpendicular distance to the infinite line, |d × (start - vec)| / |d|; a
        /// zero-length line divides by zero.
        /// </summary>
        public double Distance(Vector3d vec)
        {
            Vector3d rico = m_points[1] - m_points[0];
            Vector3d diff = m_points[0] - vec;
            Vector3d buff = rico.Cross(diff);
            return buff.Length() / rico.Length();
        }

        public Vector3d ShortestDistancePoint(Vector3d vec)
        {
            double s;            
            return ShortestDistancePoint(vec, out s);
        }

        public Vector3d ShortestDistancePoint(Vector3d vec, out double s)
        {
            Vector3d diff = m_points[0] - vec;
            Vector3d rico = m_points[1] - m_points[0];
            // This is the projection parameter. For example, start (0,0,0), end (2,0,0) and vec
            // (1,5,0) give diff = (-1,-5,0), s = 2 / 4 = 0.5 and the point (1,0,0).
            s = -(diff.Dot(rico)) / (rico.Length() * rico.Length());
            return (StartPoint + (Direction*s));
        }

        public Vector3d ShortestDistancePoint(Line line2)
        {
            double s;
            return ShortestDistancePoint(line2, out s);
        }        

        public Vector3d ShortestDistancePoint(Line line2, out double s)
        {
            Matrix mat = new Matrix(3,3);

            mat.Data[0, 0] = line2.StartPoint.x - StartPoint.x;
            mat.Data[0, 1] = line2.StartPoint.y - StartPoint.y;
            mat.Data[0, 2] = line2.StartPoint.z - StartPoint.z;

            mat.Data[1, 0] = line2.Direction.x;
            mat.Data[1, 1] = line2.Direction.y;
            mat.Data[1, 2] = line2.Direction.z;

            mat.Data[2, 0] = Direction.Cross(line2.Direction).x;
            mat.Data[2, 1] = Direction.Cross(line2.Direction).y;
            mat.Data[2, 2] = Direction.Cross(line2.Direction).z;

            // Gives s on this line for the point closest to line2: the determinant of [start2 -
            // start, d2, d × d2] divided by |d × d2|². For parallel lines the denominator is 0.
            s = mat.Determinant()/ (Math.Pow(Direction.Cross(line2.Direction).Length(),2));

            return (StartPoint + (Direction *s));
        }

        //Abstand zu einer anderen Linie berechnen
        public double ShortestDistance(Line line2)
        {
            // Each line finds its own point closest to the other, and the gap between those two
            // points is the distance between the lines.
            Vector3d v1 = ShortestDistancePoint(line2);
            Vector3d v2 = line2.ShortestDistancePoint(this);
            Vector3d v3 = v1-v2;
            return v3.Length();
        }

        public double ShortestDistance(Vector3d vec)
        {
            Vector3d v1 = ShortestDistancePoint(vec);            
            Vector3d v3 = v1 - vec;
            return v3.Length();
        }

        //prueft ob sich das Objekt und die uebergebene Gerade schneiden
        public bool Intersects(Line line2)
        {
            if (ShortestDistance(line2) < eps) return true;
            return false;
        }

        //liefert den schnittpunkt beider Geraden
        public Vector3d Intersection(Line line2)
        {
            if ((Intersects(line2)) && (ShortestDistancePoint(line2).Distance(StartPoint) < max_inters))
                return ShortestDistancePoint(line2);
            return null;
        }

        //prueft ob sich die Geraden aufotgrund ihrer Laenge schneiden
        public bool IntersectsOnLine(Line line2)
        {
            if (Intersects(line2))
            {
                double s;
                ShortestDistancePoint(line2, out s);
                // Only this line's s is checked, so the meeting point may lie beyond line2's own
                // end points.
                if ((s >= 0) && (s <= 1))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        //prueft ob der Punkt auf der Geraden liegt
        public bool IsOnLine(Vector3d vec)
        {
            if (ShortestDistance(vec) < eps)
            {
                double s;
                ShortestDistancePoint(vec, out s);
                if ((s >= 0) && (s <= 1))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public bool IntersectsOnCorner(Line line2)
        {
            if (Intersects(line2))
            {
                double s;
                ShortestDistancePoint(line2, out s);
                // True when the meeting point lies at this line's start (s near 0) or at its end
                // (s near 1).
                if ((Math.Abs(s) < eps) || (Math.Abs(s-1) < eps))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
