// Stand-in for the FS2004 SDK's makemdl.exe: checks the arguments and the .x file, writes a minimal FS2004 MDL (RIFF MDL9) and, with /keep, the ASM source pair.
using System;
using System.Collections.Generic;
using System.IO;

namespace SdkTools
{
	static class Program
	{
		/// <summary>
		/// makemdl [/xml] [/crash-] [/keep] [/ts] [/optimize] [/batch] [/out:file.mdl] file.x
		/// </summary>
		static int Main(string[] args)
		{
			Dictionary<string, string> switches = new Dictionary<string, string>();
			List<string> files = SdkTool.Split(args, new[] { "/xml", "/crash-", "/keep", "/ts", "/optimize", "/batch", "/out" }, switches);
			if (files.Count != 1 || !files[0].ToLowerInvariant().EndsWith(".x"))
			{
				return SdkTool.Fail("makemdl", "usage: makemdl [/xml] [/crash-] [/keep] [/ts] [/optimize] [/batch] [/out:file.mdl] file.x");
			}
			string xFile = files[0];
			if (!SdkTool.StartsWith(xFile, "xof "))
			{
				return SdkTool.Fail("makemdl", "not a text X file: " + xFile);
			}
			string mdlFile = switches.ContainsKey("/out") ? switches["/out"] : Path.ChangeExtension(xFile, ".mdl");
			SdkTool.WriteRiff(mdlFile, "MDL9");
			if (switches.ContainsKey("/keep"))
			{
				// file.asm includes the model part file_0.asm, as the caller expects.
				string partFile = Path.ChangeExtension(xFile, null) + "_0.asm";
				File.WriteAllLines(Path.ChangeExtension(xFile, ".asm"), new[] { "; model source of " + Path.GetFileName(xFile), "   include " + Path.GetFileName(partFile) });
				File.WriteAllLines(partFile, new[] { "; model part of " + Path.GetFileName(xFile), "model_start label word", "   dw 0" });
			}
			Console.WriteLine("makemdl: wrote {0} from {1}", mdlFile, xFile);
			return 0;
		}
	}
}
