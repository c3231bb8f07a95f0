using System;
using System.Collections.Generic;
using EvviRex.Utils;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// A model file referred to by a scenery library, with its GUID and the statistics read from
    /// the file (null when the file is missing).
    /// </summary>
    public class ObjectReference
    {
        public string Path { get; set; }
        public Guid GUID { get; set; }
        public ObjectStatistics Statistics { get; set; }
    }

    /// <summary>
    /// A scenery file: the models it refers to and the models it holds, for one simulator version.
    /// </summary>
    public class Scenery
    {
        private List<ObjectReference> mObjectReferenceList = new List<ObjectReference>();
        private List<ObjectModel> mObjectModelList = new List<ObjectModel>();

        public string Path { get; set; }
        public FSVersion Version { get; set; }

        public List<ObjectReference> ObjectReferenceList
        {
            get { return mObjectReferenceList; }
        }

        public IList<ObjectModel> ObjectModelList
        {
            get { return mObjectModelList; }
        }

        public void AddItem(ObjectReference objectRef)
        {
            mObjectReferenceList.Add(objectRef);
        }
    }
}
