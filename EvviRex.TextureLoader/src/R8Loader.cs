/*
 * Loads headerless square images of one byte per pixel; each byte selects three consecutive values
 * from UtilsResource.fs5, and alpha is always 255. With no signature to check, a file is
 * recognised only by its size, and Validate reports Maybe, so a Yes from another loader takes
 * precedence in AllTextureLoader.Validate.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EvviRex.TextureObject;
using EvviRex.Utils;

namespace EvviRex.TextureLoader {
	public class R8Loader : ITextureLoader {
		#region Private variables
		private int mWidth;
		private int mHeight;
		private BinaryReader mR8Reader;
		private TextureImage mTex;

		#endregion Private variables

		public R8Loader( ) { }

		public void CleanUp( ) {
			if ( mR8Reader != null ) {
				mR8Reader.Close( );
			}
		}

		public EValidTexture Validate( string filename ) {
			EValidTexture validTexture = EValidTexture.No;

			if ( File.Exists( filename ) ) {
				mR8Reader = new BinaryReader( File.Open( filename, FileMode.Open, FileAccess.Read ), System.Text.Encoding.ASCII );

				int size = (int)Math.Sqrt( mR8Reader.BaseStream.Length );
				// The length must be a perfect square whose root is a power of two: 65536 bytes
				// gives 256 and passes, while 100 bytes gives 10 and fails. An empty file gives 0
				// and passes, which leads to a 0x0 texture.
				bool isPowerOfTwo = ( ( size & ( size - 1 ) ) == 0 ) && (long)size * size == mR8Reader.BaseStream.Length;

				if ( isPowerOfTwo ) {
					validTexture = EValidTexture.Maybe;
				}

				mR8Reader.Close( );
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
				mR8Reader = new BinaryReader( File.Open( filename, FileMode.Open, FileAccess.Read ), System.Text.Encoding.ASCII );

				mWidth = (int)Math.Sqrt( mR8Reader.BaseStream.Length );
				mHeight = mWidth;
				mTex = new TextureImage( mWidth, mHeight );

				ReadR8Data( );

				mR8Reader.Close( );

				mTex.SourceFormat = TextureFormatRead.R8;

				return mTex;
			}

			return null;
		}

		private void ReadR8Data( ) {
			for ( int i = 0; i < mHeight; ++i ) {
				for ( int j = 0; j < mWidth; ++j ) {
					int pixelColor = mR8Reader.ReadByte( );

					// Byte value v reads table entries 3v, 3v + 1 and 3v + 2 as red, green and
					// blue.
					mTex.SetPixel( i, j, UtilsResource.fs5[3 * pixelColor], UtilsResource.fs5[3 * pixelColor + 1], UtilsResource.fs5[3 * pixelColor + 2], 255 );
				}
			}
		}
	}
}
