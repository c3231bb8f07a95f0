/*
 * Describes one animation stream by a GUID, a type string and a type parameter string. The
 * equality members agree with each other: == compares all three fields, != negates it, Equals
 * sends any non-AnimationStream argument to false, and the hash uses the GUID alone.
 */
using System;

namespace EvviRex.ObjectModel3D
{
    public class AnimationStream
    {
        private Guid mGUID;
        private string mType;
        private string mTypeParam;

        public Guid GUID
        {
            get { return mGUID; }
            set { mGUID = value; }
        }

        public string Type
        {
            get { return mType; }
            set { mType = value; }
        }

        public string TypeParam
        {
            get { return mTypeParam; }
            set { mTypeParam = value; }
        }

        /// <summary>
        /// Equal when GUID, Type and TypeParam all match; two nulls are equal.
        /// </summary>
        public static bool operator ==(AnimationStream lhs, AnimationStream rhs)
        {
            // Casting to object compares references, so the null checks do not call back into this
            // operator.
            if ((object)rhs == null) return ((object)lhs == null);
            if ((object)lhs == null) return ((object)rhs == null);
            if (lhs.GUID == rhs.GUID &&
                lhs.Type == rhs.Type &&
                lhs.TypeParam == rhs.TypeParam)
            {
                return true;
            }
            else return false;
        }

        public static bool operator !=(AnimationStream lhs, AnimationStream rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            // A null argument fails the is test, so it returns false here.
            if (!(obj is AnimationStream)) return false;
            return (this == (AnimationStream)obj);
        }

        /// <summary>
        /// Hashes only the GUID, which equal streams always share.
        /// </summary>
        public override int GetHashCode()
        {
            return mGUID.GetHashCode();
        }

    }
}
