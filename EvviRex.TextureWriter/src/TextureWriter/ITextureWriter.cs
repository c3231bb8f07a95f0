using EvviRex.TextureObject;

namespace EvviRex.TextureWriter
{
    /// <summary>
    /// One implementation per group of output formats.
    /// </summary>
    interface ITextureWriter
    {
        /// <summary>
        /// Writes the specified texture with the selected filename and format
        /// </summary>
        /// <param name="texture">The texture to write</param>
        /// <param name="filename">Output filename</param>
        /// <param name="format">Output settings</param>
        void Write(TextureImage texture, string filename, TextureFormatWrite format);
        /// <summary>
        /// Determines whether all settings necessary to write the file are available, displaying. a message to the user if it's not
        /// </summary>
        /// <returns>True if all of the settings are initialized</returns>
        bool WriterReady();
        /// <summary>
        /// Lists the formats this writer handles; AllTextureWriter registers each one, so lists
        /// must not overlap between writers.
        /// </summary>
        TextureFormatWrite[] Extension();
    }
}
