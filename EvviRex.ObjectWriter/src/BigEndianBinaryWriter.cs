/*
 * Writes six numeric types to a stream in big-endian order: each override gets the value's bytes,
 * reverses them, and passes the raw bytes to the base class. Every other Write overload keeps
 * BinaryWriter's own behavior.
 */
using System;
using System.IO;

namespace EvviRex.Utils
{
    /// <summary>
    /// Writes multi-byte numbers most-significant byte first by reversing BitConverter's
    /// little-endian output. Byte arrays, chars and strings are passed through unchanged.
    /// </summary>
    public class BigEndianBinaryWriter : BinaryWriter
    {
        /// <summary>
        /// The encoding is used by the base class only for char and string writes.
        /// </summary>
        public BigEndianBinaryWriter(Stream fstream, System.Text.Encoding enc)
            : base(fstream, enc)
        {
        }

        public override void Write(int value)
        {
            byte[] array = System.BitConverter.GetBytes(value);
            // For an int of 1, GetBytes yields 01 00 00 00 and the reversal gives 00 00 00 01.
            Array.Reverse(array);
            // The byte-array overload writes bytes as given, so the reversed order reaches the
            // stream.
            base.Write(array, 0, array.Length);
        }

        public override void Write(uint value)
        {
            byte[] array = System.BitConverter.GetBytes(value);
            Array.Reverse(array);
            base.Write(array, 0, array.Length);
        }

        public override void Write(short value)
        {
            byte[] array = System.BitConverter.GetBytes(value);
            Array.Reverse(array);
            base.Write(array, 0, array.Length);
        }

        public override void Write(ushort value)
        {
            byte[] array = System.BitConverter.GetBytes(value);
            Array.Reverse(array);
            base.Write(array, 0, array.Length);
        }

        public override void Write(double value)
        {
            // All eight bytes are reversed as one unit, so the sign and exponent byte comes first.
            byte[] array = System.BitConverter.GetBytes(value);
            Array.Reverse(array);
            base.Write(array, 0, array.Length);
        }

        public override void Write(float value)
        {
            byte[] array = System.BitConverter.GetBytes(value);
            Array.Reverse(array);
            base.Write(array, 0, array.Length);
        }
    }
}
