namespace EvviRex
{
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class TextureSetting : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static TextureSetting defaultInstance = ((TextureSetting)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new TextureSetting())));
        
        public static TextureSetting Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[MCXTEMP];[FILENAME];texture;..\\texture;..\\..\\texture;[FSXPATH]\\texture;[FSXPATH]" +
            "\\scenery\\global\\texture")]
        public string TextureSearchPath
        {
            get
            {
                return ((string)(this["TextureSearchPath"]));
            }
            set
            {
                this["TextureSearchPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BMPDDSEquivalence
        {
            get
            {
                return ((bool)(this["BMPDDSEquivalence"]));
            }
            set
            {
                this["BMPDDSEquivalence"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\flight simulator x")]
        public string FSXPath
        {
            get
            {
                return ((string)(this["FSXPath"]));
            }
            set
            {
                this["FSXPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\flight simulator 9")]
        public string FS2004Path
        {
            get
            {
                return ((string)(this["FS2004Path"]));
            }
            set
            {
                this["FS2004Path"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x sdk\\sdk\\environment" +
            " kit\\terrain sdk\\imagetool.exe")]
        public string ImageToolPath
        {
            get
            {
                return ((string)(this["ImageToolPath"]));
            }
            set
            {
                this["ImageToolPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DDS")]
        public global::EvviRex.TextureImage.TextureFormat DefaultType
        {
            get
            {
                return ((global::EvviRex.TextureImage.TextureFormat)(this["DefaultType"]));
            }
            set
            {
                this["DefaultType"] = value;
            }
        }
    }
}
