/*
 * Decodes DDS files into a TextureImage. It parses the header, checks the remaining length against
 * one image of the declared size, then sends the pixels to DXTDecompressor when a fourCC is set or
 * otherwise to a raw BGR/BGRA reader. A cube map is read as six separate passes over the file;
 * each pass decodes the earlier faces into the same image and skips their mip chains until it
 * reaches the requested face. mDDSReader is shared by Validate, Read and CleanUp, and Read reopens
 * the file each time because Validate closes its own reader.
 */
using System.IO;
using System.Collections.Generic;
using EvviRex.TextureObject;

namespace EvviRex.TextureLoader {
	/* http://msdn.microsoft.com/en-us/library/bb943991.aspx */
	public class DDSLoader : ITextureLoader {
		#region Private definitions
		private struct DDSPixelFormat {
			public int size;
			public int flags;
			/// <summary>
			/// Reuses BMPLoader's codes, so the DXT values compare by size and zero means
			/// uncompressed.
			/// </summary>
			public BMPLoader.BMPCompression four_cc;
			public int rgb_bit_count;
			public int r_bitmask;
			public int g_bitmask;
			public int b_bitmask;
			public int a_bitmask;
		}

		private struct DDSCaps {
			public int caps1;
			public int caps2;
		}

		private struct DDSHeader {
			public uint magic;
			public int size;
			public int flags;
			public int height;
			public int width;
			public int pitch_or_linear_size;
			public int depth;
			public int mipmap_count;
			public DDSPixelFormat pixel_format;
			public DDSCaps caps;
		}

		#endregion Private definitions

		#region Private variables
		private BinaryReader mDDSReader;
		private TextureImage mTex;
		private DDSHeader mDDSHeader;
		#endregion Private variables

		public DDSLoader( ) { }

		public void CleanUp( ) {
			if ( mDDSReader != null ) {
				mDDSReader.Close( );
			}
		}

		public EValidTexture Validate( string filename ) {
			EValidTexture validTexture = EValidTexture.No;

			if ( File.Exists( filename ) ) {
				mDDSReader = new BinaryReader( File.Open( filename, FileMode.Open, FileAccess.Read ), System.Text.Encoding.ASCII );

				if ( mDDSReader.BaseStream.Length > 4 && mDDSReader.ReadUInt32( ) == 0x20534444 ) {
					validTexture = EValidTexture.Yes;
				}

				mDDSReader.Close( );
			}

			return validTexture;
		}

		public List<TextureImage> ReadCubeMap( string filename ) {
			List<TextureImage> cubemaps = new List<TextureImage>( );
			// Face n is found by Read decoding n images in turn, so the file is opened once per
			// face and the sixth face decodes six images.
			cubemaps.Add( Read( filename, 1 ) );
			cubemaps.Add( Read( filename, 2 ) );
			cubemaps.Add( Read( filename, 3 ) );
			cubemaps.Add( Read( filename, 4 ) );
			cubemaps.Add( Read( filename, 5 ) );
			cubemaps.Add( Read( filename, 6 ) );

			return cubemaps;
		}

		public TextureImage Read( string filename ) {
			return Read( filename, 1 );
		}

		/// <summary>
		/// numImage counts from one: every image up to it is decoded into the same mTex, each
		/// overwriting the last. The mip chain after each earlier image is skipped, so the next
		/// read starts on the following top-level image.
		/// </summary>
		private TextureImage Read( string filename, int numImage ) {
			if ( Validate( filename ) != EValidTexture.No ) {
				mDDSReader = new BinaryReader( File.Open( filename, FileMode.Open, FileAccess.Read ), System.Text.Encoding.ASCII );

				mDDSHeader = ReadHeader( );

				// The check covers only the first top-level image, measured from the position just
				// after the header.
				if ( !HasImageData( ) ) {
					mDDSReader.Close( );

					return null;
				}

				mTex = new TextureImage( mDDSHeader.width, mDDSHeader.height );

				for ( int i = 0; i < numImage; ++i ) {
					if ( mDDSHeader.pixel_format.four_cc > 0 ) {
						DXTDecompressor.ReadDXTData( mDDSReader, mTex, mDDSHeader.pixel_format.four_cc, mDDSHeader.width, mDDSHeader.height );
					}
					else {
						ReadUncompressedPixelData( mDDSHeader.width, mDDSHeader.height );
					}
					if ( i < numImage - 1 ) {
						SkipMipLevels( );
					}
				}

				mDDSReader.Close( );

				// The flip is a setting read on every call; SourceFormat is set afterwards because
				// VerticalFlip returns the image that is kept.
				TextureSettings appSettings = new TextureSettings( );
				if ( appSettings.FlipDDS ) {
					mTex = mTex.VerticalFlip( );
				}

				mTex.SourceFormat = TextureFormatRead.DDS;

				return mTex;
			}

			return null;
		}

		private bool HasImageData( ) {
			int width = mDDSHeader.width;
			int height = mDDSHeader.height;

			if ( width <= 0 || height <= 0 ) {
				return false;
			}

			return ImageDataSize( width, height ) <= mDDSReader.BaseStream.Length - mDDSReader.BaseStream.Position;
		}

		/// <summary>
		/// The bytes of one image of the given size: 4x4 blocks of 8 (DXT1) or 16 bytes when
		/// compressed, else 3 or 4 bytes a pixel.
		/// </summary>
		private long ImageDataSize( long width, long height ) {
			if ( mDDSHeader.pixel_format.four_cc > 0 ) {
				// Any code above DXT1, that is DXT2 to DXT5, uses 16-byte blocks. A 256x256 image
				// is 64 * 64 blocks: 32768 bytes as DXT1 and 65536 otherwise.
				long blockSize = mDDSHeader.pixel_format.four_cc > BMPLoader.BMPCompression.DXT1 ? 16 : 8;
				return ( ( width + 3 ) / 4 ) * ( ( height + 3 ) / 4 ) * blockSize;
			}
			return width * height * ( mDDSHeader.pixel_format.rgb_bit_count == 24 ? 3 : 4 );
		}

		private void SkipMipLevels( ) {
			long skip = 0;
			// Level 0 is the image just read, so levels 1 to mipmap_count - 1 are summed, each at
			// least 1x1. An 8x8 DXT1 image with 4 levels skips 8 + 8 + 8 = 24 bytes for 4x4, 2x2
			// and 1x1, and a count of 0 or 1 skips nothing.
			for ( int level = 1; level < mDDSHeader.mipmap_count; ++level ) {
				skip += ImageDataSize( System.Math.Max( 1, mDDSHeader.width >> level ), System.Math.Max( 1, mDDSHeader.height >> level ) );
			}
			mDDSReader.BaseStream.Seek( skip, SeekOrigin.Current );
		}

		private void ReadUncompressedPixelData( int width, int height ) {
			// BGRA to RGBA
			byte[] pixelColor = new byte[4];
			for ( int i = 0; i < height; ++i ) {
				for ( int j = 0; j < width; ++j ) {
					if ( mDDSHeader.pixel_format.rgb_bit_count == 24 ) {
						pixelColor = mDDSReader.ReadBytes( 3 );
						mTex.SetPixel( i, j, pixelColor[2], pixelColor[1], pixelColor[0], 255 );
					}
					else {
						pixelColor = mDDSReader.ReadBytes( 4 );
						mTex.SetPixel( i, j, pixelColor[2], pixelColor[1], pixelColor[0], pixelColor[3] );
					}
				}
			}
		}

		private DDSHeader ReadHeader( ) {
			DDSHeader header = new DDSHeader( );
			header.magic = mDDSReader.ReadUInt32( );
			header.size = mDDSReader.ReadInt32( );
			header.flags = mDDSReader.ReadInt32( );
			header.height = mDDSReader.ReadInt32( );
			header.width = mDDSReader.ReadInt32( );
			header.pitch_or_linear_size = mDDSReader.ReadInt32( );
			header.depth = mDDSReader.ReadInt32( );
			header.mipmap_count = mDDSReader.ReadInt32( );
			mDDSReader.ReadBytes( 44 );
			header.pixel_format = ReadPixelFormat( );
			header.caps = ReadCaps( );
			// Together with the eight bytes ReadCaps skips, this leaves the stream at byte 128 (4
			// signature plus 124 header), where Read starts on the pixels.
			mDDSReader.ReadBytes( 4 );

			return header;
		}

		private DDSPixelFormat ReadPixelFormat( ) {
			DDSPixelFormat format = new DDSPixelFormat( );

			format.size = mDDSReader.ReadInt32( );
			format.flags = mDDSReader.ReadInt32( );
			format.four_cc = (BMPLoader.BMPCompression)mDDSReader.ReadUInt32( );
			format.rgb_bit_count = mDDSReader.ReadInt32( );
			format.r_bitmask = mDDSReader.ReadInt32( );
			format.g_bitmask = mDDSReader.ReadInt32( );
			format.b_bitmask = mDDSReader.ReadInt32( );
			format.a_bitmask = mDDSReader.ReadInt32( );

			return format;
		}

		private DDSCaps ReadCaps( ) {
			DDSCaps caps = new DDSCaps( );

			caps.caps1 = mDDSReader.ReadInt32( );
			caps.caps2 = mDDSReader.ReadInt32( );

			mDDSReader.ReadBytes( 8 );
			return caps;
		}
	}
}
