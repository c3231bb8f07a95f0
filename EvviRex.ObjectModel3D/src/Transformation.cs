/*
 * Wraps a 4x4 matrix that starts as the identity; its upper-left 3x3 holds rotation or scale and
 * its last column holds translation. The rotation, scale and translation setters each write
 * straight into their own part of that one matrix rather than composing. A later SetScale or
 * rotation setter therefore overwrites the diagonal the other wrote, while translation survives
 * both. Points and normals are mapped by multiplying with the matrix. The time-taking overloads
 * ignore time and IsAnimation is false, as the transform is static. GetOpenGLMatrix exports the
 * matrix column-major.
 */
using System;
using System.Drawing.Design;

namespace EvviRex.ObjectModel3D
{
	public class Transformation : TransformItem
	{
		public Transformation()
		{
			for (int i = 0; i < 4; i++)
				m_matrix.Data[i, i] = 1;
		}

		public Triangle Apply( Triangle t )
		{
			// Only the three vertices are filled in on the new triangle, and the input triangle is
			// left untouched.
			Triangle ret = new Triangle();

			for( int i = 0; i < 3; ++i )
			{
				ret.Vertices[i] = Apply( t.Vertices[i] );
			}

			return ret;
		}

		public Vertex Apply( Vertex v )
		{
			Vertex ret = new Vertex();

			ret.Coor = Apply( v.Coor );
			ret.Normal = Apply( v.Normal );
			// Scale in the matrix changes the normal's length, so it is brought back to unit
			// length; a zero normal stays zero.
			ret.Normal.Normalize();
			// Cloned so the result does not share texture coordinates with the input vertex.
			ret.TexCoor = v.TexCoor.Clone();

			return ret;
		}

		public Vector3d Apply( Vector3d dataIn, double time )
		{
			return Apply( dataIn );
		}

		public Vector3d Apply( Vector3d dataIn )
		{
			return m_matrix.Multiply( dataIn );
		}

		public void SetRotationByAxis( double rotX, double rotY, double rotZ )
		{
			Matrix xmat = new Matrix( 3, 3 );
			xmat.Data[0, 0] = 1;
			xmat.Data[1, 1] = Math.Cos( rotX * Math.PI  / 180);
			xmat.Data[1, 2] = - Math.Sin( rotX * Math.PI  / 180);
			xmat.Data[2, 1] =   Math.Sin( rotX * Math.PI  / 180);
			xmat.Data[2, 2] =   Math.Cos( rotX * Math.PI  / 180);

			Matrix ymat = new Matrix( 3, 3 );
			ymat.Data[0, 0] =   Math.Cos( rotY * Math.PI  / 180);
			ymat.Data[0, 2] =   Math.Sin( rotY * Math.PI  / 180);
			ymat.Data[1, 1] = 1;
			ymat.Data[2, 0] = - Math.Sin( rotY * Math.PI  / 180);
			ymat.Data[2, 2] =   Math.Cos( rotY * Math.PI  / 180);

			Matrix zmat = new Matrix( 3, 3 );
			zmat.Data[0, 0] =   Math.Cos( rotZ * Math.PI  / 180);
			zmat.Data[0, 1] = - Math.Sin( rotZ * Math.PI  / 180);
			zmat.Data[1, 0] =   Math.Sin( rotZ * Math.PI  / 180);
			zmat.Data[1, 1] =   Math.Cos( rotZ * Math.PI  / 180);
			zmat.Data[2, 2] = 1;

			// The combined rotation is X·Y·Z, and GetEulerAngles reads the angles back assuming
			// this order.
			Matrix rot = xmat.Multiply( ymat.Multiply( zmat ) );

			// Only the 3x3 block is copied, which keeps the translation column and the bottom row.
			for( int i = 0; i < 3; ++i )
			{
				for( int j = 0; j < 3; ++j )
				{
					m_matrix.Data[i, j] = rot.Data[i, j];
				}
			}
		}

		/// <summary>
		/// Rotation by angle degrees around the axis (x, y, z), turning counter-clockwise when the
		/// axis points at the viewer.
		/// </summary>
		public void SetRotationAroundAxis( double x, double y, double z, double angle )
		{
			// The axis must be non-zero. It is scaled to unit length, so any length gives the same
			// rotation.
			double len = Math.Sqrt( x * x + y * y + z * z );
			x /= len; y /= len; z /= len;
			double c = Math.Cos( angle * Math.PI / 180 );
			double s = Math.Sin( angle * Math.PI / 180 );
			double t = 1 - c;
			SetRotationByMatrix(
				t * x * x + c,     t * x * y - s * z, t * x * z + s * y,
				t * x * y + s * z, t * y * y + c,     t * y * z - s * x,
				t * x * z - s * y, t * y * z + s * x, t * z * z + c );
		}

		/// <summary>
		/// The angles around x, y and z, in degrees, that SetRotationByAxis turns into this
		/// rotation. When y is at 90 degrees the z angle is taken as 0.
		/// </summary>
		public Vector3d GetEulerAngles()
		{
			double[,] m = m_matrix.Data;
			double cosY = Math.Sqrt( m[0, 0] * m[0, 0] + m[0, 1] * m[0, 1] );
			double rotX, rotZ;
			// cosY comes from the first row, which for X·Y·Z is (cosY·cosZ, -cosY·sinZ, sinY).
			// Near zero, x and z turn about the same axis, so all of the turn is put into x.
			// Example: SetRotationByAxis(30, 0, 0) leaves m[1,2] = -0.5 and m[2,2] = 0.866, and
			// Atan2(0.5, 0.866) gives 30.
			if (cosY > 0.000001)
			{
				rotX = Math.Atan2( -m[1, 2], m[2, 2] );
				rotZ = Math.Atan2( -m[0, 1], m[0, 0] );
			}
			else
			{
				rotX = Math.Atan2( m[2, 1], m[1, 1] );
				rotZ = 0;
			}
			double rotY = Math.Atan2( m[0, 2], cosY );
			return new Vector3d( rotX * 180 / Math.PI, rotY * 180 / Math.PI, rotZ * 180 / Math.PI );
		}

		public void SetRotationByEulerAngles ( double heading, double pitch, double roll )
		{
			// Heading turns about z, pitch about y and roll about x.
			SetRotationByAxis( roll, pitch, heading );
		}

		public void SetRotationByEulerAnglesFS ( double heading, double pitch, double roll )
		{
			// Here heading turns about y and pitch about z, unlike SetRotationByEulerAngles.
			SetRotationByAxis( roll, heading, pitch );
		}

		public void SetTranslation( Vector3d t )
		{
			SetTranslation( t.x, t.y, t.z );
		}

		public void SetTranslation( double tx, double ty, double tz )
		{
			m_matrix.Data[0, 3] = tx;
			m_matrix.Data[1, 3] = ty;
			m_matrix.Data[2, 3] = tz;
		}

		public Vector3d GetTranslation()
		{
			return new Vector3d( Matrix.Data[0, 3], Matrix.Data[1, 3], Matrix.Data[2, 3] );
		}

		public void SetScale( double s_x, double s_y, double s_z )
		{
			// Only the diagonal is written, replacing the diagonal of any rotation set earlier
			// rather than combining with it.
			m_matrix.Data[0, 0] = s_x;
			m_matrix.Data[1, 1] = s_y;
			m_matrix.Data[2, 2] = s_z;
		}

		public void SetScale( double s )
		{
			SetScale( s, s, s );
		}

		public void SetRotationByMatrix(double m00, double m01, double m02,
										double m10, double m11, double m12,
										double m20, double m21, double m22)
		{
			m_matrix.Data[0, 0] = m00; m_matrix.Data[0, 1] = m01; m_matrix.Data[0, 2] = m02;
			m_matrix.Data[1, 0] = m10; m_matrix.Data[1, 1] = m11; m_matrix.Data[1, 2] = m12;
			m_matrix.Data[2, 0] = m20; m_matrix.Data[2, 1] = m21; m_matrix.Data[2, 2] = m22;
		}

		/* normalized quaternions are supported only */
		public void SetRotationByQuaternion(double qx, double qy, double qz, double qw)
		{
			// For a unit quaternion s is 2. Example: (0, 0, 0.7071, 0.7071) gives m00 = 0, m01 =
			// -1 and m10 = 1, a 90 degree turn about z.
			double s = 2.0/Math.Sqrt(qx*qx + qy*qy + qz*qz + qw*qw);
			/* normalized quaternion */
			SetRotationByMatrix (
				1.0 - s*(qy*qy + qz*qz), s*(qx*qy - qw*qz), s*(qx*qz + qw*qy),
				s*(qx*qy + qw*qz), 1.0 - s*(qx*qx + qz*qz), s*(qy*qz - qw*qx),
				s*(qx*qz - qw*qy), s*(qy*qz + qw*qx), 1.0 - s*(qx*qx + qy*qy)
				);
		}

		public void SetMatrix( double[,] matrix )
		{
			// Values are copied, so later changes to the caller's array do not reach this
			// transform. The array must be at least 4x4.
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					m_matrix.Data[i, j] = matrix[i, j];
		}

		public double[] GetOpenGLMatrix()
		{
			double[] mat = new double[16];
			for (int i = 0; i < 4; ++i)
			{
				for (int j = 0; j < 4; ++j)
				{
					// Transposed into column-major order, so the translation lands at mat[12],
					// mat[13] and mat[14].
					mat[i*4+j] = m_matrix.Data[j, i];
				}
			}
			return mat;
		}

		public Transformation GetTransformation()
		{
			// Returns this instance, not a copy, so changes made through the result change this
			// transform.
			return this;
		}

		public Transformation GetTransformation(double time)
		{
			return GetTransformation();
		}

		public Transformation Multiply(Transformation tIn)
		{
			Transformation result = new Transformation();
			result.Matrix = Matrix.Multiply(tIn.Matrix);
			return result;
		}

		public Matrix Matrix
		{
			get {return m_matrix;}
			set {m_matrix = value;}
		}

		public double GetLength()
		{
			return 0;
		}

		public double GetScale()
		{
			// Gives only the x scale, and only while no rotation has since overwritten Data[0,0].
			return m_matrix.Data[0, 0];
		}

		public Boolean IsAnimation()
		{
			return false;
		}

		public static bool operator == (Transformation lhs, Transformation rhs)
		{
			if ((object)rhs == null)
				return ((object)lhs == null);
			if ((object)lhs == null)
				return ((object)rhs == null);
			if (lhs.Matrix == rhs.Matrix)
				return true;
			return false;
		}

		public static bool operator != (Transformation lhs, Transformation rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is Transformation))
				return false;
			return this == (Transformation)obj;
		}

		public override int GetHashCode()
		{
			return m_matrix.GetHashCode();
		}

		Matrix m_matrix=new Matrix(4, 4);
	}
}
