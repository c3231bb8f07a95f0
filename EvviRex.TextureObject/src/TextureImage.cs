/*
 * Holds a 32-bit texture as a flat array of BGRA pixels, row by row, with pixel access, channel
 * views, resizing, rotation, comparison and power-of-two size helpers. Insert, Rotate and Compare
 * are built on GetPixel and SetPixel. The Image and channel getters copy the bytes into a new
 * Bitmap and flip it vertically, so row 0 of the array is the bottom row of the picture, and
 * Resize undoes that flip when reading back.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;


namespace EvviRex
{
	//texture image class, width + height are in pixels
	public class TextureImage {
		/// <summary>
		/// Width*Height*4 bytes in B, G, R, A order, with row r starting at byte r*Width*4.
		/// </summary>
		private byte[] mData;
		private int mWidth;
		private int mHeight;
		
		/// <summary>
		/// The values are each channel's byte offset inside a pixel, and GetChannel indexes with
		/// them.
		/// </summary>
		private enum TextureChannel { B = 0, G = 1, R = 2, A = 3 };
		/// <summary>
		/// Sorts largest first, by longer side and then by shorter side, so 256x64 comes before
		/// 128x128 because 256 beats 128, and 128x128 comes before 128x64.
		/// </summary>
		public static Comparison<TextureImage> SizeComparison = 
			delegate(TextureImage t1, TextureImage t2) { 
				if (Math.Max(t1.Width,t1.Height) > Math.Max(t2.Width,t2.Height))
					return -1;
				if (Math.Max(t1.Width,t1.Height) < Math.Max(t2.Width,t2.Height))
					return 1;
				if (Math.Min(t1.Width,t1.Height) > Math.Min(t2.Width,t2.Height))
					return -1;
				if (Math.Min(t1.Width,t1.Height) < Math.Min(t2.Width,t2.Height))
					return 1;
				return 0;
			};
		
		public TextureImage(int width, int height) {
			mWidth = width;
			mHeight = height;
			// The new array is zeroed, so every pixel starts black with alpha 0.
			mData = new byte[width * height * 4];
		}
		public TextureImage(int width, int height, Color color) {
			mWidth = width;
			mHeight = height;
			mData = new byte[width * height * 4];
			for (int i = 0; i < mData.Length; i += 4) {
				mData[i] = color.B;
				mData[i+1] = color.G;
				mData[i+2] = color.R;
				mData[i+3] = color.A;
			}
		}
		
		public void SetPixel(int row, int col, byte red, byte green, byte blue, byte alpha) {

			//outside the image problems
			if (row < 0 || row >= mHeight) {
				// Writes outside the image are dropped without error, which lets Insert clip a
				// texture that hangs over the edges.
				return;
			}
			if (col < 0 || col >= mWidth) {
				return;
			}
			
			int ptr = row * mWidth * 4 + col * 4;
			mData[ptr+2] = red;
			mData[ptr+1] = green;
			mData[ptr]= blue;
			mData[ptr+3] = alpha;
		}
		
		public bool GetPixel(int row, int col, out byte red, out byte green, out byte blue, out byte alpha) {
			if (row < 0 || row >= mHeight || col < 0 || col >= mWidth) {
				red = 0;
				green = 0;
				blue = 0;
				alpha = 0;
				// An out-of-range read gives all zeros and false.
				return false;
			}
			int ptr = row * mWidth * 4 + col * 4;
			red = mData[ptr+2];
			green = mData[ptr+1];
			blue = mData[ptr];
			alpha = mData[ptr+3];
			return true;
		}
		
		public bool HasAlphaChannel() {
			int count = 0;
			byte alpha = 255;
			for (int i = 0; i < mData.Length; i += 4) {
				count += mData[i+3];
				alpha = Math.Min(alpha, mData[i+3]);
			}
			// count now holds the mean alpha, truncated. The image counts as having alpha only
			// when that mean is 253 or less, so half the pixels at 255 and half at 250 average 252
			// and return true.
			count /= mWidth * mHeight;
			if (count > 253) {
				return false;
			}
			
			return true;
		}
		
		public byte[] Data {
			get { return mData; }
		}
		
		public Image Image {
			get {
				// Each get builds a new Bitmap. Format32bppArgb keeps its bytes in memory as B, G,
				// R, A, matching mData, so the bytes are copied straight across.
				Bitmap bitmap = new Bitmap(mWidth, mHeight, PixelFormat.Format32bppArgb);
            	Rectangle rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            	BitmapData data = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
				IntPtr point = data.Scan0;
	            Marshal.Copy(mData, 0, point, mData.Length);
	            bitmap.UnlockBits(data);
				
				
              	// Rotate180FlipX amounts to a vertical flip, which turns the bottom-up rows into a
              	// top-down picture.
              	bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
				
				return bitmap;
			}
		}
		
		private Image GetChannel(TextureChannel channel) {
			//varm en temp for less weird shit
			byte[] temp = new byte[mData.Length];
			
			// Only the asked channel's own slot gets its value, so R, G or B shows in its own
			// color. For A the value goes into all three color slots and gives a gray image, and
			// alpha is forced opaque.
			for (int i = 0; i < temp.Length; i += 4) {
				if (channel == TextureChannel.B || channel == TextureChannel.A)
					temp[i] = mData[i + (int)channel];
				if (channel == TextureChannel.G || channel == TextureChannel.A)
					temp[i+1] = mData[i + (int)channel];
				if (channel == TextureChannel.R || channel == TextureChannel.A)
					temp[i+2] = mData[i + (int)channel];
				 temp[i+3] = 0xff;
			}
			
			
			
			//kopierat
			
			Bitmap bitmap = new Bitmap(mWidth, mHeight, PixelFormat.Format32bppArgb);
            	Rectangle rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            	BitmapData data = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
				IntPtr point = data.Scan0;
	            Marshal.Copy(temp, 0, point, temp.Length);
	            bitmap.UnlockBits(data);
				
				
              	bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
				
				return bitmap;
		}
		
		public Image AlphaChannel {
			get { return GetChannel(TextureChannel.A); }
		}
		
		public Image RedChannel {
			get { return GetChannel(TextureChannel.R); }
		}
		
		public Image GreenChannel {
			get { return GetChannel(TextureChannel.G); }
		}
		
		public Image BlueChannel {
			get { return GetChannel(TextureChannel.B); }
		}
		
		public int Width {
			get { return mWidth; }
		}
		
		public int Height {
			get { return mHeight; } 
		}
		
		//not 100% secure, needed for alpha --> transparency in .bmp files
		public void SetTransparant(byte r, byte g, byte b) {
			for (int i = 0; i < mData.Length; i += 4) {
				// Only pixels whose three color bytes match exactly become fully transparent.
				if (mData[i + 2] == r && mData[i + 1] == g && mData[i] == b) {
					mData[i + 3] = 0;
				}
			}
		}
		
		
		
		
		
		//resize the texture
		public TextureImage Resize(int width, int height) {
			TextureImage temp = new TextureImage(width, height);
			// The scaled bitmap comes from the flipped Image, so its row h is written to row
			// height-h-1 to restore bottom-up order.
			Bitmap tempbm = new Bitmap(Image, new Size(width, height)); 
			for (int w = 0; w < tempbm.Width; w++) {
				for (int h = 0; h < tempbm.Height; h++) {
					Color color = tempbm.GetPixel(w, h);
					temp.SetPixel(tempbm.Height - h - 1, w, color.R, color.G, color.B, color.A);
				}
			}
			return temp;
		}
		
		public bool IsSizePowerOfTwo() {
			// x & (x-1) clears the lowest set bit, leaving zero only for a power of two, and both
			// sides must pass.
			return ((Width & (Width - 1)) == 0) && ((Height & (Height - 1)) == 0);
		}
		
		public Size GetSmallerSize() {
			// Exponents are clamped to at least 2, so no result side is below 4. A power-of-two
			// size steps one exponent down. Otherwise Floor picks the lower power, so 300x200
			// gives 256x128.
			double cx = Math.Max(Math.Log(Width, 2), 2);
			double cy = Math.Max(Math.Log(Height, 2), 2);
			if (IsSizePowerOfTwo() && cx != 0 && cy != 0) {
				cx--;
				cy--;
			}
			
			int x = (int)Math.Pow(2, Math.Floor(cx));
			int y = (int)Math.Pow(2, Math.Floor(cy));
			
			return new Size(x, y);
		}
		
		public Size GetBiggerSize() {
			// Same as GetSmallerSize but with Ceiling, so 300x200 gives 512x256 and a power-of-two
			// size steps one exponent up.
			double cx = Math.Max(Math.Log(Width, 2), 2);
			double cy = Math.Max(Math.Log(Height, 2), 2);
			if (IsSizePowerOfTwo()) {
				cx++;
				cy++;
			}
			
			int x = (int)Math.Pow(2, Math.Ceiling(cx));
			int y = (int)Math.Pow(2, Math.Ceiling(cy));
			
			return new Size(x, y);
		}
		
		public bool ResizePreference() {
			double x = Math.Log(Width, 2);
			double y = Math.Log(Height, 2);
			double ix = Math.Floor(x);
			double iy = Math.Floor(y);
			
			// True only when both sides are more than 0.6 of an exponent step above their lower
			// power of two, about 1.52 times it. 400x400 qualifies (log2 about 8.64), but 300x300
			// does not (about 8.23).
			if (x - ix > 0.6 && y - iy > 0.6) {
				return true;
			} else {
				return false;
			}
		}
		
		
		//for JPEGs
		
		public double Compare(TextureImage tex, int tolerance) {
			// The result is the share of pixels whose R, G and B each differ by at most tolerance,
			// with alpha ignored, so 90 matches out of 100 pixels gives 0.9.
			if (tex.Width != Width || tex.Height != Height) {
				return 0.0; //not the same size
			}
			int count = 0;
			byte r1, g1, b1, a1;
			byte r2, g2, b2, a2;
			
			for (int i = 0; i < Height; i++) {
				for (int j = 0; j < Width; j++) {
					GetPixel(i, j, out r1, out g1, out b1, out a1);
					tex.GetPixel(i, j, out r2, out g2, out b2, out a2);
					if (Math.Abs(r1 - r2) <= tolerance && Math.Abs(g1 - g2) <= tolerance && Math.Abs(b1 - b2) <= tolerance) {
						count++;
					}
				}
			}
			
			int size = Width * Height;
			
			double perc = (double)count / (double)size;
			
			return perc;
		}
		
		
		public void Insert(TextureImage tex, Point offset, bool vflip) {
			byte r, g, b, a;
			
			for (int i = 0; i < tex.Height; i++) {
				for (int j = 0; j < tex.Width; j++) {
					tex.GetPixel(i, j, out r, out g, out b, out a);
					//also alpha + vertical flip support
					if (vflip) {
						// Source row i lands at offset.Y+Height-1-i, mirroring the texture top to
						// bottom. Alpha is copied as it is and not blended.
						SetPixel(offset.Y + (tex.Height - 1 - i), offset.X + j, r, g, b, a);
					} else {
						SetPixel(offset.Y + i, offset.X + j, r, g, b, a);
					}
				}
			}
		}
		
		public void Insert(TextureImage tex, Point offset) {
			Insert(tex, offset, false);
		}
		
		
		//used for rotating textures for alien formats
		// 1 2
		// 3 4
		//to
		// 3 1
		// 4 2
		public TextureImage Rotate() {
			// Width and height swap. Pixel (i, j) moves to row Width-j-1, column i, so in a 2x2
			// image (0,0) goes to (1,0) and (0,1) goes to (0,0).
			TextureImage copy = new TextureImage(Height, Width);
			byte r, g, b, a;
			for (int i = 0; i < Height; i++) {
				for (int j = 0; j < Width; j++) {
					GetPixel(i, j, out r, out g, out b, out a);
					copy.SetPixel(Width - j - 1, i, r, g, b, a);
				}
			}
			return copy;
		}
		
		public enum TextureFormat {
			BMP = 0,
			JPG = 1,
			PNG = 2,
			DDS = 3,
			DXTBMP = 4,
		}
		
		public enum TextureSize {
			/// <summary>
			/// Each value is the base-2 exponent of its size, since 2^6 is 64.
			/// </summary>
			_64 = 6,
			_128 = 7,
			_256 = 8,
			_512 = 9,
			_1024 = 10, //< shouldn't be used
			_2048 = 11, //< nor should this
		}
		
	}
}
