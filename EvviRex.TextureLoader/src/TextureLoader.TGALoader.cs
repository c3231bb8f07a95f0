using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

using EvviRex.TextureObject;


namespace EvviRex.TextureLoader
{
    public class TGALoader : ITextureLoader
    {

        private BinaryReader mTGAReader;
        
        private TGAHeader mTGAHeader;

        private TextureImage mTex;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TGALoader()
        {
        }
        
        /// <summary>
        /// Close the tga reader.
        /// </summary>
        public void CleanUp()
        {
            if (mTGAReader != null)
                mTGAReader.Close();
        }

        /// <summary>
        /// Checks if a file could be a tga image file.
        /// </summary>
        /// <param name="filename">The file to check.</param>
        /// <returns>Yes, No or Maybe.</returns>
        public EValidTexture Validate(string filename)
        {
            EValidTexture validTexture = EValidTexture.No;
            // TGA has no magic number at the start, so only the extension is checked, and the
            // result is at best Maybe.
            if (File.Exists(filename) && Path.GetExtension(filename).ToLower() == ".tga")
            {
                validTexture = EValidTexture.Maybe;
            }
            return validTexture;
        }

        /// <summary>
        /// Reads a cube map from file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>The read image list.</returns>
        public List<TextureImage> ReadCubeMap(string filename)
        {
            // A single image becomes a one-face cube map. If Read returns null, the list holds
            // that null.
            List<TextureImage> textures = new List<TextureImage>();
            textures.Add(Read(filename));
            
            return textures;
        }

        /// <summary>
        /// Reads a texture from file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>The read image.</returns>
        public TextureImage Read(string filename)
        {
            if (Validate(filename) != EValidTexture.No)
            {
                // BinaryReader is little-endian, which matches the byte order of the TGA header
                // fields.
                mTGAReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
                // The image ID and colour map bytes after the header are skipped, so pixel
                // reading begins at the pixel data.
                mTGAHeader = ReadHeader();
                mTGAReader.BaseStream.Seek(mTGAHeader.identsize, SeekOrigin.Current);
                if (mTGAHeader.colourmaptype != 0)
                    mTGAReader.BaseStream.Seek(mTGAHeader.colourmaplength * ((mTGAHeader.colourmapbits + 7) / 8), SeekOrigin.Current);
                mTex = new TextureImage(mTGAHeader.width, mTGAHeader.height);
                // Only uncompressed true-colour 24- and 32-bit pixel data is read. Any other
                // type or depth closes the file and returns null.
                if (mTGAHeader.imagetype != 2 || !ReadTGAData(mTGAHeader.bits))
                {
                    mTex = null;
                }
                mTGAReader.Close();
                if (mTex != null)
                    mTex.SourceFormat = TextureFormatRead.TGA;
                return mTex;
            }
            return null;
        }


        /// <summary>
        /// Pixels are stored as BGR or BGRA, so bytes are swapped into RGB order. Rows are read in
        /// file order, and the descriptor's origin bit is not consulted.
        /// </summary>
        private bool ReadTGAData(int num_bits_pixel)
        {
            if (num_bits_pixel == 24)
            {
                byte[] bgr = new byte[3];
                for (int i = 0; i < mTGAHeader.height; i++)
                {
                    for (int j = 0; j < mTGAHeader.width; j++)
                    {
                        // ReadBytes can return a shorter array at end of file, and indexing it
                        // would then throw.
                        bgr = mTGAReader.ReadBytes(3);
                        mTex.SetPixel(i, j, bgr[2], bgr[1], bgr[0], 255);
                    }
                }
                return true;
            }
            else if (num_bits_pixel == 32)
            {
                byte[] bgra = new byte[4];
                for (int i = 0; i < mTGAHeader.height; i++)
                {
                    for (int j = 0; j < mTGAHeader.width; j++)
                    {
                        bgra = mTGAReader.ReadBytes(4);
                        mTex.SetPixel(i, j, bgra[2], bgra[1],
                            bgra[0], bgra[3]);
                    }
                }
                return true;
            }    
            return false;
        }
        
        private TGAHeader ReadHeader()
        {
            TGAHeader tga = new TGAHeader();
            tga.identsize = mTGAReader.ReadByte();
            tga.colourmaptype = mTGAReader.ReadByte();
            tga.imagetype = mTGAReader.ReadByte();
            tga.colourmapstart = mTGAReader.ReadInt16();
            tga.colourmaplength = mTGAReader.ReadInt16();
            tga.colourmapbits = mTGAReader.ReadByte();
            tga.xstart = mTGAReader.ReadInt16();
            tga.ystart = mTGAReader.ReadInt16();
            tga.width = mTGAReader.ReadInt16();
            tga.height = mTGAReader.ReadInt16();
            tga.bits = mTGAReader.ReadByte();
            tga.descriptor = mTGAReader.ReadByte();
            return tga;
        }        

        private struct TGAHeader
        {
            public byte identsize;
            public byte colourmaptype;
            public byte imagetype;
            public short colourmapstart;
            public short colourmaplength;
            public byte colourmapbits;
            public short xstart;
            public short ystart;
            public short width;
            public short height;
            public byte bits;
            public byte descriptor;
        }

    }
}
