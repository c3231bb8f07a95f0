// Stand-in for the FSX SDK's imagetool.exe: reads the image and writes it DXT1/3/5 compressed (one mip level) as a DDS, or with -bmp as an FS DXT bitmap under the .mip name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace SdkTools
{
	static class Program
	{
		/// <summary>
		/// imagetool -dds|-bmp -dxt1|-dxt3|-dxt5 [-batch] [-nogui] -o output image
		/// </summary>
		static int Main(string[] args)
		{
			Dictionary<string, string> switches = new Dictionary<string, string>();
			List<string> files = SdkTool.Split(args, new[] { "-dds", "-bmp", "-dxt1", "-dxt3", "-dxt5", "-batch", "-nogui", "-o" }, switches);
			int dxt = switches.ContainsKey("-dxt1") ? 1 : switches.ContainsKey("-dxt3") ? 3 : switches.ContainsKey("-dxt5") ? 5 : 0;
			if (dxt == 0 || files.Count != 2 || !switches.ContainsKey("-o") || switches.ContainsKey("-dds") == switches.ContainsKey("-bmp"))
			{
				return SdkTool.Fail("imagetool", "usage: imagetool -dds|-bmp -dxt1|-dxt3|-dxt5 [-batch] [-nogui] -o output image");
			}
			Bitmap image;
			try
			{
				image = new Bitmap(files[1]);
			}
			catch (Exception e)
			{
				return SdkTool.Fail("imagetool", "can't read image " + files[1] + ": " + e.Message);
			}
			if (switches.ContainsKey("-bmp"))
			{
				// A bitmap holds its rows bottom first, its DXT blocks as well.
				image.RotateFlip(RotateFlipType.RotateNoneFlipY);
			}
			byte[] blocks = Compress(image, dxt);
			string fourCC = "DXT" + dxt;
			string outFile = files[0];
			using (image)
			{
				if (switches.ContainsKey("-dds"))
				{
					WriteDds(outFile, image.Width, image.Height, fourCC, blocks);
				}
				else
				{
					outFile = Path.ChangeExtension(outFile, ".mip");
					WriteDxtBmp(outFile, image.Width, image.Height, fourCC, blocks);
				}
			}
			Console.WriteLine("imagetool: wrote {0} ({1}) from {2}", outFile, fourCC, files[1]);
			return 0;
		}

		static void WriteDds(string file, int width, int height, string fourCC, byte[] blocks)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
			{
				writer.Write(Encoding.ASCII.GetBytes("DDS "));
				// Caps, height, width, pixel format and linear size are set.
				foreach (int value in new[] { 124, 0x81007, height, width, blocks.Length, 0, 1 })
				{
					writer.Write(value);
				}
				writer.Write(new byte[44]);
				writer.Write(32);
				writer.Write(4);
				writer.Write(Encoding.ASCII.GetBytes(fourCC));
				writer.Write(new byte[20]);
				writer.Write(0x1000);
				writer.Write(new byte[16]);
				writer.Write(blocks);
			}
		}

		static void WriteDxtBmp(string file, int width, int height, string fourCC, byte[] blocks)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
			{
				writer.Write((ushort)0x4D42);
				writer.Write(54 + blocks.Length);
				writer.Write(0);
				writer.Write(54);
				writer.Write(40);
				writer.Write(width);
				writer.Write(height);
				writer.Write((ushort)1);
				writer.Write((ushort)32);
				writer.Write(Encoding.ASCII.GetBytes(fourCC));
				writer.Write(blocks.Length);
				writer.Write(new byte[16]);
				writer.Write(blocks);
			}
		}

		/// <summary>
		/// 4x4 blocks, left to right and top to bottom; pixels past the edge repeat the last row or
		/// column. Colours use the two corners of the block's colour range, alpha its extremes.
		/// </summary>
		static byte[] Compress(Bitmap image, int dxt)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			Color[] block = new Color[16];
			for (int by = 0; by < image.Height; by += 4)
			{
				for (int bx = 0; bx < image.Width; bx += 4)
				{
					for (int i = 0; i < 16; i++)
					{
						block[i] = image.GetPixel(Math.Min(bx + i % 4, image.Width - 1), Math.Min(by + i / 4, image.Height - 1));
					}
					if (dxt == 3)
					{
						ulong alpha = 0;
						for (int i = 0; i < 16; i++)
						{
							alpha |= (ulong)(block[i].A >> 4) << (4 * i);
						}
						writer.Write(alpha);
					}
					else if (dxt == 5)
					{
						WriteAlpha(writer, block);
					}
					WriteColour(writer, block);
				}
			}
			return stream.ToArray();
		}

		static void WriteColour(BinaryWriter writer, Color[] block)
		{
			int[] min = { 255, 255, 255 }, max = { 0, 0, 0 };
			foreach (Color c in block)
			{
				int[] rgb = { c.R, c.G, c.B };
				for (int k = 0; k < 3; k++)
				{
					min[k] = Math.Min(min[k], rgb[k]);
					max[k] = Math.Max(max[k], rgb[k]);
				}
			}
			ushort c0 = To565(max), c1 = To565(min);
			uint indices = 0;
			if (c0 > c1)
			{
				int[][] palette = { From565(c0), From565(c1), null, null };
				palette[2] = Mix(palette[0], palette[1], 2, 1);
				palette[3] = Mix(palette[0], palette[1], 1, 2);
				for (int i = 0; i < 16; i++)
				{
					int best = 0, bestDistance = int.MaxValue;
					for (int p = 0; p < 4; p++)
					{
						int dr = block[i].R - palette[p][0], dg = block[i].G - palette[p][1], db = block[i].B - palette[p][2];
						int distance = dr * dr + dg * dg + db * db;
						if (distance < bestDistance)
						{
							best = p;
							bestDistance = distance;
						}
					}
					indices |= (uint)best << (2 * i);
				}
			}
			writer.Write(c0);
			writer.Write(c1);
			writer.Write(indices);
		}

		static void WriteAlpha(BinaryWriter writer, Color[] block)
		{
			int a0 = 0, a1 = 255;
			foreach (Color c in block)
			{
				a0 = Math.Max(a0, c.A);
				a1 = Math.Min(a1, c.A);
			}
			ulong indices = 0;
			if (a0 > a1)
			{
				// Index 0 and 1 are the extremes, 2 to 7 the steps from a0 towards a1.
				for (int i = 0; i < 16; i++)
				{
					int step = (int)Math.Round((a0 - block[i].A) * 7.0 / (a0 - a1));
					ulong index = step == 0 ? 0UL : step == 7 ? 1UL : (ulong)(step + 1);
					indices |= index << (3 * i);
				}
			}
			writer.Write((byte)a0);
			writer.Write((byte)a1);
			for (int i = 0; i < 6; i++)
			{
				writer.Write((byte)(indices >> (8 * i)));
			}
		}

		static ushort To565(int[] rgb)
		{
			return (ushort)(((rgb[0] >> 3) << 11) | ((rgb[1] >> 2) << 5) | (rgb[2] >> 3));
		}

		static int[] From565(ushort c)
		{
			return new[] { (c >> 11) * 255 / 31, ((c >> 5) & 63) * 255 / 63, (c & 31) * 255 / 31 };
		}

		static int[] Mix(int[] a, int[] b, int wa, int wb)
		{
			return new[] { (a[0] * wa + b[0] * wb) / 3, (a[1] * wa + b[1] * wb) / 3, (a[2] * wa + b[2] * wb) / 3 };
		}
	}
}
