/*
 * Command-line tool: with exactly one argument it decodes that file through AGNDecoder and prints
 * the resulting tile, and with any other argument count it prints usage text.
 */
using System;
using EvviRex.Autogen;

namespace EvviRex.agn2txt
{
	class agn2txt
	{
		public agn2txt()
		{
		}

		static void Main(string[] args)
		{
			if (args.Length != 1)
			{
				PrintUsageInformation();
			}
			else
			{
				DecodeAGN(args[0]);
			}
		}

		private static void PrintUsageInformation()
		{
			Console.WriteLine("agn2txt by Pat Sample");
			Console.WriteLine("Dumps AGN files to readable text");
			Console.WriteLine("Usage: agn2txt <agnfile>");
		}

		private static void DecodeAGN(string filename)
		{
			AGNDecoder d = new AGNDecoder();
			AGNTile agn = d.Decode(filename);

			// A null result from Decode prints nothing, with no error message.
			if (agn != null)
				agn.WriteToConsole();
		}
	}
}
