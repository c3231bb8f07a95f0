/*
 * Parses the text file named by the first argument into an AGNTile and encodes it with AGNEncoder9
 * into the folder named by the second; any other argument count prints usage.
 */
using System;
using EvviRex.Autogen;

namespace EvviRex.txt2agn9
{
	class txt2agn9
	{
		public txt2agn9()
		{
		}
		
		static void Main(string[] args)
		{
			if (args.Length!=2)
			{
				PrintUsageInformation();
			}
			else
			{
				AGNTile tile=AGNTile.ParseTXT(args[0]);
				CompileAGN(args[1],tile);
			}
		}
		
		static void PrintUsageInformation()
		{
			Console.WriteLine("txt2agn9 by Jane Doe");
			Console.WriteLine("Compiles TXT made with agn2txt into AGN file");
			Console.WriteLine("Usage: txt2agn9 <txtfile> <agnfolder>");
		}
		
		/// <summary>
		/// Takes the folder before the tile, the reverse of Main's argument order.
		/// </summary>
		static void CompileAGN(string folder,AGNTile tile)
		{
			AGNEncoder9 encoder=new AGNEncoder9();
			encoder.Encode(tile,folder);
		}
	}
}
