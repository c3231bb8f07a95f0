/*
 * Spreads textures over as many square atlases of side mSize as needed. AddTexture returns the
 * index of the atlas that took a texture, along with its scale, its offset and whether it was
 * placed rotated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvviRex
{
    public class TextureCombiner
    {
        private List<TextureAtlas> mTextures;
        private int mSize;

        public TextureCombiner(int size)
        {
            mSize = size;
            mTextures = new List<TextureAtlas>();
            mTextures.Add(new TextureAtlas(mSize));
        }

        public int AddTexture(TextureImage tex, out PointF scale, out PointF offset, out bool rotated)
        {
            rotated = false;

            foreach (TextureAtlas current in mTextures)
            {
                // A failed attempt leaves the atlas unchanged, so the rotated try that follows
                // starts from the same state.
                if (current.AddTexture(tex, false, out scale, out offset) == true)
                {
                    return mTextures.IndexOf(current);
                }
                else if (current.AddTexture(tex, true, out scale, out offset) == true)
                {
                    rotated = true;
                    return mTextures.IndexOf(current);
                }
            } 
            TextureAtlas tmp;
            tmp = new TextureAtlas(mSize);
            // A fresh atlas is square, so turning the texture would not change whether it fits. A
            // miss here, returning -1, means one of its sides exceeds mSize.
            if (tmp.AddTexture(tex, false, out scale, out offset))
            {
                mTextures.Add(tmp);
                return mTextures.IndexOf(tmp);
            }

            return -1;
        }

        public List<TextureImage> TextureImages
        {
            get
            {
                List<TextureImage> images;
                images = new List<TextureImage>();
                foreach (TextureAtlas atlas in mTextures)
                {
                    images.Add(atlas.TextureImage);
                }

                return images;
            }
        }
    }
}
