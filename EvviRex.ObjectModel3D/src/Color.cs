/*
 * Holds an RGBA colour as four doubles, where 1 stands for 255, tagged with the lighting slot it
 * belongs to. A colour can be built from components or from a packed 32-bit value, read back as
 * 0..255 integers, and packed again with PackedColor. Equality and hashing use only the four
 * components and ignore the type.
 */
using System;

namespace EvviRex.ObjectModel3D
{
	public class Color
	{
		public Color()
		{
			m_r = 0;
			m_g = 0;
			m_b = 0;
			// Opaque black. Alpha starts at 1 in each constructor that is not given it.
			m_a = 1;
			m_colorType = colorType.Diffuse;
		}

		public Color(double r, double g, double b, colorType t)
		{
			m_r = r;
			m_g = g;
			m_b = b;
			m_a = 1;
			m_colorType = t;
		}

		public Color(double r, double g, double b, double a, colorType t)
		{
			m_r = r;
			m_g = g;
			m_b = b;
			m_a = a;
			m_colorType = t;
		}

		public Color(uint c, colorType t)
		{
			// Red is the lowest byte and alpha the highest: 0xFF0000FF gives r = 1, g = 0, b = 0,
			// a = 1.
			m_r = (double)(c & 0x000000FF) / 0xFF;
			m_g = (double)((c & 0x0000FF00) >> 8) / 0xFF;
			m_b = (double)((c & 0x00FF0000) >> 16) / 0xFF;
			m_a = (double)((c & 0xFF000000) >> 24) / 0xFF;
			m_colorType = t;
		}

		public enum colorType
		{
			Ambient, Diffuse, Emissive, Specular
		}

		private colorType m_colorType;
		private double m_r, m_g, m_b, m_a;

		public colorType type
		{
			get {return m_colorType;}
			set {m_colorType = value;}
		}

		public double r
		{
			get {return m_r;}
			set {m_r = value;}
		}

		public int R
		{
			// Truncates, so 0.999 reads as 254, while PackedColor rounds the same value to 255.
			get {return (int)(m_r * 255);}
			set {m_r = (double)value / 255;}
		}

		public double g
		{
			get {return m_g;}
			set {m_g = value;}
		}

		public int G
		{
			get {return (int)(m_g * 255);}
			set {m_g = (double)value / 255;}
		}

		public double b
		{
			get {return m_b;}
			set {m_b = value;}
		}

		public int B
		{
			get {return (int)(m_b * 255);}
			set {m_b = (double)value / 255;}
		}

		public double a
		{
			get {return m_a;}
			set {m_a = value;}
		}

		public int A
		{
			get {return (int)(m_a * 255); }
			set {m_a = (double)value / 255;}
		}

		public int PackedColor()
		{
			int tr = (int)Math.Round(m_r * 255);
			int tg = (int)Math.Round(m_g * 255);
			int tb = (int)Math.Round(m_b * 255);
			int ta = (int)Math.Round(m_a * 255);
			// Uses the same byte order the uint constructor reads. With an alpha byte of 128 or
			// more the int comes out negative.
			return tr + (tg << 8) + (tb << 16) + (ta << 24);
		}

		public static bool operator == (Color lhs, Color rhs)
		{
			if ((object)lhs == null)
				return ((object)rhs == null);
			if ((object)rhs == null)
				return false;
			// The colour type is not compared, so a diffuse and a specular colour with the same
			// components are equal.
			if (lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b
				&& lhs.a == rhs.a)
			{
				return true;
			}
			return false;
		}

		public static bool operator != (Color lhs, Color rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is Color))
				return false;
			return this == (Color)obj;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int h = 17;
				// Adding 0.0 turns -0.0 into 0.0, so the two zeros, which == treats as equal, also
				// hash alike.
				h = h * 31 + (m_r + 0.0).GetHashCode();
				h = h * 31 + (m_g + 0.0).GetHashCode();
				h = h * 31 + (m_b + 0.0).GetHashCode();
				h = h * 31 + (m_a + 0.0).GetHashCode();
				return h;
			}
		}
	}
}
