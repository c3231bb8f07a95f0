// Stand-in for the FSX SDK's xtomdl.exe: checks the arguments and the .x file and writes a minimal FSX MDL (RIFF MDLX with the model's GUID and name) beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SdkTools
{
	static class Program
	{
		/// <summary>
		/// xtomdl [/xanim] [/nocrash] [/xmlsample] [/keep] [/crashgranularity:g] [/dict:modeldef.xml] file.x
		/// </summary>
		static int Main(string[] args)
		{
			Dictionary<string, string> switches = new Dictionary<string, string>();
			List<string> files = SdkTool.Split(args, new[] { "/xanim", "/nocrash", "/xmlsample", "/keep", "/crashgranularity", "/dict" }, switches);
			if (files.Count != 1 || !files[0].ToLowerInvariant().EndsWith(".x"))
			{
				return SdkTool.Fail("xtomdl", "usage: xtomdl [/xanim] [/nocrash] [/xmlsample] [/keep] [/crashgranularity:g] [/dict:modeldef.xml] file.x");
			}
			double granularity;
			if (switches.ContainsKey("/crashgranularity") && !double.TryParse(switches["/crashgranularity"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out granularity))
			{
				return SdkTool.Fail("xtomdl", "bad crash granularity " + switches["/crashgranularity"]);
			}
			if (switches.ContainsKey("/dict") && !File.Exists(switches["/dict"]))
			{
				return SdkTool.Fail("xtomdl", "animation dictionary not found: " + switches["/dict"]);
			}
			string xFile = files[0];
			if (!SdkTool.StartsWith(xFile, "xof "))
			{
				return SdkTool.Fail("xtomdl", "not a text X file: " + xFile);
			}
			// The GuidToName data object (not its template) holds "{guid}" and the friendly name.
			string[] lines = File.ReadAllLines(xFile);
			int at = Array.FindIndex(lines, line => line.Trim() == "GuidToName {");
			Guid guid;
			if (at < 0 || at + 2 >= lines.Length || !Guid.TryParse(lines[at + 1].Trim().Trim(';').Trim('"'), out guid))
			{
				return SdkTool.Fail("xtomdl", "no GuidToName in " + xFile);
			}
			string name = lines[at + 2].Trim().Trim(';').Trim('"');
			string mdlFile = Path.ChangeExtension(xFile, ".mdl");
			SdkTool.WriteRiff(mdlFile, "MDLX",
				new KeyValuePair<string, byte[]>("MDLG", guid.ToByteArray()),
				new KeyValuePair<string, byte[]>("MDLN", Encoding.ASCII.GetBytes(name + "\0")));
			Console.WriteLine("xtomdl: wrote {0} for model {1} {{{2}}}", mdlFile, name, guid);
			return 0;
		}
	}
}
