namespace EvviRex.Utils
{
    /// <summary>
    /// What a RIFF chunk id holds: whether its data is followed by child chunks, and how many
    /// header bytes come before those children.
    /// </summary>
    public struct RIFFSectionInfo
    {
        private bool mHasChild;
        private int mDataLength;

        public RIFFSectionInfo(bool hasChild, int dataLength)
        {
            mHasChild = hasChild;
            mDataLength = dataLength;
        }

        public bool HasChild
        {
            get { return mHasChild; }
        }

        public int DataLength
        {
            get { return mDataLength; }
        }
    }
}
