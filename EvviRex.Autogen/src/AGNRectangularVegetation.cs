using System;

namespace EvviRex.Autogen
{
    /// <summary>
    /// A vegetation rectangle of the vegetation type GUID; Guid.Empty stands for FS2004 style
    /// vegetation.
    /// </summary>
    public class AGNRectangularVegetation : AGNRectangle
    {
        public AGNRectangularVegetation()
            : base(true, false)
        {
        }

        public Guid GUID
        {
            get { return guid; }
            set { guid = value; }
        }
    }
}
