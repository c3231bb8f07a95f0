/*
 * Command-line tool that parses the text file named by the first argument into an AGNTile, then
 * encodes that tile into the folder named by the second argument with AGNEncoderX.
 */
using EvviRex.Autogen;

namespace EvviRex.txt2agnx
{
    class txt2agnx
    {
        static void Main(string[] args)
        {
            // Any other argument count prints usage and returns before any parsing or encoding.
            if (args.Length != 2)
            {
                PrintUsageInformation();
                return;
            }
            AGNTile myTile = AGNTile.ParseTXT(args[0]);
            CompileAGN(args[1], myTile);
        }

        static void PrintUsageInformation()
        {
            System.Console.WriteLine("txt2agnx by Alex Sample");
            System.Console.WriteLine("Compiles TXT made with agn2txt into AGN file");
            System.Console.WriteLine("Usage: txt2agnx <txtfile> <agnfolder>");
        }

        static void CompileAGN(string folder, AGNTile tile)
        {
            AGNEncoderX encoder = new AGNEncoderX();
            encoder.Encode(tile, folder);
        }
    }
}
