namespace EvviRex.FXEditor.Properties
{
    /// <summary>
    /// The toolbar images of the effects editor.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("EvviRex.FXEditor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap text_x_generic
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("text_x_generic"); }
        }

        internal static global::System.Drawing.Bitmap folder_open
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("folder_open"); }
        }

        internal static global::System.Drawing.Bitmap media_floppy
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("media_floppy"); }
        }

        internal static global::System.Drawing.Bitmap document_save_as
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("document_save_as"); }
        }

        internal static global::System.Drawing.Bitmap view_refresh
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("view_refresh"); }
        }

        internal static global::System.Drawing.Bitmap audio_volume_muted
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("audio_volume_muted"); }
        }

        internal static global::System.Drawing.Bitmap SmoothBrush
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SmoothBrush"); }
        }

        internal static global::System.Drawing.Bitmap preferences_system
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("preferences_system"); }
        }
    }
}
