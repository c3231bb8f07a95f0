using System;

namespace EvviRex.ObjectModel3D
{
	/// <summary>
	/// A mathematical matrix class
	/// </summary>
	public class Matrix
	{
		private double[,] m_data;
		private const double eps = 0.0001;

		/// <summary>
		/// Constructor of this instance
		/// </summary>
		/// <param name="n">the N of a NxM matrix</param>
		/// <param name="m">the M of a NxM matrix</param>
		public Matrix(int n, int m)
		{
			// The .NET array starts zeroed, so this loop only restates that.
			m_data = new double[n,m];
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < m; j++)
				{
					m_data[i, j] = 0;
				}
			}
		}

		/// <summary>
		/// A 3x3 matrix with the three vectors as its columns.
		/// </summary>
		public Matrix(Vector3d c0, Vector3d c1, Vector3d c2) : this(3, 3)
		{
			Vector3d[] columns = { c0, c1, c2 };
			for (int j = 0; j < 3; j++)
			{
				m_data[0, j] = columns[j].x;
				m_data[1, j] = columns[j].y;
				m_data[2, j] = columns[j].z;
			}
		}

		/// <summary>
		/// Gets or sets the matrix values.
		/// </summary>
		public double[,] Data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
			}
		}

		/// <summary>
		/// Gets the number of rows of the data.
		/// </summary>
		public int Rows
		{
			get
			{
				return m_data.GetLength(0);
			}
		}

		/// <summary>
		/// Gets the number of columns of the data.
		/// </summary>
		public int Columns
		{
			get
			{
				return m_data.GetLength(1);
			}
		}

		/// <summary>
		/// Converts the instance of this class into an identity matrix
		/// </summary>
		public void IdentityMatrix()
		{
			for (int i = 0; i < m_data.GetLength(0); i++)
			{
				for (int j = 0; j < m_data.GetLength(1); j++)
				{
					if (i == j)
						m_data[i,j] = 1;
					else 
						m_data[i,j] = 0;
				}
			}
		}

		/// <summary>
		/// Multiplies this instance with the incoming matrix
		/// </summary>
		/// <param name="matIn">The incoming matrix to be multiplied with this instance</param>
		/// <returns>The result of the multiplication</returns>
		public Matrix Multiply(Matrix matIn)
		{
			// Dimension checking
			if (matIn.Data.GetLength(0) == m_data.GetLength(1))
			{
				Matrix matOut = new Matrix(m_data.GetLength(0), matIn.Data.GetLength(1));
				for (int i = 0; i < m_data.GetLength(0); i++)
				{
					for (int j = 0; j < matIn.Data.GetLength(1); j++)
					{
						for (int k = 0; k < m_data.GetLength(1); k++)
						{
							matOut.Data[i,j] += m_data[i,k]*matIn.Data[k,j];
						}
					}
				}
				return matOut;
			}
			else 
				return null;
		}

		/// <summary>
		/// Multiplies this instance with the incoming vector
		/// </summary>
		/// <param name="vecIn">The incoming vector to be multiplied with this instance</param>
		/// <returns>The result of the multiplication</returns>
		public Vector Multiply(Vector vecIn)
		{
			// Dimension checking
			if (vecIn.Dimension == this.Columns)
			{
				Vector vecOut = new Vector(this.Rows);
				for (int i = 0; i < this.Rows; i++)
				{
					for (int j = 0; j < this.Columns; j++)
					{
						vecOut.Data[i] += m_data[i,j]*vecIn.Data[j];
					}
				}
				return vecOut;
			}
			else
				throw new Exception("Vector::Distance: Vectors are not of equal length");
		}

		/// <summary>
		/// Multiplies this instance with the incoming 3D vector
		/// </summary>
		/// <param name="vecIn">The incoming 3D vector to be multiplied with this instance</param>
		/// <returns>The result of the multiplication</returns>
		public Vector3d Multiply(Vector3d vecIn)
		{
			// Works with the row count as the loop length and reads rows 0 to 2, so the matrix
			// needs at least three rows and vecIn needs Rows entries. Only a 3x3 matrix fits a
			// plain 3D vector.
			Vector3d vecOut = new Vector3d(vecIn.Type);
			for (int i = 0; i < m_data.GetLength(0); i++)
			{
				vecOut.Data[0] += vecIn.Data[i] * m_data[0,i];
				vecOut.Data[1] += vecIn.Data[i] * m_data[1,i];
				vecOut.Data[2] += vecIn.Data[i] * m_data[2,i];
			}
			return vecOut;
		}

		/// <summary>
		/// Calculates the determinant of the instance of this class
		/// </summary>
		/// <returns>The determinant value of the instance</returns>
		public double Determinant()
		{
			// Non-square or 1x1 matrices give NaN instead of an exception.
			if (m_data.GetLength(0) >= 2 && m_data.GetLength(0) == m_data.GetLength(1))
			{
				if (m_data.GetLength(0) == 2)
					return (m_data[0,0]*m_data[1,1] - m_data[0,1]*m_data[1,0]);

				double answer = 0; // recursive way
				for (int i = 0; i < m_data.GetLength(0); i++)
					answer += m_data[0,i]*Math.Pow(-1,i)*this.SubMatrix(0,i).Determinant();
				return answer;
			}
			else
				return double.NaN;
		}

		/// <summary>
		/// Transpose the instance of this class
		/// </summary>
		/// <returns>The transposed matrix</returns>
		public Matrix Transpose()
		{
			// Only square matrices are transposed; any other shape gives null.
			if (m_data.GetLength(1) == m_data.GetLength(0))
			{
				Matrix matOut = new Matrix(m_data.GetLength(0),m_data.GetLength(1));
				for (int i = 0; i < m_data.GetLength(0); i++)
				{
					for (int j = 0; j < m_data.GetLength(0); j++)
					{
						matOut.Data[j,i] = m_data[i,j];
					}
				}
				return matOut;
			}
			else
				return null;
		}

		/// <summary>
		/// Calculates the inverse matrix of this instance if exist, and also for
		/// square matrices with order 2, 3, or 4.
		/// This method uses Cramer's rule
		/// </summary>
		/// <returns>The inverse matrix</returns>
		public Matrix Inverse()
		{
			if ((m_data.GetLength(0)!=m_data.GetLength(1)) ||
			    m_data.GetLength(0) < 2 || m_data.GetLength(0) > 4)
				throw new Exception("Matrix inverse only support for square matrices that are 2, 3 or 4th order");
			// An exact-zero test, so a nearly singular matrix still inverts, with huge entries.
			if (this.Determinant() == 0)
				return null;

			if (m_data.GetLength(0) == 2)
			{
				Matrix matOut = new Matrix(2,2);
				// The adjugate of a 2x2 matrix, divided by the determinant below.
				matOut.Data[0,0] = +m_data[1,1];
				matOut.Data[0,1] = -m_data[0,1];
				matOut.Data[1,0] = -m_data[1,0];
				matOut.Data[1,1] = +m_data[0,0];
				return matOut/this.Determinant();
			}
			else if (m_data.GetLength(0) == 3)
			{
				Matrix matOut = new Matrix(3,3);
				// Each entry is a signed cofactor placed transposed, which makes the adjugate.
				matOut.Data[0,0] = +(m_data[1,1]*m_data[2,2] - m_data[1,2]*m_data[2,1]);
				matOut.Data[0,1] = -(m_data[0,1]*m_data[2,2] - m_data[0,2]*m_data[2,1]);
				matOut.Data[0,2] = +(m_data[0,1]*m_data[1,2] - m_data[0,2]*m_data[1,1]);

				matOut.Data[1,0] = -(m_data[1,0]*m_data[2,2] - m_data[1,2]*m_data[2,0]);
				matOut.Data[1,1] = +(m_data[0,0]*m_data[2,2] - m_data[0,2]*m_data[2,0]);
				matOut.Data[1,2] = -(m_data[0,0]*m_data[1,2] - m_data[0,2]*m_data[1,0]);

				matOut.Data[2,0] = +(m_data[1,0]*m_data[2,1] - m_data[1,1]*m_data[2,0]);
				matOut.Data[2,1] = -(m_data[0,0]*m_data[2,1] - m_data[0,1]*m_data[2,0]);
				matOut.Data[2,2] = +(m_data[0,0]*m_data[1,1] - m_data[0,1]*m_data[1,0]);
				return matOut/this.Determinant();
			}
			else if (m_data.GetLength(0) == 4)
			{
				Matrix matOut = new Matrix(4,4);

				// Each entry is the cofactor expansion of the transposed minor, written out in
				// full.
				matOut.Data[0,0] = +m_data[1,2]*m_data[2,3]*m_data[3,1]
				-m_data[1,3]*m_data[2,2]*m_data[3,1]
				+m_data[1,3]*m_data[2,1]*m_data[3,2]
				-m_data[1,1]*m_data[2,3]*m_data[3,2]
				-m_data[1,2]*m_data[2,1]*m_data[3,3]
				+m_data[1,1]*m_data[2,2]*m_data[3,3];
				matOut.Data[0,1] = +m_data[0,3]*m_data[2,2]*m_data[3,1]
				-m_data[0,2]*m_data[2,3]*m_data[3,1]
				-m_data[0,3]*m_data[2,1]*m_data[3,2]
				+m_data[0,1]*m_data[2,3]*m_data[3,2]
				+m_data[0,2]*m_data[2,1]*m_data[3,3]
				-m_data[0,1]*m_data[2,2]*m_data[3,3];
				matOut.Data[0,2] = +m_data[0,2]*m_data[1,3]*m_data[3,1]
				-m_data[0,3]*m_data[1,2]*m_data[3,1]
				+m_data[0,3]*m_data[1,1]*m_data[3,2]
				-m_data[0,1]*m_data[1,3]*m_data[3,2]
				-m_data[0,2]*m_data[1,1]*m_data[3,3]
				+m_data[0,1]*m_data[1,2]*m_data[3,3];
				matOut.Data[0,3] = +m_data[0,3]*m_data[1,2]*m_data[2,1]
				-m_data[0,2]*m_data[1,3]*m_data[2,1]
				-m_data[0,3]*m_data[1,1]*m_data[2,2]
				+m_data[0,1]*m_data[1,3]*m_data[2,2]
				+m_data[0,2]*m_data[1,1]*m_data[2,3]
				-m_data[0,1]*m_data[1,2]*m_data[2,3];

				matOut.Data[1,0] = +m_data[1,3]*m_data[2,2]*m_data[3,0]
				-m_data[1,2]*m_data[2,3]*m_data[3,0]
				-m_data[1,3]*m_data[2,0]*m_data[3,2]
				+m_data[1,0]*m_data[2,3]*m_data[3,2]
				+m_data[1,2]*m_data[2,0]*m_data[3,3]
				-m_data[1,0]*m_data[2,2]*m_data[3,3];
				matOut.Data[1,1] = +m_data[0,2]*m_data[2,3]*m_data[3,0]
				-m_data[0,3]*m_data[2,2]*m_data[3,0]
				+m_data[0,3]*m_data[2,0]*m_data[3,2]
				-m_data[0,0]*m_data[2,3]*m_data[3,2]
				-m_data[0,2]*m_data[2,0]*m_data[3,3]
				+m_data[0,0]*m_data[2,2]*m_data[3,3];
				matOut.Data[1,2] = +m_data[0,3]*m_data[1,2]*m_data[3,0]
				-m_data[0,2]*m_data[1,3]*m_data[3,0]
				-m_data[0,3]*m_data[1,0]*m_data[3,2]
				+m_data[0,0]*m_data[1,3]*m_data[3,2]
				+m_data[0,2]*m_data[1,0]*m_data[3,3]
				-m_data[0,0]*m_data[1,2]*m_data[3,3];
				matOut.Data[1,3] = +m_data[0,2]*m_data[1,3]*m_data[2,0]
				-m_data[0,3]*m_data[1,2]*m_data[2,0]
				+m_data[0,3]*m_data[1,0]*m_data[2,2]
				-m_data[0,0]*m_data[1,3]*m_data[2,2]
				-m_data[0,2]*m_data[1,0]*m_data[2,3]
				+m_data[0,0]*m_data[1,2]*m_data[2,3];

				matOut.Data[2,0] = +m_data[1,1]*m_data[2,3]*m_data[3,0]
				-m_data[1,3]*m_data[2,1]*m_data[3,0]
				+m_data[1,3]*m_data[2,0]*m_data[3,1]
				-m_data[1,0]*m_data[2,3]*m_data[3,1]
				-m_data[1,1]*m_data[2,0]*m_data[3,3]
				+m_data[1,0]*m_data[2,1]*m_data[3,3];
				matOut.Data[2,1] = +m_data[0,3]*m_data[2,1]*m_data[3,0]
				-m_data[0,1]*m_data[2,3]*m_data[3,0]
				-m_data[0,3]*m_data[2,0]*m_data[3,1]
				+m_data[0,0]*m_data[2,3]*m_data[3,1]
				+m_data[0,1]*m_data[2,0]*m_data[3,3]
				-m_data[0,0]*m_data[2,1]*m_data[3,3];
				matOut.Data[2,2] = +m_data[0,1]*m_data[1,3]*m_data[3,0]
				-m_data[0,3]*m_data[1,1]*m_data[3,0]
				+m_data[0,3]*m_data[1,0]*m_data[3,1]
				-m_data[0,0]*m_data[1,3]*m_data[3,1]
				-m_data[0,1]*m_data[1,0]*m_data[3,3]
				+m_data[0,0]*m_data[1,1]*m_data[3,3];
				matOut.Data[2,3] = +m_data[0,3]*m_data[1,1]*m_data[2,0]
				-m_data[0,1]*m_data[1,3]*m_data[2,0]
				-m_data[0,3]*m_data[1,0]*m_data[2,1]
				+m_data[0,0]*m_data[1,3]*m_data[2,1]
				+m_data[0,1]*m_data[1,0]*m_data[2,3]
				-m_data[0,0]*m_data[1,1]*m_data[2,3];

				matOut.Data[3,0] = +m_data[1,2]*m_data[2,1]*m_data[3,0]
				-m_data[1,1]*m_data[2,2]*m_data[3,0]
				-m_data[1,2]*m_data[2,0]*m_data[3,1]
				+m_data[1,0]*m_data[2,2]*m_data[3,1]
				+m_data[1,1]*m_data[2,0]*m_data[3,2]
				-m_data[1,0]*m_data[2,1]*m_data[3,2];
				matOut.Data[3,1] = +m_data[0,1]*m_data[2,2]*m_data[3,0]
				-m_data[0,2]*m_data[2,1]*m_data[3,0]
				+m_data[0,2]*m_data[2,0]*m_data[3,1]
				-m_data[0,0]*m_data[2,2]*m_data[3,1]
				-m_data[0,1]*m_data[2,0]*m_data[3,2]
				+m_data[0,0]*m_data[2,1]*m_data[3,2];
				matOut.Data[3,2] = +m_data[0,2]*m_data[1,1]*m_data[3,0]
				-m_data[0,1]*m_data[1,2]*m_data[3,0]
				-m_data[0,2]*m_data[1,0]*m_data[3,1]
				+m_data[0,0]*m_data[1,2]*m_data[3,1]
				+m_data[0,1]*m_data[1,0]*m_data[3,2]
				-m_data[0,0]*m_data[1,1]*m_data[3,2];
				matOut.Data[3,3] = +m_data[0,1]*m_data[1,2]*m_data[2,0]
				-m_data[0,2]*m_data[1,1]*m_data[2,0]
				+m_data[0,2]*m_data[1,0]*m_data[2,1]
				-m_data[0,0]*m_data[1,2]*m_data[2,1]
				-m_data[0,1]*m_data[1,0]*m_data[2,2]
				+m_data[0,0]*m_data[1,1]*m_data[2,2];
				return matOut/this.Determinant();
			}
			return null;
		}

		/// <summary>
		/// Gets the sub-matrix of this instance
		/// </summary>
		/// <param name="r">The exclusion row</param>
		/// <param name="c">The exclusion column</param>
		/// <returns>The submatrix</returns>
		public Matrix SubMatrix(int r, int c)
		{
			// Output is one row and one column smaller. m and n count the destination indices
			// separately from the source ones.
			Matrix matOut = new Matrix(m_data.GetLength(0)-1, m_data.GetLength(1)-1);
			int m = 0;
			int n = 0;
			for (int i = 0; i < m_data.GetLength(0); i++)
			{
				if (i != r)
				{
					for (int j = 0; j < m_data.GetLength(1); j++)
					{
						if (j != c)
						{
							matOut.m_data[m,n] = this.m_data[i,j];
							n++;
						}
					}
					m++;
					n=0;
				}
			}
			return matOut;
		}
		
		/// <summary>
		/// Gets the solution of the linear equation system using Jacobi method
		/// </summary>
		/// <param name="b">The constant vector</param>
		/// <returns>The solution vector that satisfies this matrix and the incoming vector b</returns>
		public Vector SolveJacobi(Vector b)
		{
			// Dimension checking
			if (b.Dimension == this.Rows && this.Rows == this.Columns)
			{
				Vector x = new Vector(this.Rows);
				Matrix D = new Matrix(this.Rows, this.Rows);
				for (int i = 0; i < this.Rows; i++)
				{
					// A zero on the diagonal makes the Jacobi division impossible, so it returns
					// null.
					if (this.Data[i,i] == 0)
						return null; //tidak unique
					D.Data[i,i] = this.Data[i,i];
				}

				// R holds the negated off-diagonal part, so x(k+1) = D^-1 (R x(k) + b).
				Matrix R = D - this;
				bool exit = true;
				int t = 0;
				do
				{
					Vector tmp = x.Clone();

					Vector tmp2 = R.Multiply(x);
					tmp2 = tmp2 + b;

					for (int i = 0; i < this.Rows; i++)
					{
						x.Data[i] = tmp2.Data[i] / D.Data[i,i];
					}

					Vector vecTmp = tmp - x;
					t++;
					// Stops once successive iterates differ by less than eps in length.
					if (vecTmp.Length() < eps)
					{
						exit =false;
					}
					// Gives up with null after 21 iterations. Convergence needs a suitable matrix,
					// such as one that is diagonally dominant.
					if (t > 20)
						return null;
				} while (exit);

				return x;
			}
			else
				throw new Exception("Matrix::SolveJacobi: Vector and matrix are not of equal length");
		}

		/// <summary>
		/// Writes this instance to Console output window.
		/// This method is used mainly for debugging proposes
		/// </summary>
		public void WriteLine(string label)
		{
			Console.WriteLine(label);
			// Prints only 3x3 or 4x4 matrices; any other size prints just the label.
			if (this.Data.Length == 9)
			{
				for (int i = 0; i < 3; i++)
					Console.WriteLine("{0} {1} {2}", this.Data[i,0].ToString("0.000"), this.Data[i,1].ToString("0.000"), this.Data[i,2].ToString("0.000"));
			}
			else if (this.Data.Length == 16)
			{
				for (int i = 0; i < 4; i++)
					Console.WriteLine("{0} {1} {2} {3}", this.Data[i,0].ToString("0.000"), this.Data[i,1].ToString("0.000"), this.Data[i,2].ToString("0.000"), this.Data[i,3].ToString("0.000"));
			}
		}

		/// <summary>
		/// Overload the addition operator
		/// </summary>
		/// <param name="m1">The left hand matrix of the operator</param>
		/// <param name="m2">The right hand matrix of the operator</param>
		/// <returns>The sum matrix</returns>
		public static Matrix operator+(Matrix m1, Matrix m2)
		{
			// The result takes m1's shape; m2 needs at least that many rows and columns or
			// indexing throws.
			Matrix msum = new Matrix(m1.m_data.GetLength(0), m1.m_data.GetLength(1));
			for (int i = 0; i < msum.m_data.GetLength(0); i++)
				for (int j = 0; j < msum.m_data.GetLength(1); j++)
					msum.m_data[i,j] = m1.m_data[i,j] + m2.m_data[i,j];
			return msum;
		}

		/// <summary>
		/// Overload the subtraction operator
		/// </summary>
		/// <param name="m1">The left hand matrix of the operator</param>
		/// <param name="m2">The right hand matrix of the operator</param>
		/// <returns>The subtraction result matrix</returns>
		public static Matrix operator-(Matrix m1, Matrix m2)
		{
			Matrix msub = new Matrix(m1.Rows, m1.Columns);
			for (int i = 0; i < msub.Rows; i++)
				for (int j = 0; j < msub.Columns; j++)
					msub.m_data[i,j] = m1.m_data[i,j] - m2.m_data[i,j];
			return msub;
		}

		/// <summary>
		/// Overload the division operator
		/// </summary>
		/// <param name="m">The matrix that's being divided</param>
		/// <param name="d">The value that the matrix is being divided</param>
		/// <returns>The division result matrix</returns>
		public static Matrix operator/(Matrix m, double d)
		{
			Matrix mdiv = new Matrix(m.m_data.GetLength(0), m.m_data.GetLength(1));
			for (int i = 0; i < mdiv.m_data.GetLength(0); i++)
				for (int j = 0; j < mdiv.m_data.GetLength(1); j++)
					mdiv.m_data[i,j] = m.m_data[i,j] / d;
			return mdiv;
		}

		/// <summary>
		/// Overload the multiplication operator
		/// </summary>
		/// <param name="m">The matrix that's being multiplied</param>
		/// <param name="d">The value that the matrix is being multiplied</param>
		/// <returns>The multiplication result matrix</returns>
		public static Matrix operator*(Matrix m, double d)
		{
			Matrix mmul = new Matrix(m.m_data.GetLength(0), m.m_data.GetLength(1));
			for (int i = 0; i < mmul.m_data.GetLength(0); i++)
				for (int j = 0; j < mmul.m_data.GetLength(1); j++)
					mmul.m_data[i,j] = m.m_data[i,j] * d;
			return mmul;
		}

		/// <summary>
		/// Comparison operator
		/// </summary>
		/// <param name="lhs">The left hand side matrix of the comparison</param>
		/// <param name="rhs">The right hand side matrix of the comparison</param>
		/// <returns>The boolean comparison result</returns>
		public static bool operator==(Matrix lhs, Matrix rhs) 
		{
			// Casting to object avoids calling this operator again. Two nulls are equal, and
			// exactly one null is unequal.
			if ((object)rhs == null)
				return (object)lhs == null;
			else if ((object)lhs == null)
				return (object)rhs == null;
			if (lhs.Columns == rhs.Columns && lhs.Rows == rhs.Rows)
			{
				for (int i = 0; i < lhs.Columns; i++)
				{
					for (int j = 0; j < lhs.Rows; j++)
					{
						// Exact floating-point comparison with no tolerance.
						if (lhs.Data[j,i] != rhs.Data[j,i])
							return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Difference operator.
		/// </summary>
		/// <param name="lhs">The left hand side matrix of the comparison</param>
		/// <param name="rhs">The right hand side matrix of the comparison</param>
		/// <returns>The boolean comparison result</returns>
		public static bool operator!=(Matrix lhs, Matrix rhs) 
		{
				return !(lhs==rhs);
		}

		/// <summary>
		/// Compares this instance to another object
		/// </summary>
		/// <param name="obj">The other object to be compared</param>
		/// <returns>The matrix comparison result</returns>
		public override bool Equals(object obj)
		{
			if (obj is Matrix)
				return this == (Matrix)obj;
			else
				return false;
		}
		
		public override int GetHashCode()
		{
			// Hashes the array reference while == compares contents, so equal matrices can hash
			// differently.
			return Data.GetHashCode();
		}
	}	
}
