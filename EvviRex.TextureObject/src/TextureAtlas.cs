/*
 * Packs textures into one square image of side mBaseSize, using a tree of rectangular regions. A
 * region that receives a texture keeps it at its top-left corner and splits the leftover space
 * into up to two child regions. Later textures go to the first child, searched depth first, that
 * can hold them. AddTexture reports where a texture landed as fractions of the base size, and the
 * TextureImage property paints every placed texture onto a black image.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EvviRex
{
    public class TextureAtlas
    {
        /// <summary>
        /// Side length of the whole square, shared by every node so that fractions are relative to
        /// the full image rather than to the region.
        /// </summary>
        private int mBaseSize;
        private Size mSize;
        private Point mOffset;
        private TextureImage mTexture;
        private List<TextureAtlas> mChildren;
        private bool mRotated;

        public TextureAtlas(int size)
        {
            mBaseSize = size;
            mSize = new Size(size, size);
            mOffset = new Point(0, 0);
            mTexture = null;
            mChildren = new List<TextureAtlas>();
            mRotated = false;
        }

        private TextureAtlas(Size size, int basesize)
        {
            mBaseSize = basesize;
            mSize = size;
            mOffset = new Point(0, 0);
            mTexture = null;
            mChildren = new List<TextureAtlas>();
            mRotated = false;
        }

        private TextureAtlas(Size size, Point offset, int basesize)
        {
            mBaseSize = basesize;
            mSize = size;
            mOffset = offset;
            mTexture = null;
            mChildren = new List<TextureAtlas>();
            mRotated = false;
        }

        public Size Size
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
        /// Tries to place the texture in this region or below it. A false result leaves the tree
        /// unchanged and returns scale 1,1 and offset 0,0.
        /// </summary>
        public bool AddTexture(TextureImage texture, bool rotated, out PointF scale, out PointF offset)
        {
            if (this.Texture == null)
            {
                if (rotated == false)
                {
                    if ((texture.Width <= mSize.Width) && (texture.Height <= mSize.Height))
                    {
                        mTexture = texture;
                        if (mSize.Width > this.Texture.Width)
                        {
                            // Right strip: the width left beside the texture, only as tall as the
                            // texture. Example: with base 256, a 64 by 128 texture in the empty
                            // root yields a 192 by 128 region at (64, 0).
                            mChildren.Add(new TextureAtlas(new Size(mSize.Width - texture.Width, this.Texture.Height), new Point(mOffset.X + this.Texture.Width, mOffset.Y), mBaseSize));
                        }
                        if (mSize.Height > this.Texture.Height)
                        {
                            // Bottom strip: the full region width under the texture. In the same
                            // example this is a 256 by 128 region at (0, 128), and the reported
                            // offset is (0, 0) with scale (0.25, 0.5).
                            mChildren.Add(new TextureAtlas(new Size(mSize.Width, mSize.Height - this.Texture.Height), new Point(mOffset.X, mOffset.Y + this.Texture.Height), mBaseSize));
                        }
                        offset = new PointF((float)mOffset.X / (float)mBaseSize, (float)mOffset.Y / (float)mBaseSize);
                        scale = new PointF((float)texture.Width / (float)mBaseSize, (float)texture.Height / (float)mBaseSize);
                        return true;
                    }
                    else
                    {
                        scale = new PointF(1, 1);
                        offset = new Point(0, 0);
                        return false;
                    }
                }
                else
                {
                    // Width and height are swapped in the fit test, so the texture is checked as
                    // if turned. The stored image is texture.Rotate(), and the splits below use
                    // that image's size.
                    if ((texture.Width <= mSize.Height) && (texture.Height <= mSize.Width))
                    {
                        mRotated = true;
                        mTexture = texture.Rotate();
                        if (mSize.Width > this.Texture.Width)
                        {
                            mChildren.Add(new TextureAtlas(new Size(mSize.Width - this.Texture.Width, this.Texture.Height), new Point(mOffset.X + this.Texture.Width, mOffset.Y), mBaseSize));
                        }
                        if (mSize.Height > this.Texture.Height)
                        {
                            mChildren.Add(new TextureAtlas(new Size(mSize.Width, mSize.Height - this.Texture.Height), new Point(mOffset.X, mOffset.Y + this.Texture.Height), mBaseSize));
                        }
                        offset = new PointF((float)mOffset.X / (float)mBaseSize, (float)mOffset.Y / (float)mBaseSize);
                        // Scale takes the unrotated texture's height for x and its width for y,
                        // matching the swapped footprint.
                        scale = new PointF((float)texture.Height / (float)mBaseSize, (float)texture.Width / (float)mBaseSize);
                        return true;
                    }
                    else
                    {
                        scale = new PointF(1, 1);
                        offset = new Point(0, 0);
                        return false;
                    }
                }
            }
            else
            {
                // An occupied region passes the request to its children in the order they were
                // added, right strip before bottom strip, and takes the first success.
                foreach (TextureAtlas child in this.Children)
                {
                    bool success;

                    success = child.AddTexture(texture, rotated, out scale, out offset);
                    if (success == true)
                    {
                        return true;
                    }
                }

                scale = new PointF(1, 1);
                offset = new Point(0, 0);
                return false;
            }
        }

        /// <summary>
        /// Builds a new black image of this region's size on each read and draws the subtree into
        /// it. Child offsets are absolute within the square, so reading this on the root gives the
        /// full packed image.
        /// </summary>
        public TextureImage TextureImage
        {
            get
            {
                TextureImage image;
                image = new TextureImage(Size.Width, this.Size.Height, Color.Black);
                this.InsertTexture(image);
                return image;
            }
        }

        private void InsertTexture(TextureImage tex)
        {
            if (this.Texture != null)
            {
                tex.Insert(this.Texture, this.Offset);
            }
            foreach (TextureAtlas child in this.Children)
            {
                child.InsertTexture(tex);
            }
        }
    }
}
