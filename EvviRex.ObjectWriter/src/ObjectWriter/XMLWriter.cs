using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter
{
	/// <summary>
	/// Writes BGLComp source XML: an FSData root with one SceneryObject (placement and
	/// LibraryObject) per placed model and one ModelData per model file. FSX entries name models
	/// by their GUID in braces; FS2004 entries use the 32-character FS2004 form and ModelData
	/// carries it as name, as the FS2004 compiler needs.
	/// </summary>
	public class XMLWriter
	{
		private FSVersion version;
		private bool useRelativePaths;

		/// <summary>
		/// Model files are written relative to the XML's folder.
		/// </summary>
		public XMLWriter(FSVersion version)
			: this(version, true)
		{
		}

		public XMLWriter(FSVersion version, bool useRelativePaths)
		{
			this.version = version;
			this.useRelativePaths = useRelativePaths;
		}

		/// <summary>
		/// One model whose MDL has the XML's name, e.g. tower.mdl beside tower.xml.
		/// </summary>
		public void Write(string fileName, ObjectModel objectModel)
		{
			XmlTextWriter writer = StartFile(fileName);
			WriteModel(writer, fileName, objectModel, Path.ChangeExtension(fileName, ".mdl"));
			EndFile(writer);
		}

		/// <summary>
		/// The scenery's model references, then its models, whose MDLs carry the XML's name and
		/// their list index (town0.mdl, town1.mdl beside town.xml).
		/// </summary>
		public void Write(string fileName, Scenery scenery)
		{
			XmlTextWriter writer = StartFile(fileName);
			foreach (ObjectReference objectRef in scenery.ObjectReferenceList)
			{
				WriteModelData(writer, fileName, objectRef.Path, objectRef.GUID);
			}
			string baseName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
			for (int i = 0; i < scenery.ObjectModelList.Count; i++)
			{
				WriteModel(writer, fileName, scenery.ObjectModelList[i], baseName + i + ".mdl");
			}
			EndFile(writer);
		}

		/// <summary>
		/// Models whose MDLs are named after the models, in the XML's folder.
		/// </summary>
		public void Write(string fileName, List<ObjectModel> objectModels)
		{
			XmlTextWriter writer = StartFile(fileName);
			foreach (ObjectModel objectModel in objectModels)
			{
				WriteModel(writer, fileName, objectModel, Path.Combine(Path.GetDirectoryName(fileName), objectModel.GetFilename() + ".mdl"));
			}
			EndFile(writer);
		}

		private XmlTextWriter StartFile(string fileName)
		{
			XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.GetEncoding("ISO-8859-1"));
			writer.Formatting = Formatting.Indented;
			writer.WriteStartDocument();
			writer.WriteStartElement("FSData");
			writer.WriteAttributeString("version", "9.0");
			writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
			writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "bglcomp.xsd");
			return writer;
		}

		private void EndFile(XmlTextWriter writer)
		{
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Close();
		}

		/// <summary>
		/// A model without placement is only put in the library.
		/// </summary>
		private void WriteModel(XmlTextWriter writer, string xmlFile, ObjectModel objectModel, string mdlFile)
		{
			ObjectPlacement placement = objectModel.Placement;
			if (placement != null)
			{
				IFormatProvider inv = NumberFormatInfo.InvariantInfo;
				writer.WriteStartElement("SceneryObject");
				writer.WriteAttributeString("lat", placement.Latitude.ToString("0.00000000", inv));
				writer.WriteAttributeString("lon", placement.Longitude.ToString("0.00000000", inv));
				writer.WriteAttributeString("alt", placement.Altitude.ToString("0.000", inv) + "M");
				writer.WriteAttributeString("altitudeIsAgl", placement.AltIsAgl ? "TRUE" : "FALSE");
				writer.WriteAttributeString("pitch", placement.Pitch.ToString("0.00", inv));
				writer.WriteAttributeString("bank", placement.Roll.ToString("0.00", inv));
				writer.WriteAttributeString("heading", placement.Heading.ToString("0.00", inv));
				writer.WriteAttributeString("imageComplexity", ComplexityName(placement.Complexity));
				writer.WriteStartElement("LibraryObject");
				writer.WriteAttributeString("name", GuidName(objectModel.GUID));
				writer.WriteAttributeString("scale", placement.Scale.ToString("0.000", inv));
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			WriteModelData(writer, xmlFile, mdlFile, objectModel.GUID);
		}

		private void WriteModelData(XmlTextWriter writer, string xmlFile, string mdlFile, Guid guid)
		{
			writer.WriteStartElement("ModelData");
			if (version == FSVersion.FS2004)
			{
				writer.WriteAttributeString("name", GuidName(guid));
			}
			writer.WriteAttributeString("sourceFile", useRelativePaths ? RelativePath(xmlFile, mdlFile) : Path.GetFullPath(mdlFile));
			writer.WriteEndElement();
		}

		private string GuidName(Guid guid)
		{
			return (version == FSVersion.FS2004 ? GUIDConverter.FSXtoFS2004(guid) : "{" + guid.ToString() + "}").ToUpperInvariant();
		}

		/// <summary>
		/// The model file's path as seen from the XML's folder, e.g. "tower.mdl" or
		/// "..\models\tower.mdl" (with this system's separator).
		/// </summary>
		private static string RelativePath(string xmlFile, string mdlFile)
		{
			Uri folder = new Uri(Path.GetDirectoryName(Path.GetFullPath(xmlFile)) + Path.DirectorySeparatorChar);
			string relative = Uri.UnescapeDataString(folder.MakeRelativeUri(new Uri(Path.GetFullPath(mdlFile))).ToString());
			return relative.Replace('/', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// VeryDense gives VERY_DENSE.
		/// </summary>
		private static string ComplexityName(ImageComplexity complexity)
		{
			StringBuilder name = new StringBuilder();
			foreach (char c in complexity.ToString())
			{
				if (char.IsUpper(c) && name.Length > 0)
				{
					name.Append('_');
				}
				name.Append(char.ToUpperInvariant(c));
			}
			return name.ToString();
		}
	}
}
