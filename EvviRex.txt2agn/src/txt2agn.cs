/*
 * Reads a text description of a tile and passes the result to an encoder, which receives the
 * output folder. Main checks the arguments, ParseTXT builds an AGNTile line by line, and
 * CompileAGN hands that tile and folder to AGNEncoder.
 */
using System;
using System.IO;
using EvviRex.Autogen;

namespace EvviRex.agn2txt
{
	class txt2agn
	{
		static void Main(string[] args)
		{
			// Exactly two arguments are expected, the text file and then the output folder; any
			// other count prints usage and nothing is read or encoded.
			if (args.Length != 2)
			{
				PrintUsageInformation();
                return;
			}

			var tile = ParseTXT(args[0]);
			CompileAGN(args[1], tile);
		}

		static void PrintUsageInformation()
		{
			Console.WriteLine("txt2agn by Jan Modder");
			Console.WriteLine("Compiles TXT made with agn2txt into AGN file");
			Console.WriteLine("Usage: txt2agn <txtfile> <agnfolder>");
		}

		private static AGNTile ParseTXT(string filename)
		{
			var tile = new AGNTile();

			var reader = new StreamReader(filename);
			while (!reader.EndOfStream)
			{
				var line = reader.ReadLine();
				// Lines beginning with "#" are skipped whole, and blank or space-only lines drop
				// out below because splitting them yields no words.
				if (line.StartsWith("#") == true)
					continue;

				var words = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
					continue;

                switch (words[0])
                {
                    // Version and Location take the second word; a later line with the same
                    // keyword overwrites the earlier value.
                    case "Version":
                        tile.Version = Convert.ToUInt32(words[1]);
                        continue;
                    case "Location":
                        tile.LOD = words[1];
                        continue;
                    default:
                        // Any other first word is taken as a type name in the "Autogen" assembly
                        // under EvviRex.Autogen, so adding an object type needs no change here;
                        // the whole word list goes to its Parse.
                        var obj = Activator.CreateInstance("Autogen", "EvviRex.Autogen." + words[0]);
                        tile.AddObject((obj.Unwrap() as AGNObject).Parse(words));
                        break;
                }
            }

			return tile;
		}

		private static void CompileAGN(string folder, AGNTile tile)
		{
			var encoder = new AGNEncoder();
			encoder.Encode(tile, folder);
		}
	}
}
