/*
 * Loads JPEG, PNG and TIFF files through System.Drawing and copies every pixel into a TextureImage
 * with the rows reversed. CleanUp is empty because the class keeps no state between calls.
 */
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using EvviRex.TextureObject;

namespace EvviRex.TextureLoader {
	/* jpg, jpeg, png, tiff */
	public class GenericLoader : ITextureLoader {
		public GenericLoader( ) { }

		public void CleanUp( ) { }

		public EValidTexture Validate( string filename ) {
			EValidTexture validTexture = EValidTexture.No;

			if ( File.Exists( filename ) ) {
				// The test is case-insensitive and looks only at the extension, never the
				// contents, so a misnamed file passes here and fails in Read.
				if ( Path.GetExtension( filename ).ToLower( ) == ".jpg" || Path.GetExtension( filename ).ToLower( ) == ".jpeg" || Path.GetExtension( filename ).ToLower( ) == ".png" ||
					Path.GetExtension( filename ).ToLower( ) == ".tif" || Path.GetExtension( filename ).ToLower( ) == ".tiff" ) {

					validTexture = EValidTexture.Yes;
				}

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
				Bitmap img;

				// Any load or cast failure makes Read return null.
				try { img = (Bitmap)Image.FromFile( filename ); } catch { return null; }

				TextureImage tex = new TextureImage( img.Width, img.Height );
				for ( int i = 0; i < img.Width; ++i ) {
					for ( int j = 0; j < img.Height; ++j ) {
						Color pixelColor = img.GetPixel( i, j );
						// Image row y goes to texture row Height - 1 - y, so in a 4-pixel-tall
						// image the top row lands in row 3.
						tex.SetPixel( img.Height - j - 1, i, pixelColor.R, pixelColor.G, pixelColor.B, pixelColor.A );
					}
				}

				img.Dispose( );

				if ( Path.GetExtension( filename ).ToLower( ) == ".jpg" || Path.GetExtension( filename ).ToLower( ) == ".jpeg" ) {
					tex.SourceFormat = TextureFormatRead.JPEG;
				}
				else if ( Path.GetExtension( filename ).ToLower( ) == ".png" ) {
					tex.SourceFormat = TextureFormatRead.PNG;
				}
				else if ( Path.GetExtension( filename ).ToLower( ) == ".tif" || Path.GetExtension( filename ).ToLower( ) == ".tiff" ) {
					tex.SourceFormat = TextureFormatRead.TIFF;
				}

				return tex;
			}

			return null;
		}
	}
}
