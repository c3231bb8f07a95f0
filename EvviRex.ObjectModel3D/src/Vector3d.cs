/*
 * Vector3d is a four-element vector whose last element w marks a coordinate (1) or a normal (0),
 * with x, y, z and w mapping to Data[0..3]. Length, Dot, Distance, == and hashing work on
 * SubVector(3), so w takes no part in them. The arithmetic operators and Cross build their results
 * with the default constructor, so each result is a coordinate with w = 1. Vector3dConverter lets
 * a property grid show a vector as text and parse it back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace EvviRex.ObjectModel3D
{
	public class Vector3dConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context,
			Type destinationType)
		{
			if(destinationType == typeof(Vector3d))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value,
			Type destinationType)
		{
			if(destinationType == typeof(string) && value is Vector3d)
			{
				Vector3d v=(Vector3d)value;
				// Produces text such as "(1.00; 2.00; 3.00; 1.0)" in the current culture's number
				// format, which ConvertFrom reads back.
				return "("+
					v.x.ToString("0.00")+"; "+
					v.y.ToString("0.00")+"; "+
					v.z.ToString("0.00")+"; "+
					v.w.ToString("0.0")+")";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if(sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value)
		{
			if(value is string)
			{
				try
				{
					// Splitting "(1.00; 2.00; 3.00; 1.0)" on ';', '(' and ')' gives an empty part,
					// the four numbers and another empty part, six in all. Double.Parse accepts
					// the leading spaces. Any other count falls through to the base converter.
					string[] s=((string)value).Split(new char[] {';', '(', ')'});
					if(s.Length==6){
						Vector3d v=new Vector3d();
						v.x=Double.Parse(s[1]);
						v.y=Double.Parse(s[2]);
						v.z=Double.Parse(s[3]);
						v.w=Double.Parse(s[4]);
						return v;
					}
				}
				catch {
					// Any parse failure is reported as an ArgumentException that names the text.
					throw new ArgumentException("Can not convert '" +
						(string)value + "' to type Vector3d");
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	[Serializable]
	public class Vector3d : Vector
	{
		public enum VectorType {Coordinate, Normal};

		public Vector3d() : base(4)
		{
			x = 0;
			y = 0;
			z = 0;
			Data[3] = 1; // a coordinate vector by default
		}

		public Vector3d(VectorType type) : base(4)
		{
			x = 0;
			y = 0;
			z = 0;
			if (type == VectorType.Normal)
				Data[3] = 0; // a normal vector
			else
				Data[3] = 1; // a coordinate vector
		}

		public Vector3d(double x, double y, double z) : base(4)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			Data[3] = 1; // a coordinate vector by default
		}

		public Vector3d(double x, double y, double z, VectorType type) : base(4)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			if (type == VectorType.Normal)
				Data[3] = 0; // a normal vector
			else
				Data[3] = 1; // a coordinate vector
		}

		[ReadOnly(true)]
		public VectorType Type
		{
			get
			{
				// Any w other than 0 reads as Coordinate.
				if (Data[3] == 0)
					return VectorType.Normal;
				else
					return VectorType.Coordinate;
			}
			set
			{
				if (value == VectorType.Normal)
					Data[3] = 0; // a normal vector
				else
					Data[3] = 1; // a coordinate vector
			}
		}

		public Vector3d Clone()
		{
			// The constructor and the Type setter leave w at exactly 0 or 1, so a w such as 0.5
			// becomes 1 in the copy.
			Vector3d vec = new Vector3d( x, y, z );

			vec.Type = Type;

			return vec;
		}

		public Vector3d Cross(Vector3d v)
		{
			Vector3d result = new Vector3d();

			// The result is a coordinate (w = 1) even when both inputs are normals.
			result.x = y * v.z - z * v.y;
			result.y = v.x * z - x * v.z;
			result.z = x * v.y - y * v.x;

			return result;
		}

		public double Distance(Vector3d vec)
		{
			return SubVector(3).Distance(vec.SubVector(3));
		}

		public double Dot(Vector3d v)
		{
			return SubVector(3).Dot(v.SubVector(3));
		}

		public double Length()
		{
			return SubVector(3).Length();

		}
		/// <summary>
		/// Direction angle of this vector in the x-y plane minus that of v, in degrees within
		/// 0..360: (1,0) with (0,1) gives 270, (0,1) with (1,0) gives 90.
		/// </summary>
		public double AngleWith(Vector3d v)
		{
			double angle = (Math.Atan2(y, x) - Math.Atan2(v.y, v.x)) * 180 / Math.PI;
			if (angle < 0) angle += 360;
			return angle;
		}

		/// <summary>
		/// Angle between the two vectors in space, in degrees within 0..180.
		/// </summary>
		public double ShortestAngleWith(Vector3d v)
		{
			double cos = Dot(v) / (Length() * v.Length());
			// Rounding can push cos slightly outside -1..1, where Acos returns NaN, so it is
			// clamped. A zero-length vector still gives NaN.
			return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180 / Math.PI;
		}

		public void Flip()
		{
			x = -x;
			y = -y;
			z = -z;

		}

		public void Normalize()
		{
			double len = Length();
			// A zero vector is left as it is instead of being divided by zero, and w is never
			// changed.
			if( len == 0 )
				len = 1;

			x /= len;
			y /= len;
			z /= len;
		}

		public void WriteLine(string prefix)
		{
			Console.WriteLine("{0} x:{1} y:{2} z:{3}", prefix, x, y, z);
		}

		public static Vector3d operator - (Vector3d v1, Vector3d v2)
		{
			Vector3d result = new Vector3d();

			result.x = v1.x - v2.x;
			result.y = v1.y - v2.y;
			result.z = v1.z - v2.z;

			return result;
		}

		public static Vector3d operator * (Vector3d v, double mult)
		{
			Vector3d result = new Vector3d();

			result.x = v.x * mult;
			result.y = v.y * mult;
			result.z = v.z * mult;

			return result;
		}

		public static Vector3d operator * (double mult, Vector3d v)
		{
			return v * mult;
		}

		public static Vector3d operator / (Vector3d v, double frac)
		{
			Vector3d result = new Vector3d();

			result.x = v.x / frac;
			result.y = v.y / frac;
			result.z = v.z / frac;

			return result;
		}

		public static Vector3d operator + (Vector3d v1, Vector3d v2)
		{
			Vector3d result = new Vector3d();

			result.x = v1.x + v2.x;
			result.y = v1.y + v2.y;
			result.z = v1.z + v2.z;

			return result;
		}

		public static bool operator == (Vector3d lhs, Vector3d rhs)
		{
			// When rhs is null, the result is true only if lhs is null as well.
			if ((object)rhs == null)
				return ((object)lhs == null);
			return lhs.SubVector(3) == rhs.SubVector(3);
		}

		public static bool operator != (Vector3d lhs, Vector3d rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is Vector))
				return false;
			// Both sides are cast to Vector, so this uses the == that applies to Vector rather
			// than the Vector3d operator above.
			return (Vector)this == (Vector)obj;
		}

		public override int GetHashCode()
		{
			// Hashes the same SubVector(3) that == compares, so w does not affect the hash.
			return SubVector(3).GetHashCode();
		}

		public double x
		{
			get {return Data[0];}
			set {Data[0] = value;}
		}

		public double y
		{
			get {return Data[1];}
			set {Data[1] = value;}
		}

		public double z
		{
			get {return Data[2];}
			set {Data[2] = value;}
		}

		/// <summary>
		/// Hidden from the property grid, where Type shows the same information read-only.
		/// </summary>
		[Browsable(false)]
		public double w
		{
			get {return Data[3];}
			set {Data[3] = value;}
		}
	}
}
