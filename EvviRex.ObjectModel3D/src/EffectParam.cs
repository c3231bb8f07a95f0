/*
 * Describes one effect parameter: a name from a fixed set plus a Min and a Max, each clamped to
 * the range that name allows. Static helpers map each name to its kind (RANDOM, on/off or min/max)
 * and to its bounds, and ToString writes the parameter out as text.
 */
using System;

namespace EvviRex.ObjectModel3D
{
    public class EffectParam
    {
        public enum EffectParamName
        {
            RANDOM,
            YEAR,
            MOY,
            DOM,
            HOD,
            MOH,
            SOM,
            DAWN,
            DAY,
            DUSK,
            NIGHT,
            DURATION,
        }

        public enum EffectParamType
        {
            MIN_MAX,
            ON_OFF,
            RANDOM
        }

        /// <summary>
        /// Holds RANDOM, the enum's zero value, until Name is set.
        /// </summary>
        EffectParamName mName;
        int mMin;
        int mMax;

        /// <summary>
        /// Only RANDOM is of kind RANDOM; DAWN, DAY, DUSK and NIGHT are on/off; every other name is
        /// min/max.
        /// </summary>
        public static EffectParamType GetType(EffectParamName name)
        {
            if (name == EffectParamName.RANDOM) return EffectParamType.RANDOM;
            else if (name == EffectParamName.DUSK || name == EffectParamName.DAWN || name == EffectParamName.DAY || name == EffectParamName.NIGHT) return EffectParamType.ON_OFF;
            return EffectParamType.MIN_MAX;
        }

        public static int MinValue(EffectParamName name)
        {
            if (name == EffectParamName.DOM || name == EffectParamName.MOY)
                return 1;
            return 0;
        }

        /// <summary>
        /// The final return of 1 covers DAWN, DAY, DUSK and NIGHT, which gives them the range 0 to
        /// 1.
        /// </summary>
        public static int MaxValue(EffectParamName name)
        {
            if (name == EffectParamName.YEAR || name == EffectParamName.DURATION)
                return 9999;
            else if (name == EffectParamName.RANDOM)
                return 100;
            else if (name == EffectParamName.SOM || name == EffectParamName.MOH)
                return 59;
            else if (name == EffectParamName.DOM)
                return 31;
            else if (name == EffectParamName.HOD)
                return 23;
            else if (name == EffectParamName.MOY)
                return 12;
                return 1;
        }

        public int Min
        {
            get { return mMin; }
            set
            {
                // Clamps to the current Name's range, so Name should be set first; changing Name
                // later does not clamp the stored values again, and Min is not checked against
                // Max. With Name HOD, setting Max = 30 stores 23.
                int val = value;
                if (val > MaxValue(mName)) val = MaxValue(mName);
                if (val < MinValue(mName)) val = MinValue(mName);
                mMin = val;
            }
        }

        public int Max
        {
            get { return mMax; }
            set
            {
                int val = value;
                if (val > MaxValue(mName)) val = MaxValue(mName);
                if (val < MinValue(mName)) val = MinValue(mName);
                mMax = val;
            }
        }

        public EffectParamName Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public override string ToString()
        {
            string tmp = Enum.GetName(typeof(EffectParamName), mName);
            tmp += "=" + mMin.ToString();
            // On/off parameters write only Min, as in "DAY=1"; all others write both values, as in
            // "HOD=6,18".
            if (GetType(mName) != EffectParamType.ON_OFF) tmp += "," + mMax.ToString();

            return tmp;
        }
    }
}
