namespace EvviRex {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGen" +
        "erator", "9.0.0.0")]
    internal sealed partial class ObjectWriterSetting : global::System.Configuration.ApplicationSettingsBase {
        
        private static ObjectWriterSetting defaultInstance = ((ObjectWriterSetting)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ObjectWriterSetting())));
        
        public static ObjectWriterSetting Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x sdk\\sdk\\env" +
            "ironment kit\\modeling sdk\\FSX_GmaxGamePack\\plugins\\xtomdl.exe")]
        public string XtoMDLPath {
            get {
                return ((string)(this["XtoMDLPath"]));
            }
            set {
                this["XtoMDLPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepXFile {
            get {
                return ((bool)(this["KeepXFile"]));
            }
            set {
                this["KeepXFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TextureFormat {
            get {
                return ((int)(this["TextureFormat"]));
            }
            set {
                this["TextureFormat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WriteATTR {
            get {
                return ((bool)(this["WriteATTR"]));
            }
            set {
                this["WriteATTR"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double LODMultiplier {
            get {
                return ((double)(this["LODMultiplier"]));
            }
            set {
                this["LODMultiplier"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\fs2004 sdk\\makemdl sdk\\makemdl.exe")]
        public string MakeMDLPath {
            get {
                return ((string)(this["MakeMDLPath"]));
            }
            set {
                this["MakeMDLPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepASMFile {
            get {
                return ((bool)(this["KeepASMFile"]));
            }
            set {
                this["KeepASMFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public double LODFOV {
            get {
                return ((double)(this["LODFOV"]));
            }
            set {
                this["LODFOV"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public double LODResolution {
            get {
                return ((double)(this["LODResolution"]));
            }
            set {
                this["LODResolution"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IgnoreSpecularColor {
            get {
                return ((bool)(this["IgnoreSpecularColor"]));
            }
            set {
                this["IgnoreSpecularColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x sdk\\sdk\\env" +
            "ironment kit\\modeling sdk\\bin\\modeldef.xml")]
        public string ModelDefPath {
            get {
                return ((string)(this["ModelDefPath"]));
            }
            set {
                this["ModelDefPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.01")]
        public double ZBiasOffset {
            get {
                return ((double)(this["ZBiasOffset"]));
            }
            set {
                this["ZBiasOffset"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NoCrash {
            get {
                return ((bool)(this["NoCrash"]));
            }
            set {
                this["NoCrash"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DrawcallBatching {
            get {
                return ((bool)(this["DrawcallBatching"]));
            }
            set {
                this["DrawcallBatching"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SampleXML {
            get {
                return ((bool)(this["SampleXML"]));
            }
            set {
                this["SampleXML"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Keep {
            get {
                return ((bool)(this["Keep"]));
            }
            set {
                this["Keep"] = value;
            }
        }
    }
}
