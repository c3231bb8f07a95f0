/*
 * Supplies the vertex and fragment shader source text for a ShaderProgram from strings on
 * RendererResources, passing the GL context to the base constructor.
 */
namespace EvviRex.ObjectRenderer
{
    using CSGL12;

    class TexMapInspectShaderProgram : ShaderProgram
    {
        public TexMapInspectShaderProgram(GL gl)
            : base(gl)
        {
        }

        public override string GetVertexShaderCode()
        {
            return RendererResources.texMapInspect_vert;
        }

        public override string GetFragmentShaderCode()
        {
            return RendererResources.texMapInspect_frag;
        }
    }
}
