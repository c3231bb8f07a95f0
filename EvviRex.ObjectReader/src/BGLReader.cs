/*
 * Turns a binary BGL record stream into a list of SCASMCommand text lines, one record at a time.
 * DecodeMemoryStream sets up the shared binReader and labelList, then calls ReadNextCommand
 * repeatedly. Each call reads a 16-bit opcode, consumes that opcode's operands, and returns either
 * a command string or null for a record it skips. Branch and call records turn their relative
 * offsets into absolute byte positions and store them in labelList. After each record the loop
 * inserts a ":L<hex>" label line when the current position is one of those targets. Read
 * classifies a file through CheckType and reports the result through the OnLogMessage event.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using ObjectModel3D;
using ObjectEditor;

namespace EvviRex
{
    public class BGLReader : IObjectReader
    {
        /// <summary>
        /// Maps 16-bit BGL opcodes to names. Several names share a value: HORIZON and
        /// TAXI_MARKINGS, FACET_TMAP and FACET4_TMAP, NEW_BUILDING and GENERIC_OBJECT,
        /// TRANSFORM_INDIRECT and MAX. C# rejects duplicate case labels, so the switch in
        /// ReadNextCommand can use only one name per value.
        /// </summary>
        enum BGLOpcode
        {
            EOF = 0x0000,
            LOGOL = 0x0001,
            NOOP = 0x0002,
            CASE = 0x0003,
            DEBUG = 0x0004,
            SURFACE = 0x0005,
            SPNT = 0x0006,
            CPNT = 0x0007,
            CLOSURE = 0x0008,
            GSURF = 0x0009,
            GSPNT = 0x000a,
            GCPNT = 0x000b,
            GCLOSURE = 0x000c,
            JUMP = 0x000d,
            DEFRES = 0x000e,
            STRRES = 0x000f,
            CNTRES = 0x0010,
            GDEFRES = 0x0011,
            GSTRRES = 0x0012,
            GCNTRES = 0x0013,
            SETCOLOR = 0x0014,
            ELEVATION_MAP = 0x0015,
            DBG_DEBUG = 0x0016,
            TEXTURE_ENABLE = 0x0017,
            TEXTURE = 0x0018,
            PALETTE = 0x0019,
            RESLIST = 0x001a,
            IFIN_BOX_PLANE = 0x001b,
            IFIN2 = 0x001c,
            FACE = 0x001d,
            HAZE = 0x001e,
            HORIZON = 0x001f,
            TAXI_MARKINGS = 0x001f,
            FACET_TMAP = 0x0020,
            FACET4_TMAP = 0x0020,
            IFIN3 = 0x0021,
            RETURN = 0x0022,
            CALL = 0x0023,
            IFIN1 = 0x0024,
            SEPARATION_PLANE = 0x0025,
            SETWRD = 0x0026,
            TEXTURED_FACET = 0x0027,
            BALL = 0x0028,
            GRESLIST = 0x0029,
            GFACETN = 0x002A,
            ADDOBJ_32 = 0x002b,
            REJECT = 0x002c,
            SCOLOR24 = 0x002d,
            LCOLOR24 = 0x002e,
            NEW_SCALE = 0x002f,
            BRIGHTNESS = 0x0030,
            RESROW = 0x0031,
            ADDOBJ = 0x0032,
            INSTANCE_CALL = 0x0033,
            SUPER_SCALE = 0x0034,
            PNTROW = 0x0035,
            PNTROWM = 0x0036,
            PNT = 0x0037,
            CONCAVE = 0x0038,
            IFMASK = 0x0039,
            VPOSITION = 0x003A,
            VINSTANCE_CALL = 0x003b,
            POSITION = 0x003c,
            SEED = 0x003d,
            FACET = 0x003e,
            SHADOW_CALL = 0x003F,
            SHADOW_VPOSITION = 0x0040,
            SHADOW_VICALL = 0x0041,
            POLYGON_RUNWAY = 0x0042,
            NEW_TEXTURE = 0x0043,
            TEXTURE_RUNWAY = 0x0044,
            STROBEROW = 0x0045,
            POINT_VICALL = 0x0046,
            MAP_SCALE = 0x0047,
            VAR_SEG = 0x0048,
            BUILDING = 0x0049,
            LANDING_LIGHTS = 0x004a,
            BAO_LIBRARY = 0x004b,
            VSCALE = 0x004C,
            VAR2LOW64K = 0x004D,
            LOW64K2VAR = 0x004e,
            MOVWRD = 0x004f,
            GCOLOR = 0x0050,
            LCOLOR = 0x0051,
            SCOLOR = 0x0052,
            GCOLOR_ABS = 0x0053,
            ASMCALL = 0x0054,
            SURFACE_TYPE = 0x0055,
            SET_WEATHER = 0x0056,
            WEATHER = 0x0057,
            TEXTURE_BOUNDS = 0x0058,
            VAR_SEG_ID = 0x0059,
            SEED_ADDOBJ = 0x005A,
            INDIRECT_CALL = 0x005b,
            FAR_CALL = 0x005c,
            TEXTURE_REPEAT = 0x005d,
            TEXTURE_ROTATE = 0x005e,
            IFSIZEV = 0x005f,
            FACE_TMAP = 0x0060,
            RESLIST_SCALE = 0x0061,
            IFVIS = 0x0062,
            LIBRARY = 0x0063,
            LIST = 0x0064,
            VSCOLOR = 0x0065,
            VGCOLOR = 0x0066,
            VLCOLOR = 0x0067,
            TMAP_LIGHT_SHADE = 0x0068,
            ROAD_START = 0x0069,
            ROAD_CONT = 0x006a,
            RIVER_START = 0x006b,
            RIVER_CONT = 0x006c,
            IFSIZEH = 0x006d,
            TAXIWAY_START = 0x006e,
            TAXIWAY_CONT = 0x006f,
            AREA_SENSE = 0x0070,
            ALTITUDE_SET = 0x0071,
            APPROACH_LIGHTS = 0x0072,
            IFINBOXP = 0x0073,
            ADD_CATEGORY = 0x0074,
            ADD_MOUNTAIN = 0x0075,
            BGL = 0x0076,
            SCALE_AGL = 0x0077,
            ROAD_CONTW = 0x0078,
            RIVER_CONTW = 0x0079,
            GFACET_TMAP = 0x007a,
            GFACE_TMAP = 0x007b,
            SELECT = 0x007c,
            PERSPECTIVE = 0x007d,
            SETWORD_LOW64K = 0x007e,
            CITY = 0x007f,
            RESPNT = 0x0080,
            ANTI_ALIAS = 0x0081,
            SHADOW_POSITION = 0x0082,
            RESCALE = 0x0083,
            SURFACE_NORMAL = 0x0084,
            ASD_NAME = 0x0085,
            NOOP3 = 0x0086,
            FIXED_COLORS = 0x0087,
            JUMP_32 = 0x0088,
            VAR_BASE_32 = 0x0089,
            CALL_32 = 0x008a,
            ADDCAT_32 = 0x008b,
            ASM_CALL_32 = 0x008c,
            FILE_MARKER_32 = 0x008d,
            VFILE_MARKER = 0x008e,
            ALPHA = 0x008f,
            TRIANGLE_FAN = 0x0090,
            TEXT = 0x0091,
            MIPMAP = 0x0092,
            SPECULAR = 0x0093,
            CRASH = 0x0094,
            CRASH_INDIRECT = 0x0095,
            CRASH_START = 0x0096,
            CRASH_SPHERE = 0x0097,
            CRASH_BOX = 0x0098,
            SET_CRASH = 0x0099,
            TILED_ELEVATION_MAP = 0x009A,
            VRESLIST = 0x009b,
            VLIBRARY_CALL = 0x009c,
            VSCALEV = 0x009d,
            INTERPOLATE = 0x009e,
            OVERRIDE = 0x009f,
            NEW_BUILDING = 0x00a0,
            GENERIC_OBJECT = 0x00a0,
            SET_CLASSIFICATION_LIST_ENTRY = 0x00a1,
            SET_CURRENT_VARIATION_TEXTURE_LIST = 0x00a2,
            TILED_CLASSIFICATION_ELEVATION_MAP = 0x00a3,
            VALPHA = 0x00a4,
            SET_CURRENT_VARIATION_FROM_CLASSIFICATION = 0x00a5,
            TARGET_INDICATOR = 0x00a6,
            SPRITE_VICALL = 0x00a7,
            TEXTURED_ROAD = 0x00a8,
            IFIN_INSTANCED_BOX_PLANE = 0x00a9,
            NEW_RUNWAY = 0x00aa,
            OBJECT_MARKER = 0x00ab,
            ZBIAS = 0x00ac,
            ANIMATE = 0x00ad,
            TRANSFORM_END = 0x00ae,
            TRANSFORM_MAT = 0x00af,
            CRASH_OCTTREE = 0x00b0,
            TAG = 0x00b1,
            LIGHT = 0x00b2,
            IFINF1 = 0x00b3,
            TEXTURE_SIZE = 0x00b4,
            VERTEX_LIST = 0x00b5,
            MATERIAL_LIST = 0x00b6,
            TEXTURE_LIST = 0x00b7,
            SET_MATERIAL = 0x00b8,
            DRAW_TRILIST = 0x00b9,
            DRAW_LINELIST = 0x00ba,
            DRAW_POINTLIST = 0x00bb,
            BEGIN = 0x00bc,
            END = 0x00bd,
            TAXIWAY_SIGN_LIST = 0x00be,
            MOUSERECT_LIST = 0x00bf,
            SET_MOUSERECT = 0x00c0,
            SET_MATERIAL_ANIMATE = 0x00c1,
            MODWORD = 0X00C2,
            ANIMATE_INDIRECT = 0X00C3,
            SET_MATRIX_INDIRECT = 0X00C4,
            POINTVI_INDIRECT = 0X00C5,
            TRANSFORM_INDIRECT = 0X00C6,
            MAX = 0x00c6,
            MAC = 0x00c7
        }


        enum BGLType
        {
            SECTION9,
            BGLCOMP9,
            BGLCOMPX,
            OTHER
        }

        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        /// <summary>
        /// Raised through raiseLogEvent for each information, warning or error message. With no
        /// subscriber the message is simply dropped.
        /// </summary>
        public event EventLogMessageHandler OnLogMessage;

        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
        public event ProgressMessageHandler OnProgressMessage;

        /// <summary>
        /// Wraps the text with the fixed source name "BGLReader" and the current local time, then
        /// raises OnLogMessage only if a handler is attached.
        /// </summary>
        private void raiseLogEvent(string message,
                                   EventLogArgs.EventLogLevel level)
        {
            EventLogArgs log = new EventLogArgs(message, "BGLReader", DateTime.Now, level);
            if (OnLogMessage != null)
            {
                OnLogMessage(log);
            }
        }

        /// <summary>
        /// Reader over the stream being decoded. It is set by DecodeMemoryStream for one decode and
        /// cleared afterwards, so ReadNextCommand can run only inside that loop.
        /// </summary>
        private BinaryReader binReader;
        /// <summary>
        /// Absolute byte positions that branch and call records point to, collected during decoding
        /// so DecodeMemoryStream can emit a label line on reaching one of them. The list is
        /// recreated empty on every DecodeMemoryStream call.
        /// </summary>
        private List<UInt32> labelList;

        #region IBGLReader Members

        /// <summary>
        /// Classifies the file with CheckType and reports the kind. Section 9 and BGLComp files are
        /// logged at Information level, anything else at Error level.
        /// </summary>
        public List<ObjectModel3D.ObjectModel> Read(string filename)
        {
            List<ObjectModel3D.ObjectModel> returnVal = new List<ObjectModel3D.ObjectModel>();

            BGLType type = CheckType(filename);
            switch (type)
            {
                case BGLType.SECTION9:
                    raiseLogEvent("The file " + filename + " contains section 9 data",
                        EventLogArgs.EventLogLevel.Information);
                    
                    return returnVal;
                    
                case BGLType.BGLCOMP9:
                case  BGLType.BGLCOMPX :
                    raiseLogEvent("The file " + filename + " is a BGLComp BGL file",
                        EventLogArgs.EventLogLevel.Information);
                    return returnVal;

                case BGLType.OTHER:
                    raiseLogEvent("The file " + filename + " is not of a supported BGL type",
                        EventLogArgs.EventLogLevel.Error);
                    
                    return returnVal;
            }
            return returnVal;
        }

        private BGLType CheckType(string filename)
        {
            return BGLType.OTHER;
        }

        /// <summary>
        /// Decodes one record starting at the current stream position and leaves the position at
        /// the start of the next record. Returns the SCASM text for the record, or null when the
        /// record is consumed without output.
        /// </summary>
        private SCASMCommand ReadNextCommand()
        {
            // Opcodes are 16-bit little-endian values, which is how BinaryReader reads them.
            // Casting a value that has no enum name is legal in C#, and such a value lands in the
            // default branch.
            int opValue = binReader.ReadInt16();
            BGLOpcode opCode = (BGLOpcode)opValue;
            switch (opCode)
            {
                case BGLOpcode.NEW_TEXTURE:
                    // recordSize counts the whole record from the opcode. The header is 2 opcode +
                    // 2 size + 2 skipped + 2 extent + 4 one-byte fields = 12 bytes, so a
                    // recordSize of 24 leaves 12 characters of file name.
                    Int32 recordSize = binReader.ReadInt16();
                    binReader.ReadInt16();
                    Int16 extent = binReader.ReadInt16();
                    byte type = binReader.ReadByte();
                    byte bpp = binReader.ReadByte();
                    byte width = binReader.ReadByte();
                    byte height = binReader.ReadByte();
                    string fileName = new string(binReader.ReadChars(recordSize - 12));
                    // The name field is padded with null characters to fill the record; trimming
                    // removes that padding.
                    fileName = fileName.Trim('\0');

                    // The four one-byte format fields are written in hex, while the extent is
                    // written in decimal.
                    return new SCASMCommand("LoadBitmap( 0 " + extent + " " + bpp.ToString("X") + " " + type.ToString("X") + " " + width.ToString("X") + " "
                        + height.ToString("X") + " " + fileName + ")");

                case BGLOpcode.SCOLOR24:
                    // Four one-byte values follow the opcode. The text puts the second byte first,
                    // in hex, followed by the first, third and fourth bytes in decimal.
                    byte sRed = binReader.ReadByte();
                    byte sBlue = binReader.ReadByte();
                    byte sGreen = binReader.ReadByte();
                    byte sAlpha = binReader.ReadByte();
                    return new SCASMCommand("RGBSColor(  " + sBlue.ToString("X") + " " + sRed.ToString() + " " + sGreen.ToString() + " " + sAlpha.ToString() + ")");

                case BGLOpcode.LCOLOR24:
                    // Same operand layout and output order as SCOLOR24: the second byte in hex,
                    // then the first, third and fourth bytes in decimal.
                    byte lRed = binReader.ReadByte();
                    byte lBlue = binReader.ReadByte();
                    byte lBlue2 = binReader.ReadByte();
                    byte lGreen = binReader.ReadByte();
                    return new SCASMCommand("RGBLColor(  " + lBlue.ToString("X") + " " + lRed.ToString() + " " + lBlue2.ToString() + " " + lGreen.ToString() + ")");

                case BGLOpcode.RETURN:
                    return new SCASMCommand("Return");
                    
                case BGLOpcode.JUMP:
                    // C# evaluates operands left to right, so Position is read before the 16-bit
                    // offset. For an opcode at 0x100 with offset 0x20, Position is 0x102 and the
                    // target is 0x102 + 0x20 - 2 = 0x120. Storing the target lets the decode loop
                    // emit the label :L120 there.
                    UInt32 jump = (UInt32)binReader.BaseStream.Position + (UInt16)binReader.ReadUInt16() - 2;
                    labelList.Add(jump);
                    return new SCASMCommand("Jump( :L"+jump.ToString("X")+" )");

                case BGLOpcode.IFMASK:
                    // Same target calculation as JUMP. The two 16-bit operands are read after the
                    // offset, in output order, because concatenation operands are evaluated left
                    // to right.
                    UInt32 jREnd = (UInt32)binReader.BaseStream.Position + (UInt16)binReader.ReadUInt16() - 2;
                    labelList.Add(jREnd);
                    return new SCASMCommand("IfVarAnd( :L"+jREnd.ToString("X")+" "+ binReader.ReadInt16() +" "+ binReader.ReadInt16()+" )");

                case BGLOpcode.IFIN1:
                    UInt32 jUEnd = (UInt32)binReader.BaseStream.Position + (UInt16)binReader.ReadUInt16() - 2;
                    labelList.Add(jUEnd);
                    // Three signed 16-bit operands follow the offset and are written in stream
                    // order.
                    return new SCASMCommand("IfVarRange( :L"+jUEnd.ToString("X")+" "+ binReader.ReadInt16()+" "+ binReader.ReadInt16()+" "+ binReader.ReadInt16()+ " )");

                case BGLOpcode.SETWRD:
                    // Two signed 16-bit operands, written in the order they are read.
                    return new SCASMCommand("SetVar( " + binReader.ReadInt16() + " " + binReader.ReadInt16() + " )");

                case BGLOpcode.LIGHT:
                    // The operands take 42 bytes after the opcode: a 16-bit type, three floats, a
                    // 32-bit intensity, two floats, four colour bytes and three more floats. The
                    // floats are widened to double only so they can be formatted.
                    Int16 lightType = binReader.ReadInt16();
                    double lightX = binReader.ReadSingle();
                    double lightY = binReader.ReadSingle();
                    double lightZ = binReader.ReadSingle();
                    Int32 lightIntensity = binReader.ReadInt32();
                    double lightLinear = binReader.ReadSingle();
                    double lightQuadratic = binReader.ReadSingle();
                    byte lightBlue = binReader.ReadByte();
                    byte lightGreen = binReader.ReadByte();
                    byte lightRed = binReader.ReadByte();
                    byte lightAlpha = binReader.ReadByte();
                    double lightDirX = binReader.ReadSingle();
                    double lightDirY = binReader.ReadSingle();
                    double lightDirZ = binReader.ReadSingle();
                    // The four colour bytes are written in reverse stream order, with the last one
                    // read printed in hex.
                    return new SCASMCommand("Light( m " + lightType + " " + lightX + " " + lightY + " " + lightZ + " "
                        + lightIntensity + " " + lightLinear + " " + lightQuadratic + " "
                        + lightAlpha.ToString("X") + " " + lightRed + " " + lightGreen + " " + lightBlue + " "
                        + lightDirX + " " + lightDirY + " " + lightDirZ + " )");

                case BGLOpcode.TRANSFORM_END:
                    return new SCASMCommand("TransformEnd");

                case BGLOpcode.TRANSFORM_MAT:
                    StringWriter sTransMat = new StringWriter();
                    sTransMat.Write("Transform_Mat( ");
                    // Twelve single-precision values (48 bytes) are written space-separated, in
                    // stream order.
                    for (int i = 0; i < 12; i++)
                    {
                        double matValue = binReader.ReadSingle();
                        sTransMat.Write(matValue + " ");
                    }
                    sTransMat.Write(")");
                    return new SCASMCommand(sTransMat.ToString());

                case BGLOpcode.SPECULAR:
                    // The 16-bit operand is consumed so the stream stays aligned on the next
                    // record. Returning null keeps this record out of the command list.
                    binReader.ReadInt16();
                    return null;

                case BGLOpcode.GENERIC_OBJECT:
                    // Like NEW_TEXTURE's recordSize, this size counts the record from the opcode
                    // start.
                    Int16 endOfGObjRecord = binReader.ReadInt16();
                    Int16 gObjType = binReader.ReadInt16();
                    // Only this type value has its layout decoded: a 4-byte reserved field, an
                    // 80-character name, and a parameter string filling the rest of the record.
                    if (gObjType == 0x026C)
                    {
                        binReader.ReadInt32();  // Reserved
                        string effectName = new string(binReader.ReadChars(80)).Trim('\0');
                        // The header is 2 opcode + 2 size + 2 type + 4 reserved + 80 name = 90
                        // bytes. A size of 120 therefore leaves a 30-character parameter.
                        string parameter = new string(binReader.ReadChars(endOfGObjRecord - 90)).Trim('\0');
                        return new SCASMCommand("GObj( EFFECT \"" + effectName + "\" \"" + parameter + "\" )");
                    }
                    else
                    {
                        raiseLogEvent("Unknown GObj type " + gObjType,
                            EventLogArgs.EventLogLevel.Warning);
                        // Skips the remainder of the record; the opcode, size and type (6 bytes)
                        // have already been read.
                        binReader.ReadChars(endOfGObjRecord - 6);
                        return null;
                    }

                case BGLOpcode.TEXTURE_LIST:
                    // Reference textures
                    StringWriter sTextureList = new StringWriter();
                    sTextureList.Write("TextureList( 0 ");
                    // The entry count is followed by a 4-byte field that is read and discarded.
                    int textures = binReader.ReadInt16();
                    binReader.ReadInt32();
                    // Each entry is 80 bytes: a 32-bit value, four bytes (the first printed in
                    // hex), another 32-bit value, a float and a 64-character name. Format
                    // arguments are evaluated left to right, so the reads happen in stream order.
                    for (int i = 0; i < textures; i++)
                    {
                        sTextureList.Write("{0} {1} {2} {3} {4} {5} {6} \"{7}\" ",
                            binReader.ReadUInt32(), binReader.ReadByte().ToString("X"), binReader.ReadByte(),
                            binReader.ReadByte(), binReader.ReadByte(), binReader.ReadUInt32(),
                            binReader.ReadSingle(), new string(binReader.ReadChars(0x40)));
                    }
                    sTextureList.Write(")");
                    return new SCASMCommand(sTextureList.ToString());

                case BGLOpcode.MATERIAL_LIST:
                    //Reference materials
                    StringWriter sMaterialList = new StringWriter();
                    sMaterialList.Write("MaterialList( 0 ");
                    // A count, then a discarded 4-byte field. Each material is seventeen floats
                    // (68 bytes), written in stream order.
                    int materials = binReader.ReadInt16();
                    binReader.ReadInt32();
                    for (int i = 0; i < materials; i++)
                    {
                        sMaterialList.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16} ",
                            binReader.ReadSingle(),binReader.ReadSingle(), binReader.ReadSingle(),
                            binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(),
                            binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(),
                            binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(),
                            binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(),
                            binReader.ReadSingle(), binReader.ReadSingle());
                    }
                    sMaterialList.Write(")");
                    return new SCASMCommand(sMaterialList.ToString());

                case BGLOpcode.VERTEX_LIST:
                    // Reference vertices
                    StringWriter sVertexList = new StringWriter();
                    sVertexList.Write("VertexList( 0 ");
                    // The count is read as unsigned here, then a 4-byte field is skipped. Each
                    // vertex is eight floats (32 bytes).
                    UInt16 vertices = binReader.ReadUInt16();
                    binReader.ReadInt32();
                    for (int i = 0; i < vertices; i++)
                    {
                        sVertexList.Write("{0} {1} {2} {3} {4} {5} {6} {7} ",
                            binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(),
                            binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle(),
                            binReader.ReadSingle(), binReader.ReadSingle());
                    }
                    sVertexList.Write(")");
                    return new SCASMCommand(sVertexList.ToString());

                case BGLOpcode.CALL_32:
                    UInt32 call32Dist = binReader.ReadUInt32() ;
                    // Unlike the 16-bit branches, Position is read after the 4-byte distance, 6
                    // bytes past the opcode start, hence the -6. A record at 0x200 with distance
                    // 0x40 gives 0x206 + 0x40 - 6 = 0x240.
                    UInt32 endCall32 = (UInt32)binReader.BaseStream.Position + call32Dist -6;
                    labelList.Add(endCall32);
                    return new SCASMCommand("Call32( :L" + endCall32.ToString("X") + " )");

                case BGLOpcode.END:
                    return new SCASMCommand("EndA");

                case BGLOpcode.SET_MATERIAL:
                    StringWriter sSetMat = new StringWriter();
                    // Two signed 16-bit operands, written in stream order.
                    sSetMat.Write("SetMaterial( {0} {1} )", binReader.ReadInt16(), binReader.ReadInt16());
                    return new SCASMCommand(sSetMat.ToString());

                case BGLOpcode.DRAW_TRILIST:
                    StringWriter sDrawPoly = new StringWriter();
                    // The first 16-bit value is written out, the second is read and dropped, and
                    // the third is the index count.
                    sDrawPoly.Write("DrawTriList( {0} ", binReader.ReadUInt16());
                    binReader.ReadUInt16();
                    int polys = binReader.ReadUInt16();
                    // The loop steps by three and reads one triangle's three indices per pass. A
                    // count of 6 gives passes at i = 0 and 3, six indices in all.
                    for (int i = 0; i < polys; i+=3)
                    {
                        sDrawPoly.Write("{0} {1} {2} ", binReader.ReadUInt16(), binReader.ReadUInt16(), binReader.ReadUInt16());
                    }
                    sDrawPoly.Write(")");
                    return new SCASMCommand(sDrawPoly.ToString());

                case BGLOpcode.DRAW_LINELIST:
                    StringWriter sDrawLine = new StringWriter();
                    sDrawLine.Write("DrawLineList( {0} ", binReader.ReadUInt16());
                    binReader.ReadUInt16();
                    int lines = binReader.ReadUInt16();
                    // The loop steps by two and reads one line's pair of indices per pass, so a
                    // count of 4 gives two passes.
                    for (int i = 0; i < lines; i+=2)
                    {
                        sDrawLine.Write("{0} {1} ", binReader.ReadUInt16(), binReader.ReadUInt16());
                    }
                    sDrawLine.Write(")");
                    return new SCASMCommand(sDrawLine.ToString());

                case BGLOpcode.SET_MATRIX_INDIRECT:
                    StringWriter sSETMATRIXINDIRECT = new StringWriter();
                    sSETMATRIXINDIRECT.Write("SetMatrixIndirect( {0} )", binReader.ReadInt16());
                    return new SCASMCommand(sSETMATRIXINDIRECT.ToString());

                case BGLOpcode.ZBIAS:
                    StringWriter sZBIAS = new StringWriter();
                    sZBIAS.Write("ZBias( {0} )", binReader.ReadInt16());
                    return new SCASMCommand(sZBIAS.ToString());

                case BGLOpcode.IFSIZEV:
                    StringWriter sIFSIZEV = new StringWriter();
                    // Same target calculation as JUMP, followed by two signed 16-bit operands.
                    UInt32 jSIZEV = (UInt32)binReader.BaseStream.Position + (UInt16)binReader.ReadUInt16() -2;
                    labelList.Add(jSIZEV);
                    sIFSIZEV.Write("IfVSize( :L{0} {1} {2} )",jSIZEV.ToString("X"), binReader.ReadInt16(), binReader.ReadInt16());
                    return new SCASMCommand(sIFSIZEV.ToString());

                case BGLOpcode.JUMP_32:
                    StringWriter sJump32 = new StringWriter();
                    // Position is taken before the 4-byte distance, only 2 bytes past the opcode
                    // start, so -2 makes the target relative to the opcode. An opcode at 0x300
                    // with distance 0x100 gives 0x302 + 0x100 - 2 = 0x400.
                    UInt32 jump32 = (UInt32)binReader.BaseStream.Position + (UInt32)binReader.ReadUInt32() - 2;
                    labelList.Add(jump32);
                    sJump32.Write("Jump32( :L{0} )", jump32.ToString("X"));
                    return new SCASMCommand(sJump32.ToString());

                case BGLOpcode.OVERRIDE:
                    StringWriter sVarBaseOverride = new StringWriter();
                    // A single signed 32-bit operand.
                    sVarBaseOverride.Write("VarBaseOverride( {0} )", binReader.ReadInt32());
                    return new SCASMCommand(sVarBaseOverride.ToString());

                case BGLOpcode.SPRITE_VICALL:
                    StringWriter sRot2Aircraft = new StringWriter();
                    // Position is taken before the 16-bit offset is read, so subtracting 2 makes
                    // the target relative to the opcode start.
                    UInt32 jAcft = (UInt32)binReader.BaseStream.Position + (UInt16)binReader.ReadUInt16() - 2;
                    labelList.Add(jAcft);
                    // Nine signed 16-bit fields (18 bytes) follow the offset and are read in
                    // argument order.
                    sRot2Aircraft.Write("RotateToAircraft( :L{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} )",
                    jAcft.ToString("X"),
                    binReader.ReadInt16(),  // x
                    binReader.ReadInt16(),  // y
                    binReader.ReadInt16(),  // z
                    binReader.ReadInt16(),  // pitch
                    binReader.ReadInt16(),  // roll
                    binReader.ReadInt16(),  // heading
                    binReader.ReadInt16(),  // Infinite amount
                    binReader.ReadInt16(),  // Scale
                    binReader.ReadInt16());  // type (always zero)
                    return new SCASMCommand(sRot2Aircraft.ToString());

                case BGLOpcode.VAR_BASE_32:
                    StringWriter sVARBASE = new StringWriter();
                    sVARBASE.Write("VarBase( {0} )", binReader.ReadInt32());
                    return new SCASMCommand(sVARBASE.ToString());
                    
                case BGLOpcode.TRANSFORM_INDIRECT:
                    StringWriter sTransInDir = new StringWriter();
                    // Two signed 16-bit operands, in stream order.
                    sTransInDir.Write("TransformIndirect( {0} {1} )", binReader.ReadInt16(), binReader.ReadInt16());
                    return new SCASMCommand(sTransInDir.ToString());

                case BGLOpcode.INTERPOLATE:
                	StringWriter sInter = new StringWriter();
                	// Three pairs of a 32-bit and a 16-bit value, 18 bytes in all, read in
                	// argument order.
                	sInter.Write("Interpolate( {0} {1} {2} {3} {4} {5} )", 
                	             binReader.ReadInt32(), binReader.ReadInt16(),
                	              binReader.ReadInt32(), binReader.ReadInt16(),
                	              binReader.ReadInt32(), binReader.ReadInt16());
                	return new SCASMCommand(sInter.ToString());
                    
                case BGLOpcode.ANIMATE_INDIRECT:
                	StringWriter sAnimInDir = new StringWriter();
	                // Four 32-bit integers, three floats and one 16-bit value: 30 bytes after the
	                // opcode.
	                sAnimInDir.Write("AnimateIndirect( {0} {1} {2} {3} {4} {5} {6} {7} )", 
	                		   binReader.ReadInt32(),
	                		   binReader.ReadInt32(),
	                		   binReader.ReadInt32(),
	                		   binReader.ReadInt32(),
	                		   binReader.ReadSingle(),
	                		   binReader.ReadSingle(),
	                		   binReader.ReadSingle(),
	                		   binReader.ReadInt16()
	                		);
	                 return new SCASMCommand(sAnimInDir.ToString());
    
                case BGLOpcode.TAG:
                	StringWriter sTAG = new StringWriter();
                	// A 16-character name field followed by a float.
                	sTAG.Write("Tag( {0} {1} )", new string(binReader.ReadChars(16)), binReader.ReadSingle());
                	return new SCASMCommand(sTAG.ToString());
                default:
                    // No record length is known for an unhandled opcode, so the rest of the stream
                    // is consumed. The decode loop then ends, and any records after this one
                    // produce no commands.
                    raiseLogEvent("Unknown BGL opcode " + opValue.ToString("X"),
                            EventLogArgs.EventLogLevel.Warning);
                    Int32 diff = (int) (binReader.BaseStream.Length - binReader.BaseStream.Position);
                    binReader.ReadChars(diff);
                    return null;
            }
        }
        #endregion

        #region IObjectFileReader Members

        public string[] GetExtension()
        {
            // The extension is given without a leading dot, and a new array is returned on each
            // call.
            string[] returnVal = { "BGL" };
            return returnVal;
        }

        public string[] GetDescription()
        {
            string[] returnVal = { "FlightSim scenery file" };
            return returnVal;
        }

        public bool Validate(string filename)
        {
            // The test is a case-insensitive substring match on the name only, so "Scene.BGL"
            // passes without the file being opened.
            string fileNameLower = filename.ToLower();
            if (fileNameLower.Contains(".bgl"))
            {
                return true;
            }
            return false;
        }

        public void CleanUp()
        {

        }

        #endregion

        #region IBGLReader Members

        /// <summary>
        /// Decodes a whole in-memory record stream and returns the commands in stream order. Label
        /// lines are inserted after the records that end exactly at a recorded branch target.
        /// </summary>
        public List<SCASMCommand> DecodeMemoryStream(MemoryStream scaStream)
        {
            List<SCASMCommand> commands = new List<SCASMCommand>();
            // A fresh label list and reader are created for each call, because ReadNextCommand
            // works through both fields.
            labelList = new List<UInt32>();
            binReader = new BinaryReader(scaStream);
            // Decoding always starts at byte 0, whatever position the caller left the stream at.
            binReader.BaseStream.Position = 0;
            // At least two bytes must remain to hold an opcode; with a 10-byte stream the loop
            // runs while Position < 9.
            while (binReader.BaseStream.Position < binReader.BaseStream.Length - 1)
            {
                // The byte offset of the opcode is stored as the command's LineNumber.
                int lineNumber = (int)binReader.BaseStream.Position;
                SCASMCommand command = ReadNextCommand();
                if (command != null)
                {
                    command.LineNumber = lineNumber;
                    commands.Add(command);
                }
                // A target gets a label line only when a record ends exactly at it and an earlier
                // branch has already recorded it.
                if (labelList.Contains((UInt32)binReader.BaseStream.Position))
                {
                    commands.Add(new SCASMCommand(":L" + binReader.BaseStream.Position.ToString("X")));
                }
            }
            // Closing the BinaryReader also closes the caller's MemoryStream. The field is cleared
            // so that no later call can read through the closed reader.
            binReader.Close();
            binReader = null;
            return commands;
        }
        #endregion
    }
}
