using System;

namespace EvviRex.TextureObject
{
    /// <summary>
    /// Width and height in pixels, with helpers to pick a power-of-two size.
    /// </summary>
    public class TextureSize
    {
        private Int32 mWidth;
        private Int32 mHeight;

        public TextureSize(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        public Int32 Width
        {
            get { return mWidth; }
        }

        public Int32 Height
        {
            get { return mHeight; }
        }

        /// <summary>
        /// Checks if the values are a power of two
        /// </summary>
        /// <returns>True if the sizes are power of two</returns>
        public Boolean IsSizePowerOfTwo()
        {
            // n & (n - 1) clears the lowest set bit, so it is zero only for powers of two; zero
            // also passes.
            return (Width & (Width - 1)) == 0 && (Height & (Height - 1)) == 0;
        }
        
        /// <summary>
        /// Tries to find the closest power of two smaller than the size.
        /// </summary>
        /// <returns>Smaller TextureSize</returns>
        public TextureSize GetSmallerSize()
        {
            // The lowest size for a DXT1 texture is 4x4
            double iLogW = Math.Max(Math.Log(Width, 2), 2);
            // Log base 2 clamped to 2, so the result is never under 4; e.g. 300 gives 8.23,
            // floored to 256.
            double iLogH = Math.Max(Math.Log(Height, 2), 2);

            // Fixes a rounding problem with textures of power of two size
            if (IsSizePowerOfTwo())
            {
                // Powers of two step down one level, so 256 becomes 128 rather than staying 256.
                if (iLogW != 0 && iLogH != 0)
                {
                    --iLogW;
                    --iLogH;
                }
            }

            int iSpowW = (int)Math.Pow(2, Math.Floor(iLogW));
            int iSpowH = (int)Math.Pow(2, Math.Floor(iLogH));

            return new TextureSize(iSpowW, iSpowH);
        }

        public TextureSize GetBiggerSize()
        {
            // The lowest size for a DXT1 texture is 4x4
            double iLogW = Math.Max(Math.Log(Width, 2), 2);
            // E.g. 300 gives 8.23, ceiling to 512; the minimum is 4.
            double iLogH = Math.Max(Math.Log(Height, 2), 2);

            // Fixes a rounding problem with textures of power of two size
            if (IsSizePowerOfTwo())
            {
                // A power of two steps up one level, so 256 becomes 512.
                ++iLogW;
                ++iLogH;
            }

            int iBpowW = (int)Math.Pow(2, Math.Ceiling(iLogW));
            int iBpowH = (int)Math.Pow(2, Math.Ceiling(iLogH));

            return new TextureSize(iBpowW, iBpowH);
        }

        public TextureSize GetPreferedPowerOfTwo()
        {
            double iLogW = Math.Log(Width, 2);
            double iLogH = Math.Log(Height, 2);
            double iFlor = Math.Floor(iLogW);
            double iFlorH = Math.Floor(iLogH);

            // Grows only when both sides are past 0.6 of the way to the next power; e.g. 400x400
            // (log 8.64) gives 512x512, 300x300 (8.23) gives 256x256.
            if (iLogW - iFlor > 0.6 && iLogH - iFlorH > 0.6)
            {
                return GetBiggerSize();
            }
            else
            {
                return GetSmallerSize();
            }
        }

        public override string ToString()
        {
            return mWidth.ToString() + " x " + mHeight.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj is TextureSize == false)
                return false;

            // Compares by value via the == operator.
            return this == (TextureSize)obj;
        }

        public override int GetHashCode()
        {
            return Width.GetHashCode() + Height.GetHashCode();
        }

        public static bool operator ==(TextureSize lhs, TextureSize rhs)
        {
            // Two nulls are equal; a null right side against a non-null left is unequal.
            if ((object)rhs is TextureSize == false)
            {
                return (object)lhs is TextureSize == false;
            }

            // A null left side with a non-null right throws NullReferenceException here.
            if (lhs.Width == rhs.Width && lhs.Height == rhs.Height)
            {
                return true;
            }

            return false;
        }

        public static bool operator !=(TextureSize lhs, TextureSize rhs)
        {
            return !(lhs == rhs);
        }

    }
}
