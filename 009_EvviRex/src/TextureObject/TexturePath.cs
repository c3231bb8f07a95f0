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
        /// Joins the folder, a backslash, and the file's base name with the format's extension.
        /// E.g. folder "out", file "a.png" and format DDS give "out\a.dds".
        /// </summary>
        public static string ConstructTexturePath(string folder, string filename, TextureFormatWrite format)
        {
            string extension = GetExtension(format);
            string newpath = folder + @"\";
            newpath = newpath + Path.GetFileNameWithoutExtension(filename) + '.' + extension;
            return newpath;
        }

        private static string GetExtension(TextureFormatWrite format)
        {
            string extension; 
            // DXTBMP is written with a bmp extension; every other format uses its enum name in
            // lower case.
            if (format == TextureFormatWrite.DXTBMP)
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
