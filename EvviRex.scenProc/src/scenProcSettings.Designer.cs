#pragma warning disable 1591

namespace EvviRex.scenProc {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class scenProcSettings : global::System.Configuration.ApplicationSettingsBase {
        public scenProcSettings() {
        }
        
        private static scenProcSettings defaultInstance = ((scenProcSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new scenProcSettings())));
        
        public static scenProcSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x sdk\\sdk")]
        public string SDKPath {
            get {
                return ((string)(this["SDKPath"]));
            }
            set {
                this["SDKPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\program files\\microsoft games\\microsoft flight simulator x")]
        public string FSXPath {
            get {
                return ((string)(this["FSXPath"]));
            }
            set {
                this["FSXPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public double PerpendicularTolerance {
            get {
                return ((double)(this["PerpendicularTolerance"]));
            }
            set {
                this["PerpendicularTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.95")]
        public double ParallelDotTolerance {
            get {
                return ((double)(this["ParallelDotTolerance"]));
            }
            set {
                this["ParallelDotTolerance"] = value;
            }
        }
    }
}

#pragma warning restore 1591
