/*
 * Pairs a vertex position with a grade that the LOD creator starts at zero and then raises; vertex
 * clusters use grades as averaging weights, and floating-cell clustering takes the highest-graded
 * vertex first.
 */
using System;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    public class VertexGrade
    {
        private Vector3d mVertex;
        private double mGrade;

        public VertexGrade(Vector3d v, double g)
        {
            mVertex = v;
            mGrade = g;
        }

        /// <summary>
        /// Sorts ascending by grade, so the caller reverses the list to put the highest grade
        /// first.
        /// </summary>
        public static Comparison<VertexGrade> GradeComparison = delegate(VertexGrade v1, VertexGrade v2)
            {
                return v1.Grade.CompareTo(v2.Grade);
            };

        public Vector3d Vertex
        {
            get
            {
                return mVertex;
            }
        }

        public double Grade
        {
            get
            {
                return mGrade;
            }
            set
            {
                mGrade = value;
            }
        }
    }
}
