using System.Configuration;

namespace EvviRex.Utils
{
    /// <summary>
    /// User settings shared by all programs: the simulator folders, the modeldef.xml path and the
    /// preferred simulator. Every setter saves at once, so a value set on one instance is read by
    /// the next.
    /// </summary>
    public sealed class FSSetting : ApplicationSettingsBase
    {
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string FSXPath
        {
            get { return (string)this["FSXPath"]; }
            set { this["FSXPath"] = value; Save(); }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string FS2004Path
        {
            get { return (string)this["FS2004Path"]; }
            set { this["FS2004Path"] = value; Save(); }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ModelDefPath
        {
            get { return (string)this["ModelDefPath"]; }
            set { this["ModelDefPath"] = value; Save(); }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("FlightSimulatorX")]
        public FSVersion PreferredFSVersion
        {
            get { return (FSVersion)this["PreferredFSVersion"]; }
            set { this["PreferredFSVersion"] = value; Save(); }
        }
    }
}
