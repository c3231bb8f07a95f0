// Stand-in for the CSGL12 GLTexture helper: builds the checkerboard image that the renderer shows for a missing texture.
namespace CSGL12
{
	public class GLTexture
	{
		private byte[] rgba = new byte[0];

		/// <summary>
		/// Fills a width x height RGBA image with 8 by 8 pixel squares of white and grey.
		/// </summary>
		public void CreateCheckerboardTexture(GL gl, int width, int height)
		{
			rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					byte shade = (((x / 8) + (y / 8)) % 2 == 0) ? (byte)255 : (byte)128;
					int i = (y * width + x) * 4;
					rgba[i] = shade;
					rgba[i + 1] = shade;
					rgba[i + 2] = shade;
					rgba[i + 3] = 255;
				}
			}
		}

		public byte[] GetRGBAData()
		{
			return rgba;
		}
	}
}
