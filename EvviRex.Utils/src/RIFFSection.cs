using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EvviRex.Utils
{
    /// <summary>
    /// One chunk of a RIFF file: a 4-character id, its own data and its child chunks. The size
    /// written to a file is always recomputed from the data and the children.
    /// </summary>
    public class RIFFSection
    {
        private List<RIFFSection> mChildren = new List<RIFFSection>();

        public RIFFSection(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        public string Name
        {
            get;
            set;
        }

        public byte[] Data
        {
            get;
            set;
        }

        public List<RIFFSection> Children
        {
            get { return mChildren; }
        }

        public void AddChild(RIFFSection section)
        {
            mChildren.Add(section);
        }

        public void RemoveChild(RIFFSection section)
        {
            mChildren.Remove(section);
        }

        /// <summary>
        /// Searches the children first, then their descendants in order; null if none has the id.
        /// </summary>
        public RIFFSection FindChild(string name)
        {
            return FindChild(mChildren, name);
        }

        internal static RIFFSection FindChild(List<RIFFSection> sections, string name)
        {
            foreach (RIFFSection section in sections)
            {
                if (section.Name == name)
                {
                    return section;
                }
            }
            foreach (RIFFSection section in sections)
            {
                RIFFSection found = section.FindChild(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Bytes after the 8-byte chunk header.
        /// </summary>
        private int ContentLength
        {
            get
            {
                int length = Data.Length;
                foreach (RIFFSection child in mChildren)
                {
                    length += 8 + child.ContentLength;
                }
                return length;
            }
        }

        internal void Write(BinaryWriter writer)
        {
            writer.Write(Encoding.ASCII.GetBytes(Name.PadRight(4).Substring(0, 4)));
            writer.Write(ContentLength);
            writer.Write(Data);
            foreach (RIFFSection child in mChildren)
            {
                child.Write(writer);
            }
        }

        /// <summary>
        /// Reads the chunks from the reader's position up to end into sections. Zero bytes between
        /// chunks are padding and skipped.
        /// </summary>
        internal static void Read(BinaryReader reader, long end, RIFFFormatInfo info, List<RIFFSection> sections)
        {
            Stream stream = reader.BaseStream;
            while (stream.Position + 8 <= end)
            {
                if (reader.ReadByte() == 0)
                {
                    continue;
                }
                stream.Position--;
                string name = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int length = reader.ReadInt32();
                long dataEnd = Math.Max(stream.Position, Math.Min(end, stream.Position + length));
                RIFFSectionInfo sectionInfo = info.GetSectionInfo(name);
                int headerLength = sectionInfo.HasChild ? sectionInfo.DataLength : (int)(dataEnd - stream.Position);
                RIFFSection section = new RIFFSection(name, reader.ReadBytes(headerLength));
                if (sectionInfo.HasChild)
                {
                    Read(reader, dataEnd, info, section.mChildren);
                }
                sections.Add(section);
                stream.Position = dataEnd;
            }
        }
    }
}
