using System;

namespace EvviRex
{
    /// <summary>
    /// Statische Klasse fuer Koordinaten Transformationen
    /// </summary>
    public class CoordinateConverter
    {

        // semi major and minor axis of earth (wgs84)
        private const double SemiMajorAxis = 6378137.0;
        /// <summary>
        /// This is the WGS84 semi-minor axis b. It is used both for the north offset and for the
        /// (b/a)² factor in the Z term.
        /// </summary>
        private const double SemiMinorAxis = 6356752.3142;
        // ellipsoid exentrizity of earth
        private const double Eccentricity = 0.081819190842622;

        /// <summary>
        /// WGS84 Geographische LLE to FS XYZ 
        /// </summary>
        /// <param name="lle">Geographischer Koordinatenvektor (Degree)</param>
        /// <param name="olle">Offset/Referenzpunkt Koordinatenvektor (Degree)</param>
        /// <returns>FSXYZ Koordinatenvektor (Meter)</returns>
        public static Vector3d WGS84LLEtoFSXYZ(Vector3d lle, Vector3d olle)
        {
            // Daten aufbereiten
            Vector3d P = new Vector3d(0, 0, lle.z);
            // Both vectors are converted to radians; only x (longitude) and y (latitude) are
            // changed, and z passes through.
            olle = Deg2Rad(olle);
            lle = Deg2Rad(lle);

            // Offset auf alle Koordinaten 
            
            P.x = (lle.x - olle.x) * SemiMajorAxis * Math.Cos(olle.y);
            // This is a flat approximation. East equals Δlon times a times cos(ref lat); north
            // equals Δlat times b. At 50° latitude, 0.001° of longitude is
            // 0.001·π/180·6378137·0.643 ≈ 71.6 m, and 0.001° of latitude is about 110.9 m.
            P.y = (lle.y - olle.y) * SemiMinorAxis;

            // z keeps the input elevation unchanged; it is not shifted by the reference point.
            return P;
        }

        /// <summary>
        /// Umrechnung Grad/Bogenmass
        /// </summary>
        /// <param name="deg"></param>
        /// <returns></returns>
        private static Vector3d Deg2Rad(Vector3d deg)
        {
            Vector3d rad = new Vector3d(0, 0, deg.z);
            rad.x = deg.x * Math.PI / 180;
            rad.y = deg.y * Math.PI / 180;
            return rad;
        }

        /// <summary>
        /// Umrechnung von WGS84 LLE nach XYZ im WGS84 Datum
        /// </summary>
        /// <param name="lle">Geographischespositionsvektor (Grad)</param>
        /// <returns>XYZ Positionsvektor (Meter)</returns>
        public static Vector3d WGS84LLEtoWGS84XYZ(Vector3d lle)
        {
            Vector3d P = new Vector3d();
            lle = Deg2Rad(lle);
            // N is the radius of curvature in the prime vertical, which grows from a at the
            // equator towards the poles.
            double N = SemiMajorAxis / Math.Sqrt(1 - Math.Pow(Eccentricity * Math.Sin(lle.y), 2));
            P.x = (N + lle.z) * Math.Cos(lle.y) * Math.Cos(lle.x);
            P.y = (N + lle.z) * Math.Cos(lle.y) * Math.Sin(lle.x);
            // (b/a)² equals 1−e², so this is the standard ellipsoidal Z formula.
            P.z = (Math.Pow(SemiMinorAxis / SemiMajorAxis, 2) * N + lle.z) * Math.Sin(lle.y);

            return P;
        }

        /// <summary>
        /// Konvertiert LLE nach XYZ wenn die ursprungs Position
        /// im Punkt (0,0,0) ist
        /// </summary>
        /// <param name="lle">geographische Position</param>
        /// <param name="olle">Ursprungs Position des Zielsystemes</param>
        /// <returns>XYZ Position des Zielsystems</returns>
        public static Vector3d WGS84LLEtoWGS84XYZ(Vector3d lle, Vector3d olle)
        {
            // problem wird dadruch geloest, indem die Ebene
            // an der der die Umrechnung modelliert wird, sodass der 
            // Bezugspunkt Ursprung X,Y,Z ist

            // zuerst allgemeine Transformation nach WGS84 XYZ
            Vector3d A = WGS84LLEtoWGS84XYZ(olle);
            // das ist der Mittelpunkt oder Ursprung
            // ist zwar nur X Richtung auf Nullmeridian genau, aber sollte 
            // fuer Genauigkeitsanforerungen hinreichend genau sein.
            // Nun berechnung des horizontalen Normalenvektors
            Transformation t1 = new Transformation();
            // Turns the reference meridian onto a fixed axis. olle is still in degrees here, as
            // SetRotationByAxis is given degrees.
            t1.SetRotationByAxis(0, 0, -90 - olle.x);
            Vector3d tA = t1.Apply(A);

            // Unit normal of the local horizontal plane in the rotated frame, built from the
            // reference latitude in degrees.
            Vector3d N = new Vector3d(0, -Math.Cos(olle.y * Math.PI / 180), Math.Sin(olle.y * Math.PI / 180));

            // schneide X und Y-dimension entsprechend.
            // berechne den Schnitpunkt
            Vector3d P = tA - tA.z / N.z * N;

            // normalenvektor
            Vector3d n = tA - P;

            // rotiere den vektor am nullmeridian um die y-achse
            Transformation t2 = new Transformation();
            t2.SetRotationByAxis(-90 + olle.y, 0, 0);
            Vector3d on = t2.Apply(n);


            // in wgs84 xyz umwandeln
            Vector3d Q = WGS84LLEtoWGS84XYZ(lle);

            // The target point goes through the same rotation and shift as the reference point, so
            // both end up in the same frame.
            Vector3d tQ = t1.Apply(Q);

            // parallelverschiebung zum ursprung.
            Vector3d oQ = tQ - P;

            // rotation um y-achse
            Vector3d toQ = t2.Apply(oQ);

            // Subtracting the rotated normal places the reference point itself at the origin.
            return toQ - on;


        }

    }
}
