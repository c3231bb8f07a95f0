/*
 * Turns each feature that matches a filter into one rectangular vegetation autogen object covering
 * the feature's bounding box. Process walks the cells in order. For a cell with matches it picks a
 * terrain LOD from the cell's center, stores the LOD name on the cell's autogen tile, and adds one
 * object per feature to that tile in the LOD's local coordinates. Progress is reported once per
 * cell, and the object count is logged at the end.
 */
using System;
using System.Collections.Generic;
using EvviRex.Autogen;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
    class CreateAGNRectVeg : ProcStep
    {
        public CreateAGNRectVeg()
            : base()
        {
        }
        public override string Name()
        {
            return "CREATEAGNRECTVEG";
        }

        public override string SampleLine()
        {
            return "CREATEAGNRECTVEG|filter|vegGuid";
        }

        public override string DescriptionText()
        {
            return "Create rectangular vegetation autogen for all features that" + Environment.NewLine +
                   "match the given filter. The type of vegetation is specified" + Environment.NewLine +
                   "by vegGuid. The rectangle will fit the entire bounding box" + Environment.NewLine +
                   "of the feature. If no GUID is given FS2004 style rectangular" + Environment.NewLine +
                   "vegetation is created";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 1;
        }

        /// <summary>
        /// With one argument only the filter is given; the optional second argument is the
        /// vegetation GUID.
        /// </summary>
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
            }
            return AttributeType.None;
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            string filter = arguments[0];
            // A GUID is read only when there are exactly two arguments; otherwise vegGuid keeps
            // its initial value. The Guid constructor throws FormatException on text that is not a
            // GUID, which stops the step before any object is created.
            bool useGuid = arguments.Length == 2;
            Guid vegGuid = Guid.Empty;
            if (useGuid)
            {
                vegGuid = new Guid(arguments[1]);
            }

            RaiseEventLogMessage(String.Format("Creating autogen rectangular vegetation with filter {0}...", filter), EventLogLevel.Information);

            int totalCells = cells.Count;
            int curCell = 0;
            int vegetationObjectos = 0;

            foreach (GridCell cell in cells)
            {
                List<BaseFeature> featList = cell.FilteredFeatures(filter);
                if (featList.Count > 0)
                {
                    // The LOD is chosen once per cell, so every object in that cell shares it.
                    // Cells without matches keep their tile LOD unchanged.
                    TerrainLOD lod = TerrainLOD.GetFromCoordinate(cell.GetBoundingBox().Center);
                    cell.AutogenTile.LOD = lod.Name;
                    foreach (BaseFeature feat in featList)
                    {
                        BoundingBox bb = feat.GetBoundingBox();

                        AGNRectangularVegetation veg = new AGNRectangularVegetation();
                        cell.AutogenTile.AddObject(veg);
                        vegetationObjectos++;

                        veg.GUID = vegGuid;
                        veg.Position = lod.ToLocalCoordinatesCenter(bb.min);

                        Vector3d size = bb.max - bb.min;
                        // The extent is expressed as a fraction of the LOD size on each axis: a
                        // box 0.002 wide on an LOD 0.01 wide gives an x offset of 0.2. Z is always
                        // 0.
                        veg.Offset = new Vector3d(size.x / lod.Size.x, size.y / lod.Size.y, 0.0);
                    }
                }

                // Progress is taken before curCell is incremented, so with 4 cells the reports are
                // 0, 0.25, 0.5 and 0.75.
                RaiseProgressMessage(Convert.ToDouble(curCell) / Convert.ToDouble(totalCells), "Creating AGNRectVeg");
                curCell++;
            }
            RaiseEventLogMessage(String.Format("Created {0} autogen objects", vegetationObjectos), EventLogLevel.Information);

        }
    }
}
