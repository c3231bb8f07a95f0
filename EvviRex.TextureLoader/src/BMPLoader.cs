/*
 * Decodes bitmap files into a TextureImage. It reads the headers, checks that the declared pixel
 * data fits in the file, then either hands block-compressed data to DXTDecompressor or unpacks 8,
 * 16, 24 or 32 bits per pixel itself. Validate, Read and CleanUp all use the one mBMPReader field:
 * Validate opens and closes its own reader, Read opens a fresh one and closes it before each of
 * its returns, and CleanUp closes whatever reader was last assigned. ReadHeader must run first,
 * because HasImageData, ReadBMPColors and ReadBMPData all read mBMPHeader.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using EvviRex.TextureObject;

namespace EvviRex.TextureLoader {
	public class BMPLoader : ITextureLoader {
		#region Private definitions
		private struct BMPHeader {
			public ushort magic;
			public uint file_size_bytes;
			public uint offset_image_data;
			public int width;
			public int height;
			public ushort n_planes;
			public ushort n_bits_pixel;
			public uint compression_type;
			public uint image_data_size_bytes;
			public float hor_resolution;
			public float ver_resolution;
			public uint n_colors;
			public uint n_important_colors;
			public uint mask_r;
			public uint mask_g;
			public uint mask_b;
		}

		/// <summary>
		/// Public so DDSLoader and DXTDecompressor can share these codes; the decoders compare them
		/// by size, so DXT1 is the smallest compressed code and DXT5 the largest.
		/// </summary>
		public enum BMPCompression : int {
			BitFields = 3,
			DXT1 = 0x31545844,
			DXT2 = 0x32545844,
			DXT3 = 0x33545844,
			DXT4 = 0x34545844,
			DXT5 = 0x35545844,
		};
		#endregion Private definitions

		#region Private variables
		private BinaryReader mBMPReader;
		private BMPHeader mBMPHeader;
		private TextureImage mTex;
		private byte[, ] mColors;
		#endregion Private variables

		public BMPLoader( ) { }

		public void CleanUp( ) {
			if ( mBMPReader != null ) {
				mBMPReader.Close( );
			}
		}

		public EValidTexture Validate( string filename ) {
			EValidTexture validTexture = EValidTexture.No;

			if ( File.Exists( filename ) ) {
				mBMPReader = new BinaryReader( File.Open( filename, FileMode.Open, FileAccess.Read ), System.Text.Encoding.ASCII );

				if ( mBMPReader.BaseStream.Length > 4 && mBMPReader.ReadUInt16( ) == 0x4D42 ) {
					validTexture = EValidTexture.Yes;
				}

				mBMPReader.Close( );
			}

			return validTexture;
		}

		public List<TextureImage> ReadCubeMap( string filename ) {
			List<TextureImage> cubemaps = new List<TextureImage>( );
			cubemaps.Add( Read( filename ) );

			return cubemaps;
		}

		public TextureImage Read( string filename ) {
			if ( Validate( filename ) != EValidTexture.No ) {
				mBMPReader = new BinaryReader( File.Open( filename, FileMode.Open, FileAccess.Read ), System.Text.Encoding.ASCII );

				mBMPHeader = ReadHeader( );

				// Returning here, before any pixel is read, keeps a file whose data would run past
				// its end from being decoded.
				if ( !HasImageData( ) ) {
					mBMPReader.Close( );

					return null;
				}

				if ( mBMPHeader.n_bits_pixel == 8 ) {
					// The palette is read first because it moves the stream; the seek below then
					// puts the position back on the pixel data.
					ReadBMPColors( );
				}

				mBMPReader.BaseStream.Position = mBMPHeader.offset_image_data;

				mTex = new TextureImage( mBMPHeader.width, mBMPHeader.height );

				// Only DXT1, DXT3 and DXT5 take the block path; every other compression value,
				// DXT2 and DXT4 included, is decoded by bit depth in ReadBMPData, and an
				// unsupported depth makes Read return null.
				switch ( mBMPHeader.compression_type ) {
					case (uint)BMPCompression.DXT1:
					case (uint)BMPCompression.DXT3:
					case (uint)BMPCompression.DXT5:
						mTex.SourceFormat = TextureFormatRead.DXTBMP;
						DXTDecompressor.ReadDXTData( mBMPReader, mTex, (BMPCompression)mBMPHeader.compression_type, mBMPHeader.width, mBMPHeader.height );

						break;

					default:
						mTex.SourceFormat = TextureFormatRead.BMP;

						if ( !ReadBMPData( ) ) {
							mTex = null;
						}

						break;
				}

				mBMPReader.Close( );

				return mTex;
			}

			return null;
		}

		/// <summary>
		/// A zero or negative width or height fails at once, so bitmaps stored with a negative
		/// height are rejected. Compressed sizes count 4x4 blocks: a 10x6 DXT1 image is 3 * 2 = 6
		/// blocks and needs 48 bytes. Otherwise the packed bit count is rounded up to bytes without
		/// row padding, so it is a minimum: 10x2 at 24 bits needs (480 + 7) / 8 = 60 bytes. The
		/// long arithmetic keeps large dimensions from overflowing.
		/// </summary>
		private bool HasImageData( ) {
			int width = mBMPHeader.width;
			int height = mBMPHeader.height;

			if ( width <= 0 || height <= 0 ) {
				return false;
			}

			long blocks = ( ( (long)width + 3 ) / 4 ) * ( ( (long)height + 3 ) / 4 );
			long required;

			switch ( mBMPHeader.compression_type ) {
				case (uint)BMPCompression.DXT1:
					required = blocks * 8;
					break;

				case (uint)BMPCompression.DXT3:
				case (uint)BMPCompression.DXT5:
					required = blocks * 16;
					break;

				default:
					required = ( (long)width * height * Math.Max( (int)mBMPHeader.n_bits_pixel, 1 ) + 7 ) / 8;
					break;
			}

			return mBMPHeader.offset_image_data + required <= mBMPReader.BaseStream.Length;
		}

		private void ReadBMPColors( ) {
			int n_colors = (int)Math.Pow( 2, mBMPHeader.n_bits_pixel );
			mColors = new byte[n_colors, 4];
			byte[] color = new byte[4];

			// The palette follows the info header, whose own size is the uint at offset 14, so a
			// 40-byte info header puts it at 54.
			mBMPReader.BaseStream.Position = 14;
			mBMPReader.BaseStream.Position = 14 + mBMPReader.ReadUInt32( );

			for ( int i = 0; i < n_colors; ++i ) {
				color = mBMPReader.ReadBytes( 4 );

				for ( int j = 0; j < 4; ++j ) {
					mColors[i, j] = color[j];
				}
			}
		}

		private bool ReadBMPData( ) {
			if ( mBMPHeader.n_bits_pixel == 8 ) {
				int row_padding = ( 4 - mBMPHeader.width % 4 ) % 4;

				for ( int i = 0; i < mBMPHeader.height; ++i ) {
					for ( int j = 0; j < mBMPHeader.width; ++j ) {
						int pixelColor = mBMPReader.ReadByte( );
						mTex.SetPixel( i, j, mColors[pixelColor, 2], mColors[pixelColor, 1], mColors[pixelColor, 0], mColors[pixelColor, 3] );
					}

					mBMPReader.ReadBytes( row_padding );
				}

				if ( !mTex.HasAlphaChannel( ) ) {
					mTex.RemoveAlphaChannel( );
				}

				return true;
			}
			else if ( mBMPHeader.n_bits_pixel == 16 ) {
				// Without BitFields the header leaves the masks at zero, so 5-5-5 masks are put in
				// their place.
				if ( mBMPHeader.compression_type == 0 ) {
					mBMPHeader.mask_b = 0x1F;
					mBMPHeader.mask_g = 0x3E0;
					mBMPHeader.mask_r = 0x7C00;
				}

				uint mask_a = 0xFFFF & ~( mBMPHeader.mask_b | mBMPHeader.mask_g | mBMPHeader.mask_r );
				// Each offset is the mask's highest bit index minus 7, so shifting right by it
				// moves the channel's top bit to bit 7: 0x7C00 gives 14 - 7 = 7 and 0x3E0 gives 9
				// - 7 = 2.
				int bit_offset_r = (int)Math.Floor( Math.Log( mBMPHeader.mask_r ) / Math.Log( 2 ) ) - 7;
				int bit_offset_g = (int)Math.Floor( Math.Log( mBMPHeader.mask_g ) / Math.Log( 2 ) ) - 7;
				int bit_offset_b = (int)Math.Floor( Math.Log( mBMPHeader.mask_b ) / Math.Log( 2 ) ) - 7;

				int bit_offset_a = 0;
				if ( mask_a > 0 ) {
					bit_offset_a = (int)Math.Floor( Math.Log( mask_a ) / Math.Log( 2 ) ) - 7;
				}

				int pixel_value;
				int alpha_sum = 0;
				int row_padding = ( mBMPHeader.width * 2 ) % 4;

				for ( int i = 0; i < mBMPHeader.height; ++i ) {
					for ( int j = 0; j < mBMPHeader.width; ++j ) {
						pixel_value = mBMPReader.ReadUInt16( );
						// The blue mask sits in the low bits, so its offset is negative (0x1F
						// gives 4 - 7 = -3) and it is shifted left by the absolute value instead.
						byte b = (byte)( ( pixel_value & mBMPHeader.mask_b ) << Math.Abs( bit_offset_b ) );
						byte g = (byte)( ( pixel_value & mBMPHeader.mask_g ) >> bit_offset_g );
						byte r = (byte)( ( pixel_value & mBMPHeader.mask_r ) >> bit_offset_r );
						byte a = 255;

						if ( mask_a > 0 ) {
							a = (byte)( ( pixel_value & mask_a ) >> bit_offset_a );
							// Spreads the alpha bits over the full byte: for mask 0x8000 the
							// offset is 8, a set bit gives 128, and 128 + 127 * 128 / 128 = 255.
							a += (byte)((ushort)((ushort)~mask_a >> bit_offset_a) * a / (ushort)(mask_a >> bit_offset_a));
							alpha_sum += a;
						}

						mTex.SetPixel( i, j, r, g, b, a );
					}

					mBMPReader.ReadBytes( row_padding );
				}

				// If no pixel carried any alpha, which includes the case where no bit is left for
				// an alpha mask, an all-white alpha image replaces the channel, so the texture
				// reads as opaque rather than fully transparent.
				if ( alpha_sum == 0 ) {
					mTex.AlphaChannel = new TextureImage( mBMPHeader.width, mBMPHeader.height, Color.White );
				}

				return true;
			}
			else if ( mBMPHeader.n_bits_pixel == 24 ) {
				// 24-bit rows are padded to four bytes: a width of 10 gives 30 bytes and 2 padding
				// bytes.
				long row_padding = ( 4 - ( mBMPHeader.width * 3L ) % 4 ) % 4;
				byte[] pixelColor = new byte[3];

				for ( int i = 0; i < mBMPHeader.height; ++i ) {
					for ( int j = 0; j < mBMPHeader.width; ++j ) {
						pixelColor = mBMPReader.ReadBytes( 3 );
						mTex.SetPixel( i, j, pixelColor[2], pixelColor[1], pixelColor[0], 255 );
					}

					if ( row_padding != 0 ) {
						mBMPReader.ReadBytes((int)row_padding);
					}
				}

				return true;
			}
			else if ( mBMPHeader.n_bits_pixel == 32 ) {
				byte[] pixelColor = new byte[4];
				int alpha_sum = 0;

				for ( int i = 0; i < mBMPHeader.height; ++i ) {
					for ( int j = 0; j < mBMPHeader.width; ++j ) {
						pixelColor = mBMPReader.ReadBytes( 4 );
						mTex.SetPixel( i, j, pixelColor[2], pixelColor[1], pixelColor[0], pixelColor[3] );
						alpha_sum += pixelColor[3];
					}
				}

				if ( alpha_sum == 0 ) {
					mTex.AlphaChannel = new TextureImage( mBMPHeader.width, mBMPHeader.height, Color.White );
				}

				return true;
			}

			return false;
		}

		private BMPHeader ReadHeader( ) {
			BMPHeader header = new BMPHeader( );
			header.magic = mBMPReader.ReadUInt16( );
			header.file_size_bytes = mBMPReader.ReadUInt32( );
			mBMPReader.ReadUInt16( );
			mBMPReader.ReadUInt16( );
			header.offset_image_data = mBMPReader.ReadUInt32( );

			mBMPReader.ReadUInt32( );
			header.width = mBMPReader.ReadInt32( );
			header.height = mBMPReader.ReadInt32( );
			header.n_planes = mBMPReader.ReadUInt16( );
			header.n_bits_pixel = mBMPReader.ReadUInt16( );
			header.compression_type = mBMPReader.ReadUInt32( );
			header.image_data_size_bytes = mBMPReader.ReadUInt32( );
			header.hor_resolution = mBMPReader.ReadSingle( );
			header.ver_resolution = mBMPReader.ReadSingle( );
			header.n_colors = mBMPReader.ReadUInt32( );
			header.n_important_colors = mBMPReader.ReadUInt32( );

			// The three masks follow the 40-byte info header only when compression is BitFields.
			if ( header.compression_type == (uint)BMPCompression.BitFields ) {
				header.mask_r = mBMPReader.ReadUInt32( );
				header.mask_g = mBMPReader.ReadUInt32( );
				header.mask_b = mBMPReader.ReadUInt32( );
			}

			return header;
		}
	}
}
