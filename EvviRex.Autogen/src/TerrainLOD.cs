using System;
using System.Text;

// my namespaces
using EvviRex.ObjectModel3D;

namespace EvviRex.Autogen
{
    /// <summary>
    /// A cell of the LOD13 terrain grid, the area of one autogen tile: 120/8192 degrees of
    /// longitude by 90/8192 degrees of latitude. Columns (u) count eastward from 180W, rows (v)
    /// southward from 90N.
    /// </summary>
    public class TerrainLOD
    {
        private const double CellLongitude = 120.0 / 8192.0;
        private const double CellLatitude = 90.0 / 8192.0;

        private readonly int u;
        private readonly int v;

        private TerrainLOD(int u, int v)
        {
            this.u = u;
            this.v = v;
        }

        /// <summary>
        /// The cell that holds the point (x = longitude, y = latitude, in degrees).
        /// </summary>
        public static TerrainLOD GetFromCoordinate(Vector3d lonLat)
        {
            return new TerrainLOD((int)Math.Floor((lonLat.x + 180.0) / CellLongitude), (int)Math.Floor((90.0 - lonLat.y) / CellLatitude));
        }

        /// <summary>
        /// The cell of a name (see Name).
        /// </summary>
        public static TerrainLOD GetFromName(string name)
        {
            int u = 0;
            int v = 0;
            foreach (char digit in name)
            {
                u = 2 * u + ((digit - '0') & 1);
                v = 2 * v + ((digit - '0') >> 1);
            }
            return new TerrainLOD(u, v);
        }

        /// <summary>
        /// 15 digits, most significant bit first: digit i = 2 * bit i of v + bit i of u. The tile's
        /// file is named after it ("&lt;Name&gt;an.agn").
        /// </summary>
        public string Name
        {
            get
            {
                StringBuilder name = new StringBuilder();
                for (int bit = 14; bit >= 0; bit--)
                {
                    name.Append(2 * ((v >> bit) & 1) + ((u >> bit) & 1));
                }
                return name.ToString();
            }
        }

        /// <summary>
        /// The cell's size in degrees of longitude (x) and latitude (y).
        /// </summary>
        public Vector3d Size
        {
            get { return new Vector3d(CellLongitude, CellLatitude, 0.0); }
        }

        /// <summary>
        /// A point in cell units from the cell's top left (north-west) corner: 0..1 eastward in x,
        /// 0..1 southward in y.
        /// </summary>
        public Vector3d ToLocalCoordinates(Vector3d lonLat)
        {
            return new Vector3d((lonLat.x + 180.0) / CellLongitude - u, (90.0 - lonLat.y) / CellLatitude - v, 0.0);
        }

        /// <summary>
        /// The point (x = longitude, y = latitude, in degrees) of a place in cell units, as
        /// ToLocalCoordinates gives them.
        /// </summary>
        public Vector3d ToWorldCoordinates(Vector3d local)
        {
            return new Vector3d((u + local.x) * CellLongitude - 180.0, 90.0 - (v + local.y) * CellLatitude, 0.0);
        }

        /// <summary>
        /// A point in cell units from the cell's centre: -0.5..0.5, with the axes of
        /// ToLocalCoordinates.
        /// </summary>
        public Vector3d ToLocalCoordinatesCenter(Vector3d lonLat)
        {
            return ToLocalCoordinates(lonLat) - new Vector3d(0.5, 0.5, 0.0);
        }
    }
}
