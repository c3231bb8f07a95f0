/*
 * Places textures onto a growing list of atlas pages of one fixed size. AddTexture tries each page
 * in order, first unrotated and then rotated, and opens a new page when none has room. It returns
 * the page index, or -1 when the texture does not fit even an empty page. TextureImages renders
 * every page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvviRex.TextureObject
{
    public class TextureCombiner
    {
        private List<TextureAtlas> mTextures;
        private TextureSize mSize;


        public TextureCombiner(TextureSize size)
        {
            mSize = size;
            mTextures = new List<TextureAtlas>();
            mTextures.Add(new TextureAtlas(mSize));
        }

        
        public int AddTexture(TextureImage tex, Point repeat, out PointF scale, out PointF offset, out bool rotated)
        {
            rotated = false;
            foreach (TextureAtlas pos in mTextures)
            {
                if (pos.AddTexture(tex, false, out scale, out offset))
                {
                    // Scale is divided by the repeat count, e.g. (0.5, 0.25) with repeat (2, 1)
                    // gives (0.25, 0.25).
                    scale = new PointF(scale.X / repeat.X, scale.Y / repeat.Y);
                    return mTextures.IndexOf(pos);
                }
                if (pos.AddTexture(tex, true, out scale, out offset))
                {
                    // When rotated, the repeat axes are swapped because the stored width and
                    // height are swapped.
                    scale = new PointF(scale.X / repeat.Y, scale.Y / repeat.X);
                    rotated = true;
                    return mTextures.IndexOf(pos);
                }
            }
            TextureAtlas newAtlas = new TextureAtlas(mSize);
            // A new page is only tried unrotated, and it is kept only if the texture fits, so a
            // failure leaves the page list unchanged.
            if (newAtlas.AddTexture(tex, false, out scale, out offset))
            {
                scale = new PointF(scale.X / repeat.X, scale.Y / repeat.Y);
                mTextures.Add(newAtlas);
                return mTextures.IndexOf(newAtlas);
            }
            // On failure, scale and offset hold (1,1) and (0,0) from the last attempt, and rotated
            // is false.
            return -1;
        }


        public List<TextureImage> TextureImages
        {
            get
            {
                List<TextureImage> imageList = new List<TextureImage>();
                foreach (TextureAtlas pos in mTextures)
                {
                    imageList.Add(pos.TextureImage);
                }
                return imageList;
            }
        }
    }
}
