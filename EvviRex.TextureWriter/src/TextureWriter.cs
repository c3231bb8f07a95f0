/*
 * Saves a texture image to a file in one of five formats chosen by the caller. TextureWriter
 * builds a table from each format to the writer that handles it, and Write hands the call to that
 * writer. GenericWriter saves BMP, JPG and PNG through System.Drawing. DXTWriter first saves a BMP
 * copy of the texture to a temporary file with GenericWriter. It then runs the external tool named
 * in TextureSettings to convert that file and waits for the tool to exit.
 */
namespace EvviRex
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    
    /// <summary>
    /// This class will write the texture
    /// </summary>
    public class TextureWriter
    {
        /// <summary>
        /// Maps each supported format to the writer instance that registered it, so one writer
        /// object serves all of its formats.
        /// </summary>
        private System.Collections.Generic.Dictionary<TextureImage.TextureFormat, ITextureWriter> mExtensionDict;
        /// <summary>
        /// Holds the same formats as the dictionary keys, in registration order: BMP, JPG, PNG,
        /// TXVDXT, ZIPPED_TXVDXT.
        /// </summary>
        private System.Collections.Generic.List<TextureImage.TextureFormat> mExtenionList;
        
        /// <summary>
        /// Registers GenericWriter's formats first, then DXTWriter's. Dictionary.Add throws if two
        /// writers list the same format.
        /// </summary>
        public TextureWriter()
        {
            this.mExtensionDict = new System.Collections.Generic.Dictionary<TextureImage.TextureFormat, ITextureWriter>();
            this.mExtenionList = new System.Collections.Generic.List<TextureImage.TextureFormat>();
            GenericWriter writer = new GenericWriter();
            foreach (TextureImage.TextureFormat format in writer.Extension())
            {
                this.mExtensionDict.Add(format, writer);
                this.mExtenionList.Add(format);
            }
            DXTWriter writer2 = new DXTWriter();
            foreach (TextureImage.TextureFormat format2 in writer2.Extension())
            {
                this.mExtensionDict.Add(format2, writer2);
                this.mExtenionList.Add(format2);
            }
        }
        
        /// <summary>
        /// Indexing the dictionary throws KeyNotFoundException for a format that no writer
        /// registered.
        /// </summary>
        public void Write(TextureImage texture, string filename, TextureImage.TextureFormat format)
        {
            this.mExtensionDict[format].Write(texture, filename, format);
        }
        
        /// <summary>
        /// Returns the list field itself, not a copy.
        /// </summary>
        public List<TextureImage.TextureFormat> GetExtensions()
        {
            return this.mExtenionList;
        }
    }
    
    internal class GenericWriter : ITextureWriter
    {
        
        /// <summary>
        /// Maps the format to a System.Drawing image format and saves tex.Image to filename with
        /// it.
        /// </summary>
        public void Write(TextureImage tex, string filename, TextureImage.TextureFormat format)
        {
            System.Drawing.Imaging.ImageFormat bmp;
            switch (format)
            {
                case TextureImage.TextureFormat.BMP:
                    bmp = ImageFormat.Bmp;
                    break;
                case TextureImage.TextureFormat.JPG:
                    bmp = ImageFormat.Jpeg;
                    break;
                case TextureImage.TextureFormat.PNG:
                    bmp = ImageFormat.Png;
                    break;
                // For any other format, the method returns without writing a file.
                default:
                    return;
            }
            tex.Image.Save(filename, bmp);
        }
        
        /// <summary>
        /// Builds a new array on each call, so the constructor's loop receives BMP, JPG and PNG in
        /// that order.
        /// </summary>
        public TextureImage.TextureFormat[] Extension()
        {
            TextureImage.TextureFormat[] formatArray1 = new TextureImage.TextureFormat[3];
            formatArray1[0] = TextureImage.TextureFormat.BMP;
            formatArray1[1] = TextureImage.TextureFormat.JPG;
            formatArray1[2] = TextureImage.TextureFormat.PNG;
            return formatArray1;
        }
    }
    
    /// <summary>
    /// This class will write the texture in DXT format by means of ImageTool
    /// </summary>
    internal class DXTWriter : ITextureWriter
    {
        
        /// <summary>
        /// These are the two formats this writer converts through the external tool.
        /// </summary>
        public TextureImage.TextureFormat[] Extension()
        {
            TextureImage.TextureFormat[] formatArray1 = new TextureImage.TextureFormat[2];
            formatArray1[0] = TextureImage.TextureFormat.TXVDXT;
            formatArray1[1] = TextureImage.TextureFormat.ZIPPED_TXVDXT;
            return formatArray1;
        }
        
        /// <summary>
        /// If the tool path in a new TextureSettings does not name an existing file, the method
        /// shows a message box and writes nothing.
        /// </summary>
        public void Write(TextureImage tex, string filename, TextureImage.TextureFormat format)
        {
            TextureSettings settings = new TextureSettings();
            if (!System.IO.File.Exists(settings.ImageToolPath))
            {
                System.Windows.Forms.MessageBox.Show("Please set the path to ImageTool in the options", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            else
            {
                // GetTempFileName creates an empty file and returns its path, and the BMP is later
                // written over that file.
                string tempFileName = System.IO.Path.GetTempFileName();
                GenericWriter writer = new GenericWriter();
                // Copies tex into a blank image of the same size at the origin. The flag passed to
                // Insert is true only for TXVDXT.
                TextureImage image = new TextureImage(tex.Width, tex.Height);
                if (format == TextureImage.TextureFormat.TXVDXT)
                {
                    image.Insert(tex, new System.Drawing.Point(0, 0), true);
                }
                else
                {
                    image.Insert(tex, new System.Drawing.Point(0, 0), false);
                }
                // The bitmap is written from the copy built above; the tool reads its input from
                // this temporary file.
                writer.Write(image, tempFileName, TextureImage.TextureFormat.BMP);
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                // Sets the tool to run in the temporary file's folder.
                process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(tempFileName);
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.FileName = settings.ImageToolPath;
                // Arguments starts empty and is built up piece by piece: an output type flag, then
                // a compression flag, then the batch switches and the two paths.
                if (format == TextureImage.TextureFormat.TXVDXT)
                {
                    process.StartInfo.Arguments = process.StartInfo.Arguments + "-dds ";
                }
                else
                {
                    process.StartInfo.Arguments = process.StartInfo.Arguments + "-bmp ";
                }
                // With alpha, TXVDXT uses -dxt5 and ZIPPED_TXVDXT uses -dxt3; without alpha, both
                // use -dxt1. For example, TXVDXT with alpha and filename out.dds gives: -dds -dxt5
                // -batch -nogui -o "out.dds" "<temp path>".
                if (tex.HasAlphaChannel())
                {
                    if (format == TextureImage.TextureFormat.TXVDXT)
                    {
                        process.StartInfo.Arguments = process.StartInfo.Arguments + "-dxt5 ";
                    }
                    else
                    {
                        process.StartInfo.Arguments = process.StartInfo.Arguments + "-dxt3 ";
                    }
                }
                else
                {
                    process.StartInfo.Arguments = process.StartInfo.Arguments + "-dxt1 ";
                }
                ProcessStartInfo startInfo = process.StartInfo;
                // Both paths are wrapped in quotes so that a path containing spaces stays a single
                // argument.
                startInfo.Arguments = startInfo.Arguments + "-batch -nogui -o \"" + filename + "\" \"" + tempFileName + "\"";
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                process.WaitForExit();
                // For ZIPPED_TXVDXT the tool leaves its result beside filename with a ".mip"
                // extension, so that file is moved onto filename, replacing any file already
                // there. File.Move throws if the ".mip" file was not made. A filename that already
                // ends in ".mip" is the tool's output itself and is left as it is.
                if (format == TextureImage.TextureFormat.ZIPPED_TXVDXT && !string.Equals(System.IO.Path.ChangeExtension(filename, ".mip"), filename, System.StringComparison.OrdinalIgnoreCase))
                {
                    string path = System.IO.Path.ChangeExtension(filename, ".mip");
                    if (System.IO.File.Exists(filename))
                    {
                        System.IO.File.Delete(filename);
                    }
                    System.IO.File.Move(path, filename);
                }
                // Removes the temporary BMP once the tool has exited and any move has been done.
                System.IO.File.Delete(tempFileName);
            }
        }
    }
    
    /// <summary>
    /// Texture writing interface
    /// </summary>
    internal interface ITextureWriter
    {
        /// <summary>
        /// Writes texture to filename in the given format. TextureWriter only routes to a writer
        /// the formats that writer returned from Extension.
        /// </summary>
        void Write(TextureImage texture, string filename, TextureImage.TextureFormat format);
        /// <summary>
        /// Lists the formats this writer handles. TextureWriter calls it once, at construction, to
        /// register each format.
        /// </summary>
        TextureImage.TextureFormat[] Extension();
    }
}
