using System.IO;

namespace EvviRex.ObjectRenderer
{
    /// <summary>
    /// GLSL sources of the four shader pairs, embedded from the Shaders folder.
    /// </summary>
    internal static class RendererResources
    {
        /// <summary>
        /// Each access reads the resource again; nothing is cached.
        /// </summary>
        internal static string simple_vert { get { return Read("simple.vert"); } }
        internal static string simple_frag { get { return Read("simple.frag"); } }
        internal static string standard_vert { get { return Read("standard.vert"); } }
        internal static string standard_frag { get { return Read("standard.frag"); } }
        internal static string normalInspect_vert { get { return Read("normalInspect.vert"); } }
        internal static string normalInspect_frag { get { return Read("normalInspect.frag"); } }
        internal static string texMapInspect_vert { get { return Read("texMapInspect.vert"); } }
        internal static string texMapInspect_frag { get { return Read("texMapInspect.frag"); } }

        private static string Read(string name)
        {
            // The manifest name must match exactly, case included. For a missing resource the
            // stream is null and the reader's constructor throws.
            using (Stream stream = typeof(RendererResources).Assembly.GetManifestResourceStream("EvviRex.ObjectRenderer.Shaders." + name))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
