/*
 * Parses a RIFF-structured MDLX model stream into one ObjectModel by walking tagged sections in
 * sequence and filling lists, maps and dictionaries held in fields. ReadMDL copies the outer RIFF
 * chunk into an in-memory reader. A switch then hands each tag to a Read method that consumes its
 * payload, skips it by length, or descends into it by reading only its header bytes. Order
 * matters: TEXT before MATE, and MATE, VERT and INDE before LODE, because later sections index
 * into earlier ones. After all sections are read, PostProcessSceneGraph hangs parts, attachments,
 * platforms, transforms and animations onto nodes rebuilt from SCEN, AMAP and SGAL. A shadow model
 * is read by a nested instance over a synthesized RIFF header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.ObjectEditor;
using EvviRex.Interfaces;
using Color = EvviRex.ObjectModel3D.Color;

namespace EvviRex.ObjectReader
{
    /// <summary>
    /// Reads MDLX files into a list of ObjectModel.
    /// </summary>
    public class MDLXReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// Reader over the in-memory copy of the current RIFF chunk body; every section reader
        /// consumes from it, so each must leave the position at the next tag header.
        /// </summary>
        BinaryReader binReader;
        /// <summary>
        /// Source the RIFF chunk is copied from: the opened file in Read, or the caller's stream in
        /// ReadStream.
        /// </summary>
        BinaryReader mdlReader;
        /// <summary>
        /// Tag table consulted only for tags that have no case of their own in ReadMDL's switch.
        /// </summary>
        Dictionary<string, RIFFSectionInfo> sectionInfoDict;
        /// <summary>
        /// One vertex list per VERT section, in file order; a LODE part's buffer reference is an
        /// index into this outer list.
        /// </summary>
        List<List<Vertex>> vertexBuffer;
        /// <summary>
        /// Indices from the latest INDE section; LODE adds a part's vertex offset to each before
        /// looking up a vertex.
        /// </summary>
        List<int> indexList;
        List<String> textureList;
        List<Material> materialList;
        /// <summary>
        /// Parts in LODE order; partSceneRefList holds, at the same index, the scene graph node
        /// each part belongs to.
        /// </summary>
        List<SceneGraphNode> partList;
        List<int> partSceneRefList;
        List<Transformation> transformationList;
        /// <summary>
        /// Animations grouped by the scene graph reference read in XANS; PostProcessSceneGraph
        /// looks them up with values taken from animMap.
        /// </summary>
        Dictionary<int, List<Animation>> animationList;
        /// <summary>
        /// One entry per scene graph node: a TRAN index, or -1 for no transform.
        /// </summary>
        List<int> transMap;
        /// <summary>
        /// One entry per scene graph node: a key into animationList, or -1 for no animation.
        /// </summary>
        List<int> animMap;
        /// <summary>
        /// One entry per scene graph node: index of its child node, or -1.
        /// </summary>
        List<int> childMap;
        /// <summary>
        /// One entry per scene graph node: index of its peer node, or -1.
        /// </summary>
        List<int> peerMap;
        /// <summary>
        /// Platform objects mapped to the scene graph node they attach to.
        /// </summary>
        Dictionary<AttachedPlatform, int> platformSceneGraphDict;
        ObjectModel obj;
        /// <summary>
        /// Set by ReadXANI and read by ReadXANS to name every animation of that stream.
        /// </summary>
        Guid currentAnimationStreamGuid;
        /// <summary>
        /// Animation that ReadXANK appends keys to; each XANS record replaces it.
        /// </summary>
        Animation currentAnimation;
        /// <summary>
        /// Created when a REFL tag is met and filled by REFP; maps a scene graph node index to an
        /// attach point name.
        /// </summary>
        Dictionary<int, String> refpSceneDict;
        /// <summary>
        /// Attach point names mapped to library objects or effects from the most recent ATTO
        /// section.
        /// </summary>
        Dictionary<string, AttachedObject> attoDict;
        CrashTree crashTree;

        /// <summary>
        /// Various flags designating different settings for materials.
        /// </summary>
        [Flags]
        private enum MaterialFlags : uint
        {
            /// <summary>
            /// ReadMATE tests each bit with (flags &amp; X) == X. No member has 0x02000000, so that
            /// bit of the file value has no effect on the material.
            /// </summary>
            IsSpecular = 0x00000001,
            HasDiffuseTexture = 0X00000002,
            HasBumpmapTexture = 0x00000004,
            HasSpecularTexture = 0x00000008,
            HasDetailTexture = 0x00000010,
            HasReflectionTexture = 0x00000020,
            UseGlobalEnvironmentMap = 0x00000040,
            HasEmissiveTexture = 0x00000080,
            HasFresnelRampTexture_Reflection = 0x00000100,
            HasFresnelRampTexture_Diffuse = 0x00000200,
            HasFresnelRampTexture_Specular = 0x00000400,
            ApplyOffsetToPrecipitation = 0X00000800,
            TakeIntoAccountPrecipitation = 0X00001000,
            BlendEnvironmentByInverseDiffuseAlpha = 0x00002000, // Don't know
            BlendEnvironmentBySpecularAlpha = 0x00004000, // Don't know
            AssumeVerticalNormal = 0x00008000,
            ZWriteAlpha = 0X00010000,
            NoZWrite = 0x00020000,
            BloomMaterialByCopying = 0x00040000,
            BloomMaterialModulatingByAlpha = 0x00080000,
            VolumeShadow = 0x00100000,
            NoShadow = 0x00200000,
            ZTestAlpha = 0x00400000,
            EmissiveMode_Blend = 0x00800000,
            SetFinalAlphaValueAtRenderTime = 0x01000000,
            SkinnedMesh = 0x04000000,
            AllowSpecularBloom = 0x08000000,
            AllowEmissiveBloom = 0x10000000,
            BlendDiffuseByDiffuseAlpha = 0x20000000,
            BlendDiffuseByInverseSpecularAlpha = 0x40000000,
            PrelitVertices = 0x80000000,
        }

        /// <summary>
        /// Second set of material flags.
        /// </summary>
        [Flags]
        private enum MaterialFlags2 : uint
        {
            /// <summary>
            /// The first four bits set material booleans directly. ReadMATE checks the emissive
            /// mode bits in a fixed order after MaterialFlags.EmissiveMode_Blend, and the first
            /// match wins.
            /// </summary>
            BlendConstant = 0x00000001, 
            ForceTextureAddressWrap = 0x00000002,
            ForceTextureAddressClamp = 0x00000004,
            DoubleSided = 0x00000008,
            EmissiveMode_AdditiveNightOnlyUserControlled = 0x00000010, // Unsure
            EmissiveMode_BlendUserControlled = 0x00000020,
            EmissiveMode_MultiplyBlend = 0x00000040,
            EmissiveMode_MultiplyBlendUserControlled = 0x00000080,
            EmissiveMode_Additive = 0x00000100,
            EmissiveMode_AdditiveUserControlled = 0x00000200,
        }

        #region Interface implementation

        public event EventLogMessage EventLogMessage;
        public event ProgressMessage ProgressMessage;

        /// <summary>
        /// Raised only when a handler is attached; the source text is always "MDLXReader" and the
        /// timestamp is local time.
        /// </summary>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
            {
                EventLogMessage(message, "MDLXReader", DateTime.Now, level);
            }
        }

        /// <summary>
        /// Progress is a fraction from 0 to 1. Read sends 0 and 1 around the whole read, and
        /// ReadMDL sends a value for each tag.
        /// </summary>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
            {
                ProgressMessage(progress, "Reading MDLX");
            }
        }

        #endregion

        public MDLXReader()
        {
            // Register hints for RIFF data, so we can skip unwanted sections.
            // Default is HasData = FALSE, UpdateOffset = 0
            sectionInfoDict = new Dictionary<string, RIFFSectionInfo>();
            // ReadMDL's default branch uses these entries. A tag whose entry has HasChild false is
            // skipped by its declared length; otherwise only DataLength bytes are consumed, and
            // the next loop pass reads the first child tag. Tags with their own case in the
            // switch, such as XANI or XANS, never reach this lookup.
            sectionInfoDict.Add("RIFF", new RIFFSectionInfo(true, 0));
            sectionInfoDict.Add("MDLH", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("MDLG", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("MDLN", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("SMAP", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("PARA", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("CRAS", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("BBOX", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("RADI", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("MDLD", new RIFFSectionInfo(true, 0));
            sectionInfoDict.Add("TEXT", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("MATE", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("INDE", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("VERB", new RIFFSectionInfo(true, 0));
            sectionInfoDict.Add("VERT", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("TANS", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("BMAP", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("SKIN", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("TRAN", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("IKJC", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("VISL", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("MREC", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("MREI", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("AMAP", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("SCEN", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("SGAL", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("SGVL", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("SGJC", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("SGBR", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("LODT", new RIFFSectionInfo(true, 0));
            sectionInfoDict.Add("LODE", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("ANIB", new RIFFSectionInfo(true, 8));
            sectionInfoDict.Add("SHAM", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("XANH", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("XANL", new RIFFSectionInfo(true, 0));
            sectionInfoDict.Add("XANI", new RIFFSectionInfo(true, 45));
            sectionInfoDict.Add("XAPS", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("XAPC", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("XANS", new RIFFSectionInfo(true, 12));
            sectionInfoDict.Add("XANK", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("REFL", new RIFFSectionInfo(true, 0));
            sectionInfoDict.Add("REFP", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("ATTO", new RIFFSectionInfo(false, 0));
            sectionInfoDict.Add("PLAL", new RIFFSectionInfo(true, 0));
            sectionInfoDict.Add("PLAT", new RIFFSectionInfo(false, 0));

            // Every instance registers with the shared event distributor, including the nested
            // readers that ReadSHAM creates; the finalizer undoes the registration.
            EventDistributor.Instance.RegisterComponent(this);
        }

        ~MDLXReader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// This reader can read MDL
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            return new string[] { "MDL" };
        }

        /// <summary>
        /// This reader can read FSX MDL
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            return new string[] { "FSX MDL object" };
        }

        public bool CanRead(string filename)
        {
            // The name test is a case-insensitive substring match, so any path containing ".mdl"
            // goes on to the content check; other names return false without opening the file.
            if (filename.ToLower().Contains(".mdl"))
            {
                // Check if file is of type MDLX
                binReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);
                // The format tag sits at byte offset 8, after the four-byte RIFF tag and the
                // four-byte chunk length. A file shorter than 12 bytes yields fewer than four
                // characters and fails the comparison.
                binReader.BaseStream.Position = 8;
                String format = new String(binReader.ReadChars(4));
                binReader.Close();

                if (format == "MDLX")
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;

        }

        /// <summary>
        /// Validate if a stream contains data that can be processed.
        /// This can be used if InnerFile has no format information available
        /// </summary>
        public bool ValidateStream(BinaryReader read)
        {
            // The caller's reader is kept in the field, and its position is restored afterwards so
            // the same reader can then be passed to ReadStream.
            binReader = read;

            // Check if file is of type MDLX
            long savedPos = binReader.BaseStream.Position;
            // The offset is relative to the current position, so a stream may hold an MDLX block
            // that does not start at byte 0.
            binReader.BaseStream.Position += 8;
            String format = new String(binReader.ReadChars(4));
            binReader.BaseStream.Position = savedPos;

            if (format == "MDLX")
            {
                return true;
            }
            else
                return false;
        }

        #region Reading

        /// <summary>
        /// Closes the section reader and drops the per-read collections. ReadMDL recreates the ones
        /// it resets, and the section readers recreate the others when their tags appear.
        /// </summary>
        public void CleanUp()
        {
            if (binReader != null)
            {
                binReader.Close();
            }

            binReader = null;
            vertexBuffer = null;
            indexList = null;
            materialList = null;
            textureList = null;
            partList = null;
            transformationList = null;
            animationList = null;
            transMap = null;
            animMap = null;
            childMap = null;
            peerMap = null;
            obj = null;
            refpSceneDict = null;
            attoDict = null;
            crashTree = null;
        }

        /// <summary>
        /// len bounds ReadMDL's tag loop; ReadSHAM passes the length of the shadow payload.
        /// </summary>
        public ObjectModel ReadStream(BinaryReader read, UInt32 len)
        {
            mdlReader = read;

            return ReadMDL(len);
        }

        /// <summary>
        /// Returns null when the header is not RIFF with format MDLX, or when an unknown tag
        /// carries a length that cannot fit. Otherwise it returns the model after the scene graph
        /// pass.
        /// </summary>
        private ObjectModel ReadMDL(long len)
        {
            obj = new ObjectModel();

            // Only these five are reset on every call. The remaining collections are replaced when
            // their sections are read, so a stream lacking a section leaves that field as it was
            // before.
            vertexBuffer = new List<List<Vertex>>();
            animationList = new Dictionary<int, List<Animation>>();
            partList = new List<SceneGraphNode>();
            partSceneRefList = new List<int>();
            platformSceneGraphDict = new Dictionary<AttachedPlatform, int>();

            string section;
            ObjectReaderSetting settings = new ObjectReaderSetting();

            // Get to the next section
            section = new string(mdlReader.ReadChars(4));
            Int32 sectionLength = mdlReader.ReadInt32();
            binReader = new BinaryReader(new MemoryStream(mdlReader.ReadBytes(Available(mdlReader, sectionLength))));
            String format = new String(binReader.ReadChars(4));

            // Check if the file is of type MDLX
            if (section == "RIFF" && format == "MDLX")
            {
                // Positions here are within the chunk body. The remaining-bytes check after each
                // tag read also ends the loop when fewer than four bytes are left.
                while (binReader.BaseStream.Position < len)
                {
                    // Skip padding
                    while (binReader.PeekChar() == (char)0)
                        binReader.BaseStream.Position++;

                    // Get to the next section
                    section = new String(binReader.ReadChars(4));
                    if ((binReader.BaseStream.Length - binReader.BaseStream.Position) < 4) break;
                    Int32 length = binReader.ReadInt32();

                    // Kind of debug message
                    if (settings.DebugMode)
                    {
                        RaiseLogEvent("Found section " + section, EventLogLevel.Information);
                    }

                    // Perform progress event
                    RaiseProgressEvent((double)binReader.BaseStream.Position / (double)binReader.BaseStream.Length);

                    switch (section)
                    {
                        // General data
                        case "MDLG":
                            // Guid(byte[]) requires exactly 16 bytes, so this section's length has
                            // to be 16.
                            obj.GUID = new Guid(binReader.ReadBytes(Available(binReader, length)));
                            break;

                        case "MDLN":
                            // The name field is padded with NUL characters, and these are trimmed
                            // off the end.
                            obj.Name = new string(binReader.ReadChars(Available(binReader, length)));
                            obj.Name = obj.Name.TrimEnd(new char[] { '\0' });
                            break;

                        case "CRAS":
                            ReadCRAS();
                            break;

                        // Materials and textures are part of the MDLD group
                        case "TEXT":
                            // Texture names are fixed 64-byte records, so a 192-byte section gives
                            // three names.
                            ReadTEXT((length) / 64);
                            break;

                        case "MATE":
                            // Each material record is 120 bytes: two flag words, seven texture
                            // indices, two RGBA colors, eight floats, three enum integers and two
                            // more floats.
                            ReadMATE(length / 120);
                            break;

                        // Vertices and indices are part of the MDLD group
                        case "VERT": ReadVERT(length / 32);
                            break;

                        // Indices are 16-bit, so the count is half the byte length.
                        case "INDE": ReadINDE(length / 2);
                            break;

                        // Part information is part of LODT group
                        case "LODE": ReadLODE((length - 4) / 44);
                            break;

                        // Transformations are part of the TRAN group
                        case "TRAN": ReadTRAN(length / 64);
                            break;

                        // Maps are group independent
                        case "AMAP": ReadAMAP(length / 8);
                            break;

                        // Each scene graph node is four 16-bit values.
                        case "SCEN": ReadSCEN(length / 8);
                            break;

                        // SGAL, SGVL, SGJC and SGBR each hold one 16-bit value per entry.
                        case "SGAL": ReadSGAL(length / 2);
                            break;

                        case "SGVL": ReadSGVL(length / 2);
                            break;

                        case "SGJC": ReadSGJC(length / 2);
                            break;

                        case "SGBR": ReadSGBR(length / 2);
                            break;

                        // Animation information is part of the ANIB group
                        case "XANH": // Animation header
                            // Only the first four bytes of the header are consumed, whatever
                            // length it declares.
                            float frameCount = binReader.ReadSingle();
                            break;

                        case "XANI":
                            // ReadXANI reads its XANS, XAPS and XAPC children itself and returns
                            // positioned at the end of its declared length.
                            ReadXANI(length);
                            break;

                        // Referenced objects
                        case "REFL":
                            // Referenced parts list
                            refpSceneDict = new Dictionary<int, string>();
                            break;

                        case "REFP":
                            ReadREFP();
                            break;

                        case "ATTO":
                            ReadATTO(length);
                            break;

                        case "PLAT":
                            ReadPLAT();
                            break;
                        
                        case "SHAM":
                            // The shadow model is a nested MDLD block parsed by a separate reader
                            // instance.
                            ReadSHAM(length);
                            break;

                        default:
                            RIFFSectionInfo sectionInfo;
                            // Check if it is a known section
                            if (sectionInfoDict.TryGetValue(section, out sectionInfo))
                            {
                                // Section found, check if it has child sections
                                if (!sectionInfo.HasChild)
                                {
                                    if (length > 0)
                                    {
                                        binReader.BaseStream.Position += Available(binReader, length);
                                    }
                                }
                                else
                                {
                                    // Descend into child section, don't read super-section data since we don't need it.
                                    // If there is any data maybe it has to be saved.
                                    byte[] buffer = new byte[sectionInfo.DataLength];
                                    // Only the container's own header bytes are consumed; the next
                                    // loop pass reads the first child tag.
                                    binReader.Read(buffer, 0, sectionInfo.DataLength);
                                }
                            }
                            else
                            {
                                // Log
                                RaiseLogEvent("Unsupported RIFF section: " + section, EventLogLevel.Warning);

                                // Skip unknown section if we can and length is not insane (e.g. read error)
                                if (length > 0 && length < (binReader.BaseStream.Length - binReader.BaseStream.Position))
                                {
                                    byte[] buffer = new byte[length];
                                    binReader.Read(buffer, 0, length);
                                }
                                else
                                {
                                    // We are lost, there is no way to find more sections
                                    binReader.Close();
                                    mdlReader.Close();
                                    return null;
                                }
                            }
                            break;
                    }
                }

                // Process scenegraph and store information
                PostProcessSceneGraph();

                obj.OptimizeSceneGraph();

                return obj;
            }
            else
            {
                RaiseLogEvent("This is not a supported MDL file, file is of type " + format, EventLogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Limits a count read from the file to the number of bytes left in the stream.
        /// </summary>
        private static int Available(BinaryReader reader, int count)
        {
            // Example: for a 100-byte stream at position 90 and a count of 64, the result is 10. A
            // count within range is returned as is. A negative count is also returned unchanged,
            // which is why callers such as the known-section skip check length > 0 first.
            long remaining = Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
            return count > remaining ? (int)remaining : count;
        }

        /// <summary>
        /// Wraps the payload in a synthetic header so ReadStream can parse it like a file: RIFF,
        /// length + 12, MDLX, MDLD, length, then the bytes. The nested ReadMDL copies length + 12
        /// bytes, finds MDLX, meets MDLD in its default branch and reads the children that follow.
        /// </summary>
        private void ReadSHAM(int length)
        {
            // Copy data into new binreader
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                writer.Write("RIFF".ToCharArray());
                // The 12 covers the MDLX tag plus the MDLD tag and its length field, which sit
                // inside the RIFF body ahead of the payload.
                writer.Write(length + 12);
                writer.Write("MDLX".ToCharArray());
                writer.Write("MDLD".ToCharArray());
                writer.Write(length);
                // Clamped to the bytes left in this body, so a truncated section gives a shorter
                // payload while the header still states the full length.
                byte[] data = binReader.ReadBytes(Available(binReader, length));
                stream.Write(data, 0, data.Length);
                BinaryReader reader = new BinaryReader(stream);
                // Rewinds so the nested reader starts at the RIFF tag.
                reader.BaseStream.Position = 0;

                // Process using MDLXReader
                MDLXReader shadowReader = new MDLXReader();
                // The nested scene graph pass indexes the SCEN, AMAP and SGAL maps, so the shadow
                // payload must contain those sections.
                ObjectModel shadow = shadowReader.ReadStream(reader, Convert.ToUInt32(length));
                obj.ShadowModel = shadow;
            }
        }

        /// <summary>
        /// Reads a fixed header, then numNodes records of eight 32-bit values each.
        /// PostProcessSceneGraph attaches the resulting tree to the model.
        /// </summary>
        private void ReadCRAS()
        {
            crashTree = new CrashTree();
            crashTree.AddTransformToFSAxes();
            // Unknowns
            binReader.ReadInt32();
            binReader.ReadInt32();
            crashTree.Position = new Vector3d(
                binReader.ReadSingle(),
                binReader.ReadSingle(),
                binReader.ReadSingle());
            crashTree.Size = new Vector3d(
                binReader.ReadSingle(),
                binReader.ReadSingle(),
                binReader.ReadSingle());
            int numNodes = binReader.ReadInt32();
            for (int i = 0; i < numNodes; i++)
            {
                crashTree.AddNode(
                    binReader.ReadInt32(),
                    binReader.ReadInt32(),
                    binReader.ReadInt32(),
                    binReader.ReadInt32(),
                    binReader.ReadInt32(),
                    binReader.ReadInt32(),
                    binReader.ReadInt32(),
                    binReader.ReadInt32());
            }
        }

        /// <summary>
        /// Reads a platform type, a scene graph node index and a ring of vertices, then stores the
        /// triangles of that polygon. PostProcessSceneGraph attaches the platform to its node.
        /// </summary>
        private void ReadPLAT()
        {
            int platformType = binReader.ReadInt32();
            // Scenegraph reference
            int sgref = binReader.ReadInt32();
            int numVert = binReader.ReadInt32();
            Polygon p = new Polygon();
            for (int i = 0; i < numVert; i++)
            {
                p.AddVertex(new Vertex(
                    binReader.ReadSingle(),
                    binReader.ReadSingle(),
                    binReader.ReadSingle())
                    );
            }
            p.SetNormal(AutoNormalOptions.ToleranceAngle, false);
            AttachedPlatform attPlatform = new AttachedPlatform(true);
            // Names are numbered in arrival order with two digits: the first platform is
            // platform00 and the eleventh is platform10.
            attPlatform.AttachPointName = "platform" + platformSceneGraphDict.Count.ToString("00");
            attPlatform.PlatformType = (AttachedPlatform.EPlatformType)platformType;
            attPlatform.TriangleList.AddRange(Triangulator.TriangulatePolygon(p));

            // The platform object itself is the key, so several platforms may share one scene
            // graph node.
            platformSceneGraphDict.Add(attPlatform, sgref);
        }

        /// <summary>
        /// Reads attachment records until the declared length is consumed. Each record has a
        /// 28-byte prefix, of which the type, record length and name offset are used, then a
        /// payload, then 4 trailing bytes.
        /// </summary>
        private void ReadATTO(int length)
        {
            // A new dictionary is made for each ATTO section, so names from an earlier ATTO
            // section are no longer reachable.
            attoDict = new Dictionary<string, AttachedObject>();
            long end = binReader.BaseStream.Position + length;
            while (binReader.BaseStream.Position < end)
            {
                // Unknown
                binReader.BaseStream.Position += 4;
                int type = binReader.ReadUInt16();
                int recordLength = binReader.ReadUInt16();
                int offset = binReader.ReadUInt16();
                // Unknown
                binReader.BaseStream.Position += 18;
                // Type 2 is a library object: a 16-byte GUID, a scale and a name of recordLength -
                // offset characters. Example: recordLength 64 and offset 44 give a 20-character
                // name.
                if (type == 2)
                {
                    AttachedLibraryObject attLibObj = new AttachedLibraryObject();
                    int nameLength = recordLength - offset;
                    attLibObj.GUID = new Guid(binReader.ReadBytes(16));
                    attLibObj.Scale = binReader.ReadSingle();
                    string name = new string(binReader.ReadChars(nameLength)).Trim('\0');
                    attLibObj.AttachPointName = name;
                    // The first record with a given name is kept; later ones are logged and
                    // dropped.
                    if (!attoDict.ContainsKey(name))
                    {
                        attoDict.Add(name, attLibObj);
                    }
                    else
                    {
                        RaiseLogEvent("Attachpoint with duplicate name found, this one skipped: " + name, EventLogLevel.Warning);
                    }
                }
                else if (type == 4)
                {
                    AttachedEffect attEffect = new AttachedEffect();
                    int nameLength = recordLength - offset;
                    // Parameters fill the span between the fixed 24 bytes and the name offset.
                    // Example: recordLength 60 and offset 40 give nameLength 20 and paramsLength
                    // 60 - 20 - 24 = 16.
                    int paramsLength = recordLength - nameLength - 24; // 24 byte fixed size part of the record
                    string effectParam = new string(binReader.ReadChars(paramsLength)).Trim('\0');
                    string attachPointName = new string(binReader.ReadChars(nameLength)).Trim('\0');
                    // First string is effect name, second string are parameters
                    string[] splitParam = effectParam.Split(new char[] {'\0'}, StringSplitOptions.RemoveEmptyEntries);
                    if (splitParam.Length > 0)
                        attEffect.EffectName = splitParam[0];
                    if (splitParam.Length > 1)
                        attEffect.EffectParameters = splitParam[1];
                    else
                        attEffect.EffectParameters = "0";

                    attEffect.AttachPointName = attachPointName;
                    if (!attoDict.ContainsKey(attachPointName))
                    {
                        attoDict.Add(attachPointName, attEffect);
                    }
                    else
                    {
                        RaiseLogEvent("Attachpoint with duplicate name found, this one skipped: " + attachPointName, EventLogLevel.Warning);
                    }
                }
                else
                {
                    // Other record types are skipped by their payload size, which is recordLength
                    // minus the 24-byte fixed part.
                    binReader.BaseStream.Position += recordLength - 24;
                }

                // Unknown
                binReader.BaseStream.Position += 4;
            }
        }

        /// <summary>
        /// Binds a scene graph node index to an attach point name; Dictionary.Add throws if the
        /// same index appears twice.
        /// </summary>
        private void ReadREFP()
        {
            int index = binReader.ReadInt32();
            int nameLength = binReader.ReadInt32();
            string name = new string(binReader.ReadChars(Available(binReader, nameLength))).Trim('\0');

            refpSceneDict.Add(index, name);
        }

        /// <summary>
        /// Returns a list holding the model, or an empty list when ReadMDL returns null.
        /// </summary>
        public List<ObjectModel> Read(string filename)
        {
            RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
            RaiseProgressEvent(0);

            // Prepare data streams
            mdlReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read), Encoding.ASCII);

            // Read first modelData section, recursion will read the rest
            ObjectModel objModel = ReadMDL(mdlReader.BaseStream.Length);

            // Release resources
            binReader.Close();
            mdlReader.Close();

            List<ObjectModel> objList = new List<ObjectModel>();

            if (objModel != null)
            {
                // The path is recorded only when a model was produced.
                objModel.FilePath = filename;
                objList.Add(objModel);
            }

            RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
            RaiseProgressEvent(1);


            return objList;
        }

        /// <summary>
        /// Needs materialList, vertexBuffer and indexList from earlier MATE, VERT and INDE
        /// sections. Each PART record becomes a ModelPart whose triangles are expanded out of those
        /// shared buffers.
        /// </summary>
        private void ReadLODE(int count)
        {
            // Fade distance
            int fadeDistance = binReader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                String chunkmarker = new string(binReader.ReadChars(4));

                if (chunkmarker == "PART")
                {
                    ModelPart part = new ModelPart();
                    partList.Add(part);

                    // Skip numbers that are related to part instances (count is always one)
                    binReader.ReadInt32();
                    binReader.ReadInt32();
                    // Scenegraph reference 1
                    int sgref = binReader.ReadInt32();
                    // Material reference
                    int matref = binReader.ReadInt32();

                    // An index outside materialList throws, so MATE must precede LODE.
                    part.Material = materialList[matref];
                    // Combined vertex buffer reference
                    int vbref = binReader.ReadInt32();
                    // Vertex offset
                    int vertOffset = binReader.ReadInt32();
                    // Unknown
                    binReader.ReadInt32();
                    // Index start
                    int indexStart = binReader.ReadInt32();
                    // Index count
                    int indexCount = binReader.ReadInt32();
                    // Skip number that is related to part sharing
                    binReader.ReadInt32();

                    part.LOD = fadeDistance;

                    // Kept at the same index as partList so PostProcessSceneGraph can pair each
                    // part with its node.
                    partSceneRefList.Add(sgref);

                    // To build the part geometry we use the combined vertex buffer and the index list.
                    // The index list contains indexCount indices starting at indexStart; each index
                    // is relative to vertOffset within the vertex buffer vbref.
                    for (int j = indexStart; j < indexStart + indexCount; j += 3)
                    {
                        Triangle tri = new Triangle();

                        for (int k = 0; k < 3; k++)
                        {
                            tri.Vertices[k] = vertexBuffer[vbref][indexList[j + k] + vertOffset];
                        }
                        tri.Flip();
                        part.TriangleList.Add(tri);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one keyframe: a key type byte, a time and three floats, plus a fourth float for
        /// type 4. Any bytes beyond that within the declared length are skipped. Needs
        /// currentAnimation, which ReadXANS sets.
        /// </summary>
        private void ReadXANK(int length)
        {
            // Type of key
            int keyType = binReader.ReadByte();

            // Time
            float time = binReader.ReadSingle();

            // Key values
            float x = binReader.ReadSingle();
            float y = binReader.ReadSingle();
            float z = binReader.ReadSingle();

            if (keyType == 4)
            {
                float w = binReader.ReadSingle();

                AnimationKey key = new AnimationKey(time, x, y, z, w);
                currentAnimation.AddKey(key);

                // 21 bytes is 1 type byte, 4 bytes of time and 16 bytes for four floats.
                if (length > 21)
                {
                    // Unknowns
                    byte[] buffer = binReader.ReadBytes(Available(binReader, length - 21));
                }
            }
            else
            {
                AnimationKey key = new AnimationKey(time, x, y, z);
                currentAnimation.AddKey(key);
                // 17 bytes is 1 type byte, 4 bytes of time and 12 bytes for three floats.
                if (length > 17)
                {
                    // Unknowns
                    byte[] buffer = binReader.ReadBytes(Available(binReader, length - 17));
                }
            }
        }

        /// <summary>
        /// Reads 12 header bytes, creates an animation named through the stream GUID, then consumes
        /// the XANK keyframes that follow.
        /// </summary>
        private void ReadXANS()
        {
            binReader.ReadInt32(); // Unknown
            int scenegraphRef = binReader.ReadInt32(); // Scenegraph reference
            binReader.ReadSingle(); // Unknown

            currentAnimation = new Animation();
            ModelDef modelDef = new ModelDef();
            // A lookup result of "unknown" is only logged; the animation is still kept.
            currentAnimation.Name = modelDef.FindName(currentAnimationStreamGuid);

            if (currentAnimation.Name == "unknown")
            {
                RaiseLogEvent(string.Format("Animation {0} could not be found in modeldef.xml", currentAnimationStreamGuid), EventLogLevel.Warning);
            }

            // Animations are grouped by scene graph reference, so several XANS records for one
            // reference add to the same list.
            if (animationList.ContainsKey(scenegraphRef))
            {
                animationList[scenegraphRef].Add(currentAnimation);
            }
            else
            {
                List<Animation> animList = new List<Animation>();
                animList.Add(currentAnimation);
                animationList.Add(scenegraphRef, animList);
            }

            string section = new string(binReader.ReadChars(4));
            int length = binReader.ReadInt32();

            bool done = false;
            // Stops at the first tag other than XANK, or when 8 or fewer bytes remain, in which
            // case no further header is read.
            while (!done && section == "XANK")
            {
                ReadXANK(length); // XANK - keyframe

                if ((binReader.BaseStream.Length - binReader.BaseStream.Position) > 8)
                {
                    section = new String(binReader.ReadChars(4));
                    length = binReader.ReadInt32();
                }
                else
                {
                    done = true;
                }
            }

            // Back up to unread section header
            if (!done)
                binReader.BaseStream.Position -= 8;
        }

        /// <summary>
        /// Reads the stream header and sets the GUID that ReadXANS uses, then handles the child
        /// sections. On return, the position is always the start position plus length.
        /// </summary>
        private void ReadXANI(int length)
        {
            long endPos = binReader.BaseStream.Position + length;

            Guid guid = new Guid(binReader.ReadBytes(16));
            float fps = binReader.ReadSingle();

            // I've also seen nonesense like "linspiral(?)" and "linspi"
            string linearStr = new string(binReader.ReadChars(16)); // Cartesian "linear"

            // Characters are read up to and including the NUL, so the terminator ends up in the
            // string.
            string name = "";
            char c;
            do
            {
                c = binReader.ReadChar();
                name += c;
            }
            while (c != '\0');

            currentAnimationStreamGuid = guid;

            // subsections XANS and related render properties
            string section = new string(binReader.ReadChars(4));
            length = binReader.ReadInt32();

            bool done = false;
            // XAPS and XAPC children are skipped by their length; any other tag ends the loop.
            while (!done && (section == "XANS" || section == "XAPS" || section == "XAPC"))
            {
                if (section == "XANS")
                {
                    ReadXANS();
                }
                else
                {
                    binReader.BaseStream.Position += length;
                }

                if ((binReader.BaseStream.Length - binReader.BaseStream.Position) > 8)
                {
                    section = new String(binReader.ReadChars(4));
                    length = binReader.ReadInt32();
                }
                else
                {
                    done = true;
                }

            }

            // Back up to unread section header
            if (!done)
                binReader.BaseStream.Position -= 8;

            // This final seek overrides the rewind above whenever the children did not end exactly
            // at the declared length.
            if (binReader.BaseStream.Position != endPos)
                binReader.BaseStream.Position = endPos;
        }


        private void ReadSGBR(int count)
        {
            // According to the documentation this refers to scenegraph skin bind reference
            Int32[] sgBindRef = new Int32[count];

            for (int i = 0; i < count; i++)
            {
                // ReadInt16 is signed, so a stored -1 stays -1 after widening.
                sgBindRef[i] = binReader.ReadInt16();
            }
        }

        private void ReadSGJC(int count)
        {
            // According to the documentation this refers to scenegraph joint child references
            Int32[] sgJointChildRef = new Int32[count];

            for (int i = 0; i < count; i++)
            {
                sgJointChildRef[i] = binReader.ReadInt16();
            }
        }

        private void ReadSGVL(int count)
        {
            // According to the documentation this refers to scenegraph vertex links
            Int32[] sgVertLink = new Int32[count];

            for (int i = 0; i < count; i++)
            {
                sgVertLink[i] = binReader.ReadInt16();
            }
        }

        /// <summary>
        /// One entry per scene graph node, in node order. Each value is a key into animationList,
        /// or -1.
        /// </summary>
        private void ReadSGAL(int count)
        {
            animMap = new List<Int32>();
            for (int i = 0; i < count; i++)
            {
                // Maps animation ID to scenegraph entry
                Int32 xanh = binReader.ReadInt16();
                animMap.Add(xanh);
            }
        }

        /// <summary>
        /// Child and peer values index other entries of this same table, and -1 means none, which
        /// is what PostProcessSceneGraph tests for.
        /// </summary>
        private void ReadSCEN(int count)
        {
            // Scene graph
            // This could be regarded as a tree, the first entry is the root node.
            // It is stored in linearized form as numbered tuples
            // (id, child, peer, parent).
            // Id is implicit, it is the array index.
            // Child is the child index.
            // Peer is the peer index.
            childMap = new List<int>();
            peerMap = new List<int>();
            for (int i = 0; i < count; i++)
            {
                // Child refers to sgal, sgbr, sgjc and other maps
                int child = binReader.ReadInt16();
                int peer = binReader.ReadInt16();
                // Ignore parent information
                binReader.ReadInt16();
                binReader.ReadInt16();
                childMap.Add(child);
                peerMap.Add(peer);
            }
        }

        /// <summary>
        /// One entry per scene graph node, in node order. The second value is a TRAN index, or -1
        /// for none.
        /// </summary>
        private void ReadAMAP(int count)
        {
            // Animation map, maps animations to model defintion related stuff
            // First value refers to id in ModelDef.xml according to the
            // documentation. Other sources say/suggest it is
            // also related to the AnimatedModel_Graph in the Game.World file.
            // Second value is the reference to the transformation (TRAN) data
            transMap = new List<Int32>();
            for (int i = 0; i < count; i++)
            {
                // Unknown
                int unknown = binReader.ReadInt32();
                // Matrix array reference
                int tran = binReader.ReadInt32();
                // transMap is used to map a certain part to a TRAN entry
                transMap.Add(tran);
            }
        }

        private void ReadTRAN(int count)
        {
            // Transformation (TRAN) information to be mapped to a particular scenegraph element
            transformationList = new List<Transformation>();
            // Values fill the matrix column by column: the first four floats go to a[0,0], a[1,0],
            // a[2,0] and a[3,0].
            for (int j = 0; j < count; j++)
            {
                Transformation trans = new Transformation();

                // FSX MDL to OpenGL matrix conversion
                // The value layout observed in the file appears like the mathematical transpose
                // of what is expected, so the transposition is done at read time.
                double[,] a = new double[4, 4];

                // Column 1
                a[0, 0] = binReader.ReadSingle();
                a[1, 0] = binReader.ReadSingle();
                a[2, 0] = binReader.ReadSingle();
                a[3, 0] = binReader.ReadSingle();
                // Column 2
                a[0, 1] = binReader.ReadSingle();
                a[1, 1] = binReader.ReadSingle();
                a[2, 1] = binReader.ReadSingle();
                a[3, 1] = binReader.ReadSingle();
                // Column 3
                a[0, 2] = binReader.ReadSingle();
                a[1, 2] = binReader.ReadSingle();
                a[2, 2] = binReader.ReadSingle();
                a[3, 2] = binReader.ReadSingle();
                // Column 4
                a[0, 3] = binReader.ReadSingle();
                a[1, 3] = binReader.ReadSingle();
                a[2, 3] = binReader.ReadSingle();
                a[3, 3] = binReader.ReadSingle();

                trans.SetMatrix(a);
                transformationList.Add(trans);
            }
        }
        /// <summary>
        /// In contrast with other formats (X3D, SIG, OBJ, ...) FSX has an index list
        /// to refer to the elements in the vertex buffer.
        /// We will re-expand the list into a vertex buffer in the final processing
        /// step.
        /// </summary>
        /// <param name="count"></param>
        private void ReadINDE(int count)
        {
            indexList = new List<Int32>();
            for (int i = 0; i < count; i++)
            {
                // ReadUInt16 keeps every index in the range 0 to 65535.
                int index = binReader.ReadUInt16();
                indexList.Add(index);
            }
        }

        /// <summary>
        /// Appends a new buffer instead of replacing the old one, so the Nth VERT section becomes
        /// buffer index N-1 for LODE.
        /// </summary>
        private void ReadVERT(int count)
        {
            List<Vertex> vertList = new List<Vertex>();

            for (int i = 0; i < count; i++)
            {
                Vertex v = new Vertex();
                // Individually read each float into the vertex
                double x = binReader.ReadSingle();
                double y = binReader.ReadSingle();
                double z = binReader.ReadSingle();
                v.Coor = new Vector3d(x, y, z);
                x = binReader.ReadSingle();
                y = binReader.ReadSingle();
                z = binReader.ReadSingle();
                // A normal with any NaN component becomes the zero vector.
                if (double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z))
                {
                    x = 0;
                    y = 0;
                    z = 0;
                }
                v.Normal = new Vector3d(x, y, z, Vector3d.VectorType.Normal);
                // The third texture coordinate is always 0.
                v.TexCoor = new Vector3d(binReader.ReadSingle(), binReader.ReadSingle(), 0);
                vertList.Add(v);
            }

            vertexBuffer.Add(vertList);
        }

        /// <summary>
        /// Builds one material per 120-byte record. Texture indices refer to textureList, so TEXT
        /// must come first whenever texture flags are set.
        /// </summary>
        private void ReadMATE(int count)
        {
            materialList = new List<Material>();

            for (int i = 0; i < count; i++)
            {
                Texture texture = null;

                // Constants
                MaterialFlags flags = (MaterialFlags)binReader.ReadUInt32();
                MaterialFlags2 flags2 = (MaterialFlags2)binReader.ReadUInt32();
                // Going by their use below, tex is the diffuse texture; tex2 is detail, tex3 bump,
                // tex4 specular, tex5 emissive, tex6 reflection and tex7 Fresnel.
                int tex = binReader.ReadInt32();
                int tex2 = binReader.ReadInt32();
                int tex3 = binReader.ReadInt32();
                int tex4 = binReader.ReadInt32();
                int tex5 = binReader.ReadInt32();
                int tex6 = binReader.ReadInt32();
                int tex7 = binReader.ReadInt32();
                Color color = new Color(
                    binReader.ReadSingle(),
                    binReader.ReadSingle(),
                    binReader.ReadSingle(),
                    binReader.ReadSingle(), Color.colorType.Diffuse);
                Color emissive = new Color(
                    binReader.ReadSingle(),
                    binReader.ReadSingle(),
                    binReader.ReadSingle(),
                    binReader.ReadSingle(), Color.colorType.Emissive);

                // Could be done in the material, subsequently but this would make reading
                // more complicated. I don't know about material conversion sematics in OpenGL
                // and this order may matter.
                Color diffuse = new Color(color.r, color.g, color.b, Color.colorType.Ambient);
                Color specular = new Color(0, 0, 0, Color.colorType.Specular);

                // Without the diffuse texture flag no Texture is made, so the sub-texture flags
                // below are ignored even when set.
                if ((flags & MaterialFlags.HasDiffuseTexture) == MaterialFlags.HasDiffuseTexture)
                {
                    texture = new Texture(textureList[tex].TrimEnd(new char[] { '\0' }));
                }
                // Create material, if there are textures, create a material with texture
                Material mat;
                if (texture == null)
                    mat = new Material(color, emissive, diffuse, specular);
                else
                    mat = new Material(texture, color, emissive, diffuse, specular);


                // Add subtextures to texture
                if (texture != null)
                {
                    // Bumpmaps
                    if ((flags & MaterialFlags.HasBumpmapTexture) == MaterialFlags.HasBumpmapTexture)
                    {
                        texture.AddSubTexture(textureList[tex3].TrimEnd(new char[] { '\0' }), Texture.TextureType.Bump);
                    }

                    // Texture detail map or secondary texture (has MapTexCoord2 in vertex buffer)
                    if ((flags & MaterialFlags.HasDetailTexture) == MaterialFlags.HasDetailTexture)
                    {
                        texture.AddSubTexture(textureList[tex2].TrimEnd(new char[] { '\0' }), Texture.TextureType.Detail);
                    }

                    // Emissive texture - This is the Lighting.bmp from WindowTextures for example
                    if ((flags & MaterialFlags.HasEmissiveTexture) == MaterialFlags.HasEmissiveTexture)
                    {
                        texture.AddSubTexture(textureList[tex5].TrimEnd(new char[] { '\0' }), Texture.TextureType.Emissive);
                    }

                    // Fresnel ramp - provides betters mapping onto 3d models for some textures
                    if ((flags & MaterialFlags.HasFresnelRampTexture_Diffuse) == MaterialFlags.HasFresnelRampTexture_Diffuse ||
                        (flags & MaterialFlags.HasFresnelRampTexture_Reflection) == MaterialFlags.HasFresnelRampTexture_Reflection ||
                        (flags & MaterialFlags.HasFresnelRampTexture_Specular) == MaterialFlags.HasFresnelRampTexture_Specular)
                    {
                        texture.AddSubTexture(textureList[tex7].TrimEnd(new char[] { '\0' }), Texture.TextureType.Fresnel);
                    }

                    if ((flags & MaterialFlags.HasReflectionTexture) == MaterialFlags.HasReflectionTexture)
                    {
                        texture.AddSubTexture(textureList[tex6].TrimEnd(new char[] { '\0' }), Texture.TextureType.Reflection);
                    }

                    if ((flags & MaterialFlags.HasSpecularTexture) == MaterialFlags.HasSpecularTexture)
                    {
                        texture.AddSubTexture(textureList[tex4].TrimEnd(new char[] { '\0' }), Texture.TextureType.Specular);
                    }
                }

                // Read remaining material settings
                // Specular power
                mat.SpecularPower = binReader.ReadSingle();
                // Specular scale - should be 1.0f
                mat.DetailMapScale = binReader.ReadSingle();
                // Bump scale - should be 1.0f
                mat.BumpMapScale = binReader.ReadSingle();
                // Reflection scale - should be 1.0f
                mat.ReflectionScale = binReader.ReadSingle();
                // Precipitationmap offset - should be 0.0f
                mat.PrecipitationOffset = binReader.ReadSingle();
                // Specularamp - should be 32.0f - SMPO in GSF
                mat.SpecularMapPowerScale = binReader.ReadSingle();
                // Specularsplit (SMPF) - should be 0.0f
                mat.SpecularBloomFloor = binReader.ReadSingle();
                // Ambient light scale (AMBL) should be 1.0f
                mat.AmbientLightScale = binReader.ReadSingle();
                // Render operation, see GUIDStrings.h
                mat.SourceBlend = (Material.EBlend)binReader.ReadInt32();
                // Render operation, see GUIDStrings.h
                mat.DestinationBlend = (Material.EBlend)binReader.ReadInt32();
                // Render function, see GUIDStrings.h
                mat.AlphaTestFunction = (Material.EAlphaTest)binReader.ReadInt32();
                // Transparency - should be 0.5f - 0.55 for widgets with semi-transparent glass
                mat.AlphaTestThreshold = binReader.ReadSingle();
                // Final alpha (TALO) - should be 6.0f
                mat.AlphaFinalMultiply = binReader.ReadSingle();

                // Material general
                // Could be reflection based, eg not really visibility and so on ...
                mat.NoBaseMaterialSpecular = !((flags & MaterialFlags.IsSpecular) == MaterialFlags.IsSpecular);

                mat.UseGlobalEnvironmentMap = (flags & MaterialFlags.UseGlobalEnvironmentMap) == MaterialFlags.UseGlobalEnvironmentMap;
                mat.FresnelDiffuse = (flags & MaterialFlags.HasFresnelRampTexture_Diffuse) == MaterialFlags.HasFresnelRampTexture_Diffuse;
                mat.FresnelReflection = (flags & MaterialFlags.HasFresnelRampTexture_Reflection) == MaterialFlags.HasFresnelRampTexture_Reflection;
                mat.FresnelSpecular = (flags & MaterialFlags.HasFresnelRampTexture_Specular) == MaterialFlags.HasFresnelRampTexture_Specular;

                mat.ApplyPrecipitationOffset = (flags & MaterialFlags.ApplyOffsetToPrecipitation) == MaterialFlags.ApplyOffsetToPrecipitation;
                mat.Precipitation = (flags & MaterialFlags.TakeIntoAccountPrecipitation) == MaterialFlags.TakeIntoAccountPrecipitation;
                mat.BlendEnvironmentByInverseDiffuseAlpha = (flags & MaterialFlags.BlendEnvironmentByInverseDiffuseAlpha) == MaterialFlags.BlendEnvironmentByInverseDiffuseAlpha;
                mat.BlendEnvironmentBySpecularAlpha = (flags & MaterialFlags.BlendEnvironmentBySpecularAlpha) == MaterialFlags.BlendEnvironmentBySpecularAlpha;
                mat.AssumeVerticalNormal = (flags & MaterialFlags.AssumeVerticalNormal) == MaterialFlags.AssumeVerticalNormal;

                mat.ZWriteAlpha = (flags & MaterialFlags.ZWriteAlpha) == MaterialFlags.ZWriteAlpha;
                mat.NoZWrite = (flags & MaterialFlags.NoZWrite) == MaterialFlags.NoZWrite;
                mat.BloomMaterialByCopying = (flags & MaterialFlags.BloomMaterialByCopying) == MaterialFlags.BloomMaterialByCopying;
                mat.BloomMaterialModulatingByAlpha = (flags & MaterialFlags.BloomMaterialModulatingByAlpha) == MaterialFlags.BloomMaterialModulatingByAlpha;
                mat.VolumeShadow = (flags & MaterialFlags.VolumeShadow) == MaterialFlags.VolumeShadow;
                mat.NoShadow = (flags & MaterialFlags.NoShadow) == MaterialFlags.NoShadow;
                mat.ZTestAlpha = (flags & MaterialFlags.ZTestAlpha) == MaterialFlags.ZTestAlpha;
                mat.SetFinalAlphaRender = (flags & MaterialFlags.SetFinalAlphaValueAtRenderTime) == MaterialFlags.SetFinalAlphaValueAtRenderTime;
                mat.SkinnedMesh = (flags & MaterialFlags.SkinnedMesh) == MaterialFlags.SkinnedMesh;
                mat.AllowSpecularBloom = (flags & MaterialFlags.AllowSpecularBloom) == MaterialFlags.AllowSpecularBloom;
                mat.AllowEmissiveBloom = (flags & MaterialFlags.AllowEmissiveBloom) == MaterialFlags.AllowEmissiveBloom;
                mat.BlendDiffuseByDiffuseAlpha = (flags & MaterialFlags.BlendDiffuseByDiffuseAlpha) == MaterialFlags.BlendDiffuseByDiffuseAlpha;
                mat.BlendDiffuseByInverseSpecularAlpha = (flags & MaterialFlags.BlendDiffuseByInverseSpecularAlpha) == MaterialFlags.BlendDiffuseByInverseSpecularAlpha;
                mat.PrelitVertices = (flags & MaterialFlags.PrelitVertices) == MaterialFlags.PrelitVertices;

                // Second set of flags
                mat.BlendConstant = (flags2 & MaterialFlags2.BlendConstant) == MaterialFlags2.BlendConstant;
                mat.ForceTextureWrap = (flags2 & MaterialFlags2.ForceTextureAddressWrap) == MaterialFlags2.ForceTextureAddressWrap;
                mat.ForceTextureClamp = (flags2 & MaterialFlags2.ForceTextureAddressClamp) == MaterialFlags2.ForceTextureAddressClamp;
                mat.DoubleSided = (flags2 & MaterialFlags2.DoubleSided) == MaterialFlags2.DoubleSided;

                // Emissive mode is picked by precedence: Blend from the first flag word, then the
                // second word's bits in this order. Example: a second word of 0x110 sets both
                // Additive and AdditiveNightOnlyUserControlled, and Additive wins. If no bit is
                // set, EmissiveMode is not assigned here.
                if ((flags & MaterialFlags.EmissiveMode_Blend) == MaterialFlags.EmissiveMode_Blend)
                    mat.EmissiveMode = Material.EEmissiveMode.BlendEmissive;
                else if ((flags2 & MaterialFlags2.EmissiveMode_Additive) == MaterialFlags2.EmissiveMode_Additive)
                    mat.EmissiveMode = Material.EEmissiveMode.Additive;
                else if ((flags2 & MaterialFlags2.EmissiveMode_AdditiveNightOnlyUserControlled) == MaterialFlags2.EmissiveMode_AdditiveNightOnlyUserControlled)
                    mat.EmissiveMode = Material.EEmissiveMode.AdditiveNightOnlyUserControlled;
                else if ((flags2 & MaterialFlags2.EmissiveMode_AdditiveUserControlled) == MaterialFlags2.EmissiveMode_AdditiveUserControlled)
                    mat.EmissiveMode = Material.EEmissiveMode.AdditiveUserControlled;
                else if ((flags2 & MaterialFlags2.EmissiveMode_BlendUserControlled) == MaterialFlags2.EmissiveMode_BlendUserControlled)
                    mat.EmissiveMode = Material.EEmissiveMode.BlendEmissiveUserControlled;
                else if ((flags2 & MaterialFlags2.EmissiveMode_MultiplyBlend) == MaterialFlags2.EmissiveMode_MultiplyBlend)
                    mat.EmissiveMode = Material.EEmissiveMode.MultiplyBlend;
                else if ((flags2 & MaterialFlags2.EmissiveMode_MultiplyBlendUserControlled) == MaterialFlags2.EmissiveMode_MultiplyBlendUserControlled)
                    mat.EmissiveMode = Material.EEmissiveMode.MultiplyBlendUserControlled;

                materialList.Add(mat);
            }
        }

        /// <summary>
        /// Each name is a 64-character field. The padding NULs are kept here and trimmed where
        /// ReadMATE uses the names.
        /// </summary>
        private void ReadTEXT(int count)
        {
            textureList = new List<String>();
            for (int i = 0; i < count; i++)
            {
                textureList.Add(new String(binReader.ReadChars(64)));
            }
        }

        /// <summary>
        /// Rebuilds the node tree from SCEN. peerBuffer[i] holds the node whose Children receive
        /// node i's items.
        /// </summary>
        private void PostProcessSceneGraph()
        {
            SceneGraphNode[] peerBuffer = new SceneGraphNode[peerMap.Count];
            // Artificial root node introduced for airplane objects that want to experience signs or other elements
            // All these other elements are specified as children of the original root node but at the point it should
            // be attached, its physically null.
            SceneGraphNode supRoot = new SceneGraphNode();
            SceneGraphNode root = new SceneGraphNode();
            root.AddTransformToFSAxes();
            supRoot.Children.Add(root);
            obj.RootNode = supRoot;
            // Node 0 always hangs under root; the other slots are filled while earlier nodes are
            // processed.
            peerBuffer[0] = root;
            obj.CrashTree = crashTree;

            // A node's slot must be filled through a child or peer link from a lower index before
            // its own turn. Example: with SCEN entries 0 (child 1), 1 (peer 2) and 2 (none), node
            // 0's items go under root, node 1's items go under node 0's first item, and node 2's
            // items sit beside node 1's.
            for (int i = 0; i < peerMap.Count; i++)
            {
                List<SceneGraphNode> sList = new List<SceneGraphNode>();

                // Get parts that are refered by scene graph
                for (int j = 0; j < partSceneRefList.Count; j++)
                {
                    if (partSceneRefList[j] == i)
                    {
                        sList.Add(partList[j]);
                    }
                }

                // Check if attachment points on this node are referenced
                if (refpSceneDict != null && refpSceneDict.ContainsKey(i))
                {
                    if (attoDict != null && attoDict.ContainsKey(refpSceneDict[i]))
                    {
                        sList.Add(attoDict[refpSceneDict[i]]);
                    }
                    else
                    {
                        AttachedObject attPoint = new AttachedObject();
                        attPoint.AttachPointName = refpSceneDict[i];
                        sList.Add(attPoint);
                    }
                }

                // If there is an attach platform referenced, attach it to this scenegraph node
                foreach (KeyValuePair<AttachedPlatform, int> pair in platformSceneGraphDict)
                {
                    if (pair.Value == i)
                    {
                        sList.Add(pair.Key);
                    }
                }
                
                // Could be a node without geometry and parts, we have to create an artificial node in this case
                if (sList.Count == 0)
                {
                    sList.Add(new SceneGraphNode());
                }

                // Associate parts with transforms and animations, we process it with the 
                // scenegraph here to keep the association of the part with the transforms
                if (transMap[i] != -1)
                {
                    foreach (SceneGraphNode sg in sList)
                    {
                        sg.Transform.Add(transformationList[transMap[i]]);
                    }
                }

                // Attach animation if available
                if (animMap[i] != -1 && animationList.Count > 0)
                {
                    foreach (SceneGraphNode sg in sList)
                    {
                        foreach (Animation anim in animationList[animMap[i]])
                        {
                            sg.Transform.Add(anim);
                        }

                        // Sorting happens after all of this item's animations have been added.
                        sg.SortAnimations();
                    }
                }

                // Attached objects (except platforms) get the transform to the FS axes
                foreach (SceneGraphNode sg in sList)
                {
                    // Platforms are excluded from the axis transform; every other attachment
                    // receives it.
                    if (sg is AttachedObject && !(sg is AttachedPlatform))
                    {
                        sg.AddTransformToFSAxes();
                    }
                }

                // Assign parts to scene graph list
                peerBuffer[i].Children.AddRange(sList);

                // Assign all other graph elements with child and peer entries.
                if (childMap[i] != -1)
                {
                    peerBuffer[childMap[i]] = sList[0];
                }

                // A peer shares this node's parent, so it gets the same container.
                if (peerMap[i] != -1)
                {
                    peerBuffer[peerMap[i]] = peerBuffer[i];
                }
            }
        }
        #endregion



    }
}
