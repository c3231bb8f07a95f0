// Stand-in for the Paloma TargaImage class (TGA file to Bitmap); it decodes with NuGet Pfim.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Pfim;
using ImageFormat = Pfim.ImageFormat;

namespace Paloma
{
	/// <summary>
	/// A Targa file decoded into a 32 bit ARGB bitmap.
	/// </summary>
	public class TargaImage
	{
		/// <summary>
		/// The bitmap is held but never handed out, unlike Paloma's TargaImage, which exposes it
		/// through its Image property.
		/// </summary>
		Bitmap image;

		public TargaImage(string filename)
		{
			image = LoadTargaImage(filename);
		}

		public static Bitmap LoadTargaImage(string filename)
		{
			using (FileStream stream = File.OpenRead(filename))
			using (Targa targa = Targa.Create(stream, new PfimConfig()))
			{
				int bytesPerPixel = targa.BitsPerPixel / 8;
				int[] argb = new int[targa.Width * targa.Height];
				for (int row = 0; row < targa.Height; row++)
				{
					for (int col = 0; col < targa.Width; col++)
					{
						argb[row * targa.Width + col] = Pixel(targa.Data, row * targa.Stride + col * bytesPerPixel, targa.Format);
					}
				}
				Bitmap bitmap = new Bitmap(targa.Width, targa.Height, PixelFormat.Format32bppArgb);
				BitmapData data = bitmap.LockBits(new Rectangle(0, 0, targa.Width, targa.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				for (int row = 0; row < targa.Height; row++)
				{
					Marshal.Copy(argb, row * targa.Width, data.Scan0 + row * data.Stride, targa.Width);
				}
				bitmap.UnlockBits(data);
				return bitmap;
			}
		}

		/// <summary>
		/// One pixel of the decoded data, whose bytes are little endian, blue first.
		/// </summary>
		static int Pixel(byte[] d, int i, ImageFormat format)
		{
			int v = format == ImageFormat.Rgb8 ? d[i] : d[i] | (d[i + 1] << 8);
			switch (format)
			{
				case ImageFormat.Rgba32:
					return Color.FromArgb(d[i + 3], d[i + 2], d[i + 1], d[i]).ToArgb();
				case ImageFormat.Rgb24:
					return Color.FromArgb(d[i + 2], d[i + 1], d[i]).ToArgb();
				case ImageFormat.Rgb8:
					return Color.FromArgb(v, v, v).ToArgb();
				case ImageFormat.R5g6b5:
					return Color.FromArgb(((v >> 11) & 31) * 255 / 31, ((v >> 5) & 63) * 255 / 63, (v & 31) * 255 / 31).ToArgb();
				case ImageFormat.Rgba16:
					return Color.FromArgb(((v >> 12) & 15) * 17, ((v >> 8) & 15) * 17, ((v >> 4) & 15) * 17, (v & 15) * 17).ToArgb();
				default:
					int alpha = format == ImageFormat.R5g5b5a1 && (v & 0x8000) == 0 ? 0 : 255;
					return Color.FromArgb(alpha, ((v >> 10) & 31) * 255 / 31, ((v >> 5) & 31) * 255 / 31, (v & 31) * 255 / 31).ToArgb();
			}
		}
	}
}
