using System.Collections.Generic;
using System.Drawing;

namespace EvviRex.TextureObject
{
    /// <summary>
    /// A node of a packing tree: a region of Size at Offset that may hold one texture and has child
    /// regions. The public constructor makes a root whose base size equals its size; the private
    /// ones keep a separate base size.
    /// </summary>
    public class TextureAtlas
    {
        private TextureSize mBaseSize;
        private TextureSize mSize;
        private Point mOffset;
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
        /// Renders this subtree onto a new black image of this node's size. Every read builds a
        /// fresh image.
        /// </summary>
        public TextureImage TextureImage
        {
            get
            {
                TextureImage image = new TextureImage(Size.Width, Size.Height, Color.Black);
                InsertTexture(image);
                return image;
            }
        }

        /// <summary>
        /// Draws depth first, parent before children, so where a child overlaps its parent's
        /// texture the child's pixels win.
        /// </summary>
        private void InsertTexture(TextureImage tex)
        {
            if (Texture != null)
            {
                tex.Insert(Texture, Offset);
            }
            foreach (TextureAtlas child in Children)
            {
                child.InsertTexture(tex);
            }
        }
    }
}
