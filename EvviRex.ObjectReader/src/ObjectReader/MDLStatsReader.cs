/*
 * Reads summary statistics from a RIFF-structured MDL model file (version, GUID, name, bounding
 * box, textures, per-LOD parts and an animation flag) without building the geometry. GetStatistics
 * walks the top-level sections in order and parses only the ones it needs. Every other section
 * goes to ReadUnknownSection, which uses sectionInfoDict to decide how much to skip. Container
 * sections skip only their header, so the same loop then reads their child sections as if they
 * were top-level. Part textures can only be resolved when TEXT and MATE appear before LODE,
 * because LODE looks up the lists those two sections build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectReader
{
	public class MDLStatsReader
	{
		/// <summary>
		/// Set by each GetStatistics call and shared with ReadUnknownSection, which reads from the
		/// same position.
		/// </summary>
		System.IO.BinaryReader mdlReader;
		/// <summary>
		/// Maps a four-character section id to whether it holds child sections, and how many header
		/// bytes come before those children (8 for ANIB, 0 for all others).
		/// </summary>
		Dictionary<String, Utils.RIFFSectionInfo> sectionInfoDict;

		/// <summary>
		/// Flagged container sections (RIFF, MDLD, VERB, LODT, ANIB, REFL, PLAL) are descended into
		/// rather than skipped. Unlisted ids are skipped whole.
		/// </summary>
		public MDLStatsReader()
		{
			sectionInfoDict = new Dictionary<string, Utils.RIFFSectionInfo>();
			sectionInfoDict.Add("RIFF", new Utils.RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("MDLH", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("MDLG", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("MDLN", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SMAP", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("PARA", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("CRAS", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("BBOX", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("RADI", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("MDLD", new Utils.RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("TEXT", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("MATE", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("INDE", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("VERB", new Utils.RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("VERT", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("TANS", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("BMAP", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SKIN", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("TRAN", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("IKJC", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("VISL", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("MREC", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("MREI", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("AMAP", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SCEN", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SGAL", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SGVL", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SGJC", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("SGBR", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("LODT", new Utils.RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("LODE", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("ANIB", new Utils.RIFFSectionInfo(true, 8));
			sectionInfoDict.Add("SHAM", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("XANH", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("XANL", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("REFL", new Utils.RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("REFP", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("ATTO", new Utils.RIFFSectionInfo(false, 0));
			sectionInfoDict.Add("PLAL", new Utils.RIFFSectionInfo(true, 0));
			sectionInfoDict.Add("PLAT", new Utils.RIFFSectionInfo(false, 0));
		
		}

		/// <summary>
		/// Returns a statistics object whose Name defaults to the file name. If the file is not
		/// RIFF with type MDLX or MDL9, only that name is filled in. A GUID, name, bounding box and
		/// texture list are set when their sections are met, and one LOD entry is added for each
		/// LODE section.
		/// </summary>
		public ObjectStatistics GetStatistics(String filename)
		{
			ObjectStatistics stats = new ObjectStatistics();
			stats.Name = Path.GetFileNameWithoutExtension(filename);

			string id;
			string fileType;
			int length;

			List<string> textureNames = new List<string>();
			List<int> texIndex = new List<int>();

			// ASCII encoding makes ReadChars and PeekChar consume one byte per character, so a
			// four-character id is always four bytes.
			mdlReader = new System.IO.BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);

			long startPos = mdlReader.BaseStream.Position;		//Keep track of where we start reading from
			id = new string(mdlReader.ReadChars(4));
			length = mdlReader.ReadInt32();				//the file size minus 8
			fileType = new string(mdlReader.ReadChars(4));

			if (id == "RIFF")
			{
				if ((fileType == "MDLX") || (fileType == "MDL9"))	//FS2004 MDL files are MDL9
				{
					if (fileType == "MDLX")
					{
						stats.Version = Utils.FSVersion.FlightSimulatorX;
					}
					else
					{
						stats.Version = Utils.FSVersion.FS2004;
					}

					//Length includes ID with 'MDLX'; the section lengths below reuse the variable
					long riffEnd = startPos + length;
					// The loop stops once fewer than 8 bytes remain before riffEnd, which is room
					// for an id and a length. For example, with startPos 0 and length 1000,
					// sections are read while the position is below 992.
					while (mdlReader.BaseStream.Position + 8 < riffEnd)	//Continue reading while there are still 4 bytes left
					{
						//There can be padding bytes at various locations in the file. So we need to check if a byte is 0x00
						while (mdlReader.PeekChar() == 0x00)
						{
							// PeekChar returns -1 at end of stream, so this skip cannot run past
							// the end.
							mdlReader.BaseStream.Position += 1;
						}

						id = new string(mdlReader.ReadChars(4));

						// Stops when the id was the last thing in the file and no length field
						// follows.
						if (mdlReader.BaseStream.Length - mdlReader.BaseStream.Position < 4)	//Not enough data left for a section length
						{
							break;
						}
						length = mdlReader.ReadInt32();

						long remaining = mdlReader.BaseStream.Length - mdlReader.BaseStream.Position;
						// Clamping keeps the reads below from requesting more bytes than exist. A
						// declared length of 500 with 120 bytes left becomes 120.
						if (length > remaining)		//A section can never extend beyond the end of the file
						{
							length = (int)remaining;
						}

						switch (id)
						{
							case "MDLG":
								// The Guid byte-array constructor needs exactly 16 bytes.
								stats.GUID = new Guid(mdlReader.ReadBytes(length));
								break;
							case "MDLN":
								// This replaces the file-name default. Trailing null padding is
								// trimmed off.
								stats.Name = new string(mdlReader.ReadChars(length));
								stats.Name = stats.Name.Trim('\0');
								break;
							case "BBOX":
								// Six floats, min corner first and then max, read without regard
								// to the declared length.
								stats.BoundingBox.min = new Vector3d(mdlReader.ReadSingle(), mdlReader.ReadSingle(), mdlReader.ReadSingle());
								stats.BoundingBox.max = new Vector3d(mdlReader.ReadSingle(), mdlReader.ReadSingle(), mdlReader.ReadSingle());
								break;
							case "TEXT":
								// For example, a 192-byte section yields three names. Names go
								// both into the local lookup used by LODE and into the public
								// TextureList.
								for (int i = 0; i < length / 64; i++)	//Textures are written in blocks of 64 bytes
								{
									String texName = new string(mdlReader.ReadChars(64)).Trim('\0');
									textureNames.Add(texName);
									stats.TextureList.Add(texName);
								}
								break;
							case "MATE":
								// Each record is 120 bytes: 4+4+4 ints, 24 parameter bytes, two
								// 16-byte colours and 52 more bytes. The colours are read only to
								// advance the stream.
								for (int i = 0; i < length / 120; i++)
								{
									int properties = mdlReader.ReadInt32();
									mdlReader.ReadInt32();
									int textureIndex = mdlReader.ReadInt32();
									mdlReader.ReadBytes(24); //Material parameters

									Color diffuseColor = new Color(mdlReader.ReadSingle(), mdlReader.ReadSingle(), mdlReader.ReadSingle(), mdlReader.ReadSingle(), Color.colorType.Diffuse);
									Color specularColor = new Color(mdlReader.ReadSingle(), mdlReader.ReadSingle(), mdlReader.ReadSingle(), mdlReader.ReadSingle(), Color.colorType.Specular);
									mdlReader.ReadBytes(52);

									// Bit 0x02 marks a material that uses its texture index.
									// Otherwise -1 is stored, so position i in texIndex still
									// matches material i.
									if ((properties & 0x02) == 0x02)
									{
										texIndex.Add(textureIndex);
									}
									else
									{
										texIndex.Add(-1);
									}

								}
								break;
							case "LODE":	//As of MDL file version 2404 and possibly older LODE can be empty
								StatisticsLOD lod = new ObjectModel3D.StatisticsLOD();
								lod.Value = mdlReader.ReadInt32();
								// After the 4-byte LOD value, records are 44 bytes each: a 4-char
								// tag plus ten ints. A length of 92 gives (92-4)/44 = 2 records.
								for (int i = 0; i < (length - 4) / 44; i++)
								{
									id = new String(mdlReader.ReadChars(4));
									if (id == "PART")
									{
										ObjectModel3D.StatisticsPart part = new ObjectModel3D.StatisticsPart();
										int modelNameIndex = mdlReader.ReadInt32();
										mdlReader.ReadInt32(); // detail parent
										mdlReader.ReadInt32();
										int textureIndex = mdlReader.ReadInt32();
										mdlReader.ReadInt32(); // color index
										mdlReader.ReadInt32(); // poly list index
										int vertIndex = mdlReader.ReadInt32();
										mdlReader.ReadInt32(); // norm index
										// The stored count is divided by three to give a triangle
										// count, for example 36 becomes 12.
										int numTri = mdlReader.ReadInt32() / 3;
										mdlReader.ReadInt32(); // 0

										part.Triangles = numTri;
										part.Vertices = vertIndex;

										// The part's index selects a material, and that material's
										// texIndex entry selects a name. Any out-of-range step, or
										// a material without a texture (-1), leaves Texture unset.
										if ((textureIndex >= 0) && (textureIndex < texIndex.Count) &&
											(texIndex[textureIndex] >= 0) && (texIndex[textureIndex] < textureNames.Count))
										{
											part.Texture = textureNames[texIndex[textureIndex]];
										}
										lod.PartList.Add(part);
									}
								}
								stats.LOD.Add(lod);
								break;
							case "XANH":	//The XANH section marks the object as animated
								stats.HasAnimations = true;
								ReadUnknownSection(id, length);
								break;
							default:
								//This is just a safeguard, there are some sections we don't need, but I'd like to keep an eye out and maybe implement this at some point.
								ReadUnknownSection(id, length);
								break;
						}
					}
				}
			}
			mdlReader.Close();

			return stats;
		}

		/// <summary>
		/// Advances the reader past a section this class does not parse. Containers only skip their
		/// DataLength header bytes so their children are read next by the main loop. Leaf and
		/// unrecognized sections skip the whole length, clamped to the bytes left in the file.
		/// </summary>
		private void ReadUnknownSection(string name, int length)
		{
			Utils.RIFFSectionInfo secInfo;

			long remaining = mdlReader.BaseStream.Length - mdlReader.BaseStream.Position;
			if (length > remaining)
			{
				length = (int)remaining;
			}

			if (sectionInfoDict.TryGetValue(name, out secInfo))		//Lookup the section name in the dictionary
			{
				if (secInfo.HasChild == false)
				{
					byte[] secData = new byte[length];
					mdlReader.Read(secData, 0, length);
				}
				else
				{
					byte[] headdata = new byte[secInfo.DataLength];
					mdlReader.Read(headdata, 0, secInfo.DataLength);
				}
			}
			else
			{
				//Not found, so try to read it all...
				byte[] secData = new byte[length];
				mdlReader.Read(secData, 0, length);
			}
			return;
		}

	}
}
