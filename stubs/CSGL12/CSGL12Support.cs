// Stand-in for the CSGL12 support helpers: with no OpenGL picture to read, the viewport is written as an image of the clear colour.
using System.Drawing;
using System.Drawing.Imaging;

namespace CSGL12
{
	public class CSGL12Support
	{
		/// <summary>
		/// Writes an image of the last viewport's size, filled with the last clear colour.
		/// </summary>
		public static void SupportWriteViewportToImageFile(GL gl, string filename, ImageFormat format)
		{
			using (Bitmap bitmap = new Bitmap(gl.ViewportWidth, gl.ViewportHeight))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.FromArgb(255, ToByte(gl.ClearColor[0]), ToByte(gl.ClearColor[1]), ToByte(gl.ClearColor[2])));
				}
				bitmap.Save(filename, format);
			}
		}

		private static int ToByte(float channel)
		{
			return (int)(System.Math.Max(0f, System.Math.Min(1f, channel)) * 255);
		}
	}
}
