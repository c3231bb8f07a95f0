/*
 * Process reads the filter, the roof GUID and an optional options string, then walks the cells one
 * by one. For each cell with matching features, it picks a terrain LOD from the cell centre and
 * stores its name on the cell's autogen tile. Each polygon's minimum-area rectangle is then
 * measured in that LOD's local coordinates. The rectangle may be split according to MAXRATIO, and
 * every piece is handed to AddAGNBuilding, which attaches an AGNGenericBuilding to the tile.
 * optionsDict is the only state shared between calls: it is reset at the start of Process, filled
 * by ParseAdditionalOptions before the cell loop, and read for each feature.
 */
using System;
using System.Collections.Generic;

using EvviRex.Autogen;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.scenProc
{
    /// <summary>
    /// Builds rectangular autogen buildings from each polygon's minimum-area rectangle. Overly
    /// elongated rectangles are split into equal pieces along their long side.
    /// </summary>
    class CreateAGNGenBuild : ProcStep
    {
        /// <summary>
        /// Recreated at the start of every Process call, so options from an earlier run never carry
        /// over. It is filled only when a third argument is given.
        /// </summary>
        private Dictionary<String, String> optionsDict;

        public CreateAGNGenBuild()
            : base()
        {
        }

        public override String Name()
        {
            return "CREATEAGNGENBUILD";
        }

        public override String SampleLine()
        {
            return "CREATEAGNGENBUILD|filter|roofGuid|options";
        }

        public override String DescriptionText()
        {
            return "Create rectangular autogen buildings for all features that" + Environment.NewLine +
                   "match the given filter. The roof will have the type specified" + Environment.NewLine +
                   "by roofGuid. Optionally additional options can be given." + Environment.NewLine +
                   "Supported options are:" + Environment.NewLine +
                   "MAXRATIO: maximum ratio between length and width of building" + Environment.NewLine +
                   "          buildings outside of this ratio will be split into" + Environment.NewLine +
                   "          multiple buidlings";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 2;
        }

        public override int MaximumAttributes()
        {
            return 3;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0:
                    return AttributeType.Filter;
                case 1:
                    return AttributeType.RoofGUID;
                case 2:
                    return AttributeType.BuildingOptions;
                default:
                    return AttributeType.None;
            }
        }

        public override void Process(List<GridCell> cells, String[] arguments)
        {
            Int32 numObj = 0;
            optionsDict = new Dictionary<string, string>();
            String filter = arguments[0];
            // A roofGuid that is not a valid GUID string makes the Guid constructor throw before
            // any cell is touched.
            Guid roofGuid = new Guid(arguments[1]);
            if (arguments.Length > 2)
            {
                ParseAdditionalOptions(arguments[2]);
            }

            RaiseEventLogMessage(String.Format ("Creating autogen generic buildings with filter {0}...", filter), EventLogLevel.Information);
            Int32 numCells = cells.Count;
            Int32 doneCells = 0;
            foreach (GridCell cell in cells)
            {
                List<BaseFeature> fms = cell.FilteredFeatures(filter);
                if (fms.Count > 0)
                {
                    // The LOD is chosen once per cell, and only for cells with matching features.
                    // All of that cell's buildings are placed in the local frame of this one LOD.
                    TerrainLOD terLOD = TerrainLOD.GetFromCoordinate(cell.GetBoundingBox().Center);
                    cell.AutogenTile.LOD = terLOD.Name;
                    foreach (BaseFeature fm in fms)
                    {
                        PolygonFeature poly = fm as PolygonFeature;
                        // Points, lines and other non-polygon features are skipped silently and
                        // are not counted in numObj.
                        if (poly == null)
                        {
                            continue;
                        }
                        // p1 to p2 gives the building direction. The position of p3 relative to
                        // p1, expressed along that side and its perpendicular, gives the length
                        // (x) and width (y).
                        Polygon minPoly = poly.GetMinimumAreaPolygon ();
                        Vector3d p1 = minPoly.GetVertex(0).Coor;
                        Vector3d p2 = minPoly.GetVertex(1).Coor;
                        Vector3d p3 = minPoly.GetVertex(2).Coor;
                        // The three corners go through the same conversion, so their differences
                        // are offsets in the local frame.
                        Vector3d posLocal = terLOD.ToLocalCoordinatesCenter(p1);
                        Vector3d p2Local = terLOD.ToLocalCoordinatesCenter(p2);
                        Vector3d p3Local = terLOD.ToLocalCoordinatesCenter(p3);
                        Vector3d side1 = p2Local - posLocal;
                        // side1 becomes a unit vector, so the dot products below give plain
                        // lengths along each axis.
                        side1.Normalize();
                        // The perpendicular is z × side1, so side2 lies 90° anticlockwise from
                        // side1 in the horizontal plane.
                        Vector3d pz = new Vector3d(0.0, 0.0, 1.0);
                        Vector3d side2 = pz.Cross(side1);
                        Vector3d p3Loc = p3Local - posLocal;
                        Vector3d offset = new Vector3d();
                        offset.x = p3Loc.Dot(side1);
                        // If p3 lies to the right of side1, offset.y comes out negative, and the
                        // MAXRATIO test below then leaves the rectangle unsplit.
                        offset.y = p3Loc.Dot(side2);
                        Int32 numBuild = 1;
                        Boolean growSide1 = true;
                        // Near-zero sides are excluded from splitting to avoid dividing by zero.
                        // For example, with x=30, y=10 and MAXRATIO 2, the count is ceil(30/20)=2,
                        // which gives two 15×10 buildings placed side by side.
                        if (optionsDict.ContainsKey("MAXRATIO") && offset.x > 1E-09 && offset.y > 1E-09)
                        {
                            Double maxRatio = Converter.ToDouble(optionsDict["MAXRATIO"]);
                            if (offset.x / offset.y > maxRatio)
                            {
                                numBuild = Convert.ToInt32 (Math.Ceiling(offset.x / (maxRatio * offset.y)));
                                offset.x /= numBuild;
                            }
                            else if (offset.y / offset.x > maxRatio)
                            {
                                // For example, with x=8, y=40 and MAXRATIO 2, y/x=5 exceeds 2, so
                                // the count is ceil(40/16)=3 and y shrinks to about 13.33. The
                                // three pieces are then stacked along side2.
                                numBuild = Convert.ToInt32(Math.Ceiling(offset.y / (maxRatio * offset.x)));
                                offset.y /= numBuild;
                                growSide1 = false;
                            }
                        }
                        // Each piece starts where the previous one ended, moved by one piece
                        // length along side1 or side2, so the pieces abut. All pieces share the
                        // same direction and size.
                        for (Int32 b = 0; b < numBuild; b++)
                        {
                            AddAGNBuilding(cell, roofGuid, posLocal, side1, offset);
                            numObj++;
                            if (growSide1)
                            {
                                posLocal += side1 * offset.x;
                            }
                            else
                            {
                                posLocal += side2 * offset.y;
                            }
                        }
                    }
                }
                // Progress is reported before the counter is incremented, so the last value sent
                // is below 1.
                RaiseProgressMessage(Convert.ToDouble(doneCells) / Convert.ToDouble(numCells), "Creating AGNGenBuild");
                doneCells++;
            }
            // numObj counts pieces, so a polygon split into three adds three.
            RaiseEventLogMessage (String.Format("Created {0} autogen objects", numObj), EventLogLevel.Information);
        }

        /// <summary>
        /// Options take the form KEY=value;KEY=value. A part without '=' makes the indexing throw,
        /// and a repeated key makes Add throw.
        /// </summary>
        private void ParseAdditionalOptions(String options)
        {
            // Keys are stored exactly as written, and the dictionary compares them
            // case-sensitively, so only the spelling MAXRATIO is recognised by Process.
            String[] opts = options.Split(';');
            foreach (String opt in opts)
            {
                String[] keyVal = opt.Split('=');
                optionsDict.Add(keyVal[0], keyVal[1]);
            }
        }

        private void AddAGNBuilding (GridCell cell, Guid guid, Vector3d pos, Vector3d dir, Vector3d size)
        {
            // pos is the piece's start corner in local LOD coordinates, dir is the unit direction
            // of side1, and size holds the length along dir in x and the width in y.
            AGNGenericBuilding gb = new AGNGenericBuilding ();
            cell.AutogenTile.AddObject(gb);
            gb.GUID = guid;
            gb.Position = pos;
            gb.Direction = dir;
            gb.Offset = size;            
        }
    }
}
