/*
 * Loads a Wavefront OBJ file and the MTL material libraries it names into a single ObjectModel,
 * and reports log and progress messages through the event distributor. Read rebuilds the
 * coordinate, normal, texture-coordinate and material tables for each file, then processes lines
 * in order. Vertex lines append to those tables, and face lines look up indices in them,
 * triangulate, and add the triangles to the part chosen by the latest usemtl. Because of this
 * ordering, a face only sees vertices defined above it, and usemtl only finds materials from an
 * mtllib line read earlier. CleanUp closes any open streams and drops the tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvviRex.ObjectModel3D;
using System.IO;
using EvviRex.Interfaces;
using EvviRex.ObjectEditor;
using System.Globalization;

namespace EvviRex.ObjectReader
{
	public class OBJReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
	{
		private List<Vector3d> coorList;							//Coordinate vectors read from file
		private List<Vector3d> normalList;						//Normal vectors read from file
		private List<Vector3d> texcoorList;						//tex coordinate vectors read from file
		/// <summary>
		/// Material name to material, filled by ReadMtlLib. A repeated name replaces the earlier
		/// entry.
		/// </summary>
		private Dictionary<string, Material> matDict;

		/// <summary>
		/// Kept as fields so that CleanUp can close them.
		/// </summary>
		StreamReader objFile;
		StreamReader mtlFile;

		/// <summary>
		/// Registering with the distributor is what connects the two events below to listeners.
		/// </summary>
		public OBJReader()
		{
			EventDistributor.Instance.RegisterComponent(this);
		}

		public event EventLogMessage EventLogMessage;
		public event ProgressMessage ProgressMessage;

		/// <summary>
		/// Messages are sent only when a handler is attached, tagged with the source name
		/// "OBJReader".
		/// </summary>
		private void RaiseLogEvent(string message, EventLogLevel level)
		{
			if (EventLogMessage != null)
			{
				EventLogMessage(message, "OBJReader", DateTime.Now, level);
			}
		}

		private void RaiseProgressEvent(double progress)
		{
			if (ProgressMessage != null)
			{
				ProgressMessage(progress, "Reading OBJ");
			}
		}

		~OBJReader()
		{
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same on machines whose locale uses a decimal
		/// comma.
		/// </summary>
		private static double ToDouble(string arg)
		{
			return Convert.ToDouble(arg, NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Splits on spaces and tabs and drops the empty tokens that runs of separators produce. At
		/// end of stream it returns an empty list.
		/// </summary>
		public List<string> ReadNextLine(StreamReader stream)
		{
			String line = stream.ReadLine();
			List<string> tokens = new List<string>();
			if (line != null)
			{
				string[] words = line.Split(' ', '\t');
				foreach (string word in words)
				{
					if (word.Length > 0)
					{
						tokens.Add(word);
					}
				}
			}

			// A trailing backslash joins the next line, recursively. For example "f 1 2 \"
			// followed by "3 4" gives [f, 1, 2, 3, 4].
			if ((tokens.Count > 0) && (tokens[tokens.Count - 1] == "\\"))	//Multi line parsing
			{
				tokens.RemoveAt(tokens.Count - 1);
				List<string> nextLine = ReadNextLine(stream);
				foreach (string word in nextLine)
				{
					tokens.Add(word);
				}
			}


			return tokens;
		}

		/// <summary>
		/// OBJ indices start at 1, and negative ones count back from the newest entry. With 5
		/// coordinates, index 2 selects coorList[1] and -1 selects coorList[4].
		/// </summary>
		private Vector3d GetVertex(int index)
		{
			if (index < 0)		//Negative indices are relative to the end of the list
			{
				return coorList[coorList.Count + index].Clone();
			}
			else
			{
				return coorList[index - 1].Clone();
			}
		}

		private Vector3d GetTexCoor(int index)
		{
			if (index < 0)
			{
				return texcoorList[texcoorList.Count + index].Clone();	//See GetVertex
			}
			else
			{
				return texcoorList[index - 1].Clone();
			}
		}

		private Vector3d GetNormal(int index)
		{
			if (index < 0)
			{
				return normalList[normalList.Count + index].Clone();	//See GetVertex
			}
			else
			{
				return normalList[index - 1].Clone();
			}
		}

		/// <summary>
		/// Always returns a list holding exactly one model. Faces that appear before any usemtl go
		/// into a part with white diffuse and ambient colour and black specular and emissive
		/// colour.
		/// </summary>
		public List<ObjectModel> Read(string filename)
		{
			List<ObjectModel> modelList = new List<ObjectModel>();
			ObjectModel model = new ObjectModel();

			coorList = new List<Vector3d>();
			normalList = new List<Vector3d>();
			texcoorList = new List<Vector3d>();
			matDict = new Dictionary<string, Material>();

			model.Name = Path.GetFileNameWithoutExtension(filename);
			model.FilePath = filename;
			SceneGraphNode rootNode = new SceneGraphNode();
			model.RootNode = rootNode;

			//Default material
			Color diffuse = new Color(1f, 1f, 1f, EvviRex.ObjectModel3D.Color.colorType.Diffuse);
			Color ambient = new Color(1f, 1f, 1f, EvviRex.ObjectModel3D.Color.colorType.Ambient);
			Color specular = new Color(0, 0, 0, EvviRex.ObjectModel3D.Color.colorType.Specular);
			Color emmisive = new Color(0, 0, 0, EvviRex.ObjectModel3D.Color.colorType.Emissive);
			Material defaultMaterial = new Material(diffuse, ambient, specular, emmisive);
			ModelPart curPart = model.GetPart(rootNode, diffuse, ambient, specular, emmisive);

			//Start of the file, open it and start scanning
			RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
			RaiseProgressEvent(0);
			objFile = new StreamReader(filename);
			// Progress is raised about every twentieth of the file. For a 1,000,000-byte file,
			// that is after each further 50,000 bytes read.
			long secSize = objFile.BaseStream.Length / 20;
			long nextSecSize = secSize;

			while (!objFile.EndOfStream)
			{
				List<string> tokens = ReadNextLine(objFile);

				if (nextSecSize < objFile.BaseStream.Position)
				{
					nextSecSize += secSize;
					RaiseProgressEvent((double)objFile.BaseStream.Position / objFile.BaseStream.Length);
				}

				// Comments, group, smoothing and object-name lines do not change what is built.
				if ((tokens.Count == 0) || (tokens[0].StartsWith("#")) || (tokens[0] == "g") || (tokens[0] == "s") || (tokens[0] == "o"))
				{
					//Do nothing
				}
				else if (tokens[0] == "v")
				{
					Vector3d vector = new Vector3d();
					vector.x = ToDouble(tokens[1]);
					vector.y = ToDouble(tokens[2]);
					vector.z = ToDouble(tokens[3]);
					coorList.Add(vector);
				}
				else if (tokens[0] == "vn")
				{
					Vector3d vector = new Vector3d();
					vector.x = ToDouble(tokens[1]);
					vector.y = ToDouble(tokens[2]);
					vector.z = ToDouble(tokens[3]);
					vector.Normalize();
					normalList.Add(vector);
				}
				else if (tokens[0] == "vt")
				{
					Vector3d vector = new Vector3d();
					vector.x = ToDouble(tokens[1]);
					vector.y = ToDouble(tokens[2]);
					// A two-component texture coordinate gets z = 0.
					if (tokens.Count > 3)
					{
						vector.z = ToDouble(tokens[3]);
					}
					else
					{
						vector.z = 0;
					}
					texcoorList.Add(vector);
				}
				else if ((tokens[0] == "f") || (tokens[0] == "fo"))
				{
					//There are multiple possibilities here:
					//f v v v v		4 vertices with defined by coordinates only in one of three ways
					//f 3/4 8/3 1/6		only with vertex and texture coordinates
					//f 1//3 6//2 8//7		with vertex and normal coordinates
					//f 4/3/5 3/2/3 6/6/6 	with vertex and texture and normal coordinates
					Polygon toTriangulate = new Polygon();
					bool isLit = false;

					for (int i = 1; i < tokens.Count; i++)
					{
						// "1//3" splits into ["1", "", "3"], and the empty texture field is
						// skipped by the length check.
						string[] subTokens = tokens[i].Split('/');

						Vertex vertex = new Vertex();
						vertex.Coor = GetVertex(Convert.ToInt32(subTokens[0]));
						if ((subTokens.Length > 1) && (subTokens[1].Length > 0))
						{
							vertex.TexCoor = GetTexCoor(Convert.ToInt32(subTokens[1]));
						}
						if ((subTokens.Length > 2) && (subTokens[2].Length > 0))
						{
							vertex.Normal = GetNormal(Convert.ToInt32(subTokens[2]));
							isLit = true;
						}

						toTriangulate.AddVertex(vertex);
					}

					//Triangulation
					List<Triangle> triList = Triangulator.TriangulatePolygon(toTriangulate);
					foreach (Triangle tri in triList)
					{
						// When no vertex of the face had a normal, each triangle's vertices take
						// that triangle's face normal.
						if (isLit == false)		//Non lit object
						{
							foreach (Vertex vert in tri.Vertices)
							{
								vert.Normal = tri.GetNormal();
							}
						}
						curPart.TriangleList.Add(tri);
					}
				}
				else if (tokens[0] == "mtllib")
				{
					// The library path is resolved relative to the OBJ file's directory.
					ReadMtlLib(Path.Combine(Path.GetDirectoryName(filename), tokens[1]));
				}
				else if (tokens[0] == "usemtl")
				{
					// A usemtl with no name looks up "", which matches a newmtl that was also
					// given no name.
					string name = "";
					if (tokens.Count > 1)
					{
						name = tokens[1];
					}
					if (matDict.ContainsKey(name))
					{
						curPart = model.GetPart(rootNode, matDict[name]);
					}
					else
					{
						curPart = model.GetPart(rootNode, defaultMaterial);
						RaiseLogEvent("Failed to find material " + name, EventLogLevel.Warning);
					}
				}
				else
				{
					RaiseLogEvent("Unsupported element " + tokens[0], EventLogLevel.Warning);
				}

			}
			objFile.Close();
			RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
			RaiseProgressEvent(1.0f);

			model.FilePath = filename;
			model.SetAlphaTextures();
			model.CleanUp();
			modelList.Add(model);

			return modelList;
		}

		/// <summary>
		/// Overwrites an existing entry, so the last definition of a name wins.
		/// </summary>
		private void AddMaterial(Material mat, string name)
		{
			if (matDict.ContainsKey(name))
			{
				matDict[name] = mat;
			}
			else
			{
				matDict.Add(name, mat);
			}
		}

		/// <summary>
		/// Appends ".mtl" when missing. A library that does not exist is skipped without a message,
		/// so later usemtl lines referring to it log "Failed to find material".
		/// </summary>
		private void ReadMtlLib(string filename)
		{
			if (!filename.EndsWith(".mtl"))
			{
				filename += ".mtl";
			}
			if (File.Exists(filename))
			{
				mtlFile = new StreamReader(filename);

				Material curMat = new Material();

				while (!mtlFile.EndOfStream)
				{
					List<string> tokens = ReadNextLine(mtlFile);

					if ((tokens.Count == 0) ||
						(tokens[0].StartsWith("#")) || (tokens[0] == "Ns") || (tokens[0] == "Ni") || (tokens[0] == "Tr") || (tokens[0] == "Tf") || (tokens[0] == "map_Ka") || (tokens[0] == "illum"))
					{
						//Do nothing
					}
					else if (tokens[0] == "newmtl")
					{
						// The new material is registered at once, before its attribute lines are
						// read.
						curMat = new Material();
						if (tokens.Count > 1)
						{
							AddMaterial(curMat, tokens[1]);
						}
						else
						{
							AddMaterial(curMat, "");
						}
					}
					else if (tokens[0] == "Ka")
					{
						Color c = curMat.GetColor(EvviRex.ObjectModel3D.Color.colorType.Ambient);
						c.r = ToDouble(tokens[1]);
						c.g = ToDouble(tokens[2]);
						c.b = ToDouble(tokens[3]);
					}
					else if (tokens[0] == "Kd")
					{
						Color c = curMat.GetColor(EvviRex.ObjectModel3D.Color.colorType.Diffuse);
						c.r = ToDouble(tokens[1]);
						c.g = ToDouble(tokens[2]);
						c.b = ToDouble(tokens[3]);
					}
					else if (tokens[0] == "Ks")
					{
						Color c = curMat.GetColor(EvviRex.ObjectModel3D.Color.colorType.Specular);
						c.r = ToDouble(tokens[1]);
						c.g = ToDouble(tokens[2]);
						c.b = ToDouble(tokens[3]);
					}
					else if (tokens[0] == "Ke")
					{
						Color c = curMat.GetColor(EvviRex.ObjectModel3D.Color.colorType.Emissive);
						c.r = ToDouble(tokens[1]);
						c.g = ToDouble(tokens[2]);
						c.b = ToDouble(tokens[3]);
					}
					else if (tokens[0] == "d")
					{
						Color diffuse = curMat.GetColor(EvviRex.ObjectModel3D.Color.colorType.Diffuse);
						diffuse.a = ToDouble(tokens[1]);
						// Only alpha below 1 calls SetDefaultTransparent.
						if (diffuse.a < 1)
						{
							curMat.SetDefaultTransparent(diffuse.A);
						}
					}
					else if (tokens[0] == "map_Kd")
					{
						string texName = "";
						// Tokens are rejoined with single spaces and the directory is stripped, so
						// "map_Kd tex/my wall.bmp" gives "my wall.bmp".
						for (int i = 1; i < tokens.Count; i++)		//Texture name might contain spaces, I don't know if it supports the windows notation of spaces: "texture name.tga"
						{
							texName += tokens[i] + " ";
						}
						curMat.Texture = new Texture(Path.GetFileName(texName.Trim()));
					}
					else if (tokens[0] == "map_bump")
					{
						string texName = "";
						for (int i = 1; i < tokens.Count; i++)		//Texture name might contain spaces, I don't know if it supports the windows notation of spaces: "texture name.tga"
						{
							// Each option is assumed to take one value. For "-bm 0.5 bump.bmp", i
							// jumps from "-bm" to "bump.bmp".
							if (tokens[i].StartsWith("-"))		//OBJ supports parameters for each image file in a material. It starts with a '-' sign so skip them.
							{
								i += 2;
							}
							texName += tokens[i] + " ";
						}
						// The bump map is attached only as a sub-texture of an existing diffuse
						// texture, so a map_bump line before map_Kd has no effect.
						if (curMat.Texture != null)
						{
							curMat.Texture.AddSubTexture(Path.GetFileName(texName.Trim()), Texture.TextureType.Bump);
						}
					}
					else
					{
						RaiseLogEvent("Unsupported material element " + tokens[0], EventLogLevel.Warning);
					}
				}
				mtlFile.Close();
			}
		}

		#region IObjectReader Members

		public string[] GetExtension()
		{
			List<String> extensions = new List<string>();
			extensions.Add("OBJ");
			return extensions.ToArray();
		}

		public String[] GetDescription()
		{
			List<String> description = new List<string>();
			description.Add("Wavefront OBJ");
			return description.ToArray();
		}

		public bool CanRead(string filename)
		{
			// The file name is lower-cased first, so "Model.OBJ" is accepted.
			if (Path.GetExtension(filename.ToLower()) == ".obj")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Closes whichever streams are still open and releases the vertex tables. matDict is kept
		/// until the next Read.
		/// </summary>
		public void CleanUp()
		{
			if (objFile != null)
			{
				objFile.Close();
			}

			objFile = null;

			if (mtlFile != null)
			{
				mtlFile.Close();
			}

			mtlFile = null;
			coorList = null;
			normalList = null;
			texcoorList = null;
		}


		#endregion
	}
}
