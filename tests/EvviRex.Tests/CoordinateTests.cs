using System;
using EvviRex.Coordinates;
using EvviRex.ObjectModel3D;
using Xunit;

namespace EvviRex.Tests
{
    public class CoordinateTests
    {
        private const double a = 6378137.0;
        private const double b = 6356752.3142;
        private readonly CoordinateConverter cc = new CoordinateConverter();
        // x is longitude, y latitude, z height.
        private readonly Vector3d reference = new Vector3d(4, 52, 0);

        [Fact]
        public void FlatEarthXYAndBack()
        {
            Vector3d pos = new Vector3d(4.01, 52.001, 12);

            Vector3d flat = cc.LatLongWGS84toFlatEarthXY(pos, reference);

            Assert.Equal(0.01 * Math.PI / 180 * 6378134.344407706 * Math.Cos(52 * Math.PI / 180), flat.x, 6);
            Assert.Equal(0.001 * Math.PI / 180 * 6367311.808277457, flat.y, 6);
            Assert.Equal(12, flat.z);
            Vector3d back = cc.FlatEarthXYtoLatLongWGS84(flat, reference);
            Assert.Equal(4.01, back.x, 10);
            Assert.Equal(52.001, back.y, 10);
            Assert.Equal(12, back.z);
        }

        [Fact]
        public void GeocentricXYZIncludesTheGeoidHeight()
        {
            // EGM96: 17.16 m at 0°N 0°E, 13.61 m at the north pole.
            Vector3d equator = cc.LatLongWGS84toGeoCentricXYZ(new Vector3d(0, 0, 100));
            Assert.Equal(a + 100 + 17.1616, equator.x, 3);
            Assert.Equal(0, equator.y, 6);
            Assert.Equal(0, equator.z, 6);

            Vector3d pole = cc.LatLongWGS84toGeoCentricXYZ(new Vector3d(0, 90, 0));
            Assert.Equal(b + 13.6062, pole.z, 3);

            // Between grid points the four neighbours count equally at the middle of a cell.
            Vector3d mid = cc.LatLongWGS84toGeoCentricXYZ(new Vector3d(0.25, 0.25, 0));
            double e2 = 1 - (b / a) * (b / a);
            double n = a / Math.Sqrt(1 - e2 * Math.Pow(Math.Sin(0.25 * Math.PI / 180), 2));
            Assert.Equal((n + 17.0901) * Math.Cos(0.25 * Math.PI / 180), Math.Sqrt(mid.x * mid.x + mid.y * mid.y), 3);
            // West longitudes are looked up like their east equivalent: -4.29 m at 0°N 90°W.
            Vector3d west = cc.LatLongWGS84toGeoCentricXYZ(new Vector3d(-90, 0, 0));
            Assert.Equal(-a + 4.2865, west.y, 3);
        }

        [Fact]
        public void RelativeGeocentricFollowsTheCurvature()
        {
            Vector3d north = cc.FlatEarthXYtoLatLongWGS84(new Vector3d(0, 1000, 0), reference);
            Vector3d east = cc.FlatEarthXYtoLatLongWGS84(new Vector3d(1000, 0, 0), reference);

            Vector3d n = cc.LatLongWGS84toRelativeGeoCentricXYCurved(north, reference);
            Vector3d e = cc.LatLongWGS84toRelativeGeoCentricXYCurved(east, reference);

            Assert.Equal(0, n.x, 2);
            Assert.InRange(n.y, 1000, 1003);
            Assert.InRange(n.z, -0.1, -0.06);
            Assert.InRange(e.x, 1000, 1005);
            // A parallel bends towards the pole: about d² tan(lat) / 2R north.
            Assert.InRange(e.y, 0.09, 0.11);
            Assert.InRange(e.z, -0.1, -0.06);
            Assert.Equal(0, cc.LatLongWGS84toRelativeGeoCentricXYCurved(reference, reference).Length(), 9);
            Assert.Equal(0, cc.LatLongWGS84toRelativeGeoCentricXYFlat(north, reference).z);
        }
    }
}
