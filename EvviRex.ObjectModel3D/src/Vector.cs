/*
 * A dense vector of doubles whose size is fixed at construction, with element-wise arithmetic, dot
 * product, length, distance and tolerance-based equality. The binary + and - operators, Dot and
 * Distance throw when dimensions differ, while scaling by a scalar accepts any vector. Vector3d
 * reuses this storage with four elements and reaches x, y and z through Data.
 */
using System;

namespace EvviRex.ObjectModel3D
{
	[Serializable]
	public class Vector
	{
		/// <summary>
		/// The new array starts all zeros, and its length becomes the Dimension.
		/// </summary>
		public Vector(int length)
		{
			mData = new double[length];
		}

		/// <summary>
		/// Takes the first length elements; Vector3d uses SubVector(3) to drop w.
		/// </summary>
		public Vector SubVector(int length)
		{
			return SubVector(0, length - 1);
		}

		public Vector SubVector(int start, int end)
		{
			// Both bounds are inclusive: SubVector(0, 2) returns three elements.
			Vector result = new Vector(end - start + 1);

			for (int i = start; i < end + 1; ++i)
				result.Data[i - start] = Data[i];

			return result;
		}

		/// <summary>
		/// Copies element by element into a new array, so changing the clone leaves this vector
		/// untouched.
		/// </summary>
		public Vector Clone()
		{
			Vector vec = new Vector( Dimension );

			for( int i = 0; i < Dimension; ++i )
			{
				vec.Data[i] = Data[i];
			}

			return vec;
		}

		/// <summary>
		/// Builds the difference vector and takes its length: (0, 0) to (3, 4) gives 5.
		/// </summary>
		public double Distance(Vector vec)
		{
			if(vec.Dimension == Dimension)
			{
				Vector result = this - vec;
				return result.Length();
			}
			else
				throw new Exception("Vector::Distance: " +
									"Vectors are not of equal length");
		}

		public double Dot(Vector v)
		{
			if (!(v.Dimension == Dimension))
				throw new Exception("Vector::Dot: " +
									"Vectors are not of equal length");
			double result = 0.0;
			for (int i = 0; i < Dimension; i++)
				result += Data[i] * (v.Data[i]);
			return result;
		}

		public override bool Equals(Object obj)
		{
			// The == overload used here is chosen by the static type Vector, so subclasses are
			// compared on every element, including w.
			return obj is Vector && this == (Vector)obj;
		}

		/// <summary>
		/// Each element is scaled by 1000 and summed, so vectors within the equality tolerance
		/// usually share a hash but sums that cancel collide.
		/// </summary>
		public override int GetHashCode()
		{
			double hash = 0;

			for (int i = 0; i < Dimension; ++i)
				hash += Data[i] * 1000;

			return (int)hash;
		}

		public double Length()
		{
			// Square root of the dot product with itself: (3, 4) gives sqrt(25) = 5.
			return Math.Sqrt(Dot(this));
		}

		public void Flip()
		{
			for (int i = 0; i < Dimension; i++)
				Data[i] = -Data[i];
		}

		public void Normalize()
		{
			double len = Length();
			// A zero vector is left unchanged instead of producing NaN.
			if (len == 0) len = 1;
			for (int i = 0; i < Dimension; ++i)
				mData[i] /= len;
		}

		public static Vector operator - (Vector v1, Vector v2)
		{
			if (!(v1.Dimension == v2.Dimension))
				throw new Exception("Vector::-: " +
									"Vectors are not of equal length");
			Vector result = new Vector(v1.Dimension);
			for (int i = 0; i < v1.Dimension; i++)
				result.Data[i] = v1.Data[i] - v2.Data[i];
			return result;
		}

		public static bool operator != (Vector lhs, Vector rhs)
		{
            return !(lhs == rhs);
        }

		public static Vector operator * (Vector v, double mult)
		{
			Vector result = new Vector(v.Dimension);

			for (int i = 0; i < v.Dimension; i++)
			{
				result.Data[i] = v.Data[i] * mult;
			}

			return result;
		}

		public static Vector operator * (double mult, Vector v)
		{
			return v * mult;
		}

		public static Vector operator / (Vector v, double frac)
		{
			// A zero divisor is not checked and yields infinities or NaN.
			Vector result = new Vector(v.Dimension);

			for (int i = 0; i < v.Dimension; i++)
			{
				result.Data[i] = v.Data[i] / frac;
			}

			return result;
		}

		public static Vector operator + (Vector v1, Vector v2)
		{
			if (!(v1.Dimension == v2.Dimension))
				throw new Exception("Vector::+: " +
									"Vectors are not of equal length");
			Vector result = new Vector(v1.Dimension);
			for (int i = 0; i < v1.Dimension; i++)
				result.Data[i] = v1.Data[i] + v2.Data[i];
			return result;
		}

		public static bool operator == (Vector lhs, Vector rhs)
		{
			if ((object)rhs == null)
				return ((object)lhs == null);
			if (lhs.Dimension != rhs.Dimension)
				return false;
			// The tolerance is absolute per element: 1.0 and 1.0 + 1e-13 compare equal.
			for (int i = 0; i < lhs.Dimension; ++i)
				if (Math.Abs(lhs.Data[i] - rhs.Data[i]) > eps)
					return false;
			return true;
		}

		public double[] Data
		{
			// Returns the internal array itself, so writes through it change this vector.
			get { return mData; }
		}

		public int Dimension
		{
			get { return mData.Length; }
		}

		private double[] mData;
		const double eps = 1e-12;
	}
}
