using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace EvviRex.ObjectModel3D
{
    public class DOSFilenameGenerator
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName(
    [MarshalAs(UnmanagedType.LPTStr)]
           string path,
    [MarshalAs(UnmanagedType.LPTStr)]
            StringBuilder shortPath,
           int shortPathLength);

        /// <summary>
        /// Returns the Windows 8.3 short file name when a path is given. Otherwise it builds one as
        /// first six chars + "~1" + last four, so "grasstexture.bmp" becomes "grasst~1.bmp"; a name
        /// that already fits eight characters and a three-letter extension stays as it is.
        /// </summary>
        public static string GetDOSFilename(string filepath, string texfilename)
        {


            // GetShortPathName exists on Windows only; elsewhere the name is built below.
            if (filepath != null && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                StringBuilder shortPath = new StringBuilder(255);
                // The return value is ignored; on failure the buffer stays empty and so does the
                // result.
                GetShortPathName(filepath, shortPath, shortPath.Capacity);
                return Path.GetFileName(shortPath.ToString());
            }
            else if (Path.GetFileNameWithoutExtension(texfilename).Length <= 8 && Path.GetExtension(texfilename).Length <= 4)
                return texfilename;
            else
                return texfilename.Substring(0, 6) + "~1" + texfilename.Substring(texfilename.Length - 4, 4);
            
        }
    }
}
