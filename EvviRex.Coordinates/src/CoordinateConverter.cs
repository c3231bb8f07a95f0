/*
 * Converts WGS84 positions, held with x as longitude and y as latitude in degrees and z as
 * altitude in meters, into local or Earth-centred metric coordinates and back. Angle helpers
 * convert only x and y and carry z through unchanged. The flat-earth pair scales angular offsets
 * from a reference point by fixed sphere radii, and each method inverts the other. The geocentric
 * path places points on the WGS84 ellipsoid plus a geoid height from the shared Geoid instance.
 * The relative methods subtract the reference point's XYZ and rotate the difference.
 */
using System;
using System.Linq;
using EvviRex.ObjectModel3D;

namespace EvviRex.Coordinates
{
    /// <summary>
    /// Provides various methods for converting WGS84 latitude/longitude coordinates into various coordinate systems and back
    /// </summary>
    public class CoordinateConverter
    {
        //Semi Major and Semi minor axis values for FAI Sphere
        private const double semiMajorAxisFS = 6378134.344407706;
        private const double semiMinorAxisFS = 6367311.808277457;

        //Semi Major and Semi minor axis values for WGS 84 world geodetic system, according to literature
        private const double semiMajorAxisWGS = 6378137.0;
        private const double semiMinorAxisWGS = 6356752.3142;
        private const double eccentricityWGS = 0.08181919092890624;


        public CoordinateConverter()
        {
            
        }

        //---------------------------------------------------------------------------
        // Transform from degrees into radians

        private Vector3d Deg2Rad(Vector3d deg)
        {
          Vector3d rad = new Vector3d(0, 0, deg.z);
          rad.x = Deg2Rad(deg.x);
          rad.y = Deg2Rad(deg.y);
          return rad;
        }
        
        private double Deg2Rad(double deg) 
        {
       	  return deg * Math.PI / 180.0;
        }

        //---------------------------------------------------------------------------
        // Transform from rad back into degrees

        private Vector3d Rad2Deg(Vector3d rad)
        {
            Vector3d deg = new Vector3d(0, 0, rad.z);
            deg.x = Rad2Deg(rad.x);
            deg.y = Rad2Deg(rad.y);
            return deg;
        }

        private double Rad2Deg(double rad)
        {
            return rad * 180.0 / Math.PI;
        }


        //---------------------------------------------------------------------------
        //Transformations for the "cartesian" flat earth model

        public Vector3d LatLongWGS84toFlatEarthXY(Vector3d pos, Vector3d refPoint)
        {
          Vector3d flat = new Vector3d(0, 0, pos.z);

          refPoint = Deg2Rad(refPoint);
          pos = Deg2Rad(pos);

          // Longitude offsets shrink with the cosine of the reference latitude, not the point's
          // own latitude.
          flat.x = (pos.x - refPoint.x) * semiMajorAxisFS * Math.Cos(refPoint.y);

          // Example: a 0.001 degree latitude difference is 1.745e-5 rad, times 6367311.8 gives
          // about 111.1 m.
          flat.y = (pos.y - refPoint.y) * semiMinorAxisFS;

          return flat;
        }

        public Vector3d FlatEarthXYtoLatLongWGS84(Vector3d pos, Vector3d refPoint)
        {
          Vector3d ret = new Vector3d(0, 0, pos.z);

          // pos is already in meters, so only the reference point goes to radians; ret stays in
          // radians until Rad2Deg.
          refPoint = Deg2Rad(refPoint);

          ret.x = refPoint.x + pos.x / (semiMajorAxisFS * Math.Cos(refPoint.y));

          ret.y = refPoint.y + pos.y / semiMinorAxisFS;

          return Rad2Deg(ret);
        }

        //---------------------------------------------------------------------------
        //Transformations for the "spherical" flat earth model

        public Vector3d LatLongWGS84toGeoCentricXYZ(Vector3d pos)
        {
          Vector3d r = new Vector3d();

          pos = Deg2Rad(pos);

          // Prime vertical radius of curvature, a / sqrt(1 - e² sin²(lat)), with lat in radians.
          double e = semiMajorAxisWGS / Math.Sqrt(1d - Math.Pow(eccentricityWGS * Math.Sin(pos.y), 2.0));

          // GetGeoidAlt takes degrees, so the radian vector is converted back; the geoid height is
          // then added to pos.z on every axis.
          double geoidAlt = Geoid.Instance.GetGeoidAlt(Rad2Deg(pos));

          r.x = (e + pos.z + geoidAlt) * Math.Cos(pos.y) * Math.Cos(pos.x);

          r.y = (e + pos.z + geoidAlt) * Math.Cos(pos.y) * Math.Sin(pos.x);

          // (b/a)² equals 1 - e², the ellipsoid factor on the radius for the polar axis.
          r.z = (Math.Pow((semiMinorAxisWGS / semiMajorAxisWGS), 2.0) * e + pos.z + geoidAlt) * Math.Sin(pos.y);

          return r;
        }

        public Vector3d LatLongWGS84toRelativeGeoCentricXYCurved(Vector3d pos, Vector3d refPoint)
        {
          Vector3d refPointPlacement = LatLongWGS84toGeoCentricXYZ(refPoint);
          Vector3d posPlacement = LatLongWGS84toGeoCentricXYZ(pos);
          Vector3d pregeocentric = posPlacement - refPointPlacement;

          Transformation geotransform = new Transformation();

          // The angles come from refPoint in degrees, because refPoint itself is never converted
          // in this method.
          geotransform.SetRotationByAxis(0.0, 0.0, -90.0 - refPoint.x);

          Transformation geotransform2 = new Transformation();

          geotransform2.SetRotationByAxis(-90.0 + refPoint.y, 0.0, 0.0);

          // The longitude-based rotation must come first; rotations do not commute, so swapping
          // them changes the result.
          Vector3d tmp = geotransform.Apply(pregeocentric);

          Vector3d geocentric = geotransform2.Apply(tmp);

          return geocentric;
        }

        public Vector3d LatLongWGS84toRelativeGeoCentricXYFlat(Vector3d pos, Vector3d refPoint)
        {
          Vector3d geocentric= LatLongWGS84toRelativeGeoCentricXYCurved(pos, refPoint);

          // Drops the third component after rotation and keeps the two in-plane axes.
          geocentric.z = 0.0;
          return geocentric;
        }
    }
}
