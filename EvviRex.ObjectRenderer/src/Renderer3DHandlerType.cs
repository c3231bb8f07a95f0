using System;
using System.Collections.Generic;
using System.IO;
using EvviRexBasicTypes;
using EvviRexObjectModel;
using GRV11;
using System.Drawing.Imaging;
using EvviRexBasicOperation;

namespace EvviRex
{
	/// <summary>
	/// Holds the view state and the per-model vertex arrays and display lists, and draws the loaded
	/// ObjectModel through the GR context handed over in OpenGLStarted.
	/// </summary>
	public class Renderer3DHandlerType
	{
		#region Events
		public delegate void EventLogMessageHandler(EventLogArgs logMessage);
		#endregion

		#region Fields
		/// <summary>
		/// Maps a texture file name to its GL texture id. It is kept across model loads of the same
		/// file path and pruned in LoadTextures, so a key is never uploaded twice.
		/// </summary>
		private Dictionary<string, int> textureDict = new Dictionary<string, int>();
		private EventLogMessageHandler mEventHandler;
		private GR gr;
		private GRControl grControl;
		private ObjectModel mObject;
		private Renderer3DSetting setting = new Renderer3DSetting();
		private int mActiveLOD = 100;
		private Material mHighlightedMaterial;
		private AttachedObject mHighlightedAttachedObject;
		private double mTime;
		private bool firstMouse = true;
		private float rotx = 285;
		private float rotz = 330;
		private Vector3d tran = new Vector3d(0.0d, 0.0d, 0.0d);
		private float zoom = 1000.0f;
		private float zoom_orig = 1000.0f;
		private float lastX, lastY;

		// the following are used for the new rendering mode:

		/// <summary>
		/// contains the 3d coordinates of all the vertices in the object
		/// </summary>
		private double[] mVertexArray;
		/// <summary>
		/// contains the normals for each vertice in the object
		/// </summary>
		private double[] mNormalArray;
		/// <summary>
		/// contains the u-v coordinate mapping for each vertice
		/// </summary>
		private double[] mTextureCoordinateArray;
		/// <summary>
		/// contains the vertice lines of the normals
		/// </summary>
		private double[] mDrawNormalArray;
		/// <summary>
		/// contains the partindex offset to the vertice array
		/// </summary>
		private int[] mPartIndex;
		/// <summary>
		/// start of display list
		/// </summary>
		private Int32 displayListStart = 0;
		#endregion

		#region Events
		/// <summary>
		/// Occurs the renderer raises a log message event.
		/// </summary>
		public event EventLogMessageHandler OnLogMessage
		{
			add
			{
				lock (this)
				{
					mEventHandler += value;
				}
			}
			remove
			{
				lock (this)
				{
					mEventHandler -= value;
				}
			}
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Mouse wheel event, handling zooming.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseWheel(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// One wheel notch reports a Delta of 120, so each notch moves the zoom by 5% of
			// zoom_orig times ZoomScale. For example, with zoom_orig 1000 and ZoomScale 1, one
			// notch forward subtracts 50. Nothing clamps the result, so zoom can reach zero or go
			// negative.
			zoom -= zoom_orig * (setting.ZoomScale * 0.05f * (float)e.Delta / 120.0f);
			Paint(sender, null);
		}

		/// <summary>
		/// Mouse move event, handling rotating with the left button, and panning with the right button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseMove(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (sender == null)
				return;
			if (!(sender is GRControl))
				return;
			GRControl got = sender as GRControl;
			Transformation t;
			Vector3d p, q;

			System.Drawing.Point pt = got.PointToClient(System.Windows.Forms.Cursor.Position);
			float x = (float)pt.X;
			// This reads the cursor position a second time, so x and y can come from two different
			// samples.
			float y = (float)got.PointToClient(System.Windows.Forms.Cursor.Position).Y;
			// On the first move after a view reset there is no previous point, so the offset is
			// forced to zero instead of jumping from the stale lastX and lastY.
			if (firstMouse == true)
			{
				lastX = x;
				lastY = y;
			}
			float xoffset = x - lastX;
			float yoffset = y - lastY;
			lastX = x;
			lastY = y;
			firstMouse = false;
			if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
			{
				rotx += 0.5f * yoffset;
				rotz += 0.5f * xoffset;
				// These checks wrap each angle back into the range -180 to 180. One step is enough
				// because a single move changes an angle by only half the pixel offset.
				if (rotx > 180.0f)
				    rotx -= 360.0f;
			    if (rotx < -180.0f)
			        rotx += 360.0f;
			    if (rotz > 180.0f)
			        rotz -= 360.0f;
			    if (rotz < -180.0f)
			        rotz += 360.0f;
				Paint(sender, null);
			}
			else if ((e.Button & System.Windows.Forms.MouseButtons.Right) == System.Windows.Forms.MouseButtons.Right) //pan
			{
				t = new Transformation();
				t.SetRotationByAxis(rotx, 0, rotz);
				// Row 0 and row 1 of the current rotation matrix are the screen's right and up
				// directions in model space. Panning along them makes the model follow the mouse
				// whatever the view angle.
				p = new Vector3d(t.Matrix.Data[0, 0], t.Matrix.Data[0, 1], t.Matrix.Data[0, 2]);
				q = new Vector3d(t.Matrix.Data[1, 0], t.Matrix.Data[1, 1], t.Matrix.Data[1, 2]);
				// Screen y grows downward, so yoffset is subtracted to pan upward when the mouse
				// moves up.
				tran += 0.25f * setting.PanScale * (p * xoffset - q * yoffset);
				Paint(sender, null);
			}
		}

		/// <summary>
		/// Keyboard event, handling zooming.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void KeyPress(Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '=')
			{
				zoom -= zoom_orig * (setting.ZoomScale * 0.05f);
				Paint(sender, null);
			}
			else if (e.KeyChar == '-')
			{
				zoom += zoom_orig * (setting.ZoomScale * 0.05f);
				Paint(sender, null);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the grcontrol contents that should be rendered in a tabpage.
		/// </summary>
		public GRControl GRControl
		{
			get { return grControl; }
		}

		/// <summary>
		/// Sets the active LOD mesh. Currently set to 100.
		/// </summary>
		public int LOD
		{
			set { mActiveLOD = value; }
		}

		/// <summary>
		/// Sets the object model to render.
		/// </summary>
		public ObjectModel ObjectModel
		{
			set
			{
				// The settings are reloaded here because ProcessObjectModel below reads RenderMode
				// and the colours while it compiles the display lists.
				setting = new Renderer3DSetting();
				
				// Clear the texture dictionary only when the object is not the currently
				// loaded one, or when it is null.
				if (value == null || (mObject != null && mObject.FilePath != value.FilePath))
					ClearTextureDict();
				
				// mObject must be set before ProcessObjectModel, because texture loading, the
				// arrays and the display lists all read it.
				mObject = value;
				ProcessObjectModel();
			}
		}

		/// <summary>
		/// Sets the time for the rendering, in the range 0 to 1.
		/// </summary>
		public double Time
		{
			set { mTime = value; }
			get { return mTime; }
		}
		#endregion

		/// <summary>
		/// The material is compared by reference in SetColors, so only this exact instance is drawn
		/// red.
		/// </summary>
		public void SetHighlightedMaterial(Material mat)
		{
			mHighlightedMaterial = mat;
		}

		public void SetHighlightedAttachedObject(AttachedObject ao)
		{
			mHighlightedAttachedObject = ao;
		}

		/// <summary>
		/// Draws the axes symbol in the top left corner.
		/// </summary>
		private void DrawAxesSymbol()
		{
			float[] color = new float[4];

			color[0] = 1.0f;
			color[1] = 0.0f;
			color[2] = 0.0f;
			color[3] = 0.5f;
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
			gr.glBegin(GR.GL_LINES);
			gr.glVertex3i(0, 0, 0);
			gr.glVertex3i(1, 0, 0);
			gr.glEnd();

			color[0] = 0.0f;
			color[1] = 1.0f;
			color[2] = 0.0f;
			color[3] = 0.5f;
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
			gr.glBegin(GR.GL_LINES);
			gr.glVertex3i(0, 0, 0);
			gr.glVertex3i(0, 1, 0);
			gr.glEnd();

			color[0] = 0.0f;
			color[1] = 0.0f;
			color[2] = 1.0f;
			color[3] = 0.5f;
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
			gr.glBegin(GR.GL_LINES);
			gr.glVertex3i(0, 0, 0);
			gr.glVertex3i(0, 0, 1);
			gr.glEnd();
		}

		/// <summary>
		/// Draws the coordinate grid.
		/// </summary>
		private void DrawGrid()
		{
			int range = setting.GridSize / 2;
			float[] color = new float[4];
			color[0] = (float)setting.GridColor.R / 255.0f;
			color[1] = (float)setting.GridColor.G / 255.0f;
			color[2] = (float)setting.GridColor.B / 255.0f;
			color[3] = 0.5f;
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
			gr.glBegin(GR.GL_LINES);
			for (int i = -range; i <= range; i += setting.GridStep)
			{
				if (i != 0)
				{
					gr.glVertex3i(i, -range, 0);
					gr.glVertex3i(i, range, 0);
					gr.glVertex3i(-range, i, 0);
					gr.glVertex3i(range, i, 0);
				}
			}
			gr.glEnd();

			color[0] = (float)setting.GridOriginColor.R / 255.0f;
			color[1] = (float)setting.GridOriginColor.G / 255.0f;
			color[2] = (float)setting.GridOriginColor.B / 255.0f;
			color[3] = 0.5f;
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
			gr.glBegin(GR.GL_LINES);
			gr.glVertex3i(0, -range, 0);
			gr.glVertex3i(0, range, 0);
			gr.glVertex3i(-range, 0, 0);
			gr.glVertex3i(range, 0, 0);
			gr.glEnd();
		}

		/// <summary>
		/// Draws the normals.
		/// </summary>
		/// <param name="p"></param>
		private void DrawNormals(ModelPart p)
		{
			float[] color = new float[4];
			
			color[0] = (float)setting.NormalColor.R / 255.0f;
			color[1] = (float)setting.NormalColor.G / 255.0f;
			color[2] = (float)setting.NormalColor.B / 255.0f;
			color[3] = 1.0f;
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
			gr.glEnableClientState(GR.GL_VERTEX_ARRAY);
			gr.glVertexPointer(3, GR.GL_DOUBLE, 0, mDrawNormalArray);
			// The normal array holds two vertices per model vertex, so the part's start is
			// doubled. The count is three vertices per triangle times two, which gives six per
			// triangle.
			gr.glDrawArrays(GR.GL_LINES, mPartIndex[mObject.ModelPartList.IndexOf(p)] * 2, p.TriangleList.Count * 6);
			gr.glDisableClientState(GR.GL_VERTEX_ARRAY);
		}

		// new method for drawing the object
		private void DrawObject(ModelPart mPart)
		{
			SetTextures(mPart.Material);
			SetColors(mPart.Material);
			gr.glEnableClientState(GR.GL_VERTEX_ARRAY);
			if (setting.RenderMode != RenderMode.Lines)
				gr.glEnableClientState(GR.GL_NORMAL_ARRAY);

			// Texture coordinates are only enabled in textured mode, and the same condition is
			// used again for the pointer and for the disable, so the client state stays balanced.
			if (mPart.Material != null && mPart.Material.HasTextures() && setting.RenderMode == RenderMode.TexturedFaces)
				gr.glEnableClientState(GR.GL_TEXTURE_COORD_ARRAY);
			gr.glVertexPointer(3, GR.GL_DOUBLE, 0, mVertexArray);
			if (setting.RenderMode != RenderMode.Lines)
				gr.glNormalPointer(GR.GL_DOUBLE, 0, mNormalArray);
			if (mPart.Material != null && mPart.Material.HasTextures() && setting.RenderMode == RenderMode.TexturedFaces)
				gr.glTexCoordPointer(2, GR.GL_DOUBLE, 0, mTextureCoordinateArray);
			// mPartIndex stores a vertex index, not a double offset. That is what glDrawArrays
			// expects as its first argument.
			gr.glDrawArrays(GR.GL_TRIANGLES, mPartIndex[mObject.ModelPartList.IndexOf(mPart)], mPart.TriangleList.Count * 3);
			gr.glDisableClientState(GR.GL_VERTEX_ARRAY);
			if (setting.RenderMode != RenderMode.Lines)
				gr.glDisableClientState(GR.GL_NORMAL_ARRAY);
			if (mPart.Material != null && mPart.Material.HasTextures() && setting.RenderMode == RenderMode.TexturedFaces)
				gr.glDisableClientState(GR.GL_TEXTURE_COORD_ARRAY);
			// unbind the texture for non-textured surfaces
			gr.glBindTexture(GR.GL_TEXTURE_2D, -1);
		}

		/// <summary>
		/// Sets texture for given material
		/// </summary>
		/// <param name="mMaterial"></param>
		private void SetTextures(Material mMaterial)
		{
			// Disable textures by default.
			gr.glDisable(GR.GL_TEXTURE_2D);

			// Only set textures when we're in the appropriate rendering mode.
			if (mMaterial != null && mMaterial.HasTextures() && setting.RenderMode == RenderMode.TexturedFaces)
			{
				// The material reports textures, so Texture is taken as non-null on the night
				// branch, where it is dereferenced before any null check.
				Texture mtex = mMaterial.Texture;
				if (setting.RenderTime == RenderTime.Day)
				{
					if (mtex != null)
					{
						// Find the single texture.
						int glTextureID = textureDict[mtex.FileName];
						gr.glBindTexture(GR.GL_TEXTURE_2D, glTextureID);
						gr.glEnable(GR.GL_TEXTURE_2D);
					}
				}
				else
				{
					// First try to find the lightmap.
					if (mtex.HasSubTexture(Texture.TextureType.Lightmap))
					{
						// Found the lightmap texture, apply it. Note that the order of lightmap and sub textures matters,
						// we found that you'll normally find a list of sub textures and then a lightmap, and the lightmap
						// has to be the last texture to be drawn.
						int glTextureID = textureDict[mtex.GetSubTexture(Texture.TextureType.Lightmap)];
						gr.glBindTexture(GR.GL_TEXTURE_2D, glTextureID);
						gr.glEnable(GR.GL_TEXTURE_2D);
					}
					else if (mtex != null)
					{
						// Only found the single texture.
						int glTextureID = textureDict[mtex.FileName];
						gr.glBindTexture(GR.GL_TEXTURE_2D, glTextureID);
						gr.glEnable(GR.GL_TEXTURE_2D);
					}
				}
			}
		}

		/// <summary>
		/// Sets color for given material
		/// </summary>
		/// <param name="mMaterial"></param>
		private void SetColors(Material mMaterial)
		{
			float[] color = new float[4];
			float[] color2 = new float[4];
			float[] color3 = new float[4];
			float[] color4 = new float[4];
			// The same variable is reused for the specular lookup below. When the material is null
			// it stays null, so both diffuse and specular fall back to black.
			Color c = null;
			
			// If the material is null then use the sceene color instead.
			if (mMaterial != null)
				c = mMaterial.Find(Color.colorType.Diffuse);
			if (c != null)
			{
				// The highlight colour wins over both texture white and the diffuse colour, but
				// only while the HighlightMaterial setting is on.
				if (mMaterial == mHighlightedMaterial && setting.HighlightMaterial)
				{
					color[0] = 1.0f;
					color[1] = 0.0f;
					color[2] = 0.0f;
					color[3] = 1.0f;
					color2[0] = 1.0f;
					color2[1] = 0.0f;
					color2[2] = 0.0f;
					color2[3] = 1.0f;
				}
				else if (!mMaterial.HasTextures())
				{
					color[0] = (float)c.r;
					color[1] = (float)c.g;
					color[2] = (float)c.b;
					color[3] = (float)c.a;
					color2[0] = (float)c.r;
					color2[1] = (float)c.g;
					color2[2] = (float)c.b;
					color2[3] = (float)c.a;
				}
				else
				{
					// Textured materials use white, so that GL's default modulate mode shows the
					// texture colours unchanged.
					color[0] = 1.0f;
					color[1] = 1.0f;
					color[2] = 1.0f;
					color[3] = 1.0f;
					color2[0] = 1.0f;
					color2[1] = 1.0f;
					color2[2] = 1.0f;
					color2[3] = 1.0f;
				}
			}
			else
			{
				color[0] = 0.0f;
				color[1] = 0.0f;
				color[2] = 0.0f;
				color[3] = 1.0f;
				color2[0] = 0.0f;
				color2[1] = 0.0f;
				color2[2] = 0.0f;
				color2[3] = 1.0f;
			}

			if (mMaterial != null)
				c = mMaterial.Find(Color.colorType.Specular);
			if (c != null)
			{
				color3[0] = (float)c.r;
				color3[1] = (float)c.g;
				color3[2] = (float)c.b;
				color3[3] = (float)c.a;
			}
			else
			{
				color3[0] = 0.0f;
				color3[1] = 0.0f;
				color3[2] = 0.0f;
				color3[3] = 1.0f;
			}
			
			// Textured parts glow at a quarter of full brightness at night, so that the
			// lightmapped surfaces stay visible under the dim night light.
			if (setting.RenderTime == RenderTime.Night && mMaterial != null && mMaterial.HasTextures())
			{
				color4[0] = 0.25f;
				color4[1] = 0.25f;
				color4[2] = 0.25f;
				color4[3] = 1.0f;
			}
			else
			{
				color4[0] = 0.0f;
				color4[1] = 0.0f;
				color4[2] = 0.0f;
				color4[3] = 1.0f;
			}

			gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT, color2);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_DIFFUSE, color);
			gr.glMaterialfv(GR.GL_FRONT, GR.GL_SPECULAR, color3);

			if (setting.RenderMode != RenderMode.Lines)
			{
				gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color4);
			}
			else
			{
				// In line mode the diffuse colour is used as emission, so wireframes show their
				// colour without depending on lighting.
				gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
			}
		}

		/// <summary>
		/// Creates OpenGL drawing lists from the object model data by using glGenLists.
		/// </summary>
		private void GenerateDrawingLists()
		{
			// clear the previous list
			gr.glDeleteLists(displayListStart, mObject.ModelPartList.Count * 2);
			// Two lists are made per part: the part itself at index i and its normals at Count +
			// i. RenderModelPart relies on this layout.
			displayListStart = gr.glGenLists(mObject.ModelPartList.Count * 2);
			foreach (ModelPart mPart in mObject.ModelPartList)
			{
				// Object items start at index.
				gr.glNewList(displayListStart + mObject.ModelPartList.IndexOf(mPart), GR.GL_COMPILE_AND_EXECUTE);
				DrawObject(mPart);
				gr.glEndList();
				// Object normals start at count+index.
				gr.glNewList(displayListStart + mObject.ModelPartList.Count + mObject.ModelPartList.IndexOf(mPart), GR.GL_COMPILE_AND_EXECUTE);
				DrawNormals(mPart);
				gr.glEndList();
			}
		}

		/// <summary>
		/// Loads textures from file.
		/// </summary>
		private void LoadTextures()
		{
			// Only load the textures that are used by the current model.
			List<string> mTexUsed = new List<string>();
			foreach (Material mMaterial in mObject.MaterialList)
			{
				if (mMaterial != null)
				{
					if (mMaterial.HasTextures())
					{
						Texture mText = mMaterial.Texture;
						// The name is recorded as in use before the null check on mText, so a null
						// texture here would throw first.
						if (!mTexUsed.Contains(mText.FileName))
							mTexUsed.Add(mText.FileName);
						if (mText != null)
							if (mText.HasSubTexture(Texture.TextureType.Lightmap))
								if (!mTexUsed.Contains(mText.GetSubTexture(Texture.TextureType.Lightmap)))
									mTexUsed.Add(mText.GetSubTexture(Texture.TextureType.Lightmap));
						if (mText != null)
						{
							ReadTexture(mText.FileName);
							if (mText.HasSubTexture(Texture.TextureType.Lightmap))
								ReadTexture(mText.GetSubTexture(Texture.TextureType.Lightmap));
						}
					}
				}
			}

			// Remove textures that are no longer used
			List<string> mRemove = new List<string>();
			// Removal is done in two passes, because removing from textureDict while enumerating
			// it would throw.
			foreach (KeyValuePair<string, int> texture in textureDict)
			{
				if (!mTexUsed.Contains(texture.Key))
				{
					int[] textures = new int[1];
					textures[0] = texture.Value;
					gr.glDeleteTextures(1, textures);
					mRemove.Add(texture.Key);
				}
			}
			foreach (string key in mRemove)
			{
				textureDict.Remove(key);
			}
		}

		private void ClearTextureDict()
		{
			foreach (KeyValuePair<string, int> texture in textureDict)
			{
				int[] textures = new int[1];
				textures[0] = texture.Value;
				gr.glDeleteTextures(1, textures);
			}
			textureDict.Clear();
		}

		/// <summary>
		/// Reads and adds texture to texture-dictionary
		/// </summary>
		/// <param name="mTexture"></param>
		private void ReadTexture(string mTexture)
		{
			bool vcGauge = false;
			GRTexture grTex = new GRTexture();
			// A checkerboard is always created, even when the texture is already cached or loads
			// fine. Its data is only used in the fallback branches.
			grTex.CreateCheckerboardTexture(gr, 256, 256);
			if (!textureDict.ContainsKey(mTexture))
			{
				int[] tmpTex = new int[1];
				tmpTex[0] = -1;
				// A name that starts with "$" and has no extension counts as a virtual cockpit
				// gauge. It is only logged as Info instead of Error.
				if (mTexture.StartsWith("$") && Path.GetExtension(mTexture) == "")
					vcGauge = true;
				TextureImage ti = mObject.GetTextureImage(mTexture);
				gr.glGenTextures(1, tmpTex);
				gr.glBindTexture(GR.GL_TEXTURE_2D, tmpTex[0]);
				if (ti != null)
				{
					// The image bytes are uploaded in BGRA order, and the texture object is stored
					// even if the image failed to load, so lookups in SetTextures still find a
					// key.
					gr.glTexImage2D(GR.GL_TEXTURE_2D, 0, GR.GL_RGBA, ti.Width, ti.Height, 0, GR.GL_BGRA, GR.GL_UNSIGNED_BYTE, ti.Data);
					RaiseLogEvent("Loaded texture: " + mTexture);
					if (!ti.IsSizePowerOfTwo())
						RaiseLogEvent("The size of " + mTexture + " is not a power of 2, this is required by FS", EventLogArgs.EventLogLevel.Error);
				}
				else if (vcGauge)
				{
					gr.glTexImage2D(GR.GL_TEXTURE_2D, 0, GR.GL_RGBA, 256, 256, 0, GR.GL_BGRA, GR.GL_UNSIGNED_BYTE, grTex.GetRGBAData());
					RaiseLogEvent("Can not load VC gauge texture: " + mTexture, EventLogArgs.EventLogLevel.Info);
				}
				else
				{
					gr.glTexImage2D(GR.GL_TEXTURE_2D, 0, GR.GL_RGBA, 256, 256, 0, GR.GL_BGRA, GR.GL_UNSIGNED_BYTE, grTex.GetRGBAData());
					RaiseLogEvent("Failed to load texture: " + mTexture, EventLogArgs.EventLogLevel.Error);
				}
				// Linear filters are set with no mipmaps. With GL's default mipmap minifying
				// filter, a texture that has only level 0 would be incomplete.
				gr.glTexParameteri(GR.GL_TEXTURE_2D, GR.GL_TEXTURE_MIN_FILTER, GR.GL_LINEAR);
				gr.glTexParameteri(GR.GL_TEXTURE_2D, GR.GL_TEXTURE_MAG_FILTER, GR.GL_LINEAR);
				textureDict.Add(mTexture, tmpTex[0]);
			}
		}

		/// <summary>
		/// Saves an image of the OpenGL scene.
		/// </summary>
		/// <param name="filename"></param>
		public void SaveImage(string filename)
		{
			GRSupport.SupportWriteViewportToImageFile(gr, filename, ImageFormat.Jpeg);
		}

		/// <summary>
		/// OpenGL started up, so keep a reference to the GRControl and update the GR reference.
		/// </summary>
		/// <param name="grControl"></param>
		public void OpenGLStarted(GRControl grControl)
		{
			this.grControl = grControl;
			gr = grControl.GetGR();
		}

		/// <summary>
		/// Resets the view. Should be done at least once before first rendering.
		/// </summary>
		public void ResetView()
		{
			zoom = 1000.0f;
			zoom_orig = zoom;
			rotx = 285;
			rotz = 330;
			tran.x = 0.0;
			tran.y = 0.0;
			tran.z = 0.0;
			lastX = 0;
			lastY = 0;
			firstMouse = true;
		}

		/// <summary>
		/// Resets the view based on bounding box values.
		/// </summary>
		/// <param name="bbox"></param>
		public void ResetView(BoundingBox bbox)
		{
			// The camera distance is twice the bounding radius, with a floor of 5, so tiny models
			// are not viewed from inside the near range. zoom_orig then scales later zoom steps to
			// the model size.
			zoom = (float)(bbox.Radius * 2.0);
			if (zoom < 5.0f)
				zoom = 5.0f;
			zoom_orig = zoom;
			rotx = 285;
			rotz = 330;
			// Translating by minus the box centre puts the model's centre at the point the view
			// rotates around.
			tran.x = -(bbox.min.x + bbox.max.x) / 2.0;
			tran.y = -(bbox.min.y + bbox.max.y) / 2.0;
			tran.z = -(bbox.min.z + bbox.max.z) / 2.0;
			firstMouse = true;
		}

		/// <summary>
		/// Paints the contents of the GRControl field (this is an OpenGL object).
		/// </summary>
		/// <param name="e"></param>
		public void Paint(Object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Update the settings, since they might have changed.
			setting = new Renderer3DSetting();

			float backcolorR, backcolorG, backcolorB;
			// Clear the back buffer.
			if (setting.RenderTime == RenderTime.Day)
			{
				backcolorR = (float)setting.BackgroundColorDay.R / 255.0f;
				backcolorG = (float)setting.BackgroundColorDay.G / 255.0f;
				backcolorB = (float)setting.BackgroundColorDay.B / 255.0f;
			}
			else
			{
				backcolorR = (float)setting.BackgroundColorNight.R / 255.0f;
				backcolorG = (float)setting.BackgroundColorNight.G / 255.0f;
				backcolorB = (float)setting.BackgroundColorNight.B / 255.0f;
			}
			// The colour and depth buffers are always cleared and swapped, even with no model or a
			// foreign sender, so the control never shows stale content.
			gr.glClearColor(backcolorR, backcolorG, backcolorB, 0.0f);
			gr.glClear(GR.GL_COLOR_BUFFER_BIT | GR.GL_DEPTH_BUFFER_BIT);

			if (sender != null)
			{
				if (sender is GRControl)
				{
					// Makes sure an object is loaded.
					if (mObject != null)
					{
						RenderScene();
					}
				}
			}
			// Flush buffers to get the drawings on the screen.
			gr.wglSwapBuffers(grControl.GetHDC());
		}

		#region Open GL Scene Rendering
		private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
		{
			EventLogArgs e = new EventLogArgs(message, "Renderer", DateTime.Now, level);

			if (mEventHandler != null)
				mEventHandler(e);
		}

		private void RaiseLogEvent(string message)
		{
			RaiseLogEvent(message, EventLogArgs.EventLogLevel.Info);
		}

		/// <summary>
		/// Creates a 3d scene with specified object.
		/// </summary>
		private void RenderScene()
		{
			int x, y;
			double aspect;
			double view_angle;

			x = grControl.ClientRectangle.Width;
			y = grControl.ClientRectangle.Height;
			// Client sizes are clamped to 1 to avoid dividing by zero in the aspect ratio when the
			// control is minimised.
			if (x <= 0)
				x = 1;
			if (y <= 0)
				y = 1;
			gr.glViewport(0, 0, x, y);

			SetupGLOptions();
			SetupLights();

			gr.glMatrixMode(GR.GL_PROJECTION);     // select The Projection Matrix
			gr.glLoadIdentity();

			aspect = (double)x / (double)y;
			view_angle = 45.0;
			gr.gluPerspective(view_angle, aspect, 0.1, 64000.0);

			gr.glMatrixMode(GR.GL_MODELVIEW);  // select The Model View Matrix
			gr.glLoadIdentity();
			gr.glPushMatrix();
			// The transforms are applied in reverse: pan, then rotate z, then rotate x, then move
			// back by zoom. The net effect is an orbit around the panned centre.
			gr.glTranslatef(0, 0, -zoom);
			gr.glRotatef(rotx, 1, 0, 0);
			gr.glRotatef(rotz, 0, 0, 1);
			gr.glTranslated(tran.x, tran.y, tran.z);
			if (setting.ShowGrid)
				DrawGrid();
			// First render objects that don't have transparency.
			RenderSceneGraphNode(mObject.RootNode, true);
			// Then render objects that have transparency (so they are drawn after the other objects).
			RenderSceneGraphNode(mObject.RootNode, false);

			gr.glPopMatrix();
		}

		private void RenderSceneGraphNode(SceneGraphNode sn, bool skipTransparentPart)
		{
			gr.glPushMatrix();
			gr.glMultMatrixd(sn.GetTransformation(mTime).GetOpenGLMatrix());
			if (sn is ModelPart)
			{
				RenderModelPart((ModelPart)sn, skipTransparentPart);
			}
			else if (sn is AttachedObject)
			{
				// Attach points are drawn only in the opaque pass, so they are not drawn twice.
				if (skipTransparentPart)
					RenderAttachedObject((AttachedObject)sn);
			}
			// Recursively render the child nodes
			foreach (SceneGraphNode node in sn.Children)
			{
				RenderSceneGraphNode(node, skipTransparentPart);
			}
			gr.glPopMatrix();
		}

		private void RenderAttachedObject(AttachedObject ao)
		{
			float[] color = new float[4];
			if (setting.ShowAttachedObjects)
			{
				if (ao == mHighlightedAttachedObject)
				{
					color[0] = (float)setting.SelectedAttachPointColor.R / 255.0f;
					color[1] = (float)setting.SelectedAttachPointColor.G / 255.0f;
					color[2] = (float)setting.SelectedAttachPointColor.B / 255.0f;
					color[3] = 1.0f;
				}
				else
				{
					color[0] = (float)setting.AttachPointColor.R / 255.0f;
					color[1] = (float)setting.AttachPointColor.G / 255.0f;
					color[2] = (float)setting.AttachPointColor.B / 255.0f;
					color[3] = 1.0f;
				}
				gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
				gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
				gr.glPointSize(6.0f);
				gr.glBegin(GR.GL_POINTS);
				gr.glVertex3d(ao.Position.x, ao.Position.y, ao.Position.z);
				gr.glEnd();
			}
		}

		private void RenderBoundingBox(BoundingBox bbox)
		{
			float[] color = new float[4];
			if (setting.ShowBoundingBox)
			{
				color[0] = 1.0f;
				color[1] = 1.0f;
				color[2] = 0.0f;
				color[3] = 1.0f;
				gr.glMaterialfv(GR.GL_FRONT, GR.GL_AMBIENT_AND_DIFFUSE, color);
				gr.glMaterialfv(GR.GL_FRONT, GR.GL_EMISSION, color);
				gr.glBegin(GR.GL_LINES);
				gr.glVertex3d(bbox.min.x, bbox.min.y, bbox.min.z);
				gr.glVertex3d(bbox.max.x, bbox.min.y, bbox.min.z);

				gr.glVertex3d(bbox.min.x, bbox.min.y, bbox.min.z);
				gr.glVertex3d(bbox.min.x, bbox.max.y, bbox.min.z);

				gr.glVertex3d(bbox.max.x, bbox.max.y, bbox.min.z);
				gr.glVertex3d(bbox.max.x, bbox.min.y, bbox.min.z);

				gr.glVertex3d(bbox.max.x, bbox.max.y, bbox.min.z);
				gr.glVertex3d(bbox.min.x, bbox.max.y, bbox.min.z);

				gr.glVertex3d(bbox.min.x, bbox.min.y, bbox.max.z);
				gr.glVertex3d(bbox.max.x, bbox.min.y, bbox.max.z);

				gr.glVertex3d(bbox.min.x, bbox.min.y, bbox.max.z);
				gr.glVertex3d(bbox.min.x, bbox.max.y, bbox.max.z);

				gr.glVertex3d(bbox.max.x, bbox.max.y, bbox.max.z);
				gr.glVertex3d(bbox.max.x, bbox.min.y, bbox.max.z);

				gr.glVertex3d(bbox.max.x, bbox.max.y, bbox.max.z);
				gr.glVertex3d(bbox.min.x, bbox.max.y, bbox.max.z);

				gr.glVertex3d(bbox.min.x, bbox.min.y, bbox.min.z);
				gr.glVertex3d(bbox.min.x, bbox.min.y, bbox.max.z);

				gr.glVertex3d(bbox.min.x, bbox.max.y, bbox.min.z);
				gr.glVertex3d(bbox.min.x, bbox.max.y, bbox.max.z);

				gr.glVertex3d(bbox.max.x, bbox.min.y, bbox.min.z);
				gr.glVertex3d(bbox.max.x, bbox.min.y, bbox.max.z);

				gr.glVertex3d(bbox.max.x, bbox.max.y, bbox.min.z);
				gr.glVertex3d(bbox.max.x, bbox.max.y, bbox.max.z);

				gr.glEnd();
			}
		}

		/// <summary>
		/// Renders a specified object part.
		/// </summary>
		/// <param name="p"></param>
		private void RenderModelPart(ModelPart p, bool skipTransparentPart)
		{
			// check whether this part should be rendered, independent of LOD
			if (p.LOD == mActiveLOD && !p.EmptyLOD)
			{
				Material mMaterial = p.Material;
				// Only render the parts where transparency is wanted (the rest
				// will already have been rendered).
				if ((mMaterial != null && mMaterial.HasTransparency()) != skipTransparentPart)
				{
					if (mMaterial != null && mMaterial.HasTransparency())
					{
						gr.glEnable(GR.GL_BLEND);
						gr.glBlendFunc(GR.GL_SRC_ALPHA, GR.GL_ONE_MINUS_SRC_ALPHA);
					}
					if (mMaterial != null && mMaterial.NoZWrite)
						gr.glDepthMask((byte)GR.GL_FALSE);

					// Use black lines for line drawing mode.
					if (setting.RenderMode == RenderMode.Lines)
					{
						gr.glPolygonMode(GR.GL_FRONT_AND_BACK, GR.GL_LINE);
						gr.glDisable(GR.GL_CULL_FACE);
					}
					else if (mMaterial != null && mMaterial.DoubleSided)
					{
						gr.glPolygonMode(GR.GL_FRONT_AND_BACK, GR.GL_FILL);
						gr.glDisable(GR.GL_CULL_FACE);
					}
					else
					{
						gr.glPolygonMode(GR.GL_FRONT, GR.GL_FILL);
						gr.glEnable(GR.GL_CULL_FACE);
					}
					
					// z-bias
					if (mMaterial != null && mMaterial.ZBias > 0)
					{
						float zBiasFloat = (float)mMaterial.ZBias;
						gr.glEnable(GR.GL_POLYGON_OFFSET_FILL);
						// Negative offset factors pull the polygon towards the viewer in
						// proportion to ZBias, so coplanar decals win the depth test.
						gr.glPolygonOffset(-zBiasFloat, -zBiasFloat);
					}

					gr.glCallList(displayListStart + mObject.ModelPartList.IndexOf(p));

					// Blend, depth mask and polygon offset are reset after every part, so no
					// material state leaks into the next part, the normals or the bounding box.
					gr.glDisable(GR.GL_BLEND);
					gr.glDepthMask((byte)GR.GL_TRUE);
					gr.glDisable(GR.GL_POLYGON_OFFSET_FILL);
					
					if (setting.ShowNormals)
					{
						gr.glCallList(displayListStart + mObject.ModelPartList.Count + mObject.ModelPartList.IndexOf(p));
					}
					
					RenderBoundingBox(p.GetBoundingBox());
				}
			}
		}
		#endregion

		#region Open GL handling
		/// <summary>
		/// Sets up initial states of OpenGL, texturing and depth testing.
		/// </summary>
		private void SetupGLOptions()
		{
			// Enable smooth shading.
			gr.glShadeModel(GR.GL_SMOOTH);
			// Enable depth testing.
			gr.glEnable(GR.GL_DEPTH_TEST);
			gr.glDepthFunc(GR.GL_LEQUAL);
			gr.glCullFace(GR.GL_BACK);
			gr.glFrontFace(GR.GL_CCW);
			gr.glDisable(GR.GL_TEXTURE_2D);
			// Normalize the normals
			gr.glEnable(GR.GL_NORMALIZE);
			// alpha testing
			gr.glAlphaFunc(GR.GL_GREATER, 0.0f);
			// Alpha testing discards fully transparent pixels only, so cut-out textures leave no
			// depth holes.
			gr.glEnable(GR.GL_ALPHA_TEST);
		}

		/// <summary>
		/// Sets up lighting.
		/// </summary>
		private void SetupLights()
		{
			float[] mAmbient = new float[4];
			float[] mDiffuse = new float[4];
			float[] mSpecular = new float[4];

			if (setting.RenderTime == RenderTime.Day)
			{
				// Set up ambient light.
				mAmbient[0] = 0.30f;
				mAmbient[1] = 0.30f;
				mAmbient[2] = 0.30f;
				mAmbient[3] = 1.0f;

				// Set up diffuse light.
				mDiffuse[0] = 0.70f;
				mDiffuse[1] = 0.70f;
				mDiffuse[2] = 0.70f;
				mDiffuse[3] = 1.0f;

				// Set up specular light.
				mSpecular[0] = 0.1f;
				mSpecular[1] = 0.1f;
				mSpecular[2] = 0.1f;
				mSpecular[3] = 1.0f;
			}
			else
			{
				// Set up ambient light.
				mAmbient[0] = 0.05f;
				mAmbient[1] = 0.05f;
				mAmbient[2] = 0.05f;
				mAmbient[3] = 1.0f;

				// Set up diffuse light.
				mDiffuse[0] = 0.05f;
				mDiffuse[1] = 0.05f;
				mDiffuse[2] = 0.05f;
				mDiffuse[3] = 1.0f;

				// Set up specular light.
				mSpecular[0] = 0.01f;
				mSpecular[1] = 0.01f;
				mSpecular[2] = 0.01f;
				mSpecular[3] = 1.0f;
			}

			gr.glLightfv(GR.GL_LIGHT0, GR.GL_AMBIENT, mAmbient);
			// Set up diffuse light.
			gr.glLightfv(GR.GL_LIGHT0, GR.GL_DIFFUSE, mDiffuse);
			// Set up specular light
			gr.glLightfv(GR.GL_LIGHT0, GR.GL_SPECULAR, mSpecular);
			gr.glEnable(GR.GL_LIGHTING);

			// Enable Light Zero.
			gr.glEnable(GR.GL_LIGHT0);
		}
		#endregion

		#region Object sceneGraph handling
		/// <summary>
		/// Processes the objects with LODs.
		/// </summary>
		private void ProcessObjectModel()
		{
			// prepare 3d model stuff
			if (mObject != null)
			{
				// The order matters. Textures must be in the dictionary and the arrays filled
				// before the display lists, which execute DrawObject and read both.
				LoadTextures(); //setup textures
				GenerateArrays();
				GenerateDrawingLists();
			}
		}

		/// <summary>
		/// generates vertice array
		/// </summary>
		private void GenerateArrays()
		{
			int partCount = mObject.ModelPartList.Count;
			double scale;
			// With zero parts the arrays are left from the previous model. GenerateDrawingLists
			// then allocates zero lists.
			if (partCount > 0)
			{
				int totalTriangles = 0;
				foreach (ModelPart mPart in mObject.ModelPartList)
				{
					totalTriangles += mPart.TriangleList.Count;
				}
				mPartIndex = new int[partCount];
				// Each triangle has three vertices with three doubles each. For example, 10
				// triangles give 90 doubles for positions, 60 for texture coordinates and 180 for
				// the normal lines.
				mVertexArray = new double[totalTriangles * 3 * 3];
				mNormalArray = new double[totalTriangles * 3 * 3];
				mTextureCoordinateArray = new double[totalTriangles * 3 * 2];
				mDrawNormalArray = new double[totalTriangles * 3 * 3 * 2];
				int localIndex = 0;
				foreach (ModelPart mPart in mObject.ModelPartList)
				{
					mPartIndex[mObject.ModelPartList.IndexOf(mPart)] = localIndex;
					// Normals are divided by the part's total scale, so that the drawn normal
					// lines keep unit length after the node transform scales them.
					scale = mObject.RootNode.GetTotalTransformation(mPart).GetScale();
					foreach (Triangle mTri in mPart.TriangleList)
					{
						// iterate over all 3 points in the triangle
						for (int i = 0; i < 3; i++)
						{
							// add vertex coordinates
							mVertexArray[localIndex * 3] = mTri.Vertices[i].coor.x;
							mVertexArray[localIndex * 3 + 1] = mTri.Vertices[i].coor.y;
							mVertexArray[localIndex * 3 + 2] = mTri.Vertices[i].coor.z;
							// add vertex normals
							mNormalArray[localIndex * 3] = mTri.Vertices[i].normal.x;
							mNormalArray[localIndex * 3 + 1] = mTri.Vertices[i].normal.y;
							mNormalArray[localIndex * 3 + 2] = mTri.Vertices[i].normal.z;
							// add texture coordinates
							mTextureCoordinateArray[localIndex * 2] = mTri.Vertices[i].texcoor.x;
							mTextureCoordinateArray[localIndex * 2 + 1] = mTri.Vertices[i].texcoor.y;
							// add line coordinates for normals
							mDrawNormalArray[localIndex * 6] = mTri.Vertices[i].coor.x;
							mDrawNormalArray[localIndex * 6 + 1] = mTri.Vertices[i].coor.y;
							mDrawNormalArray[localIndex * 6 + 2] = mTri.Vertices[i].coor.z;
							mDrawNormalArray[localIndex * 6 + 3] = mTri.Vertices[i].coor.x + mTri.Vertices[i].normal.x / scale;
							mDrawNormalArray[localIndex * 6 + 4] = mTri.Vertices[i].coor.y + mTri.Vertices[i].normal.y / scale;
							mDrawNormalArray[localIndex * 6 + 5] = mTri.Vertices[i].coor.z + mTri.Vertices[i].normal.z / scale;
							localIndex++;
						}
					}
				}
			}
		}
		#endregion
	}
}
