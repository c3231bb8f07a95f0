/*
 * Turns each grid cell's features from WGS84 latitude/longitude into flat-earth coordinates around
 * the middle of the cell's features. For each cell, Process calls DetermineCenter, which sums the
 * features' bounding boxes. It then calls CreateLocalProjection, which rewrites the vertices and
 * sets the cell's object placement from that center.
 */
#region Using directives

using System;
using System.Collections.Generic;


using EvviRex.ObjectWriter;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.Interfaces;
using EvviRex.Coordinates;

#endregion

namespace EvviRex.scenProc
{
	public class LocalProjection : ProcStep
	{
		public LocalProjection()
		{
			
		}


        public override string Name()
        {
            return "CREATELOCALPROJECTION";
        }


        public override string SampleLine()
        {
            return "CREATELOCALPROJECTION";
        }

        public override string DescriptionText()
        {
            return "Create a local flat earth project in meters of all features";
        }

        public override void Clean()
        {
            //nothing to do for this step
        }
        public override int MinimumAttributes()
        {
            return 0;
        }

        public override int MaximumAttributes()
        {
            return 0;
        }

        /// <summary>
        /// With zero minimum and maximum attributes, Validate rejects any argument given to this
        /// step.
        /// </summary>
        public override AttributeType GetAttributeType(int attributeNum)
        {
            return AttributeType.None;
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            RaiseEventLogMessage("Creating local projection...", EventLogLevel.Information); 

            foreach (GridCell cell in cells)
            {
                //determine a center location
                Vector3d worldCenter = DetermineCenter(cell);
                RaiseEventLogMessage(String.Format("Using center location {0} {1}",worldCenter.x,worldCenter.y), EventLogLevel.Information); 

                CreateLocalProjection(cell,worldCenter);
            }

            
        }

        /// <summary>
        /// Writes only x and y into the vector that GetVertex returns, leaving z as it is; no
        /// vertex is set back on the feature through AddVertex.
        /// </summary>
        private void CreateLocalProjection(GridCell cell, Vector3d center)
        {
            //convert all geometries in this gridcell into a local flat earth projection in meters
            CoordinateConverter coorconv = new CoordinateConverter();

            //loop through all geometries and features
            foreach (BaseFeature feature in cell.Features)
            {
                for ( int index = 0; index < feature.NumberOfVertices(); index++)
                {
                    Vector3d temp = feature.GetVertex(index);
                    Vector3d p = coorconv.LatLongWGS84toFlatEarthXY(temp, center);
                    temp.x = p.x;
                    temp.y = p.y;
                }
            }
    
            cell.ObjectModel.Placement = new ObjectPlacement(center.y, center.x);

        }

        /// <summary>
        /// Center of the union of all feature boxes; a point contributes a box a millionth of a
        /// degree to each side, so a cell holding one point is centered on it.
        /// </summary>
        private Vector3d DetermineCenter(GridCell cell)
        {
            BoundingBox box = new BoundingBox();

            foreach (BaseFeature feature in cell.Features)
            {
                box = box + feature.GetBoundingBox();
            }

            return box.Center;
        }


	}
}
