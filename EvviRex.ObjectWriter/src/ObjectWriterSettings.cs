/*
 * Exposes ObjectWriterSetting values as properties for a property grid, grouped by writer
 * category, with a file picker on the path properties. Getters read straight through. Every setter
 * assigns the value and then calls Save at once, so each single change is saved on its own.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace EvviRex
{
	public class ObjectWriterSettings
	{
		private ObjectWriterSetting m_settings;

		public ObjectWriterSettings()
		{
			m_settings = new ObjectWriterSetting();
		}

		/// <summary>
		/// Forwards to ObjectWriterSetting.Reset; unlike the setters, it calls no Save here.
		/// </summary>
		public void Reset()
		{
			m_settings.Reset();
		}

		[Browsable(true)]
		[Category("MDLWriter")]
		[Description("Keep the ASM files after creating the MDL")]
		public bool KeepASMFile
		{
			get { return m_settings.KeepASMFile; }
			set
			{
				m_settings.KeepASMFile = value;
				m_settings.Save();
			}
		}

		[Browsable(true)]
		[Category("MDLWriter")]
		[Description("Keep the X file after creating the MDL")]
		public bool KeepXFile
		{
			get { return m_settings.KeepXFile; }
			set
			{
				m_settings.KeepXFile = value;
				m_settings.Save();
			}
		}

		[Category("FLTWriter")]
		[Browsable(true)]
		[Description("Range multiplier used for maximum LOD range")]
		public Double LODMultiplier
		{
			get { return m_settings.LODMultiplier;}
			set
			{
				m_settings.LODMultiplier = value;
				m_settings.Save();
			}
		}

		/// <summary>
		/// FLTWriter computes LOD angles as pixels*FOV/resolution degrees, so doubling LODFOV
		/// roughly halves every switch distance.
		/// </summary>
		[Category("FLTWriter")]
		[Browsable(true)]
		[Description("Field of view in degrees used for LOD range calculations")]
		public Double LODFOV
		{
			get { return m_settings.LODFOV; }
			set
			{
				m_settings.LODFOV = value;
				m_settings.Save();
			}
		}

		/// <summary>
		/// Doubling the resolution halves the angle and roughly doubles each LOD switch distance.
		/// </summary>
		[Category("FLTWriter")]
		[Browsable(true)]
		[Description("Screen resolution used for LOD range calculations")]
		public Double LODResolution
		{
			get { return m_settings.LODResolution; }
			set
			{
				m_settings.LODResolution = value;
				m_settings.Save();
			}
		}

		[Category("MDLWriter")]
		[Browsable(true)]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		[Description("The path to the MakeMDL compiler")]
		public string MakeMDLPath
		{
			get { return m_settings.MakeMDLPath;}
			set
			{
				m_settings.MakeMDLPath = value;
				m_settings.Save();
			}
		}

		[Category("XWriter")]
		[Browsable(true)]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		[Description("The path to the ModelDef.xml file")]
		public string ModelDefPath
		{
			get { return m_settings.ModelDefPath; }
			set
			{
				m_settings.ModelDefPath = value;
				m_settings.Save();
			}
		}

		[Category("XWriter")]
		[Browsable(true)]
		[Description("The offset to apply for polygons with a ZBias value")]
		public double ZBiasOffset
		{
			get { return m_settings.ZBiasOffset; }
			set
			{
				m_settings.ZBiasOffset = value;
				m_settings.Save();
			}
		}

		/// <summary>
		/// Stored as an int and cast back. FLTWriter casts the same int, so stored values follow
		/// member order (0 RGB, 1 DDS, 2 BMP), and the member name becomes the texture extension.
		/// </summary>
		[Category("FLTWriter")]
		[Browsable(true)]
		[Description("Texture format used by the OpenFlight exporter")]
		public FLTWriter.FLTTextureFormat TextureType
		{
			get { return (FLTWriter.FLTTextureFormat)m_settings.TextureFormat; }
			set
			{
				m_settings.TextureFormat = (int)value;
				m_settings.Save();
			}
		}

		/// <summary>
		/// When true, FLTWriter writes one .attr file for each non-null texture palette entry, in
		/// the output folder.
		/// </summary>
		[Category("FLTWriter")]
		[Browsable(true)]
		[Description("Write ATTR files for the textures")]
		public bool WriteATTR
		{
			get { return m_settings.WriteATTR; }
			set
			{
				m_settings.WriteATTR = value;
				m_settings.Save();
			}
		}

		/// <summary>
		/// When true, every material palette record gets 0, 0, 0 as its specular color, whatever
		/// the model holds.
		/// </summary>
		[Category("FLTWriter")]
		[Browsable(true)]
		[Description("Ignore specular color of model and use black specular color by default")]
		public bool IgnoreSpecularColor
		{
			get { return m_settings.IgnoreSpecularColor; }
			set
			{
				m_settings.IgnoreSpecularColor = value;
				m_settings.Save();
			}
		}

		[Category("MDLWriter")]
		[Browsable(true)]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		[Description("The path to the XtoMDL compiler")]
		public string XtoMDLPath
		{
			get { return m_settings.XtoMDLPath; }
			set
			{
				m_settings.XtoMDLPath = value;
				m_settings.Save();
			}
		}

        [Category("MDLWriter")]
        [Browsable(true)]        
        [Description("Set the no crash option when compiling with XtoMDL")]
        public bool NoCrash
        {
            get { return m_settings.NoCrash; }
            set
            {
                m_settings.NoCrash = value;
                m_settings.Save();
            }
        }

        [Category("XWriter")]
        [Browsable(true)]
        [Description("When set to true the object is exported so that drawcall batching has priority over levels of detail, when set the false the levels of detail will have priority.")]
        public bool DrawcallBatching
        {
            get { return m_settings.DrawcallBatching; }
            set
            {
                m_settings.DrawcallBatching = value;
                m_settings.Save();
            }
        }

        [Category("XtoMDL")]
        [Browsable(true)]
        [Description("Determines if a sample placement XML file is generated while compiling the object")]
        public bool SampleXML
        {
            get { return m_settings.SampleXML; }
            set
            {
                m_settings.SampleXML = value;
                m_settings.Save();
            }
        }

        [Category("XtoMDL")]
        [Browsable(true)]
        [Description("Determines if an XML file defining the object is saved while compiling the object")]
        public bool Keep
        {
            get { return m_settings.Keep; }
            set
            {
                m_settings.Keep = value;
                m_settings.Save();
            }
        }
	}
}
