/*
 * Creates one row house autogen object for each polygon feature that matches a filter, aligned to
 * the feature's minimum-area bounding rectangle. Every cell with matches gets its tile LOD from
 * the cell's center, and all geometry is converted into that LOD's local coordinates. The first
 * three rectangle corners define the object. Corner 0 is its position, and the edge to corner 1
 * gives its unit direction. The diagonal to corner 2, split along and across that direction, gives
 * its length and width.
 */
using System;
using System.Collections.Generic;
using EvviRex.Autogen;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;


namespace EvviRex.scenProc
{
    class CreateAGNRowHouse : ProcStep
    {
        public CreateAGNRowHouse()
            : base()
        {
        }
        public override string Name()
        {
            return "CREATEAGNROWHOUSE";
        }

        public override string SampleLine()
        {
            return "CREATEAGNROWHOUSE|filter";
        }

        public override string DescriptionText()
        {
            return "Create rowhouse autogen buildings for all features that" + Environment.NewLine +
                   "match the given filter.";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 1;
        }

        public override int MaximumAttributes()
        {
            // Exactly one argument, the filter, is accepted.
            return 1;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0:
                    return AttributeType.Filter;
            }
            return AttributeType.None;
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            string filter = arguments[0];
            int rowHouses = 0;

            RaiseEventLogMessage(String.Format("Creating autogen row houses with filter {0}...", filter), EventLogLevel.Information);
            foreach (GridCell cell in cells)
            {
                // find all features in cell for the given filter
                List<BaseFeature> featList = cell.FilteredFeatures(filter);
                if (featList.Count > 0)
                {
                    // get LOD for cell
                    TerrainLOD lod = TerrainLOD.GetFromCoordinate(cell.GetBoundingBox().Center);
                    cell.AutogenTile.LOD = lod.Name;

                    // now create rowhouses for each feature
                    foreach (BaseFeature feat in featList)
                    {
                        // Features that are not PolygonFeature become null here and are
                        // skipped. The filter should only select polygons.
                        PolygonFeature rect = feat as PolygonFeature;
                        if (rect == null)
                        {
                            continue;
                        }

                        // create basic AGN object
                        AGNRowHouse rh = new AGNRowHouse();
                        cell.AutogenTile.AddObject(rh);
                        // Only polygon features reach this point, so the logged total counts the
                        // objects actually created.
                        rowHouses++;

                        // get minimum area bounding rectangle
                        Polygon poly = rect.GetMinimumAreaPolygon();

                        // adjust orientation and position in AGN-relative coordinates
                        Vector3d vec0 = poly.GetVertex(0).Coor;
                        Vector3d vec1 = poly.GetVertex(1).Coor;
                        Vector3d vec2 = poly.GetVertex(2).Coor;

                        // The corners are converted before any vector math, so the direction and
                        // offset are in the tile's local units rather than in the source
                        // coordinates.
                        Vector3d loc00 = lod.ToLocalCoordinatesCenter(vec0);
                        Vector3d loc11 = lod.ToLocalCoordinatesCenter(vec1);
                        Vector3d loc22 = lod.ToLocalCoordinatesCenter(vec2);

                        Vector3d dir = loc11 - loc00;
                        dir.Normalize();

                        Vector3d up = new Vector3d(0.0, 0.0, 1.0);
                        // Z cross dir is the in-plane perpendicular to dir, so dir and side form
                        // a local 2D frame.
                        Vector3d side = up.Cross(dir);
                        // Worked example: local corners (0,0,0), (2,0,0) and (2,1,0) give dir
                        // (1,0,0), side (0,1,0) and diagonal (2,1,0). The offset is then (2,1): 2
                        // along the row and 1 across it. These projections rely on vertex 2 being
                        // the corner opposite vertex 0.
                        Vector3d diagonal = loc22 - loc00;
                        Vector3d offset = new Vector3d();
                        offset.x = diagonal.Dot(dir);
                        offset.y = diagonal.Dot(side);

                        rh.Position = loc00;
                        rh.Direction = dir;
                        rh.Offset = offset;
                    }
                }
            }
            RaiseEventLogMessage(String.Format("Created {0} autogen objects", rowHouses), EventLogLevel.Information);
        }
    }
}
