/*
 * Packs textures into one rectangle as a tree of nodes. Each node covers a region given by its
 * size and pixel offset inside the root. The first texture placed in an empty node fills its
 * top-left corner, and the space left over is split into a right strip and a bottom strip as child
 * nodes. Later textures go depth first into those children. TextureImage paints every placed
 * texture at its offset onto a black canvas.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EvviRex.TextureObject
{
    public class TextureAtlas
    {
        /// <summary>
        /// Root size, shared by every node and used to turn pixel positions into fractions.
        /// </summary>
        private TextureSize mBaseSize;
        private TextureSize mSize;
        /// <summary>
        /// Position of this node's top-left corner measured from the root, in pixels.
        /// </summary>
        private Point mOffset;
        /// <summary>
        /// Null until a texture is placed. An empty node has no children, because children are
        /// created only when a texture is placed.
        /// </summary>
        private TextureImage mTexture;
        private List<TextureAtlas> mChildren;
        private bool mRotated; 

        public TextureAtlas(TextureSize size)
        {
            mBaseSize = size;
            mSize = size;
            mOffset = new Point(0, 0);
            mTexture = null;
            mChildren = new List<TextureAtlas>();
            mRotated = false;
        }

        private TextureAtlas(TextureSize size, TextureSize basesize)
        {
            mBaseSize = basesize;
            mSize = size;
            mOffset = new Point(0, 0);
            mTexture = null;
            mChildren = new List<TextureAtlas>();
            mRotated = false;
        }

        private TextureAtlas(TextureSize size, Point offset, TextureSize basesize)
        {
            mBaseSize = basesize;
            mSize = size;
            mOffset = offset;
            mTexture = null;
            mChildren = new List<TextureAtlas>();
            mRotated = false;
        }

        public TextureSize Size
        {
            get
            {
                return mSize;
            }
        }

        public Point Offset
        {
            get
            {
                return mOffset;
            }
        }

        public TextureImage Texture
        {
            get
            {
                return mTexture;
            }
        }

        public List<TextureAtlas> Children
        {
            get
            {
                return mChildren;
            }
        }

        public bool Rotated
        {
            get
            {
                return mRotated;
            }
        }

        /// <summary>
        /// Places the texture in the first free node that fits, searching depth first through
        /// children in creation order. Offset and scale are fractions of the root size. On
        /// failure it returns false with scale (1,1) and offset (0,0).
        /// </summary>
        public bool AddTexture(TextureImage texture, bool rotated, out PointF scale, out PointF offset)
        {
            // An occupied node never takes a second texture; only its children are searched.
            if (this.Texture == null)
            {
                // Rotated, the stored image is texture.Height wide and texture.Width high.
                int width = rotated ? texture.Size.Height : texture.Size.Width;
                int height = rotated ? texture.Size.Width : texture.Size.Height;
                if ((width <= mSize.Width) && (height <= mSize.Height))
                {
                    mRotated = rotated;
                    // Rotate returns an image with width and height swapped, matching the width
                    // and height checked above.
                    mTexture = rotated ? texture.Rotate() : texture;
                    // The right strip is only as tall as the texture, while the bottom strip spans
                    // the full width, so children never overlap.
                    if (mSize.Width > width)
                    {
                        // E.g. a 100x60 texture in a 256x256 node at (0,0) leaves a 156x60 right
                        // child at (100,0).
                        mChildren.Add(new TextureAtlas(new TextureSize(mSize.Width - width, height), new Point(mOffset.X + width, mOffset.Y), mBaseSize));
                    }
                    if (mSize.Height > height)
                    {
                        // In the same example the bottom child is 256x196 at (0,60).
                        mChildren.Add(new TextureAtlas(new TextureSize(mSize.Width, mSize.Height - height), new Point(mOffset.X, mOffset.Y + height), mBaseSize));
                    }
                    // With a 256x256 root, the 100x60 texture at (0,0) gives offset (0,0) and
                    // scale (100/256, 60/256), about (0.39, 0.23).
                    offset = new PointF((float)mOffset.X / (float)mBaseSize.Width, (float)mOffset.Y / (float)mBaseSize.Height);
                    scale = new PointF((float)width / (float)mBaseSize.Width, (float)height / (float)mBaseSize.Height);
                    return true;
                }
            }
            else
            {
                // The first child to accept wins, and the right strip is tried before the bottom
                // strip because it was added first.
                foreach (TextureAtlas child in this.Children)
                {
                    if (child.AddTexture(texture, rotated, out scale, out offset))
                    {
                        return true;
                    }
                }
            }
            scale = new PointF(1, 1);
            offset = new PointF(0, 0);
            return false;
        }

        public TextureImage TextureImage
        {
            get
            {
                // A new image is built on every read; areas with no texture stay black.
                TextureImage image = new TextureImage(Size.Width, Size.Height, Color.Black);
                InsertTexture(image);
                return image;
            }
        }

        private void InsertTexture(TextureImage tex)
        {
            if (Texture != null)
            {
                // Offsets are root coordinates, so textures land at their atlas positions when the
                // canvas has the root's size.
                tex.Insert(Texture, Offset);
            }
            foreach (TextureAtlas child in Children)
            {
                child.InsertTexture(tex);
            }
        }
    }
}
