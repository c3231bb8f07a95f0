/*
 * Routes texture saving to one of three writers by output format. The constructor asks each writer
 * for its formats and registers the writer under every one of them. Write and WriterReady turn
 * Automatic into the configured default type, then look the format up in that map. The static
 * check shows an error box when the external image tool file is missing for DDS or DXTBMP.
 */
using System.Collections.Generic;
using EvviRex.TextureObject;

namespace EvviRex.TextureWriter
{
    public class AllTextureWriter
    {
        /// <summary>
        /// Filled once in the constructor; Dictionary.Add throws if two writers list the same
        /// format, so each format has exactly one writer.
        /// </summary>
        private Dictionary<TextureFormatWrite, ITextureWriter> mExtensionDict;
        /// <summary>
        /// Holds the same formats in registration order: the generic ones, then DDS and DXTBMP,
        /// then RGB.
        /// </summary>
        private List<TextureFormatWrite>mExtenionList;

        public AllTextureWriter()
        {
            mExtensionDict = new Dictionary<TextureFormatWrite,ITextureWriter>();
            mExtenionList = new List<TextureFormatWrite>();
            GenericWriter generic = new GenericWriter();
            foreach(TextureFormatWrite ext in generic.Extension())
            {
                mExtensionDict.Add(ext, generic);
                mExtenionList.Add(ext);
            }
            DXTWriter dxtWriter = new DXTWriter();
            foreach (TextureFormatWrite ext in dxtWriter.Extension())
            {
                mExtensionDict.Add(ext, dxtWriter);
                mExtenionList.Add(ext);
            }
            RGBWriter rgbWriter = new RGBWriter();
            foreach (TextureFormatWrite ext in rgbWriter.Extension())
            {
                mExtensionDict.Add(ext, rgbWriter);
                mExtenionList.Add(ext);
            }
        }

        /// <summary>
        /// Returns true when the caller should stop because the tool is missing, the reverse sense
        /// of WriterReady; formats other than DDS and DXTBMP always return false.
        /// </summary>
        public static bool CheckSettingsMessageBox(TextureFormatWrite format)
        {
            format = Resolve(format);
            if(format == TextureFormatWrite.DDS || format == TextureFormatWrite.DXTBMP)
            {
                TextureSettings settings = new TextureSettings();
                if(!System.IO.File.Exists(settings.ImageToolPath))
                {
                    System.Windows.Forms.MessageBox.Show("ImageTool not found, please set the correct location in the options",
                        System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return true;
                }
            }
            return false;
        }

        public void Write(TextureImage texture, string filename, TextureFormatWrite format)
        {
            format = Resolve(format);
            // The indexer throws KeyNotFoundException for a format that no writer listed,
            // including one the default type resolves to.
            mExtensionDict[format].Write(texture, filename, format);
        }
        public bool WriterReady(TextureFormatWrite format)
        {
            return mExtensionDict[Resolve(format)].WriterReady();
        }

        /// <summary>
        /// Automatic stands for the default type of the texture settings.
        /// </summary>
        internal static TextureFormatWrite Resolve(TextureFormatWrite format)
        {
            // Automatic appears in no writer's Extension list, so it must be resolved before any
            // dictionary lookup.
            return format == TextureFormatWrite.Automatic ? new TextureSettings().DefaultType : format;
        }
        public List<TextureFormatWrite> GetExtensions()
        {
            // Returns the internal list itself, so a caller that changes it changes what later
            // calls see.
            return mExtenionList;
        }
    }
}
