/*
 * Exposes the renderer's options as typed properties over a single wrapped settings object, for
 * display and editing in a property grid. Each getter reads from that object. Each setter assigns
 * the value and then calls Save on it, so every change, whether made in the grid or in code, is
 * saved at once. Attributes decide what the grid shows: visible entries are grouped under the
 * "Renderer" category with a description, while the mode, time and toggle flags are hidden from it
 * but stay public.
 */
using System.ComponentModel;
using System.Drawing;

namespace EvviRex
{
    /// <summary>
    /// Stored through the RenderMode property below; it is one of the hidden values, so it is set
    /// from code rather than from the grid.
    /// </summary>
    public enum RenderMode
    {
        Wireframe,
        Faces,
        TexturedFaces
    }

    /// <summary>
    /// Stored through the RenderTime property below, which is hidden from the property grid like
    /// RenderMode.
    /// </summary>
    public enum RenderTime
    {
        Day,
        Night
    }

    public class Renderer3DSettings 
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so every property reads and writes
        /// this one instance.
        /// </summary>
        private Renderer3DSetting m_settings;

        public Renderer3DSettings()
        {
            m_settings = new Renderer3DSetting();
        }

        /// <summary>
        /// Passes straight through to the wrapped object's Reset; unlike the setters, it makes no
        /// Save call of its own.
        /// </summary>
        public void Reset()
        {
            m_settings.Reset();
        }

        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Scale used for zooming step")]
        public float ZoomScale
        {
            get { return m_settings.ZoomScale; }
            // The setter does not compare against the current value, so assigning an unchanged
            // value still calls Save.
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
            set { m_settings.GridStep = value; m_settings.Save(); }
        }

        /// <summary>
        /// GridSize and GridStep are independent ints; no check here keeps the step smaller than
        /// the size or keeps either one positive.
        /// </summary>
        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Total size of the grid in meters")]
        public int GridSize
        {
            get { return m_settings.GridSize; }
            set { m_settings.GridSize = value; m_settings.Save(); }
        }        

        /// <summary>
        /// Maps to the wrapped object's day background colour. No property in this class reads or
        /// writes any other background value, whatever RenderTime holds.
        /// </summary>
        [Browsable(true), CategoryAttribute("Renderer"), DescriptionAttribute("Color used for background of preview")]
        public Color BackgroundColor
        {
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

        /// <summary>
        /// Browsable(false) only hides the property from the property grid. It stays public, and
        /// setting it still saves immediately.
        /// </summary>
        [Browsable(false)]
        public RenderMode RenderMode
        {
            get { return m_settings.RenderMode; }
            set { m_settings.RenderMode = value; m_settings.Save(); }
        }

        [Browsable(false)]
        public RenderTime RenderTime
        {
            get { return m_settings.RenderTime; }
            set { m_settings.RenderTime = value; m_settings.Save(); }
        }

        /// <summary>
        /// The boolean display toggles from here to the end behave alike: each one is hidden from
        /// the grid and calls Save on every assignment.
        /// </summary>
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
        public bool HighlightMaterial
        {
            get { return m_settings.HighlightMaterial; }
            set { m_settings.HighlightMaterial = value; m_settings.Save(); }
        }
    }
}
