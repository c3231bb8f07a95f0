/*
 * Turns a COLLADA document into a single ObjectModel built as a tree of SceneGraphNodes. Read
 * loads the document into the dae field and places a root node scaled by the asset's meter unit.
 * It then walks only the visual scene named by the instance_visual_scene. ProcessNode adds a scene
 * node for each COLLADA node that has transforms, follows node instances through FindNode, and
 * reads geometry instances. For each geometry instance, matDict is rebuilt from its bound
 * materials just before ReadGeometry reads it. ReadGeometry triangulates the primitives into
 * ModelParts chosen by scene node and material. The dae, obj and matDict fields carry state
 * between these helpers during one Read and are cleared by CleanUp.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvviRex
{
    class DAEReader : IObjectReader
    {
        // define log event
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        public event EventLogMessageHandler OnLogMessage;

        // define progress event
        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
        public event ProgressMessageHandler OnProgressMessage;

        /// <summary>
        /// Set by Read and read by every lookup helper, so GetMaterial, GetTexture, FindNode and
        /// ReadGeometry only work while a document is loaded.
        /// </summary>
        private COLLADA.Document dae;
        /// <summary>
        /// The model under construction; ReadGeometry asks it for the part that matches each
        /// primitive.
        /// </summary>
        private ObjectModel obj;
        /// <summary>
        /// Maps a material symbol to its resolved Material for the geometry instance currently
        /// being read. It is replaced for every InstanceGeometry, and it is null when that instance
        /// has no bind_material.
        /// </summary>
        private Dictionary<string, Material> matDict;
        
        // Log event wrappers
        private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs args = new EventLogArgs(message, "DAEReader", DateTime.Now, level);
            if (OnLogMessage != null)
            {
                OnLogMessage(args);
            }
        }
        
        private void RaiseLogEvent(EventLogArgs args)
        {
            if (OnLogMessage != null)
            {
                OnLogMessage(args);
            }
        }

        // Progress event wrapper
        private void RaiseProgressEvent(double p)
        {
            ProgressArgs args = new ProgressArgs(p);
            if (OnProgressMessage != null)
            {
                OnProgressMessage(args);
            }
        }

        private void RaiseProgressEvent(ProgressArgs args)
        {
            if (OnProgressMessage != null)
            {
            OnProgressMessage(args);
            }
        }


        public string[] GetExtension()
        {
			string[] ext = new string[1];

			ext[0] = "DAE";
			return ext;
        }

        public string[] GetDescription()
        {
			string[] desc = new string[1];

			desc[0] = "COLLADA file";
			return desc;
        }

        /// <summary>
        /// After lowercasing, this is true whenever ".dae" occurs anywhere in the name, for example
        /// "Model.DAE".
        /// </summary>
        public bool Validate(string filename)
        {
			string name = filename.ToLower();

			if (name.Contains(".dae"))
			{
				return true;
			}
			else
			{
				return false;
			}
        }

        /// <summary>
        /// Dropping these references releases the loaded document; a later Read assigns them again.
        /// </summary>
        public void CleanUp()
        {
            dae = null;
            obj = null;
            matDict = null;
        }

        /// <summary>
        /// The keys are the symbols that primitives name in their material attribute, and the
        /// values come from each instance's target fragment. A repeated symbol makes Dictionary.Add
        /// throw.
        /// </summary>
        private Dictionary<string, Material> BuildMaterialList(COLLADA.Document.BindMaterial bindMat)
        {
            Dictionary<string, Material> materialList = new Dictionary<string, Material>(); // [MaterialID, Material]
            foreach (COLLADA.Document.InstanceMaterial instMat in bindMat.instanceMaterials.Values)
            {
                materialList.Add(instMat.symbol, GetMaterial(instMat.target.Fragment));
            }
            return materialList;
        }

        /// <summary>
        /// Follows three links: the sampler param named by the texture points to a surface param,
        /// whose initFrom names an image id. The result is only the file name of that image's URI,
        /// for example "wall.png" from a URI ending in "/textures/wall.png". Returns null if any
        /// link is not of the expected kind or no image id matches.
        /// </summary>
        private string GetTexture(string tex, COLLADA.Document.ProfileCOMMON prof)
        {
            COLLADA.Document.NewParam samp = prof.newParams[tex];
            if (samp.param is COLLADA.Document.Sampler2D)
            {
                COLLADA.Document.Sampler2D tex2d = samp.param as COLLADA.Document.Sampler2D;
                COLLADA.Document.NewParam surf = prof.newParams[tex2d.source];
                if (surf.param is COLLADA.Document.Surface)
                {
                    COLLADA.Document.Surface surf2d = surf.param as COLLADA.Document.Surface;

                    // Get image file
                    string imgRef = surf2d.initFrom;
                    foreach (COLLADA.Document.Image img in dae.images)
                    {
                        if (img.id == imgRef)
                        {
                            string imgFile = Path.GetFileName(img.init_from.Uri.AbsolutePath);
							return imgFile;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the material whose id equals uri, then the effect named by its instance_effect. A
        /// fresh Material is filled from that effect's common-profile shader. If nothing matches,
        /// the Material is returned empty rather than null. Colours are read as four floats in the
        /// order red, green, blue, alpha.
        /// </summary>
        private Material GetMaterial(string uri)
        {
            Material mat = new Material();

            foreach (COLLADA.Document.Material material in dae.materials)
            {
                if (material.id == uri)
                {
                    foreach (COLLADA.Document.Effect effect in dae.effects)
                    {
                        if (effect.id == material.instanceEffect.Fragment)
                        {
                            // Export basic material properties
                            // Get profile
                            COLLADA.Document.ProfileCOMMON prof = GetCommonProfile(effect);

                            // Get basic shader
                            COLLADA.Document.SimpleShader shader = prof.technique.shader;

                            // Diffusive components
                            if (shader.diffuse is COLLADA.Document.Color)
                            {
                                COLLADA.Document.Color diffuse = shader.diffuse as COLLADA.Document.Color;
                                mat.SetColor(new Color(diffuse.floats[0], diffuse.floats[1], diffuse.floats[2], diffuse.floats[3], Color.colorType.DIFFUSE));

                                // check for transparency
                                if (diffuse.floats[3] < 1.0)
                                {
                                    mat.SetColourTransparent(diffuse.floats[3]);
                                }

                            }
                            else if (shader.diffuse is COLLADA.Document.Texture)
                            {
                                // add diffuse texture
                                COLLADA.Document.Texture text = shader.diffuse as COLLADA.Document.Texture;
                                // Only a diffuse texture creates mat.Texture; the specular and
                                // emission textures below attach to it.
                                mat.Texture = new Texture(GetTexture(text.texture, prof));
                            }

                            // Ambient components
                            if (shader.ambient is COLLADA.Document.Color)
                            {
                                COLLADA.Document.Color ambient = shader.ambient as COLLADA.Document.Color;
                                mat.SetColor(new Color(ambient.floats[0], ambient.floats[1], ambient.floats[2], ambient.floats[3], Color.colorType.AMBIENT));
                            }

                            // Specular components
                            if (shader.specular is COLLADA.Document.Color)
                            {
								COLLADA.Document.Color specular = shader.specular as COLLADA.Document.Color;
								mat.SetColor(new Color(specular.floats[0], specular.floats[1], specular.floats[2], specular.floats[3], Color.colorType.SPECULAR));
                            }
                            else if (shader.specular is COLLADA.Document.Texture)
                            {
                                // add specular texture
                                COLLADA.Document.Texture text = shader.specular as COLLADA.Document.Texture;
                                // AddSubTexture needs a diffuse texture set earlier. A specular
                                // or emission texture on a material whose diffuse is a plain
                                // colour has no Texture to attach to and is skipped.
                                if (mat.Texture != null)
                                    mat.Texture.AddSubTexture(GetTexture(text.texture, prof), Texture.TextureType.SPECULAR);
                            }

							// Emission components
							if (shader.emission is COLLADA.Document.Color)
                            {
								COLLADA.Document.Color emission = shader.emission as COLLADA.Document.Color;
								mat.SetColor(new Color(emission.floats[0], emission.floats[1], emission.floats[2], emission.floats[3], Color.colorType.EMISSION));
                            }
                            else if (shader.emission is COLLADA.Document.Texture)
                            {
                                // add emission texture
                                COLLADA.Document.Texture text = shader.emission as COLLADA.Document.Texture;
                                if (mat.Texture != null)
                                    mat.Texture.AddSubTexture(GetTexture(text.texture, prof), Texture.TextureType.SELFILLUMINATION);
                            }
                        }
                    }
                }
            }
            return mat;
        }

        /// <summary>
        /// Returns the first profile_COMMON in the effect's profile list, or null if the effect has
        /// none.
        /// </summary>
        private COLLADA.Document.ProfileCOMMON GetCommonProfile(COLLADA.Document.Effect eff)
        {
            foreach (COLLADA.Document.IProfile prof in eff.profiles)
            {
                if (prof is COLLADA.Document.ProfileCOMMON)
                {
                    return prof as COLLADA.Document.ProfileCOMMON;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses two index spaces. The position of an input in the list from getAllInputs selects
        /// the source whose data GetSourceElement reads. An input's offset in prim.Inputs selects
        /// the column within each group of the p index array. Vertices are collected per primitive
        /// and turned into triangles in the part for this scene node and material.
        /// </summary>
        private void ReadGeometry(COLLADA.Document.Geometry geo, SceneGraphNode root)
        {
            foreach (COLLADA.Document.Primitive prim in geo.mesh.primitives)
            {
                // get matching model part
                ModelPart part = obj.GetPart(root, matDict != null ? matDict[prim.material] : new Material());
                
                int vInd = -1;
                int nInd = -1;
                int tInd = -1;
                int vOffset = -1;
                int nOffset = -1;
                int tOffset = -1;
                List<COLLADA.Document.Input> inp = COLLADA.Util.getAllInputs(dae, prim);

				// If a semantic appears more than once, the last matching input wins.
				for (int j = 0; j < inp.Count; j++)
				{
                    if (inp[j].semantic == "POSITION")
                    {
                        vInd = j;
                    }
                    if (inp[j].semantic == "NORMAL")
                    {
                        nInd = j;
                    }
                    if (inp[j].semantic == "TEXCOORD")
                    {
                        tInd = j;
                    }
                }
                
                // Offsets come from the primitive's own inputs, where positions are referenced
                // through the VERTEX semantic rather than POSITION.
                foreach(COLLADA.Document.Input inp2 in prim.Inputs)
                {
                    if(inp2.semantic == "VERTEX")
                    {
                        vOffset = inp2.offset;
                    }
                    if(inp2.semantic == "NORMAL")
                    {
                        nOffset = inp2.offset;
                    }
                    if(inp2.semantic == "TEXCOORD")
                    {
                        tOffset = inp2.offset;
                    }
                }

                // assume that the vertex offset is also the normal offset if that isn't defined otherwise
                if (nInd!=-1 && nOffset==-1)
                {
                    nOffset = vOffset;
                }
				
                // build triangles
                int attrCount = 0;
                foreach (COLLADA.Document.Input inp3 in prim.Inputs)
                {
                    attrCount = Math.Max(attrCount, inp3.offset + 1);
                }
                // i indexes p, j2 counts vertices read in this primitive, n is the current
                // polygon's index into vcount, and n2 counts the vertices gathered for that
                // polygon.
                int i = 0;
                int j2 = 0;
                int n = 0;
                int n2 = 0;
                Triangle t = new Triangle();
                Polygon p = new Polygon();

                while (i < prim.p.Length)
                {
                    int pos = prim.p[i + vOffset];
                    int norm = (nOffset != -1) ? prim.p[i + nOffset] : -1;
                    int tex = (tOffset != -1) ? prim.p[i + tOffset] : -1;

                    // read vertex data
                    float[] v = COLLADA.Util.GetSourceElement(dae, inp[vInd], pos);
                    Vertex vertex = new Vertex(v[0], v[1], v[2]);

					if (nInd != -1)
					{
						float[] nvect = COLLADA.Util.GetSourceElement(dae, inp[nInd], norm);
						vertex.normal = new Vector3d(nvect[0], nvect[1], nvect[2]);
						vertex.normal.Type = Vector3d.VectorType.NORMAL;
					}


					// Texture coordinates are rounded to 8 decimal places and stored with a z of
					// 0.
					if (tex != -1)
					{
                        float[] texel = COLLADA.Util.GetSourceElement(dae, inp[tInd], tex);
						vertex.texcoor = new Vector3d(Math.Round(texel[0], 8), Math.Round(texel[1], 8), 0);
                    }

                    if (prim is COLLADA.Document.Polylist)
                    {
                        p.AddVertex(vertex);
                        n2++;

                        // vcount gives the corner count of each polygon in order. For a quad,
                        // vcount[n] is 4, so after the fourth vertex the polygon is triangulated
                        // and collection starts over for polygon n + 1.
                        if (n2 == prim.vcount[n])
                        {
                            // triangulate polygon
                            foreach (Triangle tri in Triangulator.TriangulatePolygon(p))
                            {
                                // check for direction
                                if (tri.getNormal().Dot(tri.Vertices[0].normal) < 0)
                                {
                                    // flip triangle because normal points in opposite direction
                                    tri.flipTriangle();
                                }
                                part.TriangleList.Add(tri);
                            }
                            p = new Polygon();
                            n2 = 0;
                            n++;
                        }
                    }
                    else if (prim is COLLADA.Document.Triangle)
                    {
						// Vertices fill slots 0, 1 and 2 in turn. After the third slot the
						// triangle is added and a new one is started, so the next vertices do not
						// go into the triangle that was just stored.
						t.Vertices[j2 % 3] = vertex;

						if (j2 % 3 == 2)
						{
							// check for direction
							if (t.getNormal().Dot(t.Vertices[0].normal) < 0)
							{
								// flip triangle because normal points in opposite direction
								t.flipTriangle();
							}
							part.TriangleList.Add(t);
							t = new Triangle();
						}
                    }
                    else
                    {
                        // This is raised once per index group, so an unsupported primitive logs
                        // one warning per vertex.
                        RaiseLogEvent("Found unsupported primitive " + prim.GetType().ToString(), EventLogArgs.EventLogLevel.warning);
                    }

                    // Moves to the next vertex's group of indices, one stride further on.
                    i += attrCount;
                    j2++;
                }
            }
        }

        // Search tree for node with url
        private COLLADA.Document.Node FindNode(string url)
        {
            // unescape string
            url = Uri.UnescapeDataString(url);

			// Searches the top-level library nodes depth-first for an id equal to the unescaped
			// fragment; for example, "my%20node" matches id "my node". When nothing matches, a
			// warning is logged and null is returned, which ProcessNode ignores.
			foreach (COLLADA.Document.Node tnode in dae.nodes)
            {
                // First check if root is the wanted node, otherwise search its children
                if (tnode.id == url)
                {
                    return tnode;
                }
                else
                {
                    COLLADA.Document.Node tempNode = FindNode(tnode, url);
                    if (tempNode != null)
                        return tempNode;
                }
            }
            RaiseLogEvent("Could not find node " + url, EventLogArgs.EventLogLevel.warning);
            return null;
        }

		/// <summary>
		/// Checks each child and then that child's whole subtree before moving on to the next
		/// sibling.
		/// </summary>
		private COLLADA.Document.Node FindNode(COLLADA.Document.Node start, string url)
		{
			if (start.children != null)
			{
				foreach (COLLADA.Document.Node cnode in start.children)
				{
					if (cnode.id == url)
					{
						return cnode;
					}
					COLLADA.Document.Node found = FindNode(cnode, url);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Only a node that has transforms gets its own SceneGraphNode. Otherwise its geometry and
		/// children attach to the parent's scene node. Matrix transforms are the only kind copied;
		/// a node whose transforms are all of other kinds still gets an empty scene node.
		/// </summary>
		private void ProcessNode(COLLADA.Document.Node node, SceneGraphNode root)
		{
			if (node != null)
			{
                // create new tree node if transformation on this node
                if (node.transforms != null)
                {
                    SceneGraphNode cnode = new SceneGraphNode();
                    root.Children.Add(cnode);
                    // Switching root here puts this node's instances and children under the new
                    // scene node.
                    root = cnode;

                    // add transforms
                    foreach (COLLADA.Document.TransformNode transf in node.transforms)
                    {
                        if (transf is COLLADA.Document.Matrix)
                        {
                            COLLADA.Document.Matrix mat = transf as COLLADA.Document.Matrix;

                            // get matrix
                            double[,] T = new double[4, 4];
                            for (int i = 0; i < 4; i++)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    // Element [i, j] of the COLLADA matrix is copied to row i,
                                    // column j.
                                    T[i, j] = (double)mat[i, j];
                                }
                            }

                            Transformation t = new Transformation();
                            t.SetMatrix(T);

							root.Transform.Add(t);
                        }
                    }
                }

				if (node.instances != null)
				{
                    foreach (COLLADA.Document.Instance inst in node.instances)
                    {
                        if (inst is COLLADA.Document.InstanceNode)
                        {
                            COLLADA.Document.InstanceNode i = inst as COLLADA.Document.InstanceNode;
                            // Nodes referenced by instance_node are found by id and processed
                            // under the current scene node, just like inline children.
                            ProcessNode(FindNode(i.url.Fragment), root);
                        }
                        else if (inst is COLLADA.Document.InstanceGeometry)
                        {
                            COLLADA.Document.InstanceGeometry i = inst as COLLADA.Document.InstanceGeometry;
                            // matDict has to be set before ReadGeometry, which reads it for every
                            // primitive of this instance.
                            matDict = i.bindMaterial != null ? BuildMaterialList(i.bindMaterial) : null;
                            // Every geometry whose id matches the instance URL fragment is read,
                            // not only the first.
                            foreach (COLLADA.Document.Geometry geo in dae.geometries)
                            {
                                if (geo.id == inst.url.Fragment)
                                {
                                    ReadGeometry(geo, root);
                                }
                            }

                        }
                        else if (inst is COLLADA.Document.InstanceCamera)
                        {
                            // do nothing
                        }
                        else
                        {
                            RaiseLogEvent("Found unsupported instance " + inst.GetType().ToString(), EventLogArgs.EventLogLevel.warning);
                        }
                    }
				}
                if (node.children != null)
                {
                    foreach (COLLADA.Document.Node node2 in node.children)
                    {
                        ProcessNode(node2, root);
                    }
                }
			}
        }

        /// <summary>
        /// Returns either an empty list, when the document has no instance_visual_scene, or a list
        /// holding one model named after the file.
        /// </summary>
        public List<ObjectModel> Read(string filename)
        {
			RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.info);
			RaiseProgressEvent(0);

			List<ObjectModel> Objects = new List<ObjectModel>();
            dae = new COLLADA.Document(filename);

            // read visual scene and transform units
            if (dae.instanceVisualScene != null)
            {
                obj = new ObjectModel();
                Transformation rootNode = new Transformation();
                // Applying the unit scale on the reference node covers everything below it. For
                // example, with meter 0.01, a coordinate of 250 ends up at 2.5.
                rootNode.SetScale(dae.assets.meter, dae.assets.meter, dae.assets.meter);
                SceneGraphNode reference = new SceneGraphNode();
                reference.Transform.Add(rootNode);
                obj.RootNode.Children.Add(reference);

                foreach (COLLADA.Document.VisualScene vis in dae.visualScenes)
                {
                    // Only the visual scene named by instance_visual_scene is read; any other
                    // visual scenes are skipped.
                    if (vis.id == dae.instanceVisualScene.url.Fragment)
                    {
                        foreach (COLLADA.Document.Node node in vis.nodes)
                        {
                            ProcessNode(node, reference);
                        }
                    }
                }
                obj.Name = Path.GetFileNameWithoutExtension(filename);
                obj.FilePath = filename;
                obj.CleanUp();
                Objects.Add(obj);
            }
            
			// The finish message and the final progress value are sent even when no object was
			// built.
			RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.info);
			RaiseProgressEvent(1);

			return Objects;
        }
    }
}
