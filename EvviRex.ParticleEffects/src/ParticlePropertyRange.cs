/*
 * Draws random values uniformly between a minimum and a maximum, for single numbers and for
 * three-component vectors.
 */
using System;
using EvviRex.ObjectModel3D;

namespace EvviRex.ParticleEffects {
    public class ParticlePropertyRange {
        double mMin;
        double mSpan;

        /// <summary>
        /// Leaves min and span at zero, so every draw returns 0.
        /// </summary>
        public ParticlePropertyRange() {
        }

        public ParticlePropertyRange(double min, double max) {
            mMin = min;
            mSpan = max - min;
        }

        public double GetNewValue(Random rand) {
            // NextDouble lies in [0, 1), so with min 2 and max 5 the result lies in [2, 5). A max
            // below min gives a negative span.
            return mMin + rand.NextDouble() * mSpan;
        }
    }

    public class ParticlePropertyRangeVector {
        Vector3d mMin;
        Vector3d mSpan;

        public ParticlePropertyRangeVector(Vector3d min, Vector3d max) {
            mMin = min;
            mSpan = max - min;
        }

        public Vector3d GetNewValue(Random rand) {
            Vector3d result = new Vector3d();
            result.x = mMin.x + rand.NextDouble() * mSpan.x;
            result.y = mMin.y + rand.NextDouble() * mSpan.y;
            result.z = mMin.z + rand.NextDouble() * mSpan.z;
            return result;
        }
    }
}
