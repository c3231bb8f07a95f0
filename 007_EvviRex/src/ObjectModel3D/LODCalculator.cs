using System;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Turns the distances between which geometry shows into a simulator LOD value: the size in
    /// pixels of the model's radius, seen from the far distance in a view 1024 pixels wide with a
    /// horizontal field of view of 60 degrees.
    /// </summary>
    public class LODCalculator
    {
        private const double ScreenWidth = 1024;
        private const double FieldOfView = 60;
        private double mRadius;

        public LODCalculator(ObjectModel obj)
        {
            mRadius = obj.GetRadius();
        }

        /// <summary>
        /// The two distances are in metres, in either order. For a radius of 10 shown up to
        /// 886.8 m the LOD is 10.
        /// </summary>
        public int GetLOD(double nearDist, double farDist)
        {
            double far = Math.Max(nearDist, farDist);
            double focal = (ScreenWidth / 2) / Math.Tan(FieldOfView / 2 * Math.PI / 180);
            return (int)Math.Round(mRadius * focal / far);
        }
    }
}
