/*
 * Shared base for import steps. InitProjections sets up the Proj4 source and WGS84 projections,
 * and ReProjectFeature then converts feature vertices with them. Two static helpers give importers
 * a first cell and a source-file attribute. Until InitProjections turns doReproj on,
 * ReProjectFeature does nothing.
 */
using System;
using System.Collections.Generic;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
    public abstract class GenericImporter : ProcStep
    {
        IntPtr prjSource;     // Proj4 Project structure for transformation
        IntPtr prjWGS;        // Proj4 Project structure for transformation

        bool doReproj;
        /// <summary>
        /// Work buffers for pj_transform, reused for every vertex; only index 0 is used.
        /// </summary>
        double[] x = new double[2];
        double[] y = new double[2];

        protected GenericImporter()
            : base()
        {
        }

        internal void InitProjections(string projString)
        {
            ProjApi.ProjLoader.LoadDll();
            // The match is exact and case-sensitive, so "noreproj" is passed to Proj4 as a
            // projection string.
            if (projString != "NOREPROJ")
            {
                RaiseEventLogMessage(String.Format("Initializing input projection to {0}", projString), EventLogLevel.Information);
                prjSource = ProjApi.Proj.pj_init_plus(projString);
                prjWGS = ProjApi.Proj.pj_init_plus("+proj=latlong +ellps=WGS84 +datum=WGS84 +no_defs");
                doReproj = true;
            }
            else
            {
                doReproj = false;
            }
        }

        internal void ReProjectFeature(BaseFeature feat)
        {
            if (doReproj)
            {
                for (int i = 0; i < feat.NumberOfVertices(); i++)
                {
                    Vector3d pos = feat.GetVertex(i);
                    Vector3d post = ReProjectVertex(pos);
                    // Only x and y are replaced; the vertex keeps its z.
                    pos.x = post.x;
                    pos.y = post.y;
                }
            }
        }

        private Vector3d ReProjectVertex(Vector3d posIn)
        {
            x[0] = posIn.x;
            y[0] = posIn.y;
            // Proj4 returns latitude/longitude output in radians, hence the conversion below; for
            // example, π/2 becomes 90 degrees.
            ProjApi.Proj.pj_transform(prjSource, prjWGS, 1, 1, x, y, null);

            return new Vector3d(Rad2Deg(x[0]), Rad2Deg(y[0]), 0.0);
        }

        private static double Rad2Deg(double val)
        {
            return (val * 180.0) / Math.PI;
        }

        internal static void EnsureAtLeastOneCell(List<GridCell> cells)
        {
            // Importers write into cells[0], so an empty list gets one new cell.
            if (cells.Count == 0)
                cells.Add(new GridCell());
        }

        internal static void AddFromFileAttribute(BaseFeature feat, string filename)
        {
            // Only the file name is kept, so "data/roads.shp" becomes "roads.shp".
            feat.AddAttribute("FROMFILE", System.IO.Path.GetFileName(filename));
        }
    }
}
