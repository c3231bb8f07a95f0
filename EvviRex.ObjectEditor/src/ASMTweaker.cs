/*
 * Loads a text assembly listing into memory as trimmed, non-empty lines, edits those lines in
 * place, and writes them back out. FixAnimationLength must run after LoadASM. It first collects
 * one length per animation into animLen, then rewrites interpolation tables and inserts extra
 * range-check blocks, finding each animation's entry by counting marker lines in file order.
 * MakeAnimationVarLocal adds a three-word local storage block and repoints variable references and
 * offsets at it. Every edit inserts, removes or replaces entries of asmLines by index, so each
 * later step sees positions already shifted by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EvviRex.Coordinates;
using EvviRex.ObjectModel3D;
using System.IO;


namespace EvviRex.ObjectEditor
{
	public class ASMTweaker
	{
		/// <summary>
		/// Whole listing, one trimmed line per entry; null until LoadASM, so every other public
		/// method needs LoadASM first.
		/// </summary>
		List<string> asmLines;
		/// <summary>
		/// One length per animation in file order, filled by FindAnimationLength; the table and
		/// logic passes index it by counting marker lines, so those counts must match its entries.
		/// </summary>
		List<double> animLen;

		public ASMTweaker( )
		{
		}

		/// <summary>
		/// Lines are trimmed and blank lines dropped, so a save after load loses indentation and
		/// empty lines.
		/// </summary>
		public void LoadASM(string filename)
		{
			asmLines = new List<string>();

			using (StreamReader reader = new StreamReader(filename, Encoding.ASCII))
			{
				while (reader.EndOfStream == false)
				{
					string line = reader.ReadLine();
					line = line.Trim();
					if (line.Length > 0)
					{
						asmLines.Add(line);
					}
				}

				reader.Close();
			}
		}

		/// <summary>
		/// The append flag is false, so an existing file is overwritten.
		/// </summary>
		public void SaveASM(string filename)
		{
			using (StreamWriter writer = new StreamWriter(filename, false))
			{
				foreach (string line in asmLines)
				{
					writer.WriteLine(line);
				}
				writer.Close();
			}
		}

		/// <summary>
		/// Inserts a label plus three zero words just after the first marker line; they back the
		/// 0h, 2h and 4h offsets that ReplaceAnimationVariablesToLocal writes.
		/// </summary>
		private void AddLocalVariableSpace()
		{
			int pos = FindFirstLineContaining("animation_parameters_riff_end");
			AddLine(pos + 1, "_MCX_temp_local_var label word");
			AddLine(pos + 2, "dw 0");
			AddLine(pos + 3, "dw 0");
			AddLine(pos + 4, "dw 0");
		}

		/// <summary>
		/// Lengths must be found first, because both later passes read animLen.
		/// </summary>
		public void FixAnimationLength()
		{
			FindAnimationLength();
			UpdateInterpolationTables();
			UpdateInterpolationLogic();
		}

		/// <summary>
		/// Each animation command comment advances the index, and each later "_fc_1024 label word"
		/// line belongs to that animation. Inserted labels carry the "_MCX_temp_" prefix and larger
		/// numbers, so the scan passes over them without triggering again.
		/// </summary>
		private void UpdateInterpolationLogic()
		{
			int animIndex = -1;
			for (int i = 0; i < asmLines.Count; i++ )
			{
				string line = asmLines[i];
				if (line.Contains("; Animation command for animation"))
				{
					animIndex++;
				}
				else if (line.Contains("_fc_1024 label word"))
				{
					 ExtendLowFloatLogic(i +1 ,animIndex);
				}

			}
		}

		/// <summary>
		/// Worked example with steps 8: part is 8192, and i runs from 1 to 7, giving "IFMSK ...,
		/// 0h,00007h" with "SETWRD 2h,02000h" up to "00001h" with "0E000h". A closing label
		/// follows, so 2*(steps-1)+1 = 15 lines in all. index is advanced by ref, so the caller
		/// continues after the block.
		/// </summary>
		private void AddInterpolationLogic(int len, int steps, ref int index, string labelPrefix)
		{
			int part = 65536 / steps;
			for (int i = 1; i < steps; i++)
			{
				AddLine(index++, string.Format("IFMSK {0}_fc_{1}, 0h,{2}h", labelPrefix, len, (steps - i).ToString("X5")));
				AddLine(index++, string.Format("SETWRD 2h,{0}h", ( i * part).ToString("X5")));
			}

			AddLine(index++, string.Format("{0}_fc_{1} label word", labelPrefix, len));
		}

		/// <summary>
		/// Thresholds chain: a length of 3000 gets the 2048 block and then the 4096 block, each
		/// placed after the previous one because index keeps advancing.
		/// </summary>
		private void ExtendLowFloatLogic(int index, int animIndex)
		{
			double len = animLen[animIndex];

			string labelPrefix = "_MCX_temp_" + animIndex;

			if (len > 1024)
			{
				AddLine(index++, string.Format("IFIN1 {0}_fc_2048, 0h,1025,2048", labelPrefix));
				AddInterpolationLogic(2048, 8, ref index, labelPrefix);
			}
			if (len > 2048)
			{
				AddLine(index++, string.Format("IFIN1 {0}_fc_4096, 0h,2049,4096", labelPrefix));
				AddInterpolationLogic(4096, 16, ref index, labelPrefix);
			}

			if (len > 4096)
			{
				AddLine(index++, string.Format("IFIN1 {0}_fc_8192, 0h,4097,8192", labelPrefix));
				AddInterpolationLogic(8192, 16, ref index, labelPrefix);
			}

			if (len > 8192)
			{
				AddLine(index++, string.Format("IFIN1 {0}_fc_16384, 0h,8193,16384", labelPrefix));
				AddInterpolationLogic(16384, 16, ref index, labelPrefix);
			}

			if (len > 16384)
			{
				AddLine(index++, string.Format("IFIN1 {0}_fc_32768, 0h,16385,32768", labelPrefix));
				AddInterpolationLogic(32768, 16, ref index, labelPrefix);
			}
		}

		/// <summary>
		/// A mod_1 table starts a new animation and the mod_2 table that follows reuses its index.
		/// The hi-float table is rebuilt whatever the length, and its match text includes two
		/// spaces literally.
		/// </summary>
		private void UpdateInterpolationTables()
		{
			int animIndex = -1;
			for (int i = 0; i < asmLines.Count; i++)
			{
				string line = asmLines[i];
				if (line.Contains("tick18_mod_1 label word"))
				{
					animIndex++;
					FixMod1InterpolationTable(animIndex,i);
				}
				else if (line.Contains("tick18_mod_2 label word"))
				{
					FixMod2InterpolationTable(animIndex, i);
				}
				else if (line.Contains("float_convert_hi  label word"))
				{
					FixHiFloatInterpolationTable(i);
				}
			}
		}

		/// <summary>
		/// The count line is read with factor 1, then the count line and cEntries rows are removed
		/// before the fixed table goes in at the same place.
		/// </summary>
		private void FixHiFloatInterpolationTable(int i)
		{
			int cEntries = ReadNumberOfTableEntries(i + 1,1);
			RemoveNextLines(i +1 ,cEntries + 1);
			WriteLongFloatInterpolationTable(i +1);
		}

		/// <summary>
		/// Only lengths above 1023 are rebuilt. The header holds twice the row count, hence factor
		/// 2 when reading it. The new table uses factor 1 over 0..65535 with at most 4 rows.
		/// </summary>
		private void FixMod2InterpolationTable(int animIndex, int i)
		{
			if (animLen[animIndex] > 1023)
			{
				int cEntries = ReadNumberOfTableEntries(i + 1,2);
				RemoveNextLines(i + 1, cEntries + 1);
				CreateInterpolationTable(i + 1, animIndex, 1, 0, 65535, 4);
			}

		}

		

		/// <summary>
		/// Same replacement as the mod_2 table, but with factor 4 over -32768..32767 and up to 1024
		/// rows.
		/// </summary>
		private void FixMod1InterpolationTable(int animIndex, int i)
		{
			if (animLen[animIndex] > 1023)
			{
				int cEntries = ReadNumberOfTableEntries(i + 1,2);
				RemoveNextLines(i + 1, cEntries + 1);
				CreateInterpolationTable(i + 1, animIndex, 4, -32768,32767, 1024);
			}
		}

		private void CreateInterpolationTable(int index, int animIndex, int factor, int startValue, int maxValue, int maxEntries)
		{
			// Row count is the number of length+1 slices that fit into 65536. For a 2047-frame
			// animation and factor 4, ceil(65536/2048/4) = 8 rows.
			int entries = Convert.ToInt32(Math.Min(maxEntries, Math.Ceiling(65536 / (animLen[animIndex] + 1) / factor)));

			// The header is twice the row count, matching the division by 2 when such a table is
			// read back.
			AddLine(index++, "dw " + entries * 2);

			int startVal = startValue;
			// For a length of 2047 with factor 4, each row spans 8192 values: -32768..-24577, then
			// -24576..-16385, and so on. The eighth row is clamped to end at 32767.
			int len = Convert.ToInt32(animLen[animIndex] + 1) * factor;
			for (int i = 0; i < entries; i++)
			{
				int endVal = Math.Min(maxValue, startVal + len - 1);
				
				AddLine(index++, string.Format("dw {0},0,{1},{2}", startVal, endVal, endVal - startVal));
				startVal += len;
			}
		}

		/// <summary>
		/// Takes the second token after splitting on spaces and commas, so "dw 16" with fac 2 gives
		/// 8, using integer division.
		/// </summary>
		private int ReadNumberOfTableEntries(int i, int fac)
		{
			string[] delimiters = new string[]{" ",","};
			string line = asmLines[i];
			int entries = Convert.ToInt32(line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries)[1]) / fac;
			return entries;
		}

		/// <summary>
		/// Removes at the same index each time, because each removal shifts the following lines up.
		/// </summary>
		private void RemoveNextLines(int index, int count)
		{
			for (int i = 0; i < count; i++)
			{
				asmLines.RemoveAt(index);
			}

		}

		/// <summary>
		/// Writes a count line of 17 followed by 17 fixed two-word rows, independent of any
		/// animation's length.
		/// </summary>
		private void WriteLongFloatInterpolationTable(int i)
		{
			AddLine(i++, "dw 17");
			AddLine(i++,"dw 0,0");
			AddLine(i++,"dw 1,16256");
			AddLine(i++,"dw 2,16384");
			AddLine(i++,"dw 4,16512");
			AddLine(i++,"dw 8,16640");
			AddLine(i++,"dw 16,16768");
			AddLine(i++,"dw 32,16896");
			AddLine(i++,"dw 64,17024");
			AddLine(i++,"dw 128,17152");
			AddLine(i++,"dw 256,17280");
			AddLine(i++,"dw 512,17408");
			AddLine(i++,"dw 1024,17536");
			AddLine(i++,"dw 2048,17664");
			AddLine(i++,"dw 4096,17792");
			AddLine(i++,"dw 8192, 17920");
			AddLine(i++,"dw 16384, 18048");
			AddLine(i++,"dw 32767, 18176");
		}

		/// <summary>
		/// On a "label word" line naming trans or quat, skips 4 lines and reads an offset as the
		/// second token. It then jumps ahead by that offset and reads the length as the second
		/// token there. The last length seen before the next convert_hi label is recorded for that
		/// animation. After the loop, the pending length is recorded too. A -1 sentinel means no
		/// length was seen.
		/// </summary>
		private void FindAnimationLength()
		{
			animLen = new List<double>();
			double len = -1.0;
			string[] delimiters = new string[]{" ",","};

			for (int i = 0; i < asmLines.Count; i++)
			{
				string line = asmLines[i];

				if (line.Contains("label word"))
				{
					if (line.Contains("trans") || line.Contains("quat"))
					{
						i += 4;
						line = asmLines[i];

						int offset = Convert.ToInt32(line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries)[1]);
						i += offset;

						line = asmLines[i];
						len = Convert.ToDouble(line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries)[1]);
						// The continue skips the convert_hi check for the line just read, and the
						// loop's increment moves past it.
						continue;
					}
				}
				if (line.Contains("label word") && line.Contains("convert_hi"))
				{
					AddAnimationLength(len);
					len = -1;
				}
			}
			AddAnimationLength(len);
		}

		/// <summary>
		/// The -1 sentinel means no track was found, and no entry is added for that animation.
		/// </summary>
		private void AddAnimationLength(double length)
		{
			if (length != -1.0)
			{
				animLen.Add(length);
			}
		}

		public void MakeAnimationVarLocal()
		{
			// The storage block must exist before references are redirected to its label.
			AddLocalVariableSpace();
			ReplaceAnimationVariablesToLocal();
		}

		/// <summary>
		/// The qualified forms are replaced first. Otherwise the bare-name replacements would turn
		/// "VAR_BASE_GLOBAL,usrvar" into "VAR_BASE_GLOBAL,0h", which no longer matches. After that,
		/// whole LOCAL_BASE_32 lines are replaced, offsets are rebased, and VAR_BASE_32 lines are
		/// dropped.
		/// </summary>
		private void ReplaceAnimationVariablesToLocal()
		{
			ReplaceInLines("VAR_BASE_GLOBAL,usrvar", "VAR_BASE_LOCAL,0h");
			ReplaceInLines("VAR_BASE_GLOBAL,usrvr2", "VAR_BASE_LOCAL,2h");
			ReplaceInLines("VAR_BASE_GLOBAL,usrvr3", "VAR_BASE_LOCAL,4h");

			ReplaceInLines("usrvar", "0h");
			ReplaceInLines("usrvr2", "2h");
			ReplaceInLines("usrvr3", "4h");

			ReplaceLines("LOCAL_BASE_32", "LOCAL_BASE_32 _MCX_temp_local_var");
			SetOffsetFrom("_MCX_temp_local_var");
			RemoveLines("VAR_BASE_32");
		}

		/// <summary>
		/// Keeps everything through " - " and from the next ")" onward, and puts "offset varbase"
		/// between them. So "a - b)" becomes "a -  offset _MCX_temp_local_var )". Each matched line
		/// must contain " - " followed later by ")".
		/// </summary>
		private void SetOffsetFrom(string varbase)
		{
			for (int i = 0; i < asmLines.Count; i++)
			{
				if (asmLines[i].Contains("offset"))
				{
					string line = asmLines[i];
					int posA = line.IndexOf(" - ") + 3;
					string start = line.Substring(0, posA);
					int posB = line.IndexOf(")", posA);
					string end = line.Substring(posB) ;
					asmLines[i] = string.Format("{0} offset {1} {2}", start, varbase , end);
				}
			}
		}

		/// <summary>
		/// Walks backwards so a removal does not skip the line after it. StartsWith works here
		/// because lines were trimmed on load.
		/// </summary>
		private void RemoveLines(string start)
		{
			for (int i = asmLines.Count - 1; i >= 0; i--)
			{
				if (asmLines[i].StartsWith(start))
				{
					asmLines.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Every occurrence in a matching line is replaced, not just the first.
		/// </summary>
		private void ReplaceInLines(string find, string replace)
		{
			for (int i = 0; i < asmLines.Count; i++)
			{
				if (asmLines[i].Contains(find))
				{
					asmLines[i] = asmLines[i].Replace(find , replace);
				}
			}
		}

		/// <summary>
		/// The whole line is replaced, not only the matched text.
		/// </summary>
		private void ReplaceLines(string find, string replace)
		{
			for (int i = 0; i < asmLines.Count; i++)
			{
				if (asmLines[i].Contains(find))
				{
					asmLines[i] = replace;
				}
			}
		}
		/// <summary>
		/// Returns -1 when no line matches.
		/// </summary>
		private int FindFirstLineContaining(string text)
		{
			
			for (int i = 0; i < asmLines.Count; i++)
			{
				if (asmLines[i].Contains(text))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserting shifts the line at pos and all later lines down by one.
		/// </summary>
		private void AddLine(int pos, string line)
		{
			asmLines.Insert(pos, line);
		}
	}
}
