// Stand-in for the FS2004 SDK's BGLC_9.exe: checks the .asm file and its includes and writes a minimal FS2004 MDL (RIFF MDL9) of the same name beside it.
using System;
using System.Collections.Generic;
using System.IO;

namespace SdkTools
{
	static class Program
	{
		/// <summary>
		/// BGLC_9 [/MDL] file.asm
		/// </summary>
		static int Main(string[] args)
		{
			Dictionary<string, string> switches = new Dictionary<string, string>();
			List<string> files = SdkTool.Split(args, new[] { "/mdl" }, switches);
			if (files.Count != 1 || !files[0].ToLowerInvariant().EndsWith(".asm"))
			{
				return SdkTool.Fail("BGLC_9", "usage: BGLC_9 [/MDL] file.asm");
			}
			string asmFile = files[0];
			if (!File.Exists(asmFile))
			{
				return SdkTool.Fail("BGLC_9", "file not found: " + asmFile);
			}
			foreach (string line in File.ReadAllLines(asmFile))
			{
				string[] words = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 2 && words[0].ToLowerInvariant() == "include" && !File.Exists(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(asmFile)), words[1].Trim())))
				{
					return SdkTool.Fail("BGLC_9", "include file not found: " + words[1].Trim());
				}
			}
			string mdlFile = Path.ChangeExtension(asmFile, ".mdl");
			SdkTool.WriteRiff(mdlFile, "MDL9");
			Console.WriteLine("BGLC_9: wrote {0} from {1}", mdlFile, asmFile);
			return 0;
		}
	}
}
