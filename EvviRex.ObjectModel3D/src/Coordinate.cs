/*
 * Gives a Vector3d geographic names, storing longitude in x, latitude in y and altitude in z, so a
 * Coordinate can be passed wherever a Vector3d is expected.
 */
using System;

namespace EvviRex.ObjectModel3D
{
    [Serializable]
    public class Coordinate : Vector3d
    {
        public Coordinate()
        { }
        /// <summary>
        /// Argument order is longitude then latitude, matching x then y.
        /// </summary>
        public Coordinate(double lon, double lat)
        {
            // Values are stored without any range check, so a latitude beyond 90 or a longitude
            // beyond 180 is kept as given.
            Latitude = lat; Longitude = lon;
        }

        public double Latitude
        {
            get { return y; }
            set { y = value; }
        }

        public double Longitude
        {
            get { return x; }
            set { x = value; }
        }

        public double Altitude
        {
            get { return z; }
            set { z = value; }
        }
    }
}
