using System.Collections.Generic;

namespace EvviRex.Utils
{
    /// <summary>
    /// The chunk ids of one RIFF file type that hold child chunks. Every other id is a leaf whose
    /// data is kept whole.
    /// </summary>
    public class RIFFFormatInfo
    {
        private Dictionary<string, RIFFSectionInfo> mSectionInfo = new Dictionary<string, RIFFSectionInfo>();

        public void Add(string id, RIFFSectionInfo info)
        {
            mSectionInfo[id] = info;
        }

        public RIFFSectionInfo GetSectionInfo(string id)
        {
            RIFFSectionInfo info;
            mSectionInfo.TryGetValue(id, out info);
            return info;
        }

        /// <summary>
        /// The containers of an FSX MDL file, with the header bytes each holds before its
        /// children (the RIFF chunk starts with its form type "MDLX").
        /// </summary>
        public static RIFFFormatInfo GetFSXFormatInfo()
        {
            RIFFFormatInfo info = new RIFFFormatInfo();
            info.Add("RIFF", new RIFFSectionInfo(true, 4));
            info.Add("MDLD", new RIFFSectionInfo(true, 0));
            info.Add("VERB", new RIFFSectionInfo(true, 0));
            info.Add("LODT", new RIFFSectionInfo(true, 0));
            info.Add("ANIB", new RIFFSectionInfo(true, 8));
            info.Add("XANL", new RIFFSectionInfo(true, 0));
            info.Add("XANI", new RIFFSectionInfo(true, 45));
            info.Add("XANS", new RIFFSectionInfo(true, 12));
            info.Add("REFL", new RIFFSectionInfo(true, 0));
            info.Add("PLAL", new RIFFSectionInfo(true, 0));
            return info;
        }
    }
}
