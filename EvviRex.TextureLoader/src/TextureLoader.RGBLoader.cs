/*
 * Reads a big-endian, channel-planar image file into a TextureImage. Validate opens the file only
 * to check that its first two bytes equal 0x1da, and Read then opens it again, reads the 512-byte
 * header, and loads the pixel bytes into the planar buffer mData. Raw files are read in one block;
 * run-length files are read through per-row offset and length tables. SetPixelData then
 * interleaves the channels into the texture. The methods share state through the fields, so the
 * header must be read before any data method, and the tables must be read before decompression.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using EvviRex.TextureObject;
using EvviRex.Utils;

namespace EvviRex.TextureLoader
{
    /// <summary>
    /// Loader for Silicon Graphics RGB textures.
    /// </summary>
    public class RGBLoader : ITextureLoader
    {

        /// <summary>
        /// Assigned by both Validate and Read and closed by each of them, so CleanUp acts on
        /// whichever reader was assigned last.
        /// </summary>
        private BigEndianBinaryReader mRGBReader;
        
        /// <summary>
        /// Header of the file being read; its sizes drive every buffer index.
        /// </summary>
        private RGBHeader mRGBHeader;

        /// <summary>
        /// One entry per row per channel, indexed as channel * y_size + row; offsets are absolute
        /// file positions and lengths are byte counts.
        /// </summary>
        private List<int> mTableOffset, mTableLength;

        private TextureImage mTex;

        /// <summary>
        /// Planar layout: every pixel of channel 0, then every pixel of channel 1, and so on, so
        /// index = channel * x_size * y_size + row * x_size + column.
        /// </summary>
        private byte[] mData;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RGBLoader()
        {
            
        }
        
        /// <summary>
        /// Close the rgb reader.
        /// </summary>
        public void CleanUp()
        {
            if (mRGBReader != null)
                mRGBReader.Close();
        }

        /// <summary>
        /// Checks if a file could be an rgb image file.
        /// </summary>
        /// <param name="filename">The file to check.</param>
        /// <returns>Yes, No or Maybe.</returns>
        public EValidTexture Validate(string filename)
        {
            EValidTexture validTexture = EValidTexture.No;
            if (File.Exists(filename))
            {
                mRGBReader = new BigEndianBinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
                // Big-endian read; only the value 0x1da yields Yes, so this loader never answers
                // Maybe.
                ushort mgc=mRGBReader.ReadUInt16();
                if (mgc == 0x1da)
                {
                    validTexture = EValidTexture.Yes;
                }
                mRGBReader.Close();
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
            // Validate opens and closes the file first, so a non-matching file returns null
            // without reading a header.
            if (Validate(filename) != EValidTexture.No)
            {
                mRGBReader = new BigEndianBinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
                mRGBHeader = ReadHeader();
                mTex = new TextureImage(mRGBHeader.x_size, mRGBHeader.y_size);
                // A storage format of 0 means raw planar bytes; any other value takes the
                // run-length path.
                if (mRGBHeader.storage_format == 0)
                {
                    ReadUncompressedData();
                }
                else
                {
                    ReadOffsetTables();
                    ReadCompressedData();
                }
                mRGBReader.Close();
                mTex.SourceFormat = TextureFormatRead.RGB;
                return mTex;
            }
            return null;
        }

        private void ReadCompressedData() 
        {
            int num_pixels = mRGBHeader.x_size * mRGBHeader.y_size;
            int num_data = num_pixels*mRGBHeader.nr_channels;
            mData = new byte[num_data];
            // Rows run in the outer loop and channels in the inner loop; the table index for
            // y_size 4, channel 2, row 1 is 4 * 2 + 1 = 9.
            for (int i = 0; i < mRGBHeader.y_size; i++)
            {
                for (int j = 0; j < mRGBHeader.nr_channels; j++)
                {
                  DecompressRow(mRGBHeader.y_size*j+i, i, j);
                }
            }
            SetPixelData();
        }

        private void DecompressRow(int offset, int row, int channel)
        {
            long rowOffset = mTableOffset[offset];
            int rowLength = mTableLength[offset];
            // Rejects table entries that would seek before the file start or read past its end.
            if (rowOffset < 0 || rowLength < 0 || rowOffset + rowLength > mRGBReader.BaseStream.Length)
                throw new InvalidDataException("RLE row table entry lies outside the file.");
            mRGBReader.BaseStream.Position=rowOffset;
            byte[] buf = mRGBReader.ReadBytes(rowLength);
            int num_pixels = mRGBHeader.x_size * mRGBHeader.y_size;
            int i=0;
            // Start of this row inside mData, e.g. x_size 3, y_size 2, channel 1, row 1 gives 6 *
            // 1 + 1 * 3 = 9 and rowEnd 12.
            int idx=num_pixels*channel+row*mRGBHeader.x_size;
            int rowEnd = idx + mRGBHeader.x_size;
            if (idx < 0 || rowEnd > mData.Length)
                throw new InvalidDataException("RLE row lies outside the image data.");
            // Each packet begins with a control byte whose low seven bits are the count; a zero
            // count, or the end of the row bytes, ends the row.
            int cnt = i < buf.Length ? buf[i] & 0x7f : 0;
            while (cnt!=0)
            {
                // Keeps a run from spilling into the next row or channel plane.
                if (cnt > rowEnd - idx)
                    throw new InvalidDataException("RLE run exceeds the row length.");
                int copy=buf[i]&0x80;
                i++;
                // High bit set means a literal run: 0x83 followed by three bytes copies those
                // three bytes.
                if (copy==0x80)
                {
                    if (cnt > buf.Length - i)
                        throw new InvalidDataException("RLE run exceeds the row data.");
                    for (int j = 0; j < cnt; j++)
                    {
                        mData[idx] = buf[i];
                        i++;
                        idx++;
                    }
                }
                else
                {
                    // High bit clear means a repeat run: 0x05 followed by one byte writes that
                    // byte five times.
                    if (i >= buf.Length)
                        throw new InvalidDataException("RLE run exceeds the row data.");
                    byte color = buf[i];
                    i++;
                    for (int j = 0; j < cnt; j++)
                    {
                        mData[idx] = color;
                        idx++;
                    }
                }
                cnt = i < buf.Length ? buf[i] & 0x7f : 0;
            }
        }

        private void ReadOffsetTables()
        {
            mTableOffset = new List<int>();
            mTableLength = new List<int>();
            // The tables follow the 512-byte header directly, with all offsets first and then all
            // lengths, each a big-endian 32-bit integer.
            int num_tables = mRGBHeader.y_size * mRGBHeader.nr_channels;
            for (int i = 0; i < num_tables; i++)
            {
                mTableOffset.Add(mRGBReader.ReadInt32());
            }
            for (int i = 0; i < num_tables; i++)
            {
                mTableLength.Add(mRGBReader.ReadInt32());
            }          
        }
        
        private RGBHeader ReadHeader()
        {
            RGBHeader rgb = new RGBHeader();
            rgb.magic = mRGBReader.ReadUInt16();
            rgb.storage_format = mRGBReader.ReadByte();
            rgb.nr_bytes_pixel_channel = mRGBReader.ReadByte();
            rgb.nr_dimensions = mRGBReader.ReadUInt16();
            rgb.x_size = mRGBReader.ReadUInt16();
            rgb.y_size = mRGBReader.ReadUInt16();
            rgb.nr_channels = mRGBReader.ReadUInt16();
            rgb.min_pixel_value = mRGBReader.ReadInt32();
            rgb.max_pixel_value = mRGBReader.ReadInt32();
            // Together with the 404 bytes skipped below, these skips make the header total 512
            // bytes, leaving the stream at the tables or the raw data.
            mRGBReader.ReadChars(4);
            rgb.image_name = new string(mRGBReader.ReadChars(80));
            rgb.colormap_id = mRGBReader.ReadInt32();
            mRGBReader.ReadChars(404);
            return rgb;
        }        
        
        private void ReadUncompressedData()
        {
            int num_pixels = mRGBHeader.x_size * mRGBHeader.y_size;
            int num_data = num_pixels * mRGBHeader.nr_channels;
            // Raw data is already in the planar order that mData uses, so it is read in one block.
            mData = mRGBReader.ReadBytes(num_data);
            SetPixelData();
        }

        private void SetPixelData()
        {
            // SetPixel receives (row, column). For x_size 2 and y_size 2, the pixel at row 1,
            // column 0 takes r = 2, g = 6, b = 10 and a = 14 from mData.
            int num_x = mRGBHeader.x_size;
            int num_y = mRGBHeader.y_size;
            int num_pixels = num_x * num_y;
            for (int i = 0; i < num_y; i++)
            {
                for (int j = 0; j < num_x; j++)
                {
                    int r = i * num_x + j;
                    int g = num_pixels + i * num_x + j;
                    int b = 2*num_pixels + i * num_x + j;
                    int a = 3*num_pixels + i * num_x + j;
                    if (mRGBHeader.nr_channels == 4)
                    {
                        mTex.SetPixel(i, j, mData[r], mData[g],
                            mData[b], mData[a]);
                    }
                    else if (mRGBHeader.nr_channels == 3)
                    {
                        mTex.SetPixel(i, j, mData[r], mData[g],
                            mData[b], 255);
                    }
                    else if (mRGBHeader.nr_channels == 2)
                    {
                        mTex.SetPixel(i, j, mData[r], mData[r],
                            mData[r], mData[g]);
                    }
                    else
                    {
                        mTex.SetPixel(i, j, mData[r], mData[r],
                            mData[r], 255);
                    }
                }
            }            
        }

        /// <summary>
        /// Field order and widths match the order of reads in ReadHeader; the skipped bytes have no
        /// field.
        /// </summary>
        private struct RGBHeader
        {
            public UInt16 magic;
            public byte storage_format;
            public byte nr_bytes_pixel_channel;
            public UInt16 nr_dimensions;
            public UInt16 x_size;
            public UInt16 y_size;
            public UInt16 nr_channels;
            public int min_pixel_value;
            public int max_pixel_value;
            public string image_name;
            public int colormap_id;
        }

    }
}
