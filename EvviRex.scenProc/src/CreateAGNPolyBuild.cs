/*
 * Creates one autogen polygon building per filtered feature in each grid cell, all with the same
 * building GUID and extrusion depth. For each cell with matches, the LOD is picked from the cell
 * centre and written to the cell's autogen tile. Each feature's vertices are then converted into
 * that LOD's local coordinates and appended to the building outline. Progress is reported once per
 * cell, and the total object count is logged at the end.
 */
using System;
using System.Collections.Generic;

using EvviRex.Autogen;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using EvviRex.Utils;

namespace EvviRex.scenProc
{
    internal class CreateAGNPolyBuild : ProcStep
    {
        public CreateAGNPolyBuild()
            : base()
        {
        }

        public override String Name()
        {
            return "CREATEAGNPOLYBUILD";
        }

        public override String SampleLine()
        {
            return "CREATEAGNPOLYBUILD|filter|buildingGuid|extrusionWidth";
        }

        public override String DescriptionText()
        {
            return "Create polygonal autogen buildings for all features that" + Environment.NewLine +
                   "match the given filter. The type of building is specified" + Environment.NewLine +
                   "by buildingGuid. The extrusion width is specified as a" + Environment.NewLine +
                   "fractio of the width of the autogen LOD tile";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 3;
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
                    return AttributeType.PolyBuildingGUID;
                case 2:
                    return AttributeType.Number;
                default:
                    return AttributeType.None;
            }
        }

        public override void Process(List<GridCell> cells, String[] arguments)
        {
            Int32 numObj = 0;
            String filter = arguments[0];
            // The GUID is parsed once and shared by every building the step creates.
            Guid guid = new Guid(arguments[1]);
            // Stored as ExtrusionDepth on every building; the step description treats it as a
            // fraction of the width of the autogen LOD tile.
            Double extrusionWidth = Converter.ToDouble(arguments[2]);

            RaiseEventLogMessage(String.Format("Creating autogen polygon vegetation with filter {0}...", filter), EventLogLevel.Information);
            Int32 numCells = cells.Count;
            Int32 doneCells = 0;
            foreach (GridCell cell in cells)
            {
                List<BaseFeature> fms = cell.FilteredFeatures(filter);
                if (fms.Count > 0)
                {
                    // Only cells with at least one match get their tile's LOD set, and every
                    // feature in the cell is converted with this one LOD.
                    TerrainLOD terLOD = TerrainLOD.GetFromCoordinate(cell.GetBoundingBox().Center);
                    cell.AutogenTile.LOD = terLOD.Name;
                    foreach (BaseFeature fm in fms)
                    {
                        AGNPolyBuilding polyObj = new AGNPolyBuilding();
                        cell.AutogenTile.AddObject(polyObj);
                        polyObj.GUID = guid;
                        polyObj.ExtrusionDepth = extrusionWidth;
                        numObj++;
                        for (Int32 c = 0; c < fm.NumberOfVertices() + 1; c++)
                        {
                            Vector3d vec = fm.GetVertex(c);
                            // All outlines in a cell use the same terLOD, so they share one local
                            // frame.
                            Vector3d localVec = terLOD.ToLocalCoordinates(vec);
                            polyObj.AddVertex(localVec);
                        }
                    }
                }
                // The value is reported before doneCells is incremented: with 4 cells it is 0,
                // 0.25, 0.5 and 0.75, so this loop never sends 1.0.
                RaiseProgressMessage(Convert.ToDouble(doneCells) / Convert.ToDouble(numCells), "Creating AGNPolyBuild");
                doneCells++;
            }
            RaiseEventLogMessage(String.Format("Created {0} autogen objects", numObj), EventLogLevel.Information);
        }
    }
}
