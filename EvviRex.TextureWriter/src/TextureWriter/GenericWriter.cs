/*
 * Most formats save the texture's Image object unchanged. Only bmp_24 copies from the raw Data
 * bytes, reading four bytes per pixel in blue, green, red, alpha order.
 */
using EvviRex.TextureObject;

namespace EvviRex.TextureWriter
{
    /// <summary>
    /// Saves through System.Drawing; only BMP (32-bit, also as A32, or 24-bit), JPEG and PNG are
    /// written.
    /// </summary>
    internal class GenericWriter : ITextureWriter
    {
        public GenericWriter()
        {
            
        }

        public void Write(TextureImage tex, string filename, TextureFormatWrite format)
        {
            switch(format)
            {
                case TextureFormatWrite.BMP:
                // A32 is saved the same way as BMP, from the Image as it stands.
                case TextureFormatWrite.A32: tex.Image.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp); break;
                case TextureFormatWrite.bmp_24:
                    using (System.Drawing.Bitmap rgb = new System.Drawing.Bitmap(tex.Size.Width, tex.Size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                    {
                        for (int i = 0; i < tex.Data.Length; i += 4)
                        {
                            // Texture row 0 is the bottom row of the image; alpha is dropped.
                            int pixel = i / 4;
                            // Example: with width 4 and height 2, i = 20 is pixel 5, so x = 5 % 4
                            // = 1 and y = 2 - 1 - 5 / 4 = 0, the top row.
                            rgb.SetPixel(pixel % tex.Size.Width, tex.Size.Height - 1 - pixel / tex.Size.Width, System.Drawing.Color.FromArgb(tex.Data[i + 2], tex.Data[i + 1], tex.Data[i]));
                        }
                        rgb.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    break;
                case TextureFormatWrite.JPEG: tex.Image.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg); break;
                case TextureFormatWrite.PNG: tex.Image.Save(filename, System.Drawing.Imaging.ImageFormat.Png); break;
                // Formats not listed here, such as DDS or RGB, produce no file and no error.
                default: break;
            }
        }
        public bool WriterReady()
        {
            // No external tool is involved, so there is nothing to check.
            return true;
        }

        #region ITextureWriter Members

        public TextureFormatWrite[] Extension()
        {
            return new TextureFormatWrite[] { TextureFormatWrite.BMP, TextureFormatWrite.JPEG, TextureFormatWrite.PNG, TextureFormatWrite.A32, TextureFormatWrite.bmp_24 };
        }

        #endregion
    }
}
