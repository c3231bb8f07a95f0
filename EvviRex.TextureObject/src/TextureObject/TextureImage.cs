using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace EvviRex.TextureObject
{
    /// <summary>
    /// Pixels are stored row by row, 4 bytes each in B, G, R, A order. Pixel (row, col) starts at
    /// (row * Width + col) * 4; e.g. width 8, row 2, col 3 gives 76.
    /// </summary>
    public class TextureImage
    {
        private byte[] mData;                       // Color data in BGRA format

        private TextureSize mSize;                  // Texture size

        /// <summary>
        /// Comparison to sort textures by size, largest first
        /// </summary>
        public static Comparison<TextureImage> SizeComparison = delegate(TextureImage t1, TextureImage t2)
        {
            // Orders by the longer side, then by the shorter side, both descending. E.g. 256x64
            // sorts before 128x128, because 256 > 128.
            if (Math.Max(t1.Size.Width, t1.Size.Height) > Math.Max(t2.Size.Width, t2.Size.Height))
            {
                return -1;
            }
            else if (Math.Max(t1.Size.Width, t1.Size.Height) < Math.Max(t2.Size.Width, t2.Size.Height))
            {
                return 1;
            }
            else
            {
                if (Math.Min(t1.Size.Width, t1.Size.Height) > Math.Min(t2.Size.Width, t2.Size.Height))
                {
                    return -1;
                }
                else if (Math.Min(t1.Size.Width, t1.Size.Height) < Math.Min(t2.Size.Width, t2.Size.Height))
                {
                    return 1;
                }
                return 0;
            }
        };

        /// <summary>
        /// Creates an empty texture
        /// </summary>
        /// <param name="width">Texture width</param>
        /// <param name="height">Texture height</param>
        public TextureImage(int width, int height)
        {
            mSize = new TextureSize(width, height);
            // A new buffer is all zeros, so every pixel starts as transparent black.
            mData = new byte[width * height * 4];
        }

        /// <summary>
        /// Creates a texture filled with a single color
        /// </summary>
        /// <param name="width">Texture width</param>
        /// <param name="height">Texture height</param>
        /// <param name="color">Fill color</param>
        public TextureImage(int width, int height, Color color)
            : this(width, height)
        {
            for (int i = 0; i < mData.Length; i += 4)
            {
                mData[i] = color.B;
                mData[i + 1] = color.G;
                mData[i + 2] = color.R;
                mData[i + 3] = color.A;
            }
        }

        public string Path
        {
            get;
            set;
        }

        public TextureFormatRead SourceFormat
        {
            get;
            set;
        }

        /**************************************************
        *
        * texture editing
        */
        #region Texture editing

        public void SetPixel(int row, int col, byte red, byte green, byte blue, byte alpha)
        {
            // Out-of-range writes are ignored, which lets Insert clip a texture that overhangs the
            // edge.
            if ((row < 0) || (row >= mSize.Height))
            {
                return;	// Invalid row
            }
            if ((col < 0) || (col >= mSize.Width))
            {
                return;	// Invalid column
            }

            int p = row * mSize.Width * 4 + col * 4;	// Get pixel from texture

            mData[p] = blue;
            mData[p + 1] = green;
            mData[p + 2] = red;
            mData[p + 3] = alpha;
        }

        public void SetPixelComponent(int row, int col, byte value, TextureChannel channel)
        {
            if ((row < 0) || (row >= mSize.Height))
            {
                return;	// Invalid row
            }
            if ((col < 0) || (col >= mSize.Width))
            {
                return;	// Invalid column
            }

            int p = row * mSize.Width * 4 + col * 4;
            // The channel's numeric value is used as the byte offset within the pixel, so it must
            // match the BGRA layout: B=0, G=1, R=2, A=3.
            mData[p + (int)channel] = value;
        }

        /// <summary>
        /// Out-of-range reads give all zeros and return false.
        /// </summary>
        private bool GetPixel(int row, int col, out byte red, out byte green, out byte blue, out byte alpha)
        {
            if ((row < 0) || (row >= mSize.Height) || (col < 0) || (col >= mSize.Width))
            {
                red = 0;
                green = 0;
                blue = 0;
                alpha = 0;
                return false;
            }
            int p = row * mSize.Width * 4 + col * 4;
            red = mData[p + 2];
            green = mData[p + 1];
            blue = mData[p];
            alpha = mData[p + 3];
            return true;
        }

        /// <summary>
        /// Detects if an alpha channel is present in texture data
        /// </summary>
        /// <returns>True if an alpha channel is present</returns>
        public bool HasAlphaChannel()
        {
            // True if any alpha lies strictly between 0 and 255, or if both 0 and 255 occur. A
            // uniform alpha gives false. A zero-size image gives true, because min and max keep
            // their starting values.
            int minAlpha = 256;
            int maxAlpha = -1;

            for (int i = 0; i < mData.Length; i += 4)
            {
                // Generic alpha channel detection
                if ((mData[i + 3] > 0) &&
                    (mData[i + 3] < 255))
                {
                    return true;
                }

                minAlpha = Math.Min((int)mData[i + 3], minAlpha);
                maxAlpha = Math.Max((int)mData[i + 3], maxAlpha);
            }
            if (minAlpha != maxAlpha)
            {
                return true;
            }
            return false;
        }

        public int GetMinimumAlphaValue()
        {
            // Smallest alpha above the AlphaDetectionThreshold setting; alphas at or below it are
            // skipped. Returns 255 when none qualify.
            TextureSetting settings = new TextureSetting();
            byte minAlpha = 255;
            for (int i = 0; i < mData.Length; i += 4)
            {
                // Generic alpha channel detection
                if (mData[i + 3] > settings.AlphaDetectionThreshold)
                {
                    minAlpha = Math.Min(minAlpha, mData[i + 3]);
                }
            }
            return minAlpha;
        }

        /// <summary>
        /// Returns the live buffer; writing to it changes this image.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return mData;
            }
        }

        public Image Image
        {
            get
            {
                // A 32bpp ARGB bitmap is laid out in memory as B, G, R, A, so the raw copy
                // matches, and its stride is Width * 4.
                Bitmap newImage = new Bitmap(mSize.Width, mSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Rectangle imageRectangle = new Rectangle(0, 0, newImage.Width, newImage.Height);
                BitmapData bdata = newImage.LockBits(imageRectangle, ImageLockMode.ReadWrite, newImage.PixelFormat);
                IntPtr ptr = bdata.Scan0;

                Marshal.Copy(mData, 0, ptr, mData.Length);
                newImage.UnlockBits(bdata);

                // Rotate180FlipX equals a vertical flip, so data row 0 becomes the bottom row of
                // the bitmap. Resize relies on this when it reads pixels back.
                newImage.RotateFlip(RotateFlipType.Rotate180FlipX);

                return newImage;
            }
        }

        public void InvertChannel(TextureChannel channel)
        {
            for (int i = 0; i < Data.Length; i += 4)
            {
                // E.g. 200 becomes 55.
                Data[i + (int)channel] = (byte)(255 - Data[i + (int)channel]);
            }
        }

        /// <summary>
        /// Sets a channel from the provided texture. The grayscale information from this texture will be used to set the channel
        /// </summary>
        /// <param name="tex">Texture image to set the channel from</param>
        /// <param name="channel">Channel that should be set</param>
        private void SetChannel(TextureImage tex, TextureChannel channel)
        {
            // Copies byte 0 (blue) of each source pixel, so the source should be grey. It must
            // have this image's dimensions, because both buffers share the index i.
            for (int i = 0; i < Data.Length; i += 4)
            {
                Data[i + (int)channel] = tex.Data[i];
            }
        }

        /// <summary>
        /// Gets a channel in the image as a grayscale image
        /// </summary>
        /// <param name="channel">Channel to get</param>
        /// <returns>Texture image with the grayscale channel</returns>
        private TextureImage GetChannel(TextureChannel channel)
        {
            // The channel is written to B, G and R with opaque alpha, so the result can be passed
            // straight back to SetChannel.
            TextureImage toRet = new TextureImage(Size.Width, Size.Height);
            for (int i = 0; i < Data.Length; i += 4)
            {
                toRet.Data[i] = mData[i + (int)channel];
                toRet.Data[i + 1] = mData[i + (int)channel];
                toRet.Data[i + 2] = mData[i + (int)channel];
                toRet.Data[i + 3] = 255;
            }
            return toRet;
        }

        public TextureImage AlphaChannel
        {
            get
            {
                return GetChannel(TextureChannel.Alpha);
            }
            set
            {
                SetChannel(value, TextureChannel.Alpha);
            }
        }

        public TextureImage RedChannel
        {
            get
            {
                return GetChannel(TextureChannel.Red);
            }
            set
            {
                SetChannel(value, TextureChannel.Red);
            }
        }

        public TextureImage GreenChannel
        {
            get
            {
                return GetChannel(TextureChannel.Green);
            }
            set
            {
                SetChannel(value, TextureChannel.Green);
            }
        }

        public TextureImage BlueChannel
        {
            get
            {
                return GetChannel(TextureChannel.Blue);
            }
            set
            {
                SetChannel(value, TextureChannel.Blue);
            }
        }

        public TextureSize Size
        {
            get
            {
                return mSize;
            }
        }

        #region Channel editing
        /// <summary>
        /// Sets a pixel to be transparant
        /// </summary>
        /// <param name="r">Red component of color</param>
        /// <param name="g">Green component of color</param>
        /// <param name="b">Blue component of color</param>
        public void SetTransparant(byte r, byte g, byte b)
        {
            for (int i = 0; i < mData.Length; i += 4)
            {
                // Matches R, G and B exactly; only alpha is changed.
                if ((mData[i + 2] == r) && (mData[i + 1] == g) && (mData[i + 0] == b))
                {
                    mData[i + 3] = 0;
                }
            }
        }

        /// <summary>
        /// Removes the alpha channel by setting it to 255
        /// </summary>
		public void RemoveAlphaChannel()
		{
            for (int i = 0; i < mData.Length; i += 4)
            {
                mData[i + 3] = 255;
            }
        }

        /// <summary>
        /// Sets the alpha channel to a certain value
        /// </summary>
        /// <param name="alpha">Alpha value to set</param>
        public void SetAlphaChannel(byte alpha)
        {
            for (int i = 0; i < mData.Length; i += 4)
            {
                mData[i + 3] = alpha;
            }
        }

        /// <summary>
        /// Stretches texture
        /// </summary>
        /// <param name="newSize">New texture size</param>
        public TextureImage Resize(TextureSize newSize)
        {
            return Resize(newSize.Width, newSize.Height);
        }

        /// <summary>
        /// Stretches texture
        /// </summary>
        /// <param name="width">New texture width</param>
        /// <param name="height">New texture height</param>
        public TextureImage Resize(int width, int height)
        {
            // Scales through a GDI+ bitmap, using that constructor's default interpolation. Path
            // and SourceFormat carry over to the result.
            TextureImage newImage = new TextureImage(width, height);
            newImage.SourceFormat = this.SourceFormat;
            newImage.Path = this.Path;
            using (Bitmap bmp = new Bitmap(Image, new Size(width, height)))
            { 
                for (int i = 0; i < bmp.Width; i++)
                {
                    for (int j = 0; j < bmp.Height; j++)
                    {
                        Color c = bmp.GetPixel(i, j);
                        // Row Height - j - 1 undoes the vertical flip applied by Image.
                        newImage.SetPixel(bmp.Height - j - 1, i, c.R, c.G, c.B, c.A);
                    }
                }
            }
            return newImage;
        }

        #endregion

        /// <summary>
        /// Compare two textures and determine a equivalence factor
        /// </summary>
        /// <param name="tex">Texture to compare with</param>
        /// <param name="tolerance">Allowed difference per color component</param>
        /// <returns>Fraction of pixels that match within the tolerance</returns>
        public double Compare(TextureImage tex, int tolerance)
        {
            // Null or differently sized textures score 0. Alpha is not compared. With tolerance 2,
            // red 100 matches 102 but not 103.
            if ((tex == null) || (tex.Size.Width != Size.Width) || (tex.Size.Height != Size.Height))
			{
				// Cannot compare
				return 0.0d;
			}
            
			// Compare
			int matches = 0;
			byte red, green, blue, alpha;
			byte tRed, tGreen, tBlue, tAlpha;

			for (int row = 0; row < Size.Height; row++)
			{
				for (int col = 0; col < Size.Width; col++)
				{
					GetPixel(row, col, out red, out green, out blue, out alpha);
					tex.GetPixel(row, col, out tRed, out tGreen, out tBlue, out tAlpha);
					if ((Math.Abs(red - tRed) <= tolerance) && (Math.Abs(green - tGreen) <= tolerance) && (Math.Abs(blue - tBlue) <= tolerance))
					{
						matches++;
					}
				}
			}

			int total = Size.Width * Size.Height;
			return (double)matches / (double)total;
        }

        /// <summary>
        /// Inserts a texture into another texture
        /// </summary>
        /// <param name="tex">Texture to insert</param>
        /// <param name="offset">Offset to insert</param>
        public void Insert(TextureImage tex, Point offset)
        {
            Insert(tex, offset, false);
        }

        /// <summary>
        /// Inserts a texture into another texture
        /// </summary>
        /// <param name="tex">Texture to insert</param>
        /// <param name="offset">Offset to insert</param>
        public void Insert(TextureImage tex, Point offset, bool vflip)
        {
            // Overwrites pixels, alpha included, with no blending. Pixels that fall outside this
            // image are dropped by SetPixel.
            byte red, green, blue, alpha;
            for (int row = 0; row < tex.Size.Height; row++)
            {
                for (int col = 0; col < tex.Size.Width; col++)
                {
                    tex.GetPixel(row, col, out red, out green, out blue, out alpha);
                    if (vflip)
                    {
                        // The mirror uses the inserted texture's height. E.g. height 4 at offset 0
                        // sends row 0 to row 3, which is what VerticalFlip relies on; at offset 2
                        // it goes to row 5.
                        SetPixel(offset.Y + (tex.Size.Height - 1 - row), offset.X + col, red, green, blue, alpha);
                    }
                    else
                    {
                        SetPixel(offset.Y + row, offset.X + col, red, green, blue, alpha);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a rotated version of texture
        /// </summary>
        /// <returns>Rotated version of texture</returns>
        public TextureImage Rotate()
        {
            // The result is Height x Width. Pixel (row, col) moves to (Width - 1 - col, row); e.g.
            // in a 4-wide, 2-high image, (0,0) goes to (3,0).
            TextureImage rot = new TextureImage(Size.Height, Size.Width);

            byte red, green, blue, alpha;
            for (int row = 0; row < Size.Height; row++)
            {
                for (int col = 0; col < Size.Width; col++)
                {
                    GetPixel(row, col, out red, out green, out blue, out alpha);
                    rot.SetPixel(Size.Width - col - 1, row, red, green, blue, alpha);
                }
            }
            return rot;
        }

        /// <summary>
        /// Vertically flips image
        /// </summary>
        /// <returns>Flipped image</returns>
        public TextureImage VerticalFlip()
        {
            TextureImage flip = new TextureImage(Size.Width, Size.Height);
            flip.Insert(this, new Point(0, 0), true);
            return flip;
        }

        /// <summary>
        /// Multiplies the color (ARGB) of a texture
        /// </summary>
        /// <param name="r">Red multiplier</param>
        /// <param name="g">Green multiplier</param>
        /// <param name="b">Blue multiplier</param>
        /// <param name="a">Alpha multiplier</param>
        /// <returns>New image as a multiple of this one</returns>
        public TextureImage MultiplyColor(double r, double g, double b, double a)
        {
            TextureImage tex = new TextureImage(Size.Width, Size.Height);

            for (int i = 0; i < mData.Length; i += 4)
            {
                // Products are truncated, e.g. 101 * 0.5 gives 50. Only factors from 0 to 1 keep
                // every result within a byte.
                tex.Data[i] = (byte)(mData[i] * b);
                tex.Data[i + 1] = (byte)(mData[i + 1] * g);
                tex.Data[i + 2] = (byte)(mData[i + 2] * r);
                tex.Data[i + 3] = (byte)(mData[i + 3] * a);
            }

            return tex;
        }

        /// <summary>
        /// Creates a checker board pattern for the texture
        /// </summary>
        /// <param name="numCells">Number of cells in texture</param>
        public void CreateCheckerBoard(int numCells)
        {
            // Cell size comes from the width alone and is used on both axes; e.g. width 256 with 8
            // cells gives 32-pixel squares. numCells must be between 1 and the width, or cellsize
            // is 0 and the division below throws.
            int cellsize = mSize.Width / numCells;

            for (int x = 0; x < mSize.Width; x++)
            {
                for (int y = 0; y < mSize.Height; y++)
                {
                    // Cells whose column and row parities are equal are black, so the top-left
                    // cell is black.
                    int cellx = (x / cellsize) % 2;
                    int celly = (y / cellsize) % 2;
                    if (cellx == celly)
                    {
                        SetPixel(y, x, 0, 0, 0, 255);
                    }
                    else
                    {
                        SetPixel(y, x, 255, 255, 255, 255);
                    }
                }
            }
        }

        /// <summary>
        /// Repeat the texture into a new textures
        /// </summary>
        /// <param name="repeatX">Number of repetitions in X direction</param>
        /// <param name="repeatY">Number of repetitions in Y direction</param>
        /// <returns>New texture containing multiple versions of the original texture</returns>
        public TextureImage Repeat(int repeatX, int repeatY)
        {
            // Returns this same instance, not a copy, so changes to the result alter the original.
            if ((repeatX == 1) && (repeatY == 1))
            {
                return this;
            }
            // E.g. a 64x32 texture repeated 2x3 gives 128x96, with tile (x, y) at (x * 64, y *
            // 32).
            TextureImage result = new TextureImage(Size.Width * repeatX, Size.Height * repeatY);

            for (int x = 0; x < repeatX; x++)
            {
                for (int y = 0; y < repeatY; y++)
                {
                    Point offset = new Point(x * Size.Width, y * Size.Height);
                    result.Insert(this, offset);
                }
            }
            return result;
        }
        #endregion
    }
}
