namespace EvviRex.TextureObject {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class TextureSetting : global::System.Configuration.ApplicationSettingsBase {
        
        private static TextureSetting defaultInstance = ((TextureSetting)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new TextureSetting())));
        
        public static TextureSetting Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[MCXTEMP];texture;..\\texture;..\\..\\texture;[FSXPATH]\\texture;[FSXPATH]" +
            "\\effects\\texture;[FS2004PATH]\\effects\\texture")]
        public string TextureSearchPath {
            get {
                return ((string)(this["TextureSearchPath"]));
            }
            set {
                this["TextureSearchPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BMPDDSEquivalence {
            get {
                return ((bool)(this["BMPDDSEquivalence"]));
            }
            set {
                this["BMPDDSEquivalence"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x sdk\\sdk\\environm" +
            "ent kit\\terrain sdk\\imagetool.exe")]
        public string ImageToolPath {
            get {
                return ((string)(this["ImageToolPath"]));
            }
            set {
                this["ImageToolPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DDS")]
        public global::EvviRex.TextureObject.TextureFormatWrite DefaultType {
            get {
                return ((global::EvviRex.TextureObject.TextureFormatWrite)(this["DefaultType"]));
            }
            set {
                this["DefaultType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FlipDDS {
            get {
                return ((bool)(this["FlipDDS"]));
            }
            set {
                this["FlipDDS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int AlphaDetectionThreshold {
            get {
                return ((int)(this["AlphaDetectionThreshold"]));
            }
            set {
                this["AlphaDetectionThreshold"] = value;
            }
        }
    }
}
