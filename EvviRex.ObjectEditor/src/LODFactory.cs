using System;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    /// <summary>
    /// Builds a simplified LOD of one object with the quadratic error LOD creator, from the LOD
    /// creator dialog's values: an absolute triangle target and weights from 0 to 1.
    /// </summary>
    public class LODFactory
    {
        public delegate void ProgressMessageHandler(ProgressArgs args);
        public event ProgressMessageHandler OnProgressMessage;

        private ObjectModel mObj;

        public LODFactory(ObjectModel obj)
        {
            mObj = obj;
        }

        /// <summary>
        /// Replaces LOD toLOD of the object by a simplified copy of LOD fromLOD.
        /// </summary>
        public void GetLOD(int target, double preserveMaterial, double preserveMapping, double groundClamp, double areaPenalty,
            int fromLOD, int toLOD, bool maxError, double maxErrorValue)
        {
            QuadraticLODCreator creator = new QuadraticLODCreator();
            // The creator takes the target as a percentage of the source LOD's triangles.
            int triangles = mObj.GetStatistics().GetLOD(fromLOD).Triangles;
            creator.TriangleTarget = triangles > 0 ? (int)Math.Round(100d * target / triangles) : 100;
            creator.PreserveMaterials = (int)Math.Round(preserveMaterial * 100);
            creator.PreserveMapping = (int)Math.Round(preserveMapping * 100);
            creator.GroundClamp = groundClamp > 0;
            creator.AreaPenalty = (int)Math.Round(areaPenalty * 100);
            creator.MaxError = maxError;
            creator.MaxErrorValue = maxErrorValue;
            creator.ProgressMessage += delegate(double progress, string action)
            {
                if (OnProgressMessage != null)
                {
                    OnProgressMessage(new ProgressArgs(progress));
                }
            };
            creator.GetLOD(mObj, fromLOD, toLOD);
        }
    }
}
