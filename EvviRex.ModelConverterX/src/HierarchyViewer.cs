/*
 * Draws an object's scene graph as a tree of coloured boxes on a picture box that fills the
 * window. DrawTree sizes one box from the tree's leaf count and depth and picks a font that fits.
 * It then walks the graph recursively, placing each node on a grid whose row is its depth and
 * whose column comes from a shared counter that only leaves advance. The tree is redrawn on each
 * Paint and Resize of the picture box and when SetObject replaces the model.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace EvviRex
{
    public partial class HierarchyViewer : Form
    {
        private ObjectModel mObj;

        public HierarchyViewer(ObjectModel obj)
        {
            InitializeComponent();
            SetObject(obj);
        }

        public void SetObject(ObjectModel obj)
        {
            mObj = obj;
            DrawTree();
        }

        /// <summary>
        /// Gives the columns a subtree needs, which is its leaf count: a leaf gives 1 and a parent
        /// the sum over its children. For example, a root with one leaf and one node holding three
        /// leaves gives 1 + 3 = 4.
        /// </summary>
        private Int32 GetNodeWidth(SceneGraphNode s)
        {
            Int32 w = Math.Max(1, s.Children.Count);
            Int32 width = 0;

            foreach (SceneGraphNode node in s.Children)
            {
                width += GetNodeWidth(node);
            }

            return Math.Max(width, w);
        }

        /// <summary>
        /// Counts levels including this node, so a lone leaf gives 1 and a root whose deepest leaf
        /// is two levels below gives 3.
        /// </summary>
        private Int32 GetNodeHeight(SceneGraphNode s)
        {
            Int32 h = 1;
            Int32 height = 0;
            
            foreach (SceneGraphNode node in s.Children)
            {
                Int32 nh = GetNodeHeight(node);
                if (nh > height)
                {
                    height = nh;
                }
            }

            return h + height;
        }

        private void DrawLineTop(Graphics g, Rectangle r)
        {
            Point start = new Point((r.Left + r.Right) / 2, r.Top);
            // The stub rises a quarter box height; with the parent's bottom stub it spans the
            // half-height gap between rows.
            Point end = new Point(start.X, start.Y - r.Height / 4);
            g.DrawLine(Pens.Black, start, end);
        }

        private void DrawLineBottom(Graphics g, Rectangle r)
        {
            Point start = new Point((r.Left + r.Right) / 2, r.Bottom);
            Point end = new Point(start.X, start.Y + r.Height / 4);
            g.DrawLine(Pens.Black, start, end);
        }

        private void DrawLineHor(Graphics g, Size s, Int32 x1, Int32 x2, Int32 y)
        {
            Point start = GetBoxOffset(s, y, x1);
            Point end = GetBoxOffset(s, y, x2);

            // Both ends move to the box centres and up a quarter height, where the children's top
            // stubs end, so the bar joins the first and last child.
            start.X = start.X + s.Width / 2;
            start.Y = start.Y - s.Height / 4;

            end.X = end.X + s.Width / 2;
            end.Y = end.Y - s.Height / 4;

            g.DrawLine(Pens.Black, start, end);
        }

        private void DrawNodeBox(Graphics g, Rectangle r, Font f, Brush b, String t)
        {
            g.FillRectangle(b, r);
            g.DrawRectangle(Pens.Black, r);

            g.DrawString(t, f, Brushes.White, r);
        }

        /// <summary>
        /// Tries point sizes 30 down to 4 and returns the first at which "ABC" measures narrower
        /// than the box; if none fits, the size-4 font comes back.
        /// </summary>
        private Font DeterimeTextFont(Graphics g, Rectangle r)
        {
            Font f = new Font(this.Font.Name, 30.0f, this.Font.Style);

            for (Int32 size = 30; size >= 4; size--)
            {
                f = new Font(this.Font.Name, size, this.Font.Style);
                SizeF measure = g.MeasureString("ABC", f);
                if (r.Width > Convert.ToInt32(measure.Width))
                {
                    return f;
                }
            }

            return f;
        }

        private Size DetermineBoxSize()
        {
            Int32 width = GetNodeWidth(mObj.RootNode);
            Int32 height = GetNodeHeight(mObj.RootNode);
            Size sizez = pictureBox1.Size;

            // Each box is given 1.25 widths and 1.5 heights of space. For example, a 292x273
            // picture box with 4 columns and 2 levels gives boxes of 292/5 = 58 by 273/3 = 91.
            Double boxWidth = width * 1.25;
            Double boxHeight = height * 1.50;

            return new Size((Int32)(sizez.Width / boxWidth), (Int32)(sizez.Height / boxHeight));
        }

        private Point GetBoxOffset(Size s, Int32 r, Int32 c)
        {
            Int32 sizeWidth = (Int32)Math.Round((Double)s.Width * 1.25);
            Int32 sizeHeight = (Int32)Math.Round((Double)s.Height * 1.50);
            // The margin is an eighth of a box, half of the quarter-width gap between columns.
            Point offset = new Point((Int32)Math.Round((Double)s.Width * 0.125), (Int32)Math.Round((Double)s.Height * 0.125));

            return new Point(offset.X + c * sizeWidth, offset.Y + r * sizeHeight);
        }

        private void DrawNodeBox(Graphics g, SceneGraphNode n, Size s, Font f, ref Int32 x, Int32 y)
        {
            // x is a column cursor shared by ref. A parent sits in the column where its first
            // child starts, and only leaves advance the cursor, so sibling subtrees never overlap.
            Rectangle target = new Rectangle(GetBoxOffset(s, y, x), s);

            if (n is ModelPart)
                DrawNodeBox(g, target, f, Brushes.SlateBlue, "ABC 123");
            else if (n is AttachedObject)
                DrawNodeBox(g, target, f, Brushes.RosyBrown, "ABC 123");
            else
                DrawNodeBox(g, target, f, Brushes.YellowGreen, "ABC 123");

            DrawLineTop(g, target);

            if (n.Children.Count > 0) DrawLineBottom(g, target);

            Int32 lastx = x;
            Int32 childx = x;
            y = y + 1;

            foreach (SceneGraphNode node in n.Children)
            {
                childx = x;
                DrawNodeBox(g, node, s, f, ref x, y);
            }

            // Example: a root with leaf A and node B holding leaves B1 and B2 puts the root and A
            // in column 0, B and B1 in column 1 and B2 in column 2, leaving x at 3.
            if (n.Children.Count == 0)
                x = x + 1;

            // lastx is the first child's column and childx ends as the last child's, bounding the
            // bar.
            if (n.Children.Count > 1)
                DrawLineHor(g, s, lastx, childx, y);
        }

        private void DrawTree()
        {
            Graphics g = pictureBox1.CreateGraphics();
            // The whole area is cleared first, and a null model leaves it blank.
            g.Clear(Color.White);

            if (mObj != null)
            {
                Size boxSize = DetermineBoxSize();
                Point nullPoint = new Point(0, 0);
                Rectangle r = new Rectangle(nullPoint, boxSize);
                Font f = DeterimeTextFont(g, r);
                Int32 x = 0;

                DrawNodeBox(g, mObj.RootNode, boxSize, f, ref x, 0);
            }

            g.Dispose();
        }

        private void pictureBox1_Resize(object sender, EventArgs e)
        {
            DrawTree();
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            DrawTree();
        }
    }
}
