using System;
using System.Collections.Generic;

namespace EvviRex.Utils
{
    /// <summary>
    /// Table of the simulator's condition and animation variables: name, GUID, SCASM offset,
    /// description, default and range, and the animation each one drives. Only the entries the
    /// SCASM reader itself knows are listed: five animation offsets, each one full turn over its
    /// number of frames. Look-ups that find nothing give null, Guid.Empty or 0.
    /// </summary>
    public class FSVariablesInfo
    {
        private class Variable
        {
            public string Name;
            public Guid GUID;
            public string Offset;
            public string Description;
            public int DefaultValue;
            public long MinValue;
            public long MaxValue;
            public double StartAngle;
            public double EndAngle;
            public double Time;
        }

        private static FSVariablesInfo mInstance;
        private List<Variable> mVariables = new List<Variable>();

        private FSVariablesInfo()
        {
            AddAnimation("282", 100);
            AddAnimation("30A", 305);
            AddAnimation("30C", 218);
            AddAnimation("30E", 170);
            AddAnimation("310", 140);
        }

        public static FSVariablesInfo Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new FSVariablesInfo();
                }
                return mInstance;
            }
        }

        private void AddAnimation(string offset, double time)
        {
            Variable v = new Variable();
            v.Offset = offset;
            v.EndAngle = 360;
            v.Time = time;
            mVariables.Add(v);
        }

        private Variable FromName(string name)
        {
            return mVariables.Find(v => v.Name != null && v.Name == name);
        }

        private Variable FromGuid(Guid guid)
        {
            return mVariables.Find(v => v.GUID != Guid.Empty && v.GUID == guid);
        }

        /// <summary>
        /// An offset such as "30A", "0x30a" or "030A" matches the entry it ends with.
        /// </summary>
        private Variable FromOffset(string offset)
        {
            return offset == null ? null : mVariables.Find(v => offset.ToUpper().EndsWith(v.Offset));
        }

        /// <summary>
        /// A field of the variable found, or none when there is no such variable.
        /// </summary>
        private static T Field<T>(Variable v, Func<Variable, T> field, T none)
        {
            return v == null ? none : field(v);
        }

        public string GetNameFromGuid(Guid guid)
        {
            return Field(FromGuid(guid), v => v.Name, (string)null);
        }

        public string GetNameFromOffset(string offset)
        {
            return Field(FromOffset(offset), v => v.Name, (string)null);
        }

        public string GetDescriptionFromName(string name)
        {
            return Field(FromName(name), v => v.Description, (string)null);
        }

        public int GetDefaultValueFromName(string name)
        {
            return Field(FromName(name), v => v.DefaultValue, 0);
        }

        public long GetMinValueFromName(string name)
        {
            return Field(FromName(name), v => v.MinValue, 0);
        }

        public long GetMaxValueFromName(string name)
        {
            return Field(FromName(name), v => v.MaxValue, 0);
        }

        public Guid GetGUIDFromName(string name)
        {
            return Field(FromName(name), v => v.GUID, Guid.Empty);
        }

        public string GetOffsetFromName(string name)
        {
            return Field(FromName(name), v => v.Offset, (string)null);
        }

        public double GetStartAngleFromGuid(Guid guid)
        {
            return Field(FromGuid(guid), v => v.StartAngle, 0);
        }

        public double GetEndAngleFromGuid(Guid guid)
        {
            return Field(FromGuid(guid), v => v.EndAngle, 0);
        }

        public double GetTimeFromGuid(Guid guid)
        {
            return Field(FromGuid(guid), v => v.Time, 0);
        }

        public double GetStartAngleFromOffset(string offset)
        {
            return Field(FromOffset(offset), v => v.StartAngle, 0);
        }

        public double GetEndAngleFromOffset(string offset)
        {
            return Field(FromOffset(offset), v => v.EndAngle, 0);
        }

        public double GetTimeFromOffset(string offset)
        {
            return Field(FromOffset(offset), v => v.Time, 0);
        }
    }
}
