using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

// my namespaces
using EvviRex.ObjectModel3D;

namespace EvviRex.Autogen
{
    /// <summary>
    /// One line of an autogen tile in its text form: the class name, then its values separated by
    /// spaces. Numbers use the invariant culture; a vector is written as its x and y.
    /// </summary>
    public abstract class AGNObject
    {
        /// <summary>
        /// Reads the values of a text line (words[0] is the class name) into this object and
        /// returns it.
        /// </summary>
        public abstract AGNObject Parse(string[] words);

        /// <summary>
        /// The class name followed by the values, as Parse reads them back.
        /// </summary>
        protected string Line(params object[] values)
        {
            StringBuilder line = new StringBuilder(GetType().Name);
            foreach (object value in values)
            {
                Vector3d vec = value as Vector3d;
                if (vec != null)
                {
                    line.Append(' ').Append(Text(vec.x)).Append(' ').Append(Text(vec.y));
                }
                else if (value is List<Vector3d>)
                {
                    foreach (Vector3d vertex in (List<Vector3d>)value)
                    {
                        line.Append(' ').Append(Text(vertex.x)).Append(' ').Append(Text(vertex.y));
                    }
                }
                else if (value is double)
                {
                    line.Append(' ').Append(Text((double)value));
                }
                else
                {
                    line.Append(' ').Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
            return line.ToString();
        }

        /// <summary>
        /// Values are stored as 32-bit floats in the files, so they are written at that
        /// precision: a value read from a file prints the same after another round.
        /// </summary>
        internal static string Text(double value)
        {
            return ((float)value).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the values of a text line in order, after checking their count.
        /// </summary>
        protected class Fields
        {
            private readonly string[] words;
            private int next = 1;

            /// <summary>
            /// count values are expected; with vertices, any number of x y pairs may follow them.
            /// </summary>
            public Fields(string[] words, int count, bool vertices)
            {
                this.words = words;
                int extra = words.Length - 1 - count;
                if (vertices ? extra < 0 || extra % 2 != 0 : extra != 0)
                {
                    throw new FormatException(String.Format("{0} takes {1} values{2}, not {3}", words[0], count,
                        vertices ? " and x y pairs" : "", words.Length - 1));
                }
            }

            public Guid NextGuid()
            {
                return new Guid(words[next++]);
            }

            public double NextNumber()
            {
                double value;
                if (!Double.TryParse(words[next++], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    throw NotANumber();
                }
                return value;
            }

            public int NextInteger()
            {
                int value;
                if (!Int32.TryParse(words[next++], NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    throw NotANumber();
                }
                return value;
            }

            private FormatException NotANumber()
            {
                return new FormatException(String.Format("{0}: '{1}' is not a number", words[0], words[next - 1]));
            }

            public string NextWord()
            {
                return words[next++];
            }

            public Vector3d NextVector()
            {
                double x = NextNumber();
                return new Vector3d(x, NextNumber(), 0.0);
            }

            public List<Vector3d> Vertices()
            {
                List<Vector3d> vertices = new List<Vector3d>();
                while (next < words.Length)
                {
                    vertices.Add(NextVector());
                }
                return vertices;
            }
        }
    }
}
