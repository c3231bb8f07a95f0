/*
 * Writes an ObjectModel to a text AC3D file. Write first checks that the target file is not
 * locked. It then sends start and end log and progress events around WriteACFile. WriteACFile
 * opens the shared outFile writer and writes every material, then one world object whose children
 * are the model parts. WriteMaterials and WriteModelPart write only through outFile, so they must
 * run while WriteACFile holds it open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.MapTools;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter
{
	public class AC3DWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
	{
		/// <summary>
		/// Assigned and closed inside WriteACFile; the helper methods write through it and assume
		/// it is open.
		/// </summary>
		private StreamWriter outFile = null;
		public event EventLogMessage EventLogMessage;
		public event ProgressMessage ProgressMessage;

		/**
		 * Constructor.
		 */
		public AC3DWriter()
		{
			EventDistributor.Instance.RegisterComponent(this);
		}

		~AC3DWriter()
		{
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		/// <summary>
		/// Returns a one-entry array parallel to GetExtension; AllObjectWriter pairs the two arrays
		/// by position.
		/// </summary>
		public String[] GetDescription()
		{
			String[] extensions = { "AC3D object" };
			return extensions;
		}

		public String[] GetExtension()
		{
			String[] extensions = { "AC" };
			return extensions;
		}

		/**
		 * Sends an event to a possible event receiver indicating that a
		 * log message is available.
		 * The message is sent to all subscribers.
		 *
		 * @param message the log message
		 * @param level the degree of severity of the event
		 */
		private void RaiseLogEvent(string message, EvviRex.Interfaces.EventLogLevel level)
		{
			if (this.EventLogMessage != null)
			{
				EventLogMessage(message, "AC3DWriter", DateTime.Now, level);
			}
		}

		/**
		 * Sends an event to a possible event receiver indicating that
		 * conversion process progress has been made.
		 *
		 * @param progress the amount that has been converted so far,
		 * between 0.0 (0%) and 1.0 (100%)
		 */
		private void RaiseProgressEvent(double progress)
		{
			if (this.ProgressMessage != null)
			{
				ProgressMessage(progress, "Writing AC3D");
			}
		}

		/// <summary>
		/// No external tool or path is involved, so the settings check always passes.
		/// </summary>
		public bool CheckSettingsCorrectForUsage(bool visualFeedback)
		{
			return true;
		}

		public void Write(string fileName, ObjectModel objectModel)
		{
			System.IO.FileInfo lFileInfo = new System.IO.FileInfo(fileName);
			if (FileLocked.IsFileLocked(lFileInfo))
			{
				RaiseLogEvent("The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
				return;
			}

			RaiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
			RaiseProgressEvent(0);

			WriteACFile(fileName, objectModel);

			RaiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
			RaiseProgressEvent(1.0);
		}

		private void WriteACFile(String filename, ObjectModel obj)
		{
			// Passing false overwrites an existing file instead of appending to it.
			outFile = new StreamWriter(filename, false);

			outFile.WriteLine(@"AC3Db");
			WriteMaterials(obj.MaterialList);
			outFile.WriteLine(@"OBJECT WORLD");
			// Fixed world rotation with rows (1,0,0), (0,0,1), (0,-1,0), which turns the model 90
			// degrees about the X axis and exchanges the Y and Z axes.
			outFile.WriteLine(@"rot 1 0 0 0 0 1 0 -1 0");
			// The child count must equal the number of OBJECT POLY blocks written below, one per
			// part.
			outFile.WriteLine(@"kids {0}", obj.ModelPartList.Count);
			foreach (ModelPart part in obj.ModelPartList)
			{
				Transformation trans = obj.RootNode.GetTotalTransformation(part);
				int partId = obj.ModelPartList.IndexOf(part);
				// This position must match the matN numbering from WriteMaterials, which also uses
				// list position.
				int matId = obj.MaterialList.IndexOf(part.Material);

				// Progress is sent before each part, so 4 parts report 0, 0.25, 0.5 and 0.75, and
				// Write then sends 1.0; an empty list writes no parts and does no division.
				RaiseProgressEvent((double)partId / (double)obj.ModelPartList.Count);
				WriteModelPart(part, trans, matId, part.Material.DiffuseTexture);
			}
			outFile.Close();
		}

		private void WriteMaterials(List<Material> materialList)
		{
			foreach (Material material in materialList)
			{
				Color diffuse = material.GetColor(Color.colorType.Diffuse);
				Color ambient = material.GetColor(Color.colorType.Ambient);
				Color emissive = material.GetColor(Color.colorType.Emissive);
				Color specular = material.GetColor(Color.colorType.Specular);

				// Each name is mat plus the list position, shininess is always 0, and transparency
				// is one minus diffuse alpha, so an alpha of 0.8 gives trans 0.2; invariant
				// culture keeps a decimal point on any locale.
				outFile.WriteLine(string.Format(CultureInfo.InvariantCulture, @"MATERIAL ""mat{0}"" rgb {1} {2} {3} amb {4} {5} {6} emis {7} {8} {9} spec {10} {11} {12} shi {13} trans {14}", materialList.IndexOf(material),
													diffuse.r, diffuse.g, diffuse.b, ambient.r, ambient.g, ambient.b, emissive.r, emissive.g, emissive.b,
													specular.r, specular.g, specular.b, 0, 1 - diffuse.a));
			}
		}

		private void WriteModelPart(ModelPart p, Transformation t, int matIndex, string texture)
		{
			outFile.WriteLine(@"OBJECT POLY");
			if (texture != string.Empty)
			{
				outFile.WriteLine(@"texture ""{0}""", texture);
			}
			Matrix totalMatrix = t.Matrix;
			// The upper-left 3x3 block of the total matrix is written row by row with five
			// decimals; the translation goes separately into the loc line.
			outFile.WriteLine(@"rot {0} {1} {2} {3} {4} {5} {6} {7} {8}", (totalMatrix.Data[0, 0]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[0, 1]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[0, 2]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[1, 0]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[1, 1]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[1, 2]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[2, 0]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[2, 1]).ToString("0.00000", NumberFormatInfo.InvariantInfo),
																			(totalMatrix.Data[2, 2]).ToString("0.00000", NumberFormatInfo.InvariantInfo));
			Vector3d translation = t.GetTranslation();
			outFile.WriteLine(@"loc {0} {1} {2}", translation.x.ToString("0.00000", NumberFormatInfo.InvariantInfo),
													translation.y.ToString("0.00000", NumberFormatInfo.InvariantInfo),
													translation.z.ToString("0.00000", NumberFormatInfo.InvariantInfo));

			Dictionary<Vertex, int> verticeDict = p.VertexList;
			List<int[]> indicesList = p.IndexList;
			List<Triangle> triList = p.TriangleList;

			outFile.WriteLine(@"numvert {0}", verticeDict.Count);
			// Vertices are written in the dictionary's enumeration order, while the face
			// references below use the stored IndexList values, so those values must equal each
			// vertex's position in this order.
			foreach (KeyValuePair<Vertex, int> item in verticeDict)
			{
				outFile.WriteLine(@"{0} {1} {2}", item.Key.Coor.x.ToString("0.00000", NumberFormatInfo.InvariantInfo),
													item.Key.Coor.y.ToString("0.00000", NumberFormatInfo.InvariantInfo),
													item.Key.Coor.z.ToString("0.00000", NumberFormatInfo.InvariantInfo));
			}

			outFile.WriteLine(@"numsurf {0}", indicesList.Count);

			foreach (int[] indices in indicesList)
			{
				// The triangle's list position selects the matching TriangleList entry for texture
				// coordinates, so IndexList and TriangleList must be aligned element by element.
				int triIndex = indicesList.IndexOf(indices);
				// Every face is a three-reference surface with flags 0 and the part's single
				// material index.
				outFile.WriteLine(@"SURF 0x00");
				outFile.WriteLine(@"mat {0}", matIndex);
				outFile.WriteLine(@"refs 3");
				for (int j = 0; j < 3; j++)
				{
					Vertex vert = triList[triIndex].Vertices[j];
					outFile.WriteLine(@"{0} {1} {2}", indices[j],
														vert.TexCoor.x.ToString("0.00000", NumberFormatInfo.InvariantInfo),
														vert.TexCoor.y.ToString("0.00000", NumberFormatInfo.InvariantInfo));
				}
			}

			// A model part never has child objects.
			outFile.WriteLine(@"kids 0");
		}
	}
}
