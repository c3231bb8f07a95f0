using System;
using System.Collections.Generic;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectRenderer {
	public class Renderer3DHandlerType : TransmitEventLogMessage, TransmitProgressMessage {

		#region Events
		/// <summary>
		/// gets fired in case a log message gets generated
		/// </summary>
		public event EventLogMessage EventLogMessage;
		
		/// <summary>
		/// gets fired in case a progress message gets generated
		/// </summary>
		public event ProgressMessage ProgressMessage;
		#endregion

		#region fields
		CSGL12.GL gl; //Instance of the GL encapsulation class
		CSGL12.CSGL12Control grControl; //Instance of the CSGL12Control OpenGL User Control
		bool SensitiveMouseControl; //Flag for sensitive mouse control

		bool loadingObject; //Flag to tell when the object is being loaded
		Renderer3DSetting setting = new Renderer3DSetting(); //The setting of the ObjectRenderer
		// object to render
		ObjectModel mObject;
		// the active lod to be rendered
		int mActiveLOD = 100;

		// Highlight Materials (will be displayed red)
		List<Material> mHighlightedMaterials;
		List<Material> mSecondaryHighlightedMaterials;

		//Time (will be used when rendering a dynamic object
		double mTime = 0.0;

		//Attachted object to be highlighted (will be drawn differently)
		AttachedObject mHighlightedAttachedObject;

		readonly Dictionary<string,int> textureDict = new Dictionary<string,int>(); //Dictionary containing the textures

		/// <summary>
		/// Dictionary of all currently loaded particle effects
		/// </summary>
		readonly Dictionary<AttachedEffect,ParticleEffects.EffectComponent> particleEffectDict = 
			new Dictionary<AttachedEffect,ParticleEffects.EffectComponent>();

		readonly Dictionary<Material.EBlend,int> blendDict; //Dictionary mapping from BlendFactor to GL constant
		readonly Dictionary<Material.EAlphaTest,int> alphaTestDict; //Dictionary mapping from AlphaTestFunction to GL constant

		//Camera control
		bool firstMouse = true;
		double lastX;
		double lastY;
		double rotx = 285;
		double rotz = 330;
		Vector3d tran = new Vector3d(0, 0, 0);
		double zoom = 1000;
		double zoom_orig = 1000;

		//Lighting calculations
		Vector3d lightPosition = new Vector3d(-10000, -10000, 15000);
		Vector3d ligthDirectionEC;

		//Array objects
		double[] mVertexArray;
		double[] mNormalArray;
		double[] mTextureCoordinateArray;
		double[] mDrawNormalVerticesArray;
		Dictionary<ModelPart,int> mPartIndex;

		System.Media.SoundPlayer effectSoundPlayer;

		//Shader Programs
		ShaderProgram activeShaderProgram;
		ShaderProgram standardShaderProgram;
		ShaderProgram normalInspectShaderProgram;
		ShaderProgram texMapInspectShaderProgram;
		#endregion 

		#region constructor and destructor
		public Renderer3DHandlerType() {
			blendDict = new Dictionary<Material.EBlend,int>();
			blendDict.Add(Material.EBlend.Zero, CSGL12.GLextConst.GL_ZERO);
			blendDict.Add(Material.EBlend.One, CSGL12.GLextConst.GL_ONE);
			blendDict.Add(Material.EBlend.SrcColor, CSGL12.GLextConst.GL_SRC_COLOR);
			blendDict.Add(Material.EBlend.InvSrcColor, CSGL12.GLextConst.GL_ONE_MINUS_SRC_COLOR);
			blendDict.Add(Material.EBlend.SrcAlpha, CSGL12.GLextConst.GL_SRC_ALPHA);
			blendDict.Add(Material.EBlend.InvSrcAlpha, CSGL12.GLextConst.GL_ONE_MINUS_SRC_ALPHA);
			blendDict.Add(Material.EBlend.DestAlpha, CSGL12.GLextConst.GL_DST_ALPHA);
			blendDict.Add(Material.EBlend.InvDestAlpha, CSGL12.GLextConst.GL_ONE_MINUS_DST_ALPHA);
			blendDict.Add(Material.EBlend.DestColor, CSGL12.GLextConst.GL_DST_COLOR);
			blendDict.Add(Material.EBlend.InvDestColor, CSGL12.GLextConst.GL_ONE_MINUS_DST_COLOR);

			alphaTestDict = new Dictionary<Material.EAlphaTest,int>();
			alphaTestDict.Add(Material.EAlphaTest.Never, CSGL12.GLextConst.GL_NEVER);
			alphaTestDict.Add(Material.EAlphaTest.Less, CSGL12.GLextConst.GL_LESS);
			alphaTestDict.Add(Material.EAlphaTest.Equal, CSGL12.GLextConst.GL_EQUAL);
			alphaTestDict.Add(Material.EAlphaTest.LessEqual, CSGL12.GLextConst.GL_LEQUAL);
			alphaTestDict.Add(Material.EAlphaTest.Greater, CSGL12.GLextConst.GL_GREATER);
			alphaTestDict.Add(Material.EAlphaTest.NotEqual, CSGL12.GLextConst.GL_NOTEQUAL);
			alphaTestDict.Add(Material.EAlphaTest.GreaterEqual, CSGL12.GLextConst.GL_GEQUAL);
			alphaTestDict.Add(Material.EAlphaTest.Always, CSGL12.GLextConst.GL_ALWAYS);

			mHighlightedMaterials = new List<Material>();
			mSecondaryHighlightedMaterials = new List<Material>();

			EventDistributor.Instance.RegisterComponent(this);
		}

		~Renderer3DHandlerType() {
			EventDistributor.Instance.UnRegisterComponent(this);
		}
		#endregion

		#region public accessors
		/// <summary>
		/// highlight a set of materials to be rendered in red
		/// </summary>
		public List<Material> HighlightedMaterials {
			set {
				mHighlightedMaterials = value;
			}
		}

		/// <summary>
		/// highlight a set of materials to be rendered in green
		/// </summary>
		public List<Material> SecondaryHightlightedMaterials {
			set {
				mSecondaryHighlightedMaterials = value;
			}
		}

		/// <summary>
		/// highlight a specific attached object to be rendered differently
		/// </summary>
		public AttachedObject HighlightedAttachedObject {
			set {
				mHighlightedAttachedObject = value;
			}
		}
		#endregion

		#region Rendering functions
		/// <summary>
		/// Draws the grid and x,y,z axis origins
		/// </summary>
		private void DrawGrid() {
			//store halfsize
			int hs = setting.GridSize / 2;

			//normal lines
			Material material = new Material((double)setting.GridColor.R / 255, (double)setting.GridColor.G / 255, (double)setting.GridColor.B / 255);
			SetColorsAndTextures(material);
			activeShaderProgram.SetIntValue("uDoLightCalculations", 0); //disable lighting when drawing grid

			//draw lines
			gl.glBegin(CSGL12.GLconst.GL_LINES);

			// Lines run from -hs to hs in steps of GridStep, and the line at 0 is skipped because
			// the origin colour draws it below. Example: size 100 and step 10 give 10 lines in
			// each direction besides the axes.
			for(int i = -hs; i <= hs; i += setting.GridStep) {
				if (i != 0) { //skip iteration where i = 0 (to not get duplicate lines)
					//Draw vertical lines
					gl.glVertex3i(i, -hs, 0);
					gl.glVertex3i(i, hs, 0);
					//Draw horozontal lines
					gl.glVertex3i(-hs, i, 0);
					gl.glVertex3i(hs, i, 0);
				}
			}
			gl.glEnd();

			//origin lines
			//don't care about last active material, will be reset when rendering model
			material.SetColor(new Color((double)setting.GridOriginColor.R / 255, (double)setting.GridOriginColor.G / 255, (double)setting.GridOriginColor.B / 255, Color.colorType.Ambient));
			SetColorsAndTextures(material);
			activeShaderProgram.SetIntValue("uDoLightCalculations", 0); //disable lighting when drawing grid

			//draw lines
			gl.glBegin(CSGL12.GLconst.GL_LINES);

			//Draw vertical lines
			gl.glVertex3i(0, -hs, 0);
			gl.glVertex3i(0, hs, 0);
			//Draw horozontal lines
			gl.glVertex3i(-hs, 0, 0);
			gl.glVertex3i(hs, 0, 0);

			gl.glEnd();
		}
		private void DrawNormals(ModelPart p) {
			Material mat;
			mat = new Material((double)setting.NormalColor.R / 255, (double)setting.NormalColor.G / 255, (double)setting.NormalColor.B / 255);
			SetColorsAndTextures(mat);

			activeShaderProgram.SetIntValue("uDoLightCalculations", 0);//disable lighting when drawing normals

			gl.glEnableClientState(CSGL12.GLconst.GL_VERTEX_ARRAY);
			gl.glVertexPointer(3, CSGL12.GLconst.GL_DOUBLE, 0, mDrawNormalVerticesArray);
			// Each triangle adds six line endpoints here (three vertices, each with a start and an
			// end). The first value passed is the part's vertex offset times two, because the
			// normal-line array holds two points for every vertex.
			gl.glDrawArrays(CSGL12.GLconst.GL_LINES, mPartIndex[p] * 2, p.TriangleList.Count * 6);
			gl.glDisableClientState(CSGL12.GLconst.GL_VERTEX_ARRAY);
		}
		private void DrawModelPart(ModelPart mPart, RenderNodes renderNodes) {
			Material material = mPart.Material;

			if (renderNodes == RenderNodes.Shadow) {
				//draw shadows simple, no lighting etc...
				Material mat = new Material((double)setting.ShadowColor.R / 255, (double)setting.ShadowColor.G / 255, (double)setting.ShadowColor.B / 255);
				SetColorsAndTextures(mat);

				activeShaderProgram.SetIntValue("uDoLightCalculations", 0);//disable lighting when drawing shadows
			} else {
				SetColorsAndTextures(material);
				SetOpenGLStateBeforeDrawingModelPart(material);
			}
			gl.glEnableClientState(CSGL12.GLconst.GL_VERTEX_ARRAY);
			gl.glVertexPointer(3, CSGL12.GLconst.GL_DOUBLE, 0, mVertexArray);

			gl.glEnableClientState(CSGL12.GLconst.GL_NORMAL_ARRAY);
			gl.glNormalPointer(CSGL12.GLconst.GL_DOUBLE, 0, mNormalArray);

			gl.glEnableClientState(CSGL12.GLconst.GL_TEXTURE_COORD_ARRAY);
			gl.glTexCoordPointer(2, CSGL12.GLconst.GL_DOUBLE, 0, mTextureCoordinateArray);

			// mPartIndex gives the part's first vertex in the shared arrays, and each triangle
			// uses three consecutive vertices. Example: a part starting at vertex 300 with 10
			// triangles draws vertices 300 to 329.
			gl.glDrawArrays(CSGL12.GLconst.GL_TRIANGLES, mPartIndex[mPart], mPart.TriangleList.Count * 3);

			gl.glDisableClientState(CSGL12.GLconst.GL_VERTEX_ARRAY);
			gl.glDisableClientState(CSGL12.GLconst.GL_NORMAL_ARRAY);
			gl.glDisableClientState(CSGL12.GLconst.GL_TEXTURE_COORD_ARRAY);

			RestoreOpenGLSettingsAfterDrawingModelPart();
		}

		private void SetColorsAndTextures(Material mMaterial) {
			//set colors
			activeShaderProgram.SetIntValue("uNightMode", setting.RenderMode == RenderMode.Textured_Night ? 1 : 0);
			activeShaderProgram.SetIntValue("uDoubleSided", mMaterial.DoubleSided ? 1 : 0);
			activeShaderProgram.SetIntValue("uAssumeVerticalNormal", mMaterial.AssumeVerticalNormal ? 1 : 0);
			activeShaderProgram.SetIntValue("uDoLightCalculations", setting.RenderMode == RenderMode.Wireframe ? 0 : 1);

			Color col = mMaterial.GetColor(Color.colorType.Ambient);
			activeShaderProgram.SetFloat4Values("uAmbientColor", col.r, col.g, col.b, col.a);

			// Red highlighting takes priority over green when a material is in both lists. Either
			// highlight turns on colour-texture blending so the tint shows over textures.
			if (mHighlightedMaterials.Contains(mMaterial)) {
				activeShaderProgram.SetFloat4Values("uDiffuseColor", 1, 0, 0, 1);
				activeShaderProgram.SetIntValue("uBlendColorAndTexture", 1);
			} else if (mSecondaryHighlightedMaterials.Contains(mMaterial)) {
				activeShaderProgram.SetFloat4Values("uDiffuseColor", 0, 1, 0, 1);
				activeShaderProgram.SetIntValue("uBlendColorAndTexture", 1);
			} else {
				// The diffuse uniform gets the ambient colour, so materials are tinted by their
				// ambient value alone.
				col = mMaterial.GetColor(Color.colorType.Ambient);
				activeShaderProgram.SetFloat4Values("uDiffuseColor", col.r, col.g, col.b, col.a);
				activeShaderProgram.SetIntValue("uBlendColorAndTexture", 0);
			}

			col = mMaterial.GetColor(Color.colorType.Specular);
			activeShaderProgram.SetFloat4Values("uSpecularColor", col.r, col.g, col.b, col.a);
			activeShaderProgram.SetFloatValue("uSpecularPower", mMaterial.SpecularPower);

			//set textures
			bool useTextures = mMaterial.HasTextures() && (setting.RenderMode == RenderMode.Textured || setting.RenderMode == RenderMode.Textured_Night || setting.RenderMode == RenderMode.Colored);

			//Setup Texture Units
			activeShaderProgram.SetIntValue("uBumpTexture", 0);
			activeShaderProgram.SetIntValue("uDiffuseTexture", 1);
			activeShaderProgram.SetIntValue("uDetailTexture", 2);
			activeShaderProgram.SetIntValue("uSpecularTexture", 3);
			activeShaderProgram.SetIntValue("uEnvTexture", 4);
			activeShaderProgram.SetIntValue("uEmissiveTexture", 5);
			activeShaderProgram.SetIntValue("uFresnelTexture", 6);

			activeShaderProgram.SetIntValue("uBlendDiffuseByBaseAlpha", mMaterial.BlendDiffuseByDiffuseAlpha ? 1 : 0);
			activeShaderProgram.SetIntValue("uBlendDiffuseByInverseSpecularAlpha", mMaterial.BlendDiffuseByInverseSpecularAlpha ? 1 : 0);

			int nTexID;
			// Bump maps are allowed in Colored mode as well as the textured modes. The other maps
			// below need a textured mode.
			if (useTextures) {
				activeShaderProgram.SetIntValue("uHasBumpTexture", mMaterial.Texture.HasSubTexture(Texture.TextureType.Bump) ? 1 : 0);
				if (mMaterial.Texture.HasSubTexture(Texture.TextureType.Bump)) {
					// The lookup throws if the name was not loaded by LoadTextures or ReadTexture.
					// Every texture name used here must have gone through those first.
					nTexID = textureDict[mMaterial.BumpTexture];
					gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE0);
					gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, nTexID);

					activeShaderProgram.SetFloatValue("uBumpTextureScale", mMaterial.BumpMapScale);
				}
			} else {
				activeShaderProgram.SetIntValue("uHasBumpTexture", 0);
			}

			bool loadTextures = mMaterial.HasTextures() && (setting.RenderMode == RenderMode.Textured || setting.RenderMode == RenderMode.Textured_Night);
			if (loadTextures) {
				nTexID = textureDict[mMaterial.DiffuseTexture];
				gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE1);
				gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, nTexID);

				//Set default texture repeat 
				gl.glTexParameterf(CSGL12.GLconst.GL_TEXTURE_2D, CSGL12.GLconst.GL_TEXTURE_WRAP_S,
					mMaterial.ForceTextureClamp ? CSGL12.GLconst.GL_CLAMP_TO_EDGE : CSGL12.GLconst.GL_REPEAT);
				gl.glTexParameterf(CSGL12.GLconst.GL_TEXTURE_2D, CSGL12.GLconst.GL_TEXTURE_WRAP_T,
					mMaterial.ForceTextureClamp ? CSGL12.GLconst.GL_CLAMP_TO_EDGE : CSGL12.GLconst.GL_REPEAT);

				activeShaderProgram.SetIntValue("uHasDiffuseTexture", 1);

				activeShaderProgram.SetIntValue("uHasDetailTexture", mMaterial.Texture.HasSubTexture(Texture.TextureType.Detail) ? 1 : 0);
				if (mMaterial.Texture.HasSubTexture(Texture.TextureType.Detail)) {
					nTexID = textureDict[mMaterial.DetailTexture];
					gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE2);
					gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, nTexID);

					activeShaderProgram.SetFloatValue("uDetailTextureScale", mMaterial.DetailMapScale);
				}

				activeShaderProgram.SetIntValue("uHasSpecularTexture", mMaterial.Texture.HasSubTexture(Texture.TextureType.Specular) ? 1 : 0);
				if (mMaterial.Texture.HasSubTexture(Texture.TextureType.Specular)) {
					nTexID = textureDict[mMaterial.SpecularTexture];
					gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE3);
					gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, nTexID);

					activeShaderProgram.SetFloatValue("uSpecularMapPowerScale", mMaterial.SpecularMapPowerScale);
				}

				bool useEnvMap = mMaterial.Texture.HasSubTexture(Texture.TextureType.Reflection) || mMaterial.UseGlobalEnvironmentMap;
				activeShaderProgram.SetIntValue("uHasEnvTexture", useEnvMap ? 1 : 0);
				if (useEnvMap) {
					if (mMaterial.UseGlobalEnvironmentMap) {
						// The global cube map is found by this fixed file name, the same one
						// LoadTextures reads.
						nTexID = textureDict["GlobalEnvTest.dds"]; //This is a special file
					} else {
						nTexID = textureDict[mMaterial.ReflectionTexture];
					}
					gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE4);
					// Environment maps are bound as cube maps on unit 4. All other units use 2D
					// targets.
					gl.glBindTexture(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, nTexID);

					activeShaderProgram.SetIntValue("uBlendEnvironmentBySpecularAlpha", mMaterial.BlendEnvironmentBySpecularAlpha ? 1 : 0);
					activeShaderProgram.SetIntValue("uBlendEnvironmentByInverseBaseAlpha", mMaterial.BlendEnvironmentByInverseDiffuseAlpha ? 1 : 0);
					activeShaderProgram.SetFloatValue("uReflectionScale", mMaterial.ReflectionScale);
				}

				activeShaderProgram.SetIntValue("uHasEmissiveTexture", mMaterial.Texture.HasSubTexture(Texture.TextureType.Emissive) ? 1 : 0);
				if (mMaterial.Texture.HasSubTexture(Texture.TextureType.Emissive)) {
					nTexID = textureDict[mMaterial.NightmapTexture];
					gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE5);
					gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, nTexID);

					activeShaderProgram.SetIntValue("uEmissiveMode", Convert.ToInt32(mMaterial.EmissiveMode));
				}

				activeShaderProgram.SetIntValue("uHasFresnelTexture", mMaterial.Texture.HasSubTexture(Texture.TextureType.Fresnel) ? 1 : 0);
				if (mMaterial.Texture.HasSubTexture(Texture.TextureType.Fresnel)) {
					nTexID = textureDict[mMaterial.FresnelTexture];
					gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE6);
					gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, nTexID);

					activeShaderProgram.SetIntValue("uFresnelDiffuse", mMaterial.FresnelDiffuse ? 1 : 0);
					activeShaderProgram.SetIntValue("uFresnelSpecular", mMaterial.FresnelSpecular ? 1 : 0);
					activeShaderProgram.SetIntValue("uFresnelReflection", mMaterial.FresnelReflection ? 1 : 0);
				}
			} else { //Dont use diffuse texture
				activeShaderProgram.SetIntValue("uHasDiffuseTexture", 0);
				activeShaderProgram.SetIntValue("uHasDetailTexture", 0);
				activeShaderProgram.SetIntValue("uHasSpecularTexture", 0);
				activeShaderProgram.SetIntValue("uHasEmissiveTexture", 0);
				activeShaderProgram.SetIntValue("uHasFresnelTexture", 0);
			}
		}

		private void SetOpenGLStateBeforeDrawingModelPart(Material mMaterial) {
			//set alpha test
			if (mMaterial.ZTestAlpha) {
				// The threshold is stored as 0 to 255 and is scaled to the 0 to 1 range that GL
				// expects. Example: 128 gives about 0.502.
				gl.glAlphaFunc(alphaTestDict[mMaterial.AlphaTestFunction], (float)(mMaterial.AlphaTestThreshold / 255.0));
			} else {
				gl.glAlphaFunc(CSGL12.GLextConst.GL_ALWAYS, 0f);
			}

			//set alpha blending
			gl.glBlendFunc(blendDict[mMaterial.SourceBlend], blendDict[mMaterial.DestinationBlend]);

			//set ZWrite
			if (mMaterial.NoZWrite) {
				gl.glDepthMask(0);
			} //no need to re-enable it, this will be done for each part

			//set Polygon mode
			if (setting.RenderMode == RenderMode.Wireframe) { //wireframe overrides settings from material (double sided..)
				gl.glPolygonMode(CSGL12.GLconst.GL_FRONT_AND_BACK, CSGL12.GLextConst.GL_LINE); //no matter if single or double sided...
				gl.glDisable(CSGL12.GLconst.GL_CULL_FACE);
			} else {
				if (mMaterial.DoubleSided) {
					gl.glPolygonMode(CSGL12.GLconst.GL_FRONT_AND_BACK, CSGL12.GLextConst.GL_FILL);
					gl.glDisable(CSGL12.GLconst.GL_CULL_FACE);
				} else {
					// With single-sided materials back faces are culled, so triangles must wind
					// counter-clockwise when seen from the front, as set in SetupGLOptions.
					gl.glPolygonMode(CSGL12.GLconst.GL_FRONT, CSGL12.GLextConst.GL_FILL);
					gl.glEnable(CSGL12.GLconst.GL_CULL_FACE);
				}
			}

			//set polygon offset
			if (mMaterial.ZBias > 0) {
				float nZBias = (float)mMaterial.ZBias;
				gl.glEnable(CSGL12.GLconst.GL_POLYGON_OFFSET_FILL);
				// The negative values pull the part toward the viewer by the bias, so decals drawn
				// on the same surface stay visible.
				gl.glPolygonOffset(-nZBias, -nZBias);
			}
		}

		private void RestoreOpenGLSettingsAfterDrawingModelPart() {
			// Units are unbound from 6 down to 0, so unit 0 is the active unit afterwards. Code
			// that draws without choosing a unit depends on this.
			gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE6);
			gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, -1);
			gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE5);
			gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, -1);
			gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE4);
			gl.glBindTexture(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, -1);
			gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE3);
			gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, -1);
			gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE2);
			gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, -1);
			gl.glDisable(CSGL12.GLconst.GL_TEXTURE_2D);
			gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE1);
			gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, -1);
			gl.glDisable(CSGL12.GLconst.GL_TEXTURE_2D);
			gl.glActiveTexture(CSGL12.GLextConst.GL_TEXTURE0);
			gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, -1);
			gl.glDisable(CSGL12.GLconst.GL_TEXTURE_2D);

			// These put back the defaults that the next part and the helper lines expect: opaque
			// blending, no alpha reject, depth writes on and no offset.
			gl.glAlphaFunc(CSGL12.GLextConst.GL_ALWAYS, 0f);
			gl.glBlendFunc(CSGL12.GLextConst.GL_ONE, CSGL12.GLextConst.GL_ZERO);
			gl.glDepthMask(1);
			gl.glDisable(CSGL12.GLconst.GL_POLYGON_OFFSET_FILL);
			gl.glDisable(CSGL12.GLconst.GL_COLOR_MATERIAL);
		}
		#endregion

		#region user interaction
		/// <summary>
		/// Intercepts a key being pressed
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Additional event parameters</param>
		public void KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			if (e.KeyChar == '=') {
				// Each press moves 5% of zoom_orig times ZoomScale, so step size depends on the
				// model size and not on the current zoom.
				zoom -= zoom_orig * (setting.ZoomScale * 0.05f);
				Paint(sender, null);
			} else if (e.KeyChar == '-') {
				zoom += zoom_orig * (setting.ZoomScale * 0.05f);
				Paint(sender, null);
			} else if (e.KeyChar == 's') { //Make mouse control sensitive while pressing 's'
				SensitiveMouseControl = true;
			}
		}

		/// <summary>
		/// Called when a pressed key is released to toggle sensitive mouse control
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Additional event parameters</param>
		public void KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Releasing any key turns off sensitive mode, not only the 's' key.
			SensitiveMouseControl = false;
		}

		#endregion

		#region Texture loading, management and selection
		/// <summary>
		/// Load all textures in the material list from disk and save it in the dictionary 
		/// </summary>
		private void LoadTextures() {
			mObject.ResetTextureCount();
			List<string> usedTextures = new List<string>();
			foreach (Material m in mObject.MaterialList) {
				// IndexOf finds the first match, so duplicate materials repeat an earlier progress
				// value. Progress stays below 1 until the final call after the loop.
				double progress = Convert.ToDouble(mObject.MaterialList.IndexOf(m)) / Convert.ToDouble(mObject.MaterialList.Count);
				RaiseProgressMessage(progress);
				if (m != null) { //Load Diffuse/Specular/Emissive/Env/BumpMap textures
					//set opengl props
					if (m.HasTextures()) {

						Texture t = m.Texture;

						// Every referenced name is collected here so that textures used by the
						// previous object but not by this one are freed afterwards.
						if (!usedTextures.Contains(t.FileName)) {
							usedTextures.Add(t.FileName);
						}
						if (t.HasSubTexture(Texture.TextureType.Emissive)) {
							if (!usedTextures.Contains(t.GetSubTexture(Texture.TextureType.Emissive))) {
								usedTextures.Add(t.GetSubTexture(Texture.TextureType.Emissive));
							}
						}
						if (t.HasSubTexture(Texture.TextureType.Detail)) {
							if (!usedTextures.Contains(t.GetSubTexture(Texture.TextureType.Detail))) {
								usedTextures.Add(t.GetSubTexture(Texture.TextureType.Detail));
							}
						}
						if (t.HasSubTexture(Texture.TextureType.Bump)) {
							if (!usedTextures.Contains(t.GetSubTexture(Texture.TextureType.Bump))) {
								usedTextures.Add(t.GetSubTexture(Texture.TextureType.Bump));
							}
						}
						if (t.HasSubTexture(Texture.TextureType.Specular)) {
							if (!usedTextures.Contains(t.GetSubTexture(Texture.TextureType.Specular))) {
								usedTextures.Add(t.GetSubTexture(Texture.TextureType.Specular));
							}
						}
						if (t.HasSubTexture(Texture.TextureType.Reflection)) {
							if (!usedTextures.Contains(t.GetSubTexture(Texture.TextureType.Reflection))) {
								usedTextures.Add(t.GetSubTexture(Texture.TextureType.Reflection));
							}
						}

						if (t.HasSubTexture(Texture.TextureType.Fresnel)) {
							if (!usedTextures.Contains(t.GetSubTexture(Texture.TextureType.Fresnel))) {
								usedTextures.Add(t.GetSubTexture(Texture.TextureType.Fresnel));
							}
						}

						// The global environment map is only reached for materials that have
						// textures, because this check sits inside HasTextures.
						if (m.UseGlobalEnvironmentMap && !usedTextures.Contains("GlobalEnvTest.dds")) {
							usedTextures.Add("GlobalEnvTest.dds");
						}

						//now read textures from disk
						if (t != null) {
							ReadTexture(t.FileName);
							if (t.HasSubTexture(Texture.TextureType.Emissive)) {
								ReadTexture(t.GetSubTexture(Texture.TextureType.Emissive));
							}
							if (t.HasSubTexture(Texture.TextureType.Detail)) {
								ReadTexture(t.GetSubTexture(Texture.TextureType.Detail));
							}
							if (t.HasSubTexture(Texture.TextureType.Bump)) {
								ReadTexture(t.GetSubTexture(Texture.TextureType.Bump));
							}
							if (t.HasSubTexture(Texture.TextureType.Specular)) {
								ReadTexture(t.GetSubTexture(Texture.TextureType.Specular));
							}
							if (t.HasSubTexture(Texture.TextureType.Reflection)) {
								ReadTextureCube(t.GetSubTexture(Texture.TextureType.Reflection));
							}
							if (t.HasSubTexture(Texture.TextureType.Fresnel)) {
								ReadTexture(t.GetSubTexture(Texture.TextureType.Fresnel));
							}

							if (m.UseGlobalEnvironmentMap) {
								ReadTextureCube("GlobalEnvTest.dds");
							}
						}
					}
				}
			}
			RaiseProgressMessage(1);
			RemoveUnusedTextures(usedTextures);
		}

		/// <summary>
		/// Removes all textures from memory which are not contained in the usedTextures
		/// </summary>
		/// <param name="usedTextures"></param>
		private void RemoveUnusedTextures(List<String> usedTextures) {
			mObject.RemoveUnusedTextures();

			List<string> removeList = new List<string>();

			// The keys to remove are collected first and deleted after the loop, because removing
			// entries from a Dictionary while enumerating it throws.
			foreach (KeyValuePair<String,int> tex in textureDict) {
				if (!usedTextures.Contains(tex.Key)) {
					int[] intArr = { tex.Value };
					gl.glDeleteTextures(1, intArr);
					removeList.Add(tex.Key);
				}
			}
			foreach (string key in removeList) {
				textureDict.Remove(key);
			}
		}

		/// <summary>
		/// Clear the texture dictionary (and delete all opengl textures)
		/// </summary>
		private void ClearTextureDict() {
			foreach (KeyValuePair<String,int> tex in textureDict) {
				int[] intArr = { tex.Value };
				gl.glDeleteTextures(1, intArr);
			}
			textureDict.Clear();
		}

		/// <summary>
		/// Checks if a filename is really a dds compressed texture or rather a VC related encoded value
		/// </summary>
		/// <param name="mTexture"></param>
		/// <returns></returns>
		static bool IsVCTexture(string mTexture) {
			bool result = false;

			//Must start with "$" and not contain any dot '.' or extension
			if (mTexture.StartsWith("$") && System.IO.Path.GetExtension(mTexture) == "") {
				result = true; //mTexture is a vc texture
			}

			return result; 
		}

		private void ReadTexture(string texture) {
			int[] intArr = { -1 };
			if (!textureDict.ContainsKey(texture)) {
				gl.glGenTextures(1, intArr);
				// The texture name is stored before its image is known. A texture that fails to
				// load keeps its id with the checkerboard in it, and it is not retried until the
				// dictionary is cleared.
				textureDict.Add(texture, intArr[0]);

				bool vcTexture = IsVCTexture(texture);
				
				TextureObject.TextureImage txi = mObject.GetTextureImage(texture);
				CSGL12.GLTexture gltex = new CSGL12.GLTexture();
				// A 256x256 checkerboard is uploaded when no image is found, so a missing texture
				// shows up on screen instead of staying blank.
				gltex.CreateCheckerboardTexture(gl, 256, 256);

				gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, textureDict[texture]);
				if (txi != null) {
					// The image data is uploaded as BGRA bytes and stored as RGBA.
					gl.glTexImage2D(CSGL12.GLconst.GL_TEXTURE_2D, 0, CSGL12.GLconst.GL_RGBA, txi.Size.Width, txi.Size.Height, 0,
				        CSGL12.GLconst.GL_BGRA_EXT, CSGL12.GLconst.GL_UNSIGNED_BYTE, txi.Data);
					RaiseLogEvent("Loaded texture: " + txi.Path);

					if (!txi.Size.IsSizePowerOfTwo()) {
						RaiseLogEvent(string.Format("The size of {0} is not a power of 2, this is required by FS", texture), EventLogLevel.Error);
					}
				} else {
					gl.glTexImage2D(CSGL12.GLconst.GL_TEXTURE_2D, 0, CSGL12.GLconst.GL_RGBA, 256, 256, 0, CSGL12.GLconst.GL_BGRA_EXT,
						CSGL12.GLconst.GL_UNSIGNED_BYTE, gltex.GetRGBAData());
					// It is normal if we can't find VC related gauge textures.
					if (vcTexture) {
						RaiseLogEvent("Can not load VC gauge texture: " + texture, EventLogLevel.Information);
					} else {
						RaiseLogEvent("Failed to load texture: " + texture, EventLogLevel.Error);
					}
				}

				gl.glTexParameteri(CSGL12.GLconst.GL_TEXTURE_2D, CSGL12.GLconst.GL_TEXTURE_MIN_FILTER, CSGL12.GLconst.GL_LINEAR);
				gl.glTexParameteri(CSGL12.GLconst.GL_TEXTURE_2D, CSGL12.GLconst.GL_TEXTURE_MAG_FILTER, CSGL12.GLconst.GL_LINEAR);
			}
			// Every use is counted, including textures that were already cached.
			mObject.CountTexture(texture);
		}

		private void ReadTextureCube(string texture) {
			int[] intArr = { -1 };
			if (!textureDict.ContainsKey(texture)) {
				gl.glGenTextures(1, intArr);
				textureDict.Add(texture, intArr[0]);
				List<TextureObject.TextureImage> txi = mObject.GetTextureImageCube(texture);

				if (txi != null) {
					// A cube map needs exactly six faces, uploaded in order starting from +X. Any
					// other count leaves the texture name allocated but with no image.
					if (txi.Count != 6) {
						RaiseLogEvent("Texture is not a valid cube map: " + texture, EventLogLevel.Error);
					} else {
						gl.glBindTexture(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, textureDict[texture]);
						//Clamp on edges and linear in between
						gl.glTexParameteri(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, CSGL12.GLconst.GL_TEXTURE_MIN_FILTER, CSGL12.GLconst.GL_LINEAR);
						gl.glTexParameteri(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, CSGL12.GLconst.GL_TEXTURE_MAG_FILTER, CSGL12.GLconst.GL_LINEAR);
						gl.glTexParameteri(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, CSGL12.GLconst.GL_TEXTURE_WRAP_S, CSGL12.GLextConst.GL_CLAMP_TO_EDGE);
						gl.glTexParameteri(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, CSGL12.GLconst.GL_TEXTURE_WRAP_T, CSGL12.GLextConst.GL_CLAMP_TO_EDGE);
						gl.glTexParameteri(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_ARB, CSGL12.GLextConst.GL_TEXTURE_WRAP_R, CSGL12.GLextConst.GL_CLAMP_TO_EDGE);
						for(int i=0; i < 6; i++) {
							gl.glTexImage2D(CSGL12.GLextConst.GL_TEXTURE_CUBE_MAP_POSITIVE_X_ARB + i, 0, CSGL12.GLconst.GL_RGBA,
						        txi[i].Size.Width, txi[i].Size.Height, 0, CSGL12.GLconst.GL_BGRA_EXT, CSGL12.GLconst.GL_UNSIGNED_BYTE, txi[i].Data);
						}
						RaiseLogEvent("Loaded texture: " + txi[0].Path);
					}
				} else {
					RaiseLogEvent("Failed to load texture: " + texture, EventLogLevel.Error);
				}
			}

			mObject.CountTexture(texture);
		}
		#endregion

		#region events from the user control
		/// <summary>
		/// Called every time the mouse moves in the OpenGLControl object
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Additional event type parameters</param>
		public void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (sender != null && sender is CSGL12.CSGL12Control) {
				CSGL12.CSGL12Control ctl = (sender as CSGL12.CSGL12Control);

				// this gets the current mouse position relative to the control
				System.Drawing.Point drawingRect = ctl.PointToClient(System.Windows.Forms.Cursor.Position); 

				double x = drawingRect.X;
				// The position comes from the cursor and not from e.Location, so both coordinates
				// are relative to the control's client area.
				double y = ctl.PointToClient(System.Windows.Forms.Cursor.Position).Y;

				// On the first move after a reset, the last position is set to the current one so
				// dx and dy are zero. This prevents a jump.
				if (firstMouse) {
					lastX = x;
					lastY = y;
				}

				double dx = (x - lastX);
				double dy = (y - lastY);
				lastX = x;
				lastY = y;

				firstMouse = false;

				float scale = 0.25f;
				if (SensitiveMouseControl)
					scale *= 0.1f;

				if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left && setting.ViewMode == ViewMode.FreeRotate) {
					// Dragging vertically tilts around x and dragging horizontally spins around z,
					// at 0.5 degrees per pixel, or 0.05 degrees in sensitive mode.
					rotx += scale * 2 * dy;
					rotz += scale * 2 * dx;

					//Normalize between -180 and 180 degrees
					if (rotx > 180) rotx -= 360;
					if (rotx < -180) rotx += 360;
					if (rotz > 180) rotz -= 360;
					if (rotz < -180) rotz += 360;
					Paint(sender, null);
				} else if ((e.Button & System.Windows.Forms.MouseButtons.Right) == System.Windows.Forms.MouseButtons.Right) {
					Transformation transf = new Transformation();
					// The pan axes are the first two rows of the view rotation. The screen's right
					// and up directions are expressed in model space, so panning follows the
					// screen at any angle.
					transf.SetRotationByAxis(rotx, 0, rotz); //Inverse rotation of the model
					Vector3d rightdir = new Vector3d(transf.Matrix.Data[0,0],transf.Matrix.Data[0,1],transf.Matrix.Data[0,2]);
					Vector3d updir = new Vector3d(transf.Matrix.Data[1,0],transf.Matrix.Data[1,1],transf.Matrix.Data[1,2]);
					// dy is subtracted because screen y grows downward while the model-space up
					// direction points upward.
					tran += scale * setting.PanScale * (rightdir * dx - updir * dy);
					Paint(sender, null);
				}
			}
		}

		/// <summary>
		/// Event passing the mouse wheel to a zoom
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Additional event type parameters</param>
		public void MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e) {
			float scale = 0.05f;
			if (SensitiveMouseControl)
				scale *= 0.1f;
			// e.Delta is a multiple of 120 per wheel notch, so one notch moves 5% of zoom_orig
			// times ZoomScale, or 0.5% while 's' is held. The zoom can go to zero or below, since
			// there is no clamp here.
			zoom -= zoom_orig * (setting.ZoomScale * scale * e.Delta / 120);
			Paint(sender, null);
		}

		/// <summary>
		/// Initializes and compiles all the different shaders in use
		/// </summary>
		private void InitializeShaders() {
			ShaderErrorForm shaderErrorForm = new ShaderErrorForm();

			bool showErrors = false;
			System.IO.FileInfo fi = new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath);
			DateTime ExecutableLastWrite = fi.LastWriteTime;
			string DateTimeText = string.Format("{0} {1}", ExecutableLastWrite.ToLongDateString(), ExecutableLastWrite.ToLongTimeString());
			string ShowErrorsSetting = string.Format("{0} {1}", setting.LastShaderErrorDate.ToLongDateString(), setting.LastShaderErrorDate.ToLongTimeString());

			List<string> graphicsInfo = new List<string>();
			graphicsInfo.Add(gl.glGetString(CSGL12.GLconst.GL_VERSION));
			graphicsInfo.Add(gl.glGetString(CSGL12.GLconst.GL_VENDOR));
			graphicsInfo.Add(gl.glGetString(CSGL12.GLconst.GL_RENDERER));
			shaderErrorForm.AddErrors("Graphics card:", graphicsInfo);

			standardShaderProgram = new StandardShaderProgram(gl);
			if (standardShaderProgram.HasErrors()) { //Check if there are errors
				// The saved timestamp hides the error dialog until the executable file changes.
				// The text is compared instead of the DateTime values, so differences below one
				// second are ignored.
				if (DateTimeText != ShowErrorsSetting) {
					// Updated executable version, show errors again.
					setting.LastShaderErrorDate = ExecutableLastWrite;
					setting.Save();
					showErrors = true;
				}

				shaderErrorForm.AddErrors("standard", standardShaderProgram.GetErrors());
				// If the standard program fails to build, the simple program is used in its place.
				// The inspect programs have no such fallback and are used even when they failed.
				standardShaderProgram = new SimpleShaderProgram(gl);
				if (standardShaderProgram.HasErrors()) {
					shaderErrorForm.AddErrors("simple", standardShaderProgram.GetErrors());
					shaderErrorForm.ShowNoShader();
					RaiseLogEvent("The preview is not working due to shader errors. Please use version 1.3 until these issues have been fixed.", EventLogLevel.Error);
				} else {
					shaderErrorForm.ShowLimitedShader();
					RaiseLogEvent("The preview is working with limited functionality due to shader errors.", EventLogLevel.Error);
				}
			}

			normalInspectShaderProgram = new NormalInspectShaderProgram(gl);
			if (normalInspectShaderProgram.HasErrors()) {
				if (DateTimeText != ShowErrorsSetting) {
					// Updated executable version, show errors again.
					setting.LastShaderErrorDate = ExecutableLastWrite;
					setting.Save();
					showErrors = true;
				}
				 
				shaderErrorForm.AddErrors("normalInspect", normalInspectShaderProgram.GetErrors());
			}

			texMapInspectShaderProgram = new TexMapInspectShaderProgram(gl);
			if (texMapInspectShaderProgram.HasErrors()) {
				if (DateTimeText != ShowErrorsSetting) {
					// Updated executable version, show errors again.
					setting.LastShaderErrorDate = ExecutableLastWrite;
					setting.Save();
					showErrors = true;
				}

				shaderErrorForm.AddErrors("texMapInspect", texMapInspectShaderProgram.GetErrors());
			}

			if (showErrors) {
				shaderErrorForm.ShowDialog();
			}
		}

		/// <summary>
		/// This functions gets called when the OpenGL part gets initialized
		/// </summary>
		/// <param name="grControl"></param>
		public void OpenGLStarted(CSGL12.CSGL12Control grControl) {
			this.grControl = grControl;

			gl = grControl.GetGL();
			// When no GL object is returned, the shaders are not created. Paint and other methods
			// use gl and the shader programs without checking for this.
			if (gl == null) { //Fallback in case we didn't get a valid GL object
				return;
			}

			InitializeShaders();
		}

		/// <summary>
		/// This helper functions clears the screen and let's us know where we are drawing
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Additional parameters to the call (generally PaintEventArgs)</param>
		public void Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// The settings are read again on every paint so that changes made elsewhere show up on
			// the next frame. The same is done in ResetView(BoundingBox) and SetObjectModel.
			setting = new Renderer3DSetting();
			float r, g, b;
			if (setting.RenderMode == RenderMode.Textured_Night) {
				r = (float)setting.BackgroundColorNight.R / 255;
				g = (float)setting.BackgroundColorNight.G / 255;
				b = (float)setting.BackgroundColorNight.B / 255;
			} else {
				r = (float)setting.BackgroundColorDay.R / 255;
				g = (float)setting.BackgroundColorDay.G / 255;
				b = (float)setting.BackgroundColorDay.B / 255;
			}
			gl.glClearColor(r, g, b, 0.0f);
			gl.glClear(CSGL12.GLconst.GL_COLOR_BUFFER_BIT | CSGL12.GLconst.GL_DEPTH_BUFFER_BIT); //Clear the buffer

			// The draw is skipped while SetObjectModel is rebuilding the arrays and textures. The
			// buffer is still cleared and swapped, so a background frame is shown.
			if (sender != null && sender is CSGL12.CSGL12Control && mObject != null && !loadingObject) {
				RenderScene();
			}
			// Paint is also called from the key and mouse handlers with a null PaintEventArgs.
			// Only the sender is used here.
			gl.wglSwapBuffers(grControl.GetHDC());
		}
		
		/// <summary>
		/// Sends an event out with severity
		/// </summary>
		/// <param name="message">message to send</param>
		/// <param name="level">severity of message</param>
		private void RaiseLogEvent(string message, EventLogLevel level) {
			if (EventLogMessage != null) {
				EventLogMessage(message, "ObjectRenderer", DateTime.Now, level);
			}
		}

		/// <summary>
		/// Convenience wrapper for logging a normal message
		/// </summary>
		/// <param name="message">message to send out in an event</param>
		private void RaiseLogEvent(string message) {
			RaiseLogEvent(message, EventLogLevel.Information);
		}

		/// <summary>
		/// Sends out a progress message
		/// </summary>
		/// <param name="progress">value representing the progress from 0 - 1</param>
		private void RaiseProgressMessage(double progress) {
			if (ProgressMessage != null) {
				ProgressMessage(progress, "Loading textures");
			}
		}

		/// <summary>
		/// Sets up the projection and viewport matrices
		/// </summary>
		/// <param name="clientWidth">Width of the drawing area</param>
		/// <param name="clientHeight">Height of the drawing area</param>
		private void SetupProjection(int clientWidth, int clientHeight)
		{
			gl.glMatrixMode(CSGL12.GLextConst.GL_PROJECTION); //We want to edit the projection matrix
			gl.glLoadIdentity(); //reset the matrix to identity

			// The client size was clamped to at least 1 in RenderScene, so this division never
			// divides by zero.
			double aspect = (double)clientWidth / (double)clientHeight;
			if (setting.ViewMode == ViewMode.FreeRotate) {
				gl.gluPerspective(45, aspect, 0.1, 64000); //Our perspective lens (zoom)
			} else { //Ortho isn't really ortho because of the z-clipping plane... but should be close enough...
				// The orthographic box grows with zoom, so the zoom still scales the fixed views.
				// The near and far planes at ±2*zoom can clip geometry that lies far from the
				// centre.
				gl.glOrtho(-0.5 * aspect * zoom, 0.5 * aspect * zoom, -0.5 * zoom, 0.5 * zoom, -2 * zoom, 2 * zoom);
			}
		}

		/// <summary>
		/// Renders one frame
		/// </summary>
		private void RenderScene() {
			System.Drawing.Rectangle clientRect = grControl.ClientRectangle;
			int clientWidth = clientRect.Width;
			int clientHeight = grControl.ClientRectangle.Height;

			if (clientWidth <= 0) {
				clientWidth = 1;
			}

			if (clientHeight <= 0) {
				clientHeight = 1;
			}

			gl.glViewport(0, 0, clientWidth, clientHeight);
			SetupProjection(clientWidth, clientHeight);
			SetupGLOptions();
			
			//Now setup our defualt modelview matrix
			gl.glMatrixMode(CSGL12.GLextConst.GL_MODELVIEW);
			gl.glLoadIdentity();

			gl.glPushMatrix();

			//Go away from user for 'zoom' length
			gl.glTranslated(0.0, 0.0, -zoom);
			gl.glRotated(rotx, 1.0, 0.0, 0.0);
			gl.glRotated(rotz, 0.0, 0.0, 1.0);
			gl.glTranslated(tran.x, tran.y, tran.z);

			//recalculate light direction in the camera space
			Transformation t1 = new Transformation();
			t1.SetRotationByAxis(rotx, 0, 0);
			Transformation t2 = new Transformation();
			t2.SetRotationByAxis(0, 0, rotz);
			ligthDirectionEC = lightPosition.Clone();
			ligthDirectionEC.Normalize();
			// The light direction goes through the same rotations as the model, z first and then
			// x, so the shader can use it in eye space. The translations are left out because this
			// is a direction.
			ligthDirectionEC = t2.Apply(ligthDirectionEC);
			ligthDirectionEC = t1.Apply(ligthDirectionEC);
			
			if (setting.RenderMode == RenderMode.Normal_Inspect) {
				activeShaderProgram = normalInspectShaderProgram;
			} else if (setting.RenderMode == RenderMode.TexMap_Inspect) {
				activeShaderProgram = texMapInspectShaderProgram;
			} else {
				activeShaderProgram = standardShaderProgram;
			}

			activeShaderProgram.Use();
			activeShaderProgram.SetFloat3Values("uLightDirectionEC", ligthDirectionEC.x, ligthDirectionEC.y, ligthDirectionEC.z);

			// Shadows are drawn first with no depth changes from parts. The non-alpha pass
			// follows, and the alpha pass runs last so transparent parts blend over what is
			// already drawn.
			RenderShadows();

			if (setting.ShowGrid) {
				DrawGrid(); //Check if we should show the Grid
			}

			if (mObject.CrashTree != null) { //render the crash boxes
				RenderCrashTree(mObject.CrashTree);
			}

			RenderSceneGraphNode(mObject.RootNode, RenderNodes.NonAlpha); //Recursively draw each model part in the meshObjectList
			RenderSceneGraphNode(mObject.RootNode, RenderNodes.Alpha); //This will draw transparent model parts

			gl.glPopMatrix(); //restore to normal

			// The program is unbound after each frame, so every frame must pick and use a program
			// again before it sets uniforms.
			gl.glUseProgram(CSGL12.GLconst.GL_NONE);
		}

		private void RenderShadows() {
			if (setting.ShowShadows) { //Render shadows
				gl.glPushMatrix();

				//First create light matrix to apply to each shadow model part
				double[,] matrix = new double[4,4]; //shadow projection
				// This is a planar projection onto z = 0 from the point light. A vertex (x,y,z)
				// maps to (Lz*x - Lx*z, Lz*y - Ly*z, 0, Lz - z), so dividing by w flattens it onto
				// the ground along the light ray.
				matrix[0,0] = lightPosition.z;
				matrix[0,1] = 0;
				matrix[0,2] = -lightPosition.x;
				matrix[0,3] = 0;
				matrix[1,0] = 0;
				matrix[1,1] = lightPosition.z;
				matrix[1,2] = -lightPosition.y;
				matrix[1,3] = 0;
				matrix[2,0] = 0;
				matrix[2,1] = 0;
				matrix[2,2] = 0;
				matrix[2,3] = 0;
				matrix[3,0] = 0;
				matrix[3,1] = 0;
				// The -1 in the bottom row makes w equal Lz - z. A vertex above the light height
				// (z >= Lz) would give a w of zero or less.
				matrix[3,2] = -1;
				matrix[3,3] = lightPosition.z;

				Transformation transf = new Transformation();
				transf.SetMatrix(matrix);

				// This is multiplied onto the current camera modelview, so the shadow is projected
				// in model space before the camera transform.
				gl.glMultMatrixd(transf.GetOpenGLMatrix());
				gl.glPolygonMode(CSGL12.GLconst.GL_FRONT_AND_BACK, CSGL12.GLextConst.GL_FILL);
				gl.glDisable(CSGL12.GLconst.GL_CULL_FACE);
				if (mObject.ShadowModel == null) { //Draw each model part as a shadow
					RenderSceneGraphNode(mObject.RootNode, RenderNodes.Shadow);
				} else { //Draw the modified shadow model object
					RenderSceneGraphNode(mObject.ShadowModel.RootNode, RenderNodes.Shadow);
				}
				gl.glPopMatrix();
			}
		}

		/// <summary>
		/// Draw all crash boxes 
		/// </summary>
		/// <param name="crash"></param>
		private void RenderCrashTree(CrashTree crash) {
			if (setting.ShowCrashBoxes) {
				gl.glPushMatrix();
				gl.glMultMatrixd(crash.GetTransformation(mTime).GetOpenGLMatrix());
				foreach (BoundingBox bbox in crash.GetCrashBoxes()) {
					// The crash boxes share one transform evaluated at mTime and are drawn unlit
					// as line boxes.
					RenderBoundingBox(bbox, setting.CrashBoxColor.R / 255.0, setting.CrashBoxColor.G / 255.0, setting.CrashBoxColor.B / 255.0);
				}
				gl.glPopMatrix();
			}
		}

		/// <summary>
		/// Recursive rendering routine for a model SceneGraph
		/// </summary>
		/// <param name="sn">The node to render</param>
		/// <param name="renderNodes"></param>
		private void RenderSceneGraphNode(SceneGraphNode sn, RenderNodes renderNodes) {
			//Load the local matrix
			gl.glPushMatrix();
			// Each node's transform is evaluated at mTime, so setting Time changes the pose of
			// every animated node on the next paint.
			gl.glMultMatrixd(sn.GetTransformation(mTime).GetOpenGLMatrix());

			// The node's transform stays pushed while its children draw, so each child's transform
			// is relative to its parent.
			if (sn is ModelPart) { //Check if node is a model part and render if its a node
				ModelPart p = sn as ModelPart;
				if (renderNodes == RenderNodes.Shadow) {
					// Shadow parts only need to match the active LOD. The EmptyLOD check used for
					// normal drawing is not applied to shadows.
					if (p.LOD == mActiveLOD && !p.Material.NoShadow) { //Draw only shadow in parts, not if it should not be NoShadow'ed
						DrawModelPart(p, renderNodes);
					}
				} else {
					RenderModelPart(p, renderNodes);
				}
			} else if (sn is AttachedObject) { //Check if node is an attachted object and render it if its a node
				RenderAttachedObject(sn as AttachedObject, renderNodes);
			}
			//Check if we need to recurse
			foreach (SceneGraphNode child in sn.Children) {
				RenderSceneGraphNode(child, renderNodes);
			}

			//Restore old matrix
			gl.glPopMatrix();
		}

		/// <summary>
		/// Either render the exhaust or attached platforms
		/// </summary>
		/// <param name="ao"></param>
		/// <param name="renderNodes"></param>
		private void RenderAttachedObject(AttachedObject ao, RenderNodes renderNodes) {
			// The axis lines are drawn only in the non-alpha pass, so they are not drawn a second
			// time in the alpha pass.
			if (setting.ShowAttachedObjects) { //Show ao always in nonalpha
				if (renderNodes == RenderNodes.NonAlpha) {
					//render attachted object geometry (z axis is blue, y axis is green, x axis is red)
					SetColorsAndTextures(new Material(0, 0, 1));
					activeShaderProgram.SetIntValue("uDoLightCalculations", 0);
					gl.glBegin(CSGL12.GLconst.GL_LINES);
					gl.glVertex3d(0d, 0d, 0d);
					gl.glVertex3d(0d, 0, 1);
					gl.glEnd();

					SetColorsAndTextures(new Material(0, 1, 0));
					activeShaderProgram.SetIntValue("uDoLightCalculations", 0);
					gl.glBegin(CSGL12.GLconst.GL_LINES);
					gl.glVertex3d(0d, 0d, 0d);
					gl.glVertex3d(0, 1, 0);
					gl.glEnd();

					SetColorsAndTextures(new Material(1, 0, 0));
					activeShaderProgram.SetIntValue("uDoLightCalculations", 0);
					gl.glBegin(CSGL12.GLconst.GL_LINES);
					gl.glVertex3d(0d, 0d, 0d);
					gl.glVertex3d(1, 0, 0);
					gl.glEnd();
				}

				Material mat;
				//Draw the attach point in the selected or normal attach point color
				if (ao == mHighlightedAttachedObject) {
					mat = new Material(
						setting.SelectedAttachPointColor.R / 255.0,
						setting.SelectedAttachPointColor.G / 255.0,
						setting.SelectedAttachPointColor.B / 255.0, 0.5);
				} else {
					mat = new Material(
						setting.AttachPointColor.R / 255.0,
						setting.AttachPointColor.G / 255.0,
						setting.AttachPointColor.B / 255.0, 0.5);
				}

				SetColorsAndTextures(mat);

				activeShaderProgram.SetIntValue("uDoLightCalculations", 0);

				// In the alpha pass only platforms are drawn, as translucent triangles. Other
				// attached objects draw nothing here beyond the colour setup.
				if (renderNodes == RenderNodes.Alpha) { //Special handling for alpha nodes			
					if (ao is AttachedPlatform) {  //Draw only platforms, not exhaust in the alpha pass
						AttachedPlatform p = ao as AttachedPlatform;

						gl.glBlendFunc(CSGL12.GLextConst.GL_SRC_ALPHA, CSGL12.GLextConst.GL_ONE_MINUS_SRC_ALPHA);
						gl.glEnable(CSGL12.GLconst.GL_POLYGON_OFFSET_FILL);
						// The negative offset pulls platform triangles toward the camera, so they
						// win the depth test against coplanar model surfaces.
						gl.glPolygonOffset(-5f, -5f);
						gl.glBegin(CSGL12.GLconst.GL_TRIANGLES);
						foreach (Triangle t in p.TriangleList) {
							gl.glVertex3d(t.Vertices[0].Coor.x, t.Vertices[0].Coor.y, t.Vertices[0].Coor.z);
							gl.glVertex3d(t.Vertices[1].Coor.x, t.Vertices[1].Coor.y, t.Vertices[1].Coor.z);
							gl.glVertex3d(t.Vertices[2].Coor.x, t.Vertices[2].Coor.y, t.Vertices[2].Coor.z);
						}
						gl.glEnd();
						// The blend and offset are put back to the defaults that
						// RestoreOpenGLSettingsAfterDrawingModelPart uses.
						gl.glBlendFunc(CSGL12.GLextConst.GL_ONE, CSGL12.GLextConst.GL_ZERO);
						gl.glDisable(CSGL12.GLconst.GL_POLYGON_OFFSET_FILL);
					}
				} else { //draw a point at the attach position
					gl.glPointSize(6);
					gl.glBegin(CSGL12.GLconst.GL_POINTS);
					gl.glVertex3d(0d, 0d, 0d);
					gl.glEnd();
				}
			}

			// Effects are handled even when attached objects are hidden, because this check sits
			// outside the ShowAttachedObjects block.
			if (ao is AttachedEffect && setting.ShowParticleEffects) {
				if (renderNodes == RenderNodes.NonAlpha) {
					AttachedEffect effect = ao as AttachedEffect;
					// Each effect is read from its file only once and then kept here, so its state
					// carries over between frames. The dictionary is cleared on geometry reset or
					// when the object is cleared.
					if (!particleEffectDict.ContainsKey(effect)) {
						ParticleEffects.FXReader fx = new ParticleEffects.FXReader();
						particleEffectDict.Add(effect, fx.Read(effect.EffectName));
					}
					RenderSpecialEffect(particleEffectDict[effect]);
				}
			}
		}

		/// <summary>
		/// Sets up the required OpenGL state for rending particles (called once per effect or subeffect)
		/// </summary>
		/// <param name="emitter"></param>
		private void SetupStateBeforeParticles(ParticleEffects.ParticleEmitter emitter) {
			// Particle textures go into the same dictionary as model textures. ReadTexture already
			// skips existing keys and also counts the texture on mObject.
			if (!textureDict.ContainsKey(emitter.Texture)) {
				ReadTexture(emitter.Texture);
			}

			Material mat = new Material();
			mat.DiffuseTexture = emitter.Texture;
			SetColorsAndTextures(mat);
			// This is set after SetColorsAndTextures, which sets uBlendColorAndTexture itself, so
			// the particle colour is always mixed with its texture.
			activeShaderProgram.SetIntValue("uBlendColorAndTexture", 1);

			// BlendMode 0 is opaque and 1 is normal alpha. 2 and any other value both use additive
			// blending with source alpha.
			if (emitter.BlendMode == 0) {
				gl.glBlendFunc(CSGL12.GLconst.GL_ONE, CSGL12.GLconst.GL_ZERO);
			} else if (emitter.BlendMode == 1) {
				gl.glBlendFunc(CSGL12.GLextConst.GL_SRC_ALPHA, CSGL12.GLextConst.GL_ONE_MINUS_SRC_ALPHA);
			} else if (emitter.BlendMode == 2) {
				gl.glBlendFunc(CSGL12.GLextConst.GL_SRC_ALPHA, CSGL12.GLextConst.GL_ONE);
			} else {
				gl.glBlendFunc(CSGL12.GLextConst.GL_SRC_ALPHA, CSGL12.GLextConst.GL_ONE);
			}

			// Depth testing is turned off for every emitter. SetupStateAfterParticles must run
			// after each one to turn it back on, or everything drawn later ignores depth.
			gl.glDisable(CSGL12.GLconst.GL_DEPTH_TEST); //Sorting isn't perfect, so depth testing will not work some subsystems would render on top of the particles
		}

		/// <summary>
		/// Restores the state after rendering particle effects (called once per effect or subeffect)
		/// </summary>
		private void SetupStateAfterParticles() {
			gl.glBindTexture(CSGL12.GLconst.GL_TEXTURE_2D, -1);
			gl.glDisable(CSGL12.GLconst.GL_TEXTURE_2D);
			gl.glBlendFunc(CSGL12.GLextConst.GL_ONE, CSGL12.GLextConst.GL_ZERO);
			gl.glEnable(CSGL12.GLconst.GL_DEPTH_TEST);// reneable depth testing for the rest of the plane
		}

		private void StopEffectSound() {
			if (effectSoundPlayer != null) {
				effectSoundPlayer.Stop();
				effectSoundPlayer.Dispose();
			}
			effectSoundPlayer = null;
		}

		private void TryPlayEffectSound(string filename, bool looping) {
			// Only one effect sound plays at a time. Later effects are silent until
			// StopEffectSound releases the player.
			if (effectSoundPlayer == null && setting.PlaySounds) {
				effectSoundPlayer = new System.Media.SoundPlayer(filename);
				effectSoundPlayer.Load();

				if (looping) {
					effectSoundPlayer.PlayLooping();
				} else {
					effectSoundPlayer.Play();
				}
			}
		}

		/// <summary>
		/// Recursive routine to render a particle effect (an effect is a collection of emitter each specifying where and how particles are created for a subsystem "effect type")
		/// </summary>
		/// <param name="specialEffect"></param>
		private void RenderSpecialEffect(ParticleEffects.EffectComponent specialEffect) {
			// Each effect advances one step per render, so animation speed follows the number of
			// repaints and not mTime.
			specialEffect.Update();

			if (specialEffect is ParticleEffects.EffectController) {
				ParticleEffects.EffectController effectController = specialEffect as ParticleEffects.EffectController;

				foreach (ParticleEffects.EffectComponent subEffect in effectController.GetActiveSubEffects()) {
					RenderSpecialEffect(subEffect);
				}
			} else if (specialEffect is ParticleEffects.ParticleEffect) {
				ParticleEffects.ParticleEffect effect = specialEffect as ParticleEffects.ParticleEffect;

				if (effect.SoundFile != null)
					TryPlayEffectSound(effect.SoundFile, effect.SoundLooping);

				gl.glPushMatrix();
				gl.glTranslated(effect.Position.x, effect.Position.y, effect.Position.z);

				foreach (ParticleEffects.ParticleEmitter emitter in effect.GetEmitters()) {
					gl.glPushMatrix();
					SetupStateBeforeParticles(emitter);
					IList<ParticleEffects.Particle> particles = emitter.Particles;
					foreach (ParticleEffects.Particle particle in particles) {
						RenderParticle(particle, setting.FadeParticles);
					}
					SetupStateAfterParticles();
					gl.glPopMatrix();
				}
				gl.glPopMatrix();
			}
		}

		/// <summary>
		/// This turns the model view matrix into billboard matrix by removing the rotation part from it (we want it to be always facing the camera)
		/// </summary>
		private void SetBillboardMatrix() {
			float[] modelview = new float[16];
			gl.glGetFloatv(CSGL12.GLconst.GL_MODELVIEW_MATRIX, modelview);
			// Replacing the upper-left 3x3 with identity keeps the translation column (elements 12
			// to 14) but drops rotation and scale. The quad then faces the camera at the
			// particle's eye-space position.
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 3; j++) {
					if (i == j) //diagonal =! 0
						modelview[i * 4 + j] = 1;
					else //Other => 0
						modelview[i * 4 + j] = 0;
				}
			}
			// This replaces the whole modelview, so it must come after the particle translation
			// and before glScaled, and inside RenderParticle's push/pop.
			gl.glLoadMatrixf(modelview);
		}

		private void DrawParticle(ParticleEffects.Particle particle, bool fade) {
			// Set colour
			Color particleColour = particle.Color(fade);
			activeShaderProgram.SetFloat4Values("uDiffuseColor", particleColour.r, particleColour.g, particleColour.b, particleColour.a);
			activeShaderProgram.SetFloat4Values("uAmbientColor", particleColour.r, particleColour.g, particleColour.b, particleColour.a);
			
			// Set lighting (Fake so that the effect glows)
			activeShaderProgram.SetIntValue("uDoLightCalculations", 0);
			
			// Draw billboard
			gl.glBegin(CSGL12.GLextConst.GL_QUADS);
			{
				gl.glTexCoord2d(particle.UV1.x, particle.UV1.y);
				gl.glVertex3d(-0.5, -0.5, 0);
				gl.glTexCoord2d(particle.UV2.x, particle.UV1.y);
				gl.glVertex3d(0.5, -0.5, 0);
				gl.glTexCoord2d(particle.UV2.x, particle.UV2.y);
				gl.glVertex3d(0.5, 0.5, 0);
				gl.glTexCoord2d(particle.UV1.x, particle.UV2.y);
				gl.glVertex3d(-0.5, 0.5, 0);
			}
			gl.glEnd();
		}

		/// <summary>
		/// This function draws an individual particle in 3-space
		/// </summary>
		/// <param name="particle"></param>
		/// <param name="fade"></param>
		private void RenderParticle(ParticleEffects.Particle particle, bool fade) {
			gl.glPushMatrix();

			// Set world pos to be the center of the particle
			gl.glTranslated(particle.Position.x, particle.Position.y, particle.Position.z);

			// Rotate particle to face camera if flag is set
			if (!particle.GroundNormal) {
				SetBillboardMatrix();
			}

			// The y and z scales are swapped here. The quad is drawn in its local XY plane, so
			// particle.Scale.z sizes the quad's vertical axis.
			gl.glScaled(particle.Scale.x, particle.Scale.z, particle.Scale.y);
			DrawParticle(particle, fade);
			gl.glPopMatrix();
		}

		/// <summary>
		/// Renders a bounding box around a given model part
		/// </summary>
		/// <param name="bbox"></param>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		private void RenderBoundingBox(BoundingBox bbox, double r, double g, double b) {
			Material mat = new Material(r, g, b);
			SetColorsAndTextures(mat);
			activeShaderProgram.SetIntValue("uDoLightCalculations", 0);
			gl.glBegin(CSGL12.GLconst.GL_LINES);
			//Draw lines on the back
			gl.glVertex3d(bbox.min.x, bbox.min.y, bbox.min.z);
			// The 24 vertices form 12 GL_LINES pairs, one for each edge of the box.
			gl.glVertex3d(bbox.max.x, bbox.min.y, bbox.min.z);
			gl.glVertex3d(bbox.min.x, bbox.min.y, bbox.min.z);
			gl.glVertex3d(bbox.min.x, bbox.max.y, bbox.min.z);
			gl.glVertex3d(bbox.max.x, bbox.max.y, bbox.min.z);
			gl.glVertex3d(bbox.max.x, bbox.min.y, bbox.min.z);
			gl.glVertex3d(bbox.max.x, bbox.max.y, bbox.min.z);
			gl.glVertex3d(bbox.min.x, bbox.max.y, bbox.min.z);
			//draw lines in the front
			gl.glVertex3d(bbox.min.x, bbox.min.y, bbox.max.z);
			gl.glVertex3d(bbox.max.x, bbox.min.y, bbox.max.z);
			gl.glVertex3d(bbox.min.x, bbox.min.y, bbox.max.z);
			gl.glVertex3d(bbox.min.x, bbox.max.y, bbox.max.z);
			gl.glVertex3d(bbox.max.x, bbox.max.y, bbox.max.z);
			gl.glVertex3d(bbox.max.x, bbox.min.y, bbox.max.z);
			gl.glVertex3d(bbox.max.x, bbox.max.y, bbox.max.z);
			gl.glVertex3d(bbox.min.x, bbox.max.y, bbox.max.z);
			//draw the lines connecting the two square sides
			gl.glVertex3d(bbox.min.x, bbox.min.y, bbox.min.z);
			gl.glVertex3d(bbox.min.x, bbox.min.y, bbox.max.z);
			gl.glVertex3d(bbox.min.x, bbox.max.y, bbox.min.z);
			gl.glVertex3d(bbox.min.x, bbox.max.y, bbox.max.z);
			gl.glVertex3d(bbox.max.x, bbox.min.y, bbox.min.z);
			gl.glVertex3d(bbox.max.x, bbox.min.y, bbox.max.z);
			gl.glVertex3d(bbox.max.x, bbox.max.y, bbox.min.z);
			gl.glVertex3d(bbox.max.x, bbox.max.y, bbox.max.z);
			gl.glEnd();
		}

		/// <summary>
		/// Draws the vertices of one model part in the OpenGL control
		/// </summary>
		/// <param name="p">The model part to render</param>
		private void RenderModelPart(ModelPart p, RenderNodes renderNodes) {
			if (p.LOD == mActiveLOD && !p.EmptyLOD) { //Only draw current LOD
				// Opaque parts are drawn only in the non-alpha pass and transparent parts only in
				// the alpha pass, so each part is drawn once per frame.
				if ((p.Material.HasTransparency() && renderNodes == RenderNodes.Alpha) || (!p.Material.HasTransparency() && renderNodes == RenderNodes.NonAlpha) || renderNodes == RenderNodes.Shadow) {
					DrawModelPart(p, renderNodes);

					if (renderNodes != RenderNodes.Shadow) {
						if (setting.ShowNormals) {
							DrawNormals(p);
						}

						if (setting.ShowBoundingBox) { //draw bounding box around the model part
							RenderBoundingBox(p.GetBoundingBox(), 1, 1, 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets up some global openGL settings that affect all rendering
		/// </summary>
		private void SetupGLOptions() {
			gl.glCullFace(CSGL12.GLextConst.GL_BACK);
			gl.glFrontFace(CSGL12.GLextConst.GL_CCW);
			gl.glDisable(CSGL12.GLconst.GL_TEXTURE_2D);
			gl.glShadeModel(CSGL12.GLextConst.GL_SMOOTH);
			gl.glEnable(CSGL12.GLconst.GL_DEPTH_TEST);

			//set values depth function
			gl.glDepthFunc(CSGL12.GLextConst.GL_LEQUAL);

			gl.glEnable(CSGL12.GLconst.GL_NORMALIZE);
			gl.glEnable(CSGL12.GLconst.GL_BLEND);
			gl.glEnable(CSGL12.GLconst.GL_ALPHA_TEST);
		}

		/// <summary>
		/// Resets the view (zoom + position)
		/// </summary>
		public void ResetView() {
			zoom = 1000;
			zoom_orig = zoom;
			tran.x = 0;
			tran.y = 0;
			tran.z = 0;
			firstMouse = true;
			
			switch (setting.ViewMode) {
				case ViewMode.FreeRotate:
					rotx = 285;
					rotz = 330;
					break;
				case ViewMode.Left:
					rotx = 270;
					rotz = 90;
					break;
				case ViewMode.Right:
					rotx = 270;
					rotz = 270;
					break;
				case ViewMode.Front:
					rotx = 270;
					rotz = 180;
					break;
				case ViewMode.Back:
					rotx = 270;
					rotz = 0;
					break;
				case ViewMode.Top:
					rotx = 0;
					rotz = 0;
					break;
				case ViewMode.Bottom:
					rotx = 180;
					rotz = 0;
					break;
			}			
		}

		public void ResetView(BoundingBox bbox) {
			setting = new Renderer3DSetting();
			ResetView();
			// The zoom is twice the bounding radius with a floor of 5, and zoom_orig is kept so
			// that later zoom steps are proportional to the model's size. Example: a radius of 40
			// gives a zoom of 80 and a key step of 80*ZoomScale*0.05.
			zoom = (float)System.Math.Max(5, bbox.Radius * 2);
			zoom_orig = zoom;
			// Translating by the negated box centre makes rotations pivot around the model's
			// middle.
			tran.x = -(bbox.min.x + bbox.max.x) / 2;
			tran.y = -(bbox.min.y + bbox.max.y) / 2;
			tran.z = -(bbox.min.z + bbox.max.z) / 2;			
		}

		public void SaveImage(string filename) {
			CSGL12.CSGL12Support.SupportWriteViewportToImageFile(gl, filename, System.Drawing.Imaging.ImageFormat.Jpeg);
		}

		/// <summary>
		/// Sets the lod to display 
		/// </summary>
		public int LOD {
			set {
				mActiveLOD = value;
			}
		}

		/// <summary>
		/// Gets or sets the time used to animate the object
		/// </summary>
		public double Time {
			get {
				return mTime;
			}
			set {
				mTime = value;
			}
		}

		/// <summary>
		/// Populates the renderer with the new object
		/// </summary>
		/// <param name="newObj">the new object to display</param>
		public void SetObjectModel(ObjectModel newObj, ObjectChangeLevel level) {
			loadingObject = true;
			mObject = newObj;
			setting = new Renderer3DSetting();

			if (mObject != null) {
				// The change levels are ordered so that a lower value means a larger reset. Each
				// level also does every step of the levels above it, from view reset down to
				// texture reload.
				if (level <= ObjectChangeLevel.ModelLoaded) {
					BoundingBox bbox = newObj.GetBoundingBox();
					// A model with zero radius gets a 20-unit box around the origin, so the zoom
					// is not driven by a zero size.
					if (bbox.Radius == 0) {
						bbox = new BoundingBox();
						bbox.min = new Vector3d(-10, -10, -10);
						bbox.max = new Vector3d(10, 10, 10);
					}
					ResetView(bbox);
				}

				if (level <= ObjectChangeLevel.Geometry) {
					particleEffectDict.Clear();
					StopEffectSound();
					GenerateArrays();
				}
				
				if (level <= ObjectChangeLevel.TextureChanged) {
					// The GL textures are deleted before the texture counts on the object are
					// reset, so LoadTextures starts with no cached names.
					ClearTextureDict();
					mObject.RemoveUnusedTextures();
					mObject.ResetTextureCount();
				}

				if (level <= ObjectChangeLevel.Material) {
					LoadTextures();
				}
			} else {
				ClearTextureDict();
				particleEffectDict.Clear();
				StopEffectSound();
				ResetView();
			}
			loadingObject = false;
		}

		/// <summary>
		/// Checks for ALL OpenGL Errors and prints them
		/// </summary>
		/// <param name="location"></param>
		void CheckGLError(string location) {
			int error;
			// glGetError gives one pending error per call, so this loops until it returns
			// GL_NO_ERROR and reports every flag that is set.
			while ((error = gl.glGetError()) != CSGL12.GLconst.GL_NO_ERROR) {
				System.Console.WriteLine("GL error found from caller {0}", location);
				switch (error) {
					case CSGL12.GLextConst.GL_INVALID_ENUM: { System.Console.WriteLine("Invalid enum"); break; }
					case CSGL12.GLextConst.GL_INVALID_VALUE: { System.Console.WriteLine("Invalid value"); break; }
					case CSGL12.GLextConst.GL_INVALID_OPERATION: { System.Console.WriteLine("Invalid operation"); break; }
					case CSGL12.GLextConst.GL_STACK_OVERFLOW: { System.Console.WriteLine("Stack overflow"); break; }
					case CSGL12.GLextConst.GL_STACK_UNDERFLOW: { System.Console.WriteLine("Stack underflow"); break; }
					case CSGL12.GLextConst.GL_OUT_OF_MEMORY: { System.Console.WriteLine("Out of memory"); break; }
					case CSGL12.GLextConst.GL_INVALID_FRAMEBUFFER_OPERATION: { System.Console.WriteLine("Invalid framebuffer operation"); break; }
					default: { System.Console.WriteLine("Unknown GL error {0}", error); break; }
				}
			}
		}

		/// <summary>
		/// Called to create normal, vertex, texture coordinate and draw normal arrays
		/// </summary>
		private void CreateArrayObjects() {
			int triangleCount = 0;
			foreach (ModelPart part in mObject.ModelPartList) {
				triangleCount += part.TriangleList.Count;
			}
			if (mObject.ShadowModel != null) {
				foreach (ModelPart part in mObject.ShadowModel.ModelPartList) {
					triangleCount += part.TriangleList.Count;
				}
			}


			mPartIndex = new Dictionary<ModelPart,int>();
			// The arrays are sized for the main model plus the shadow model, since
			// FillArrayObjects appends the shadow parts after the main parts. Both methods must
			// walk the same lists in the same order, or the indices will point outside the arrays.
			mVertexArray = new double[triangleCount * 3 * 3];
			mNormalArray = new double[triangleCount * 3 * 3];
			// This holds two points per vertex, the vertex and its tip at vertex plus normal. That
			// gives triangleCount*3 vertices * 2 points * 3 doubles.
			mDrawNormalVerticesArray = new double[triangleCount * 3 * 3 * 2];
			mTextureCoordinateArray = new double[triangleCount * 3 * 2];
		}

		/// <summary>
		/// Used to fill the large array objects with vertices, normals, texture coordinates and normal lines
		/// </summary>
		/// <param name="arrayPointer"></param>
		/// <param name="t"></param>
		/// <param name="i"></param>
		private void AddTriangleToArray(int arrayPointer, Triangle t, int i) {
			mVertexArray[arrayPointer * 3 + 0] = t.Vertices[i].Coor.x;
			mVertexArray[arrayPointer * 3 + 1] = t.Vertices[i].Coor.y;
			mVertexArray[arrayPointer * 3 + 2] = t.Vertices[i].Coor.z;
			mNormalArray[arrayPointer * 3 + 0] = t.Vertices[i].Normal.x;
			mNormalArray[arrayPointer * 3 + 1] = t.Vertices[i].Normal.y;
			mNormalArray[arrayPointer * 3 + 2] = t.Vertices[i].Normal.z;
			mTextureCoordinateArray[arrayPointer * 2 + 0] = t.Vertices[i].TexCoor.x;
			mTextureCoordinateArray[arrayPointer * 2 + 1] = t.Vertices[i].TexCoor.y;
			// The stride is 6 because each vertex owns two consecutive xyz points in the
			// normal-line array. Example: arrayPointer 4 writes indices 24 to 29.
			mDrawNormalVerticesArray[arrayPointer * 6 + 0] = t.Vertices[i].Coor.x;
			mDrawNormalVerticesArray[arrayPointer * 6 + 1] = t.Vertices[i].Coor.y;
			mDrawNormalVerticesArray[arrayPointer * 6 + 2] = t.Vertices[i].Coor.z;
			mDrawNormalVerticesArray[arrayPointer * 6 + 3] = t.Vertices[i].Coor.x + t.Vertices[i].Normal.x;
			mDrawNormalVerticesArray[arrayPointer * 6 + 4] = t.Vertices[i].Coor.y + t.Vertices[i].Normal.y;
			mDrawNormalVerticesArray[arrayPointer * 6 + 5] = t.Vertices[i].Coor.z + t.Vertices[i].Normal.z;
		}

		private void FillArrayObjects() {
			int arrayPointer = 0;

			foreach (ModelPart p in mObject.ModelPartList) {
				// This stores the running vertex offset, not a triangle index. DrawModelPart and
				// DrawNormals rely on that unit.
				mPartIndex.Add(p, arrayPointer);
				foreach (Triangle t in p.TriangleList) {
					// add each vertex and the assorted normal and texture coordinates to our arrays so that OpenGL can read them
					for (int h = 0; h < 3; h++) {
						AddTriangleToArray(arrayPointer, t, h);
						arrayPointer++;
					}
				}
			}

			if (mObject.ShadowModel != null) {
				foreach (ModelPart p in mObject.ShadowModel.ModelPartList) {
					// Shadow model parts continue from the vertex offset where the main parts
					// ended, so they share one set of arrays.
					mPartIndex.Add(p, arrayPointer);
					foreach (Triangle t in p.TriangleList) {
						// add each vertex and the assorted normal and texture coordinates to our arrays so that OpenGL can read them
						for (int h = 0; h < 3; h++) {
							AddTriangleToArray(arrayPointer, t, h);
							arrayPointer++;
						}
					}
				}
			}
		}

		private static Dictionary<Vector3d,Color> GeneratePerformanceColours(ModelPart p) {
			Dictionary<Vector3d,List<Vector3d>> normalDict = new Dictionary<Vector3d,List<Vector3d>>();
			Dictionary<Vector3d,List<Vector3d>> texCoorDict = new Dictionary<Vector3d,List<Vector3d>>();

			foreach (Triangle t in p.TriangleList) {
				foreach (Vertex v in t.Vertices) {
					if (!normalDict.ContainsKey(v.Coor)) {
						normalDict.Add(v.Coor, new List<Vector3d>());
						normalDict[v.Coor].Add(v.Normal);
						texCoorDict.Add(v.Coor, new List<Vector3d>());
						texCoorDict[v.Coor].Add(v.TexCoor);
					} else {
						List<Vector3d> normalArray = normalDict[v.Coor];
						if (!normalArray.Contains(v.Normal)) normalArray.Add(v.Normal);
						List<Vector3d> texCoorArray = texCoorDict[v.Coor];
						if (!texCoorArray.Contains(v.TexCoor)) texCoorArray.Add(v.TexCoor);
					}
				}
			}

			Dictionary<Vector3d,Color> pdict = new Dictionary<Vector3d,Color>();
			foreach (KeyValuePair<Vector3d,List<Vector3d>> k in normalDict) {
				// Distinct normals and texture coordinates per position are capped at three and
				// shifted to start at 0, giving values from 0 to 2. Example: 2 normals and 1
				// texcoord give normalCount 1 and texCoorCount 0.
				int normalCount = System.Math.Min(3, k.Value.Count) - 1;
				int texCoorCount = System.Math.Min(3, texCoorDict[k.Key].Count) - 1;
				// The combined count is capped at 2, so the green channel never goes below 0.
				int generalCount = System.Math.Min(2, normalCount + texCoorCount);
				// With that example, R = 1 - 1/2 = 0.5, G = 1 - 1/2 = 0.5 and B = 1 - 0/2 = 1. A
				// position with one normal and one texcoord stays white (1,1,1).
				double normalR = (texCoorCount == 0) ? 1 - ((double)normalCount / 2) : 1;
				double normalG = 1 - ((double)generalCount / 2);
				double normalB = (normalCount == 0) ? 1 - ((double)texCoorCount / 2) : 1;
				Color col = new Color(normalR, normalG, normalB, 1, Color.colorType.Ambient);
				pdict.Add(k.Key, col);
			}
			return pdict;
		}

		/// <summary>
		/// Creates new arrays and fills them with the geometry of the object
		/// </summary>
		private void GenerateArrays() {
			// With no model parts the arrays and mPartIndex are left as they were before. Drawing
			// still reads them through mPartIndex, so a part that was never filled here would not
			// be in the dictionary.
			if (mObject.ModelPartList.Count > 0) {
				CreateArrayObjects();
				FillArrayObjects();
			}
		}
		#endregion
	}
}
