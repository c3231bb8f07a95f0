/*
 * Holds a list of keys ordered by time and turns a time into one transformation. GetKey returns an
 * exact key, returns the last key for times past the end, or blends the two surrounding keys
 * through AnimationKey.Interpolate; Apply and GetTransformation build on GetKey. AddKey keeps the
 * list sorted, while the two SetAnimationAroundAxes builders replace the list with keys added
 * directly in their own order. As a TransformItem it reports IsAnimation as true, so
 * TransformStack.Optimize never folds it into a neighbouring static item. Two animations are equal
 * when their streams and keys match; Name and Active are not compared.
 */
using System;
using System.Collections.Generic;

namespace EvviRex.ObjectModel3D
{
    public class Animation:TransformItem
    {
        /// <summary>
        /// Kept sorted by Time, because GetKey and GetLength take the last entry to be the latest
        /// key.
        /// </summary>
        private List<AnimationKey> mKeyList;
        private AnimationStream mAnimationStream;
        private bool mActive = true;

        public Animation()
        {
            mKeyList = new List<AnimationKey>();
            mAnimationStream = null;
        }

        public Animation(AnimationStream stream)
        {
            mKeyList = new List<AnimationKey>();
            mAnimationStream = stream;
        }

        public AnimationStream AnimationStream
        { get { return mAnimationStream; }
            set { mAnimationStream = value; } 
        }

        public string Name { get; set; }

        /// <summary>
        /// Whether the animation is chosen in the animation editor; RemoveActiveAnimations fixes
        /// the chosen ones.
        /// </summary>
        public bool Active
        {
            get { return mActive; }
            set { mActive = value; }
        }

        /// <summary>
        /// A copy with its own key list; keys and stream are shared, as nothing changes them.
        /// </summary>
        public Animation Copy()
        {
            Animation copy = (Animation)MemberwiseClone();
            copy.mKeyList = new List<AnimationKey>(mKeyList);
            return copy;
        }

        /// <summary>
        /// Returns the live list, so keys added through it are not sorted the way AddKey sorts
        /// them.
        /// </summary>
        public List<AnimationKey> Keys
        {
            get { return mKeyList; }
        }

        /// <summary>
        /// Sorts again after every insert so the list stays ordered; List.Sort is not stable, so
        /// keys that share a time may swap places.
        /// </summary>
        public void AddKey(AnimationKey key)
        {
            mKeyList.Add(key);
            mKeyList.Sort(AnimationKey.TimeComparison);
        }

        /// <summary>
        /// The cases are checked in order. No keys gives null, and a single key is returned for any
        /// time. A time past the last key gives the last key, an exact time match returns that key,
        /// and a time strictly between two neighbours gives an interpolated key. A time before the
        /// first key matches none of these and yields null.
        /// </summary>
        public AnimationKey GetKey(double time)
        {
            if (mKeyList.Count == 0) return null;
            if (mKeyList.Count == 1) return mKeyList[0];

            if (time > mKeyList[mKeyList.Count - 1].Time) return mKeyList[mKeyList.Count-1];

            foreach (AnimationKey key in mKeyList)
                if (key.Time == time) return key;

            for (int i = 0; i < mKeyList.Count-1; i++)
            {
                if (mKeyList[i].Time < time && mKeyList[i+1].Time > time)
                    return AnimationKey.Interpolate(time,mKeyList[i],mKeyList[i+1]);
            }

            return null;
        }

        public Vector3d Apply(Vector3d dataIn)
        {
            return Apply(dataIn, 0);
        }

        /// <summary>
        /// When GetKey finds no key (no keys at all, or a time before the first key), the input
        /// comes back unchanged.
        /// </summary>
        public Vector3d Apply(Vector3d dataIn, double time)
        {
            AnimationKey key = GetKey(time);

            if (key == null) return dataIn;

            Transformation t = key.GetTransformation();

            return t.Apply(dataIn);
        }

        /// <summary>
        /// Uses time 0, so if the first key lies later than 0 the result is a freshly constructed
        /// Transformation.
        /// </summary>
        public Transformation GetTransformation()
        {
            return GetTransformation(0);
        }

        public Transformation GetTransformation(double time)
        {
            AnimationKey key = GetKey(time);

            if (key == null) return new Transformation();

            return key.GetTransformation();
        }

        /// <summary>
        /// Returns the latest key's time, not the span between the first and last key; with no keys
        /// it returns 0.
        /// </summary>
        public double GetLength()
        {
            if (mKeyList.Count == 0) return 0;
            return mKeyList[mKeyList.Count - 1].Time;
        }

        public bool IsAnimation()
        {
            return true;
        }

        /// <summary>
        /// Builds a full turn around one axis from five quaternion keys in (x, y, z, w) order:
        /// identity, then 90, 180 and 270 degrees, then (0,0,0,-1), which is again the starting
        /// rotation. Only the first of t_x, t_y and t_z that is positive is used, checked in the
        /// order x, y, z; if none is positive, the list stays empty. The inner times pass through
        /// Math.Round, which rounds halves to even, so t_x = 10 gives keys at 0, 2, 5, 8 and 10.
        /// </summary>
        public void SetAnimationAroundAxes(double t_x, double t_z, double t_y)
        {
            mKeyList.Clear();

            if (t_x > 0)
            {
                mKeyList.Add(new AnimationKey(0, 0,0,0,1));
                mKeyList.Add(new AnimationKey(Math.Round(t_x * 0.25), 0.707107, 0, 0, 0.707107));
                mKeyList.Add(new AnimationKey(Math.Round(t_x * 0.5), 1, 0, 0, 0));
                mKeyList.Add(new AnimationKey(Math.Round(t_x * 0.75), 0.707107, 0, 0, -0.707107));
                mKeyList.Add(new AnimationKey(t_x, 0, 0, 0, -1));
            }
            else if (t_y > 0)
            {
                mKeyList.Add(new AnimationKey(0, 0, 0, 0, 1));
                mKeyList.Add(new AnimationKey(Math.Round(t_y * 0.25), 0, 0.707107, 0, 0.707107));
                mKeyList.Add(new AnimationKey(Math.Round(t_y * 0.5), 0, 1, 0, 0));
                mKeyList.Add(new AnimationKey(Math.Round(t_y * 0.75), 0, 0.707107, 0, -0.707107));
                mKeyList.Add(new AnimationKey(t_y, 0, 0, 0, -1));
            }
            else if (t_z > 0)
            {
                mKeyList.Add(new AnimationKey(0, 0, 0, 0,1));
                mKeyList.Add(new AnimationKey(Math.Round(t_z * 0.25), 0, 0, 0.707107, 0.707107));
                mKeyList.Add(new AnimationKey(Math.Round(t_z * 0.5), 0, 0, 1, 0));
                mKeyList.Add(new AnimationKey(Math.Round(t_z * 0.75), 0, 0, 0.707107, -0.707107));
                mKeyList.Add(new AnimationKey(t_z, 0, 0, 0, -1));
            }

            // The stream is replaced in every case, even when no key was added.
            mAnimationStream = new AnimationStream();
            mAnimationStream.Type = "Standard";
            mAnimationStream.TypeParam = "AutoPlay, Random";
            mAnimationStream.GUID = new Guid("A6F1C5D0-BEF6-449e-BAF8-FB777F27808F");
        }

        /// <summary>
        /// Turns around the axis from startAngle to endAngle degrees over the time, with a key at
        /// least every 90 degrees so that each step interpolates the short way.
        /// </summary>
        public void SetAnimationAroundAxes(Vector3d axis, double startAngle, double endAngle, double time)
        {
            // For example, startAngle 0, endAngle 270 and time 9 give steps = 3, with keys at
            // times 0, 3, 6 and 9 and angles 0, 90, 180 and 270. Equal angles still give two keys.
            // The stream is left as it was.
            mKeyList.Clear();
            int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(endAngle - startAngle) / 90));
            for (int i = 0; i <= steps; i++)
            {
                mKeyList.Add(new AnimationKey(time * i / steps, axis, startAngle + (endAngle - startAngle) * i / steps));
            }
        }

        /// <summary>
        /// The streams are compared with their own ==, and the keys are compared pairwise with
        /// AnimationKey ==, which checks the type, the time and all four values.
        /// </summary>
        public static bool operator ==(Animation lhs, Animation rhs)
        {
            if ((object)rhs == null) return ((object)lhs == null);
            if ((object)lhs == null) return ((object)rhs == null);

            if (lhs.AnimationStream == rhs.AnimationStream && lhs.Keys.Count == rhs.Keys.Count)
            {
                for (int i = 0; i < lhs.Keys.Count; i++)
                {
                    if (lhs.Keys[i] != rhs.Keys[i]) return false;
                }
                return true;
            }
            return false;
        }

        public static bool operator !=(Animation lhs, Animation rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Animation)) return false;
            return this == ((Animation)(obj));
        }

        public override int GetHashCode()
        {
            // The readers leave AnimationStream null.
            return this.AnimationStream == null ? 0 : this.AnimationStream.GUID.GetHashCode();
        }
    }
}
