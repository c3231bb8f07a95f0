/*
 * Splits the features of every cell into a regular grid of new cells and puts the non-empty
 * results in place of the caller's cells. Process reads the grid size and an optional list of
 * exempt source files, then SplitCell lays a grid over each input cell's box and hands each
 * feature to every grid cell its box overlaps. Polygons are cut by the cell rectangle, lines by
 * IntersectWithPoly with ClipSegment and IntersectionPoint, and other features go in whole.
 * Process fills the exempt-file field before the split, and Clean clears it.
 * TextureMappingGenerator turns vertex positions into texture coordinates along a straight strip.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
    class SplitGrid : ProcStep, EvviRex.Interfaces.TransmitProgressMessage, EvviRex.Interfaces.TransmitEventLogMessage
    {
        const string Keyw_SplitGrid = "SPLITGRID";

        /// <summary>
        /// Values of a feature's FROMFILE attribute whose features are kept whole in the cell
        /// holding their box center instead of being clipped. Process rebuilds this list on each
        /// run.
        /// </summary>
        List<string> filesNotClip;

        public SplitGrid()
        {
        }

        public override string Name()
        {
            return Keyw_SplitGrid;
        }

        public override string SampleLine()
        {
            return Keyw_SplitGrid + "|size|files";
        }

        public override string DescriptionText()
        {
            return "Split all features in gridcells with the given size. When one" + Environment.NewLine +
             "value is given the grid will be rectangular with that size." + Environment.NewLine +
             "Two values can specify the width and heigth, these should be" + Environment.NewLine +
             "seperated by by a semicolon. Use AGN for the size to split" + Environment.NewLine +
             "the features in the autogen LOD tiles." + Environment.NewLine +
             "The last argument is optional and lists the filenames of the" + Environment.NewLine +
             "files for which the features should not by clipped by the" + Environment.NewLine +
             "grid, but placed entirely in the grid cell that the center" + Environment.NewLine +
             "of the feature is";
        }

        public override void Clean()
        {
            filesNotClip = null;
        }

        public override int MinimumAttributes()
        {
            return 1;
        }

        public override int MaximumAttributes()
        {
            return 2;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            // Argument 0 is the grid size, and argument 1 is the optional semicolon-separated list
            // of file names that are not clipped.
            switch (attributeNum) {
            default: return AttributeType.None;
            case 0: return AttributeType.GridSize;
            case 1: return AttributeType.String;
            }
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            double gridSizeX;
            double gridSizeY;
            // The AGN keyword selects a fixed cell width and height instead of a number.
            if (arguments[0] == "AGN") {
                gridSizeX = 0.0146484375;
                gridSizeY = 0.010986328125;
            }
            else if (arguments[0].Contains(";")) {
                string[] grid = arguments[0].Split(';');
                gridSizeX = Converter.ToDouble(grid[0]);
                gridSizeY = Converter.ToDouble(grid[1]);
            }
            else {
                gridSizeX = Converter.ToDouble(arguments[0]);
                gridSizeY = gridSizeX;
            }

            filesNotClip = new List<string>();
            if (arguments.Length > 1) {
                // Names are matched later with exact string equality, so they must match the
                // FROMFILE attribute as written.
                foreach (string s in arguments[1].Split(';')) {
                    filesNotClip.Add(s);
                }
            }

            List<GridCell> newCells = new List<GridCell>();

            RaiseEventLogMessage(string.Format("Splitting features in {0} x {1} grid...", gridSizeX, gridSizeY), EvviRex.Interfaces.EventLogLevel.Information);

            foreach (GridCell cell in cells) {
                newCells.AddRange(SplitCell(cell, gridSizeX, gridSizeY));
            }
            
            // The caller's list is changed in place, so every later step sees only the new grid
            // cells.
            cells.Clear();
            cells.AddRange(newCells);
            RaiseEventLogMessage(string.Format("Features divided in {0} cells", newCells.Count), EvviRex.Interfaces.EventLogLevel.Information);
        }

        List<GridCell> SplitCell(GridCell cell, double gridSizeX, double gridSizeY)
        {
            BoundingBox extends = cell.GetBoundingBox();
            // Math.Floor maps a coordinate to the index of the grid column or row holding it,
            // rounding negative values down, so -0.5 with size 1 gives index -1, the cell from -1
            // to 0. A box edge lying exactly on a grid line also reaches the next cell.
            int minX = (int)Math.Floor(extends.min.x / gridSizeX);
            int maxX = (int)Math.Floor(extends.max.x / gridSizeX);
            int minY = (int)Math.Floor(extends.min.y / gridSizeY);
            int maxY = (int)Math.Floor(extends.max.y / gridSizeY);
            // Cells are created with x as the outer loop and y as the inner loop, so the cell for
            // column i and row j sits at (j - minY) + (i - minX) * numY in newCells.
            int numY = (maxY - minY) + 1;
            List<GridCell> newCells = new List<GridCell>();

            for (int i = minX; i <= maxX; i++) {
                for (int j = minY; j <= maxY; j++) {
                    // Cells are aligned to multiples of the grid size, not to the input cell's
                    // corner, so neighbouring input cells share the same grid lines.
                    GridCell newCell = new GridCell(new BoundingBox() { min = new Vector3d(i * gridSizeX, j * gridSizeY, 0), max = new Vector3d((i + 1) * gridSizeX, (j + 1) * gridSizeY, 0) });
                    // Each new cell gets its own placement object with the same latitude and
                    // longitude, and the same material definitions, as the cell it comes from.
                    if (cell.ObjectModel.Placement != null) {
                        newCell.ObjectModel.Placement = new ObjectPlacement(cell.ObjectModel.Placement.Latitude, cell.ObjectModel.Placement.Longitude);
                    }
                    newCell.CopyMaterialDefs(cell);
                    newCells.Add(newCell);
                }
            }

            int curObj = 0;
            int numObj = cell.Features.Count;
            int lastProgress = -9999;

            int total = cell.Features.Count;
            // Features are handled by ParallelForEach, and several features can target the same
            // grid cell, so every add to a cell's list below is locked.
            ParallelForEach.EachParallel<BaseFeature>(cell.Features, delegate(BaseFeature feat) {
                BoundingBox extends2 = feat.GetBoundingBox();
                int minX2 = (int)Math.Floor(extends2.min.x / gridSizeX);
                int maxX2 = (int)Math.Floor(extends2.max.x / gridSizeX);
                int minY2 = (int)Math.Floor(extends2.min.y / gridSizeY);
                int maxY2 = (int)Math.Floor(extends2.max.y / gridSizeY);

                for (int i = minX2; i <= maxX2; i++) {
                    for (int j = minY2; j <= maxY2; j++) {
                        int t = i - minX;
                        int v = j - minY;
                        // Example: minX = 3, minY = 7 and numY = 3 give, for column 4 and row 8, t
                        // = 1, v = 1 and idx = 1 + 1 * 3 = 4, which is the fifth cell created, the
                        // one at (4, 8).
                        int idx = v + t * numY;

                        GridCell nCell = newCells[idx];

                        string filename = feat.GetAttribute("FROMFILE");
                        // Features from exempt files are not cut. Each overlapping cell tests the
                        // feature's box center, so the feature normally ends up whole in the one
                        // cell holding that center.
                        if (filesNotClip.Contains(filename)) {
                            if (nCell.Extends.IsInside(feat.GetBoundingBox().Center)) {
                                lock (nCell.Features) {
                                    nCell.Features.Add(feat);
                                }
                            }
                        }
                        else if (feat is PolygonFeature) {
                            PolygonFeature pFeat = feat as PolygonFeature;
                            foreach (PolygonFeature newFeat in pFeat.Intersection(nCell.Extends.AsPolygon())) {
                                if (newFeat.NumberOfVertices() > 0) {
                                    lock (nCell.Features) {
                                        nCell.Features.Add(newFeat);
                                    }
                                }
                            }
                        }
                        else if (feat is LineFeature) {
                            LineFeature lineFeat = feat as LineFeature;
                            List<LineFeature> result = IntersectWithPoly(lineFeat, nCell.Extends);

                            foreach (LineFeature newFeat in result) {
                                lock (nCell.Features) {
                                    nCell.Features.Add(newFeat);
                                }
                            }
                        }
                        else if (feat != null) {
                            lock (nCell.Features) {
                                nCell.Features.Add(feat);
                            }
                        }
                    }
                }

                // Progress is reported about once every 250 features, as the fraction of this
                // cell's features done so far.
                if (lastProgress < curObj - 250) {
                    RaiseProgressMessage(Convert.ToDouble(curObj) / Convert.ToDouble(numObj), "Splitting grid");
                    lastProgress = curObj;
                }
                ++curObj;
            }
            );
            // The features now live in the new cells, so the source cell is emptied.
            cell.Features.Clear();

            // Grid cells that got no features are dropped, so a feature-free area of the grid
            // produces no output cells.
            List<GridCell> cellsContainingData = new List<GridCell>();
            foreach (GridCell newCell in newCells) {
                if (newCell.Features.Count > 0) {
                    cellsContainingData.Add(newCell);
                }
            }

            return cellsContainingData;
        }

        /// <summary>
        /// Splits a line into one piece per run of consecutive vertices inside the cell box, with
        /// edges counting as inside, and one piece per segment that crosses the box with both ends
        /// outside it. A piece starts at the point where the line enters and ends at
        /// the point where it leaves. Each piece copies the line's attributes.
        /// </summary>
        private List<LineFeature> IntersectWithPoly(LineFeature line, BoundingBox cellExtends)
        {
            List<LineFeature> result = new List<LineFeature>();
            Vector3d prevPos = null;
            bool inPart = false;
            LineFeature newFeat = null;

            for (int i = 0; i < line.NumberOfVertices(); ++i) {
                Vector3d pos = line.GetVertex(i);
                // Points on the box edge count as inside.
                if (pos.x >= cellExtends.min.x && pos.x <= cellExtends.max.x
                 && pos.y >= cellExtends.min.y && pos.y <= cellExtends.max.y) {
                    // Starting a new piece: when the line comes in from outside, the crossing
                    // point comes first. Arguments are passed as (inside, outside), the order
                    // IntersectionPoint expects, so pos comes before prevPos here.
                    if (!inPart) {
                        newFeat = new LineFeature();
                        line.CopyAttributesTo(newFeat);
                        result.Add(newFeat);
                        // The first vertex has no previous point, so a line that starts inside
                        // begins at that vertex and not at an edge point.
                        if (prevPos != null) {
                            newFeat.AddVertex(IntersectionPoint(pos, prevPos, cellExtends));
                        }
                    }
                    newFeat.AddVertex(pos);
                    inPart = true;
                }
                else {
                    Vector3d entry, exit;
                    // Leaving the box: the piece ends at the crossing point and is complete, and a
                    // line that ends inside simply ends at its last vertex.
                    if (inPart) {
                        newFeat.AddVertex(IntersectionPoint(prevPos, pos, cellExtends));
                    }
                    else if (prevPos != null && ClipSegment(prevPos, pos, cellExtends, out entry, out exit)) {
                        LineFeature piece = new LineFeature();
                        line.CopyAttributesTo(piece);
                        piece.AddVertex(entry);
                        piece.AddVertex(exit);
                        result.Add(piece);
                    }
                    inPart = false;
                }
                prevPos = pos;
            }

            return result;
        }

        /// <summary>
        /// Gives the part of the segment from a to b that lies within the box, if it has length.
        /// </summary>
        private bool ClipSegment(Vector3d a, Vector3d b, BoundingBox box, out Vector3d entry, out Vector3d exit)
        {
            // t runs from 0 at a to 1 at b. Each box side can raise the entry value t0 or lower
            // the exit value t1.
            double t0 = 0, t1 = 1;
            Vector3d d = b - a;
            // For each of the four sides, p is the rate the segment moves outward across that side
            // and q is how far a lies inside it.
            double[] p = { -d.x, d.x, -d.y, d.y };
            double[] q = { a.x - box.min.x, box.max.x - a.x, a.y - box.min.y, box.max.y - a.y };
            entry = null;
            exit = null;
            for (int k = 0; k < 4; k++) {
                // A segment parallel to a side that starts outside it can never enter the box.
                if (p[k] == 0) {
                    if (q[k] < 0) {
                        return false;
                    }
                }
                else if (p[k] < 0) {
                    t0 = Math.Max(t0, q[k] / p[k]);
                }
                else {
                    t1 = Math.Min(t1, q[k] / p[k]);
                }
            }
            // Example: a = (-1, 0.5), b = (2, 0.5) and the box 0..1 give t0 = -1 / -3 = 1/3 and t1
            // = 2 / 3, so entry (0, 0.5) and exit (1, 0.5). A segment that only touches a corner
            // gives t0 = t1 and is rejected.
            if (t0 >= t1) {
                return false;
            }
            entry = a + d * t0;
            exit = a + d * t1;
            return true;
        }

        /// <summary>
        /// calculates the intersection of the line between prevPos and pos with the rectangle given by cellExtends. pos must be outside of
        /// the rectangle and prevpos must be inside it.
        /// </summary>
        /// <param name="prevpos"></param>
        /// <param name="pos"></param>
        /// <param name="cellExtends"></param>
        /// <returns></returns>
        private Vector3d IntersectionPoint(Vector3d prevpos, Vector3d pos, BoundingBox cellExtends)
        {
            // An x edge is used when pos lies within the y range or the point on it does; otherwise
            // max y is used, else min y.
            // Example: inside (0.5, 0.5), outside (1.5, 0.5) and max.x = 1 give dist = (1 - 1.5) /
            // (0.5 - 1.5) = 0.5 and the point (1.0, 0.5). The denominator is never zero, because
            // the inside point lies on the other side of that edge.
            if (pos.x > cellExtends.max.x) {
                Vector3d direction = prevpos - pos;
                double dist = (cellExtends.max.x - pos.x) / (prevpos.x - pos.x);
                Vector3d intersectPos = pos + direction * dist;
                if ((pos.y >= cellExtends.min.y && pos.y <= cellExtends.max.y) || (intersectPos.y >= cellExtends.min.y && intersectPos.y <= cellExtends.max.y)) {
                    return intersectPos;
                }
            }
            if (pos.x < cellExtends.min.x) {
                Vector3d direction = prevpos - pos;
                double dist = (cellExtends.min.x - pos.x) / (prevpos.x - pos.x);
                Vector3d intersectPos = pos + direction * dist;
                if ((pos.y >= cellExtends.min.y && pos.y <= cellExtends.max.y) || (intersectPos.y >= cellExtends.min.y && intersectPos.y <= cellExtends.max.y)) {
                    return intersectPos;
                }
            }
            // Reached when the crossing on the x edge lies outside the y range. Example: inside
            // (0.9, 0.9), outside (1.1, 2.0) and a box 0..1 give an x-edge point at y = 1.45, so
            // the top edge is used: dist = (1 - 2) / (0.9 - 2) ≈ 0.909 and the point is (0.918,
            // 1.0).
            if (pos.y > cellExtends.max.y) {
                Vector3d direction = prevpos - pos;
                double dist = (cellExtends.max.y - pos.y) / (prevpos.y - pos.y);
                Vector3d intersectPos = pos + direction * dist;
                return intersectPos;
            }
            else {
                Vector3d direction = prevpos - pos;
                double dist = (cellExtends.min.y - pos.y) / (prevpos.y - pos.y);
                Vector3d intersectPos = pos + direction * dist;
                return intersectPos;
            }
        }
    }

    /// <summary>
    /// Gives each vertex texture coordinates along a strip from start to end. The y value is the
    /// distance along the strip and the x value is the sideways distance, both scaled by mapWidth /
    /// width, with x centered on mapCenter and y starting at offset.
    /// </summary>
    public class TextureMappingGenerator
    {
        Vector3d startPoint;
        Vector3d endPoint;

        Vector3d direction;
        Vector3d widthDirection;
        double startOffset;
        double scale;
        double mappingCenter;
        double mappingWidth;

        public TextureMappingGenerator(Vector3d start, Vector3d end, double mapCenter, double mapWidth, double width, double offset)
        {
            this.startPoint = start;
            this.endPoint = end;
            this.mappingCenter = mapCenter;
            this.mappingWidth = mapWidth;
            this.startOffset = offset;
            // Unit direction of the strip, which makes the dot products below give distances.
            this.direction = end - start;
            this.direction.Normalize();
            Vector3d up = new Vector3d(0, 0, 1);
            // Up crossed with the direction is the horizontal side vector. For direction (1, 0, 0)
            // it is (0, 1, 0), so the left side of travel gets larger x texture values.
            this.widthDirection = up.Cross(this.direction);
            // Example: a strip 10 wide mapped onto a texture span of 1 gives scale 0.1.
            this.scale = this.mappingWidth / width;
        }

        /// <summary>
        /// The y texture value the end point would get, the strip length times scale plus the start
        /// offset. A following segment can start from it so the texture runs on without a jump.
        /// </summary>
        public double GetEndOffset()
        {
            return (this.endPoint - this.startPoint).Dot(this.direction) * this.scale + this.startOffset;
        }

        public void CalculateTextureMapping(Vertex v)
        {
            v.TexCoor.y = (v.Coor - this.startPoint).Dot(this.direction) * this.scale + this.startOffset;
            // Example: with scale 0.1 and offset 0, a vertex 20 along the strip and 5 to its left
            // gets y = 2 and x = mappingCenter + 0.5.
            v.TexCoor.x = (v.Coor - this.startPoint).Dot(this.widthDirection) * this.scale + this.mappingCenter;
        }
    }
}
