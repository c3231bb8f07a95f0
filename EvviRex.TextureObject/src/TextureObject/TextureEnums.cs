/*
 * Names texture colour channels and the read and write formats; the write formats are a subset of
 * the read ones, but shared names such as A32 differ in numeric value.
 */
namespace EvviRex.TextureObject
{
    public enum TextureChannel
    {
        Blue,
        Green,
        Red,
        Alpha
    }

    public enum TextureFormatRead
    {
        BMP,
        JPEG,
        PNG,
        DDS,
        DXTBMP,
        RGB,
        TGA,
        R8,
        TIFF,
        PSD,
        A32,
        bmp_24,
        Automatic
    }

    public enum TextureFormatWrite
    {
        BMP,
        JPEG,
        PNG,
        DDS,
        DXTBMP,
        RGB,
        A32,
        bmp_24,
        Automatic
    }
}
