/*
 * Exposes the stored texture options as properties for a property grid, grouped into the
 * TextureLoader and TextureWriter categories. Each property reads and writes a private
 * TextureSetting instance, and every setter saves at once. A change is therefore persisted as soon
 * as the grid commits it. Other TextureSetting instances created later, such as the one
 * TextureSearcher makes on each call, then read the saved value.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace EvviRex
{
    public class TextureSettings
    {
        private TextureSetting m_settings;
        public TextureSettings()
        {
            m_settings = new TextureSetting();
        }

        /// <summary>
        /// Restores every setting to the default declared on TextureSetting, including the search
        /// path list used by TextureSearcher.
        /// </summary>
        public void Reset()
        {
            m_settings.Reset();
        }

        /// <summary>
        /// The Editor attribute makes the grid edit this string through SearchPathEditor's modal
        /// list dialog instead of as plain text.
        /// </summary>
        [Browsable(true)]
        [Category("TextureLoader")]
        [Description("Search folder for the textures")]
        [Editor(typeof(SearchPathEditor), typeof(UITypeEditor))]
        public string TextureSearchPath
        {
            get
            {
                return m_settings.TextureSearchPath;
            }
            set
            {
                m_settings.TextureSearchPath = value;
                m_settings.Save();
            }
        }

        /// <summary>
        /// Controls whether TextureSearcher also tries the name with .bmp and .dds swapped in each
        /// folder it probes.
        /// </summary>
        [
          Browsable(true),
          Category("TextureLoader"),
          Description("Assume the BMP and DDS extensions are equivalent when searching for a texture as FSX does")
        ]
        public bool BMPDDSEquivalence
        {
            get
            {
                return m_settings.BMPDDSEquivalence;
            }
            set
            {
                m_settings.BMPDDSEquivalence = value;
                m_settings.Save();
            }
        }

        [
            Browsable(true),
            Category("TextureLoader"),
            Description("The folder where FS2004 is installed")
        ]
        public string FS2004Path
        {
            get
            {
                return m_settings.FS2004Path;
            }
            set
            {
                m_settings.FS2004Path = value;
                m_settings.Save();
            }
        }

        [
            Browsable(true),
            Category("TextureLoader"),
            Description("The folder where FSX is installed")
        ]
        public string FSXPath
        {
            get
            {
                return m_settings.FSXPath;
            }
            set
            {
                m_settings.FSXPath = value;
                m_settings.Save();
            }
        }

        [
            Browsable(true),
            Category("TextureWriter"),
            Description("The folder where ImageTool is installed")
        ]
        public string ImageToolPath
        {
            get
            {
                return m_settings.ImageToolPath;
            }
            set
            {
                m_settings.ImageToolPath = value;
                m_settings.Save();
            }
        }

        /// <summary>
        /// Carries no Browsable attribute but still shows in the grid, because properties are
        /// browsable by default.
        /// </summary>
        [
            Category("TextureWriter"),
            Description("The default texture type used for exporting textures")
        ]
        public TextureImage.TextureFormat DefaultType
        {
            get
            {
                return m_settings.DefaultType;
            }
            set
            {
                m_settings.DefaultType = value;
                m_settings.Save();
            }
        }
    }
}
