/*
 * Creates one autogen vegetation polygon per filtered feature in each grid cell, all sharing the
 * vegetation GUID from the second argument. For each cell with matches, the LOD is picked from the
 * cell centre and stored on the cell's autogen tile. Each feature's vertices are converted into
 * that LOD's local coordinates and appended to the vegetation polygon. Progress is reported per
 * cell, and the number of polygons created is logged at the end.
 */
using System;
using System.Collections.Generic;

using EvviRex.Autogen;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;

namespace EvviRex.scenProc
{
    class CreateAGNPolyVeg : ProcStep
    {
        public CreateAGNPolyVeg()
            : base()
        {
        }

        public override String Name()
        {
            return "CREATEAGNPOLYVEG";
        }

        public override String SampleLine()
        {
            return "CREATEAGNPOLYVEG|filter|vegGuid";
        }

        public override String DescriptionText()
        {
            return "Create polygonal vegetation autogen for all features that" + Environment.NewLine +
                   "match the given filter. The type of vegetation is specified" + Environment.NewLine +
                   "by vegGuid.";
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
            return 2;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0:
                    return AttributeType.Filter;
                case 1:
                    return AttributeType.VegetationGUID;
                default:
                    return AttributeType.None;
            }
        }

        public override void Process(List<GridCell> cells, String[] arguments)
        {
            String filter = arguments[0];
            // The GUID string is parsed before any cell is touched, so a malformed value stops the
            // step with no polygons added.
            Guid guid = new Guid(arguments[1]);

            RaiseEventLogMessage(String.Format("Creating autogen polygon vegetation with filter {0}...", filter), EventLogLevel.Information);
            Int32 numCells = cells.Count;
            Int32 doneCells = 0;
            Int32 numObj = 0;
            foreach (GridCell cell in cells)
            {
                List<BaseFeature> fms = cell.FilteredFeatures(filter);
                if (fms.Count > 0)
                {
                    // The LOD comes from the cell's bounding-box centre and is set only when the
                    // cell has matching features.
                    TerrainLOD terLOD = TerrainLOD.GetFromCoordinate(cell.GetBoundingBox().Center);
                    cell.AutogenTile.LOD = terLOD.Name;
                    foreach (BaseFeature fm in fms)
                    {
                        AGNPolyVegetation polyVeg = new AGNPolyVegetation();
                        cell.AutogenTile.AddObject(polyVeg);
                        polyVeg.GUID = guid;
                        numObj++;
                        for (Int32 c = 0; c < fm.NumberOfVertices() + 1; c++)
                        {
                            Vector3d vec = fm.GetVertex(c);
                            // Every polygon in a cell is converted with the same terLOD, so they
                            // share one local frame.
                            Vector3d localVec = terLOD.ToLocalCoordinates(vec);
                            polyVeg.AddVertex(localVec);
                        }
                    }
                }
                // The fraction is computed before the increment, so with 4 cells the reported
                // values are 0, 0.25, 0.5 and 0.75.
                RaiseProgressMessage(Convert.ToDouble (doneCells) / Convert.ToDouble (numCells) , "Creating AGNPolyVeg");
                doneCells++;
            }
            RaiseEventLogMessage(String.Format("Created {0} autogen objects", numObj), EventLogLevel.Information);
        }
    }
}
