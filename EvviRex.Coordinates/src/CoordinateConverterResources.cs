using System;
using System.Globalization;
using System.IO;
using System.Text;

// my namespaces
using EvviRex.Utils;

namespace EvviRex.Coordinates
{
    /// <summary>
    /// The geoid grid that Geoid reads: "latitude longitude height" triples at 0.5 degree steps,
    /// latitude 90 down to -90, longitude 0 to 360 within each row. The heights come from the
    /// EGM96 15' grid of the proj-data package (egm96_15.gtx).
    /// </summary>
    internal static class CoordinateConverterResources
    {
        private const string GridFile = "egm96_15.gtx";

        internal static string wwgrid
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("PROJ_DATA") ?? Environment.GetEnvironmentVariable("PROJ_LIB") ?? "/usr/share/proj";
                using (BigEndianBinaryReader reader = new BigEndianBinaryReader(Path.Combine(folder, GridFile)))
                {
                    // GTX header: south-west corner, steps, rows and columns; rows run south to north.
                    double south = reader.ReadDouble();
                    double west = reader.ReadDouble();
                    double dLat = reader.ReadDouble();
                    double dLon = reader.ReadDouble();
                    int rows = reader.ReadInt32();
                    int cols = reader.ReadInt32();
                    float[] heights = new float[rows * cols];
                    for (int i = 0; i < heights.Length; i++)
                    {
                        heights[i] = reader.ReadSingle();
                    }

                    StringBuilder grid = new StringBuilder();
                    for (double lat = 90; lat >= -90; lat -= 0.5)
                    {
                        int row = (int)Math.Round((lat - south) / dLat);
                        for (double lon = 0; lon <= 360; lon += 0.5)
                        {
                            int col = (int)Math.Round((lon - west) / dLon) % cols;
                            if (col < 0)
                                col += cols;
                            grid.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} ", lat, lon, heights[row * cols + col]);
                        }
                    }
                    return grid.ToString();
                }
            }
        }
    }
}
