namespace EvviRex.ObjectModel3D {
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	internal sealed partial class ObjectModel3DSettings : global::System.Configuration.ApplicationSettingsBase {
		
		private static ObjectModel3DSettings defaultInstance = ((ObjectModel3DSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ObjectModel3DSettings())));
		
		public static ObjectModel3DSettings Default {
			get {
				return defaultInstance;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool MergeDuplicateChildren {
			get {
				return ((bool)(this["MergeDuplicateChildren"]));
			}
			set {
				this["MergeDuplicateChildren"] = value;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool CollapseNodes {
			get {
				return ((bool)(this["CollapseNodes"]));
			}
			set {
				this["CollapseNodes"] = value;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool CollapseModelParts {
			get {
				return ((bool)(this["CollapseModelParts"]));
			}
			set {
				this["CollapseModelParts"] = value;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool RemoveEmptyNodes {
			get {
				return ((bool)(this["RemoveEmptyNodes"]));
			}
			set {
				this["RemoveEmptyNodes"] = value;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0.0001")]
		public double SmallTriangleLimit {
			get {
				return ((double)(this["SmallTriangleLimit"]));
			}
			set {
				this["SmallTriangleLimit"] = value;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool CollapseAttachedObjects {
			get {
				return ((bool)(this["CollapseAttachedObjects"]));
			}
			set {
				this["CollapseAttachedObjects"] = value;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("_1024")]
		public global::EvviRex.TextureObject.TextureSizes DrawcallMinimizerTextureSize {
			get {
				return ((global::EvviRex.TextureObject.TextureSizes)(this["DrawcallMinimizerTextureSize"]));
			}
			set {
				this["DrawcallMinimizerTextureSize"] = value;
			}
		}
	}
}
