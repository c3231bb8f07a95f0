/*
 * Writes a texture as a big-endian image file: a fixed header followed by uncompressed planar
 * data. Write opens the file into the rgbWriter field, then WriteHeader and WriteData must run
 * through it in that order before Close. The header's channel count and the data's channel loop
 * both come from HasAlphaChannel, so they agree.
 */
using System.IO;
using EvviRex.TextureObject;

namespace EvviRex.TextureWriter
{
    class RGBWriter : ITextureWriter
    {
        Utils.BigEndianBinaryWriter rgbWriter;
        
        public RGBWriter()
        {
        }

        #region ITextureWriter Members

        public TextureFormatWrite[] Extension()
        {
            return new TextureFormatWrite[] { TextureFormatWrite.RGB };
        }

        public bool WriterReady()
        {
            return true;
        }

        public void Write(TextureImage tex, string filename, TextureFormatWrite format)
        {
            rgbWriter = new EvviRex.Utils.BigEndianBinaryWriter(File.Open(filename, FileMode.Create), System.Text.Encoding.ASCII);
            WriteHeader(tex.Size.Width, tex.Size.Height, tex.HasAlphaChannel());
            WriteData(tex);
            rgbWriter.Close();
        }

        #endregion 

        private void WriteData(TextureImage tex)
        {
            int channels = tex.HasAlphaChannel() ? 4 : 3;
            // Data holds each pixel as blue, green, red, alpha, so this maps output channel 0 to
            // byte 2 and writes red, green, blue, then alpha.
            int[] fieldsswap = new int[] { 2, 1, 0, 3 };   
            for (int channel = 0; channel < channels; ++channel)
            {
                for (int y = 0; y < tex.Size.Height; ++y)
                {
                    for (int x = 0; x < tex.Size.Width; ++x)
                    {
                        // All pixels of one channel are written before the next channel. Example:
                        // with width 4, channel 0, y = 1 and x = 2 read index 16 + 8 + 2 = 26.
                        rgbWriter.Write(tex.Data[y * tex.Size.Width * 4 + x * 4 + fieldsswap[channel]]);
                    }
                }
            }
        }

        private void WriteHeader(int width, int height, bool alpha)
        {
            //magic
            rgbWriter.Write((short)474);
            //rle
            rgbWriter.Write((byte)0);
            //bps
            rgbWriter.Write((byte)1);
            //dim
            rgbWriter.Write((ushort)3);
            //width
            rgbWriter.Write((ushort)width);
            //height
            rgbWriter.Write((ushort)height);
            rgbWriter.Write((ushort)(alpha ? 4 : 3));
            //pixmin
            rgbWriter.Write((int)0);
            //pixmax
            rgbWriter.Write((int)255);
            //dummy
            rgbWriter.Write((int)0);
            //imagename
            for (int i = 0; i < 80; i++) rgbWriter.Write((byte)0);

            //colormap
            rgbWriter.Write(0);


            // Counting the fields above, with the int colormap at four bytes, 108 bytes are
            // written, so this padding brings the header to 512.
            for (int i = 0; i < 404; i++) rgbWriter.Write((byte)0);

        }
    }
}
