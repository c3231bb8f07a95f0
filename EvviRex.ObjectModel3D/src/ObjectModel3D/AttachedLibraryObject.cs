using System;
using System.ComponentModel;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Attached object that places a library object, named by its GUID, at a scale.
    /// </summary>
    public class AttachedLibraryObject : AttachedObject
    {
        private Guid mGUID;
        private double mScale = 1.0;

        [Category("Library object"),
        Browsable(true),
        Description("GUID of the library object")]
        public Guid GUID
        {
            get { return mGUID; }
            set { mGUID = value; }
        }

        [Category("Library object"),
        Browsable(true),
        Description("Scale of the library object")]
        public double Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }
    }
}
