/*
 * Supplies the normalInspect vertex and fragment sources from RendererResources to ShaderProgram,
 * whose constructor compiles, links and looks up uniforms for them as soon as an instance is
 * created.
 */
using System.Windows.Forms;

using CSGL12;

namespace EvviRex.ObjectRenderer 
{
    class NormalInspectShaderProgram : ShaderProgram
    {
        #region Constructor

        public NormalInspectShaderProgram(CSGL12.GL gl)
            : base(gl)
        {
        }

        #endregion

        #region ShaderProgram Methods

        public override string GetVertexShaderCode()
        {
            return(RendererResources.normalInspect_vert);
        }

        public override string GetFragmentShaderCode()
        {
            return (RendererResources.normalInspect_frag);
        }

        #endregion
    }
}
