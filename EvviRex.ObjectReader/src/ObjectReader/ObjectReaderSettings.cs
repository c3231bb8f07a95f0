/*
 * Exposes the reader's user settings as properties for a property grid, with display names,
 * descriptions and categories. Each property passes through to a private ObjectReaderSetting
 * instance, and every setter saves at once so a change persists without a separate save call.
 */
using System.ComponentModel;
using EvviRex.ObjectReader;

namespace EvviRex.ObjectReader
{
	public class ObjectReaderSettings
	{
		/// <summary>
		/// A separate instance created here, not the shared Default.
		/// </summary>
		private ObjectReaderSetting m_settings;

		public ObjectReaderSettings()
		{
			m_settings = new ObjectReaderSetting();
		}

		/// <summary>
		/// Restores every setting to its declared default, such as lineExtrudeVertexCount back to
		/// 3.
		/// </summary>
		public void Reset()
		{
			m_settings.Reset();
		}

		[DisplayName("Line extrude radius"), Description("The radius to use when extruding lines into 3D shapes"), Category("SCASMReader"), Browsable(true)]
		public double lineExtrudeRadius
		{
			get 
			{
                return m_settings.lineExtrudeRadius;
			}
			set 
			{
				// Assigning first and then calling Save writes the new value. The other setters
				// below follow the same order.
				m_settings.lineExtrudeRadius = value;
				m_settings.Save();
			}
		}

		[DisplayName("Line extrude vertex count"), Description("The number of vertices to use when extruding lines into 3D shapes"), Category("SCASMReader"), Browsable(true)]
		public int lineExtrudeVertexCount
		{
			get
			{
				return m_settings.lineExtrudeVertexCount;
			}
			set
			{
				m_settings.lineExtrudeVertexCount = value;
				m_settings.Save();
			}
		}

		[DisplayName("Create empty LOD"), Description("Automatically add an empty LOD to the object"), Category("SCASMReader"), Browsable(true)]
		public bool emptyLODCreate
		{
			get
			{
				return m_settings.emptyLODCreate;
			}
			set
			{
				m_settings.emptyLODCreate = value;
				m_settings.Save();
			}
		}

		[DisplayName("Empty LOD value"), Description("LOD value to be used for the automatically created empty LOD"), Category("SCASMReader"), Browsable(true)]
		public int emptyLODValue
		{
			get
			{
				return m_settings.emptyLODValue;
			}
			set
			{
				m_settings.emptyLODValue = value;
				m_settings.Save();
			}
		}

		[DisplayName("Replace user variables"), Description("Show a GUI to enter the user variable values during import"), Category("SCASMReader"), Browsable(true)]
		public bool replaceUserVariables
		{
			get
			{
				return m_settings.replaceUserVariables;
			}
			set
			{
				m_settings.replaceUserVariables = value;
				m_settings.Save();
			}
		}

		[DisplayName("Apply default scale"), Description("If a default scale is found in the SCASM comments apply it after importing"), Category("SCASMReader"), Browsable(true)]
		public bool applyDefaultScale
		{
			get
			{
				return m_settings.applyDefaultScale;
			}
			set
			{
				m_settings.applyDefaultScale = value;
				m_settings.Save();
			}
		}

		[DisplayName("Use conditions"), Description("How are conditions used: They can either be always assumed true or false, or the user can specify the value of each variable used"), Category("SCASMReader"), Browsable(true)]
		public SCASMReader.ConditionOption useCondition
		{
			get
			{
				return m_settings.useCondition;
			}
			set
			{
				m_settings.useCondition = value;
				m_settings.Save();
			}
		}

		[DisplayName("Debug mode"), Description("Enable debug mode, this will print additional debug information to the event log."), Category("General"), Browsable(true)]
		public bool DebugMode
		{
			get
			{
				return m_settings.DebugMode;
			}
			set
			{
				m_settings.DebugMode = value;
				m_settings.Save();
			}
		}

	}
}
