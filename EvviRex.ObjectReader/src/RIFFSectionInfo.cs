/*
 * Holds bookkeeping for one RIFF section: whether it has children, its data length and an optional
 * parent name, all settable through properties.
 */
namespace EvviRex.Utils
{
    /// <summary>
    /// As a struct, assignment copies it, so setting a property on a copy leaves the original
    /// unchanged.
    /// </summary>
    public struct RIFFSectionInfo
    {
        private bool m_hasChild;
        private string m_parent;
        private int m_dataLength;

        public RIFFSectionInfo(bool hasChild, int dataLength)
        {
            // The constructor takes no parent, so it stays null until the property is set.
            m_parent = null;
            m_hasChild = hasChild;
            m_dataLength = dataLength;
        }

        public string parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        public bool HasChild
        {
            get { return m_hasChild; }
            set { m_hasChild = value; }
        }

        public int DataLength
        {
            get { return m_dataLength; }
            set { m_dataLength = value; }
        }
    }
}
