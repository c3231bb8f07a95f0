using EvviRex.TextureObject;

namespace EvviRex.TextureWriter
{
    /// <summary>
    /// Saves through System.Drawing; only BMP, JPEG and PNG are written.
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
                case TextureFormatWrite.BMP: tex.Image.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp); break;
                case TextureFormatWrite.JPEG: tex.Image.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg); break;
                case TextureFormatWrite.PNG: tex.Image.Save(filename, System.Drawing.Imaging.ImageFormat.Png); break;
                // Any other format silently writes no file.
                default: break;
            }
        }
        /// <summary>
        /// Needs no external settings, so it is always ready.
        /// </summary>
        public bool WriterReady()
        {
            return true;
        }

        #region ITextureWriter Members

        public TextureFormatWrite[] Extension()
        {
            return new TextureFormatWrite[] { TextureFormatWrite.BMP, TextureFormatWrite.JPEG, TextureFormatWrite.PNG };
        }

        #endregion
    }
}
