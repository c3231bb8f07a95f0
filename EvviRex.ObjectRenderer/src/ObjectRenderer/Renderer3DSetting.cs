using System;
using System.Configuration;
using System.Drawing;

namespace EvviRex.ObjectRenderer
{
    /// <summary>
    /// Stored settings of the 3D preview: colours, grid, camera steps, render and view mode and the
    /// overlay toggles. The renderer reads a new instance on every paint, so a value counts once
    /// it is saved; Renderer3DSettings saves on every set.
    /// </summary>
    public sealed class Renderer3DSetting : ApplicationSettingsBase
    {
        /// <summary>
        /// Mono writes the settings that were not set on this instance as empty values, which read
        /// back as an empty colour or date; setting each one to its own value keeps them all.
        /// </summary>
        public override void Save()
        {
            // Reading each property loads its stored or default value, and writing it back marks
            // it as set on this instance, so base.Save has a value for every setting. Each write
            // also raises SettingChanging and PropertyChanged, so listeners on this instance see
            // every setting on each save.
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            // This must come after the loop. Saving first would write the settings not yet touched
            // on this instance as empty values.
            base.Save();
        }

        /// <summary>
        /// Default strings go through the property type's converter, so colour defaults must stay
        /// colour names that converter knows. User scope means each user keeps their own copy.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Blue")]
        public Color AttachPointColor
        {
            // The indexer key must match a declared setting name, or the lookup throws
            // SettingsPropertyNotFoundException. After a rename, the value stored under the old
            // name is no longer read.
            get { return (Color)this["AttachPointColor"]; }
            set { this["AttachPointColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Red")]
        public Color SelectedAttachPointColor
        {
            get { return (Color)this["SelectedAttachPointColor"]; }
            set { this["SelectedAttachPointColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("CornflowerBlue")]
        public Color BackgroundColorDay
        {
            get { return (Color)this["BackgroundColorDay"]; }
            set { this["BackgroundColorDay"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("MidnightBlue")]
        public Color BackgroundColorNight
        {
            get { return (Color)this["BackgroundColorNight"]; }
            set { this["BackgroundColorNight"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Gray")]
        public Color GridColor
        {
            get { return (Color)this["GridColor"]; }
            set { this["GridColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Black")]
        public Color GridOriginColor
        {
            get { return (Color)this["GridOriginColor"]; }
            set { this["GridOriginColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Yellow")]
        public Color NormalColor
        {
            get { return (Color)this["NormalColor"]; }
            set { this["NormalColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("DimGray")]
        public Color ShadowColor
        {
            get { return (Color)this["ShadowColor"]; }
            set { this["ShadowColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Orange")]
        public Color CrashBoxColor
        {
            get { return (Color)this["CrashBoxColor"]; }
            set { this["CrashBoxColor"] = value; }
        }

        /// <summary>
        /// No range is checked here. Any int, including zero or a negative one, is stored and read
        /// back as is.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("100")]
        public int GridSize
        {
            get { return (int)this["GridSize"]; }
            set { this["GridSize"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("10")]
        public int GridStep
        {
            get { return (int)this["GridStep"]; }
            set { this["GridStep"] = value; }
        }

        /// <summary>
        /// The unboxing cast needs the stored value to be exactly a float. The default "1" is
        /// parsed to 1.0f.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("1")]
        public float ZoomScale
        {
            get { return (float)this["ZoomScale"]; }
            set { this["ZoomScale"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("1")]
        public float PanScale
        {
            get { return (float)this["PanScale"]; }
            set { this["PanScale"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ShowGrid
        {
            get { return (bool)this["ShowGrid"]; }
            set { this["ShowGrid"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ShowNormals
        {
            get { return (bool)this["ShowNormals"]; }
            set { this["ShowNormals"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ShowAttachedObjects
        {
            get { return (bool)this["ShowAttachedObjects"]; }
            set { this["ShowAttachedObjects"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ShowParticleEffects
        {
            get { return (bool)this["ShowParticleEffects"]; }
            set { this["ShowParticleEffects"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ShowBoundingBox
        {
            get { return (bool)this["ShowBoundingBox"]; }
            set { this["ShowBoundingBox"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ShowCrashBoxes
        {
            get { return (bool)this["ShowCrashBoxes"]; }
            set { this["ShowCrashBoxes"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ShowShadows
        {
            get { return (bool)this["ShowShadows"]; }
            set { this["ShowShadows"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool PlaySounds
        {
            get { return (bool)this["PlaySounds"]; }
            set { this["PlaySounds"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool FadeParticles
        {
            get { return (bool)this["FadeParticles"]; }
            set { this["FadeParticles"] = value; }
        }

        /// <summary>
        /// The default must stay a member name of RenderMode, since it is parsed through the enum
        /// converter.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Textured")]
        public RenderMode RenderMode
        {
            get { return (RenderMode)this["RenderMode"]; }
            set { this["RenderMode"] = value; }
        }

        /// <summary>
        /// The default must stay a member name of ViewMode, for the same reason as RenderMode.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("FreeRotate")]
        public ViewMode ViewMode
        {
            get { return (ViewMode)this["ViewMode"]; }
            set { this["ViewMode"] = value; }
        }

        /// <summary>
        /// Write time of the program when the shader errors were last shown.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("2000-01-01")]
        public DateTime LastShaderErrorDate
        {
            // The default "2000-01-01" parses to midnight of that date.
            get { return (DateTime)this["LastShaderErrorDate"]; }
            set { this["LastShaderErrorDate"] = value; }
        }
    }
}
