/*
 * Reads a RIFF stream whose form type is MDLX and turns it into one ObjectModel with a scene graph
 * of model parts, attach points, static transformations and animations. ReadMDL walks the chunks
 * in stream order and hands each known id to a Read method that fills a private list or map.
 * Section order matters: TEXT must come before MATE, and MATE, VERT and INDE before LODE, because
 * later sections look up earlier ones by index. Once the loop ends, PostProcessSceneGraph joins
 * the SCEN child and peer maps, the AMAP and SGAL maps, the LODE parts and the REFP/ATTO attach
 * points into a tree, and the model is then optimized. All parse state lives in fields, so one
 * instance reads one model at a time, and progress and log messages go out through events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace EvviRex
{
    public class MDLXReader : IObjectReader
    {
        //
        // read methods
        //
        private BinaryReader binReader;
        /// <summary>
        /// Maps each chunk id to its parent id, whether it contains child chunks, and how many
        /// bytes of its own header come before those children; only the default branch of ReadMDL
        /// uses it, to decide how much to skip.
        /// </summary>
        private Dictionary<string, RIFFSectionInfo> sectionInfoDict;

        // private lists to hold model data
        private List<List<Vertex>> vertexBuffer;
        /// <summary>
        /// Holds only the most recent INDE chunk, because ReadINDE replaces the list on each call.
        /// </summary>
        private List<int> indexList;
        /// <summary>
        /// Texture names still carry their trailing null padding; ReadMATE trims them when it
        /// builds textures.
        /// </summary>
        private List<string> textureList;
        private List<Material> materialList;
        /// <summary>
        /// Kept in step with partSceneRefList: entry j of both lists comes from the same PART
        /// record.
        /// </summary>
        private List<SceneGraphNode> partList;
        /// <summary>
        /// Scene node number each part belongs to; -1 (0xffffffff) never equals a node index, so
        /// such parts are not placed in the graph.
        /// </summary>
        private List<int> partSceneRefList;
        /// <summary>
        /// Indexed by the values in transMap.
        /// </summary>
        private List<Transformation> transformationList;
        /// <summary>
        /// Keyed by the node number of each XANS record; a key collects every animation for that
        /// number across all XANI streams.
        /// </summary>
        private Dictionary<int, List<Animation>> animationList;
        /// <summary>
        /// One entry per scene node: an index into transformationList, or -1 for none.
        /// </summary>
        private List<int> transMap;
        /// <summary>
        /// One entry per scene node: a key into animationList, or -1 for none.
        /// </summary>
        private List<int> animMap;
        /// <summary>
        /// Per scene node, the index of its first child, or -1.
        /// </summary>
        private List<int> childMap;
        /// <summary>
        /// Per scene node, the index of its next peer, or -1.
        /// </summary>
        private List<int> peerMap;

        // some helper variables
        ObjectModel obj;
        /// <summary>
        /// Set by ReadXANI and read by ReadXANS, so every XANS record is tied to the XANI stream
        /// that encloses it.
        /// </summary>
        AnimationStream currentAnimationStream;
        /// <summary>
        /// Set by ReadXANS and filled by ReadXANK, so key frames only make sense after an XANS
        /// header.
        /// </summary>
        Animation currentAnimation;
        /// <summary>
        /// Scene node number to attach point name; it stays null unless a REFL chunk is met, and
        /// REFP entries need it to exist.
        /// </summary>
        Dictionary<int, string> refpSceneDict;
        /// <summary>
        /// Attach point name to attached object, built from the ATTO chunk and looked up by
        /// PostProcessSceneGraph.
        /// </summary>
        Dictionary<string, AttachedObject> attoDict;

        /// <summary>
        /// For container sections the third argument is the number of header bytes to read before
        /// the first child chunk; for example, for ANIB, 8 bytes are skipped and the next loop pass
        /// reads its first child.
        /// </summary>
        public MDLXReader()
        {
            // setup section info dictionary
            // name, parent, data can be stored, expected length

            // ROOT
            sectionInfoDict = new Dictionary<string, RIFFSectionInfo>();

            // base sections
            sectionInfoDict.Add("RIFF", new RIFFSectionInfo("", true, 0));

            sectionInfoDict.Add("MDLH", new RIFFSectionInfo("RIFF", false, 0));
            sectionInfoDict.Add("MDLG", new RIFFSectionInfo("RIFF", false, 0));
            sectionInfoDict.Add("MDLN", new RIFFSectionInfo("RIFF", false, 0));
            sectionInfoDict.Add("SMAP", new RIFFSectionInfo("RIFF", false, 0));
            sectionInfoDict.Add("PARA", new RIFFSectionInfo("RIFF", false, 0));
            sectionInfoDict.Add("CRAS", new RIFFSectionInfo("RIFF", false, 0));
            sectionInfoDict.Add("BBOX", new RIFFSectionInfo("RIFF", false, 0));
            sectionInfoDict.Add("RADI", new RIFFSectionInfo("RIFF", false, 0));

            sectionInfoDict.Add("MDLD", new RIFFSectionInfo("RIFF", true, 0));

            sectionInfoDict.Add("TEXT", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("MATE", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("INDE", new RIFFSectionInfo("MDLD", false, 0));

            sectionInfoDict.Add("VERB", new RIFFSectionInfo("MDLD", true, 0));

            sectionInfoDict.Add("VERT", new RIFFSectionInfo("VERB", false, 0));
            sectionInfoDict.Add("TANS", new RIFFSectionInfo("VERB", false, 0)); // not needed ?!
            sectionInfoDict.Add("BMAP", new RIFFSectionInfo("VERB", false, 0)); // not needed
            sectionInfoDict.Add("SKIN", new RIFFSectionInfo("VERB", false, 0)); // for merging maybe

            sectionInfoDict.Add("TRAN", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("IKJC", new RIFFSectionInfo("MDLD", false, 0)); // for merging maybe
            sectionInfoDict.Add("VISL", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("MREC", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("MREI", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("AMAP", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("SCEN", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("SGAL", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("SGVL", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("SGJC", new RIFFSectionInfo("MDLD", false, 0));
            sectionInfoDict.Add("SGBR", new RIFFSectionInfo("MDLD", false, 0));

            sectionInfoDict.Add("LODT", new RIFFSectionInfo("MDLD", true, 0));

            sectionInfoDict.Add("LODE", new RIFFSectionInfo("LODT", false, 0));

            sectionInfoDict.Add("ANIB", new RIFFSectionInfo("MDLD", true, 8));
            sectionInfoDict.Add("SHAM", new RIFFSectionInfo("SHAM", false, 0));

            sectionInfoDict.Add("XANH", new RIFFSectionInfo("RIFF", false, 0));

            sectionInfoDict.Add("XANL", new RIFFSectionInfo("RIFF", true, 0));

            // XANI and XANS are parsed by ReadXANI and ReadXANS themselves, which read their own
            // headers, so these header sizes are not used by the main loop.
            sectionInfoDict.Add("XANI", new RIFFSectionInfo("XANL", true, 45));
            sectionInfoDict.Add("XAPS", new RIFFSectionInfo("XANI", false, 0));
            sectionInfoDict.Add("XAPC", new RIFFSectionInfo("XANI", false, 0));

            sectionInfoDict.Add("XANS", new RIFFSectionInfo("XANI", true, 12));
            sectionInfoDict.Add("XANK", new RIFFSectionInfo("XANS", false, 0));

            sectionInfoDict.Add("REFL", new RIFFSectionInfo("MDLD", true, 0));
            sectionInfoDict.Add("REFP", new RIFFSectionInfo("REFL", false, 0));

            sectionInfoDict.Add("ATTO", new RIFFSectionInfo("MDLD", false, 0));
        }

        /// <summary>
        /// Returns a one-element array with the extension this reader handles.
        /// </summary>
        public string[] GetExtension()
        {
            string[] ext = new string[1];
            ext[0] = "MDL";

            return ext;
        }

        /// <summary>
        /// Returns a one-element array with a single description string.
        /// </summary>
        public string[] GetDescription()
        {
            string[] desc = new string[1];
            desc[0] = "FSX MDL object";

            return desc;
        }

        //
        // Logging events interface
        //
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        public event EventLogMessageHandler OnLogMessage;
        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
        public event ProgressMessageHandler OnProgressMessage;

        /// <summary>
        /// The event is raised only when a handler is attached; each message carries this reader's
        /// name and the local time.
        /// </summary>
        private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs msg = new EventLogArgs(message, "MDLXReader", DateTime.Now, level);
            if (OnLogMessage != null)
            {
                OnLogMessage(msg);
            }
        }

        /// <summary>
        /// p is the fraction of the stream read so far, from 0 to 1; Read sends 0 and 1 around a
        /// full read.
        /// </summary>
        private void RaiseProgressEvent(double p)
        {
            ProgressArgs msg = new ProgressArgs(p);
            if (OnProgressMessage != null)
            {
                OnProgressMessage(msg);
            }
        }

        /// <summary>
        /// Bits of the first 32-bit flags word of a MATE record; ReadMATE tests each bit and copies
        /// it to a Material property.
        /// </summary>
        [Flags]
        enum MaterialFlags : uint
        {
            IsSpecular	                                 =1,
            HasDiffuseTexture	                         =2,
            HasBumpmapTexture	                         =4,
            HasSpecularTexture	                         =8,
            HasDetailTexture	                        =16,
            HasReflectionTexture	                    =32,
            UseGlobalEnvironmentMap	                    =64,
            HasEmissiveTexture	                        =128,
            HasFresnelRampTexture_Reflection	        =256,
            HasFresnelRampTexture_Diffuse	            =512,
            HasFresnelRampTexture_Specular	            =1024,
            ApplyOffsetToPrecipitation	                =2048,
            TakeIntoAccountPrecipitation	            =4096,
            BlendEnvironmentByInverseDiffuseAlpha	    =8192,
            BlendEnvironmentBySpecularAlpha 	        =16384,
            AssumeVerticalNormal	                    =32768,
            ZWriteAlpha 	                            =65536,
            NoZWrite	                                =131072,
            BloomMaterialByCopying	                    =262144,
            BloomMaterialModulatingByAlpha	            =524288,
            VolumeShadow	                            =1048576,
            NoShadow	                                =2097152,
            ZTestAlpha	                                =4194304,
            EmissiveMode_Blend	                        =8388608,
            SetFinalAlphaValueAtRenderTime	            =16777216,
            SkinnedMesh	                                =67108864,
            AllowSpecularBloom	                        =134217728,
            AllowEmissiveBloom	                        =268435456,
            BlendDiffuseByDiffuseAlpha	                =536870912,
            BlendDiffuseByInverseSpecularAlpha	        =1073741824,
            PrelitVertices	                            =2147483648
        }
        /// <summary>
        /// Bits of the second flags word of a MATE record, covering texture addressing,
        /// double-sided faces and emissive modes.
        /// </summary>
        [Flags]
        enum MaterialFlags2 : uint
        {
            BlendConstant			                    =1,
            ForceTextureAddressWrap	                    =2,
            ForceTextureAddressClamp	                =4,
            DoubleSided	                                =8,
            EmissiveMode_AdditiveNightOnlyUserControlled=16,
            EmissiveMode_BlendUserControlled	        =32,
            EmissiveMode_MultiplyBlend	                =64,
            EmissiveMode_MultiplyBlendUserControlled	=128,
            EmissiveMode_Additive	                    =256,
            EmissiveMode_AdditiveUserControlled         =512
        }

        /// <summary>
        /// Checks the path case-insensitively for ".mdl" anywhere in it (so "a.mdl.bak" also
        /// passes), then reads the four characters at byte 8, which are the RIFF form type after
        /// the 4-byte id and the 4-byte length.
        /// </summary>
        public bool Validate(string filename)
        {
            // do pre-read validation on the filetype
            // .mdl and MDLX
            string ext = filename.ToLower();
            if (ext.Contains(".mdl"))
            {
                // This opens the file and overwrites the shared binReader field; the reader is
                // closed again before the result is returned.
                binReader = new BinaryReader(File.Open(filename, FileMode.Open), Encoding.ASCII);
                binReader.BaseStream.Position = 8;
                string header = new string(binReader.ReadChars(4));
                binReader.Close();

                if (header == "MDLX")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Peeks at the form type eight bytes past the current position and then restores the
        /// position, so the caller's stream is left where it was and is not closed.
        /// </summary>
        public bool ValidateStream(BinaryReader read)
        {
            // do pre-read validation on the filetype
            // .mdl and MDLX
            binReader = read;
            long pos = binReader.BaseStream.Position;
            binReader.BaseStream.Position += 8;
            string header = new string(binReader.ReadChars(4));
            binReader.BaseStream.Position = pos;

            if (header == "MDLX")
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Drops the references to the parsed data; the next ReadMDL creates its core lists again,
        /// and the section readers create the rest.
        /// </summary>
        public void CleanUp()
        {
            // dispose of all model memory buffer if model is no longer needed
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
        }

        /// <summary>
        /// len is the number of bytes from the current position that belong to this model, so an
        /// MDLX block embedded in a larger stream can be read in place.
        /// </summary>
        public ObjectModel ReadStream(BinaryReader read,uint len)
        {
            binReader = read;

            return ReadMDL(len);
        }

        /// <summary>
        /// Only some lists are reset here; the others are created by their section readers, so a
        /// section that is missing leaves the previous value or null behind.
        /// </summary>
        private ObjectModel ReadMDL(long len)
        {
            obj = new ObjectModel();

            vertexBuffer = new List<List<Vertex>>();
            animationList = new Dictionary<int, List<Animation>>();
            partList = new List<SceneGraphNode>();
            partSceneRefList = new List<int>();

            long startPos;
            string id, compId;
            int length;
            // Reads the RIFF header: the id, a 4-byte length that is read but not used, and the
            // form type.
            startPos = binReader.BaseStream.Position;
            id = new string(binReader.ReadChars(4));   //RIFF
            length = binReader.ReadInt32();
            compId = new string(binReader.ReadChars(4));

            if (id == "RIFF" && compId == "MDLX")
            {
                // Runs while a full 8-byte chunk header still fits before startPos + len; for
                // example, with startPos 0 and len 1000 the loop stops once the position reaches
                // 992.
                while ((binReader.BaseStream.Position + 8) < (startPos + len))
                {
                    // we are looking for a maximum of 4 sequential 0 characters
                    // this should match all of the missing 0s that cannot be validated with a simple
                    // search because these are zero bytes of a float value
                    while (binReader.PeekChar() == 0)
                    {
                        // Steps forward one byte at a time past any run of null bytes; PeekChar
                        // returns -1 at end of stream, so the loop also ends there.
                        binReader.BaseStream.Position += 1; // move forward one char
                    }

                    id = new string(binReader.ReadChars(4));

                    // RIFF do not need to be aligned on 4-Byte boundaries
                    if (binReader.BaseStream.Length - binReader.BaseStream.Position < 4)
                    {
                        break;
                    }

                    length = binReader.ReadInt32();

                    // A negative length, or one that runs past the end of the stream, ends
                    // parsing, but the sections read so far still go through post-processing.
                    if (!IsWithinStream(length))
                    {
                        RaiseLogEvent("Invalid length of RIFF section: " + id, EventLogArgs.EventLogLevel.Error);
                        break;
                    }

                    RaiseProgressEvent((double)binReader.BaseStream.Position / (double)binReader.BaseStream.Length);

                    
                    // Leaf sections are read fully by their handlers; container sections fall to
                    // the default branch, which reads only their header bytes so that the next
                    // pass starts on their first child.
                    switch (id)
                    {
                        case "MDLG":
                            // The Guid constructor needs exactly 16 bytes, so any other chunk
                            // length throws.
                            obj.GUID = new Guid(binReader.ReadBytes(length));
                            break;

                        case "MDLN":
                            obj.Name = new string(binReader.ReadChars(length));
                            obj.Name = obj.Name.TrimEnd(new char[] {'\0'});
                            break;

                        case "TEXT":
                            // Texture name list
                            // zero-terminated strings
                            // aligned on 64-byte boundaries
                            ReadTEXT(length / 64);
                            break;

                        case "MATE":
                            // Material properties
                            ReadMATE(length / 120);
                            break;

                        case "VERT":
                            // this is dependent of the input format flags of the VERB section !!!
                            // for now 32 bytes per vertex are processed
                            ReadVERT(length / 32);
                            break;

                        case "INDE":
                            // triangle indices
                            // 0-based references to Vertices
                            // 16-bit integers
                            ReadINDE(length / 2);
                            break;

                        case "LODE":
                            // parts
                            // read level of detail info
                            // and compose sublets
                            ReadLODE((length - 4) / 44);
                            break;

                        case "TRAN":
                            // visual transformations
                            // 4x4 floating point matrix
                            ReadTRAN(length / 64);
                            break;

                        case "AMAP":
                            // assign animations
                            // 2 x 32-bit integers
                            ReadAMAP(length / 8);
                            break;

                        case "SCEN":
                            // scene nodes
                            // 4 x 16-bit integers
                            // id of children (-1) first
                            // id of peers (next item in array) next big pre order
                            // scene node number of parent - for VC++ use only
                            // reserved
                            ReadSCEN(length / 8);
                            break;

                        case "SGAL":
                            // ???
                            ReadSGAL(length / 2);
                            break;

                        case "SGVL":
                            // ???
                            ReadSGVL(length / 2);
                            break;

                        case "SGJC":
                            // ???
                            ReadSGJC(length / 2);
                            break;

                        case "SGBR":
                            // ???
                            ReadSGBR(length / 2);
                            break;

                        case "XANH":
                            // no idea
                            float f = binReader.ReadSingle();
                            break;

                        case "XANI":
                            // Animation
                            ReadXANI(length);
                            break;

                        case "REFL":
                            // REFL is a container: this creates the map, and its REFP children
                            // fill it on the following passes.
                            refpSceneDict = new Dictionary<int, string>();
                            break;

                        case "REFP":
                            // The length is not passed on; ReadREFP reads its own key length field
                            // instead.
                            ReadREFP();
                            break;

                        case "ATTO":
                            ReadATTO(length);
                            break;

                        default:
                            {
                                // A known container skips only its header bytes (dataLength) so
                                // that its children are parsed next, a known leaf is skipped in
                                // full, and an unknown id is logged as a warning and skipped by
                                // its length.
                                RIFFSectionInfo info;
                                if (sectionInfoDict.TryGetValue(id, out info))
                                {
                                    if (!info.hasChild)
                                    {
                                        byte[] data = new byte[length];
                                        binReader.Read(data, 0, length);
                                    }
                                    else
                                    {
                                        byte[] data = new byte[info.dataLength];
                                        binReader.Read(data, 0, info.dataLength);
                                    }
                                }
                                else
                                {

                                    RaiseLogEvent("Unsupported RIFF section: " + id,EventLogArgs.EventLogLevel.Warning);
                                    byte[] ignore = new byte[length];
                                    binReader.Read(ignore, 0, length);
                                }

                                break;
                            }
                    }
                }

                // after reading the model
                // start scene tree convertion
                PostProcessSceneGraph();

                // optimize model
                obj.OptimizeSceneGraph();
                return obj;

            }
            else
            {
                // Read turns this null into an empty list.
                RaiseLogEvent("This is not a supported MDL file, file is of type " + compId,EventLogArgs.EventLogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Each record is a 4-byte signature, type, lenName and lenType as uint16, and 18 skipped
        /// bytes (28 header bytes), then a payload of lenName - 24 bytes, then a 4-byte trailing
        /// signature; records repeat until length bytes have been consumed.
        /// </summary>
        private void ReadATTO(int length)
        {
            // Created fresh on each call, so only the last ATTO chunk's entries survive.
            attoDict = new Dictionary<string, AttachedObject>();
            long startPos = binReader.BaseStream.Position;
            int type, lenName, lenType;
            AttachedLibraryObject attLibObj;
            AttachedEffect attEffectObj;
            string name;
            string typename,parameter;
            string[] parts;

            while (binReader.BaseStream.Position < startPos + length)
            {
                binReader.BaseStream.Position += 4; // signature
                type = binReader.ReadUInt16();
                lenName = binReader.ReadUInt16();
                lenType = binReader.ReadUInt16();
                binReader.BaseStream.Position += 18; // unknown or 0

                // Type 2 == library object
                // Type 4 == effect object
                // Type 1 == ? all zeros

                switch(type)
                {
                    case 2:
                        // Library Object
                        attLibObj = new AttachedLibraryObject();
                        // The payload is a 16-byte GUID and a 4-byte scale (20 bytes), followed by
                        // an attach point name of lenName - lenType characters; for example,
                        // lenName 84 and lenType 20 give a 64-character name.
                        int len = lenName - lenType;

                        attLibObj.GUID = new Guid(binReader.ReadBytes(16));
                        attLibObj.Scale = (double)binReader.ReadSingle();
                        name = new string(binReader.ReadChars(len)).Trim(new char[] { '\0' });
                        attLibObj.AttachPointName = name;
                        // Dictionary.Add throws if two records share an attach point name.
                        attoDict.Add(name, attLibObj);
                        break;
                    case 4:
                            // Effect 
                        attEffectObj = new AttachedEffect();
                        // After this, lenType holds the parameter length, and len works out to the
                        // original lenType - 24; for example, lenName 100 and lenType 60 give a
                        // 40-character parameter and a 36-character type name, 76 bytes in all,
                        // which is lenName - 24.
                        lenType = lenName - lenType; // actually type length was in reality the parameter length
                        len = lenName - lenType - 24;

                        typename = new string(binReader.ReadChars(len)).Trim(new char[] { '\0' });
                        parameter = new string(binReader.ReadChars(lenType)).Trim(new char[] { '\0' });
                        // Trim removes only the nulls at the ends, so a value such as
                        // "name\0params" splits into an effect name and its parameters; when there
                        // is no second part the parameters default to "0".
                        parts = typename.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length > 0)
                        {
                            attEffectObj.EffectName = parts[0];
                        }
                        if (parts.Length > 1)
                        {
                            attEffectObj.EffectParameters = parts[1];
                        }
                        else
                        {
                            attEffectObj.EffectParameters = "0";
                        }
                        attEffectObj.AttachPointName = parameter;
                        // Effects are keyed by their attach point name, the same key REFP uses.
                        attoDict.Add(parameter, attEffectObj);
                        break;
                    default:
                        // Record types other than 2 and 4 skip their payload, which is lenName -
                        // 24 bytes.
                        binReader.BaseStream.Position += lenName - 24; // just in case the alignment is off check only in loop
                        break;
                }
                
                binReader.BaseStream.Position += 4; //signature
            }
        }

        /// <summary>
        /// True when count bytes still fit in the stream; for example, with Length 1000 and
        /// Position 990, 10 passes and 11 fails.
        /// </summary>
        private bool IsWithinStream(long count)
        {
            return count >= 0 && count <= binReader.BaseStream.Length - binReader.BaseStream.Position;
        }

        private void ReadREFP()
        {
            // A REFP record is the int32 scene node number, an int32 key length, and the key
            // characters; Add throws if a node number repeats.
            int nodenumber = binReader.ReadInt32();
            int keylen = binReader.ReadInt32();
            if (!IsWithinStream(keylen))
            {
                throw new InvalidDataException("Invalid REFP key length");
            }

            string temp = new string(binReader.ReadChars(keylen));

            string key = temp.Trim(new char[] { '\0' });
            refpSceneDict.Add(nodenumber, key);
        }

        // this method is used for normal reading config process
        // basically the same as Validate() but with added Reading
        // functionality
        public List<ObjectModel> Read(string filename)
        {
            // Logs and reports progress at the start and end, and returns at most one model.
            RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.Info);
            RaiseProgressEvent(0);

            // stream is already open check otherwise
            binReader = new BinaryReader(File.Open(filename, FileMode.Open), Encoding.ASCII);
            // The whole file length is the extent of the model.
            ObjectModel mdlObj = ReadMDL(binReader.BaseStream.Length);
            binReader.Close();

            List<ObjectModel> objList = new List<ObjectModel>();
            // A null result, which happens when the form type is not MDLX, leaves the list empty.
            if (mdlObj != null)
            {
                mdlObj.FilePath = filename;
                objList.Add(mdlObj);
            }
            RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.Info);
            RaiseProgressEvent(1);

            return objList;
        }

        private void ReadLODE(int count)
        {
            // A single LOD number applies to every PART in this chunk.
            int lod = binReader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string part = new string(binReader.ReadChars(4)); // header --> PART
                // The ten ints below are read only when the tag is PART.
                if (part == "PART")
                {
                    int a1 = binReader.ReadInt32();
                    int a2 = binReader.ReadInt32(); // something with shadow LOD: fsfspirit.mdl:19379 fffffff8 vs. ffffffff
                    int scenepointer = binReader.ReadInt32(); // 0xffffffff points to nothing
                    int materialoffset = binReader.ReadInt32();
                    int verticesoffset = binReader.ReadInt32();
                    int inxoffsetbase = binReader.ReadInt32();
                    int a8 = binReader.ReadInt32();
                    int beginindex = binReader.ReadInt32();
                    int countI = binReader.ReadInt32();
                    int a11 = binReader.ReadInt32();

                    ModelPart mdlPart = new ModelPart();
                    partList.Add(mdlPart);
                    partSceneRefList.Add(scenepointer);

                    mdlPart.LOD = lod;

                    // materialoffset indexes materialList, so MATE must be read before LODE.
                    mdlPart.Material = materialList[materialoffset];

                    // Walks countI indices three at a time; for example, beginindex 6 and countI 6
                    // build two triangles, from indices 6-8 and 9-11.
                    for (int n = beginindex; n < (beginindex + countI); n += 3)
                    {
                        Triangle t = new Triangle();
                        for (int p = 0; p < 3; p++)
                        {
                            // Each stored index is offset by inxoffsetbase and used in the VERT
                            // list chosen by verticesoffset; for example, index value 2 with base
                            // 100 takes vertex 102 of that list.
                            t.Vertices[p] = vertexBuffer[verticesoffset][(indexList[n + p]+inxoffsetbase)];
                        }
                        t.flipTriangle();
                        mdlPart.TriangleList.Add(t);
                    }
                }
            }
        }

        /// <summary>
        /// A key is a 1-byte type and four floats (17 bytes); type 4 adds a time float (21 bytes).
        /// Any extra bytes in a longer key are skipped, for example 4 bytes for a type 4 key of
        /// length 25.
        /// </summary>
        private void ReadXANK(int length)
        {
            int type = binReader.ReadByte();
            float x = binReader.ReadSingle();
            float y = binReader.ReadSingle();
            float z = binReader.ReadSingle();
            float d = binReader.ReadSingle(); // quaternion w
            if (type == 0x04)
            {
                float time = binReader.ReadSingle();
                AnimationKey key = new AnimationKey(x, y, z, d, time);
                currentAnimation.AddKey(key);
                if (length > 21)
                {
                    binReader.ReadBytes(length-21);
                }
            }
            else
            {
                AnimationKey key = new AnimationKey(x, y, z, d);
                currentAnimation.AddKey(key);
                if (length > 17)
                {
                    binReader.ReadBytes(length-17);
                }
            }
            return;
        }

        /// <summary>
        /// The 12-byte header is a pad word, the node number and a time value, which is read but
        /// not used.
        /// </summary>
        private void ReadXANS()
        {
            binReader.ReadInt32(); //padd
            int nodenumber = binReader.ReadInt32();
            float time = binReader.ReadSingle();

            currentAnimation = new Animation(currentAnimationStream);

            List<Animation> aList;

            // Animations are grouped by node number, so several streams can add to the same node.
            if (animationList.ContainsKey(nodenumber))
            {
                animationList[nodenumber].Add(currentAnimation);
            }
            else
            {
                aList = new List<Animation>();
                aList.Add(currentAnimation);
                animationList.Add(nodenumber, aList);
            }
            
            
            string subid = new string(binReader.ReadChars(4));
            int length = binReader.ReadInt32();

            // Reads XANK sub-chunks until a different id turns up; that id and its length have
            // already been read by then.
            while (subid == "XANK")
            {
                if (!IsWithinStream(length))
                {
                    throw new InvalidDataException("Invalid XANK section length");
                }
                ReadXANK(length);

                subid = new string(binReader.ReadChars(4));
                length = binReader.ReadInt32();
            }
            // if files are not coded correctly and we read to much go back
            binReader.BaseStream.Position -= 8;
        }

        private void ReadXANI(int length)
        {
            // Despite its name, startPos holds the end position of this XANI chunk.
            long startPos = binReader.BaseStream.Position + length;

            // The header is a 16-byte GUID, a float that is read but not used, a 16-character
            // type, and a type parameter that runs up to and including the first null character.
            Guid guid = new Guid(binReader.ReadBytes(16));
            float unknown1 = binReader.ReadSingle();
            string type = new string(binReader.ReadChars(16));
            string typeparam = "";

            char c;
            do
            {
                // With the ASCII encoding set when the reader is opened, each ReadChar consumes
                // one byte.
                c = binReader.ReadChar();
                typeparam += c;
            }
            while (c != '\0');

            currentAnimationStream = new AnimationStream();

            currentAnimationStream.GUID = guid;
            currentAnimationStream.Type = type.Trim(new char[] { '\0' });
            currentAnimationStream.TypeParam = typeparam.Trim(new char[] { '\0' });

            // Reading of XANI menthod is NOT according to specs
            // there is another element between xani and xans that must be ignored
            // so rather than reading specific subsections jump from one maybe defined
            // section to the next one 
            string subid = new string(binReader.ReadChars(4));
            int nl = binReader.ReadInt32();

            // XANS records are parsed, and XAPS and XAPC are skipped by their length; any other id
            // ends the loop.
            while (subid == "XANS" || subid == "XAPS" || subid == "XAPC")
            {
                if (subid == "XANS")
                {
                    ReadXANS();
                }
                else
                {
                    binReader.BaseStream.Position += nl;
                }
                subid = new string(binReader.ReadChars(4));
                nl = binReader.ReadInt32();
            }


            // if files are not coded correctly and we read to much go back
            binReader.BaseStream.Position -= 8;
            // Whatever the sub-chunks consumed, the position is set to the end of the chunk, so
            // the main loop resumes right after it.
            if (binReader.BaseStream.Position != startPos)
            {
                binReader.BaseStream.Position = startPos;
            }

        }

        /// <summary>
        /// Each value is read into a local array and discarded.
        /// </summary>
        private void ReadSGBR(int count)
        {
            int[] SGBR = new int[count];
            for (int i = 0; i < count; i++)
            {
                SGBR[i] = binReader.ReadInt16();
            }
        }

        /// <summary>
        /// Each value is read into a local array and discarded.
        /// </summary>
        private void ReadSGJC(int count)
        {
            int[] SGJC = new int[count];
            for (int i = 0; i < count; i++)
            {
                SGJC[i] = binReader.ReadInt16();
            }
        }

        /// <summary>
        /// Each value is read into a local array and discarded.
        /// </summary>
        private void ReadSGVL(int count)
        {
            int[] SGVL = new int[count];
            for (int i = 0; i < count; i++)
            {
                SGVL[i] = binReader.ReadInt16();
            }
        }

        private void ReadSGAL(int count)
        {
            // Index i in this list is scene node i.
            animMap = new List<int>();
            for (int i = 0; i < count; i++)
            {
                int a = binReader.ReadInt16();
                animMap.Add(a);
            }
            
        }

        private void ReadSCEN(int count)
        {
            // parse scene graph
            // we are not doing directional scane graph, but use MDLX directional design
            // as in MDLX schema
            childMap = new List<int>();
            // Only the child and peer entries are kept; the parent and fourth fields are read to
            // keep the 8-byte records aligned.
            peerMap = new List<int>();
            for (int i = 0; i < count; i++)
            {
                int child = binReader.ReadInt16();
                int sibling = binReader.ReadInt16();
                int parent = binReader.ReadInt16();
                int unknown1 = binReader.ReadInt16();
                childMap.Add(child);
                peerMap.Add(sibling);
            }
        }

        private void ReadAMAP(int count)
        {
            transMap = new List<int>();
            for (int i = 0; i < count; i++)
            {
                // The first int of each pair is not used; the second indexes transformationList.
                int unknown1 = binReader.ReadInt32();
                int transid = binReader.ReadInt32();
                transMap.Add(transid);
            }
            

        }

        private void ReadTRAN(int count)
        {
            transformationList = new List<Transformation>();
            for (int i = 0; i < count; i++)
            {
                Transformation t = new Transformation();
                double[,] trans = new double[4, 4];
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        // Each group of four floats in the file is stored as column j, so the
                        // file's rows become matrix columns; for example, floats 13-15 (j = 3, k =
                        // 0-2) land in trans[0..2, 3].
                        trans[k, j] = binReader.ReadSingle();
                    }
                }
                t.SetMatrix(trans);

                transformationList.Add(t);
            }
        }

        private void ReadINDE(int count)
        {
            indexList = new List<int>();
            for (int i = 0; i < count; i++)
            {
                // Indices are unsigned 16-bit (0-65535); the per-part base offset added in
                // ReadLODE extends their reach.
                int point = binReader.ReadUInt16();
                indexList.Add(point);
            }
        }

        private void ReadVERT(int count)
        {
            List<Vertex> vertices = new List<Vertex>();
            for (int i = 0; i < count; i++)
            {
                Vertex vert = new Vertex();
                
                float x = binReader.ReadSingle();
                float y = binReader.ReadSingle();
                float z = binReader.ReadSingle();

                vert.coor = new Vector3d(x, y, z);

                x = binReader.ReadSingle();
                y = binReader.ReadSingle();
                z = binReader.ReadSingle();

                vert.normal = new Vector3d(x, y, z);

                x = binReader.ReadSingle();
                y = binReader.ReadSingle();

                // The third texture coordinate is always 0.
                vert.texcoor = new Vector3d(x, y, 0);

                vertices.Add(vert);
                
            }

            // Each VERT chunk becomes a new list rather than growing an earlier one.
            vertexBuffer.Add(vertices);
        }

        private void ReadMATE(int count)
        {
            materialList = new List<Material>();

            for (int i = 0; i < count; i++)
            {
                Texture tex = null;
                Material m;

                
                MaterialFlags flag1 = (MaterialFlags)binReader.ReadUInt32();
                MaterialFlags2 flag2 = (MaterialFlags2)binReader.ReadUInt32();
                // t1-t7 are indices into textureList, used only when the matching flag is set: t1
                // diffuse, t2 detail, t3 bump, t4 specular, t5 emissive, t6 reflection, t7
                // fresnel.
                int t1 = binReader.ReadInt32();
                int t2 = binReader.ReadInt32();
                int t3 = binReader.ReadInt32();
                int t4 = binReader.ReadInt32();
                int t5 = binReader.ReadInt32();
                int t6 = binReader.ReadInt32();
                int t7 = binReader.ReadInt32();

                // C# evaluates arguments left to right, so each color's four floats are read in
                // the order they are written.
                Color diffuse = new Color(binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(), Color.colorType.diffuse);
                Color specular = new Color(binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(), Color.colorType.specular);

                // Ambient copies the diffuse RGB, and emissive starts black.
                Color ambient = new Color(diffuse.r, diffuse.g, diffuse.b, Color.colorType.ambient);
                Color emissive = new Color(0.0, 0.0, 0.0, Color.colorType.emissive);

               

                // mapping of texture references start
                if ((flag1 & MaterialFlags.HasDiffuseTexture) == MaterialFlags.HasDiffuseTexture)
                {
                    tex = new Texture(textureList[t1].TrimEnd(new char[] { '\0' }));
                }

                // if no main is set we cannot set subs
                if (tex == null)
                {
                    m = new Material(diffuse, specular, ambient, emissive);
                }
                else
                {
                    m = new Material(tex, diffuse, specular, ambient, emissive);

                    if ((flag1 & MaterialFlags.HasBumpmapTexture) == MaterialFlags.HasBumpmapTexture)
                    {
                        tex.AddSubTexture(textureList[t3].TrimEnd(new char[] { '\0' }), Texture.TextureType.bump);
                    }

                    if ((flag1 & MaterialFlags.HasDetailTexture) == MaterialFlags.HasDetailTexture)
                    {
                        tex.AddSubTexture(textureList[t2].TrimEnd(new char[] { '\0' }), Texture.TextureType.detail);
                    }

                    if ((flag1 & MaterialFlags.HasEmissiveTexture) == MaterialFlags.HasEmissiveTexture)
                    {
                        tex.AddSubTexture(textureList[t5].TrimEnd(new char[] { '\0' }), Texture.TextureType.emissive);
                    }

                    // Any of the three fresnel flags selects the single fresnel texture at t7.
                    if ((flag1 & MaterialFlags.HasFresnelRampTexture_Diffuse) == MaterialFlags.HasFresnelRampTexture_Diffuse ||
                        (flag1 & MaterialFlags.HasFresnelRampTexture_Reflection) == MaterialFlags.HasFresnelRampTexture_Reflection ||
                        (flag1 & MaterialFlags.HasFresnelRampTexture_Specular) == MaterialFlags.HasFresnelRampTexture_Specular)
                    {
                        tex.AddSubTexture(textureList[t7].TrimEnd(new char[] { '\0' }), Texture.TextureType.fresnel);
                    }

                    if ((flag1 & MaterialFlags.HasReflectionTexture) == MaterialFlags.HasReflectionTexture)
                    {
                        tex.AddSubTexture(textureList[t6].TrimEnd(new char[] { '\0' }), Texture.TextureType.reflection);
                    }

                    if ((flag1 & MaterialFlags.HasSpecularTexture) == MaterialFlags.HasSpecularTexture)
                    {
                        tex.AddSubTexture(textureList[t4].TrimEnd(new char[] { '\0' }), Texture.TextureType.specular);
                    }
                }



                // mapping of texture references end

                m.SpecularPower = binReader.ReadSingle();
                m.DetailMapScale = binReader.ReadSingle();
                m.BumpMapScale = binReader.ReadSingle();
                m.ReflectionScale = binReader.ReadSingle();
                m.PrecipitationOffset = binReader.ReadSingle();

                int unknown2 = binReader.ReadInt32();
                
                m.SpecularBloomFloor = binReader.ReadSingle();
                m.AmbientLightScale = binReader.ReadSingle();

                m.SourceBlend = (Material.EBlend)binReader.ReadInt32();
                m.DestinationBlend = (Material.EBlend)binReader.ReadInt32();
                m.AlphaTestFunction = (Material.EAlphaTest)binReader.ReadInt32();
                m.AlphaTestThreshold = binReader.ReadSingle();
                m.AlphaFinalMultiply = binReader.ReadSingle();

                // The stored flag marks a specular material, so it is negated for the property.
                m.NoBaseMaterialSpecular = !((flag1 & MaterialFlags.IsSpecular) == MaterialFlags.IsSpecular); // invert this flag
                m.UseGlobalEnvironmentMap = ((flag1 & MaterialFlags.UseGlobalEnvironmentMap) == MaterialFlags.UseGlobalEnvironmentMap);
                m.FresnelDiffuse = ((flag1 & MaterialFlags.HasFresnelRampTexture_Diffuse) == MaterialFlags.HasFresnelRampTexture_Diffuse);
                m.FresnelReflection = ((flag1 & MaterialFlags.HasFresnelRampTexture_Reflection) == MaterialFlags.HasFresnelRampTexture_Reflection);
                m.FresnelSpecular = ((flag1 & MaterialFlags.HasFresnelRampTexture_Specular) == MaterialFlags.HasFresnelRampTexture_Specular);
                m.ApplyPrecipitationOffset = ((flag1 & MaterialFlags.ApplyOffsetToPrecipitation) == MaterialFlags.ApplyOffsetToPrecipitation);
                m.Precipitation = ((flag1 & MaterialFlags.TakeIntoAccountPrecipitation) == MaterialFlags.TakeIntoAccountPrecipitation);
                m.BlendEnvironmentByInverseDiffuseAlpha = ((flag1 & MaterialFlags.BlendEnvironmentByInverseDiffuseAlpha) == MaterialFlags.BlendEnvironmentByInverseDiffuseAlpha);
                m.BlendEnvironmentBySpecularAlpha = ((flag1 & MaterialFlags.BlendEnvironmentBySpecularAlpha) == MaterialFlags.BlendEnvironmentBySpecularAlpha);
                m.AssumeVerticalNormal = ((flag1 & MaterialFlags.AssumeVerticalNormal) == MaterialFlags.AssumeVerticalNormal);
                m.ZWriteAlpha = ((flag1 & MaterialFlags.ZWriteAlpha) == MaterialFlags.ZWriteAlpha);
                m.NoZWrite = ((flag1 & MaterialFlags.NoZWrite) == MaterialFlags.NoZWrite);
                m.BloomMaterialByCopying = ((flag1 & MaterialFlags.BloomMaterialByCopying) == MaterialFlags.BloomMaterialByCopying);
                m.BloomMaterialModulatingByAlpha = ((flag1 & MaterialFlags.BloomMaterialModulatingByAlpha) == MaterialFlags.BloomMaterialModulatingByAlpha);
                m.VolumeShadow = ((flag1 & MaterialFlags.VolumeShadow) == MaterialFlags.VolumeShadow);
                m.NoShadow = ((flag1 & MaterialFlags.NoShadow) == MaterialFlags.NoShadow);
                m.ZTestAlpha = ((flag1 & MaterialFlags.ZTestAlpha) == MaterialFlags.ZTestAlpha);
                m.SetFinalAlphaRender = ((flag1 & MaterialFlags.SetFinalAlphaValueAtRenderTime) == MaterialFlags.SetFinalAlphaValueAtRenderTime);
                m.SkinnedMesh = ((flag1 & MaterialFlags.SkinnedMesh) == MaterialFlags.SkinnedMesh);
                m.AllowSpecularBloom = ((flag1 & MaterialFlags.AllowSpecularBloom) == MaterialFlags.AllowSpecularBloom);
                m.AllowEmissiveBloom = ((flag1 & MaterialFlags.AllowEmissiveBloom) == MaterialFlags.AllowEmissiveBloom);
                m.BlendDiffuseByDiffuseAlpha = ((flag1 & MaterialFlags.BlendDiffuseByDiffuseAlpha) == MaterialFlags.BlendDiffuseByDiffuseAlpha);
                m.BlendDiffuseByInverseSpecularAlpha = ((flag1 & MaterialFlags.BlendDiffuseByInverseSpecularAlpha) == MaterialFlags.BlendDiffuseByInverseSpecularAlpha);
                m.PrelitVertices = ((flag1 & MaterialFlags.PrelitVertices) == MaterialFlags.PrelitVertices);

                m.BlendConstant = ((flag2 & MaterialFlags2.BlendConstant) == MaterialFlags2.BlendConstant);
                m.ForceTextureWrap = ((flag2 & MaterialFlags2.ForceTextureAddressWrap) == MaterialFlags2.ForceTextureAddressWrap);
                m.ForceTextureClamp = ((flag2 & MaterialFlags2.ForceTextureAddressClamp) == MaterialFlags2.ForceTextureAddressClamp);
                m.DoubleSided = ((flag2 & MaterialFlags2.DoubleSided) == MaterialFlags2.DoubleSided);
                
                
                // there are 8 possible Emissive modes check flags as they seem to be user defined anyway
                // cannot detect blend mode from FSX objects
                if ((flag1 & MaterialFlags.EmissiveMode_Blend) == MaterialFlags.EmissiveMode_Blend)
                {
                    m.EmissiveMode = Material.EEmissiveMode.mix;
                }
                else if ((flag2 & MaterialFlags2.EmissiveMode_Additive) == MaterialFlags2.EmissiveMode_Additive)
                {
                    m.EmissiveMode = Material.EEmissiveMode.add;
                }
                else if ((flag2 & MaterialFlags2.EmissiveMode_AdditiveNightOnlyUserControlled) == MaterialFlags2.EmissiveMode_AdditiveNightOnlyUserControlled)
                {
                    m.EmissiveMode = Material.EEmissiveMode.controllerNight;
                }
                else if ((flag2 & MaterialFlags2.EmissiveMode_AdditiveUserControlled) == MaterialFlags2.EmissiveMode_AdditiveUserControlled)
                {
                    m.EmissiveMode = Material.EEmissiveMode.controllerAdd;
                }
                else if ((flag2 & MaterialFlags2.EmissiveMode_BlendUserControlled) == MaterialFlags2.EmissiveMode_BlendUserControlled)
                {
                    m.EmissiveMode = Material.EEmissiveMode.controllerMix;
                }
                else if ((flag2 & MaterialFlags2.EmissiveMode_MultiplyBlend) == MaterialFlags2.EmissiveMode_MultiplyBlend)
                {
                    m.EmissiveMode = Material.EEmissiveMode.multiply;
                }
                else if ((flag2 & MaterialFlags2.EmissiveMode_MultiplyBlendUserControlled) == MaterialFlags2.EmissiveMode_MultiplyBlendUserControlled)
                {
                    m.EmissiveMode = Material.EEmissiveMode.controllerMultiply;
                }

                
                


                materialList.Add(m);
            }
        }

        private void ReadTEXT(int count)
        {
            textureList = new List<string>();
            for (int i = 0; i < count; i++)
            {
                // Names are kept at their full 64 characters with padding.
                textureList.Add(new string(binReader.ReadChars(64)));
            }
        }

        /// <summary>
        /// buffer[i] holds the parent under which scene node i's nodes are hung. A node passes its
        /// first node on to its child and its own parent on to its peer, which needs every child
        /// and peer index to be greater than i. For example, node 0 with child 1, and node 1 with
        /// peer 2, put nodes 1 and 2 under node 0's first node.
        /// </summary>
        private void PostProcessSceneGraph()
        {
            // rebuild scene graph according to MDLX design
            // LODS are conencted under root
            // root has only one child

            
            // buffer for referenced nodes
            SceneGraphNode[] buffer = new SceneGraphNode[peerMap.Count];

            // erect dummy root node
            SceneGraphNode dummyRoot = new SceneGraphNode();
            SceneGraphNode dummyChild = new SceneGraphNode();

            // add dummy transform to dummy.. another... to dummy...group..node
            // another ....transform.  because:
            // first transform is the bounding box for aircraft sections
            // second transformation is the shadowbox bounding box
            Transformation t = new Transformation();
            // The 3×3 matrix is a permutation that swaps the second and third axes.
            t.SetRotationByMatrix(1, 0, 0, 0, 0, 1, 0, 1, 0);
            dummyChild.Transform.Add(t);

            dummyRoot.Children.Add(dummyChild);
            obj.RootNode = dummyRoot;

            // important cache first SceneGraphNode to attach next ...(direct root child)
            // attachment
            buffer[0] = dummyChild;

            
            for (int i = 0; i < peerMap.Count; i++)
            {
                List<SceneGraphNode> tempNodeList = new List<SceneGraphNode>();

                // rebuild according to SCEN node number
                for (int j = 0; j < partSceneRefList.Count; j++)
                {
                    // Parts are matched by the scene pointer from their PART record.
                    if (partSceneRefList[j] == i)
                    {
                        tempNodeList.Add(partList[j]);
                    }
                }

                // add reference points to SceneGraph
                if (refpSceneDict != null && refpSceneDict.ContainsKey(i))
                {
                    // A name that is known from ATTO uses the parsed object; otherwise a bare
                    // AttachedObject that holds only the name is inserted.
                    if (attoDict != null && attoDict.ContainsKey(refpSceneDict[i]))
                    {
                        // set object otherwise ignore reference point
                        tempNodeList.Add(attoDict[refpSceneDict[i]]);
                    }
                    else
                    {
                        // this should not happen SharpDevelop may put stuff into array 
                        // even if they are not there
                        AttachedObject attobj = new AttachedObject();
                        attobj.AttachPointName = refpSceneDict[i];
                        tempNodeList.Add(attobj);

                    }
                }

                // add dummy if nothing found for this node
                // this can happen for attachpoints where this seems to be the way to define
                // where to place the attachments.
                if (tempNodeList.Count == 0)
                {
                    // An empty placeholder makes sure tempNodeList[0] exists when the children are
                    // attached.
                    tempNodeList.Add(new SceneGraphNode());
                }

                // add transforms to scene graph
                // this implementation is not dependent if there is a transformtion sequence
                // or animation sequence
                if (transMap[i] != -1)
                {
                    foreach (SceneGraphNode node in tempNodeList)
                    {
                        node.Transform.Add(transformationList[transMap[i]]);
                    }
                }

                // animMap[i] must be a key in animationList, or the lookup throws; all of that
                // key's animations are added after the static transform.
                if (animMap[i] != -1)
                {
                    foreach (SceneGraphNode node in tempNodeList)
                    {
                        foreach (Animation a in animationList[animMap[i]])
                        {
                            node.Transform.Add(a);
                        }
                    }
                }

                // attach nodes to scene tree
                buffer[i].Children.AddRange(tempNodeList);

                if (childMap[i] != -1)
                {
                    // attach first element to buffer this is used by childnodes
                    // principle: the relevant parent is recorded
                    buffer[childMap[i]] = tempNodeList[0];
                }

                // A peer shares node i's parent, so it receives the same buffer entry.
                if (peerMap[i] != -1)
                {
                    // attach buffer to child node is used by peers
                    buffer[peerMap[i]] = buffer[i];
                }

            }
        }
    }
}
