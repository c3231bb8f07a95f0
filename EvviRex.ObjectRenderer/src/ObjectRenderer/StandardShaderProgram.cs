/*
 * Supplies the standard vertex and fragment sources from RendererResources to ShaderProgram, whose
 * constructor compiles, links and looks up uniforms for them when an instance is created.
 */
using System.Windows.Forms;

using CSGL12;

namespace EvviRex.ObjectRenderer 
{
    public class StandardShaderProgram : ShaderProgram
    {
        #region Constructor

        public StandardShaderProgram(CSGL12.GL gl) : base(gl)
        {
        }

        #endregion

        #region ShaderProgram Methods

        public override string GetVertexShaderCode()
        {
            return(RendererResources.standard_vert);
        }

        public override string GetFragmentShaderCode()
        {
            return (RendererResources.standard_frag);
        }

        #endregion
    }
}
