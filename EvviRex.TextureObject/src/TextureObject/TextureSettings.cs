/*
 * Exposes the texture settings for editing in a property grid. Each property forwards to one
 * TextureSetting instance, and the Category, Description, Browsable and Editor attributes control
 * how the grid groups, labels and edits it. Every setter saves right after assigning, so each
 * change is persisted at once.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace EvviRex.TextureObject
{
    public class TextureSettings
    {
        /// <summary>
        /// The single store that every property reads and writes, created once per instance.
        /// </summary>
        private TextureSetting m_settings;
        public TextureSettings()
        {
            this.m_settings = new TextureSetting();
        }

        /// <summary>
        /// Reset is passed straight to the wrapped settings; no Save follows here.
        /// </summary>
        public void Reset()
        {
            this.m_settings.Reset();
        }

        /// <summary>
        /// Holds the semicolon-separated folder list that TextureSearcher splits; [FS2004PATH],
        /// [FSXPATH] and [MCXTEMP] are replaced by folders, and relative entries are taken from the
        /// model's folder.
        /// </summary>
        [Description("Search folder for the textures")]
        [Category("TextureLoader")]
        [Browsable(true)]
        [EditorAttribute(typeof(SearchPathEditor), typeof(UITypeEditor))]
        public String TextureSearchPath
        {
            get
            {
                return this.m_settings.TextureSearchPath;
            }
            set
            {
                this.m_settings.TextureSearchPath = value;
                this.m_settings.Save();
            }
        }

        /// <summary>
        /// When true, TextureSearcher tries each .bmp candidate again as .dds right after it, and
        /// each .dds candidate as .bmp.
        /// </summary>
        [Description("Assume the BMP and DDS extensions are equivalent when " +
"searching for a texture as FSX does")]
        [Category("TextureLoader")]
        [Browsable(true)]
        public Boolean BMPDDSEquivalence
        {
            get
            {
                return this.m_settings.BMPDDSEquivalence;
            }
            set
            {
                this.m_settings.BMPDDSEquivalence = value;
                this.m_settings.Save();
            }
        }

        [Description("The folder where ImageTool is installed")]
        [Category("TextureWriter")]
        [Browsable(true)]
        [EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(UITypeEditor))]
        public String ImageToolPath
        {
            get
            {
                return this.m_settings.ImageToolPath;
            }
            set
            {
                this.m_settings.ImageToolPath = value;
                this.m_settings.Save();
            }
        }

        [Category("TextureWriter")]
        [Description("The default texture type used for exporting textures")]
        public TextureFormatWrite DefaultType
        {
            get
            {
                return this.m_settings.DefaultType;
            }
            set
            {
                this.m_settings.DefaultType = value;
                this.m_settings.Save();
            }
        }

        [Category("TextureLoader")]
        [Description("Vertically flip DDS files")]
        public Boolean FlipDDS
        {
            get
            {
                return this.m_settings.FlipDDS;
            }
            set
            {
                this.m_settings.FlipDDS = value;
                this.m_settings.Save();
            }
        }

        /// <summary>
        /// The setter stores any Int32 as given; no range is checked here.
        /// </summary>
        [Category("Transparency")]
        [Description("Alpha values under this threshold are not considered as transparent. " +
                     "Use this setting to improve the minimum alpha value detection for compressed textures like JPG or PNG.")]
        public Int32 AlphaDetectionThreshold
        {
            get
            {
                return this.m_settings.AlphaDetectionThreshold;
            }
            set
            {
                this.m_settings.AlphaDetectionThreshold = value;
                this.m_settings.Save();
            }
        }

    }
}
