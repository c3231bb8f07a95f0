/*
 * Holds one candidate edge collapse for quadric error simplification. It stores the two end
 * positions, the triangles and materials that share the edge, the summed 4x4 quadric Q, an extra
 * material-boundary quadric Q_mat and the resulting error. Callers set Q and then call
 * CalculateError, which places the collapse target at the edge midpoint. ErrorComparison sorts
 * edges lowest error first. Equality ignores direction, so an edge from A to B equals one from B
 * to A.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    class QEMEdge
    {
        private Matrix mQ;
        private Matrix mQ_mat;

        private Vector3d[] mV;
        private Vector3d mVopt;
        private double mError;

        private List<Material> mMaterialList;
        private List<Triangle> mTriangleList;

        public QEMEdge(Vector3d v1, Vector3d v2)
        {
            mV = new Vector3d[2];
            mV[0] = v1;
            mV[1] = v2;

            mMaterialList = new List<Material>();
            mTriangleList = new List<Triangle>();
            // Q is not set here and must be assigned before CalculateError is called.
            Q_mat = new Matrix(4, 4);
        }

        public List<Triangle> TriangleList { get { return mTriangleList; } }

        public static Comparison<QEMEdge> ErrorComparison = delegate(QEMEdge e1, QEMEdge e2)
        {
            return e1.Error.CompareTo(e2.Error);
        };

        /// <summary>
        /// Evaluates the quadric at the midpoint v as v·Hv + 2A·v + Q[3,3], where H is the
        /// upper-left 3x3 block and A holds the first three entries of the last column. For a
        /// symmetric Q this equals [v 1] times Q times [v 1] transposed.
        /// </summary>
        public void CalculateError()
        {
            Vector A = new Vector(3);
            A.Data[0] = mQ.Data[0, 3];
            A.Data[1] = mQ.Data[1, 3];
            A.Data[2] = mQ.Data[2, 3];
            Matrix H = mQ.SubMatrix(3, 3);
            Vopt = (mV[0] + mV[1]) / 2;
            mError = Vopt.SubVector(3).Dot(H.Multiply(Vopt.SubVector(3))) + 2 * A.Dot(Vopt.SubVector(3)) + mQ.Data[3, 3];
        }

        public double Error
        {
            get { return mError; }
            set { mError = value; }
        }

        public Matrix Q { get { return mQ; } set { mQ = value; } }

        public Matrix Q_mat { get { return mQ_mat; } set { mQ_mat = value; } }

        public Vector3d[] Vertices { get { return mV; } }

        public List<Material> MaterialList { get { return mMaterialList; } }

        public Vector3d Vopt
        {
            get { return mVopt; }
            set { mVopt = value; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is QEMEdge))
                return false;

            return this == (QEMEdge)obj;
        }

        /// <summary>
        /// Adding the two hashes gives the same value for either vertex order, which matches the
        /// unordered equality.
        /// </summary>
        public override int GetHashCode()
        {
            return mV[0].GetHashCode() + mV[1].GetHashCode();
        }

        /// <summary>
        /// Two edges are equal when they have the same ends in either order; two null references
        /// are also equal.
        /// </summary>
        public static bool operator ==(QEMEdge lhs, QEMEdge rhs)
        {
            if ((object)rhs == null)
                return (object)lhs == null;

            if ((lhs.Vertices[0] == rhs.Vertices[0] && lhs.Vertices[1] == rhs.Vertices[1]) ||
                (lhs.Vertices[0] == rhs.Vertices[1] && lhs.Vertices[1] == rhs.Vertices[0]))
                return true;

            return false;
        }

        public static bool operator !=(QEMEdge lhs, QEMEdge rhs)
        {
            return !(lhs == rhs);
        }
    }
}
