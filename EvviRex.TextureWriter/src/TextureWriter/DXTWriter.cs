/*
 * Creates DDS and DXT-compressed BMP files by saving the texture as a plain BMP to a temporary
 * file. It then runs the external image tool on that file, with arguments chosen by format and
 * alpha, and waits for it to finish. For DXTBMP the tool's output is renamed to the requested
 * name, and the temporary file is deleted last.
 */
using EvviRex.TextureObject;

namespace EvviRex.TextureWriter
{
    /// <summary>
    /// Produces DDS and DXT BMP files by saving a temporary BMP and running the external ImageTool on
    /// it.
    /// </summary>
    class DXTWriter : ITextureWriter
    {
        public DXTWriter()
        {
        }
        
        public TextureFormatWrite[] Extension()
        {
            return new TextureFormatWrite[] {TextureFormatWrite.DDS, TextureFormatWrite.DXTBMP};
        }

        #region ITextureWriter Members

        /// <summary>
        /// Only checks that the tool path from the settings names an existing file; a false result
        /// has already shown the user an error box.
        /// </summary>
        public bool WriterReady()
        {
            TextureSettings settings = new TextureSettings();
            if(!System.IO.File.Exists(settings.ImageToolPath))
            {
                System.Windows.Forms.MessageBox.Show("Please set the path to ImageTool in the options",
                    System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public void Write(TextureImage tex, string filename, TextureFormatWrite format)
        {
            TextureSettings settings = new TextureSettings();
            // Write repeats the check, so a caller that skips WriterReady gets the same box and no
            // file is written.
            if(!System.IO.File.Exists(settings.ImageToolPath))
            {
                System.Windows.Forms.MessageBox.Show("Please set the path to ImageTool in the options",
                    System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            // GetTempFileName creates an empty file, and the BMP save below overwrites it in
            // place.
            string tempname = System.IO.Path.GetTempFileName();
            GenericWriter writer = new GenericWriter();
            writer.Write(tex, tempname, TextureFormatWrite.BMP);
            
            using (System.Diagnostics.Process p = new System.Diagnostics.Process())
            {
                p.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(tempname);
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = false;
                p.StartInfo.FileName = settings.ImageToolPath;
                if(format == TextureFormatWrite.DDS)
                    p.StartInfo.Arguments += "-dds ";
                else
                    p.StartInfo.Arguments += "-bmp ";
                // Alpha textures get dxt5 for DDS and dxt3 for DXTBMP; opaque ones always get dxt1.
                if (tex.HasAlphaChannel())
                {
                    if(format == TextureFormatWrite.DDS)
                        p.StartInfo.Arguments += "-dxt5 ";
                    else
                        p.StartInfo.Arguments += "-dxt3 ";
                }
                else
                    p.StartInfo.Arguments += "-dxt1 ";
                // Example: a DDS with alpha gets the arguments -dds -dxt5 -batch -nogui -o,
                // followed by the quoted output name and temp name.
                p.StartInfo.Arguments += string.Format("-batch -nogui -o \"{0}\" \"{1}\"", filename, tempname);
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Blocking here makes sure the output exists before the rename below and that the
                // temp file is not deleted while the tool reads it.
                p.WaitForExit();
            }

            // For DXTBMP the tool is run with -bmp, and its output is then expected under the same
            // name with a .mip extension, which is moved onto the requested filename.
            if (format == TextureFormatWrite.DXTBMP)
            {
                string newname = System.IO.Path.ChangeExtension(filename, ".mip");
                // If filename already ends in .mip, ChangeExtension returns the same path; the
                // flag then skips the delete and the move, so the tool's output stays.
                bool samePath = string.Equals(newname, filename, System.StringComparison.OrdinalIgnoreCase);
                // File.Move throws when the target exists, so an older file at the requested name
                // is removed first.
                if (System.IO.File.Exists(filename) && !samePath)
                    System.IO.File.Delete(filename);
                if (System.IO.File.Exists(newname) && !samePath)
                {
                    System.IO.File.Move(newname, filename);
                }
            }
            System.IO.File.Delete(tempname);
        }

        #endregion
    }
}
