using System.Collections.Generic;
using System.IO;

namespace EvviRex.Utils
{
    /// <summary>
    /// A RIFF file (such as an MDL) held in memory as a tree of sections, to be edited and written
    /// back.
    /// </summary>
    public class RIFFObject
    {
        private List<RIFFSection> mSections = new List<RIFFSection>();

        public List<RIFFSection> Sections
        {
            get { return mSections; }
        }

        public void Read(string file, RIFFFormatInfo info)
        {
            mSections.Clear();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                RIFFSection.Read(reader, reader.BaseStream.Length, info, mSections);
            }
        }

        public void Write(string file)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                foreach (RIFFSection section in mSections)
                {
                    section.Write(writer);
                }
            }
        }

        /// <summary>
        /// The first section with the id: the top sections first, then their children as in
        /// RIFFSection.FindChild; null if none.
        /// </summary>
        public RIFFSection FindChild(string name)
        {
            return RIFFSection.FindChild(mSections, name);
        }
    }
}
