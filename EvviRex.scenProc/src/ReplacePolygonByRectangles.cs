/*
 * Replaces each polygon matching a filter with a grid of small squares that roughly fill its
 * shape. Process lays a regular grid over the polygon's bounding box, shifts each grid point by a
 * random amount and keeps only the points that fall inside the polygon. On each kept point it adds
 * a square that carries a copy of the polygon's attributes, then removes the original polygon from
 * the cell. Progress and log messages report the work and the number of squares made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;

namespace EvviRex.scenProc
{
    public class ReplacePolygonByRectangles : ProcStep
    {
        public ReplacePolygonByRectangles()
        {
        }


        public override string Name()
        {
            return "REPLACEPOLYGONSBYRECTANGLES";
        }



        public override string SampleLine()
        {
            return "REPLACEPOLYGONSBYRECTANGLES|filter|size|overlap|random";
        }


        public override string DescriptionText()
        {
            return "Replace polygons by rectangles, the created rectnagles will follow" + Environment.NewLine +
                   "the shape of the polygon. Only polygons matching the filter will be" + Environment.NewLine +
                   "processed. The size of the rectangle is given in degrees, the" + Environment.NewLine +
                   "overlap as a percentage of the size (range 0.0-1.0) and the random" + Environment.NewLine + 
                   "shift is also given as a percentage of the size (range 0.0-1.0)";
        }


        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 4;
        }

        public override int MaximumAttributes()
        {
            return 4;
        }

        /// <summary>
        /// The three numbers are size, overlap and random shift, matching the four fixed arguments
        /// the limits above require.
        /// </summary>
        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0: return AttributeType.Filter;
                case 1: return AttributeType.Number;
                case 2: return AttributeType.Number;
                case 3: return AttributeType.Number;
                default: break;
            }
            return AttributeType.None;
        }


        public override void Process(List<GridCell> cells, string[] arguments)
        {           
            string filter            = arguments[0];
            double size              = Convert.ToDouble(arguments[1], CultureInfo.InvariantCulture);
            double overlap           = Convert.ToDouble(arguments[2], CultureInfo.InvariantCulture);
            double random            = Convert.ToDouble(arguments[3], CultureInfo.InvariantCulture);

            // Example: size 0.001 with overlap 0.25 gives step 0.00075. An overlap of 1 or more
            // gives a step of 0 or less, so no rectangles can be placed and the step stops here.
            double step    = size * (1.0 - overlap);
            if (step <= 0.0)
            {
                RaiseEventLogMessage(String.Format("Overlap {0} with size {1} gives no grid step, no rectangles created", overlap, size), EventLogLevel.Information);
                return;
            }

            Random rnd     = new Random();

            int createCount = 0;

            RaiseEventLogMessage(String.Format("Replacing polygons with rectangles for polygons that match filter {0}", filter), EventLogLevel.Information);

            RaiseProgressMessage(0.0, "Creating rectangles");
            foreach (GridCell cell in cells)
            {
                // All the features we need to process
                List<BaseFeature> features = cell.FilteredFeatures(filter);

                foreach (BaseFeature baseFeature in features)
                {
                    // Progress is the feature's position within this cell's list, so it restarts
                    // at 0 for each cell.
                    RaiseProgressMessage((double)features.IndexOf(baseFeature) / features.Count, "Creating rectangles");

                    // A feature that is not a polygon gives null here and is skipped.
                    PolygonFeature feature = baseFeature as PolygonFeature;
                    if (feature == null)
                    {
                        continue;
                    }
                    BoundingBox bb = baseFeature.GetBoundingBox();


                    // Grid points run from the box minimum up to, but not including, the maximum
                    // on both axes; a box 0.003 wide with step 0.00075 gives columns at offsets 0,
                    // 0.00075, 0.0015 and 0.00225, roughly width divided by step, though
                    // floating-point sums can add one more.
                    for (double lon = bb.min.x; lon < bb.max.x; lon += step)
                    {
                        for (double lat = bb.min.y; lat < bb.max.y; lat += step)
                        {
                            // NextDouble lies in [0,1), so each point moves only east and north,
                            // by less than step times random; with step 0.00075 and random 0.5 the
                            // shift is under 0.000375 on each axis.
                            double lon2 =  lon + step * random * rnd.NextDouble();
                            double lat2 =  lat + step * random * rnd.NextDouble();

                            // If we are within polygon
                            Vector3d position = new Vector3d(lon2, lat2, 0.0);
                            // Only the shifted centre is tested, so a square's corners may reach
                            // past the polygon's edge.
                            if (feature.IsInside(position))
                            {
                                // Create new polygon
                                PolygonFeature newFeature = new PolygonFeature();
                                feature.CopyAttributesTo(newFeature);

                                // Create 4 corners
                                newFeature.AddVertex(new Vector3d(lon2 - 0.5 * size, lat2 - 0.5 * size, 0.0));
                                newFeature.AddVertex(new Vector3d(lon2 + 0.5 * size, lat2 - 0.5 * size, 0.0));
                                newFeature.AddVertex(new Vector3d(lon2 + 0.5 * size, lat2 + 0.5 * size, 0.0));
                                newFeature.AddVertex(new Vector3d(lon2 - 0.5 * size, lat2 + 0.5 * size, 0.0));

                                cell.Features.Add(newFeature);

                                createCount++;
                            }

                        }
                    }
                    // The polygon is removed even when no point fell inside it, so a polygon too
                    // small to hold a grid point disappears with no replacement; features that are
                    // not polygons never reach this line and stay.
                    cell.Features.Remove(baseFeature);
                }
            }
            RaiseProgressMessage(1.0, "Creating rectangles");
            RaiseEventLogMessage(String.Format("Created {0} rectangles", createCount), EventLogLevel.Information);
        }
    }
}
