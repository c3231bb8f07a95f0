using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EvviRex.ObjectModel3D;

namespace EvviRex.Coordinates
{
    /// <summary>
    /// wwgrid      =  World wide grid of Geoid heights given by:
    ///                  Latitude Longitude WGS 84 Ellipsoid Height
    ///                  Angles in decimal degrees, East Longitude positive
    ///                  Height in meters above WGS 84 Ellipsoid
    ///                  Global grid, 1/2 degree (30') resolution
    ///                  Latitude   90 to -90 degrees
    ///                  Longitude   0 to 360 degrees
    ///                  The World Wide grid was derived (and extended over the poles)
    ///                  from the Hybrid Global Geoid located at
    ///                  ftp://dodgeoid.wes.army.mil/ghgeoid/ghgeoid.zip.
    /// WW15MGH.GRD is the Hybrid Global Geoid model created by the
    /// Joint Project between EGM96 and GRS 80.
    /// Ellipsoid = WGS 84
    /// Free air gravity anomalies derived from Gravsoft data without
    /// any processing, except interpolation for removing blanks.
    /// Minimum Geoid = -107.277m (landmask min = -105.32m)
    /// Maximum Geoid =   86.83m
    /// </summary>
    class Geoid
    {
        /// <summary>
        /// Built on first access, so the whole grid is parsed only once.
        /// </summary>
        private static Geoid instance;
        private List<double> geoidList;

        private Geoid()
        {
            InitGeoid();
        }


        public static Geoid Instance
        {
            get
            {
                if (instance == null)
                    instance = new Geoid();
                return instance;
            }
        }

        private void InitGeoid()
        {
            geoidList = new List<double>();

            char[] delimiterChars = { ' ' };

            // The resource holds space-separated triples of latitude, longitude and height. Only
            // the height is kept, so lookups rely on the row order: latitude 90 down to -90,
            // longitude 0 to 360 within each row.
            string[] words = CoordinateConverterResources.wwgrid.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            // Put Geoid values into list
            for (int i = 0; i < words.Length; i += 3)
            {
                // Invariant culture keeps the decimal-point parsing independent of the machine's
                // locale.
                geoidList.Add(Convert.ToDouble(words[i + 2], CultureInfo.InvariantCulture));
            }

        }

        public double GetGeoidAlt(Vector3d pos)
        {
            double lat = pos.y;
            double lon = pos.x;

            // Longitude is mapped to 0..360 to match the grid; values outside -360..360 give an
            // index beyond the list.
            if (lon < 0)
            {
                lon += 360;
            }

            // 0 to 360 in 0.5° steps is 721 columns, both ends included; 361 rows give 260,281
            // values.
            int ncols = 721;

            // Find the four closest Geoid lat/lon grid points
            double colvirutal = lon / .5;
            // Example: lat 47.3, lon 8.55 gives row 85.4 and column 17.1, so r1 85, r2 86, c1 17,
            // c2 18.
            double rowvirtual = (90.0 - lat) / .5;
            double c1 = Math.Floor(colvirutal);
            double r1 = Math.Floor(rowvirtual);
            double c2 = Math.Ceiling(colvirutal);
            double r2 = Math.Ceiling(rowvirtual);

            // Determine the relative differences of the gridded points to the data point
            double dy1 = colvirutal - c1;
            double dx1 = c2 - colvirutal;
            double dy2 = rowvirtual - r1;
            double dx2 = r2 - rowvirtual;

            // If data is on the border, make the relative difference one.
            if (dy2==0 && dx2 == 0)
              dx2=1.0;
            // On a grid line floor and ceiling coincide and both fractions are zero; setting one
            // to 1 gives that row or column full weight instead of a result of 0.
            if (dy1==0 && dx1 == 0) 
              dx1=1.0;

            // Get grid point values
            double a1 = geoidList[(int)(r1 * ncols + c1)];
            double a2 = geoidList[(int)(r1 * ncols + c2)];
            double b1 = geoidList[(int)(r2 * ncols + c1)];
            double b2 = geoidList[(int)(r2 * ncols + c2)];

            // Perform interpolation
            double alt = a1 * dx2 * dx1 + a2 * dx2 * dy1 + b1 * dy2 * dx1 + b2 * dy2 * dy1;

            // With the example numbers the weights for a1, a2, b1, b2 are 0.54, 0.06, 0.36 and
            // 0.04, summing to 1.
            return alt;

        }


    }
}
