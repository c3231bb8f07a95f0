using System;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Where two lines meet. The factors are the line parameters of the meeting point: 0 at a
    /// line's start point and 1 at its end point, so a factor between them lies on that segment.
    /// Parallel lines do not meet.
    /// </summary>
    public class LineIntersection
    {
        private const double eps = 0.000001;
        private bool mDoIntersect;
        private Vector3d mIntersection;
        private double mFactorA;
        private double mFactorB;

        public LineIntersection(Line a, Line b)
        {
            mIntersection = a.ShortestDistancePoint(b, out mFactorA);
            b.ShortestDistancePoint(a, out mFactorB);
            mDoIntersect = a.Intersects(b);
        }

        /// <summary>
        /// True when the lines, taken without end, meet.
        /// </summary>
        public bool DoIntersect
        {
            get { return mDoIntersect; }
        }

        public Vector3d Intersection
        {
            get { return mIntersection; }
        }

        public double IntersectionFactorA
        {
            get { return mFactorA; }
        }

        public double IntersectionFactorB
        {
            get { return mFactorB; }
        }

        public bool IntersectsOnA
        {
            get { return mDoIntersect && mFactorA > -eps && mFactorA < 1 + eps; }
        }

        public bool IntersectsOnB
        {
            get { return mDoIntersect && mFactorB > -eps && mFactorB < 1 + eps; }
        }

        public bool IntersectsOnCornerA
        {
            get { return mDoIntersect && (Math.Abs(mFactorA) < eps || Math.Abs(mFactorA - 1) < eps); }
        }

        public bool IntersectsOnCornerB
        {
            get { return mDoIntersect && (Math.Abs(mFactorB) < eps || Math.Abs(mFactorB - 1) < eps); }
        }
    }
}
