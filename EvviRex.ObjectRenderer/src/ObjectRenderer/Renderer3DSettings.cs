using System.ComponentModel;
using System.Drawing;

namespace EvviRex.ObjectRenderer
{
    /// <summary>
    /// Property-grid front end over a Renderer3DSetting store. Every setter writes through and
    /// saves at once, so the renderer's next fresh store sees the change.
    /// </summary>
    public class Renderer3DSettings
    {
        /// <summary>
        /// There is one store for the life of this object, and every property below reads and
        /// writes through it.
        /// </summary>
        private Renderer3DSetting m_settings;

        public Renderer3DSettings()
        {
            // Values load from the user's saved settings on first access, falling back to the
            // attribute defaults where none are saved.
            m_settings = new Renderer3DSetting();
        }

        public void Reset()
        {
            // This restores defaults through ApplicationSettingsBase. The Save override of
            // Renderer3DSetting is not called here.
            m_settings.Reset();
        }

        /// <summary>
        /// Browsable(true) properties show in the property grid under Renderer. The
        /// Browsable(false) ones below are kept off the grid but still save on every set.
        /// </summary>
        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Scale used for zooming step")]
        public float ZoomScale
        {
            get { return m_settings.ZoomScale; }
            // Saving on each set means every grid edit rewrites the whole store, since
            // Renderer3DSetting.Save writes all properties.
            set { m_settings.ZoomScale = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Scale used for panning step")]
        public float PanScale
        {
            get { return m_settings.PanScale; }
            set { m_settings.PanScale = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Distance between each line of the grid")]
        public int GridStep
        {
            get { return m_settings.GridStep; }
            // No range check is done here, so a zero or negative step passes straight to the
            // store.
            set { m_settings.GridStep = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Total size of the grid in meters")]
        public int GridSize
        {
            get { return m_settings.GridSize; }
            // No range check is done here either, and any int size is saved as given.
            set { m_settings.GridSize = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Color used for background of preview")]
        public Color BackgroundColor
        {
            // Only the day background is exposed. BackgroundColorNight, ShadowColor, CrashBoxColor
            // and LastShaderErrorDate have no wrapper in this class.
            get { return m_settings.BackgroundColorDay; }
            set { m_settings.BackgroundColorDay = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Color used for grid")]
        public Color GridColor
        {
            get { return m_settings.GridColor; }
            set { m_settings.GridColor = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Color used for the origin lines of the grid")]
        public Color GridOriginColor
        {
            get { return m_settings.GridOriginColor; }
            set { m_settings.GridOriginColor = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Color used to display the normals")]
        public Color NormalColor
        {
            get { return m_settings.NormalColor; }
            set { m_settings.NormalColor = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Color used to display attachpoints")]
        public Color AttachPointColor
        {
            get { return m_settings.AttachPointColor; }
            set { m_settings.AttachPointColor = value; m_settings.Save(); }
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Color used to display selected attachpoints")]
        public Color SelectedAttachPointColor
        {
            get { return m_settings.SelectedAttachPointColor; }
            set { m_settings.SelectedAttachPointColor = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public RenderMode RenderMode
        {
            get { return m_settings.RenderMode; }
            set { m_settings.RenderMode = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public ViewMode ViewMode
        {
            get { return m_settings.ViewMode; }
            set { m_settings.ViewMode = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool ShowAttachedObjects
        {
            get { return m_settings.ShowAttachedObjects; }
            set { m_settings.ShowAttachedObjects = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool ShowGrid
        {
            get { return m_settings.ShowGrid; }
            set { m_settings.ShowGrid = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool ShowNormals
        {
            get { return m_settings.ShowNormals; }
            set { m_settings.ShowNormals = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool ShowBoundingBox
        {
            get { return m_settings.ShowBoundingBox; }
            set { m_settings.ShowBoundingBox = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool ShowCrashBoxes
        {
            get { return m_settings.ShowCrashBoxes; }
            set { m_settings.ShowCrashBoxes = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool ShowShadows
        {
            get { return m_settings.ShowShadows; }
            set { m_settings.ShowShadows = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool ShowParticleEffects
        {
            get { return m_settings.ShowParticleEffects; }
            set { m_settings.ShowParticleEffects = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool PlaySounds
        {
            get { return m_settings.PlaySounds; }
            set { m_settings.PlaySounds = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public bool FadeParticles
        {
            get { return m_settings.FadeParticles; }
            set { m_settings.FadeParticles = value; m_settings.Save(); }
        }
    }
}
