using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using EvviRex.TextureLoader;
using EvviRex.TextureObject;
using EvviRex.TextureWriter;
using EvviRex.Utils;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Tests in this collection change shared TextureSettings values, and xUnit never runs tests of
    /// one collection in parallel, so a changed setting cannot leak into a concurrent test.
    /// </summary>
    [Collection("Settings")]
    public class TextureTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder, and
        /// Dispose removes it recursively along with everything written there.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-tex-" + Guid.NewGuid().ToString("N"));

        public TextureTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A 4 x 2 image whose every pixel differs, with alpha from 40 to 250 when alpha is wanted.
        /// </summary>
        private static TextureImage Sample(bool alpha)
        {
            TextureImage tex = new TextureImage(4, 2);
            for (int row = 0; row < 2; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    int i = row * 4 + col;
                    tex.SetPixel(row, col, (byte)(30 * i), (byte)(200 - 20 * i), (byte)(10 + i), alpha ? (byte)(40 + 30 * i) : (byte)255);
                }
            }
            return tex;
        }

        private string WriteAndRead(TextureImage tex, string name, TextureFormatWrite format, out TextureImage read)
        {
            string file = Path.Combine(dir, name);
            new AllTextureWriter().Write(tex, file, format);
            read = new AllTextureLoader().Read(file);
            return file;
        }

        private string Save(string name, byte[] bytes)
        {
            string file = Path.Combine(dir, name);
            File.WriteAllBytes(file, bytes);
            return file;
        }

        private static void AssertPixel(TextureImage tex, int row, int col, int r, int g, int b, int a)
        {
            // Data holds 4 bytes per pixel, row-major, in B, G, R, A order, which is why the
            // expected values are reordered before comparing.
            int p = (row * tex.Size.Width + col) * 4;
            Assert.Equal(new[] { b, g, r, a }, new int[] { tex.Data[p], tex.Data[p + 1], tex.Data[p + 2], tex.Data[p + 3] });
        }

        [Fact]
        public void BmpWrittenReadsBackWithAlpha()
        {
            TextureImage tex = Sample(true);
            WriteAndRead(tex, "a.bmp", TextureFormatWrite.BMP, out TextureImage read);
            Assert.Equal(TextureFormatRead.BMP, read.SourceFormat);
            Assert.Equal(tex.Data, read.Data);
        }

        [Fact]
        public void Bmp24WrittenReadsBackOpaque()
        {
            TextureImage tex = Sample(false);
            string file = WriteAndRead(tex, "a24.bmp", TextureFormatWrite.bmp_24, out TextureImage read);
            using (Image img = Image.FromFile(file))
            {
                // The file is opened through GDI+ to prove that bmp_24 really stores 24 bits per
                // pixel and not 32 bits with opaque alpha.
                Assert.Equal(24, Image.GetPixelFormatSize(img.PixelFormat));
            }
            Assert.Equal(tex.Data, read.Data);
        }

        [Fact]
        public void Bmp8WithVersion4HeaderAndPaddedRowsIsRead()
        {
            // 3 x 2, a 108-byte info header, palette entry i = (B, G, R) (i, 2i, 3i), rows padded to 4 bytes.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // File size 14 + 108 + 1024 + 8 = 1154; pixel data starts after the headers and the
            // 256-entry palette, at 1146.
            w.Write((ushort)0x4D42); w.Write(14 + 108 + 1024 + 8); w.Write(0); w.Write(14 + 108 + 1024);
            // Info header size 108, width 3, height 2, one plane, 8 bits per pixel.
            w.Write(108); w.Write(3); w.Write(2); w.Write((ushort)1); w.Write((ushort)8);
            // Sixteen bytes of the 108-byte info header are written above; the rest stays zero.
            w.Write(new byte[108 - 16]);
            for (int i = 0; i < 256; i++)
            {
                w.Write(new byte[] { (byte)i, (byte)(2 * i), (byte)(3 * i), 0 });
            }
            // Each row is 3 index bytes plus one padding byte to reach 4.
            w.Write(new byte[] { 1, 2, 3, 0, 4, 5, 6, 0 });
            TextureImage read = new AllTextureLoader().Read(Save("p8.bmp", ms.ToArray()));
            // The first stored row becomes texture row 0, and index 3 gives B 3, G 6, R 9; if the
            // padding byte were not skipped, row 1 would start one byte late.
            AssertPixel(read, 0, 2, 9, 6, 3, 255);
            AssertPixel(read, 1, 0, 12, 8, 4, 255);
        }

        [Fact]
        public void PngWrittenReadsBack()
        {
            TextureImage tex = Sample(true);
            WriteAndRead(tex, "a.png", TextureFormatWrite.PNG, out TextureImage read);
            Assert.Equal(TextureFormatRead.PNG, read.SourceFormat);
            Assert.Equal(tex.Data, read.Data);
        }

        [Fact]
        public void JpegWrittenUnderItsOwnExtensionReadsBack()
        {
            TextureImage tex = new TextureImage(16, 16, Color.FromArgb(255, 200, 100, 50));
            string file = TexturePath.ConstructTexturePath(dir, "wall.png", TextureFormatWrite.JPEG);
            Assert.Equal(".jpeg", Path.GetExtension(file));
            new AllTextureWriter().Write(tex, file, TextureFormatWrite.JPEG);
            TextureImage read = new AllTextureLoader().Read(file);
            Assert.Equal(TextureFormatRead.JPEG, read.SourceFormat);
            Assert.True(read.Compare(tex, 3) == 1.0);
        }

        [Fact]
        public void SgiWrittenReadsBack()
        {
            TextureImage tex = Sample(true);
            string file = WriteAndRead(tex, "a.rgb", TextureFormatWrite.RGB, out TextureImage read);
            Assert.Equal(TextureFormatRead.RGB, read.SourceFormat);
            Assert.Equal(tex.Data, read.Data);
            // 512 header bytes plus 4 channels of 8 one-byte pixels makes 544, so the writer
            // stores the planes without run-length coding.
            Assert.Equal(512 + 4 * 8, new FileInfo(file).Length);
        }

        [Fact]
        public void SgiRunLengthRowsAreDecoded()
        {
            // 3 x 1, one channel: row "0x83 5 6 7 0" is three literal bytes; tables at 512.
            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter w = new BigEndianBinaryWriter(ms, Encoding.ASCII);
            // Twelve header bytes: the leading short, storage 1, one byte per channel, dimension 2
            // and the sizes 3 x 1 x 1.
            w.Write((short)474); w.Write((byte)1); w.Write((byte)1); w.Write((ushort)2);
            w.Write((ushort)3); w.Write((ushort)1); w.Write((ushort)1);
            w.Write(new byte[512 - 12]);
            // The one-entry start table and the one-entry length table take 8 bytes, so the row
            // begins at 520 and is 5 bytes long.
            w.Write(520); w.Write(5);
            w.Write(new byte[] { 0x83, 5, 6, 7, 0 });
            // Flush so every written byte is in the stream before ToArray.
            w.Flush();
            TextureImage read = new AllTextureLoader().Read(Save("rle.rgb", ms.ToArray()));
            // The single channel is copied into R, G and B, and alpha is 255.
            AssertPixel(read, 0, 2, 7, 7, 7, 255);
        }

        [Fact]
        public void TiffIsRead()
        {
            string file = Path.Combine(dir, "a.tif");
            using (Bitmap bmp = new Bitmap(2, 2, PixelFormat.Format32bppArgb))
            {
                bmp.SetPixel(0, 1, Color.FromArgb(255, 10, 20, 30));
                bmp.Save(file, ImageFormat.Tiff);
            }
            TextureImage read = new AllTextureLoader().Read(file);
            Assert.Equal(TextureFormatRead.TIFF, read.SourceFormat);
            // Bitmap row 1 is the bottom row, texture row 0.
            AssertPixel(read, 0, 0, 10, 20, 30, 255);
        }

        [Fact]
        public void TgaIsRead()
        {
            // Eighteen header bytes: width 2, height 1, 32 bits per pixel, with the image ID
            // length in byte 0.
            byte[] header = { 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 2, 0, 1, 0, 32, 8 };
            byte[] pixels = { 1, 2, 3, 4, 5, 6, 7, 8 };
            byte[] tga = new byte[header.Length + pixels.Length];
            header.CopyTo(tga, 0);
            pixels.CopyTo(tga, header.Length);
            TextureImage read = new AllTextureLoader().Read(Save("a.tga", tga));
            Assert.Equal(TextureFormatRead.TGA, read.SourceFormat);
            // Pixel 1 is bytes 5, 6, 7, 8, read as B, G, R, A.
            AssertPixel(read, 0, 1, 7, 6, 5, 8);
            // A two-byte image ID lies between the header and the pixels.
            header[0] = 2;
            // The two inserted ID bytes stay zero, and the pixels move 2 bytes further in.
            byte[] withId = new byte[tga.Length + 2];
            header.CopyTo(withId, 0);
            pixels.CopyTo(withId, header.Length + 2);
            AssertPixel(new AllTextureLoader().Read(Save("b.tga", withId)), 0, 1, 7, 6, 5, 8);
        }

        /// <summary>
        /// One 4 x 4 DXT1 block: colour 0 pure red, colour 1 pure blue, pixel 0 index 1, the rest 0.
        /// </summary>
        private static readonly byte[] Dxt1Block = { 0x00, 0xF8, 0x1F, 0x00, 0x01, 0x00, 0x00, 0x00 };

        private static byte[] Dds(int fourCC, byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // 4 + 124 = 128 header bytes in all before the data.
            w.Write(0x20534444); w.Write(124); w.Write(0); w.Write(4); w.Write(4);
            w.Write(0); w.Write(0); w.Write(1);
            w.Write(new byte[44]);
            // fourCC 0 selects the uncompressed 32-bit layout with the other flag set, and the
            // channel masks below stay zero.
            w.Write(32); w.Write(fourCC == 0 ? 0x41 : 4); w.Write(fourCC); w.Write(fourCC == 0 ? 32 : 0);
            w.Write(new byte[16]);
            w.Write(0x1000); w.Write(new byte[16]);
            w.Write(data);
            return ms.ToArray();
        }

        [Fact]
        public void DdsDxt1IsDecoded()
        {
            TextureImage read = new AllTextureLoader().Read(Save("a.dds", Dds((int)BMPLoader.BMPCompression.DXT1, Dxt1Block)));
            Assert.Equal(TextureFormatRead.DDS, read.SourceFormat);
            // A 5-bit channel at its maximum of 31 reads back as 248; pixel 0 takes colour 1 and
            // the rest colour 0.
            AssertPixel(read, 0, 0, 0, 0, 248, 255);
            AssertPixel(read, 3, 3, 248, 0, 0, 255);
        }

        [Fact]
        public void DdsUncompressedIsRead()
        {
            byte[] data = new byte[64];
            data[0] = 1; data[1] = 2; data[2] = 3; data[3] = 4;
            TextureImage read = new AllTextureLoader().Read(Save("b.dds", Dds(0, data)));
            AssertPixel(read, 0, 0, 3, 2, 1, 4);
        }

        [Fact]
        public void DdsFlipSettingFlipsRows()
        {
            TextureSettings settings = new TextureSettings();
            bool old = settings.FlipDDS;
            settings.FlipDDS = true;
            try
            {
                TextureImage read = new AllTextureLoader().Read(Save("c.dds", Dds((int)BMPLoader.BMPCompression.DXT1, Dxt1Block)));
                // With flipping on, block pixel 0 ends up in row 3.
                AssertPixel(read, 3, 0, 0, 0, 248, 255);
            }
            finally
            {
                settings.FlipDDS = old;
            }
        }

        [Fact]
        public void DxtAlphaBlocksAreDecoded()
        {
            // DXT3: explicit 4-bit alpha, pixel 0 = 0xF (255), pixel 1 = 0x1 (17).
            byte[] dxt3 = new byte[16];
            // The low nibble is pixel 0 (0xF, read as 255) and the high nibble is pixel 1 (0x1,
            // read as 17).
            dxt3[0] = 0x1F;
            Array.Copy(Dxt1Block, 0, dxt3, 8, 8);
            TextureImage t3 = new AllTextureLoader().Read(Save("d3.dds", Dds((int)BMPLoader.BMPCompression.DXT3, dxt3)));
            AssertPixel(t3, 0, 0, 0, 0, 248, 255);
            AssertPixel(t3, 0, 1, 248, 0, 0, 17);
            // DXT5: alpha 0 = 200, alpha 1 = 100, pixel 0 index 1, others index 0.
            byte[] dxt5 = new byte[16];
            dxt5[0] = 200; dxt5[1] = 100; dxt5[2] = 1;
            Array.Copy(Dxt1Block, 0, dxt5, 8, 8);
            TextureImage t5 = new AllTextureLoader().Read(Save("d5.dds", Dds((int)BMPLoader.BMPCompression.DXT5, dxt5)));
            AssertPixel(t5, 0, 0, 0, 0, 248, 100);
            // Only pixel 0 uses index 1, so pixel (2, 2) keeps alpha 0, which is 200.
            AssertPixel(t5, 2, 2, 248, 0, 0, 200);
        }

        [Fact]
        public void DxtBmpIsDecoded()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // 54 = 14 + 40 header bytes, followed by the single 8-byte block.
            w.Write((ushort)0x4D42); w.Write(54 + 8); w.Write(0); w.Write(54);
            w.Write(40); w.Write(4); w.Write(4); w.Write((ushort)1); w.Write((ushort)16);
            // Compression is set to the DXT1 code, with an image size of 8 bytes; the 16 zero
            // bytes complete the 40-byte header.
            w.Write((int)BMPLoader.BMPCompression.DXT1); w.Write(8); w.Write(new byte[16]);
            w.Write(Dxt1Block);
            TextureImage read = new AllTextureLoader().Read(Save("dxt.bmp", ms.ToArray()));
            Assert.Equal(TextureFormatRead.DXTBMP, read.SourceFormat);
            AssertPixel(read, 0, 0, 0, 0, 248, 255);
        }

        [Fact]
        public void DxtBmpSavedUnderTheMipNameIsKept()
        {
            // DXTBMP writing goes through ImageToolPath, so it is pointed at a tool beside the
            // test binaries.
            new TextureSettings().ImageToolPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "imagetool.exe");
            string file = Path.Combine(dir, "wall.mip");
            new AllTextureWriter().Write(new TextureImage(4, 4, Color.Red), file, TextureFormatWrite.DXTBMP);
            Assert.Equal(TextureFormatRead.DXTBMP, new AllTextureLoader().Read(file).SourceFormat);
        }

        private static byte[] Psd(short compression, byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter w = new BigEndianBinaryWriter(ms, Encoding.ASCII);
            w.Write(Encoding.ASCII.GetBytes("8BPS")); w.Write((short)1); w.Write(new byte[6]);
            // Three 8-bit channels, height 1, width 2; the three zero ints are empty lengths for
            // the sections before the compression field.
            w.Write((short)3); w.Write(1); w.Write(2); w.Write((short)8); w.Write((short)3);
            w.Write(0); w.Write(0); w.Write(0);
            // 0 means raw planes; 1 means PackBits, with a table of per-row byte counts in front.
            w.Write(compression);
            w.Write(data);
            w.Flush();
            return ms.ToArray();
        }

        [Fact]
        public void PsdIsRead()
        {
            // 2 x 1, planes R, G, B; the top row of the file is the top of the texture.
            TextureImage read = new AllTextureLoader().Read(Save("a.psd", Psd(0, new byte[] { 10, 11, 20, 21, 30, 31 })));
            Assert.Equal(TextureFormatRead.PSD, read.SourceFormat);
            AssertPixel(read, 0, 1, 11, 21, 31, 255);
        }

        [Fact]
        public void PsdPackBitsRowsAreDecoded()
        {
            // Row lengths 2, 3, 2: red repeated (0xFF = two of 9), green literal, blue repeated.
            byte[] data = { 0, 2, 0, 3, 0, 2, 0xFF, 9, 1, 4, 5, 0xFF, 6 };
            TextureImage read = new AllTextureLoader().Read(Save("b.psd", Psd(1, data)));
            AssertPixel(read, 0, 0, 9, 4, 6, 255);
            AssertPixel(read, 0, 1, 9, 5, 6, 255);
        }

        [Fact]
        public void R8IndexesThePalette()
        {
            byte[] r8 = new byte[16];
            // Sixteen bytes give a 4 x 4 image, so index 5 is row 1, column 1.
            r8[5] = 77;
            TextureImage read = new AllTextureLoader().Read(Save("a.r8", r8));
            Assert.Equal(TextureFormatRead.R8, read.SourceFormat);
            Assert.Equal(4, read.Size.Width);
            AssertPixel(read, 1, 1, 77, 77, 77, 255);
        }

        [Fact]
        public void UnknownFileGivesNull()
        {
            Assert.Null(new AllTextureLoader().Read(Save("a.txt", new byte[] { 1, 2, 3 })));
        }

        [Fact]
        public void EveryWriteFormatIsAlsoAReadFormat()
        {
            foreach (string name in Enum.GetNames(typeof(TextureFormatWrite)))
            {
                // Enum.Parse throws when a write name has no matching read name, and that fails
                // the test.
                Enum.Parse(typeof(TextureFormatRead), name);
            }
        }

        [Fact]
        public void ExtensionsFollowTheFormat()
        {
            TextureSettings settings = new TextureSettings();
            TextureFormatWrite old = settings.DefaultType;
            settings.DefaultType = TextureFormatWrite.PNG;
            try
            {
                Assert.Equal(".bmp", Path.GetExtension(TexturePath.ConstructTexturePath(dir, "a.png", TextureFormatWrite.DXTBMP)));
                Assert.Equal(".bmp", Path.GetExtension(TexturePath.ConstructTexturePath(dir, "a.png", TextureFormatWrite.bmp_24)));
                Assert.Equal(".rgb", Path.GetExtension(TexturePath.ConstructTexturePath(dir, "a.png", TextureFormatWrite.RGB)));
                // Automatic means the default type, for the name and for the writer.
                string file = TexturePath.ConstructTexturePath(dir, "a.bmp", TextureFormatWrite.Automatic);
                // Automatic swaps the extension for that of the default type, turning a.bmp into
                // a.png.
                Assert.Equal(Path.Combine(dir, "a.png"), file);
                new AllTextureWriter().Write(Sample(true), file, TextureFormatWrite.Automatic);
                Assert.Equal(TextureFormatRead.PNG, new AllTextureLoader().Read(file).SourceFormat);
            }
            finally
            {
                settings.DefaultType = old;
            }
        }

        [Fact]
        public void CombinerPacksAndRotates()
        {
            TextureCombiner combiner = new TextureCombiner(new TextureSize(256, 256));
            PointF scale, offset;
            bool rotated;
            Assert.Equal(0, combiner.AddTexture(new TextureImage(128, 256, Color.Red), new Point(1, 1), out scale, out offset, out rotated));
            // 256 x 64 fits the free 128 x 256 strip only when turned.
            Assert.Equal(0, combiner.AddTexture(new TextureImage(256, 64, Color.Green), new Point(2, 1), out scale, out offset, out rotated));
            Assert.True(rotated);
            // The rotated texture starts at x 128 of 256.
            Assert.Equal(new PointF(0.5f, 0), offset);
            Assert.Equal(new PointF(0.25f, 0.5f), scale);
            // A full sheet starts a new one.
            Assert.Equal(1, combiner.AddTexture(new TextureImage(256, 256, Color.Blue), new Point(1, 1), out scale, out offset, out rotated));
            // A width of 512 cannot fit on a 256-wide sheet, whether turned or not.
            Assert.Equal(-1, combiner.AddTexture(new TextureImage(512, 16, Color.Blue), new Point(1, 1), out scale, out offset, out rotated));
            TextureImage sheet = combiner.TextureImages[0];
            AssertPixel(sheet, 10, 10, 255, 0, 0, 255);
            // Column 150 lies in the rotated green strip, and Color.Green has G 128.
            AssertPixel(sheet, 10, 150, 0, 128, 0, 255);
        }

        [Fact]
        public void SearcherFindsInSearchPathAndEquivalentExtension()
        {
            string model = Path.Combine(dir, "model", "house.mdl");
            Directory.CreateDirectory(Path.Combine(dir, "model", "texture"));
            File.WriteAllBytes(Path.Combine(dir, "model", "texture", "wall.dds"), new byte[1]);
            TextureSettings settings = new TextureSettings();
            string old = settings.TextureSearchPath;
            // The relative entry is taken from the model's folder, so it points back into
            // dir/model/texture.
            settings.TextureSearchPath = "[FSXPATH];..\\model\\texture";
            try
            {
                string wall = Path.Combine(dir, "model", "texture", "wall.dds");
                Assert.Equal(wall, Path.GetFullPath(TextureSearcher.FindTexture("wall.bmp", model)));
                Assert.Equal(wall, TextureSearcher.FindTexture("texture\\wall.dds", model, true));
                // With the third argument true, the .bmp name no longer falls back to the .dds
                // file, while the exact relative name at 399 is still found.
                Assert.Null(TextureSearcher.FindTexture("wall.bmp", model, true));
            }
            finally
            {
                settings.TextureSearchPath = old;
            }
        }

        [Fact]
        public void NormalMapIsSwizzled()
        {
            TextureImage nmap = new TextureImage(1, 1, Color.FromArgb(255, 100, 60, 200));
            // The red input value 100 ends up in alpha.
            AssertPixel(NormalMapCreator.ConvertTextureImage(nmap), 0, 0, 0, 195, 255, 100);
        }
    }
}
