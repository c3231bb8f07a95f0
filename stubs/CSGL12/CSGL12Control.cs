// Stand-in for the CSGL12 OpenGL user control: it opens no OpenGL context and raises OpenGLStarted before the first paint.
using System;
using System.Windows.Forms;

namespace CSGL12
{
	/// <summary>
	/// Control that the renderer draws on. It hands out one GL whose calls draw nothing.
	/// </summary>
	public class CSGL12Control : UserControl
	{
		public delegate void DelegateOpenGLStarted(CSGL12Control c);

		/// <summary>
		/// Raised once, when the window exists and before the first Paint.
		/// </summary>
		public event DelegateOpenGLStarted OpenGLStarted;

		private readonly GL gl = new GL();
		private bool started;

		public GL GetGL()
		{
			return gl;
		}

		public IntPtr GetHDC()
		{
			return Handle;
		}

		private void RaiseOpenGLStarted()
		{
			if (!started)
			{
				started = true;
				if (OpenGLStarted != null)
				{
					OpenGLStarted(this);
				}
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			RaiseOpenGLStarted();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			RaiseOpenGLStarted();
			base.OnPaint(e);
		}
	}
}
