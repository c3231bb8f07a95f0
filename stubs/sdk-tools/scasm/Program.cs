// Stand-in for scasm.exe: checks the SCASM source and writes a minimal FS2002-style BGL (header only) at the given name.
using System;
using System.Collections.Generic;
using System.IO;

namespace SdkTools
{
	static class Program
	{
		/// <summary>
		/// scasm source.sca output.bgl
		/// </summary>
		static int Main(string[] args)
		{
			if (args.Length != 2 || !args[1].ToLowerInvariant().EndsWith(".bgl"))
			{
				return SdkTool.Fail("scasm", "usage: scasm source.sca output.bgl");
			}
			if (!File.Exists(args[0]) || File.ReadAllText(args[0]).Trim().Length == 0)
			{
				return SdkTool.Fail("scasm", "no SCASM source in " + args[0]);
			}
			SdkTool.WriteOldBgl(args[1]);
			Console.WriteLine("scasm: wrote {0} from {1}", args[1], args[0]);
			return 0;
		}
	}
}
