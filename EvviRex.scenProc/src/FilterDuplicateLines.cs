/*
 * Removes, cell by cell, line features whose every vertex coincides with a vertex of another line
 * in the same cell. Process gathers the cell's lines and tests them in pairs through FeaturesMatch
 * and VertexOnLine. It then deletes the collected matches from the cell's feature list. The before
 * and after counts include every feature type, not only lines.
 */
using System;
using System.Collections.Generic;
using EvviRex.Utils;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;


namespace EvviRex.scenProc
{
    public class FilterDuplicateLines : ProcStep
    {
        public FilterDuplicateLines()
            : base()
        {
        }
        public override string Name()
        {
            return "FILTERDUPLICATELINES";
        }

        public override string SampleLine()
        {
            return "FILTERDUPLICATELINES";
        }

        public override string DescriptionText()
        {
            return "Remove duplicate lines that are exactly" + Environment.NewLine +
                   "on top of each other";
        }

        public override int MinimumAttributes()
        {
            return 0;
        }

        public override int MaximumAttributes()
        {
            return 0;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            return AttributeType.None;
        }

        public override void Clean()
        {
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            RaiseEventLogMessage("Filtering duplicate lines...", EventLogLevel.Information);
            int nrBefore = 0;
            int nrAfter = 0;
            foreach (GridCell cell in cells)
            {
                nrBefore += cell.Features.Count;
                List<BaseFeature> featForCell = cell.FilteredFeatures("FTYPE=LINE");
                List<BaseFeature> toRemove = new List<BaseFeature>();

                // Walking down from the end lets RemoveAt(i) drop a matched line without shifting
                // the indices still to be visited. A removed line no longer matches the others. So
                // for two identical lines A and B at indices 0 and 1, B is removed at i = 1 and A
                // survives at i = 0.
                for (int i = featForCell.Count - 1; i >= 0; i--)
                {
                    BaseFeature line1 = featForCell[i];
                    for (int j = 0; j < featForCell.Count; j++)
                    {
                        if (i != j)
                        {
                            if (FeaturesMatch(line1, featForCell[j]))
                            {
                                toRemove.Add(line1);
                                featForCell.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                foreach (BaseFeature rem in toRemove)
                {
                    cell.Features.Remove(rem);
                }
                nrAfter += cell.Features.Count;
            }
            RaiseEventLogMessage(String.Format("Reduced amount of features from {0} to {1}", nrBefore, nrAfter), EventLogLevel.Information);
        }

        /// <summary>
        /// The test is one-sided. A short line whose vertices all lie on vertices of a longer line
        /// counts as a duplicate of it, while the longer line does not match the short one. The
        /// bounding-box overlap check is a quick rejection before the per-vertex loop.
        /// </summary>
        private static bool FeaturesMatch(BaseFeature line1, BaseFeature line2)
        {
            // do they overlap?
            BoundingBox bl1 = line1.GetBoundingBox();
            BoundingBox bl2 = line2.GetBoundingBox();
            if (bl1.Overlaps(bl2))
            {
                // all vertices of line1 are on line2
                for (int i = 0; i < line1.NumberOfVertices(); i++)
                {
                    if (!VertexOnLine(line2, line1.GetVertex(i)))
                        return false;
                }
                return true;
            }
            return false;
        }

        private static bool VertexOnLine(BaseFeature line, Vector3d vertex)
        {
            for (int i = 0; i < line.NumberOfVertices(); i++)
            {
                // Only vertex-to-vertex distance is measured, with a tolerance of 0.01 in the
                // features' coordinate units. A point lying in the middle of a segment of the
                // other line does not count.
                if ((line.GetVertex(i) - vertex).Length() < 0.01)
                    return true;
            }
            return false;
        }
    }
}
