/*
 * Builds a GLSL program from a vertex and fragment source pair that a subclass supplies, records
 * the uniform locations it exposes, and sets uniform values by name. All the work happens in the
 * constructor: both shaders are compiled, they are linked only if both compiled, and then a fixed
 * list of uniform names is looked up. A failed compile or link leaves the program handle at -1 and
 * adds every line of the GL info log to the error list and to the log event, so callers should
 * check HasErrors or GetErrors after construction. glUniform calls act on the program currently in
 * use, so the setters only take effect between Use and Unuse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using CSGL12;
using EvviRex.Interfaces;

namespace EvviRex.ObjectRenderer 
{
    public abstract class ShaderProgram : TransmitEventLogMessage
    {
        #region Variables

        /// <summary>
        /// Maps uniform name to GL location; it holds only names whose location was not -1.
        /// </summary>
        private readonly Dictionary<string, int> uniformLocs;
        private readonly CSGL12.GL m_gl;
        /// <summary>
        /// Linked GL program handle, or -1 when either shader failed to compile or linking failed.
        /// </summary>
        private int program;
        /// <summary>
        /// Log lines gathered from every failed compile and link step of this instance.
        /// </summary>
        private List<string> errorList;

        #endregion

        #region Constructor

        public ShaderProgram(CSGL12.GL gl)
        {
            m_gl = gl;
            uniformLocs = new Dictionary<string, int>();
            errorList = new List<string>();
            // Registration comes before any shader is compiled.
            EventDistributor.Instance.RegisterComponent(this);
            int vertexShader = InitializeVertexShader();
            int fragShader = InitializeFragmentShader();
            // A -1 from either compile step skips linking, so HasErrors reports compile failures
            // as well as link failures.
            if (vertexShader != -1 && fragShader != -1)
            {
                Createprogram(vertexShader, fragShader);
            }
            else
            {
                program = -1;
            }
            // Runs even when program is -1; any lookup that returns -1 is simply not stored.
            InitializeShaderUniforms();
        }

        #endregion

        #region EventLogMessage Declarations
        private event EventLogMessage logMessageHandler;
        /// <summary>
        /// Copying the delegate to a local means a handler removed on another thread after the null
        /// check cannot turn it null before the call.
        /// </summary>
        private void RaiseLogEvent(String message, EventLogLevel level)
        {
            EventLogMessage handler = logMessageHandler;
            if (handler != null)
                handler(message, "ShaderProgram", DateTime.Now, level);
        }
        public event EventLogMessage EventLogMessage
        {
            // Synchronized add and remove lock on this instance, so concurrent subscriptions do
            // not lose each other's handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                logMessageHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                logMessageHandler -= value;
            }
        }
        #endregion

        #region Destructor

        /// <summary>
        /// Removes this instance from EventDistributor when the garbage collector finalizes it.
        /// </summary>
        ~ShaderProgram()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        #endregion

        #region ShaderProgram Methods

        public bool HasErrors()
        {
            return (program == -1);
        }

        /// <summary>
        /// Returns the field itself, so later errors show up in a list obtained earlier.
        /// </summary>
        public List<String> GetErrors()
        {
            return (errorList);
        }

        public void Use()
        {
            m_gl.glUseProgram(program);
        }

        public void Unuse()
        {
            // Program 0 means no program object is in use.
            m_gl.glUseProgram(0);
        }

        private int InitializeVertexShader()
        {
            int shader = m_gl.glCreateShader(GL.GL_VERTEX_SHADER);
            String[] vertexShaderCode = new String[1];
            vertexShaderCode[0] = GetVertexShaderCode();
            m_gl.glShaderSource(shader, 1, vertexShaderCode, null);
            m_gl.glCompileShader(shader);
            // The shader handle is replaced by -1 when compilation failed; the constructor uses -1
            // to decide whether to link.
            shader = CheckShaderCompileStatus(shader);
            return (shader);
        }

        public abstract String GetVertexShaderCode();

        private int InitializeFragmentShader()
        {
            int shader = m_gl.glCreateShader(GL.GL_FRAGMENT_SHADER);
            String[] fragShaderCode = new String[1];
            fragShaderCode[0] = GetFragmentShaderCode();
            m_gl.glShaderSource(shader, 1, fragShaderCode, null);
            m_gl.glCompileShader(shader);
            shader = CheckShaderCompileStatus(shader);
            return (shader);
        }

        public abstract String GetFragmentShaderCode();

        private void Createprogram(int vertexShader, int fragShader)
        {
            program = m_gl.glCreateProgram();
            m_gl.glAttachShader(program, vertexShader);
            m_gl.glAttachShader(program, fragShader);
            m_gl.glLinkProgram(program);
            // After this, program is either the linked handle or -1.
            program = CheckprogramStatus(program, GL.GL_LINK_STATUS);
            if(program == -1)
            {
                return;
            }
        }

        /// <summary>
        /// Names the linked shaders do not declare, or that are not active, come back as -1 and are
        /// skipped, so one list serves every subclass and the setters silently ignore uniforms a
        /// given shader lacks.
        /// </summary>
        private void InitializeShaderUniforms()
        {
            AddUniform("uDoLightCalculations", program);
            AddUniform("uBlendColorAndTexture", program);

            AddUniform("uLightDirectionEC", program);

            AddUniform("uAmbientColor", program);
            AddUniform("uDiffuseColor", program);
            AddUniform("uSpecularColor", program);
            AddUniform("uSpecularPower", program);

            AddUniform("uHasDiffuseTexture", program);
            AddUniform("uDiffuseTexture", program);

            AddUniform("uHasDetailTexture", program);
            AddUniform("uDetailTexture", program);
            AddUniform("uDetailTextureScale", program);

            AddUniform("uHasBumpTexture", program);
            AddUniform("uBumpTexture", program);
            AddUniform("uBumpTextureScale", program);

            AddUniform("uHasSpecularTexture", program);
            AddUniform("uSpecularTexture", program);
            AddUniform("uSpecularMapPowerScale", program);

            AddUniform("uHasEnvTexture", program);
            AddUniform("uEnvTexture", program);
            AddUniform("uReflectionScale", program);
            AddUniform("uBlendEnvironmentBySpecularAlpha", program);
            AddUniform("uBlendEnvironmentByInverseBaseAlpha", program);

            AddUniform("uHasEmissiveTexture", program);
            AddUniform("uEmissiveTexture", program);
            AddUniform("uEmissiveMode", program);
            AddUniform("uNightMode", program);

            AddUniform("uHasFresnelTexture", program);
            AddUniform("uFresnelTexture", program);
            AddUniform("uFresnelDiffuse", program);
            AddUniform("uFresnelSpecular", program);
            AddUniform("uFresnelReflection", program);

            AddUniform("uAssumeVerticalNormal", program);

            AddUniform("uDoubleSided", program);

            AddUniform("uBlendDiffuseByBaseAlpha", program);
            AddUniform("uBlendDiffuseByInverseSpecularAlpha", program);
        }

        private int CheckShaderCompileStatus(int shader)
        {
            int[] compiled = new int[1];
            int[] logLength = new int[1];
            m_gl.glGetShaderiv(shader, GL.GL_COMPILE_STATUS, compiled);
            if(compiled[0] == 0)
            {
                m_gl.glGetShaderiv(shader, GL.GL_INFO_LOG_LENGTH, logLength);
                // The log buffer is sized from GL_INFO_LOG_LENGTH so the whole message fits.
                StringBuilder log = new StringBuilder(logLength[0]);
                int l = 0;
                m_gl.glGetShaderInfoLog(shader, logLength[0], ref l, log);
                PrintErrorLog(log);
                shader = -1;
            }
            return shader;
        }

        private int CheckprogramStatus(int program, int checkFor)
        {
            int[] linked = new int[1];
            int[] logLength = new int[1];
            // checkFor is the status to query; Createprogram passes GL_LINK_STATUS.
            m_gl.glGetProgramiv(program, checkFor, linked);
            if (linked[0] == 0)
            {
                m_gl.glGetProgramiv(program, GL.GL_INFO_LOG_LENGTH, logLength);
                StringBuilder log = new StringBuilder(logLength[0]);
                int l = 0;
                m_gl.glGetProgramInfoLog(program, logLength[0], ref l, log);
                PrintErrorLog(log);
                program = -1;
            }
            return program;
        }

        public void AddUniform(string name, int program)
        {
            int loc = m_gl.glGetUniformLocation(program, name);
            if(loc != -1)
            {
                // Dictionary.Add throws ArgumentException if the same name is added twice with a
                // valid location.
                uniformLocs.Add(name, loc);
            }
        }

        public void SetFloatValue(string name, double val)
        {
            if(uniformLocs.ContainsKey(name))                
            {
                // Doubles are narrowed to float with Convert.ToSingle, so precision beyond single
                // is lost.
                m_gl.glUniform1f(uniformLocs[name], Convert.ToSingle(val));
            }
        }        

        public void SetFloat3Values(string name, double val1, double val2, double val3)
        {
            if (uniformLocs.ContainsKey(name))
            {
                m_gl.glUniform3f(uniformLocs[name], 
                    Convert.ToSingle(val1), 
                    Convert.ToSingle(val2), 
                    Convert.ToSingle(val3));
            }
        }       
        
        public void SetFloat4Values(string name, double val1, double val2, double val3, double val4)
        {
            if (uniformLocs.ContainsKey(name))
            {
                m_gl.glUniform4f(uniformLocs[name], 
                    Convert.ToSingle(val1), 
                    Convert.ToSingle(val2), 
                    Convert.ToSingle(val3),
                    Convert.ToSingle(val4));
            }
        }

        /// <summary>
        /// Also used for sampler uniforms, where val is the texture unit index.
        /// </summary>
        public void SetIntValue(string name, int val)
        {
            if (uniformLocs.ContainsKey(name))
            {
                m_gl.glUniform1i(uniformLocs[name], val);
            }
        }             

        private void PrintErrorLog(StringBuilder log)
        {
            // Splitting on each newline character separately means a Windows log "a\r\nb" yields
            // "a", "", "b", and the empty entry is reported too.
            String[] lines = log.ToString().Split(Environment.NewLine.ToCharArray());
            foreach(String line in lines)
            {
                // Each line is both raised as an Error log event tagged "ShaderProgram" and kept
                // for GetErrors.
                RaiseLogEvent(line, EventLogLevel.Error);
                errorList.Add(line);
            }
        }

        #endregion
    }
}
