namespace EvviRex.ObjectReader
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	internal sealed class ObjectReaderSetting : global::System.Configuration.ApplicationSettingsBase {
			
		private static ObjectReaderSetting defaultInstance = ((ObjectReaderSetting)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ObjectReaderSetting())));
			
		public static ObjectReaderSetting Default {
			get {
				return defaultInstance;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0.1")]
		public double lineExtrudeRadius {
			get {
				return ((double)(this["lineExtrudeRadius"]));
			}
			set {
				this["lineExtrudeRadius"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("3")]
		public int lineExtrudeVertexCount {
			get {
				return ((int)(this["lineExtrudeVertexCount"]));
			}
			set {
				this["lineExtrudeVertexCount"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool replaceUserVariables {
			get {
				return ((bool)(this["replaceUserVariables"]));
			}
			set {
				this["replaceUserVariables"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("10")]
		public int emptyLODValue {
			get {
				return ((int)(this["emptyLODValue"]));
			}
			set {
				this["emptyLODValue"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool emptyLODCreate {
			get {
				return ((bool)(this["emptyLODCreate"]));
			}
			set {
				this["emptyLODCreate"] = value;
			}
		}
				
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool applyDefaultScale {
			get {
				return ((bool)(this["applyDefaultScale"]));
			}
			set {
				this["applyDefaultScale"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("UserSpecified")]
		public SCASMReader.ConditionOption useCondition {
			get {
				return ((SCASMReader.ConditionOption)(this["useCondition"]));
			}
			set {
				this["useCondition"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool DebugMode {
			get {
				return ((bool)(this["DebugMode"]));
			}
			set {
				this["DebugMode"] = value;
			}
		}
	}
}
