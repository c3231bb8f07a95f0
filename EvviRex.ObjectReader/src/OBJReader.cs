/*
 * Parses one Wavefront OBJ text file into a single ObjectModel, with all triangles under one scene
 * graph root and grouped into parts by material. Read pulls tokenized lines from ReadNextLine.
 * Vertex, normal and texture-coordinate lines fill lists that later face lines index by one-based
 * number. An mtllib line runs ReadMtlLib, which fills matDict so that later usemtl lines can
 * switch the current part. Each Read resets these per-file fields, so two reads running at once on
 * one instance would share them.
 */
using System.IO;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace EvviRex
{
	/// <summary>
	/// Reads objects from a Wavefront .OBJ file
	/// </summary>
	
	public class OBJReader : IObjectReader
	{
		/// <summary>
		/// Positions from "v" lines in file order; a face index n refers to element n-1.
		/// </summary>
		private List<Vector3d> coorList;
		private List<Vector3d> normalList;
		private List<Vector3d> texcoorList;
		/// <summary>
		/// Maps each newmtl name to its Material. Dictionary.Add throws if a library repeats a
		/// name.
		/// </summary>
		private Dictionary<string, Material> matDict;
		private StreamReader objFile, mtlFile;
		
		#region Events
		
		public delegate void EventLogMessageHandler(EventLogArgs logMessage);
		public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
		
		public event EventLogMessageHandler OnLogMessage;
		public event ProgressMessageHandler OnProgressMessage;
		
		/// <summary>
		/// Stamps the message with the source "OBJReader" and the current time. Nothing happens if
		/// no handler is subscribed.
		/// </summary>
		private void RaiseLogEvent(string message,EventLogArgs.EventLogLevel level)
		{
			EventLogArgs args = new EventLogArgs(message,
			"OBJReader",
			DateTime.Now,
			level);
			
			if(OnLogMessage!=null)
			{
				OnLogMessage(args);
			}
		}   
		
		private void RaiseLogEvent(object sender,EventLogArgs args)
		{
			
			if(OnLogMessage!=null)
			{
				OnLogMessage(args);
			}
		}   
		
		private void RaiseProgressEvent(double p)
		{
			ProgressArgs args = new ProgressArgs(p);
			if(OnProgressMessage!=null)
			{
				OnProgressMessage(args);
			}
		}
		
		#endregion
		static private double ToDouble(string arg)
		{
			return Convert.ToDouble(arg,NumberFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// Returns an empty list at end of stream or for a blank line. Runs of spaces and tabs
		/// leave empty tokens, which are dropped, so "v  1\t2 3" gives [v,1,2,3]. A lone trailing
		/// "\" token is removed and the next line's tokens are appended recursively, so "f 1 2 \"
		/// followed by "3 4" gives [f,1,2,3,4]. A "\" glued to a word, as in "2\", does not
		/// continue the line.
		/// </summary>
		public List<string> ReadNextLine(StreamReader stream)
		{
			string line = stream.ReadLine();
			List<string> wordList = new List<string>();
			
			
			if (line != null)
			{
				string[] temp = line.Split(' ', '\t');
				foreach (string s in temp)
				{
					if (s.Length > 0)
						wordList.Add(s);
				}
			}
			
			//Concatenate with next line if it ends with "\"
			if (wordList.Count > 0 && wordList[wordList.Count - 1] == "\\")
			{
				wordList.RemoveAt(wordList.Count - 1);
				List<string> temp = ReadNextLine(stream);
				foreach (string s in temp)
				{
					wordList.Add(s);
				}
			}
			return wordList;
		}
		
		#region IObjectReader Members
		
		public List<ObjectModel> Read(string filename)
		{
			List<ObjectModel> objects = new List<ObjectModel>();
			
			ObjectModel mObject = new ObjectModel();
			coorList = new List<Vector3d>();
			normalList = new List<Vector3d>();
			texcoorList = new List<Vector3d>();
			matDict = new Dictionary<string, Material>();

			mObject.Name = Path.GetFileNameWithoutExtension(filename);
			mObject.FilePath = filename;

			SceneGraphNode root = new SceneGraphNode();
			
			mObject.RootNode = root;
			
			Color diffuse = new Color(1,1,1,Color.colorType.diffuse);
			Color ambient = new Color(1,1,1,Color.colorType.ambient);
			Color specular = new Color(0,0,0,Color.colorType.specular);
			Color emission = new Color(0,0,0,Color.colorType.emission);
			Material mat = new Material(diffuse,ambient,specular,emission);
			// Faces that come before any usemtl go to the part for white diffuse and ambient and
			// black specular and emission.
			ModelPart part = mObject.GetPart(root, diffuse, ambient, specular, emission);
			
			RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.important);
			RaiseProgressEvent(0);
			
			objFile = new StreamReader(filename);
			
			// Progress is reported about every twentieth of the file's bytes, so a 1000-byte file
			// reports near 50, 100 and so on. Position counts bytes StreamReader has buffered, so
			// it can run ahead of the line being parsed. Under 20 bytes the step is 0, and an
			// event fires on every line.
			long processStep = objFile.BaseStream.Length/20;
			long processPos = processStep;
			
			while(!objFile.EndOfStream)
			{
				List<string> wordList = ReadNextLine(objFile);
				
				if(processPos<objFile.BaseStream.Position)
				{
					processPos += processStep;
					RaiseProgressEvent(((double) objFile.BaseStream.Position)/((double) objFile.BaseStream.Length));
				}
				
				// Comments and g, s and o lines are skipped, so every group and object goes into
				// the same model.
				if (wordList.Count != 0 && !wordList[0].StartsWith("#") &&
				    wordList[0]!="g" && wordList[0]!="s" && wordList[0]!="o" )
				{

					if (wordList[0]=="v")
					{
						Vector3d v = new Vector3d();
						v.x= ToDouble(wordList[1]);
						v.y= ToDouble(wordList[2]);
						v.z= ToDouble(wordList[3]);
						coorList.Add(v);
					}
					else if (wordList[0]=="vn")
					{
						Vector3d v = new Vector3d();
						v.x= ToDouble(wordList[1]);
						v.y= ToDouble(wordList[2]);
						v.z= ToDouble(wordList[3]);
						// Normals are stored as unit length, whatever length the file gives.
						v.Normalize();
						normalList.Add(v);
					}
					else if (wordList[0]=="vt")
					{
						Vector3d v = new Vector3d();
						v.x= ToDouble(wordList[1]);
						v.y= ToDouble(wordList[2]);
						// A two-component texture coordinate gets z = 0.
						if(wordList.Count>3)
							v.z= ToDouble(wordList[3]);
						else
							v.z= 0;
						texcoorList.Add(v);
					}
					else if (wordList[0]=="f"||wordList[0]=="fo")
					{
						Polygon poly = new Polygon();
						bool recalcNormals = false;
						// Each corner token has the form v, v/vt, v//vn or v/vt/vn. For "3//2" the
						// split gives ["3","","2"]: the empty texture index is skipped and the
						// normal is taken from normalList[1].
						for (int i=1;i<wordList.Count;i++)
						{
							string[] temp2 = wordList[i].Split('/');
							
							Vertex v = new Vertex();
							// Clone gives each vertex its own copy, so later changes to the vertex
							// leave the shared list untouched.
							v.coor = coorList[ Convert.ToInt32(temp2[0])-1].Clone();
							if (temp2.Length>1 && temp2[1].Length>0)
							{
								v.texcoor = texcoorList[ Convert.ToInt32(temp2[1])-1].Clone();
							}
							if (temp2.Length>2 && temp2[2].Length>0)
							{
								v.normal = normalList[ Convert.ToInt32(temp2[2])-1].Clone();
								// One corner with a file normal is enough to skip computed normals
								// for every triangle of this polygon.
								recalcNormals = true;
							}
							poly.AddVertex(v);
						}
						// When no corner had a normal, every vertex of each triangle gets that
						// triangle's flat normal.
						List<Triangle> tList = Triangulator.TriangulatePolygon(poly);
						foreach (Triangle t in tList)
						{
							if(!recalcNormals)
							{
								foreach(Vertex v in t.Vertices)
								{
									v.normal = t.getNormal();
								}
							}
							part.TriangleList.Add(t);
						}
					}
					else if (wordList[0]=="mtllib")
					{
						// The path is joined with a backslash. ReadMtlLib appends ".mtl" if the
						// name lacks it.
						ReadMtlLib(Path.GetDirectoryName(filename)+"\\"+wordList[1]);
					}
					else if (wordList[0]=="usemtl")
					{
						// An unknown name falls back to the default material and logs a warning
						// instead of failing.
						if(matDict.ContainsKey(wordList[1]))
						{
							part = mObject.GetPart(root,matDict[wordList[1]]);
						} else {
							part = mObject.GetPart(root,mat);
							RaiseLogEvent("Failed to find material " + wordList[1],
							              EventLogArgs.EventLogLevel.warning);
						}
					}
					else
					{
						RaiseLogEvent("Unsupported element " + wordList[0],
						              EventLogArgs.EventLogLevel.warning);
					}
				}
			}
			objFile.Close();
			RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.important);
			RaiseProgressEvent(1);
			
			mObject.FilePath = filename;

			mObject.CleanUp();
			
			objects.Add(mObject);
			return objects;
		}

		private void ReadMtlLib(string filename)
		{
			if(!filename.EndsWith(".mtl"))
				filename += ".mtl";
			mtlFile = new StreamReader(filename);

			// This Material is not in matDict, so colour lines before the first newmtl are lost.
			Material mat = new Material();
			
			while(!mtlFile.EndOfStream)
			{
				List<string> wordList = ReadNextLine(mtlFile);

				// These keys are ignored without a warning.
				if(wordList.Count != 0 && !wordList[0].StartsWith("#") &&
				   wordList[0]!="Ns" && wordList[0]!="Ni" && wordList[0]!="Tr" &&
				   wordList[0]!="Tf" && wordList[0]!="map_Ka" && wordList[0]!="illum")
				{
					if (wordList[0]=="newmtl")
					{
						mat = new Material();
						matDict.Add(wordList[1],mat);
					}
					else if (wordList[0]=="Ka")
					{
						// The values are written into the Color that Find returns for this
						// material.
						Color c = mat.Find(Color.colorType.ambient);
						c.r = ToDouble(wordList[1]);
						c.g = ToDouble(wordList[2]);
						c.b = ToDouble(wordList[3]);
					}
					else if (wordList[0]=="Kd")
					{
						Color c = mat.Find(Color.colorType.diffuse);
						c.r = ToDouble(wordList[1]);
						c.g = ToDouble(wordList[2]);
						c.b = ToDouble(wordList[3]);
					}
					else if (wordList[0]=="Ks")
					{
						Color c = mat.Find(Color.colorType.specular);
						c.r = ToDouble(wordList[1]);
						c.g = ToDouble(wordList[2]);
						c.b = ToDouble(wordList[3]);
					}
					else if (wordList[0]=="Ke")
					{
						Color c = mat.Find(Color.colorType.emission);
						c.r = ToDouble(wordList[1]);
						c.g = ToDouble(wordList[2]);
						c.b = ToDouble(wordList[3]);
					}
					else if(wordList[0]=="d")
					{
						// "d" sets only the diffuse alpha before marking the material transparent.
						Color c = mat.Find(Color.colorType.diffuse);
						c.a = ToDouble(wordList[1]);
						mat.SetDefaultTransparent();
					}
					else if(wordList[0]=="map_Kd")
					{
						// concat it all for maximum tolerance on file naming
						// and path specification
						string filepath = "";
						// Tokens are rejoined with single spaces and only the file name is kept,
						// so "map_Kd maps/my wood.png" yields "my wood.png".
						for(int i = 1;i<wordList.Count;++i)
						{
							filepath +=wordList[i]+" ";
						}
						mat.Texture = new Texture(Path.GetFileName(filepath.Trim()));
					}
					else if(wordList[0]=="map_bump")
					{
						string filepath = "";
						for(int i = 1;i<wordList.Count;++i)
						{
							// Each option is taken to have exactly one value. For "-bm 0.5
							// bump.png" the index jumps from "-bm" to "bump.png".
							if(wordList[i].StartsWith("-"))
							{
								// skip extra parameters
								i+=2;
							}
							filepath +=wordList[i]+" ";
						}
						// The bump map attaches only to an existing diffuse texture, so map_Kd
						// must come before map_bump in the material.
						if(mat.Texture != null)
						{
							mat.Texture.AddSubTexture(Path.GetFileName(filepath.Trim()),
							                         Texture.TextureType.bump);
						}
						else
						{
							RaiseLogEvent("Bump map without diffuse texture ignored: " + filepath.Trim(),
							              EventLogArgs.EventLogLevel.warning);
						}
					}
					else
					{
						RaiseLogEvent("Unsupported material element " + wordList[0],
						              EventLogArgs.EventLogLevel.warning);
					}
				}
			}
			mtlFile.Close();
		}
		
		public string[] GetExtension()
		{
			string[] ext = {"OBJ"};
			
			return ext;
		}
		
		public string[] GetDescription()
		{
			string[] desc = {"Wavefront OBJ"};
			
			return desc;
		}
		
		
		public bool Validate(string filename)
		{
			// The extension is lowercased first, so ".OBJ" and ".Obj" are accepted too.
			if(Path.GetExtension(filename.ToLower())==".obj")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Only the vertex lists are dropped. matDict stays, and the next Read recreates all of
		/// them.
		/// </summary>
		public void CleanUp()
		{
			// free memory that we need no longer
			// it is assumed that all objects and parts have been created
			coorList = null;
			normalList = null;
			texcoorList = null;
		}
	}
}
