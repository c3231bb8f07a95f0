#region Using

using System;
using System.IO;

using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.ObjectReader;

#endregion

namespace EvviRex.LibraryCreatorXML
{
	/// <summary>
	/// The EZ-Scenery object list of a library: one line per object reference, its GUID in the
	/// scenery version's form and its name.
	/// </summary>
	class GUIDListing
	{
		#region Private attributes

		Scenery activeScenery;

		#endregion

		#region Init and dispose

		public GUIDListing(Scenery scenery)
		{
			this.activeScenery = scenery;
		}

		#endregion

		#region Public methods

		public void Create(string filename)
		{
			using (StreamWriter txtFile = new StreamWriter(filename, false))
			{
				foreach (ObjectReference objectRef in this.activeScenery.ObjectReferenceList)
				{
					if (objectRef.Statistics == null) { continue; }
					if (this.activeScenery.Version == FSVersion.FS2004)
						txtFile.WriteLine("{0} {1}", GUIDConverter.FSXtoFS2004(objectRef.GUID), objectRef.Statistics.Name);
					else
						txtFile.WriteLine("{{{0}}} {1}", objectRef.GUID, objectRef.Statistics.Name);
				}
			}
		}

		#endregion
	}
}
