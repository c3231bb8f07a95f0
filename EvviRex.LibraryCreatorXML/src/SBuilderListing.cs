/*
 * Writes a plain-text listing of a scenery's object references: a header with the scenery's file
 * name in square brackets, then one line per object giving its GUID, a footprint width and depth
 * and its name. Create opens, fills and closes the file in a single call, replacing any existing
 * file.
 */
#region Using

using System;
using System.IO;

using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.ObjectReader;

#endregion

namespace EvviRex.LibraryCreatorXML
{
	public class SBuilderListing
	{
		#region Private attributes

		Scenery activeScenery;
		StreamWriter txtFile;

		#endregion

		#region Init and dispose

		public SBuilderListing(Scenery scenery)
		{
			this.activeScenery = scenery;
		}

		#endregion

		#region Public methods

		public void Create(string filename, FSVersion version)
		{
			this.txtFile = new StreamWriter(filename, false);
			this.txtFile.WriteLine("[{0}]", Path.GetFileNameWithoutExtension(this.activeScenery.Path));
			foreach (ObjectReference objectRef in this.activeScenery.ObjectReferenceList)
			{
				this.WriteTXTLine(objectRef, version);
			}
			this.txtFile.Close();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Objects without statistics get no line. Width and depth are twice the largest absolute x
		/// and y bounding-box extent, rounded: min.x -3.2 and max.x 2.5 give maxX 3.2 and width 6.
		/// FS2004 GUIDs are passed through GUIDConverter; other versions are written in braces.
		/// </summary>
		private void WriteTXTLine(ObjectReference objectRef, FSVersion version)
		{
			if (objectRef.Statistics == null) { return; }
			double maxX = Math.Max(Math.Abs(objectRef.Statistics.BoundingBox.min.x), Math.Abs(objectRef.Statistics.BoundingBox.max.x));
			double maxZ = Math.Max(Math.Abs(objectRef.Statistics.BoundingBox.min.y), Math.Abs(objectRef.Statistics.BoundingBox.max.y));
			int depth = (int) Math.Round((2 * maxZ));
			int width = (int) Math.Round((2 * maxX));
			if (version == FSVersion.FS2004)
				this.txtFile.WriteLine("{0} 1 {1} {2} 1 {3}", GUIDConverter.FSXtoFS2004(objectRef.GUID), width, depth, objectRef.Statistics.Name);
			else
				this.txtFile.WriteLine("{{{0}}} 2 {1} {2} 1 {3}", objectRef.GUID, width, depth, objectRef.Statistics.Name);
		}

		#endregion
	}
}
