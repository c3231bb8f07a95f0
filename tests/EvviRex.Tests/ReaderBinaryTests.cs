using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectReader;
using EvviRex.Utils;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// The binary formats, each built in the layout its reader parses: a square of two
    /// triangles with one material or texture.
    /// </summary>
    public partial class ReaderTests
    {
        /// <summary>
        /// This is the same GUID as in the GUID converter test. In the FSX BGL it is written twice,
        /// and those two copies link the placement to the model data.
        /// </summary>
        private static readonly Guid ModelGuid = new Guid("6c71fb6f-dccd-11cf-85cc-000026102040");

        private static byte[] Bytes(Action<BinaryWriter> write)
        {
            MemoryStream ms = new MemoryStream();
            // BinaryWriter writes little-endian. With ASCII, Write(string) puts a 7-bit-encoded
            // length before the bytes, so "FSCAD" is written as byte 5 followed by five letters.
            BinaryWriter w = new BinaryWriter(ms, Encoding.ASCII);
            write(w);
            w.Flush();
            return ms.ToArray();
        }

        private static void Words(BinaryWriter w, params int[] words)
        {
            // Each value is cut to 16 bits, so -1 is written as 0xFFFF.
            foreach (int word in words) w.Write((short)word);
        }

        private static void Floats(BinaryWriter w, params float[] values)
        {
            foreach (float f in values) w.Write(f);
        }

        /// <summary>
        /// Pads with zero bytes to a fixed field width. A name longer than the field makes CopyTo
        /// throw.
        /// </summary>
        private static byte[] Name(string s, int length)
        {
            byte[] b = new byte[length];
            Encoding.ASCII.GetBytes(s).CopyTo(b, 0);
            return b;
        }

        /// <summary>
        /// The id must be four ASCII characters. The length counts only the payload, not the id or
        /// the length itself: Chunk("MDLN", Name("house", 8)) is 16 bytes and holds the length 8.
        /// </summary>
        private static byte[] Chunk(string id, params byte[][] parts)
        {
            return Bytes(w =>
            {
                w.Write(Encoding.ASCII.GetBytes(id));
                w.Write(parts.Sum(p => p.Length));
                foreach (byte[] p in parts) w.Write(p);
            });
        }

        private static byte[] Riff(string type, params byte[][] chunks)
        {
            // The form type is part of the RIFF payload, so the RIFF length is 4 plus the total
            // size of the chunks.
            return Chunk("RIFF", new[] { Encoding.ASCII.GetBytes(type) }.Concat(chunks).ToArray());
        }

        /// <summary>
        /// FSX MDL: model GUID and name, a texture, a textured double-sided material, a vertex
        /// buffer with its index list, one scene graph node and one LOD with one part.
        /// </summary>
        private static byte[] MdlX()
        {
            // TEXT, MATE, INDE and VERB sit inside MDLD, and LODE sits inside LODT. The BBOX
            // maximum x of 10 is what the statistics report.
            return Riff("MDLX",
                Chunk("MDLG", ModelGuid.ToByteArray()),
                Chunk("MDLN", Name("house", 8)),
                Chunk("BBOX", Bytes(w => Floats(w, 0, 0, 0, 10, 10, 0))),
                Chunk("MDLD",
                    Chunk("TEXT", Name("brick.dds", 64)),
                    Chunk("MATE", Bytes(w =>
                    {
                        w.Write(2u); w.Write(8u);                  // diffuse texture; double sided
                        for (int i = 0; i < 7; i++) w.Write(0);    // texture indices
                        Floats(w, 0.5f, 0.5f, 0.5f, 1, 0, 0, 0, 1, 8, 1, 1, 1, 0, 32, 0, 1);
                        w.Write(2); w.Write(1); w.Write(8);        // blend One, Zero; alpha test Always
                        Floats(w, 0, 6);
                    })),
                    Chunk("INDE", Bytes(w => Words(w, 0, 1, 2, 0, 2, 3))),
                    Chunk("VERB", Chunk("VERT", Bytes(w => Floats(w,
                        0, 0, 0, 0, 0, -1, 0, 0, 10, 0, 0, 0, 0, -1, 1, 0,
                        10, 10, 0, 0, 0, -1, 1, 1, 0, 10, 0, 0, 0, -1, 0, 1))))),
                Chunk("TRAN", Bytes(w => Floats(w, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1))),
                Chunk("AMAP", Bytes(w => { w.Write(0); w.Write(0); })),
                Chunk("SCEN", Bytes(w => Words(w, -1, -1, -1, 0))),
                Chunk("SGAL", Bytes(w => Words(w, -1))),
                Chunk("LODT", Chunk("LODE", Bytes(w =>
                {
                    // The LOD value that the read part has to carry.
                    w.Write(100);
                    w.Write(Encoding.ASCII.GetBytes("PART"));
                    foreach (int v in new[] { 0, 0, 0, 0, 0, 0, 4, 0, 6, 0 }) w.Write(v);   // scene 0, material 0, buffer 0, 4 vertices, 6 indices
                }))));
        }

        /// <summary>
        /// FS2004 MDL: texture, material and vertex lists and the drawing code, each a BGL
        /// byte-code section.
        /// </summary>
        private static byte[] Mdl9()
        {
            return Riff("MDL9",
                Chunk("TEXT", Bytes(w => { Words(w, 0xB7, 1); w.Write(0); w.Write(0u); w.Write(0u); w.Write(0u); w.Write(1f); w.Write(Name("wall.bmp", 64)); Words(w, 0x22); })),
                Chunk("MATE", Bytes(w => { Words(w, 0xB6, 1); w.Write(0); Floats(w, 0.5f, 0.5f, 0.5f, 1, 1, 1, 1, 1, 0, 0, 0, 1, 0, 0, 0, 1, 8); Words(w, 0x22); })),
                Chunk("VERT", Bytes(w =>
                {
                    // The vertex list opcode with a count of 4; the data must hold exactly 4 × 8
                    // floats.
                    Words(w, 0xB5, 4); w.Write(0);
                    // Each vertex is position, normal, then texture coordinate. The x values from
                    // 0 to 10 give the 10-unit width that is asserted.
                    Floats(w, 0, 0, 0, 0, 0, -1, 0, 0, 10, 0, 0, 0, 0, -1, 1, 0, 10, 10, 0, 0, 0, -1, 1, 1, 0, 10, 0, 0, 0, -1, 0, 1);
                    // Each section ends with the return opcode 0x22.
                    Words(w, 0x22);
                })),
                Chunk("BGL ", Bytes(w =>
                {
                    Words(w, 0xBC); w.Write(0x800);             // begin
                    Words(w, 0xB8, 0, 0);                        // set material 0, texture 0
                    Words(w, 0xB9, 0, 4, 6, 0, 1, 2, 0, 2, 3);   // draw 6 indices of 4 vertices
                    Words(w, 0xBD, 0x22);                        // end, return
                })));
        }

        [Fact]
        public void FsxMdlAndItsStatistics()
        {
            string file = Write("house.mdl", MdlX());
            ObjectModel obj = ReadOne(file);
            Assert.Equal("house", obj.Name);
            Assert.Equal(ModelGuid, obj.GUID);
            Assert.Equal(2, Triangles(obj));
            Material mat = Parts(obj)[0].Material;
            Assert.Equal("brick.dds", mat.Texture.FileName);
            Assert.True(mat.DoubleSided);
            Assert.Equal(100, Parts(obj)[0].LOD);

            // The statistics come from a second, separate read of the same file.
            ObjectStatistics stats = new MDLStatsReader().GetStatistics(file);
            Assert.Equal(FSVersion.FlightSimulatorX, stats.Version);
            Assert.Equal("house", stats.Name);
            Assert.Equal(ModelGuid, stats.GUID);
            Assert.Equal(new[] { "brick.dds" }, stats.TextureList);
            Assert.Equal(10, stats.BoundingBox.max.x);
            StatisticsPart part = stats.LOD.Single().PartList.Single();
            Assert.Equal(2, part.Triangles);
            Assert.Equal("brick.dds", part.Texture);
        }

        [Fact]
        public void Fs2004Mdl9WithLivery()
        {
            // The folder texture.blue next to the model folder is expected to become the livery
            // "BLUE".
            Directory.CreateDirectory(Path.Combine(dir, "texture.blue"));
            Directory.CreateDirectory(Path.Combine(dir, "model"));
            // The byte[] overload of Write creates no folders, so the model folder is created
            // above.
            ObjectModel obj = ReadOne(Write("model/plane.mdl", Mdl9()));
            Assert.Equal("plane", obj.Name);
            Assert.Equal(2, Triangles(obj));
            Assert.Equal("wall.bmp", Parts(obj)[0].Material.Texture.FileName);
            Assert.Contains("BLUE", obj.Liveries);
            BoundingBox box = obj.GetBoundingBox();
            Assert.Equal(10, box.max.x - box.min.x, 6);
        }

        [Fact]
        public void Fs2000Mdl7WithBackwardCall()
        {
            // The code jumps over a routine that it calls afterwards, so the routine's label
            // lies behind the call.
            byte[] code = Bytes(w =>
            {
                Words(w, 0x0D, 32);                                       // 0: jump to 32
                w.Write((short)0x52); w.Write((byte)5); w.Write((byte)0xF0); // 4: surface colour 5
                Words(w, 0x3E, 4, 0, 32767, 0); w.Write(0); Words(w, 0, 1, 2, 3); // 8: facet
                Words(w, 0x22);                                           // 30: return
                Words(w, 0x1A, 0, 4, 0, 0, 0, 10, 0, 0, 10, 0, 10, 0, 0, 10); // 32: points
                // The call offset counts from the call's own position: 4 − 62 = −58 reaches the
                // routine at 4.
                Words(w, 0x23, 4 - 62);                                   // 62: call 4
                Words(w, 0x22, 0x00);                                     // 66: return, end
            });
            // 2 + 4 + 10 = 16 bytes come before the code, so the code starts at byte 16 of the
            // file.
            byte[] file = Bytes(w => { w.Write(Encoding.ASCII.GetBytes("MZ")); Words(w, 0x76, 0x3A); w.Write(new byte[10]); w.Write(code); });
            ObjectModel obj = ReadOne(Write("old.mdl", file));
            Assert.Equal(2, Triangles(obj));
            Color c = Parts(obj)[0].Material.GetColor(Color.colorType.Diffuse);
            Assert.Equal(new[] { 1, 0.25, 0.25 }, new[] { c.r, c.g, c.b });
        }

        /// <summary>
        /// FS2004 section-9 BGL: a 128-byte header whose section 9 offset points at one object
        /// record holding its byte code.
        /// </summary>
        [Fact]
        public void Fs2004Bgl()
        {
            byte[] code = Bytes(w =>
            {
                Words(w, 0x1A, 0, 4, 0, 0, 0, 10, 0, 0, 10, 0, 10, 0, 0, 10);      // points
                // 28 matches the size of this record: the opcode and three words (8 bytes), 4 zero
                // bytes and the 16-byte name.
                Words(w, 0x43, 28, 0, 0); w.Write(new byte[4]); w.Write(Name("roof.bmp", 16)); // load bitmap
                Words(w, 0x20, 4, 0, 32767, 0); w.Write(0);                        // textured facet
                // Four entries, each a point index followed by two texture values, with 255 as the
                // far edge.
                Words(w, 0, 0, 0, 1, 255, 0, 2, 255, 255, 3, 0, 255);
                Words(w, 0x22);
            });
            byte[] file = Bytes(w =>
            {
                Words(w, 1); w.Write(new byte[16]);
                w.Write(0); Words(w, 0, 0);
                // 2 + 16 + 4 + 4 + 15 × 4 + 16 + 24 + 2 = 128 header bytes. The two bytes after
                // the header put the object record at 130, which is the offset given for section
                // 9.
                for (int i = 1; i <= 15; i++) w.Write(i == 9 ? 130 : 0);
                w.Write(new byte[16]); w.Write(new byte[24]); w.Write(new byte[2]);
                w.Write(new byte[2]);                                                // not compressed
                // The 11 bytes before the code count toward the length byte, so the code may be at
                // most 244 bytes (here it is 98). The byte cast would wrap silently above that.
                w.Write((byte)4); w.Write(new byte[9]); w.Write((byte)(11 + code.Length)); w.Write(code);
            });
            ObjectModel obj = ReadOne(Write("scenery.bgl", file));
            Assert.Equal("scenery000", obj.Name);
            Assert.Equal(2, Triangles(obj));
            Assert.Contains("roof.bmp", obj.TextureList);
        }

        /// <summary>
        /// The FSX BGL of the house MDL (texture brick.dds), as a library holds it.
        /// </summary>
        internal static byte[] FsxBglFile()
        {
            byte[] mdl = MdlX();
            return Bytes(w =>
            {
                w.Write((ushort)513); w.Write((ushort)6546); w.Write(0); w.Write(new byte[12]);
                w.Write(2); w.Write(new byte[32]);
                foreach (int v in new[] { 0x25, 0, 1, 96, 0, 0x2B, 0, 1, 176, 0 }) w.Write(v);
                foreach (int v in new[] { 2, 1, 112, 68 }) w.Write(v);                       // 96
                // A tag of 11 and a size of 64 close this record exactly at offset 176.
                Words(w, 11, 64);                                                             // 112
                // (4.5 + 180) × 6 / 360 = 3.075 × 2^28. Even at 180° the value stays below 2^31,
                // and one step of about 2.2e-7° fits within the 5-decimal check.
                w.Write((int)((4.5 + 180) * 6 * Math.Pow(2, 28) / 360));
                // Counted down from 90, so larger values lie further south: 37.75 × 2 / 180 of
                // 2^28.
                w.Write((int)((90 - 52.25) * 2 * Math.Pow(2, 28) / 180));
                // 12500 is read back as 12.5. The 16384 out of a 65536 full turn is the 90°
                // heading that is asserted.
                w.Write(12500); Words(w, 0, 0, 0, 16384, 2); w.Write(new byte[18]);
                // Must equal the GUID in the model data entry; if the two differ, the placement
                // finds no model.
                w.Write(ModelGuid.ToByteArray()); w.Write(1f);
                foreach (int v in new[] { 0, 1, 192, 1 }) w.Write(v);                        // 176
                // 16 + 4 + 4 = 24 bytes of entry header, so the MDL starts at 192 + 24 = 216.
                w.Write(ModelGuid.ToByteArray()); w.Write(24); w.Write(mdl.Length);          // 192
                w.Write(mdl);                                                                 // 216
            });
        }

        /// <summary>
        /// FSX BGL: a placement section (tag 11) and a model data section holding an FSX MDL,
        /// joined by the model's GUID.
        /// </summary>
        [Fact]
        public void FsxBgl()
        {
            ObjectModel obj = ReadOne(Write("objects.bgl", FsxBglFile()));
            Assert.Equal("house", obj.Name);
            Assert.Equal(2, Triangles(obj));
            Assert.Equal(52.25, obj.Placement.Latitude, 5);
            Assert.Equal(4.5, obj.Placement.Longitude, 5);
            Assert.Equal(12.5, obj.Placement.Altitude);
            Assert.Equal(90, obj.Placement.Heading);
        }

        /// <summary>
        /// FSDS .fsc: header, one material, no texture list, one object (LOD from its name) with
        /// one part: four vertices and one textured face.
        /// </summary>
        [Fact]
        public void Fsds()
        {
            // Each face writes this full material record again, so the record layout must stay the
            // same in both places.
            Action<BinaryWriter> material = w => { w.Write(1); w.Write(0); w.Write("paint"); w.Write(0xFF808080u); w.Write(0xFF0000FFu); w.Write(0u); w.Write(0u); w.Write(4.0); };
            Action<BinaryWriter, string> texture = (w, name) =>
            {
                for (int i = 0; i < 4; i++) w.Write(0);
                w.Write(name); w.Write(0); w.Write(0); w.Write("");
                for (int i = 0; i < 6; i++) w.Write(0);
                w.Write(0f); w.Write(0u); w.Write(0); w.Write(0);
            };
            Action<BinaryWriter, double, double> vertex = (w, x, y) => { w.Write(0); w.Write(x); w.Write(y); w.Write(0.0); w.Write(0); };
            byte[] file = Bytes(w =>
            {
                // The length-prefixed magic followed by the version; version 1 is refused by the
                // bad-header theory.
                w.Write("FSCAD"); w.Write(2); w.Write(0);
                w.Write("aircraft"); w.Write("author"); w.Write("mail"); w.Write("date"); w.Write(0.0); w.Write(0); w.Write("");
                w.Write(1); material(w);
                w.Write(0);                                                            // textures
                w.Write(1);                                                            // objects
                w.Write((short)0); w.Write(""); w.Write(""); w.Write(""); w.Write(""); w.Write(0); w.Write(""); w.Write("");
                w.Write(0.0); w.Write((short)0); w.Write(0); w.Write(0); w.Write(0);
                // The LOD comes from the "LOD_50" suffix of the object name.
                w.Write("body LOD_50"); w.Write(0); w.Write(0); w.Write(0);
                w.Write(1);                                                            // parts
                w.Write(0u); for (int i = 0; i < 6; i++) w.Write(0.0); w.Write(0);
                for (int i = 0; i < 6; i++) w.Write(1.0);
                for (int i = 0; i < 5; i++) w.Write(0); w.Write(0.0);
                w.Write("hull"); w.Write(""); w.Write(0u); for (int i = 0; i < 8; i++) w.Write(0);
                w.Write((ushort)0); w.Write(0); w.Write(0); w.Write(""); w.Write(0); w.Write(0);
                w.Write(4); vertex(w, 0, 0); vertex(w, 1, 0); vertex(w, 1, 1); vertex(w, 0, 1);
                w.Write(1);                                                            // faces
                vertex(w, 0, 0); material(w); w.Write(0); w.Write(0.0); w.Write(0); w.Write(0); w.Write(0);
                // One face with four corners, which gives two triangles.
                w.Write(4); foreach (int i in new[] { 0, 1, 2, 3 }) w.Write(i);
                w.Write(0); w.Write(0.0); for (int i = 0; i < 3; i++) w.Write(0.0); w.Write(0.0); w.Write(0.0); w.Write(1.0);
                texture(w, "skin.bmp"); w.Write(0);
                w.Write(4); foreach (int i in new[] { 0, 0, 16384, 0, 16384, 16384, 0, 16384 }) w.Write(i);
                w.Write(0);
                // Seven empty texture records follow the used one, eight in all per face.
                for (int i = 0; i < 7; i++) texture(w, "");
                w.Write(0); w.Write(0); w.Write(0); w.Write(0);                        // bad size, presets, keys, extras
            });
            ObjectModel obj = ReadOne(Write("glider.fsc", file));
            Assert.Equal(2, Triangles(obj));
            ModelPart part = Parts(obj)[0];
            Assert.Equal(50, part.LOD);
            Assert.Equal("skin.bmp", part.Material.Texture.FileName);
            Assert.Equal(1, part.Material.GetColor(Color.colorType.Diffuse).r, 6);
        }

        /// <summary>
        /// OpenFlight: header, texture and material palettes, a vertex palette, and under an
        /// LOD node an object with one double-sided textured face.
        /// </summary>
        [Fact]
        public void OpenFlight()
        {
            MemoryStream ms = new MemoryStream();
            // OpenFlight is big-endian. Every record length includes its own 4-byte opcode and
            // length header: 4 + 58 + 1 + 1 = 64 here.
            BigEndianBinaryWriter w = new BigEndianBinaryWriter(ms, Encoding.ASCII);
            Action<int, int> record = (op, length) => { w.Write((ushort)op); w.Write((ushort)length); };
            record(1, 64); w.Write(new byte[58]); w.Write((byte)0); w.Write(new byte[1]);     // header, metres
            // Opcode 10 pushes a level; each push is matched by one of the four pops (opcode 11)
            // at the end.
            record(10, 4);
            record(64, 216); w.Write(Name("tex/wall.rgb", 200)); w.Write(0); w.Write(new byte[8]);
            record(113, 84); w.Write(0); w.Write(new byte[16]);
            foreach (float f in new float[] { 0.2f, 0.2f, 0.2f, 0, 1, 0, 0, 0, 0, 0, 0, 0 }) w.Write(f);
            // The 0.5 here is the diffuse alpha that is asserted.
            w.Write(new byte[4]); w.Write(0.5f); w.Write(new byte[4]);
            // The palette length covers its own 8-byte header plus four 64-byte vertex records: 8
            // + 256 = 264.
            record(67, 8); w.Write(8 + 4 * 64);
            foreach (double[] v in new[] { new double[] { 0, 0 }, new double[] { 5, 0 }, new double[] { 5, 5 }, new double[] { 0, 5 } })
            {
                record(70, 64); w.Write(new byte[4]); w.Write(v[0]); w.Write(v[1]); w.Write(0.0);
                w.Write(0f); w.Write(0f); w.Write(1f); w.Write((float)v[0] / 5); w.Write((float)v[1] / 5); w.Write(new byte[12]);
            }
            // The 500 switch-in distance is what has to come out as a positive FS LOD.
            record(73, 40); w.Write(new byte[12]); w.Write(500.0); w.Write(0.0); w.Write(new byte[8]);
            record(10, 4);
            record(4, 28); w.Write(new byte[24]);
            record(10, 4);
            // 4 + 14 + 1 + 9 + 2 + 2 + 36 + 4 + 8 = 80.
            record(5, 80); w.Write(new byte[14]); w.Write((byte)1); w.Write(new byte[9]); w.Write((short)0); w.Write((short)0);
            w.Write(new byte[36]); w.Write(-1); w.Write(new byte[8]);
            record(10, 4);
            // Byte offsets into the vertex palette: the first vertex follows the 8-byte palette
            // header, and each next one is 64 bytes further on.
            record(72, 20); foreach (int offset in new[] { 8, 72, 136, 200 }) w.Write(offset);
            for (int i = 0; i < 4; i++) record(11, 4);
            w.Flush();
            ObjectModel obj = ReadOne(Write("tower.flt", ms.ToArray()));
            Assert.Equal(2, Triangles(obj));
            Material mat = Parts(obj)[0].Material;
            Assert.True(mat.DoubleSided);
            // Compared with forward slashes, so either path separator passes.
            Assert.Equal("tex/wall.rgb", mat.Texture.FileName.Replace('\\', '/'));
            Assert.Equal(0.5, mat.GetColor(Color.colorType.Diffuse).a, 6);
            // The switch-in distance becomes an FS LOD value.
            Assert.True(Parts(obj)[0].LOD > 0);
        }
    }
}
