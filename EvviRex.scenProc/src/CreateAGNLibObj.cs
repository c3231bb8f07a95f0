/*
 * Places one autogen library object, always with the same GUID, in each grid cell's autogen tile
 * for every feature that matches the filter. The tile's LOD is chosen from the cell's bounding-box
 * centre. Each object's position is the feature's first vertex converted into that LOD's
 * centre-based local coordinates, while direction and offset are fixed values. A running count
 * over all cells is logged at the end.
 */
using System;
using System.Collections.Generic;

using EvviRex.Autogen;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
    internal class CreateAGNLibObj : ProcStep
    {
        public CreateAGNLibObj()
            : base()
        {
        }

        public override String Name()
        {
            return "CREATEAGNLIBOBJ";
        }

        public override String SampleLine()
        {
            return "CREATEAGNLIBOBJ|filter|objectGuid";
        }

        public override String DescriptionText()
        {
            return "Create library object autogen for all features that match" + Environment.NewLine +
                   "the given filter. The type of object is specified by" + Environment.NewLine +
                   "objectGuid.";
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
                    return AttributeType.LibraryObjectGUID;
                default:
                    return AttributeType.None;
            }
        }

        public override void Process(List<GridCell> cells, String[] arguments)
        {
            Int32 numObj = 0;
            String filter = arguments[0];
            // The GUID string is parsed before any cell is touched, so a malformed value stops the
            // step with no objects added.
            Guid guid = new Guid(arguments[1]);
            
            RaiseEventLogMessage(String.Format("Creating autogen library objects with filter {0}...", filter), EventLogLevel.Information);
            foreach (GridCell cell in cells)
            {
                List<BaseFeature> fms = cell.FilteredFeatures(filter);
                if (fms.Count > 0)
                {
                    // The LOD is looked up and assigned only for cells with at least one match, so
                    // tiles of cells without matches keep their previous LOD.
                    TerrainLOD terLOD = TerrainLOD.GetFromCoordinate(cell.GetBoundingBox().Center);
                    cell.AutogenTile.LOD = terLOD.Name;
                    foreach (BaseFeature fm in fms)
                    {
                        AGNLibraryObject libObj = new AGNLibraryObject();
                        cell.AutogenTile.AddObject(libObj);
                        numObj++;
                        libObj.GUID = guid;
                        // Only vertex 0 is used, so a line or polygon feature yields a single
                        // object at its first point rather than one per vertex.
                        Vector3d pos = fm.GetVertex(0);
                        libObj.Position = terLOD.ToLocalCoordinatesCenter(pos);                            
                        // Every object gets the same direction along local +x and the same small
                        // offset.
                        libObj.Direction = new Vector3d(1.0, 0.0, 0.0);
                        libObj.Offset = new Vector3d(0.001, 0.001, 0.0);                        
                    }
                }
            }
            RaiseEventLogMessage(String.Format("Created {0} autogen objects", numObj), EventLogLevel.Information);
        }
    }
}
