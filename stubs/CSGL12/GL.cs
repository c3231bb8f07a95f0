// Stand-in for the CSGL12 GL class (the OpenGL entry points): the calls draw nothing, hand out valid handles and report success.
using System;
using System.Collections.Generic;
using System.Text;

namespace CSGL12
{
	/// <summary>
	/// OpenGL calls of the renderer. Textures, shaders and programs get fresh handles, shader and
	/// program status queries report success.
	/// </summary>
	public class GL
	{
		/// <summary>
		/// Unlike OpenGL, glGetShaderiv and glGetProgramiv here always report compile and link
		/// success, and every other query, such as GL_INFO_LOG_LENGTH, gives 0.
		/// </summary>
		public const int GL_VERTEX_SHADER = 0x8B31;
		public const int GL_FRAGMENT_SHADER = 0x8B30;
		public const int GL_COMPILE_STATUS = 0x8B81;
		public const int GL_LINK_STATUS = 0x8B82;
		public const int GL_INFO_LOG_LENGTH = 0x8B84;

		private int lastHandle;
		private readonly Dictionary<string, int> uniformLocations = new Dictionary<string, int>();

		// Kept for CSGL12Support, which writes the viewport filled with the clear colour.
		internal int ViewportWidth = 1;
		internal int ViewportHeight = 1;
		internal float[] ClearColor = { 0f, 0f, 0f, 0f };

		internal GL()
		{
		}

		private int NewHandle()
		{
			return ++lastHandle;
		}

		public int glCreateShader(int type)
		{
			return NewHandle();
		}

		public int glCreateProgram()
		{
			return NewHandle();
		}

		public void glGenTextures(int n, int[] textures)
		{
			for (int i = 0; i < n; i++)
			{
				textures[i] = NewHandle();
			}
		}

		public void glDeleteTextures(int n, int[] textures)
		{
		}

		public void glBindTexture(int target, int texture)
		{
		}

		public void glUseProgram(int program)
		{
		}

		/// <summary>
		/// Every name gets its own location in a program; a program that is not valid has none (-1).
		/// </summary>
		public int glGetUniformLocation(int program, string name)
		{
			if (program <= 0)
			{
				return -1;
			}
			string key = program + ":" + name;
			int location;
			if (!uniformLocations.TryGetValue(key, out location))
			{
				location = uniformLocations.Count;
				uniformLocations.Add(key, location);
			}
			return location;
		}

		public void glGetShaderiv(int shader, int pname, int[] parameters)
		{
			parameters[0] = pname == GL_COMPILE_STATUS ? 1 : 0;
		}

		public void glGetProgramiv(int program, int pname, int[] parameters)
		{
			parameters[0] = pname == GL_LINK_STATUS ? 1 : 0;
		}

		public void glGetShaderInfoLog(int shader, int maxLength, ref int length, StringBuilder infoLog)
		{
			length = 0;
		}

		public void glGetProgramInfoLog(int program, int maxLength, ref int length, StringBuilder infoLog)
		{
			length = 0;
		}

		public string glGetString(int name)
		{
			switch (name)
			{
				case GLconst.GL_VENDOR: return "CSGL12 stand-in";
				case GLconst.GL_RENDERER: return "no rendering";
				case GLconst.GL_VERSION: return "2.0";
				default: return "";
			}
		}

		public int glGetError()
		{
			return GLconst.GL_NO_ERROR;
		}

		/// <summary>
		/// The array is left untouched, unlike OpenGL, which fills it with the queried values.
		/// </summary>
		public void glGetFloatv(int pname, float[] parameters)
		{
		}

		public void glViewport(int x, int y, int width, int height)
		{
			ViewportWidth = Math.Max(1, width);
			ViewportHeight = Math.Max(1, height);
		}

		public void glClearColor(float red, float green, float blue, float alpha)
		{
			ClearColor = new float[] { red, green, blue, alpha };
		}

		public void glShaderSource(int shader, int count, string[] source, int[] length) { }
		public void glCompileShader(int shader) { }
		public void glAttachShader(int program, int shader) { }
		public void glLinkProgram(int program) { }
		public void glUniform1f(int location, float v0) { }
		public void glUniform1i(int location, int v0) { }
		public void glUniform3f(int location, float v0, float v1, float v2) { }
		public void glUniform4f(int location, float v0, float v1, float v2, float v3) { }
		public void glActiveTexture(int texture) { }
		public void glTexImage2D(int target, int level, int internalFormat, int width, int height, int border, int format, int type, byte[] pixels) { }
		public void glTexParameterf(int target, int pname, float param) { }
		public void glTexParameteri(int target, int pname, int param) { }
		public void glClear(int mask) { }
		public void glEnable(int cap) { }
		public void glDisable(int cap) { }
		public void glEnableClientState(int array) { }
		public void glDisableClientState(int array) { }
		public void glVertexPointer(int size, int type, int stride, double[] pointer) { }
		public void glNormalPointer(int type, int stride, double[] pointer) { }
		public void glTexCoordPointer(int size, int type, int stride, double[] pointer) { }
		public void glDrawArrays(int mode, int first, int count) { }
		public void glBegin(int mode) { }
		public void glEnd() { }
		public void glVertex3d(double x, double y, double z) { }
		public void glVertex3i(int x, int y, int z) { }
		public void glTexCoord2d(double s, double t) { }
		public void glAlphaFunc(int func, float reference) { }
		public void glBlendFunc(int sfactor, int dfactor) { }
		public void glDepthFunc(int func) { }
		public void glDepthMask(byte flag) { }
		public void glCullFace(int mode) { }
		public void glFrontFace(int mode) { }
		public void glPolygonMode(int face, int mode) { }
		public void glPolygonOffset(float factor, float units) { }
		public void glPointSize(float size) { }
		public void glShadeModel(int mode) { }
		public void glMatrixMode(int mode) { }
		public void glLoadIdentity() { }
		public void glLoadMatrixf(float[] m) { }
		public void glMultMatrixd(double[] m) { }
		public void glPushMatrix() { }
		public void glPopMatrix() { }
		public void glTranslated(double x, double y, double z) { }
		public void glRotated(double angle, double x, double y, double z) { }
		public void glScaled(double x, double y, double z) { }
		public void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar) { }
		public void gluPerspective(double fovy, double aspect, double zNear, double zFar) { }
		public void wglSwapBuffers(IntPtr hdc) { }
	}
}
