/*
 * Represents one keyframe: a time plus either a translation (x, y, z) or a unit quaternion stored
 * as x, y, z, w. Both kinds share one four-slot array, and Type decides what the slots mean. The
 * constructors cover raw translations, raw quaternions (normalised), Euler angles and axis-angle
 * rotations in degrees. Interpolate blends two neighbouring keys, linearly for translations and
 * spherically for quaternions, and GetTransformation turns a key into the Transformation that
 * Animation applies.
 */
using System;

namespace EvviRex.ObjectModel3D
{
    public class AnimationKey
    {
        public enum AnimationKeyType
        {
            Translation=0,
            Quaternion=1
        }

        private AnimationKeyType m_type;
        private double m_time;
        const double eps = 0.000001;
        /// <summary>
        /// Slots 0 to 2 hold x, y and z for both kinds; slot 3 is w for quaternions and stays 0 for
        /// translations.
        /// </summary>
        private double[] m_data = new double[4];

        public AnimationKey(double time, double x, double y, double z)
        {
           m_type=AnimationKeyType.Translation;            
           m_time = time;
           m_data[0] = x;
           m_data[1] = y;
           m_data[2] = z;
        }

        /// <summary>
        /// Divides by the length so the stored quaternion has unit length: (0, 0, 0, -1) stays as
        /// it is, and (0, 0, 0, 2) becomes (0, 0, 0, 1). Four zeros give a zero length and NaN
        /// components.
        /// </summary>
        public AnimationKey(double time, double q0, double q1, double q2, double q3)
        {
            m_type=AnimationKeyType.Quaternion;
            m_time = time;
            double length=Math.Sqrt(q0*q0+q1*q1+q2*q2+q3*q3);
            m_data[0]=q0/length;
            m_data[1]=q1/length;
            m_data[2]=q2/length;
            m_data[3]=q3/length;
        }

        public AnimationKey(double time, Vector3d euler)
        {
            m_type = AnimationKeyType.Quaternion;
            m_time = time;

            // Multiplying degrees by PI/360 gives half the angle in radians, which is what the
            // quaternion formula needs. The y component feeds cy/sy, z feeds cp/sp and x feeds
            // cr/sr.
            double cy = Math.Cos(euler.y * Math.PI / 360);
            double sy = Math.Sin(euler.y * Math.PI / 360);
            double cp = Math.Cos(euler.z * Math.PI / 360);
            double sp = Math.Sin(euler.z * Math.PI / 360);
            double cr = Math.Cos(euler.x * Math.PI / 360);
            double sr = Math.Sin(euler.x * Math.PI / 360);

            m_data[3] = cy * cp * cr - sy * sp * sr;
            m_data[0] = cy * cp * sr + sy * sp * cr;
            m_data[1] = sy * cp * cr + cy * sp * sr;
            m_data[2] = cy * sp * cr - sy * cp * sr;

        }

        /// <summary>
        /// A rotation of angle degrees around the axis.
        /// </summary>
        public AnimationKey(double time, Vector3d axis, double angle)
        {
            m_type = AnimationKeyType.Quaternion;
            m_time = time;
            // Dividing by the axis length means any nonzero axis can be passed. For example, axis
            // (0, 0, 2) at 180 degrees gives s = sin(90°)/2 = 0.5 and the data (0, 0, 1, cos 90°).
            double s = Math.Sin(angle * Math.PI / 360) / axis.Length();
            m_data[0] = axis.x * s;
            m_data[1] = axis.y * s;
            m_data[2] = axis.z * s;
            m_data[3] = Math.Cos(angle * Math.PI / 360);
        }

        public double Time
        {
            get { return m_time; }
        }

        public AnimationKeyType Type
        {
            get { return m_type; }
        }

        /// <summary>
        /// The tx..tz and qx..qz properties read the same slots; which set applies depends on Type.
        /// </summary>
        public double tx
        {
            get { return m_data[0]; }
        }

        public double ty
        {
            get { return m_data[1]; }
        }

        public double tz
        {
            get { return m_data[2]; }
        }

        public double qx
        {
            get { return m_data[0]; }
        }

        public double qy
        {
            get { return m_data[1]; }
        }

        public double qz
        {
            get { return m_data[2]; }
        }

        public double qw
        {
            get { return m_data[3]; }
        }

        public double[] Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// The kind of k1 decides how the keys are blended, and both keys are expected to be of
        /// that kind. When all four values match, a copy at the new time is returned without
        /// blending.
        /// </summary>
        public static AnimationKey Interpolate(double time, AnimationKey k1, AnimationKey k2)
        {
            if (k1.Data[0] == k2.Data[0] && k1.Data[1] == k2.Data[1] && k1.Data[2] == k2.Data[2] && k1.Data[3] == k2.Data[3])
            {
                if (k1.Type == AnimationKeyType.Translation)
                    return new AnimationKey(time, k1.Data[0], k1.Data[1], k1.Data[2]);
                else
                    return new AnimationKey(time, k1.Data[0], k1.Data[1], k1.Data[2], k1.Data[3]);
            }

            double[] a = k1.Data;
            double[] b = k2.Data;
            double[] c = new double[a.Length];

            // The fraction of the way from k1 to k2: keys at times 0 and 4 with time 1 give 0.25.
            double factor = (time - k1.Time) / (k2.Time - k1.Time);

            if (k1.Type == AnimationKeyType.Translation)
            {                
                // Slot 3 is 0 in both translation keys, so blending it does no harm, and the
                // result ignores it.
                for (int i = 0; i < a.Length; i++)
                {
                    c[i] = a[i] + factor * (b[i] - a[i]);
                }
                return new AnimationKey(time, c[0], c[1], c[2]);
            }
            else
            {
                double dot = 0;
                for (int i = 0; i < 4; i++)
                    dot += (a[i]) * (b[i]);

                // q and -q give the same rotation; flip the second key so the slerp takes the
                // shorter arc.
                if (dot < 0)
                {
                    b = new double[] { -b[0], -b[1], -b[2], -b[3] };
                    dot = -dot;
                }

                // Rounding can push the dot product slightly past 1, which is outside the domain
                // of Acos.
                dot = Math.Max(-1.0, Math.Min(dot, 1.0));                

                double theta = Math.Acos(dot);

                // For nearly equal rotations sin(theta) is close to zero in the weights below, so
                // k1's value is returned instead.
                if (Math.Abs(theta) < eps)
                    return new AnimationKey(time, k1.Data[0], k1.Data[1], k1.Data[2], k1.Data[3]);                    

                // These are the slerp weights. From identity to (0.707, 0, 0, 0.707), theta =
                // PI/4; at factor 0.5 both weights are sin(PI/8)/sin(PI/4) ≈ 0.541, giving about
                // (0.383, 0, 0, 0.924), a 45-degree turn around x.
                double factor1 = (Math.Sin(theta * (1 - factor)) / Math.Sin(theta));
                double factor2 = (Math.Sin(theta * (factor)) / Math.Sin(theta));

                for (int i = 0; i < 4; i++)
                    c[i] = factor1 * a[i] + factor2 * b[i];

                return new AnimationKey(time, c[0], c[1], c[2], c[3]);                
            }
        }

        public Transformation GetTransformation()
        {
            Transformation t = new Transformation();
            if (Type == AnimationKeyType.Translation)
            {
                t.SetTranslation(tx, ty, tz);
            }
            else
            {
                t.SetRotationByQuaternion(qx, qy, qz, qw);                
            }
            return t;
        }

        public static bool operator ==(AnimationKey lhs, AnimationKey rhs)
        {
            if ((object)rhs == null) return ((object)lhs == null);
            if ((object)lhs == null) return ((object)rhs == null);

            // An exact floating-point comparison of type, time and all four slots; qx..qz also
            // cover the translation slots.
            if (lhs.Type == rhs.Type && lhs.Time == rhs.Time && lhs.qw == rhs.qw
                && lhs.qx == rhs.qx && lhs.qy == rhs.qy && lhs.qz == rhs.qz) return true;
            return false;
        }

        public static bool operator !=(AnimationKey lhs, AnimationKey rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is AnimationKey)) return false;
            return this == ((AnimationKey)(obj));
        }

        public override int GetHashCode()
        {
            // Uses only the time, which agrees with == because equal keys always have equal times.
            return m_time.GetHashCode();
        }

        /// <summary>
        /// Orders keys by ascending Time; Animation.AddKey sorts with it.
        /// </summary>
        public static Comparison<AnimationKey> TimeComparison =
           delegate(AnimationKey k1, AnimationKey k2)
           {
               return k1.Time.CompareTo(k2.Time);
           };
    }
}
