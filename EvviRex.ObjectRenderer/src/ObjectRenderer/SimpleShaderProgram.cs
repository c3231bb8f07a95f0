/*
 * Supplies the simple vertex and fragment sources from RendererResources to ShaderProgram, whose
 * constructor compiles, links and looks up uniforms for them when an instance is created.
 */
using System.Windows.Forms;

using CSGL12;

namespace EvviRex.ObjectRenderer 
{
    class SimpleShaderProgram : ShaderProgram
    {
        #region Constructor

        public SimpleShaderProgram(CSGL12.GL gl)
            : base(gl)
        {
        }

        #endregion

        #region ShaderProgram Methods

        public override string GetVertexShaderCode()
        {
            return(RendererResources.simple_vert);
        }

        public override string GetFragmentShaderCode()
        {
            return (RendererResources.simple_frag);
        }

        #endregion
    }
}
