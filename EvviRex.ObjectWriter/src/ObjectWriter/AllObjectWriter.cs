/*
 * Keeps one instance of each supported format writer in a fixed order and maps file-dialog filter
 * strings and 1-based filter indices onto those writers. Each writer exposes parallel description
 * and extension arrays. getFilterString, GetIndexOf and write all walk the writers in list order,
 * so a filter index selects the same writer everywhere only while that order stays unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectWriter
{
	public class AllObjectWriter
	{
		private List<IObjectWriter> writerList = null;

		/**
		 * Constructor.
		 */
		public AllObjectWriter()
		{
			// Construction order defines the filter indices; reordering or inserting a writer here
			// shifts which writer each index selects.
			writerList = new List<IObjectWriter>();

			// add all object writers to the list
			MDLXWriter mdlxWriter = new MDLXWriter();
			writerList.Add(mdlxWriter);

			MDL9Writer mdl9Writer = new MDL9Writer();
			writerList.Add(mdl9Writer);

			XWriter xWriter = new XWriter();
			writerList.Add(xWriter);

			BGLXWriter bglxWriter = new BGLXWriter();
			writerList.Add(bglxWriter);

			BGL9Writer bgl9Writer = new BGL9Writer();
			writerList.Add(bgl9Writer);

			M3DSWriter m3dsWriter = new M3DSWriter();
			writerList.Add(m3dsWriter);

			AC3DWriter ac3dWriter = new AC3DWriter();
			writerList.Add(ac3dWriter);

			FLTWriter fltWriter = new FLTWriter();
			writerList.Add(fltWriter);

			OBJWriter objWriter = new OBJWriter();
			writerList.Add(objWriter);

			FSCWriter fscWriter = new FSCWriter();
			writerList.Add(fscWriter);

			BGLGpWriter bglGpWriter = new BGLGpWriter();
			writerList.Add(bglGpWriter);
		}

		public String getFilterString()
		{
			// get all supported model filters
			String filter = "";
			foreach (IObjectWriter writer in writerList)
			{
				String[] extensions = writer.GetExtension();
				String[] modelFormatString = writer.GetDescription();

				for (int i = 0; i < extensions.Length; i++)
				{
					if (filter.Length > 0)
					{
						filter += "|";
					}
					// Each entry adds a description and a pattern separated by |, such as AC3D
					// object (*.AC)|*.AC; descriptions are read at extension positions, so each
					// writer needs at least as many descriptions as extensions.
					filter += modelFormatString[i] + " (*." + extensions[i] + ")|*." + extensions[i];
				}
			}
			return filter;
		}

		public int GetIndexOf(string description)
		{
			// Counts descriptions from 1 across all writers, matching the position of entries in
			// getFilterString; the first match wins, and -1 means no description matched.
			int filterIndex = 1;
			foreach (IObjectWriter writer in writerList)
			{
				foreach (String xDescr in writer.GetDescription())
				{
					if (xDescr == description)
					{
						return filterIndex;
					}
					++filterIndex;
				}
			}
			return -1;
		}

		public List<String> getWriterStrings()
		{
			List<String> writerStrList = new List<string>();
			foreach (IObjectWriter writer in writerList)
			{
				String[] extensions = writer.GetExtension();
				String[] modelFormatString = writer.GetDescription();

				for (int i = 0; i < extensions.Length; i++)
				{
					writerStrList.Add(modelFormatString[i] + " (" + extensions[i] + ")");
				}
			}
			return writerStrList;
		}

		public List<String> getWriterExtensions()
		{
			List<String> writerExtList = new List<string>();
			foreach (IObjectWriter writer in writerList)
			{
				String[] extensions = writer.GetExtension();
				writerExtList.AddRange(extensions);
			}
			return writerExtList;
		}

		public void write(String outputPath, List<ObjectModel> objectModels, int filterIndex)
		{
			foreach (ObjectModel objMod in objectModels)
			{
				// Each model is saved in outputPath under its own file name.
				String file = Path.Combine(outputPath, objMod.GetFilename());
				this.write(file, objMod, filterIndex);
			}
		}

		public void write(String fileName, ObjectModel objectModel, int filterIndex)
		{
			int i = 0;
			foreach (IObjectWriter writer in writerList)
			{
				String[] modelFormatString = writer.GetDescription();
				i += modelFormatString.Length;
				// Picks the first writer whose running description count reaches filterIndex: with
				// one description per writer, index 7 reaches AC3DWriter, 0 or below selects the
				// first writer, and an index past the total writes nothing.
				if (i >= filterIndex)
				{
					writer.Write(fileName, objectModel);
					break;
				}
			}
		}
	}
}
