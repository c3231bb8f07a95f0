namespace EvviRex.Utils
{
    /// <summary>
    /// Resources shared by the parts. The FS5 palette that 8-bit R8 textures index into is not
    /// part of the project; a grey ramp stands in for it (index i is red, green and blue i).
    /// </summary>
    public static class UtilsResource
    {
        private static byte[] mFS5;

        /// <summary>
        /// 256 RGB triples, 768 bytes.
        /// </summary>
        public static byte[] fs5
        {
            get
            {
                if (mFS5 == null)
                {
                    byte[] palette = new byte[768];
                    for (int i = 0; i < palette.Length; i++)
                    {
                        palette[i] = (byte)(i / 3);
                    }
                    mFS5 = palette;
                }
                return mFS5;
            }
        }
    }
}
