/*
 * Loads an XML library into a Scenery with one ObjectReference per ModelData element under the
 * root. An element with a name attribute marks the scenery FS2004 and supplies the GUID; otherwise
 * it is FlightSimulatorX, and the GUID starts empty and is taken from the model statistics. Each
 * element sets Version, so the last one decides. Statistics are read only for model files that
 * exist.
 */
#region Using

using System;
using System.IO;
using System.Xml;

using EvviRex.ObjectReader;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

#endregion

namespace EvviRex.LibraryCreatorXML
{
	public class XMLReader
	{
		#region Init and dispose

		public XMLReader()
		{
		}

		#endregion

		#region Public methods

		public Scenery Read(string filename)
		{
			XmlDocument document = new XmlDocument();
			// Without a resolver the loader fetches no external resources such as DTDs.
			document.XmlResolver = null;
			document.Load(filename);
			
			XmlElement root = document.DocumentElement;
			LibraryCreatorXMLSettings settings = new LibraryCreatorXMLSettings();
			MDLStatsReader mdlStatsReader = new MDLStatsReader();
			Scenery result = new Scenery();
			result.Path = filename;
			foreach (XmlNode node in root.SelectNodes("ModelData"))
			{
				// An element lacking sourceFile makes this line throw, ending the whole read.
				string path = node.Attributes.GetNamedItem("sourceFile").Value;
				// A path without ':' is taken as relative to the XML's folder unless it is rooted. For
				// example, mdl\x.mdl next to C:\lib\a.xml becomes C:\lib\mdl\x.mdl.
				if (settings.RelativePaths  && !path.Contains(":")) { path = Path.Combine(Path.GetDirectoryName(filename), path); }
				Guid objectGuid = Guid.Empty;
				if (node.Attributes.GetNamedItem("name") != null)
				{
					result.Version = FSVersion.FS2004;
					string searchName = node.Attributes.GetNamedItem("name").Value;
					objectGuid = new Guid(GUIDConverter.FS2004toFSX(searchName));
				}
				else
					result.Version = FSVersion.FlightSimulatorX;
				ObjectReference objectRef = new ObjectReference();
				// GetFullPath resolves a still-relative path against the working directory, while
				// File.Exists below tests the path as given.
				objectRef.Path = Path.GetFullPath(path);
				objectRef.GUID = objectGuid;
				if (File.Exists(path))
				{
					objectRef.Statistics = mdlStatsReader.GetStatistics(path);
				}
				// The reference and its statistics fill each other's empty GUID, the reference's
				// own value winning when set; if both are empty both stay empty.
				if (objectRef.Statistics != null && objectRef.Statistics.GUID == Guid.Empty)
				{
					objectRef.Statistics.GUID = objectRef.GUID;
				}
				if (objectRef.GUID == Guid.Empty && objectRef.Statistics != null)
				{
					objectRef.GUID = objectRef.Statistics.GUID;
				}
				result.AddItem(objectRef);
			}
			return result;
		}
		
		#endregion
	}
}
