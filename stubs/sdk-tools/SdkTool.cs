// Shared part of the stand-ins for the flight-simulator SDK's Windows tools (xtomdl, makemdl, bglcomp, BGLC_9, scasm, imagetool, and the AgnDump stand-in): argument checks and the small output files they write.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SdkTools
{
	static class SdkTool
	{
		/// <summary>
		/// Prints the one line of a failed run and gives the exit code for it.
		/// </summary>
		public static int Fail(string tool, string message)
		{
			Console.WriteLine("{0}: error: {1}", tool, message);
			return 1;
		}

		/// <summary>
		/// Splits the arguments into the known switches ("/keep", "-dds", "/out:file", compared in
		/// lower case up to any ':') and the file arguments, which may start with '/' as well.
		/// </summary>
		public static List<string> Split(string[] args, string[] known, Dictionary<string, string> switches)
		{
			List<string> files = new List<string>();
			foreach (string arg in args)
			{
				int colon = arg.IndexOf(':');
				string name = (colon < 0 ? arg : arg.Substring(0, colon)).ToLowerInvariant();
				if (Array.IndexOf(known, name) >= 0)
				{
					switches[name] = colon < 0 ? "" : arg.Substring(colon + 1).Trim('"');
				}
				else
				{
					files.Add(arg);
				}
			}
			return files;
		}

		/// <summary>
		/// True when the file exists and starts with the given text.
		/// </summary>
		public static bool StartsWith(string file, string text)
		{
			if (!File.Exists(file))
			{
				return false;
			}
			using (StreamReader reader = new StreamReader(file, Encoding.ASCII))
			{
				char[] start = new char[text.Length];
				return reader.ReadBlock(start, 0, start.Length) == start.Length && new string(start) == text;
			}
		}

		/// <summary>
		/// Writes a RIFF file of the given form with one chunk per (id, data) pair, each chunk padded
		/// to an even length.
		/// </summary>
		public static void WriteRiff(string file, string form, params KeyValuePair<string, byte[]>[] chunks)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(file), Encoding.ASCII))
			{
				writer.Write(Encoding.ASCII.GetBytes("RIFF"));
				writer.Write(0);
				writer.Write(Encoding.ASCII.GetBytes(form));
				foreach (KeyValuePair<string, byte[]> chunk in chunks)
				{
					writer.Write(Encoding.ASCII.GetBytes(chunk.Key));
					writer.Write(chunk.Value.Length);
					writer.Write(chunk.Value);
					if (chunk.Value.Length % 2 == 1)
					{
						writer.Write((byte)0);
					}
				}
				writer.Seek(4, SeekOrigin.Begin);
				writer.Write((int)writer.BaseStream.Length - 8);
			}
		}

		/// <summary>
		/// The 128 byte header of an FS2002/FS2004 BGL (version word 1) with no sections.
		/// </summary>
		public static void WriteOldBgl(string file)
		{
			byte[] bgl = new byte[128];
			bgl[0] = 1;
			File.WriteAllBytes(file, bgl);
		}
	}
}
