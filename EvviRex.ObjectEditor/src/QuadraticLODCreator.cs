/*
 * Produces a reduced level of detail by repeated edge collapse driven by quadric error. GetLOD
 * copies the source LOD into the target LOD and builds a quadric per vertex position from the
 * planes of its triangles. It then builds one QEMEdge per distinct triangle edge, with its error,
 * sorted lowest first. Each pass collapses the cheapest edge to its midpoint, moves every matching
 * vertex of the target LOD, merges the quadrics, and updates and resorts the edges that touched
 * the old ends. This repeats until the triangle count reaches the target percentage, no edges
 * remain, or the optional error limit is hit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;

namespace EvviRex.ObjectEditor
{
    public class QuadraticLODCreator : ILODCreator
    {
        public event ProgressMessage ProgressMessage;
        private ObjectModel mObject;
        /// <summary>
        /// Table of corner index pairs for a triangle's three edges, filled by Initialize.
        /// </summary>
        private int[,] mEdgeIndex;
        /// <summary>
        /// One quadric per vertex position, keyed by coordinate, so vertices that share a position
        /// in different triangles or parts share one quadric.
        /// </summary>
        private Dictionary<Vector3d, Matrix> mQuadricList;
        private List<QEMEdge> mEdgeList;

        #region Properties

        private int mTriangleTarget = 50;
        [Description("The target amount of triangles (as percentage)")]
        [DisplayName("Triangle target"), Browsable(true)]
        public int TriangleTarget
        {
            get { return mTriangleTarget; }
            // Clamped to 0–100. A value of 50 means the run stops once the target LOD has at most
            // half as many triangles as the source LOD.
            set { mTriangleTarget = Math.Max(Math.Min(value, 100), 0); }
        }

        private int mPreserveMaterials = 50;
        [Description("The priority given to preserving material boundaries while generating the LOD (range between 0% and 100%)")]
        [DisplayName("Preserve materials"), Browsable(true)]
        public int PreserveMaterials
        {
            get { return mPreserveMaterials; }
            set { mPreserveMaterials = Math.Max(Math.Min(value, 100), 0); }
        }

        private int mPreserveMapping = 50;
        [Description("The priority given to preserving texture mappings while generating the LOD (range between 0% and 100%)")]
        [DisplayName("Preserve mapping"), Browsable(false)]
        public int PreserveMapping
        {
            get { return mPreserveMapping; }
            set { mPreserveMapping = Math.Max(Math.Min(value, 100), 0); }
        }

        private bool mGroundClamp = true;
        [Description("Give a big weight to vertices that are on or below ground level to clamp them to the ground")]
        [DisplayName("Ground clamp"), Browsable(true)]
        public bool GroundClamp
        {
            get { return mGroundClamp; }
            set { mGroundClamp = value; }
        }

        private int mAreaPenalty = 0;
        [Description("The additional weight given to polygons with bigger area while generating the LOD (range between 0% and 100%)")]
        [DisplayName("Area penalty"), Browsable(true)]
        public int AreaPenalty
        {
            get { return mAreaPenalty; }
            set { mAreaPenalty = Math.Max(Math.Min(value, 100), 0); }
        }

        /// <summary>
        /// When set, reduction stops as soon as the cheapest remaining edge has an error above
        /// MaxErrorValue.
        /// </summary>
        private bool mMaxError = false;
        [Description("When set to true only polygons with an error smaller than Max error value will be removed")]
        [DisplayName("Max error"), Browsable(true)]
        public bool MaxError
        {
            get { return mMaxError; }
            set { mMaxError = value; }
        }

        private double mMaxErrorValue = 0.001;
        [Description("The maximum error triangles can have to be removed, only has influence when Max error set to true")]
        [DisplayName("Max error value"), Browsable(true)]
        public double MaxErrorValue
        {
            get { return mMaxErrorValue; }
            // Negative values become zero.
            set { if (value < 0) { mMaxErrorValue = 0; } else { mMaxErrorValue = value; } }
        }

        #endregion

        #region Events

        /// <summary>
        /// Reports progress as a fraction with a fixed label, and only when a handler is attached.
        /// </summary>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
            {
                ProgressMessage(progress, "Quadratic error LOD");
            }
        }

        #endregion

        public QuadraticLODCreator() { }

        public string GetName()
        {
            return "Quadratic based error";
        }

        /// <summary>
        /// Returns null without changes when both LODs are equal. Otherwise any existing target LOD
        /// is removed and replaced by a copy of the source, so the object passed in is itself
        /// changed and returned.
        /// </summary>
        public ObjectModel GetLOD(ObjectModel obj, int fromLOD, int toLOD)
        {
            RaiseProgressEvent(0);

            if (fromLOD == toLOD)
                return null;

            mObject = obj;
            mObject.RemoveLOD(toLOD);

            mObject.CloneLOD(fromLOD, toLOD);
            mObject.CleanUp();

            Initialize(toLOD);

            int baseStartCount = mObject.GetStatistics(true).GetLOD(fromLOD).Triangles;
            int nowStartCount;
            // The target triangle count is re-read after every collapse and compared with the
            // percentage of the source count.
            while ((nowStartCount = mObject.GetStatistics(true).GetLOD(toLOD).Triangles) > (mTriangleTarget / 100d) * baseStartCount)
            {
                // Fraction of the triangles to remove that are already gone. With 1000 source
                // triangles and a target of 50, the goal is 500, so a count of 800 gives 200 / 500
                // = 0.4.
                double lodProgress = (double)(baseStartCount - nowStartCount) / (baseStartCount * (1.0d - (mTriangleTarget / 100d)));
                RaiseProgressEvent(lodProgress);

                if (mEdgeList.Count == 0)
                    break;

                if (mMaxError && mEdgeList[0].Error > mMaxErrorValue)
                    break;

                // The list is sorted ascending, so element 0 is always the cheapest edge.
                Vector3d oldV1 = mEdgeList[0].Vertices[0];
                Vector3d oldV2 = mEdgeList[0].Vertices[1];
                Vector3d newV = mEdgeList[0].Vopt;

                foreach (ModelPart mp in mObject.ModelPartList)
                {
                    if (mp.LOD != toLOD)
                        continue;

                    foreach (Triangle t in mp.TriangleList)
                    {
                        foreach (Vertex v in t.Vertices)
                        {
                            if (v.Coor == oldV1 || v.Coor == oldV2)
                            {
                                // Each matching vertex gets its own clone, so moved vertices do
                                // not share one vector.
                                v.Coor = newV.Clone();
                            }
                        }
                    }
                }

                mEdgeList.RemoveAt(0);
                // The new position may already have a quadric, for example when it equals an
                // existing vertex position. In that case only the quadrics not yet counted in it
                // are added, so no quadric is summed twice.
                if (mQuadricList.ContainsKey(newV))
                {
                    if (oldV1 == newV)
                    {
                        mQuadricList[newV] += mQuadricList[oldV2];
                    }
                    else if (oldV2 == newV)
                    {
                        mQuadricList[newV] += mQuadricList[oldV1];
                    }
                    else
                    {
                        mQuadricList[newV] += (mQuadricList[oldV1] + mQuadricList[oldV2]);
                    }
                }
                else
                {
                    mQuadricList.Add(newV, mQuadricList[oldV1] + mQuadricList[oldV2]);
                }
                // Every remaining edge that touches either old end is rewired to the new position.
                // Its Q is rebuilt from the merged vertex quadrics plus its own material term, and
                // its error is re-evaluated.
                foreach (QEMEdge edge in mEdgeList)
                {
                    if (edge.Vertices[0] == oldV1 || edge.Vertices[0] == oldV2)
                    {
                        edge.Vertices[0] = newV.Clone();
                        // An edge that joined both old ends ends up with both vertices at the new
                        // position.
                        if (edge.Vertices[1] == oldV1 || edge.Vertices[1] == oldV2)
                            edge.Vertices[1] = newV.Clone();
                        edge.Q = mQuadricList[edge.Vertices[0]] + mQuadricList[edge.Vertices[1]];
                        edge.Q += edge.Q_mat;
                        edge.CalculateError();
                    }
                    else if (edge.Vertices[1] == oldV1 || edge.Vertices[1] == oldV2)
                    {
                        edge.Vertices[1] = newV.Clone();
                        edge.Q = mQuadricList[edge.Vertices[0]] + mQuadricList[edge.Vertices[1]];
                        edge.Q += edge.Q_mat;
                        edge.CalculateError();
                    }
                }
                // Resorting keeps the cheapest edge at index 0 for the next pass.
                mEdgeList.Sort(QEMEdge.ErrorComparison);
            }

            mObject.CleanUp();
            return mObject;
        }

        private Matrix GetQMatrix(Triangle t)
        {
            double[] coef = t.GetPlaneEquationCoefficient();
            return GetQMatrix(coef);
        }

        /// <summary>
        /// Takes the outer product of the plane coefficients (a, b, c, d) with themselves, so [x y
        /// z 1] times this matrix times its transpose equals (ax + by + cz + d) squared at that
        /// point.
        /// </summary>
        private Matrix GetQMatrix(double[] coef)
        {
            Matrix q = new Matrix(4, 4);
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    q.Data[i, j] = coef[i] * coef[j];
                }
            }
            return q;
        }

        private void FillQuadricList(int base_LOD)
        {
            mQuadricList = new Dictionary<Vector3d, Matrix>();

            // Ground clamp adds 10000 to the constant term, which raises the error of every edge
            // touching such a vertex by that amount.
            Matrix groundClampMat = new Matrix(4, 4);
            if (mGroundClamp)
            {
                groundClampMat.Data[3, 3] = 10000;
            }

            foreach (ModelPart mp in mObject.ModelPartList)
            {
                if (mp.LOD != base_LOD)
                    continue;

                // The scale of the part's total transformation converts the triangle's local area
                // into world area for the penalty.
                Transformation trans = mObject.RootNode.GetTotalTransformation(mp);
                double scale = trans.GetScale();
                foreach (Triangle t in mp.TriangleList)
                {
                    // The weight is 1 + AreaPenalty/100 × area × scale². With a penalty of 50,
                    // area 4 and scale 1, the plane counts three times.
                    Matrix m = GetQMatrix(t) * (1 + mAreaPenalty / 100.0d * t.GetArea() * scale * scale);
                    foreach (Vertex v in t.Vertices)
                    {
                        if (mQuadricList.ContainsKey(v.Coor))
                        {
                            mQuadricList[v.Coor] += m;
                        }
                        else
                        {
                            mQuadricList.Add(v.Coor, m);
                            // The clamp is only added when the position is first seen, so each low
                            // vertex gets it once. z here is the local coordinate, before the
                            // part's transformation is applied.
                            if (v.Coor.z <= 0)
                            {
                                mQuadricList[v.Coor] += groundClampMat;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks each triangle's three edges and keeps one QEMEdge per unordered pair of positions,
        /// recording every triangle and material that uses it. The first time an edge is seen, its
        /// Q is the sum of its two vertex quadrics.
        /// </summary>
        private void FillEdgeList(int base_LOD)
        {
            mEdgeList = new List<QEMEdge>();

            foreach (ModelPart mp in mObject.ModelPartList)
            {
                if (mp.LOD != base_LOD)
                    continue;

                foreach (Triangle t in mp.TriangleList)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Vector3d v1 = t.Vertices[mEdgeIndex[i, 0]].Coor;
                        Vector3d v2 = t.Vertices[mEdgeIndex[i, 1]].Coor;

                        QEMEdge edge = new QEMEdge(v1, v2);

                        // Contains and IndexOf use QEMEdge equality, so the reversed edge from a
                        // neighbouring triangle is found as the same edge.
                        if (!mEdgeList.Contains(edge))
                        {
                            edge.Q = mQuadricList[edge.Vertices[0]] + mQuadricList[edge.Vertices[1]];
                            mEdgeList.Add(edge);
                        }
                        else
                        {
                            edge = mEdgeList[mEdgeList.IndexOf(edge)];
                        }

                        edge.TriangleList.Add(t);

                        if (!edge.MaterialList.Contains(mp.Material))
                            edge.MaterialList.Add(mp.Material);
                    }
                }
            }

            foreach (QEMEdge edge in mEdgeList)
            {
                // Edges shared by parts with different materials get extra quadrics for planes
                // that contain the edge and stand perpendicular to each adjacent face. Moving the
                // ends off the material boundary therefore costs more.
                if (edge.MaterialList.Count > 1)
                {
                    Vector3d v = edge.Vertices[1] - edge.Vertices[0];
                    v.Normalize();
                    foreach (Triangle t in edge.TriangleList)
                    {
                        Vector3d reV = t.GetNormal().Cross(v); //Vector perpendicular to edge in face normal direction
                        double[] vecCoef = new double[4];
                        vecCoef[0] = reV.x;
                        vecCoef[1] = reV.y;
                        vecCoef[2] = reV.z;
                        vecCoef[3] = -reV.Dot(edge.Vertices[0]);
                        // Each plane is weighted by PreserveMaterials/100 × 10, so a setting of 50
                        // gives a weight of 5. Q_mat is kept separately so it can be added again
                        // when the edge's Q is rebuilt after a collapse.
                        edge.Q_mat += GetQMatrix(vecCoef) * (mPreserveMaterials / 100.0d) * 10d;
                    }
                    edge.Q += edge.Q_mat;
                }
                edge.CalculateError();
            }
        }

        /// <summary>
        /// Order matters: edge quadrics are read from the vertex quadric list, so that list must be
        /// filled first. The final sort puts the cheapest edge first.
        /// </summary>
        private void Initialize(int base_LOD)
        {
            mEdgeIndex = new int[3, 2];
            mEdgeIndex[0, 0] = 0;
            mEdgeIndex[0, 1] = 1;
            mEdgeIndex[1, 0] = 1;
            mEdgeIndex[1, 1] = 2;
            mEdgeIndex[2, 0] = 2;
            mEdgeIndex[2, 1] = 0;
            FillQuadricList(base_LOD);
            FillEdgeList(base_LOD);
            mEdgeList.Sort(QEMEdge.ErrorComparison);
        }
    }
}
