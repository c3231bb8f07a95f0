/*
 * Decodes binary BGL scenery files into SCASM command lists and builds models from them through
 * SCASMReader. DecodeToSCA reads a fixed header of 22 section start offsets, derives where each
 * section ends, and rejects files whose first post-header word marks compression. It then walks
 * either the section 9 opcode records or the section 10 library-object index, and passes each
 * embedded byte-code block to BGLDecoder. Every read goes through the shared binReader field: Read
 * or the public DecodeToSCA opens it, the helpers seek in it, and it is closed once decoding
 * finishes.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using EvviRex.Utils;
#pragma warning disable 0168

namespace EvviRex.ObjectReader
{
    public class BGL9Reader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// The stream that the private DecodeToSCA and ReadSection10Object read and seek; only one
        /// file is open through it at a time.
        /// </summary>
        private BinaryReader binReader;

        /// <summary>
        /// Constructor
        /// </summary>
        public BGL9Reader()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        public event EventLogMessage EventLogMessage;
        public event ProgressMessage ProgressMessage;

        /// <summary>
        /// Destructor
        /// </summary>
        ~BGL9Reader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// For progress billboard
        /// </summary>
        /// <param name="progress"></param>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null) { ProgressMessage(progress, "Reading BGL9"); }
        }

        /// <summary>
        /// For logging
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null) { EventLogMessage(message, "BGL9Reader", DateTime.Now, level); }
        }

        /// <summary>
        /// Get the extensions supported by this reader
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            String[] returnString = new String[1];
            returnString[0] = "BGL";
            return returnString;
        }
        /// <summary>
        /// Get the description of this filetype
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            String[] returnString = new String[1];
            returnString[0] = "Section9 BGL file";
            return returnString;
        }

        /// <summary>
        /// Read a block of bytes whose size comes from the file, making sure it fits in the remaining data
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        private byte[] ReadBlock(long length)
        {
            // Sizes taken from the file are checked against the bytes left before any allocation.
            // Example: 100 bytes left and a length of 120 throws. A negative length, such as a
            // one-byte length of 5 minus 11, also throws.
            long remaining = binReader.BaseStream.Length - binReader.BaseStream.Position;
            if (length < 0 || length > remaining)
                throw new EndOfStreamException("Block size " + length + " exceeds the remaining BGL data");
            return binReader.ReadBytes((int)length);
        }

        /// <summary>
        /// Close the reader if it is still open
        /// </summary>
        public void CleanUp()
        {
            if (binReader != null)
                binReader.Close();
            binReader = null;
        }

        /// <summary>
        /// Chec if it is a BGL file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool CanRead(string filename)
        {
            // Matches ".bgl" anywhere in the lowercased name, then requires the first
            // little-endian word to be 1.
            if (filename.ToLower().Contains(".bgl"))
            {
                UInt16 ver = 0;
                using (BinaryReader binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII))
                {
                    // Files of two bytes or fewer leave ver at 0 and are rejected.
                    if (binReader.BaseStream.Length > 2)
                        ver = binReader.ReadUInt16();

                    binReader.Close();
                }

                if (ver == 1)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decode a BGL file into a SCASM List
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public List<SCASMCommand> DecodeToSCA(string filename)
        {
            // Same decoding as Read, but the raw command list is returned without building models.
            binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), System.Text.Encoding.ASCII);
            List<SCASMCommand> result = DecodeToSCA();
            binReader.Close();
            return result;
        }

        /// <summary>
        /// Decode a BGL file into a SCASM List
        /// </summary>
        /// <returns></returns>
        private List<SCASMCommand> DecodeToSCA()
        {
            BGLDecoder bglDecoder = new BGLDecoder();
            // Files that fail the version check return null instead of an empty list.
            UInt16 ver = binReader.ReadUInt16();
            if (ver != 1) return null;

            List<SCASMCommand> retCom = new List<SCASMCommand>();
            UInt32[] s = new UInt32[22];
            UInt32[] e = new UInt32[22];
            // Header layout: version (2 bytes), 16 skipped bytes, s[0], two Int16 values, s[1] to
            // s[15], 16 skipped bytes, s[16] to s[21], and 2 closing bytes, which is 128 bytes in
            // all.
            binReader.ReadBytes(16); //skip 16 bytes
            s[0] = binReader.ReadUInt32();
            Int16 num = binReader.ReadInt16();
            Int16 denom = binReader.ReadInt16();
            s[1] = binReader.ReadUInt32();
            s[2] = binReader.ReadUInt32();
            s[3] = binReader.ReadUInt32();
            s[4] = binReader.ReadUInt32();
            s[5] = binReader.ReadUInt32();
            s[6] = binReader.ReadUInt32();
            s[7] = binReader.ReadUInt32();
            s[8] = binReader.ReadUInt32();
            s[9] = binReader.ReadUInt32();
            s[10] = binReader.ReadUInt32();
            s[11] = binReader.ReadUInt32();
            s[12] = binReader.ReadUInt32();
            s[13] = binReader.ReadUInt32();
            s[14] = binReader.ReadUInt32();
            s[15] = binReader.ReadUInt32();
            binReader.ReadBytes(16); //skip 16 bytes
            s[16] = binReader.ReadUInt32();
            s[17] = binReader.ReadUInt32();
            s[18] = binReader.ReadUInt32();
            s[19] = binReader.ReadUInt32();
            s[20] = binReader.ReadUInt32();
            s[21] = binReader.ReadUInt32();
            binReader.ReadBytes(2); //end of header
            bool compressed = false;
            // Each section's end is the start of the next section with a nonzero offset, or the
            // file length if there is none. Example: s[9] = 0x200, s[10] = 0 and s[11] = 0x900
            // give e[9] = 0x900.
            for (int i = 0; i < 22; i++)
            {
                e[i] = Convert.ToUInt32(binReader.BaseStream.Length);
                for (int j = i + 1; j < 22; j++)
                {
                    if (s[j] > 0)
                    {
                        compressed = true;
                        e[i] = s[j];
                        break;
                    }
                }
            }

            //check for compression flags
            if (compressed)
            {
                //if we see 0x01 0xef then the next section is compressed
                UInt16 test = binReader.ReadUInt16();
                // This read happens at the end of the 128-byte header, before any seek, so it
                // tests the two bytes that follow the header. Because ReadUInt16 is little-endian,
                // the bytes 01 EF read back as 0xEF01.
                if (test == 0xEF01)
                {
                    RaiseLogEvent("This BGL file is compressed and can not be read.", EventLogLevel.Error);
                    return new List<SCASMCommand>();
                }
            }

            // Section 9 takes priority: section 10 is read only when section 9 has no offset.
            if (s[9] > 0)
            {
                //read SData section
                binReader.BaseStream.Position = s[9];
                // Walks records until the next section starts. A progress event is raised for each
                // record.
                while (binReader.BaseStream.Position < e[9])
                {
                    RaiseProgressEvent( (double) binReader.BaseStream.Position / binReader.BaseStream.Length );
                    int cmdOpcode = binReader.ReadByte();
                    // A zero byte is consumed alone and the loop moves on to the next byte.
                    if (cmdOpcode == 0x00)
                    {
                        //read to end of context menu VISAGE data
                    }
                    else if (cmdOpcode == 0x15) //context menu sub-opcode
                    {
                        binReader.ReadBytes(4);
                        Int32 count = binReader.ReadInt32();
                        // count covers the whole record: the opcode, 4 skipped bytes and the count
                        // itself, which make 9 bytes. Example: count 30 skips 21 bytes.
                        ReadBlock((long)count - 9);
                    }
                    else if (cmdOpcode >= 0x04 && cmdOpcode <= 0x0c)
                    {
                        //read opcode params
                        binReader.ReadBytes(9);
                        //get the length of the byte code
                        int len;
                        // The length field is 1, 2 or 4 bytes wide depending on the opcode. It
                        // counts the whole record: 1 opcode byte, 9 parameter bytes and the field
                        // itself. That is where 11, 12 and 14 come from.
                        if (cmdOpcode == 0x04 || cmdOpcode == 0x07 || cmdOpcode == 0x0a)
                        {
                            // Example: a one-byte length of 40 leaves 29 bytes of byte code.
                            len = binReader.ReadByte() - 11;
                        }
                        else if (cmdOpcode == 0x05 || cmdOpcode == 0x08 || cmdOpcode == 0x0b)
                        {
                            // Example: a two-byte length of 256 leaves 244 bytes of byte code.
                            len = binReader.ReadUInt16() - 12;
                        }
                        else
                        {
                            len = binReader.ReadInt32() - 14;
                        }

                        //now decode...
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // The block is copied into a memory stream so that BGLDecoder works on
                            // this record's byte code alone.
                            byte[] block = ReadBlock(len);
                            ms.Write(block, 0, block.Length);
                            retCom.InsertRange(retCom.Count, bglDecoder.DecodeMemoryStream(ms));
                        }
                        // Each decoded record is closed with an EndA command.
                        retCom.Add(new SCASMCommand("EndA"));
                    }
                    else
                    {
                        // Stops at the first unknown opcode. Whatever was decoded up to that point
                        // is still returned.
                        RaiseLogEvent("Unknown BGL opcode " + cmdOpcode.ToString("X"), EventLogLevel.Warning);
                        break;
                    }
                }
            }
            else if (s[10] > 0)
            {
                //read section10
                binReader.BaseStream.Position = s[10];

                // Each index entry is a 4-byte offset relative to the section start, followed by a
                // 16-byte GUID. An offset of 0 ends the list.
                uint posIndex = binReader.ReadUInt32();
                while (posIndex != 0)
                {
                    RaiseProgressEvent( (double) binReader.BaseStream.Position / binReader.BaseStream.Length );
                    // The GUID is read only to move past it; the object reads its own GUID.
                    Guid beginID = new Guid(binReader.ReadBytes(16));
                    // ReadSection10Object seeks elsewhere, so the index position is saved here and
                    // restored afterwards.
                    long filePos = binReader.BaseStream.Position;
                    retCom.InsertRange(retCom.Count,ReadSection10Object(s[10] + posIndex));
                    binReader.BaseStream.Position = filePos;
                    posIndex = binReader.ReadUInt32();
                }

            }

            return retCom;
        }

        /// <summary>
        /// Read a BGL file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public List<ObjectModel> Read(string filename)
        {
            RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
            RaiseProgressEvent(0);
            List<ObjectModel> objList = new List<ObjectModel>();

            binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), System.Text.Encoding.ASCII);
            List<SCASMCommand> cmdList = DecodeToSCA();
            binReader.Close();
            // An empty list, whether from compression or from an empty section, yields no models.
            if (cmdList.Count > 0)
            {
                SCASMReader scaReader = new SCASMReader();
                List<ObjectModel> retObj =
                    scaReader.ProcessCommandList(cmdList, true);

                foreach (ObjectModel obj in retObj)
                {
                    // Cleaned before the part check, so objects left with no parts after cleanup
                    // are dropped.
                    obj.CleanUp();
                    if (obj.ModelPartList.Count > 0)
                    {
                        // Unnamed models get the file name plus a three-digit count of the models
                        // kept so far, for example hangar000 and then hangar001.
                        if (obj.Name == null || obj.Name.Length == 0)
                        {
                            obj.Name = Path.GetFileNameWithoutExtension(filename);
                            if (retObj.Count > 0)
                            {
                                obj.Name += objList.Count.ToString("000");
                            }
                        }
                        obj.FilePath = filename;
                        obj.SetAlphaTextures();
                        objList.Add(obj);
                    }
                }
            }
            RaiseLogEvent("Finished reading file", EventLogLevel.Information);
            return objList;
        }

        private List<SCASMCommand> ReadSection10Object(long pos)
        {
            binReader.BaseStream.Position = pos;
            List<SCASMCommand> retCom = new List<SCASMCommand>();
            //SObj
            Guid objID = new Guid(binReader.ReadBytes(16));
            // Object header after its GUID: a power byte, then the header length, the data block
            // size, a size value, the raw scale, the type and the property, followed by the name.
            byte powerSetting = binReader.ReadByte();
            //an array starting after the size that links to the index block of the data block
            int sObjLen = binReader.ReadInt32();
            // Bounded by ReadBlock when the data block is read below.
            int dataBlockSize = binReader.ReadInt32();
            // Emitted in the LibObj command as SIZE.
            int sObjOffset = binReader.ReadInt32();
            // Scale is 65536 divided by the raw value, so 65536 gives 1.0 and 32768 gives 2.0. A
            // raw 0 gives infinity, because this is double division.
            double scale = System.Convert.ToDouble(65536) / binReader.ReadInt32();
            int type = binReader.ReadInt32();
            int property = binReader.ReadInt32();
            string name = "";
            // The name runs until a zero byte or the end of the object header, whichever comes
            // first.
            while (binReader.PeekChar() != 0 && binReader.BaseStream.Position < pos + sObjLen)
            {
                name += binReader.ReadChar();
            }
            using (StringWriter Output = new StringWriter())
            {
                // The converted ID must have at least 32 characters, because it is split into four
                // groups of 8.
                string fsid = GUIDConverter.FSXtoFS2004(objID.ToString());
                // WriteLine adds a line break to the end of the command text.
                Output.WriteLine("ObjID( {0} {1} {2} {3} )",
                    fsid.Substring(0, 8), fsid.Substring(8, 8),
                    fsid.Substring(16, 8), fsid.Substring(24, 8));
                retCom.Add(new SCASMCommand(Output.ToString()));
            }
            using (StringWriter Output = new StringWriter())
            {
                Output.WriteLine("LibObj( PWR {0} SIZE {1} SCALE {2} TYPE {3} PROP {4} NAME \"{5}\" )",
                    powerSetting, sObjOffset, scale, type, property, name);
                retCom.Add(new SCASMCommand(Output.ToString()));
            }

            //decode data block
            binReader.BaseStream.Position = pos + sObjLen;
            // The data block starts right after the object header, at pos plus sObjLen.
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] block = ReadBlock(dataBlockSize);
                ms.Write(block, 0, block.Length);
                BGLDecoder bglDecoder = new BGLDecoder();
                retCom.InsertRange(retCom.Count, bglDecoder.DecodeMemoryStream(ms));
            }
            // EndObj closes the ObjID and LibObj pair that was emitted above.
            retCom.Add(new SCASMCommand("EndObj"));
            return retCom;
        }
    }
}
