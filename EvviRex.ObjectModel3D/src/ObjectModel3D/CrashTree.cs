using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Crash octree of a model: a box from Position (its lowest corner) with the extents Size,
    /// split into eight octants per node. A child entry is the index of the node that splits that
    /// octant further, -2 for a solid octant or -1 for an empty one; node 0 is the whole box.
    /// </summary>
    public class CrashTree : SceneGraphNode
    {
        private const int Solid = -2;
        private List<int[]> mNodes = new List<int[]>();

        public Vector3d Position { get; set; }
        public Vector3d Size { get; set; }

        public void AddNode(int c0, int c1, int c2, int c3, int c4, int c5, int c6, int c7)
        {
            mNodes.Add(new int[] { c0, c1, c2, c3, c4, c5, c6, c7 });
        }

        protected override void CopyContent(ConditionalWeakTable<Material, Material> materials)
        {
            mNodes = new List<int[]>(mNodes);
            if (Position != null) Position = Position.Clone();
            if (Size != null) Size = Size.Clone();
        }

        /// <summary>
        /// The solid octants as boxes. Octant i lies on the high side of x when bit 0 of i is set,
        /// of y for bit 1 and of z for bit 2.
        /// </summary>
        public List<BoundingBox> GetCrashBoxes()
        {
            List<BoundingBox> boxes = new List<BoundingBox>();
            if (mNodes.Count > 0 && Position != null && Size != null)
            {
                AddCrashBoxes(0, Position, Size, boxes, 0);
            }
            return boxes;
        }

        private void AddCrashBoxes(int node, Vector3d min, Vector3d size, List<BoundingBox> boxes, int depth)
        {
            Vector3d half = size / 2.0;
            for (int i = 0; i < 8; i++)
            {
                Vector3d octMin = new Vector3d(min.x + (i & 1) * half.x, min.y + ((i >> 1) & 1) * half.y, min.z + ((i >> 2) & 1) * half.z);
                int child = mNodes[node][i];
                if (child == Solid)
                {
                    boxes.Add(new BoundingBox() { min = octMin, max = octMin + half });
                }
                // The depth limit stops a file whose indices point back up the tree.
                else if (child > 0 && child < mNodes.Count && depth < mNodes.Count)
                {
                    AddCrashBoxes(child, octMin, half, boxes, depth + 1);
                }
            }
        }
    }
}
