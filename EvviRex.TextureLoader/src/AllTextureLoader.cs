using System.Collections.Generic;
using System.IO;
using EvviRex.TextureObject;

namespace EvviRex.TextureLoader {
	public class AllTextureLoader : ITextureLoader {
		#region Private variables
		private List<ITextureLoader> mTextureLoaderList;
		#endregion Private variables

		/// <summary>
		/// Constructor. Initializes every loader.
		/// </summary>
		public AllTextureLoader( ) {
			// List order is the probe order. The first loader whose Validate is not No and whose
			// read returns non-null wins, so later loaders only see files that earlier ones reject
			// or fail on.
			mTextureLoaderList = new List<ITextureLoader>( );

			DDSLoader ddsLoader = new DDSLoader( );
			mTextureLoaderList.Add( ddsLoader );

			BMPLoader bmpLoader = new BMPLoader( );
			mTextureLoaderList.Add( bmpLoader );

			PSDLoader psdLoader = new PSDLoader( );
			mTextureLoaderList.Add( psdLoader );

			GenericLoader genericLoader = new GenericLoader( );
			mTextureLoaderList.Add( genericLoader );

			RGBLoader rgbLoader = new RGBLoader( );
			mTextureLoaderList.Add( rgbLoader );

			TGALoader tgaLoader = new TGALoader( );
			mTextureLoaderList.Add( tgaLoader );

			R8Loader r8Loader = new R8Loader( );
			mTextureLoaderList.Add( r8Loader );
		}

		/// <summary>
		/// Tries to load a cube map from disk.
		/// </summary>
		/// <param name="filename">Name of file to load.</param>
		/// <returns>List of texture images. null in case of error.</returns>
		public List<TextureImage> ReadCubeMap( string filename ) {
			List<TextureImage> cubemaps = null;

			foreach ( ITextureLoader itl in mTextureLoaderList ) {
				// A throwing loader is skipped and the next one is tried. CleanUp runs for every
				// loader tried, including the one whose result is returned.
				try {
					if ( itl.Validate( filename ) != EValidTexture.No ) {
						cubemaps = itl.ReadCubeMap( filename );

						if ( cubemaps != null ) {
							foreach ( TextureImage cube in cubemaps ) {
								cube.Path = filename;
							}

							return cubemaps;
						}
					}
				}
				catch { }
				finally {
					itl.CleanUp( );
				}
			}

			// Only reached when no loader produced a result, so this is null.
			return cubemaps;
		}

		/// <summary>
		/// Tries to load an image from disk.
		/// </summary>
		/// <param name="filename">Name of file to load.</param>
		/// <returns>Loaded Texture Image. null in case of error.</returns>
		public TextureImage Read( string filename ) {
			TextureImage textureImage = null;

			foreach ( ITextureLoader itl in mTextureLoaderList ) {
				try {
					if ( itl.Validate( filename ) != EValidTexture.No ) {
						textureImage = itl.Read( filename );

						if ( textureImage != null ) {
							textureImage.Path = filename;

							return textureImage;
						}
					}
				}
				catch { }
				finally {
					itl.CleanUp( );
				}
			}

			return textureImage;
		}

		/// <summary>
		/// Checks if a file can be loaded as a texture.
		/// </summary>
		/// <param name="filename">File to check.</param>
		/// <returns>No if cannot load texture, Maybe if it might, Yes if it can.</returns>
		public EValidTexture Validate( string filename ) {
			EValidTexture validTexture = EValidTexture.No;

			foreach ( ITextureLoader itl in mTextureLoaderList ) {
				// Not wrapped in try, so a throwing Validate propagates from here, unlike in Read.
				EValidTexture tempValidTexture = itl.Validate( filename );

				// Keeps the highest answer, relying on No ranking below the other values.
				if ( tempValidTexture > validTexture ) {
					validTexture = tempValidTexture;
				}
			}

			return validTexture;
		}

		/// <summary>
		/// Empty method needed for the interface.
		/// </summary>
		public void CleanUp( ) { }
	}
}
