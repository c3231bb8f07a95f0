/*
 * Reads a Photoshop file through a big-endian reader. The header gives the size, channel count and
 * depth; the three length-prefixed sections after it are skipped; and the image data is unpacked
 * plane by plane, raw or run-length packed, into a TextureImage that is then flipped vertically.
 * The header values sit in fields shared by HasImageData and both data readers, so ReaderHeader
 * must run first. Read does not call Validate, so the caller must check the signature.
 */
using System.Collections.Generic;
using System.IO;
using EvviRex.TextureObject;
using EvviRex.Utils;

namespace EvviRex.TextureLoader {
	/* http://www.adobe.com/devnet-apps/photoshop/fileformatashtml/ */
	public class PSDLoader : ITextureLoader {
		#region Private variables
		private TextureImage mTex;
		private BigEndianBinaryReader psdRead;

		private int width;
		private int height;
		private int numberOfChannels;
		private int colorDepth;
		#endregion Private variables

		public PSDLoader( ) { }

		public void CleanUp( ) {
			mTex = null;
			psdRead = null;
		}

		public EValidTexture Validate( string filename ) {
			if ( !File.Exists( filename ) ) {
				return EValidTexture.No;
			}

			BigEndianBinaryReader bber = new BigEndianBinaryReader( filename );
			string signature = new string( bber.ReadChars( 4 ) );
			int version = bber.ReadInt16( );
			bber.Close( );

			if ( signature == "8BPS" && version == 1 ) {
				return EValidTexture.Yes;
			}

			return EValidTexture.No;
		}

		public TextureImage Read( string filename ) {
			psdRead = new BigEndianBinaryReader( filename );

			ReaderHeader( );

			// The whole file length is compared, so this rejects only sizes that could not hold
			// even the most tightly packed pixels.
			if ( !HasImageData( new FileInfo( filename ).Length ) ) {
				psdRead.Close( );

				return null;
			}

			for ( int i = 0; i < 3; ++i ) {
				int sectionSize = psdRead.ReadInt32( );

				if ( sectionSize > 0 ) {
					psdRead.ReadBytes( sectionSize );
				}
			}

			ReadImageDataSection( );

			psdRead.Close( );
			mTex.SourceFormat = TextureFormatRead.PSD;

			return mTex;
		}

		private void ReaderHeader( ) {
			new string( psdRead.ReadChars( 4 ) );
			psdRead.ReadInt16( );

			psdRead.ReadBytes( 6 );

			numberOfChannels = psdRead.ReadInt16( );

			height = psdRead.ReadInt32( );
			width = psdRead.ReadInt32( );

			colorDepth = psdRead.ReadInt16( );
			psdRead.ReadInt16( );
		}

		private bool HasImageData( long fileLength ) {
			int planes = System.Math.Min( numberOfChannels, 4 );

			if ( planes < 1 || width <= 0 || height <= 0 ) {
				return false;
			}

			// Even fully run-length packed, each row of a plane takes two bytes per 128 pixels.
			long minimumSize = (long)planes * height * 2 * ( ( (long)width + 127 ) / 128 );

			// For example, 3 planes of 100 rows at width 300 need at least 3 * 100 * 2 * 3 = 1800
			// bytes.
			return minimumSize <= fileLength;
		}

		private void ReadImageDataSection( ) {
			int compression = psdRead.ReadInt16( );
			mTex = new TextureImage( width, height );

			// Compression values other than 0 and 1 leave the texture unfilled.
			if ( compression == 0 ) {
				ReadUncompressedData( );
			}
			else if ( compression == 1 ) {
				ReadRLECompressedData( );
			}

			mTex = mTex.VerticalFlip( );
		}

		private void ReadUncompressedData( ) {
			for ( int i = 0; i < System.Math.Min( numberOfChannels, 4 ); ++i ) {
				TextureChannel currentChannel = TextureChannel.Alpha;

				if ( i == 0 ) {
					currentChannel = TextureChannel.Red;
				}
				if ( i == 1 ) {
					currentChannel = TextureChannel.Green;
				}
				if ( i == 2 ) {
					currentChannel = TextureChannel.Blue;
				}

				for ( int j = 0; j < height; ++j ) {
					for ( int k = 0; k < width; ++k ) {
						byte value = psdRead.ReadByte( );
						// Samples are big-endian, so at 16 bits the first byte is the high one and
						// the low byte is dropped.
						if ( colorDepth == 16 ) {
							psdRead.ReadByte( );
						}
						mTex.SetPixelComponent( j, k, value, currentChannel );
					}
				}
			}

			if ( numberOfChannels < 4 ) {
				mTex.SetAlphaChannel( 255 );
			}
		}

		private void ReadRLECompressedData( ) {
			List<int> span = new List<int>( );
			// The table holds one byte count for each row of every channel, planes that are never
			// decoded included, so all of it is read before any data.
			for ( int i = 0; i < numberOfChannels; ++i ) {
				for ( int j = 0; j < height; ++j ) {
					span.Add( psdRead.ReadInt16( ) );
				}
			}

			// A 16-bit sample unpacks to two bytes, high byte first; only that byte is kept.
			int sampleBytes = colorDepth == 16 ? 2 : 1;
			int s = 0;
			for ( int i = 0; i < System.Math.Min( numberOfChannels, 4 ); ++i ) {
				TextureChannel currentChannel = TextureChannel.Alpha;

				if ( i == 0 ) {
					currentChannel = TextureChannel.Red;
				}
				if ( i == 1 ) {
					currentChannel = TextureChannel.Green;
				}
				if ( i == 2 ) {
					currentChannel = TextureChannel.Blue;
				}

				for ( int j = 0; j < height; ++j ) {
					byte[] unit = psdRead.ReadBytes( span[s] );

					int p = 0;
					int g = 0;
					while ( p < unit.Length ) {
						int n = unit[p++];
						// Count bytes are unsigned here: 0 to 127 copy n + 1 literal bytes, 129 to
						// 255 repeat the next byte 257 - n times (253 gives 4), and 128 is
						// skipped.
						if ( n == 128 ) {
							continue;
						}
						else if ( n < 128 ) {
							int len = 1 + n;
							for ( int k = 0; k < len; ++k ) {
								// g counts unpacked bytes in the row; at 16 bits only the even
								// ones are kept, so byte 6 becomes pixel 3.
								if ( g % sampleBytes == 0 ) {
									mTex.SetPixelComponent( j, g / sampleBytes, unit[p], currentChannel );
								}
								p++;
								g++;
							}
						}
						else {
							int len = 257 - n;
							byte b = unit[p++];
							for ( int k = 0; k < len; ++k ) {
								if ( g % sampleBytes == 0 ) {
									mTex.SetPixelComponent( j, g / sampleBytes, b, currentChannel );
								}
								g++;
							}
						}
					}

					// s runs on across all channels, in the same order as the count table.
					++s;
				}
			}

			if ( numberOfChannels < 4 ) {
				mTex.SetAlphaChannel( 255 );
			}
		}

		public List<TextureImage> ReadCubeMap( string filename ) {
			List<TextureImage> cubemaps = new List<TextureImage>( );
			cubemaps.Add( Read( filename ) );

			return cubemaps;
		}
	}
}
