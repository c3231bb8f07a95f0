using System;
using System.Collections.Generic;
using EvviRex.TextureObject;

namespace EvviRex.TextureLoader
{
    /// <summary>
    /// Enum of possibilities to determine if a file could be loaded by a Texture loader.
    /// </summary>
    public enum EValidTexture
    {
        /// <summary>
        /// Order matters if callers compare values: No &lt; Maybe &lt; Yes.
        /// </summary>
        No,
        Maybe,
        Yes
    }

    /// <summary>
    /// Texture loader interface.
    /// </summary>
    interface ITextureLoader
    {
        /// <summary>
        /// Reads a single texture from file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>The read image.</returns>
        TextureImage Read(string filename);

        /// <summary>
        /// Reads a cube map texture from file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>The read images (up to six).</returns>
        List<TextureImage> ReadCubeMap(string filename);

        /// <summary>
        /// Checks if a file name is a valid file name for this texture type.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>Yes, if the file name is valid, Maybe, if the loader isn't sure or No, if not.</returns>
        EValidTexture Validate(string filename);

        /// <summary>
        /// Releases the reader used by the loader.
        /// </summary>
        void CleanUp();

    }
}
