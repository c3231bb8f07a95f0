using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;
using System.ComponentModel;
using EvviRex.Interfaces;

namespace EvviRex.ObjectEditor
{
    /// <summary>
    /// Creates an LOD using Vertex Clustering as described in "Multi Resolution Terrain Rendering".
    /// Vertices are graded based on the area and angle of the triangles they are part of, as well as whether they are
    /// on or below ground. Vertices in a grid are combined into one clustered vertex.
    /// </summary>
    public class VertexClusterLODCreator : ILODCreator
    {
        public event ProgressMessage ProgressMessage;

        private ObjectModel mObject;
        private BoundingBox mBBox;
        private double mGridSize = 1;
        private List<VertexGrade> mGradeList;
        // Dictionary of vertices and the triangles of which they are part
        private Dictionary<Vector3d, List<Triangle>> mTriangleDict;
        private VertexCluster[, ,] mClusterGrid;
        // Offset for three planes of the grid, to accomodate vertices on the negative X,Y or Z side
        private int[] mClusterOffset;
        private bool mGroundClamp = true;
        private int mAreaWeight = 100;
        private int mAngleWeight = 100;
        private bool mFloatingCell = true;

        public VertexClusterLODCreator()
        { }

        [Description("Determines whether a fixed or floating cell is used, floating cells usually give better results")]
        [DisplayName("Floating cell")]
        [Browsable(true)]
        public bool FloatingCell
        {
            get
            {
                return mFloatingCell;
            }
            set
            {
                mFloatingCell = value;
            }
        }

        [Description("The size of the grid used for clustering in meters (minimum value 0.001 m)")]
        [DisplayName("Grid size")]
        [Browsable(true)]
        public double GridSize
        {
            get
            {
                return mGridSize;
            }
            set
            {
                // Values below 0.001 m are clamped up, keeping the grid divisions finite.
                if (value < 0.001)
                {
                    mGridSize = 0.001;
                }
                else
                {
                    mGridSize = value;
                }
            }
        }

        [Description("Give a big weight to vertices that are on or below ground level to clamp them to the ground")]
        [DisplayName("Ground clamp")]
        [Browsable(true)]
        public bool GroundClamp
        {
            get
            {
                return mGroundClamp;
            }
            set
            {
                mGroundClamp = value;
            }
        }

        [Description("The additional weight given to vertices based on the area of the triangles they are part of (range between 0% and 100%)")]
        [DisplayName("Area weight")]
        [Browsable(true)]
        public int AreaWeight
        {
            get
            {
                return mAreaWeight;
            }
            set
            {
                // Clamped to 0 to 100 as a percentage.
                mAreaWeight = Math.Max(Math.Min(value, 100), 0);
            }
        }

        [Description("The additional weight given to vertices based on the angle between the triangles they are part of (range between 0% and 100%)")]
        [DisplayName("Angle weight")]
        [Browsable(true)]
        public int AngleWeight
        {
            get
            {
                return mAngleWeight;
            }
            set
            {
                mAngleWeight = Math.Max(Math.Min(value, 100), 0);
            }
        }

        #region ILODCreater interface methods

        public string GetName()
        {
            return "Vertex clustering";
        }

        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
            {
                ProgressMessage(progress, "Vertex cluster LOD");
            }
        }

        /// <summary>
        /// Creates a new LOD based on a given object.
        /// </summary>
        /// <param name="obj">Object</param>
        /// <param name="fromLOD">LOD to create the new LOD from</param>
        /// <param name="toLOD">New LOD</param>
        /// <returns>Object with the new LOD created from the old one</returns>
        public ObjectModel GetLOD(ObjectModel obj, int fromLOD, int toLOD)
        {
            RaiseProgressEvent(0);
            if (fromLOD == toLOD)
            {
                // Returns null rather than an object when source and target LOD are equal.
                return null;
            }
            mObject = obj;
            // The bounding box is taken before cloning the LOD, so it covers the whole model and
            // is used both to normalise area and to size the uniform grid.
            mBBox = mObject.GetBoundingBox();
            // Creates a copy of the original LOD to change
            mObject.RemoveLOD(toLOD);
            mObject.CloneLOD(fromLOD, toLOD);
            mObject.CleanUp();
            GradeVertices(toLOD);
            if (mFloatingCell)
            {
                ClusterVerticesFloating();
            }
            else
            {
                ClusterVerticesUniform();
            }
            UpdateModel();
            RaiseProgressEvent(1);
            mObject.CleanUp();
            return mObject;
        }

        #endregion

        #region Vertex Clustering methods

        /// <summary>
        /// Calculates all dictionaries and the grade list needed for the clustering.
        /// </summary>
        /// <param name="toLOD">The LOD to cluster</param>
        private void GradeVertices(int toLOD)
        {
            mTriangleDict = new Dictionary<Vector3d, List<Triangle>>();
            // Progress runs from 0 to 0.2 for collecting and 0.2 to 0.4 for grading.
            double max = mObject.ModelPartList.Count;
            foreach (ModelPart mPart in mObject.ModelPartList)
            {
                RaiseProgressEvent(mObject.ModelPartList.IndexOf(mPart) / max * 0.2);
                if (mPart.LOD == toLOD)
                {
                    // Creates dictionary of vertices and their triangles
                    foreach (Triangle t in mPart.TriangleList)
                    {
                        foreach (Vertex v in t.Vertices)
                        {
                            if (!mTriangleDict.ContainsKey(v.Coor))
                            {
                                mTriangleDict.Add(v.Coor, new List<Triangle>());
                            }
                            mTriangleDict[v.Coor].Add(t);
                        }
                    }
                }
            }

            mGradeList = new List<VertexGrade>();
            int vertices = mTriangleDict.Keys.Count;
            int i = 0;
            foreach (Vector3d v in mTriangleDict.Keys)
            {
                RaiseProgressEvent(0.2 + (i / (double)vertices) * 0.2);
                mGradeList.Add(GradeVertex(v));
                i++;
            }
        }

        /// <summary>
        /// Grades a vertex based on the area and angle of its triangles and whether it is on or below ground
        /// </summary>
        /// <param name="v">Vertex to be graded</param>
        /// <returns>Vertex grade</returns>
        private VertexGrade GradeVertex(Vector3d v)
        {
            VertexGrade vg = new VertexGrade(v,0);
            double area = 0;
            foreach (Triangle t in mTriangleDict[v])
            {
                area += t.GetArea();
            }
            // Normalize based on size of model
            // Area weight between 0 and 5000
            area /= (mBBox.Radius * mBBox.Radius);
            vg.Grade += 5000 * area * (mAreaWeight / 100.0);
            if (mTriangleDict[v].Count > 1)
            {
                double angle = 0;
                for (int i = 1; i < mTriangleDict[v].Count; i++)
                {
                    double angleI = mTriangleDict[v][0].GetNormal().ShortestAngleWith(mTriangleDict[v][i].GetNormal());
                    // Converts the normal angle so that coplanar triangles give 180 and a sharp
                    // fold gives values near 0; the largest value is kept.
                    angleI = 180 - Math.Abs(angleI);
                    if (angleI > angle)
                    {
                        angle = angleI;
                    }
                }
                // Angle weight between 0 and 5
                vg.Grade += 5.0 * (mAngleWeight / 100.0) * Math.Cos(Math.PI * angle / 360.0);
            }
            // Height zero or below counts as ground; multiplying by 5 pulls clustered vertices
            // toward these points.
            if (mGroundClamp && v.z <= 0)
            {
                vg.Grade *= 5;
            }
            return vg;
        }

        /// <summary>
        /// Clusters vertices in a uniform grid by combining all vertices in each grid cell into
        /// one clustered vertex
        /// </summary>
        private void ClusterVerticesUniform()
        {
            InitCluster();
            double max = mGradeList.Count;
            foreach (VertexGrade vg in mGradeList)
            {
                RaiseProgressEvent(0.4 + (mGradeList.IndexOf(vg) / max) * 0.3);
                GetCluster(vg.Vertex).AddVertex(vg);
            }
        }

        /// <summary>
        /// Clusters vertices in a floating cell of one size. The highest scoring vertex is used as center
        /// for a cell. All vertices within the cell radius are added to that cell and the process is repeated
        /// with the highest scoring vertex not in any cell.
        /// </summary>
        private void ClusterVerticesFloating()
        {
            mGradeList.Sort(VertexGrade.GradeComparison);
            // Sorted descending, so the highest-graded vertex seeds each floating cell.
            mGradeList.Reverse();
            // Reuses the 3D grid as a flat list with one slot per vertex, the most clusters
            // possible; unused slots stay null.
            mClusterGrid = new VertexCluster[mGradeList.Count, 1, 1];
            int i = 0;
            double max = mGradeList.Count;
            while (mGradeList.Count > 0)
            {
                RaiseProgressEvent(0.4 + ((max - mGradeList.Count) / max) * 0.3);
                VertexCluster vc = new VertexCluster();
                Vector3d center = mGradeList[0].Vertex;
                vc.AddVertex(mGradeList[0]);
                mGradeList.RemoveAt(0);
                // Iterating backwards keeps indices valid while removing.
                for (int j = mGradeList.Count - 1; j >= 0; j--)
                {
                    // A vertex joins when within half the grid size of the seed, so a cell spans
                    // one grid size in diameter.
                    if ((mGradeList[j].Vertex - center).Length() < (mGridSize / 2.0))
                    {
                        vc.AddVertex(mGradeList[j]);
                        mGradeList.RemoveAt(j);
                    }
                }
                mClusterGrid[i,0,0] = vc;
                i++;
            }            
        }
        
        /// <summary>
        /// Creates a grid of clusters that cover the entire model
        /// </summary>
        private void InitCluster()
        {
            int XIndexMin = (int)Math.Floor(mBBox.min.x / mGridSize);
            int YIndexMin = (int)Math.Floor(mBBox.min.y / mGridSize);
            int ZIndexMin = (int)Math.Floor(mBBox.min.z / mGridSize);
            int XIndexMax = (int)Math.Ceiling(mBBox.max.x / mGridSize);
            int YIndexMax = (int)Math.Ceiling(mBBox.max.y / mGridSize);
            int ZIndexMax = (int)Math.Ceiling(mBBox.max.z / mGridSize);
            // Floor and ceiling plus one guarantee every vertex inside the bounding box maps to a
            // valid index, including negative coordinates.
            mClusterGrid = new VertexCluster[XIndexMax - XIndexMin + 1, YIndexMax - YIndexMin + 1, ZIndexMax - ZIndexMin + 1];
            mClusterOffset = new int[3];
            // Offsets shift negative cell indices to start at zero; min.x = -2.5 with grid 1 gives
            // offset 3.
            mClusterOffset[0] = -XIndexMin;
            mClusterOffset[1] = -YIndexMin;
            mClusterOffset[2] = -ZIndexMin;
        }

        /// <summary>
        /// Gets the cluster of the grid to which the given vertex belongs
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private VertexCluster GetCluster(Vector3d v)
        {
            int i = (int)Math.Floor(v.x / mGridSize) + mClusterOffset[0];
            int j = (int)Math.Floor(v.y / mGridSize) + mClusterOffset[1];
            int k = (int)Math.Floor(v.z / mGridSize) + mClusterOffset[2];
            // Cells are created lazily, so empty cells stay null and are skipped in UpdateModel.
            if (mClusterGrid[i, j, k] == null)
            {
                mClusterGrid[i, j, k] = new VertexCluster();
            }
            return mClusterGrid[i, j, k];
        }

        /// <summary>
        /// Updates the object after the clustering by assigning gained clustered vertices to the
        /// appropriate triangles
        /// </summary>
        private void UpdateModel()
        {
            double max = mClusterGrid.Length;
            int i = 0;

            foreach (VertexCluster vc in mClusterGrid)
            {
                RaiseProgressEvent(0.7 + i / max * 0.3);
                i++;
                if (vc != null)
                {
                    Vector3d newVertex = vc.ClusteredVertex();
                    foreach (VertexGrade vert in vc.Vertices)
                    {
                        // Every triangle vertex at the old position is moved to the cluster point;
                        // each gets its own clone so later edits do not alias.
                        foreach (Triangle t in mTriangleDict[vert.Vertex])
                        {
                            foreach (Vertex v in t.Vertices)
                            {
                                if (v.Coor == vert.Vertex)
                                {
                                    v.Coor = newVertex.Clone();
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
