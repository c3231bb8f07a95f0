/*
 * Converts a COLLADA (.dae) file into one ObjectModel whose scene graph mirrors the file's node
 * hierarchy. Read loads the document, adds a node that scales by the file's meter unit, and passes
 * each node of the referenced visual scene to ProcessNode. ProcessNode adds transform groups,
 * follows instance_node links through FindNode, and for each instance_geometry fills matDict from
 * bind_material before ReadGeometry turns the primitives into triangles. The fields dae, obj and
 * matDict hold the state these methods share, so GetMaterial, ReadGeometry and the lookups only
 * work while Read is running. Progress and log messages go out through events.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.IO;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;

namespace EvviRex.ObjectReader {
	/// <summary>
	/// Registers itself with the EventDistributor when built and unregisters only in its finalizer,
	/// so it stays registered until the garbage collector finalizes it.
	/// </summary>
	class DAEReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage {
		/// <summary>
		/// Parsed document set by Read; every lookup method below searches its collections.
		/// </summary>
		COLLADA.Document dae;
		/// <summary>
		/// Model being built by the current Read; ReadGeometry adds parts to it through GetPart.
		/// </summary>
		ObjectModel obj;
		/// <summary>
		/// Maps bind_material symbols to materials for the geometry instance being processed; it is
		/// replaced or set to null at each instance_geometry and read by ReadGeometry.
		/// </summary>
		Dictionary<string, Material> matDict;

		public DAEReader() {
			EventDistributor.Instance.RegisterComponent(this);
		}

		#region events
		public event EventLogMessage EventLogMessage;

		/// <summary>
		/// With no subscribers the message is dropped; the source is always reported as
		/// "DAEReader".
		/// </summary>
		void RaiseLogEvent(string message, EventLogLevel level) {
			if (EventLogMessage != null) {
				EventLogMessage(message, "DAEReader", DateTime.Now, level);
			}
		}

		public event ProgressMessage ProgressMessage;

		/// <summary>
		/// Read reports only 0.0 at the start and 1.0 at the end, with no intermediate values.
		/// </summary>
		void RaiseProgressEvent(double progress) {
			if (ProgressMessage != null) {
				ProgressMessage(progress, "Reading DAE");
			}
		}
		#endregion

		~DAEReader() {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		#region IObjectReader Members

		public string[] GetExtension() {
			return new string[] { "DAE" };
		}

		public string[] GetDescription() {
			return new string[] { "COLLADA file" };
		}

		/// <summary>
		/// Mеthod to see if the reader can read the file
		/// </summary>
		/// <param name="filename">The filename of the file</param>
		/// <returns>True or false, afther wherether the reader can read the file</returns>
		public bool CanRead(string filename) {

			// This is a case-insensitive substring test on the name alone, so "Scene.DAE" and
			// "scene.dae.bak" both return true and the file content is never inspected.
			string lower = filename.ToLower();
			if (lower.Contains(".dae")) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Mеthod to clean up, call this afther reading completed
		/// </summary>
		public void CleanUp() {
			// The list returned by Read still refers to the model, so clearing obj here does not
			// affect the caller's copy.
			dae = null;
			obj = null;
			matDict = null;
		}

		/// <summary>
		/// Each instance_material symbol is paired with the material its target fragment names;
		/// Dictionary.Add throws on a repeated symbol.
		/// </summary>
		Dictionary<string, Material> BuildMaterialList(COLLADA.Document.BindMaterial bindMat) {

			Dictionary<string, Material> materialDict = new Dictionary<string, Material>();

			foreach (COLLADA.Document.InstanceMaterial mat in bindMat.instanceMaterials.Values) {
				materialDict.Add(mat.symbol, GetMaterial(mat.target.Fragment));
			}

			return materialDict;
		}

		/// <summary>
		/// Linear search by image id; the image path is made relative to the document's base URI
		/// and unescaped, so %20 becomes a space. Returns null when no image has that id.
		/// </summary>
		String GetTextureImage(String imageID) {

			foreach (COLLADA.Document.Image image in dae.images) {
				if (image.id == imageID) {
					System.Uri relativePath = dae.baseURI.MakeRelativeUri(image.init_from.Uri);
					return Uri.UnescapeDataString(relativePath.ToString());
				}
			}

			return null;
		}

		/// <summary>
		/// With newparams present, tex names a sampler2D whose source names a surface whose
		/// init_from is the image id, so two lookups lead to GetTextureImage. Without newparams,
		/// tex is taken as the image id directly. Any other chain yields null.
		/// </summary>
		String GetTexture(String tex, COLLADA.Document.ProfileCOMMON profile) {

			if (profile.newParams.Count > 0) {
				COLLADA.Document.NewParam param = profile.newParams[tex];
				if (param.param is COLLADA.Document.Sampler2D) {
					COLLADA.Document.Sampler2D sampler = param.param as COLLADA.Document.Sampler2D;
					COLLADA.Document.NewParam sampParam = profile.newParams[sampler.source];
					if (sampParam.param is COLLADA.Document.Surface) {
						COLLADA.Document.Surface surface = sampParam.param as COLLADA.Document.Surface;
						String imageId = surface.initFrom;
						return GetTextureImage(imageId);
					}
				}
			} else {
				return GetTextureImage(tex);
			}
			return null;
		}

		/// <summary>
		/// Always returns a Material; if no material id matches uri, the default new Material comes
		/// back unchanged. Each matching effect writes into the same object, so a later match
		/// overwrites colours set by an earlier one.
		/// </summary>
		Material GetMaterial(string uri) {
			Material mat = new Material();

			foreach (COLLADA.Document.Material material in dae.materials) {
				if (material.id == uri) {
					foreach (COLLADA.Document.Effect effect in dae.effects) {
						if (effect.id == material.instanceEffect.Fragment) {
							COLLADA.Document.ProfileCOMMON profile = GetCommonProfile(effect);
							COLLADA.Document.SimpleShader shader = profile.technique.shader;

							if (shader.diffuse is COLLADA.Document.Color) {
								COLLADA.Document.Color diffuse = shader.diffuse as COLLADA.Document.Color;
								mat.SetColor(
									new Color(
										diffuse.floats[0],
										diffuse.floats[1],
										diffuse.floats[2],
										diffuse.floats[3],
										Color.colorType.Diffuse)
										);
								// An alpha below 1 in the diffuse colour marks the material as
								// transparent, using the stored colour's A value.
								if (diffuse.floats[3] < 1) {
									mat.SetDefaultTransparent(mat.GetColor(Color.colorType.Diffuse).A);
								}

							} else if (shader.diffuse is COLLADA.Document.Texture) {
								COLLADA.Document.Texture diffuse = shader.diffuse as COLLADA.Document.Texture;
								// Only a diffuse texture creates mat.Texture. The specular and
								// emission texture branches below add sub-textures only when this
								// has already run.
								string diffuseFilename = GetTexture(diffuse.texture, profile);
								// Separators become backslashes for the diffuse texture only;
								// sub-textures and the bump texture keep the path as GetTexture
								// returned it.
								diffuseFilename = diffuseFilename.Replace('/', '\\');
								mat.Texture = new Texture(diffuseFilename);
							}

							if (shader.ambient is COLLADA.Document.Color) {
								COLLADA.Document.Color ambient = shader.ambient as COLLADA.Document.Color;
								mat.SetColor(
									new Color(
										ambient.floats[0],
										ambient.floats[1],
										ambient.floats[2],
										ambient.floats[3],
										Color.colorType.Ambient));
							}
							if (shader.specular is COLLADA.Document.Color) {
								COLLADA.Document.Color specular = shader.specular as COLLADA.Document.Color;
								mat.SetColor(new Color(
									specular.floats[0],
									specular.floats[1],
									specular.floats[2],
									specular.floats[3],
									Color.colorType.Specular));
							} else if (shader.specular is COLLADA.Document.Texture) {
								COLLADA.Document.Texture specular = shader.specular as COLLADA.Document.Texture;
								if (mat.Texture != null) mat.Texture.AddSubTexture(GetTexture(specular.texture, profile), Texture.TextureType.Specular);
							}

							if (shader.emission is COLLADA.Document.Color) {
								COLLADA.Document.Color emission = shader.emission as COLLADA.Document.Color;
								mat.SetColor(new Color(emission.floats[0], emission.floats[1], emission.floats[2], emission.floats[3], Color.colorType.Emissive));
							} else if (shader.emission is COLLADA.Document.Texture) {
								COLLADA.Document.Texture emission = shader.emission as COLLADA.Document.Texture;
								if (mat.Texture != null) mat.Texture.AddSubTexture(GetTexture(emission.texture, profile), Texture.TextureType.Emissive);
							}

							// The diffuse colour's alpha is recomputed from the opaque mode.
							// Example: A_ONE with transparent alpha 0.5 and transparency 0.8 gives
							// 0.4, and A_ZERO gives 0.6. The RGB modes use the luminance weights,
							// which sum to 1, so white with transparency 1 gives alpha 1 for
							// RGB_ONE. Any opaque value not matched falls into the last branch.
							if (shader.transparent is COLLADA.Document.Color && shader.transparency is COLLADA.Document.Float) {
								COLLADA.Document.TransparentColor transparent = shader.transparent as COLLADA.Document.TransparentColor;
								COLLADA.Document.Float transparency = shader.transparency as COLLADA.Document.Float;
								Color col = mat.GetColor(Color.colorType.Diffuse);

								if (transparent.opaque == "A_ONE") {
									col.a = transparent.floats[3] * transparency.theFloat;
								} else if (transparent.opaque == "A_ZERO") {
									col.a = 1 - transparent.floats[3] * transparency.theFloat;
								} else if (transparent.opaque == "RGB_ONE") {
									col.a = (transparent.floats[0] * 0.212671 + transparent.floats[1] * 0.715160 + transparent.floats[2] * 0.072169) * transparency.theFloat;
								} else {
									col.a = 1 - (transparent.floats[0] * 0.212671 + transparent.floats[1] * 0.715160 + transparent.floats[2] * 0.072169) * transparency.theFloat;
								}

								// Writing back the colour taken from GetColor keeps the diffuse
								// RGB values and changes only the alpha.
								mat.SetColor(col);
								if (col.a < 1) {
									mat.SetDefaultTransparent(col.A);
								}
							}

							// The material becomes double-sided only when the extra value is
							// exactly "1".
							if (profile.technique_extra != null) {
								if (profile.technique_extra.doublesided != null) {
									if (profile.technique_extra.doublesided == "1") {
										mat.DoubleSided = true;
									}
								}
							}
							// The bump texture is resolved through the same newparam chain as the
							// other textures and is stored as a path string.
							if (profile.technique.technique_extra != null) {
								if (profile.technique.technique_extra.bump_texture != null) {
									string bumpTex = GetTexture(profile.technique.technique_extra.bump_texture.texture, profile);
									mat.BumpTexture = bumpTex;
								}
							}
						}
					}
				}
			}

			return mat;
		}

		/// <summary>
		/// Returns the first COMMON profile of the effect, or null when the effect has none.
		/// </summary>
		private static COLLADA.Document.ProfileCOMMON GetCommonProfile(COLLADA.Document.Effect eff) {

			foreach (COLLADA.Document.IProfile prof in eff.profiles) {
				if (prof is COLLADA.Document.ProfileCOMMON) {
					return prof as COLLADA.Document.ProfileCOMMON;
				}
			}

			return null;
		}

		/// <summary>
		/// Primitives with a null material attribute are skipped entirely. The others add triangles
		/// to the part that obj.GetPart returns for this scene node and material.
		/// </summary>
		void ReadGeometry(COLLADA.Document.Geometry geo, SceneGraphNode root) {

			foreach (COLLADA.Document.Primitive prim in geo.mesh.primitives) {
				if (prim.material != null) {
					ModelPart part;
					if (prim.material.Length > 0) {
						// prim.material is a bind_material symbol, resolved through the dictionary
						// built for the current geometry instance. An empty symbol, or an instance
						// without bind_material, gets a new default material.
						part = obj.GetPart(root, matDict != null ? matDict[prim.material] : new Material());
					} else {
						part = obj.GetPart(root, new Material());
					}

					// The vert* values are positions in the combined Inputs list and select the
					// data source. The prim* values are offsets inside each index tuple of p, and
					// -1 means the input is absent.
					int vertPos = -1;
					int vertNorm = -1;
					int vertTex = -1;

					int primVert = -1;
					int primNorm = -1;
					int primTex = -1;

					// Largest offset; the tuple stride is max + 1. Example: VERTEX at offset 0,
					// NORMAL at 1 and TEXCOORD at 2 give stride 3, so p reads v0 n0 t0 v1 n1 t1
					// and so on.
					int max = 0;

					// Only the first TEXCOORD input is used in both loops; further texture sets
					// are ignored.
					List<COLLADA.Document.Input> Inputs = COLLADA.Util.getAllInputs(dae, prim);

					for (int i = 0; i < Inputs.Count; i++) {
						if (Inputs[i].semantic == "POSITION") vertPos = i;
						if (Inputs[i].semantic == "NORMAL") vertNorm = i;
						if (Inputs[i].semantic == "TEXCOORD" && vertTex == -1) vertTex = i;
					}

					foreach (COLLADA.Document.Input inp in prim.Inputs) {
						if (inp.semantic == "VERTEX") primVert = inp.offset;
						if (inp.semantic == "NORMAL") primNorm = inp.offset;
						if (inp.semantic == "TEXCOORD" && primTex == -1) primTex = inp.offset;

						if (inp.offset > max) max = inp.offset;
					}



					// Normals found in Inputs but missing from the primitive's own inputs share
					// the VERTEX offset and are indexed with the vertex index.
					if (vertNorm != -1 && primNorm == -1) primNorm = primVert;

					int vertCount = 0;
					int polyCounter = 0;
					int vertsInPoly = 0;

					Triangle tri = new Triangle();
					Polygon poly = new Polygon();

					// vertCount counts tuples across the whole primitive and drives triangle slot
					// placement below.
					for (int i = 0; i < prim.p.Length; i += max + 1, vertCount++) {
						int vertexIndex = prim.p[i + primVert];
						int normalIndex = primNorm != -1 ? prim.p[i + primNorm] : -1;
						int texIndex = primTex != -1 ? prim.p[i + primTex] : -1;

						float[] posData = COLLADA.Util.GetSourceElement(dae, Inputs[vertPos], vertexIndex);
						Vertex v = new Vertex(posData[0], posData[1], posData[2]);

						if (vertNorm != -1) {
							float[] normalData = COLLADA.Util.GetSourceElement(dae, Inputs[vertNorm], normalIndex);
							v.Normal = new Vector3d(normalData[0], normalData[1], normalData[2], Vector3d.VectorType.Normal);
						}

						if (texIndex != -1) {
							float[] texData = COLLADA.Util.GetSourceElement(dae, Inputs[vertTex], texIndex);
							// Texture coordinates are rounded to 8 decimals and stored with a zero
							// third component; NaN values are replaced by 0.
							v.TexCoor = new Vector3d(Math.Round(texData[0], 8), Math.Round(texData[1], 8), 0);
							if (double.IsNaN(v.TexCoor.x)) v.TexCoor.x = 0;
							if (double.IsNaN(v.TexCoor.y)) v.TexCoor.y = 0;
						}

						// vcount gives the number of vertices in each polygon. With vcount [4, 3],
						// the first four tuples form a quad and the next three a triangle. Each
						// completed polygon is triangulated, and any triangle whose face normal
						// points away from its first vertex's normal is flipped.
						if (prim is COLLADA.Document.Polylist || prim is COLLADA.Document.Polygon) {
							poly.AddVertex(v);
							vertsInPoly++;

							if (vertsInPoly == prim.vcount[polyCounter]) {
								foreach (Triangle t in ObjectEditor.Triangulator.TriangulatePolygon(poly)) {
									if (t.GetNormal().Dot(t.Vertices[0].Normal) < 0) t.Flip();
									part.TriangleList.Add(t);
								}
								poly = new Polygon();
								vertsInPoly = 0;
								polyCounter++;
							}
						} else if (prim is COLLADA.Document.Triangle) {
							// Each tuple fills slot vertCount % 3, and every third tuple completes
							// a triangle, so tuples 0 to 2 form the first triangle and 3 to 5 the
							// second.
							tri.Vertices[vertCount % 3] = v;
							if (vertCount % 3 == 2) {
								part.TriangleList.Add(tri);
								tri = new Triangle();
							}
						} else if (prim is COLLADA.Document.Line) {
							// DO NOTHING
						} else {
							// The warning is raised once per index tuple of the primitive, not
							// once per primitive.
							RaiseLogEvent("Found unsupported primitive " + prim.GetType(), EventLogLevel.Warning);
						}
					}
				}
			}
		}

		/// <summary>
		/// The URL is unescaped before matching. Top-level nodes and all nodes below them are
		/// searched. A miss is logged and yields null, which ProcessNode ignores.
		/// </summary>
		COLLADA.Document.Node FindNode(string url) {
			url = Uri.UnescapeDataString(url);

			foreach (COLLADA.Document.Node n in dae.nodes) {
				if (n.id == url) {
					return n;
				} else {
					COLLADA.Document.Node node = FindNode(n, url);
					if (node != null) return node;
				}
			}
			RaiseLogEvent("Could not find node " + url, EventLogLevel.Warning);
			return null;
		}

		/// <summary>
		/// Depth-first pre-order search of the descendants of start; the first node whose id equals
		/// url wins.
		/// </summary>
		private static COLLADA.Document.Node FindNode(COLLADA.Document.Node start, string url) {

			if (start.children != null) {
				foreach (COLLADA.Document.Node n in start.children) {
					if (n.id == url) {
						return n;
					}
					COLLADA.Document.Node found = FindNode(n, url);
					if (found != null) return found;
				}
			}

			return null;
		}


		/// <summary>
		/// A null node is ignored. When the node has transforms, a new group under root becomes the
		/// parent for its instances and children, so the transforms apply to everything below it.
		/// Otherwise its content attaches to the parent directly.
		/// </summary>
		void ProcessNode(COLLADA.Document.Node node, SceneGraphNode root) {
			if (node != null) {
				if (node.transforms != null) {
					SceneGraphNode newGroup = new SceneGraphNode();
					root.Children.Add(newGroup);
					root = newGroup;

					// Transforms are added in document order.
					foreach (COLLADA.Document.TransformNode trans in node.transforms) {
						if (trans is COLLADA.Document.Matrix) {
							COLLADA.Document.Matrix matrix = trans as COLLADA.Document.Matrix;
							Double[,] transform = new Double[4, 4];
							for (int ii = 0; ii < 4; ii++) {
								for (int jj = 0; jj < 4; jj++) {
									transform[ii, jj] = matrix[ii, jj];
								}
							}

							Transformation t = new Transformation();
							t.SetMatrix(transform);
							root.Transform.Add(t);
						} else if (trans is COLLADA.Document.Translate) {
							COLLADA.Document.Translate vec = trans as COLLADA.Document.Translate;
							Transformation t = new Transformation();
							t.SetTranslation(vec[0], vec[1], vec[2]);
							root.Transform.Add(t);
						} else if (trans is COLLADA.Document.Scale) {
							COLLADA.Document.Scale vec = trans as COLLADA.Document.Scale;
							Transformation t = new Transformation();
							t.SetScale(vec[0], vec[1], vec[2]);
							root.Transform.Add(t);
						} else if (trans is COLLADA.Document.Rotate) {
							COLLADA.Document.Rotate vec = trans as COLLADA.Document.Rotate;
							Transformation t = new Transformation();
							// The first three values are the axis and the fourth is the angle,
							// which is passed with its sign reversed.
							t.SetRotationAroundAxis(vec[0], vec[1], vec[2], -vec[3]);
							root.Transform.Add(t);
						}
					}
				}

				if (node.instances != null) {

					foreach (COLLADA.Document.Instance inst in node.instances) {
						if (inst is COLLADA.Document.InstanceNode) {
							COLLADA.Document.InstanceNode instNode = inst as COLLADA.Document.InstanceNode;
							// The referenced node is processed under the current group, so it
							// inherits this node's transforms.
							ProcessNode(FindNode(instNode.url.Fragment), root);
						} else if (inst is COLLADA.Document.InstanceGeometry) {
							COLLADA.Document.InstanceGeometry instGeo = inst as COLLADA.Document.InstanceGeometry;

							if (instGeo.bindMaterial != null) {
								// matDict is not restored after the geometry is read, so it keeps
								// the last instance's symbols until the next instance_geometry
								// replaces it.
								matDict = BuildMaterialList(instGeo.bindMaterial);
							} else {
								matDict = null;
							}

							// Every geometry whose id matches the instance URL fragment is read
							// into the same group.
							foreach (COLLADA.Document.Geometry geo in dae.geometries) {
								if (geo.id == inst.url.Fragment) {
									ReadGeometry(geo, root);
								}
							}
						} else if (inst is COLLADA.Document.InstanceCamera) {
							// DO NOTHING
						}

						else {
							RaiseLogEvent("Found unsupported instance " + inst.GetType(), EventLogLevel.Warning);
						}
					}
				}

				if (node.children != null) {
					foreach (COLLADA.Document.Node child in node.children) {
						ProcessNode(child, root);
					}
				}
			}
		}

		public List<ObjectModel> Read(string filename) {
			RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
			RaiseProgressEvent(0.0d);
			List<ObjectModel> lst = new List<ObjectModel>();

			dae = new COLLADA.Document(filename);

			// A file with no instance_visual_scene yields an empty list, but the finish log and
			// the 1.0 progress message are still sent.
			if (dae.instanceVisualScene != null) {
				obj = new ObjectModel();

				//Scale model parts by the file's unit to get meters
				Transformation scale = new Transformation();
				// A file authored in centimetres has meter 0.01, so an edge 250 units long becomes
				// 2.5 in the model.
				scale.SetScale(dae.assets.meter, dae.assets.meter, dae.assets.meter);
				SceneGraphNode scaleNode = new SceneGraphNode();
				scaleNode.Transform.Add(scale);
				obj.RootNode.Children.Add(scaleNode);

				// Only the visual scene named by instance_visual_scene is processed, and every
				// node goes under the single scale node.
				foreach (COLLADA.Document.VisualScene scene in dae.visualScenes) {
					if (scene.id == dae.instanceVisualScene.url.Fragment) {
						foreach (COLLADA.Document.Node node in scene.nodes) {
							ProcessNode(node, scaleNode);
						}
					}
				}

				// For a path such as models\chair.dae, the name becomes "chair". SetAlphaTextures
				// runs only after every part has been built.
				obj.Name = Path.GetFileNameWithoutExtension(filename);
				obj.FilePath = filename;
				obj.SetAlphaTextures();
				lst.Add(obj);
			}
			RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
			RaiseProgressEvent(1.0d);

			return lst;
		}
		#endregion
	}
}
