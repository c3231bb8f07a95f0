using System;
using System.IO;
using System.Text;
using EvviRex.Utils;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Tests in one xunit collection never run in parallel, and this class and WriterTests both
    /// change the shared FSSetting values.
    /// </summary>
    [Collection("Settings")]
    public class UtilsTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new instance for each test, so each test gets its own empty folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-utils-" + Guid.NewGuid().ToString("N"));

        public UtilsTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Recursive, so anything a test leaves in the folder goes too.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void BigEndianRoundTrip()
        {
            MemoryStream ms = new MemoryStream();
            BigEndianBinaryWriter w = new BigEndianBinaryWriter(ms, Encoding.ASCII);
            w.Write((short)-2); w.Write((ushort)0x1234); w.Write(-5); w.Write(0x89ABCDEFu); w.Write(1.5f); w.Write(-2.25);
            w.Flush();
            byte[] bytes = ms.ToArray();
            // Big-endian puts the high byte first: -2 as a short is FF FE, and 0x1234 is 12 34.
            Assert.Equal(new byte[] { 0xFF, 0xFE, 0x12, 0x34 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
            BigEndianBinaryReader r = new BigEndianBinaryReader(new MemoryStream(bytes), Encoding.ASCII);
            Assert.Equal(-2, r.ReadInt16());
            Assert.Equal(0x1234, r.ReadUInt16());
            Assert.Equal(-5, r.ReadInt32());
            Assert.Equal(0x89ABCDEFu, r.ReadUInt32());
            Assert.Equal(1.5f, r.ReadSingle());
            Assert.Equal(-2.25, r.ReadDouble());
            // The six values take 2 + 2 + 4 + 4 + 4 + 8 = 24 bytes, which is the whole stream, so
            // one more read must fail.
            Assert.Throws<EndOfStreamException>(() => r.ReadInt16());
        }

        /// <summary>
        /// A chunk is a 4-byte ASCII id, a little-endian Int32 length, then the data. No pad byte
        /// is added, so callers write it after odd lengths.
        /// </summary>
        private static void Chunk(BinaryWriter w, string id, byte[] data)
        {
            w.Write(Encoding.ASCII.GetBytes(id));
            w.Write(data.Length);
            w.Write(data);
        }

        [Fact]
        public void RiffReadEditWriteRoundTrip()
        {
            // RIFF "MDLX" { MDLN "ab\0", pad byte, MDLD { TEXT "t" } }
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // The RIFF size counts everything after the size field: "MDLX" 4 + MDLN (8 + 3) 11 +
            // pad 1 + MDLD (8 + 9) 17 = 33.
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(4 + 11 + 1 + 17);
            w.Write(Encoding.ASCII.GetBytes("MDLX"));
            Chunk(w, "MDLN", Encoding.ASCII.GetBytes("ab\0"));
            // MDLN holds 3 bytes, an odd length, so one zero byte pads it to an even boundary.
            w.Write((byte)0);
            // MDLD holds only the TEXT chunk: 8 header bytes + 1 data byte = 9.
            w.Write(Encoding.ASCII.GetBytes("MDLD")); w.Write(9);
            Chunk(w, "TEXT", new byte[] { 7 });
            string file = Path.Combine(dir, "a.mdl");
            File.WriteAllBytes(file, ms.ToArray());

            RIFFObject mdl = new RIFFObject();
            mdl.Read(file, RIFFFormatInfo.GetFSXFormatInfo());
            // The RIFF section's data is the 4-byte form type.
            Assert.Equal("MDLX", Encoding.ASCII.GetString(mdl.FindChild("RIFF").Data));
            Assert.Equal(new byte[] { 7 }, mdl.FindChild("TEXT").Data);
            Assert.Null(mdl.FindChild("SHAM"));

            // Six bytes is an even length, so the rewritten MDLN needs no pad.
            mdl.FindChild("MDLN").Data = Encoding.ASCII.GetBytes("house\0");
            RIFFSection root = mdl.FindChild("MDLD");
            root.AddChild(new RIFFSection("SHAM", new byte[] { 1, 2 }));
            root.RemoveChild(root.FindChild("TEXT"));
            string copy = Path.Combine(dir, "b.mdl");
            mdl.Write(copy);

            byte[] written = File.ReadAllBytes(copy);
            // The new size is "MDLX" 4 + MDLN (8 + 6) 14 + MDLD (8 + SHAM 8 + 2) 18 = 36.
            Assert.Equal(4 + 14 + 18, BitConverter.ToInt32(written, 4));
            RIFFObject again = new RIFFObject();
            again.Read(copy, RIFFFormatInfo.GetFSXFormatInfo());
            Assert.Equal("house\0", Encoding.ASCII.GetString(again.FindChild("MDLN").Data));
            Assert.Equal(new byte[] { 1, 2 }, again.FindChild("MDLD").FindChild("SHAM").Data);
            Assert.Null(again.FindChild("TEXT"));
        }

        [Fact]
        public void FileLockedWhileHeldOpen()
        {
            FileInfo file = new FileInfo(Path.Combine(dir, "a.txt"));
            // Before the file exists it must not count as locked.
            Assert.False(FileLocked.IsFileLocked(file));
            File.WriteAllText(file.FullName, "x");
            // FileShare.None keeps any other open from succeeding until the handle is disposed.
            using (file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.True(FileLocked.IsFileLocked(file));
            }
            Assert.False(FileLocked.IsFileLocked(file));
        }

        [Fact]
        public void FSSettingPersistsAcrossInstances()
        {
            // Values set on one FSSetting instance are seen by a new one, so the finally block
            // puts the old ones back for other tests and later runs.
            FSSetting first = new FSSetting();
            string oldPath = first.FSXPath;
            FSVersion oldVersion = first.PreferredFSVersion;
            try
            {
                first.FSXPath = dir;
                first.PreferredFSVersion = FSVersion.FS2004;
                FSSetting second = new FSSetting();
                Assert.Equal(dir, second.FSXPath);
                Assert.Equal(FSVersion.FS2004, second.PreferredFSVersion);
            }
            finally
            {
                first.FSXPath = oldPath;
                first.PreferredFSVersion = oldVersion;
            }
        }

        [Fact]
        public void ModelDefLooksUpTheFileInTheSettings()
        {
            FSSetting settings = new FSSetting();
            string old = settings.ModelDefPath;
            Guid guid = Guid.NewGuid();
            string file = Path.Combine(dir, "modeldef.xml");
            // Guid.ToString() gives no braces, so they are added to match the form the file
            // stores.
            File.WriteAllText(file, "<ModelInfo><Animation name=\"gear\" guid=\"{" + guid + "}\" type=\"Sim\" typeParam=\"AutoPlay\" typeParam2=\"gear_pos\" /></ModelInfo>");
            try
            {
                settings.ModelDefPath = Path.Combine(dir, "missing.xml");
                // XMLNotFound is static and follows the current ModelDefPath. A missing file makes
                // every name lookup give "unknown".
                Assert.True(ModelDef.XMLNotFound());
                Assert.Equal("unknown", new ModelDef().FindName(guid));

                settings.ModelDefPath = file;
                ModelDef md = new ModelDef();
                Assert.False(ModelDef.XMLNotFound());
                Assert.Equal("gear", md.FindName(guid));
                Assert.Equal("unknown", md.FindName(Guid.NewGuid()));
                // FindGUID returns the attribute text as stored, braces included.
                Assert.Equal("{" + guid + "}", md.FindGUID("gear"));
                Assert.Equal("Sim", md.FindType("gear"));
                Assert.Equal("AutoPlay", md.FindTypeParam("gear"));
                Assert.Equal("gear_pos", md.FindTypeParam2("gear"));
                // An unknown name gives an empty string here, while an unknown GUID gives
                // "unknown" from FindName.
                Assert.Equal(string.Empty, md.FindType("flaps"));
            }
            finally
            {
                settings.ModelDefPath = old;
            }
        }

        [Fact]
        public void VariablesByOffset()
        {
            FSVariablesInfo vars = FSVariablesInfo.Instance;
            // The offset is parsed as hex with or without "0x" and in either case, so "0x30a" and
            // "30A" find the same entry.
            Assert.Equal(305, vars.GetTimeFromOffset("0x30a"));
            Assert.Equal(360, vars.GetEndAngleFromOffset("30A"));
            // An offset with no entry gives 0, not an exception.
            Assert.Equal(0, vars.GetTimeFromOffset("400"));
            Assert.Null(vars.GetNameFromGuid(Guid.NewGuid()));
        }
    }
}
