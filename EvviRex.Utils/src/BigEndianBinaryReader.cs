using System;
using System.IO;

namespace EvviRex.Utils
{
    /// <summary>
    /// Reads multi-byte numbers most-significant byte first, the mirror of BigEndianBinaryWriter.
    /// Bytes, byte arrays and chars are read unchanged.
    /// </summary>
    public class BigEndianBinaryReader : BinaryReader
    {
        public BigEndianBinaryReader(Stream stream, System.Text.Encoding enc)
            : base(stream, enc)
        {
        }

        /// <summary>
        /// Opens the file read-only with ASCII characters.
        /// </summary>
        public BigEndianBinaryReader(string fileName)
            : base(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read), System.Text.Encoding.ASCII)
        {
        }

        /// <summary>
        /// Reads count bytes and reverses them into BitConverter's little-endian order.
        /// </summary>
        private byte[] ReadReversed(int count)
        {
            byte[] array = ReadBytes(count);
            if (array.Length < count)
            {
                throw new EndOfStreamException();
            }
            Array.Reverse(array);
            return array;
        }

        public override short ReadInt16()
        {
            return BitConverter.ToInt16(ReadReversed(2), 0);
        }

        public override ushort ReadUInt16()
        {
            return BitConverter.ToUInt16(ReadReversed(2), 0);
        }

        public override int ReadInt32()
        {
            return BitConverter.ToInt32(ReadReversed(4), 0);
        }

        public override uint ReadUInt32()
        {
            return BitConverter.ToUInt32(ReadReversed(4), 0);
        }

        public override float ReadSingle()
        {
            return BitConverter.ToSingle(ReadReversed(4), 0);
        }

        public override double ReadDouble()
        {
            return BitConverter.ToDouble(ReadReversed(8), 0);
        }
    }
}
