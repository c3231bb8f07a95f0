using System.Collections.Generic;

// my namespaces
using EvviRex.Autogen;
using EvviRex.ObjectModel3D;

namespace GalsaLin
{
    /// <summary>
    /// A point and the autogen tile that holds it (a cell of the LOD13 grid, see TerrainLOD).
    /// </summary>
    public class AGN_location
    {
        private readonly TerrainLOD dalle;

        /// <summary>
        /// The tile of a 15-digit tile number; the point is its north-west corner.
        /// </summary>
        public AGN_location(string num_dalle)
        {
            dalle = TerrainLOD.GetFromName(num_dalle);
            Latitude = GetCoinSupGauche_latitude();
            Longitude = GetCoinSupGauche_longitude();
        }

        /// <summary>
        /// The tile that holds the point.
        /// </summary>
        public AGN_location(double latitude, double longitude)
        {
            dalle = TerrainLOD.GetFromCoordinate(new Vector3d(longitude, latitude, 0.0));
            Latitude = new Coordinates(latitude, "latitude");
            Longitude = new Coordinates(longitude, "longitude");
        }

        public Coordinates Latitude { get; set; }

        public Coordinates Longitude { get; set; }

        public Coordinates GetCentre_latitude()
        {
            return Point(0.5, 0.5).Latitude;
        }

        public Coordinates GetCentre_longitude()
        {
            return Point(0.5, 0.5).Longitude;
        }

        public Coordinates GetCoinSupGauche_latitude()
        {
            return Point(0.0, 0.0).Latitude;
        }

        public Coordinates GetCoinSupGauche_longitude()
        {
            return Point(0.0, 0.0).Longitude;
        }

        public Coordinates GetCoinInfDroit_latitude()
        {
            return Point(1.0, 1.0).Latitude;
        }

        public Coordinates GetCoinInfDroit_longitude()
        {
            return Point(1.0, 1.0).Longitude;
        }

        /// <summary>
        /// The tile's outline, from the north-west corner clockwise back to it.
        /// </summary>
        public List<Point_coordonnees> GetListPoints_poly()
        {
            return new List<Point_coordonnees> { Point(0.0, 0.0), Point(1.0, 0.0), Point(1.0, 1.0), Point(0.0, 1.0), Point(0.0, 0.0) };
        }

        /// <summary>
        /// The tile number, as the tile files are named.
        /// </summary>
        public string numDalletostring()
        {
            return dalle.Name;
        }

        /// <summary>
        /// A place of the tile in tile units from its north-west corner (x eastward, y southward).
        /// </summary>
        private Point_coordonnees Point(double x, double y)
        {
            Vector3d point = dalle.ToWorldCoordinates(new Vector3d(x, y, 0.0));
            return new Point_coordonnees { Latitude = new Coordinates(point.y, "latitude"), Longitude = new Coordinates(point.x, "longitude") };
        }
    }

    /// <summary>
    /// A point as its latitude and longitude.
    /// </summary>
    public class Point_coordonnees
    {
        public Coordinates Latitude { get; set; }

        public Coordinates Longitude { get; set; }
    }
}
