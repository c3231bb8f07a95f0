/*
 * Exposes the object writer's options as typed properties for a PropertyGrid, each one passing
 * straight through to a single ObjectWriterSetting created in the constructor. Getters read from
 * that instance. Every setter assigns the value and then calls Save on it right away, so each edit
 * in the grid reaches the backing object one property at a time, with no separate commit step. The
 * Description and Category attributes set the help text and grouping shown in the grid, and the
 * Editor attribute on path properties adds a file-picker button. Reset is forwarded unchanged to
 * the backing object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvviRex.ObjectWriter
{
	public class ObjectWriterSettings
	{
		#region Private data

		/// <summary>
		/// Sole backing store for every property below; it is assigned only in the constructor and
		/// never replaced, so it is not null once construction finishes.
		/// </summary>
		private ObjectWriterSetting m_settings;

		#endregion

		#region Constructor

		public ObjectWriterSettings()
		{
			// Created here rather than on first use, so no getter or setter needs a null check.
			m_settings = new ObjectWriterSetting();
		}

		#endregion

		#region Public methods

		public void Reset()
		{
			// Delegated as-is; unlike the setters, no Save call follows here, so whether the reset
			// values are stored depends on ObjectWriterSetting.Reset itself.
			m_settings.Reset();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Category groups the property under a heading in the grid; Browsable(true) keeps it
		/// visible, which is also the default for public properties.
		/// </summary>
		[Description("Keep the ASM files after creating the MDL")]
		[Category("MDLWriter"), Browsable(true)]
		public bool KeepASMFile
		{
			get
			{
				return m_settings.KeepASMFile;
			}
			set
			{
				m_settings.KeepASMFile = value;
				// Save runs on every assignment, so changing three properties in the grid means
				// three Save calls; each setter below repeats this assign-then-Save pattern.
				m_settings.Save();
			}
		}

		[Description("Keep the X file after creating the MDL")]
		[Category("MDLWriter"), Browsable(true)]
		public bool KeepXFile
		{
			get
			{
				return m_settings.KeepXFile;
			}
			set
			{
				m_settings.KeepXFile = value;
				m_settings.Save();
			}
		}

		[Description("Range multiplier used for maximum LOD range")]
		[Category("FLTWriter"), Browsable(true)]
		public double LODMultiplier
		{
			get
			{
				return m_settings.LODMultiplier;
			}
			set
			{
				// No range check is made here: zero, negative or NaN multipliers are stored and
				// saved exactly as given.
				m_settings.LODMultiplier = value;
				m_settings.Save();
			}
		}

		[Description("The path to the MakeMDL compiler")]
		[Category("MDLWriter"), Browsable(true)]
		[Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string MakeMDLPath
		{
			get
			{
				return m_settings.MakeMDLPath;
			}
			set
			{
				// Null or empty strings are passed through unchanged.
				m_settings.MakeMDLPath = value;
				m_settings.Save();
			}
		}

		[Description("The offset to apply for polygons with a ZBias value")]
		[Category("XWriter"), Browsable(true)]
		public double ZBiasOffset
		{
			get
			{
				return m_settings.ZBiasOffset;
			}
			set
			{
				m_settings.ZBiasOffset = value;
				m_settings.Save();
			}
		}

		[Description("Only write the texture name, when set to false the path is also written")]
		[Category("XWriter"), Browsable(true)]
		public bool OnlyWriteTextureName
		{
			get
			{
				return m_settings.OnlyWriteTextureName;
			}
			set
			{
				m_settings.OnlyWriteTextureName = value;
				m_settings.Save();
			}
		}

		[Description("Texture format used by the OpenFlight exporter")]
		[Category("FLTWriter"), Browsable(true)]
		public FLTWriter.FLTTextureFormat TextureType
		{
			get
			{
				// The stored int is cast straight to the enum, and C# does not validate such
				// casts, so a stored number with no matching FLTTextureFormat member comes back as
				// that raw value.
				return (FLTWriter.FLTTextureFormat)m_settings.TextureFormat;
			}
			set
			{
				// Stored as the enum's underlying integer, so renumbering FLTTextureFormat members
				// would change which format a previously saved number maps to.
				m_settings.TextureFormat = (int)value;
				m_settings.Save();
			}
		}

		[Description("Write ATTR files for the textures")]
		[Category("FLTWriter"), Browsable(true)]
		public bool WriteATTR
		{
			get
			{
				return m_settings.WriteATTR;
			}
			set
			{
				m_settings.WriteATTR = value;
				m_settings.Save();
			}
		}

		[Description("Ignore specular color of model and use black specular color by default")]
		[Category("FLTWriter"), Browsable(true)]
		public bool IgnoreSpecularColor
		{
			get
			{
				return m_settings.IgnoreSpecularColor;
			}
			set
			{
				m_settings.IgnoreSpecularColor = value;
				m_settings.Save();
			}
		}

		[Description("The path to the XtoMDL compiler")]
		[Category("MDLWriter"), Browsable(true)]
		[Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string XtoMDLPath
		{
			get
			{
				return m_settings.XtoMDLPath;
			}
			set
			{
				m_settings.XtoMDLPath = value;
				m_settings.Save();
			}
		}

		[Description("The path to the FSX BGLComp compiler")]
		[Category("BGLWriter"), Browsable(true)]
		[Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string FSXBGLCompPath
		{
			get
			{
				return m_settings.FSXBGLCompPath;
			}
			set
			{
				m_settings.FSXBGLCompPath = value;
				m_settings.Save();
			}
		}

		[Description("The path to the FS2004 BGLComp compiler")]
		[Category("BGLWriter"), Browsable(true)]
		[Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string FS2004BGLCompPath
		{
			get
			{
				return m_settings.FS2004BGLCompPath;
			}
			set
			{
				m_settings.FS2004BGLCompPath = value;
				m_settings.Save();
			}
		}

		[Description("Set the no crash option when compiling with XtoMDL")]
		[Category("MDLWriter"), Browsable(true)]
		public bool NoCrash
		{
			get
			{
				return m_settings.NoCrash;
			}
			set
			{
				m_settings.NoCrash = value;
				m_settings.Save();
			}
		}

		[Description("When set to true the object is exported so that drawcall batching has priority over levels of detail, when set the false the levels of detail will have priority.")]
		[Category("XWriter"), Browsable(true)]
		public bool DrawcallBatching
		{
			get
			{
				return m_settings.DrawcallBatching;
			}
			set
			{
				m_settings.DrawcallBatching = value;
				m_settings.Save();
			}
		}

		[Description("Determines if a sample placement XML file is generated while compiling the object")]
		[Category("MDLWriter"), Browsable(true)]
		public bool SampleXML
		{
			get
			{
				return m_settings.SampleXML;
			}
			set
			{
				m_settings.SampleXML = value;
				m_settings.Save();
			}
		}

		[Description("Determines if an XML file defining the object is saved while compiling the object")]
		[Category("XtoMDL"), Browsable(true)]
		public bool Keep
		{
			get
			{
				return m_settings.Keep;
			}
			set
			{
				m_settings.Keep = value;
				m_settings.Save();
			}
		}

		[Description("Determines if the MDL file should be kept after exportig to BGL")]
		[Category("BGLWriter"), Browsable(true)]
		public bool KeepMDL
		{
			get
			{
				return m_settings.KeepMDL;
			}
			set
			{
				m_settings.KeepMDL = value;
				m_settings.Save();
			}
		}

		[Description("Determines if the XML file should be kept after exportig to BGL")]
		[Category("BGLWriter"), Browsable(true)]
		public bool KeepXML
		{
			get
			{
				return m_settings.KeepXML;
			}
			set
			{
				m_settings.KeepXML = value;
				m_settings.Save();
			}
		}

		[Description("Preserve the GUID of the MDL when exporting. When this option is enabled the GUID will be read from the MDL file if it already exists, instead of using the GUID specified for the object.")]
		[Category("MDLWriter"), Browsable(true)]
		public bool PreserveGUIDOnExport
		{
			get
			{
				return m_settings.PreserveGUIDOnExport;
			}
			set
			{
				m_settings.PreserveGUIDOnExport = value;
				m_settings.Save();
			}
		}

		[Description("Path to the SCASM compiler")]
		[Category("BGLWriter"), Browsable(true)]
		[Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string SCASMPath
		{
			get
			{
				return m_settings.SCASMPath;
			}
			set
			{
				m_settings.SCASMPath = value;
				m_settings.Save();
			}
		}

		[Description("Keep the SCASM source file after compiling BGL")]
		[Category("BGLWriter"), Browsable(true)]
		public bool KeepSCA
		{
			get
			{
				return m_settings.KeepSCA;
			}
			set
			{
				m_settings.KeepSCA = value;
				m_settings.Save();
			}
		}

		[Description("Set the crashbox granularity in XtoMDL. When false the default value will be used by XtoMDL.")]
		[Category("MDLWriter"), Browsable(true)]
		public bool SetCrashboxGranularity
		{
			get
			{
				return m_settings.SetCrashboxGranularity;
			}
			set
			{
				// The flag and CrashboxGranularity are stored independently; changing one leaves
				// the other's saved value untouched, and this class does not tie them together.
				m_settings.SetCrashboxGranularity = value;
				m_settings.Save();
			}
		}

		[Description("The crashbox granularity that XtoMDL uses, when SetCrashboxGranularity is true.")]
		[Category("MDLWriter"), Browsable(true)]
		public double CrashboxGranularity
		{
			get
			{
				return m_settings.CrashboxGranularity;
			}
			set
			{
				m_settings.CrashboxGranularity = value;
				m_settings.Save();
			}
		}
		
		/// <summary>
		/// The only property in the OBJWriter category, so that group in the grid holds just this
		/// entry.
		/// </summary>
		[Description("Export only the highest LOD of the object when set to true")]
		[Category("OBJWriter"), Browsable(true)]
		public bool ExportHighestLOD
		{
			get
			{
				return m_settings.ExportHighestLOD;
			}
			set
			{
				m_settings.ExportHighestLOD = value;
				m_settings.Save();
			}
		}

		#endregion
	}
}
