// Stand-in for the SDK's bglcomp.exe (FSX and FS2004): checks the BGLComp XML and the model files it names and writes a minimal BGL (header only) of the same name beside it.
using System;
using System.IO;
using System.Xml;

namespace SdkTools
{
	static class Program
	{
		/// <summary>
		/// bglcomp file.xml
		/// An XML whose ModelData entries carry a name (FS2004 form) gives an FS2004 BGL, any other
		/// an FSX BGL.
		/// </summary>
		static int Main(string[] args)
		{
			if (args.Length != 1 || !args[0].ToLowerInvariant().EndsWith(".xml"))
			{
				return SdkTool.Fail("bglcomp", "usage: bglcomp file.xml");
			}
			string xmlFile = args[0];
			XmlDocument xml = new XmlDocument();
			try
			{
				xml.Load(xmlFile);
			}
			catch (Exception e)
			{
				return SdkTool.Fail("bglcomp", "can't read " + xmlFile + ": " + e.Message);
			}
			if (xml.DocumentElement.Name != "FSData")
			{
				return SdkTool.Fail("bglcomp", "no FSData element in " + xmlFile);
			}
			bool fs2004 = false;
			foreach (XmlElement model in xml.GetElementsByTagName("ModelData"))
			{
				string source = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(xmlFile)), model.GetAttribute("sourceFile"));
				if (!File.Exists(source))
				{
					return SdkTool.Fail("bglcomp", "model file not found: " + source);
				}
				fs2004 |= model.HasAttribute("name");
			}
			string bglFile = Path.ChangeExtension(xmlFile, ".bgl");
			if (fs2004)
			{
				SdkTool.WriteOldBgl(bglFile);
			}
			else
			{
				// FSX header: the two magic words, the header size, time stamp and magic, no sections.
				using (BinaryWriter writer = new BinaryWriter(File.Create(bglFile)))
				{
					writer.Write((ushort)0x0201);
					writer.Write((ushort)0x1992);
					writer.Write(0x38);
					writer.Write(DateTime.Now.ToFileTime());
					writer.Write(0x08051803);
					writer.Write(0);
					writer.Write(new byte[32]);
				}
			}
			Console.WriteLine("bglcomp: wrote {0} ({1} BGL) from {2}", bglFile, fs2004 ? "FS2004" : "FSX", xmlFile);
			return 0;
		}
	}
}
