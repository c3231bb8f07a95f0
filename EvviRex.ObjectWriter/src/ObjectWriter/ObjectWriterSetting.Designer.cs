namespace EvviRex.ObjectWriter {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class ObjectWriterSetting : global::System.Configuration.ApplicationSettingsBase {
        
        private static ObjectWriterSetting defaultInstance = ((ObjectWriterSetting)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ObjectWriterSetting())));
        
        public static ObjectWriterSetting Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x sdk\\sdk\\envi" +
            "ronment kit\\modeling sdk\\FSX_GmaxGamePack\\plugins\\xtomdl.exe")]
        public string XtoMDLPath {
            get {
                return ((string)(this["XtoMDLPath"]));
            }
            set {
                this["XtoMDLPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepXFile {
            get {
                return ((bool)(this["KeepXFile"]));
            }
            set {
                this["KeepXFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TextureFormat {
            get {
                return ((int)(this["TextureFormat"]));
            }
            set {
                this["TextureFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WriteATTR {
            get {
                return ((bool)(this["WriteATTR"]));
            }
            set {
                this["WriteATTR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double LODMultiplier {
            get {
                return ((double)(this["LODMultiplier"]));
            }
            set {
                this["LODMultiplier"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\fs2004 sdk\\makemdl sdk\\makemdl.exe")]
        public string MakeMDLPath {
            get {
                return ((string)(this["MakeMDLPath"]));
            }
            set {
                this["MakeMDLPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepASMFile {
            get {
                return ((bool)(this["KeepASMFile"]));
            }
            set {
                this["KeepASMFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IgnoreSpecularColor {
            get {
                return ((bool)(this["IgnoreSpecularColor"]));
            }
            set {
                this["IgnoreSpecularColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.01")]
        public double ZBiasOffset {
            get {
                return ((double)(this["ZBiasOffset"]));
            }
            set {
                this["ZBiasOffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NoCrash {
            get {
                return ((bool)(this["NoCrash"]));
            }
            set {
                this["NoCrash"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DrawcallBatching {
            get {
                return ((bool)(this["DrawcallBatching"]));
            }
            set {
                this["DrawcallBatching"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SampleXML {
            get {
                return ((bool)(this["SampleXML"]));
            }
            set {
                this["SampleXML"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Keep {
            get {
                return ((bool)(this["Keep"]));
            }
            set {
                this["Keep"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x sdk\\sdk\\envi" +
            "ronment kit\\BGL Compiler SDK\\bglcomp.exe")]
        public string FSXBGLCompPath {
            get {
                return ((string)(this["FSXBGLCompPath"]));
            }
            set {
                this["FSXBGLCompPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\fs2004 sdk\\bglcomp sdk\\bglcomp.exe")]
        public string FS2004BGLCompPath {
            get {
                return ((string)(this["FS2004BGLCompPath"]));
            }
            set {
                this["FS2004BGLCompPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepMDL {
            get {
                return ((bool)(this["KeepMDL"]));
            }
            set {
                this["KeepMDL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepXML {
            get {
                return ((bool)(this["KeepXML"]));
            }
            set {
                this["KeepXML"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PreserveGUIDOnExport {
            get {
                return ((bool)(this["PreserveGUIDOnExport"]));
            }
            set {
                this["PreserveGUIDOnExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SCASMPath {
            get {
                return ((string)(this["SCASMPath"]));
            }
            set {
                this["SCASMPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepSCA {
            get {
                return ((bool)(this["KeepSCA"]));
            }
            set {
                this["KeepSCA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SetCrashboxGranularity {
            get {
                return ((bool)(this["SetCrashboxGranularity"]));
            }
            set {
                this["SetCrashboxGranularity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double CrashboxGranularity {
            get {
                return ((double)(this["CrashboxGranularity"]));
            }
            set {
                this["CrashboxGranularity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OnlyWriteTextureName {
            get {
                return ((bool)(this["OnlyWriteTextureName"]));
            }
            set {
                this["OnlyWriteTextureName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExportHighestLOD {
            get {
                return ((bool)(this["ExportHighestLOD"]));
            }
            set {
                this["ExportHighestLOD"] = value;
            }
        }
    }
}
