using System;
using System.Xml.Serialization;
using System.IO;

namespace EvviRex.TextureObject
{
    public class TexturePath
    {
        public TexturePath()
        {
        }

        /// <summary>
        /// Joins the folder and the file's base name with the format's extension.
        /// E.g. folder "out", file "a.png" and format DDS give "out\a.dds" ("out/a.dds" on Linux).
        /// </summary>
        public static string ConstructTexturePath(string folder, string filename, TextureFormatWrite format)
        {
            string extension = GetExtension(format);
            return Path.Combine(folder, Path.GetFileNameWithoutExtension(filename) + '.' + extension);
        }

        private static string GetExtension(TextureFormatWrite format)
        {
            string extension; 
            format = EvviRex.TextureWriter.AllTextureWriter.Resolve(format);
            // DXTBMP, A32 and bmp_24 are written with a bmp extension; every other format uses its
            // enum name in lower case.
            if (format == TextureFormatWrite.DXTBMP || format == TextureFormatWrite.A32 || format == TextureFormatWrite.bmp_24)
            {
                extension = "bmp";
            }
            else
            {
                extension = format.ToString().ToLower();
            }
            return extension;
        }
    }
}
