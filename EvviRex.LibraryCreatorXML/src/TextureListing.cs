/*
 * Gathers the distinct texture paths used by a scenery's object references, in first-seen order,
 * and writes them one per line to a text file, replacing it. Create rebuilds the list on every
 * call, so repeated calls do not accumulate entries.
 */
#region Using

using System;
using System.IO;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.ObjectReader;

#endregion

namespace EvviRex.LibraryCreatorXML
{
	public class TextureListing
	{
		#region Private attributes

		Scenery activeScenery;
		StreamWriter txtFile;
		List<string> usedTextures;

		#endregion

		#region Init and dispose

		public TextureListing(Scenery scenery)
		{
			this.activeScenery = scenery;
		}

		#endregion

		#region Public methods

		public void Create(string filename)
		{
			this.usedTextures = new List<string>();
			foreach (ObjectReference objectRef in this.activeScenery.ObjectReferenceList)
			{
				this.AddUsedTextures(objectRef);
			}

			this.txtFile = new StreamWriter(filename, false);
			foreach (string texturePath in this.usedTextures)
			{
				this.txtFile.WriteLine(texturePath);
			}
			this.txtFile.Close();
		}

		#endregion

		#region Private methods

		private void AddUsedTextures(ObjectReference objectRef)
		{
			if (objectRef.Statistics == null) { return; }
			foreach (string texturePath in objectRef.Statistics.TextureList)
			{
				// List.Contains compares strings case-sensitively, so "a.dds" and "A.dds" are both
				// listed.
				if (!this.usedTextures.Contains(texturePath)) { this.usedTextures.Add(texturePath); }
			}
		}

		#endregion
	}
}
