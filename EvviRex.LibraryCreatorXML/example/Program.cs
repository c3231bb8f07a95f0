#region Using

using System;
using System.IO;
using System.Windows.Forms;

using EvviRex.ObjectModel3D;

#endregion

namespace EvviRex.LibraryCreatorXML
{
	static class Program
	{
		/// <summary>
		/// LibraryExample library.xml: reads the BGLComp library XML, writes its SBuilder object list
		/// (library_SBuilder.txt) and texture list (library_textures.txt) beside it and opens the
		/// Save Library dialog on it.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Scenery scenery = new XMLReader().Read(Path.GetFullPath(args[0]));
			string baseName = Path.ChangeExtension(scenery.Path, null);
			new SBuilderListing(scenery).Create(baseName + "_SBuilder.txt", scenery.Version);
			new TextureListing(scenery).Create(baseName + "_textures.txt");
			Application.Run(new SaveForm(scenery));
		}
	}
}
