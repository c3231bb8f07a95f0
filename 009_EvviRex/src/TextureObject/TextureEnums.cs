namespace EvviRex.TextureObject
{
    /// <summary>
    /// Channel order B, G, R, A.
    /// </summary>
    public enum TextureChannel
    {
        B,
        G,
        R,
        A
    }

    public enum TextureFormatRead
    {
        BMP,
        JPG,
        PNG,
        DDS,
        DXTBMP,
        RGB,
        TGA,
        R8,
        TIF,
        PSD
    }

    /// <summary>
    /// Formats available for writing; a subset of TextureFormatRead.
    /// </summary>
    public enum TextureFormatWrite
    {
        BMP,
        JPG,
        PNG,
        DDS,
        DXTBMP,
        RGB
    }
}
