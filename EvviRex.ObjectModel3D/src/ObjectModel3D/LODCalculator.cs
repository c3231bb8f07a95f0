using System;
using System.Collections.Generic;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Converts between the distances at which geometry shows and simulator LOD values. A LOD
    /// value is the size in pixels of the model's radius in a view 1024 pixels wide with a
    /// horizontal field of view of 60 degrees; geometry of a LOD shows while the model is at least
    /// that big on screen.
    /// </summary>
    public class LODCalculator
    {
        private const double ScreenWidth = 1024;
        private const double FieldOfView = 60;
        private ObjectModel mObj;
        private double mRadius;

        public LODCalculator(ObjectModel obj)
        {
            mObj = obj;
            mRadius = obj.GetRadius();
        }

        private double Focal
        {
            get { return (ScreenWidth / 2) / Math.Tan(FieldOfView / 2 * Math.PI / 180); }
        }

        /// <summary>
        /// The LOD of geometry shown between two distances in metres, given in either order: the
        /// size at the far one. For a radius of 10 shown up to 886.8 m the LOD is 10.
        /// </summary>
        public int GetLOD(double nearDist, double farDist)
        {
            return (int)Math.Round(mRadius * Focal / Math.Max(nearDist, farDist));
        }

        /// <summary>
        /// The distance beyond which the geometry of this LOD no longer shows.
        /// </summary>
        public double GetSwitchInDistance(int lod)
        {
            return mRadius * Focal / lod;
        }

        /// <summary>
        /// The distance below which the model's next higher LOD takes over; 0 for its highest LOD.
        /// </summary>
        public double GetSwitchOutDistance(int lod)
        {
            foreach (int higher in mObj.GetLODs())
            {
                if (higher > lod)
                {
                    return GetSwitchInDistance(higher);
                }
            }
            return 0;
        }
    }
}
