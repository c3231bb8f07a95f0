/*
 * Converts SCASM macro source into ObjectModel scene graphs. Read drives the pipeline:
 * ReadSCASMFile parses lines and include files into SCASMCommand objects and picks up a default
 * scale from comments, placeholders %6 to %9 are substituted, runs of binary data commands are
 * packed into bytes and decoded by BGLReader, and SplitObjects cuts the list at enda or endobj.
 * Each piece gets a label table from ProcessLabels and is run by Generate3DModel, an interpreter
 * with a program counter, a call stack and a stack of scene graph nodes. The helper methods read
 * and fill fields that Generate3DModel resets, so they depend on the state it sets up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using ObjectLibrary;
using EvviRex;
using Ionic.Zip;

namespace EvviRex
{
    /// <summary>
    /// An instance cannot run two reads at once, because Generate3DModel and its helpers share the
    /// fields below; defaultscale also accumulates across ReadSCASMFile calls until Read resets it.
    /// </summary>
    public class SCASMReader:IObjectReader 
    
    {
    #region variables and events

        /// <summary>
        /// Return addresses for call-type commands: the index of the command after the call, popped
        /// by return.
        /// </summary>
        private Stack<int> callStack;
        /// <summary>
        /// Runs parallel to callStack with one entry per pending call; true means the call also
        /// pushed a node on attachNodeStack, so return knows to pop that node as well.
        /// </summary>
        private Stack<bool> isTransformStack;
        /// <summary>
        /// Node under which new geometry parts, lights and attached objects are placed; the bottom
        /// entry is the root built in Generate3DModel, and transformend never pops it.
        /// </summary>
        private Stack<SceneGraphNode> attachNodeStack;
        /// <summary>
        /// Vertex table keyed by the numbers that point commands define; a later definition with
        /// the same number replaces the earlier one, and polygon and line commands read from it.
        /// </summary>
        private Dictionary<int, Vertex> vertexList;
        /// <summary>
        /// Materials keyed by index from materiallist, read by setmaterial.
        /// </summary>
        private Dictionary<int, Material> materialList;
        /// <summary>
        /// Textures keyed by index from texturelist, read by setmaterial.
        /// </summary>
        private Dictionary<int, Texture> textureList;
        /// <summary>
        /// Multiplier built from refpoint, setscale and setscalex in the current subobject; Read
        /// applies it to the finished model.
        /// </summary>
        private double scale;
        /// <summary>
        /// Multiplier parsed from comment lines by ReadCommentDefaults; Read applies it only when
        /// applyDefaultScale is set.
        /// </summary>
        private double defaultscale;
        /// <summary>
        /// Current z-bias; once it is nonzero, every later colour or material change applies it
        /// again to the newly selected parts.
        /// </summary>
        private double zbias;
        /// <summary>
        /// Line number of the last command in the whole file, used as the denominator for progress.
        /// </summary>
        private int maxLineNumber;
        /// <summary>
        /// Line number at which progress was last reported.
        /// </summary>
        private int lastProgressLineNumber;
        /// <summary>
        /// Part that receives textured triangles; setmaterial, bitmap and loadbitmap replace it.
        /// </summary>
        private ModelPart modelPart_tex;
        /// <summary>
        /// Part that receives untextured triangles and supplies the colour for dot lights; the
        /// colour commands replace it.
        /// </summary>
        private ModelPart modelPart_notex;
        /// <summary>
        /// Model being built by the current Generate3DModel call.
        /// </summary>
        private ObjectModel obj;

        private event EventLogMessageHandler m;
        private event ProgressMessageHandler n;
  
        /// <summary>
        /// Subscriptions are changed under a lock on this instance, so concurrent add and remove
        /// calls are serialised.
        /// </summary>
        public event EventLogMessageHandler OnLogMessage
        {
            add { lock (this) { m += value; } }
            remove { lock (this) { m -= value; } }
        }

        /// <summary>
        /// Same locking as OnLogMessage.
        /// </summary>
        public event ProgressMessageHandler OnProgressMessage
        {
            add { lock (this) { n += value; } }
            remove { lock (this) { n -= value; } }
        }

        public delegate void EventLogMessageHandler(EventLogArgs logMessage);

        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);

        /// <summary>
        /// Wraps the message with the source name and the current local time and raises it; nothing
        /// happens when there are no subscribers.
        /// </summary>
        private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs e = new EventLogArgs(message,"SCASMReader", DateTime.Now, level);

            if (this.m != null)
            {
                this.m(e);
            }
        }

        /// <summary>
        /// Forwards prepared arguments unchanged; Read hooks this overload to BGLReader so the
        /// decoder's messages reach the same subscribers.
        /// </summary>
        private void RaiseLogEvent(EventLogArgs args)
        {
            if (this.m != null)
            {
                this.m(args);
            }
        }

        /// <summary>
        /// p is a fraction from 0 to 1: Read sends 0 at the start and 1 at the end, and
        /// Generate3DModel sends line-based values in between.
        /// </summary>
        private void RaiseProgressEvent(double p)
        {
            ProgressArgs e = new ProgressArgs(p);

            if (this.n != null)
            {
                this.n(e);
            }
        }

    #endregion

   

    #region conversion

        /// <summary>
        /// Returns one ObjectModel per subobject that produced geometry, in file order. Subobjects
        /// for which Generate3DModel returns null are left out, so the list can be empty. Settings
        /// come from a fresh ObjectReaderSetting on each call.
        /// </summary>
        public List<ObjectModel> Read(string filename)
        {
            List<ObjectModel> objl = new List<ObjectModel>();
            List<SCASMCommand> comList;
            List<List<SCASMCommand>> objectList;
            ObjectReaderSetting set = new ObjectReaderSetting();
            // The reset is needed here because ReadCommentDefaults multiplies into defaultscale
            // while the file is being read.
            scale = 1;
            defaultscale = 1;
            zbias = 0;

            RaiseLogEvent("Starting reading of file " + filename, EventLogArgs.EventLogLevel.Info);
            RaiseProgressEvent(0);

            // Include files are expanded here, and defaultscale is updated from comment lines as
            // they are read.
            comList = ReadSCASMFile(filename);

            //replace user variables if any in the list
            if (ContainsUserVariables(comList))
            {
                // With the setting on, a modal Windows Forms dialog asks for the four values; on
                // any result other than OK the placeholders stay in the commands.
                if (set.replaceUserVariables)
                {
                    SCASMUserVariables form = new SCASMUserVariables();
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        comList = ReplaceUserVariables(comList, form.UserVariables);
                    }
                }
                else
                {
                    // Without the dialog, %6 to %9 each become 0.
                    string[] s = { "0", "0", "0", "0" };
                    comList = ReplaceUserVariables(comList, s);
                }
            }

            // Runs before SplitObjects so that decoded commands take part in splitting and label
            // processing.
            comList = ReplaceBinaryCommands(comList);
            // An empty command list makes this index -1, which throws ArgumentOutOfRangeException.
            maxLineNumber = comList[comList.Count - 1].LineNumber;

           objectList = SplitObjects(comList);
            
            foreach (List<SCASMCommand> cmdList in objectList)
            {
                RaiseLogEvent("Starting reading of subobject " + objectList.IndexOf(cmdList).ToString(), EventLogArgs.EventLogLevel.Info);

                // Labels are indexed per subobject, so jumps and calls only reach labels inside
                // the same piece.
                Dictionary<string, int> labelDict = this.ProcessLabels(cmdList);
                ObjectModel objectModel = this.Generate3DModel(cmdList, labelDict);

                RaiseLogEvent("Finished reading of subobject " + objectList.IndexOf(cmdList).ToString(), EventLogArgs.EventLogLevel.Info);

                if (objectModel != null)//object has content
                {
                    // scale holds what the Generate3DModel call just made left behind, since that
                    // method resets it. The default scale is applied on top, so scale 2 with
                    // defaultscale 0.5 gives an overall factor of 1.
                    objectModel.Scale(scale);
                    if (set.applyDefaultScale)
                    {
                        objectModel.Scale(defaultscale);
                        if (defaultscale != 1)
                        {
                            RaiseLogEvent("Applied default scale of " + defaultscale, EventLogArgs.EventLogLevel.Info);
                        }

                    }
                    // A name set by libobj is kept; otherwise the file name without its extension
                    // is used.
                    if (objectModel.Name == null)
                    {
                        objectModel.Name = Path.GetFileNameWithoutExtension(filename);
                    }
                    objectModel.FilePath = filename;
                    objectModel.SetAlphaTextures();

                    // The empty LOD part carries only the configured LOD value and is added as a
                    // child of the root node.
                    if (set.emptyLODCreate)
                    {
                        //LOD 0 object needed (for FS9 only?)
                        ModelPart emptylodpart = new ModelPart();
                        emptylodpart.LOD = set.emptyLODValue;
                        emptylodpart.EmptyLOD = true;
                        objectModel.RootNode.Children.Add(emptylodpart);
                    }
                    objl.Add(objectModel);
                }
            }
            // When a file yields several objects, those still carrying the default file name get
            // their list index appended, so house becomes house_000, house_001 and so on; objects
            // with their own names are left as they are.
            if(objl.Count > 1)
            {
                foreach(ObjectModel oj in objl)
                {
                    if(oj.Name == Path.GetFileNameWithoutExtension(filename))
                    {
                        oj.Name += "_" + objl.IndexOf(oj).ToString("000");
                    }
                }
            }
            RaiseLogEvent("Finished reading objects", EventLogArgs.EventLogLevel.Info);
            RaiseProgressEvent(1);
            return objl;
        }

        /// <summary>
        /// Removes every dlx, dld, dwx, dwd, dbx, dbd, dba and dr4 command and appends its bytes to
        /// a memory stream. At the first ordinary command after such a run, BGLReader decodes the
        /// collected bytes and the decoded commands are inserted where the run was. The list is
        /// changed in place and also returned.
        /// </summary>
        private List<SCASMCommand> ReplaceBinaryCommands(List<SCASMCommand> commandList)
        {
            bool mem = false;
            MemoryStream mStream = new MemoryStream();
            BinaryWriter bWriter = new BinaryWriter(mStream);
            for (int i = 0; i < commandList.Count; i++)
            {
                SCASMCommand cmd = commandList[i];
                if (cmd.Command.ToLower() == "dlx" || cmd.Command.ToLower() == "dld" || cmd.Command.ToLower() == "dwx" || cmd.Command.ToLower() == "dwd" || cmd.Command.ToLower() == "dbx" || cmd.Command.ToLower() == "dbd" || cmd.Command.ToLower() == "dba" || cmd.Command.ToLower() == "dr4")
                {
                    byte[] bytes = BinarySCASMToByteArray(cmd);
                    mStream.Write(bytes, 0, bytes.Length);
                    commandList.Remove(cmd);
                    // Removing the command shifts the next one into index i, so i is stepped back
                    // to examine it on the next pass.
                    i--;
                    mem = true;
                }
                else
                {
                    if (mem)
                    {
                        // A new decoder is made for each run and wired to RaiseLogEvent, so its
                        // messages go out through this reader's log event.
                        BGLReader reader = new BGLReader();
                        reader.OnLogMessage += new BGLReader.EventLogMessageHandler(this.RaiseLogEvent);
                        List<SCASMCommand> readList = reader.DecodeMemoryStream(mStream);
                        // The decoded commands go in front of the ordinary command that ended the
                        // run, and a fresh stream then collects the next run.
                        commandList.InsertRange(i, readList);
                        mStream = new System.IO.MemoryStream();
                        mem = false;
                    }
                }
            }
            return commandList;
        }

        /// <summary>
        /// Returns true as soon as any argument of any command contains %6, %7, %8 or %9; commands
        /// without arguments are skipped.
        /// </summary>
        private bool ContainsUserVariables(List<SCASMCommand> commandList)
        {
            for (int i = 0; i < commandList.Count; i++)
            {
                SCASMCommand cmd = commandList[i];
                if (cmd.Arguments != null)
                {
                    for (int j = 0; j < cmd.Arguments.Count; j++)
                    {
                        if (cmd.Arguments[j].Contains("%6") || cmd.Arguments[j].Contains("%7") || cmd.Arguments[j].Contains("%8") || cmd.Arguments[j].Contains("%9"))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Puts values[0] to values[3] in place of %6 to %9 in every argument, editing the commands
        /// in place; values must hold at least four entries.
        /// </summary>
        private List<SCASMCommand> ReplaceUserVariables(List<SCASMCommand> commandList, string[] values)
        {
            for (int i = 0; i < commandList.Count; i++)
            {
                SCASMCommand cmd = commandList[i];
                if (cmd.Arguments != null)
                {
                    for (int j = 0; j < cmd.Arguments.Count; j++)
                    {
                        cmd.Arguments[j] = cmd.Arguments[j].Replace("%6", values[0]);
                        cmd.Arguments[j] = cmd.Arguments[j].Replace("%7", values[1]);
                        cmd.Arguments[j] = cmd.Arguments[j].Replace("%8", values[2]);
                        cmd.Arguments[j] = cmd.Arguments[j].Replace("%9", values[3]);
                    }
                }
            }

            return commandList;
        }

        /// <summary>
        /// Chooses the converter by the lowercased command name; any other name gives null.
        /// </summary>
        private byte[] BinarySCASMToByteArray(SCASMCommand sca)
        {

            switch (sca.Command.ToLower())
            {


                case "dlx":
                    return DlxToByteArray(sca);


                case "dld":
                    return DldToByteArray(sca);

                case "dwx":
                    return DwxToByteArray(sca);


                case "dwd":
                    return DwdToByteArray(sca);



                case "dbx":
                    return DbxToByteArray(sca);


                case "dbd":
                    return DbdToByteArray(sca);


                case "dba":
                    return DbaToByteArray(sca);

                case "dr4":
                    return Dr4ToByteArray(sca);

                default:
                    return null;
            }

        }

        /// <summary>
        /// Each argument is a hexadecimal 32-bit integer written as four bytes in BitConverter's
        /// byte order, which is little-endian on common platforms; for example 0000000A gives 0A 00
        /// 00 00.
        /// </summary>
        private byte[] DlxToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments.Count * 4];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                byte[] t = BitConverter.GetBytes((Convert.ToInt32(sca.Arguments[i], 16)));
                for (int j = 0; j < 4; j++)
                {
                    s[(i * 4) + j] = t[j];
                }
            }
            return s;
            
        }

        /// <summary>
        /// Same layout as DlxToByteArray, but the arguments are decimal; a value out of range makes
        /// Convert throw OverflowException.
        /// </summary>
        private byte[] DldToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments.Count * 4];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                byte[] t = BitConverter.GetBytes(Convert.ToInt32(sca.Arguments[i]));
                for (int j = 0; j < 4; j++)
                {
                    s[(i * 4) + j] = t[j];
                }
            }
            return s;
        }

        /// <summary>
        /// Four bytes per argument, each a single-precision float parsed with the invariant
        /// culture, so the decimal separator must be a dot.
        /// </summary>
        private byte[] Dr4ToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments.Count * 4];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                byte[] t = BitConverter.GetBytes(Convert.ToSingle(sca.Arguments[i], NumberFormatInfo.InvariantInfo));
                for (int j = 0; j < 4; j++)
                {
                    s[(i * 4) + j] = t[j];
                }
            }
            return s;
        }

        /// <summary>
        /// Reads only the first argument and turns each character into one byte holding its code; a
        /// character above 255 makes Convert.ToByte throw.
        /// </summary>
        private static byte[] DbaToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments[0].Length];
            for (int i = 0; i < sca.Arguments[0].Length; i++)
            {
                s[i] = Convert.ToByte(sca.Arguments[0][i]);
            }
            return s;
        }

        /// <summary>
        /// One byte per decimal argument in the range 0 to 255.
        /// </summary>
        private static byte[] DbdToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                s[i] = Convert.ToByte(sca.Arguments[i]);
            }
            return s;
        }

        /// <summary>
        /// One byte per hexadecimal argument.
        /// </summary>
        private static byte[] DbxToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                s[i] = Convert.ToByte(sca.Arguments[i], 16);
            }
            return s;
        }

        /// <summary>
        /// Two bytes per decimal 16-bit argument, in BitConverter's byte order.
        /// </summary>
        private static byte[] DwdToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments.Count * 2];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                byte[] t = BitConverter.GetBytes(Convert.ToInt16(sca.Arguments[i]));
                for (int j = 0; j < 2; j++)
                {
                    s[(i * 2) + j] = t[j];
                }
            }
            return s;
        }

        /// <summary>
        /// Two bytes per hexadecimal argument; with base 16, Convert.ToInt16 reads FFFF as -1, so
        /// the full range of 16-bit patterns is accepted.
        /// </summary>
        private static byte[] DwxToByteArray(SCASMCommand sca)
        {
            byte[] s = new byte[sca.Arguments.Count * 2];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                byte[] t = BitConverter.GetBytes(Convert.ToInt16(sca.Arguments[i], 16));
                for (int j = 0; j < 2; j++)
                {
                    s[(i * 2) + j] = t[j];
                }
            }
            return s;
        }

        /// <summary>
        /// Reads the file as text and returns its commands in order, with include files expanded
        /// inline. Each physical line is stripped of comments and appended with a separating space
        /// until SCASMCommand.validCommand accepts the collected text, so one command may span
        /// several lines; its LineNumber is the last physical line read.
        /// </summary>
        public List<SCASMCommand> ReadSCASMFile(string filename)
        {
            List<SCASMCommand> commands = new List<SCASMCommand>();
            FileInfo info = new FileInfo(filename);
            StreamReader reader = info.OpenText();
            int lineNumber = 0;

            while (!reader.EndOfStream)
            {
                string line = string.Empty;
                do
                {
                    string rawLine = reader.ReadLine();
                    lineNumber++;
                    if (rawLine != null)
                    {
                        // Runs on the raw line, before comment stripping removes the text it looks
                        // for.
                        ReadCommentDefaults(rawLine);
                        rawLine = SCASMCommand.stripComment(rawLine);
                        rawLine = SCASMCommand.stripAfterBracket(rawLine);
                        line += rawLine + " ";
                    }
                }
                while (!SCASMCommand.validCommand(line) && !reader.EndOfStream);

                // Blank or comment-only text produces no command.
                if (line.Trim().Length > 0)
                {
                    // Null characters and spaces are trimmed from both ends before parsing.
                    SCASMCommand cmd = new SCASMCommand(line.Trim(new char[] { '\0', ' ' }));
                    
                    cmd.LineNumber = lineNumber;
                    if ((cmd.Command != null) && (cmd.Command.ToLower() == "include"))
                    {
                        
                        // The included path is the first argument joined to this file's directory
                        // with a backslash. The recursion shares defaultscale, so scale comments
                        // inside included files count as well.
                        List<SCASMCommand> incCmd = ReadSCASMFile(Path.GetDirectoryName(filename) + "\\" + (cmd.Arguments[0]));
                        foreach (SCASMCommand i in incCmd)
                        {
                            // Included commands take the line number of the include, so progress
                            // and messages point into the parent file.
                            i.LineNumber = cmd.LineNumber;
                            commands.Add(i);
                        }
                    }
                    else if (cmd.Command != null)
                    {
                        // Text that parses without a command name is dropped.
                        commands.Add(cmd);
                    }
                }
            }
            reader.Close();

            return commands;
        }

        /// <summary>
        /// Lowercases the line and, if it starts with a semicolon, multiplies defaultscale by the
        /// number after 'using scale' or else after 'defaultscale'. The text from the keyword on is
        /// split at spaces and equals signs: '; using scale = 0.5' gives using, scale, 0.5, so
        /// list[2] is 0.5, while '; defaultscale=2' gives defaultscale, 2, so list[1] is 2. A
        /// keyword with no number after it throws IndexOutOfRangeException.
        /// </summary>
        private void ReadCommentDefaults(string s)
        {
            s = s.ToLower();
            if (s.StartsWith(";"))
            {

                if (s.Contains("using scale"))
                {
                    string[] list;
                    string t = s.Substring(s.IndexOf("using scale"));
                    char[] sep = { ' ', '=' };
                    list = t.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                    defaultscale = defaultscale * ToDouble(list[2]);
                   
                }

                else if (s.Contains("defaultscale"))
                {
                    string[] list;
                    string t = s.Substring(s.IndexOf("defaultscale"));
                    char[] sep = { ' ', '=' };
                    list = t.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                    defaultscale = defaultscale * ToDouble(list[1]);
                }
            }
        }

        /// <summary>
        /// Cuts the list into consecutive pieces, each ending with and including an enda or endobj
        /// command; commands after the last such marker form one more piece. For example a, enda,
        /// b, endobj, c gives [a, enda], [b, endobj] and [c].
        /// </summary>
        private List<List<SCASMCommand>> SplitObjects(List<SCASMCommand> commandList)
        {
            List<List<SCASMCommand>> objectList = new List<List<SCASMCommand>>();
            List<SCASMCommand> currentObject = new List<SCASMCommand>();
            
            foreach (SCASMCommand i in commandList)
            {
                currentObject.Add(i);
                if (i.Command.ToLower() == "enda" | i.Command.ToLower() == "endobj")//conditions for end of object
                {
                    if (currentObject.Count > 0)
                    {
                        objectList.Add(currentObject);
                        currentObject = new List<SCASMCommand>();
                    }
                }
            }
            if (currentObject.Count > 0)
            {
                objectList.Add(currentObject);
            }
            return objectList;
        }

        /// <summary>
        /// Maps each label, meaning a command that starts with a colon and has no arguments, to its
        /// index in cmdList. Each enda also adds the key ':' pointing to the command before it, so
        /// a jump or call to ':' lands on the enda itself: with enda at index 40 the entry is 39,
        /// and the target 39+1 is 40. Dictionary.Add throws on a repeated label or on a second enda
        /// in one list.
        /// </summary>
        public Dictionary<string, int> ProcessLabels(List<SCASMCommand> cmdList)
        {
            Dictionary<string, int> labelDict = new Dictionary<string, int>();
            for (int i = 0; i < cmdList.Count; i++)
            {
                if (cmdList[i].Arguments == null & cmdList[i].Command.StartsWith(":"))
                {
                    labelDict.Add(cmdList[i].Command, i);
                }
                else if (cmdList[i].Command.ToLower() == "enda")
                {
                    //hack to be able to return to call a label at the end of a file
                    labelDict.Add(":", i - 1);
                }
            }

            return labelDict;
        }

        /// <summary>
        /// Interprets one subobject's commands, with i as the program counter, until enda, the end
        /// of the list, an unresolved jump or call, or a return with nothing to return to. All
        /// state is reset at the start, so each call begins with empty vertex, material and texture
        /// tables and scale 1. It returns obj after CleanUp, or null when obj's NodeList has at
        /// most one entry.
        /// </summary>
        public ObjectModel Generate3DModel(List<SCASMCommand> cmdList, Dictionary<string, int> labelDict)
        {
     
            // True while commands are being skipped, either inside a mif whose condition is 0 or
            // in the melse branch after a mif branch that ran.
            bool hold = false;
            bool end = false;
            // Set between startsurface and endsurface; it makes moveto and movetopt build filled
            // polygons instead of extruded lines.
            bool surface = false;
            int i = 0;

            callStack = new Stack<int>();
            isTransformStack = new Stack<bool>();
            attachNodeStack = new Stack<SceneGraphNode>();
            vertexList = new Dictionary<int, Vertex>();
            materialList = new Dictionary<int, Material>();
            textureList = new Dictionary<int, Texture>();
            obj = new ObjectModel();
            scale = 1;
            zbias = 0;
            //create the default modelParts
            modelPart_tex = new ModelPart();
            modelPart_notex = new ModelPart();

            //check for objects with unspecified transformation. In FS9 objects had a transformation to turn them 90° upwards
            Transformation transform = new Transformation();
            // The matrix swaps the second and third axes, so y and z from the file trade places
            // for everything under the root.
            transform.SetRotationByMatrix(1, 0, 0,
                                          0, 0, 1,
                                          0, 1, 0);
            SceneGraphNode sceneRootNode = new SceneGraphNode();
            sceneRootNode.Transform.Add(transform);
            obj.RootNode = sceneRootNode;
            // This is the bottom of the attach stack; transformend and transformendall never pop
            // below it.
            attachNodeStack.Push(sceneRootNode);// FS9 automatic transformation
           
    


            while (!end)
            {
                SCASMCommand cmd = cmdList[i];
                // Reports progress about once per twentieth of the file's lines. With
                // maxLineNumber 1000 the step is 50 by integer division; with fewer than 20 lines
                // the step is 0, so every new line reports.
                if (cmd.LineNumber > lastProgressLineNumber + (maxLineNumber / 20))
                {
                    lastProgressLineNumber = cmd.LineNumber;
                    RaiseProgressEvent((double)cmd.LineNumber / (double)maxLineNumber);
                }

                //if hold is active, skip the command
                if (hold)
                {
                    // The first mifend or melse reached ends the skip, whatever lies between, and
                    // is consumed itself.
                    if (cmd.Command.ToLower() == "mifend" || cmd.Command.ToLower() == "melse")//end hold condition
                    {
                        hold = false;
                    }
                    i++;
                }
                else
                {
                    if (cmd.Command.ToLower() == "mif")
                    {
                        // Only the literal argument 0 starts a skip; any other text, including an
                        // unreplaced placeholder, runs the block.
                        if (cmd.Arguments[0] == "0")
                        {
                            hold = true;
                            RaiseLogEvent("Ignoring content of mif block", EventLogArgs.EventLogLevel.Info);
                        }
                        i++;
                    }


                    else if (cmd.Command.ToLower() == "melse")
                    {
                        // Reached while not skipping, this means the mif branch just ran, so the
                        // else branch is skipped up to mifend.
                        hold = !hold;
                        i++;
                    }

                    else if (cmd.Command.StartsWith(":") || cmd.Command.ToLower() == "perspective" || cmd.Command.ToLower() == "area" || cmd.Command.ToLower() == "header" || cmd.Command.ToLower() == "latrange" || cmd.Command.ToLower() == "shadowcall" || cmd.Command.ToLower() == "shadowcallvi" || cmd.Command.ToLower() == "set" || cmd.Command.ToLower() == "error" || cmd.Command.ToLower() == "bglversion" || cmd.Command.ToLower() == "endversion" || cmd.Command.ToLower() == "inst_7d" || cmd.Command.ToLower() == "i_93" || cmd.Command.ToLower() == "concave" || cmd.Command.ToLower() == "concavepoly" || cmd.Command.ToLower() == "bitmapmode" || cmd.Command.ToLower() == "vectorjump" || cmd.Command.ToLower() == "poverride" || cmd.Command.ToLower() == "smoothing" || cmd.Command.ToLower() == "mifend")//ignore these commands
                    {
                        // Labels are passed over here; they matter only as targets in labelDict.
                        i++;
                    }

                    //conversion code
                    else if (cmd.Command.ToLower() == "libobj")
                    {

                        // Scans the arguments for a name keyword and takes the argument after it
                        // with quotes removed; the Count-1 bound keeps j+1 in range.
                        for (int j = 0; j < cmd.Arguments.Count - 1; j++)
                        {
                            if (cmd.Arguments[j].ToLower() == "name")
                            {
                                obj.Name = cmd.Arguments[j + 1].Trim(new char[] { '\"' });
                                break;
                            }
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "objid")
                    {
                        // The four arguments are joined and converted by GUIDConverter before Guid
                        // parsing; a malformed result throws FormatException.
                        string ObjId = cmd.Arguments[0] + cmd.Arguments[1] + cmd.Arguments[2] + cmd.Arguments[3];
                        obj.GUID = new Guid(GUIDConverter.FS2004toFSX(ObjId));
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "refpoint")
                    {
                        // Scale text that does not parse counts as 1, leaving scale unchanged.
                        scale = scale * Argument2Double(cmd.Arguments[2], 1);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "jump" || cmd.Command.ToLower() == "jump32" || cmd.Command.ToLower() == "crashstart")
                    {
                        if (labelDict.ContainsKey(cmd.Arguments[0]))
                        {
                            // The target is the command after the label line.
                            i = labelDict[cmd.Arguments[0]] + 1;//jump past the label
                        }
                        else
                        {
                            RaiseLogEvent("Label " + cmd.Arguments[0] + " does not exist in file", EventLogArgs.EventLogLevel.Error);
                            // An unknown label stops the subobject, keeping what has been built so
                            // far.
                            end = true;
                        }

                    }

                    else if (cmd.Command.ToLower() == "call32" || cmd.Command.ToLower() == "call" || cmd.Command.ToLower() == "perspectivecall" || cmd.Command.ToLower() == "pbhcall" || cmd.Command.ToLower() == "layercall")
                    {
                        // The return lands on the command after the call; false means the return
                        // pops no attach node.
                        callStack.Push(i + 1);
                        isTransformStack.Push(false);

                        if (labelDict.ContainsKey(cmd.Arguments[0]))
                        {
                            i = labelDict[cmd.Arguments[0]] + 1;//call the label
                        }
                        else
                        {
                            // An unknown label ends interpretation without a log message.
                            end = true;
                        }

                    }

                    else if (cmd.Command.ToLower() == "rotatedcall")
                    {
                        // Pushes true together with a rotation node, so the called geometry sits
                        // under that rotation until its return pops the node.
                        callStack.Push(i + 1);
                        isTransformStack.Push(true);

                        SceneGraphNode cNode = new SceneGraphNode();
                        Transformation cTransform = new Transformation();
                        // The angles are passed in reverse argument order: argument 3 first, then
                        // 2, then 1.
                        cTransform.SetRotationByEulerAnglesFS(Argument2Double(cmd.Arguments[3], 0), Argument2Double(cmd.Arguments[2], 0), Argument2Double(cmd.Arguments[1], 0));
                        cNode.Transform.Add(cTransform);
                        attachNodeStack.Peek().Children.Add(cNode);
                        attachNodeStack.Push(cNode);

                        // The label is indexed directly here, so a missing one throws
                        // KeyNotFoundException instead of ending interpretation.
                        i = labelDict[cmd.Arguments[0]] + 1;//call the label
                    }

                    else if (cmd.Command.ToLower() == "transformcall" || cmd.Command.ToLower() == "rotatetoaircraft")
                    {
                        callStack.Push(i + 1);
                        isTransformStack.Push(true);

                        SceneGraphNode cNode = new SceneGraphNode();
                        Vector3d cvCoor = new Vector3d();
                        Transformation cTransform = new Transformation();
                        Animation cAnimation = new Animation();

                        // Arguments 1 to 3 give the translation, and arguments 8, 6 and 4, in that
                        // order, the rotation angles; arguments 5, 7 and 9 are variable names
                        // turned into animation lengths.
                        cTransform.SetTranslation(ToDouble(cmd.Arguments[1]), ToDouble(cmd.Arguments[2]), ToDouble(cmd.Arguments[3]));
                        cTransform.SetRotationByEulerAnglesFS(Argument2Double(cmd.Arguments[8], 0), Argument2Double(cmd.Arguments[6], 0), Argument2Double(cmd.Arguments[4], 0));
                        cAnimation.SetAnimationAroundAxes(Variable2AnimationLength(cmd.Arguments[5]), Variable2AnimationLength(cmd.Arguments[7]), Variable2AnimationLength(cmd.Arguments[9]));

                        cNode.Transform.Add(cTransform);
                        if (cAnimation.GetLength() > 0)//if there is no animation, no need to add the animation as transformation
                        {
                            cNode.Transform.Add(cAnimation);
                        }
                        attachNodeStack.Peek().Children.Add(cNode);
                        attachNodeStack.Push(cNode);

                        i = labelDict[cmd.Arguments[0]] + 1;//call the label
                    }

                    else if (cmd.Command.ToLower() == "ifvsize")
                    {
                        //ignore this command. This flag should be set when visual size is different from SimRectangle
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "shadowposind")
                    {
                        // The command is rewritten in place and i is not advanced, so the next
                        // pass runs it as return; the rewrite stays in cmdList for any later
                        // visit.
                        cmd.Command = "return";
                    }

                    else if (cmd.Command.ToLower() == "startsurface")
                    {
                        surface = true;
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "endsurface")
                    {
                        surface = false;
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "return")
                    {
                        try
                        {
                            // Popping an empty stack throws InvalidOperationException, which is
                            // caught below, so a return outside any call ends the subobject.
                            i = callStack.Pop();
                            if (isTransformStack.Pop())
                            {
                                attachNodeStack.Pop();
                            }
                        }
                        catch (Exception)
                        {
                            end = true;
                        }


                    }

                    else if (cmd.Command.ToLower() == "setscale")
                    {
                        // Argument 3 multiplies scale; text that does not parse counts as 1.
                        scale = scale * Argument2Double(cmd.Arguments[3], 1);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "setscalex")
                    {
                        //scale is power of two with exponent in hex
                        scale = scale * Math.Pow(2, Convert.ToInt32(cmd.Arguments[3], 16)) / 65536;
                        // The setscalex exponent is parsed as hexadecimal, and the power of two is
                        // divided by 65536: argument 10 (16) gives a factor of 1, F gives 0.5 and
                        // 11 gives 2.
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "surfacecolor" || cmd.Command.ToLower() == "linecolor" || cmd.Command.ToLower() == "shadedcolor")
                    {
                        // The colour code goes through SurfaceColor2Color for both diffuse and
                        // ambient, while specular and emissive are black.
                        Color c = SurfaceColor2Color(cmd.Arguments[0]);
                        Color ambient = SurfaceColor2Color(cmd.Arguments[0], Color.colorType.ambient);
                        Color specular = new Color(0, 0, 0, Color.colorType.specular);
                        Color emissive = new Color(0, 0, 0, Color.colorType.emissive);
                        modelPart_notex = obj.GetPart(attachNodeStack.Peek(), c, ambient, specular, emissive);
                        // A newly selected part does not carry the active z-bias, so it is applied
                        // again.
                        if (zbias != 0)
                        {
                            SetZBias(zbias);
                        }

                        i++;
                    }

                    else if (cmd.Command.ToLower() == "rgbscolor" | cmd.Command.ToLower() == "rgblcolor")
                    {
                        // Red, green and blue come from arguments 1 to 3; argument 0 is not read.
                        Color c = RGBColor2Color(cmd);
                        Color ambient = RGBColor2Color(cmd, Color.colorType.ambient);
                        Color specular = new Color(0, 0, 0, Color.colorType.specular);
                        Color emissive = new Color(0, 0, 0, Color.colorType.emissive);
                        modelPart_notex = obj.GetPart(attachNodeStack.Peek(), c, ambient, specular, emissive);
                        if (zbias != 0)
                        {
                            SetZBias(zbias);
                        }

                        i++;
                    }

                    else if (cmd.Command.ToLower() == "materiallist")
                    {
                        // Entries are stored by index for later setmaterial commands.
                        MaterialList2MaterialList(cmd);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "texturelist")
                    {
                        // Entries are stored by index for later setmaterial commands.
                        TextureList2TextureList(cmd);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "setmaterial")
                    {
                        // The result is null when both indices are -1.
                        modelPart_tex = SetMaterial2ModelPart(cmd, obj);
                        if (zbias != 0)
                        {
                            SetZBias(zbias);
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "loadbitmap" || cmd.Command.ToLower() == "bitmap")
                    {
                        modelPart_tex = Bitmap2ModelPart(cmd , obj);
                        if (zbias != 0)
                        {
                            SetZBias(zbias);
                        }
                        
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "zbias")
                    {
                        // Stored so later part changes repeat it, then applied to the current
                        // parts straight away.
                        zbias = ToDouble(cmd.Arguments[0]);
                        SetZBias(zbias);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "defpoint")
                    {
                        Point2VertexList(cmd);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "points")
                    {
                        Points2VertexList(cmd);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "vecpoints" || cmd.Command.ToLower() == "vectorpoints")
                    {
                        VecPoints2VertexList(cmd);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "vertexlist")
                    {
                        VertexList2VertexList(cmd);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "transform_mat")
                    {
                        int offset = 0;
                        // An optional leading m flag shifts all following arguments by one.
                        if(cmd.Arguments[0]== "m")
                        {
                            offset = 1;
                        }
                        SceneGraphNode node = new SceneGraphNode();
                        Transformation transform1 = new Transformation();
                        transform1.SetTranslation(ToDouble(cmd.Arguments[offset]), ToDouble(cmd.Arguments[offset+1]), ToDouble(cmd.Arguments[offset+2]));
                        // The values are passed in the order 3, 6, 9, 4, 7, 10, 5, 8, 11, which
                        // transposes the order in which the nine values appear in the file.
                        transform1.SetRotationByMatrix(
                            ToDouble(cmd.Arguments[offset + 3]), ToDouble(cmd.Arguments[offset + 6]), ToDouble(cmd.Arguments[offset + 9]),
                            ToDouble(cmd.Arguments[offset + 4]), ToDouble(cmd.Arguments[offset + 7]), ToDouble(cmd.Arguments[offset + 10]),
                            ToDouble(cmd.Arguments[offset + 5]), ToDouble(cmd.Arguments[offset + 8]), ToDouble(cmd.Arguments[offset + 11]));
                        
                        node.Transform.Add(transform1);
                        // The new node is nested under the current node and becomes the current
                        // one; it stays current until transformend, independent of callStack.
                        if (attachNodeStack.Count > 0)
                        {
                            attachNodeStack.Peek().Children.Add(node);
                        }
                        attachNodeStack.Push(node);
                        i++;
                        
                    }

                    else if (cmd.Command.ToLower() == "transformend")
                    {
                        // The root is kept, so extra transformend commands do nothing.
                        if (attachNodeStack.Count > 1)
                        {
                            attachNodeStack.Pop();
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "transformendall")
                    {
                        // Returns to the root node.
                        while (attachNodeStack.Count > 1)
                        {
                            attachNodeStack.Pop();
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "texpoly")
                    {
                        // The three flags passed to Polygon2TriList are texture mapping, shading
                        // and the vecpoly argument layout; the polygon commands differ only in
                        // these flags and in the target part.
                        foreach (Triangle t in Polygon2TriList(cmd, true, false, false))
                        {
                            modelPart_tex.TriangleList.Add(t);
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "poly")
                    {
                        foreach (Triangle t in Polygon2TriList(cmd, false, false, false))
                        {
                            modelPart_notex.TriangleList.Add(t);
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "vecpoly")
                    {
                        foreach (Triangle t in Polygon2TriList(cmd, false, false, true))
                        {
                            modelPart_notex.TriangleList.Add(t);
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "vectexpoly")
                    {
                        foreach (Triangle t in Polygon2TriList(cmd, true, false, true))
                        {
                            modelPart_tex.TriangleList.Add(t);
                        }
                        i++;

                    }

                    else if (cmd.Command.ToLower() == "shadedpoly")
                    {
                        foreach (Triangle t in Polygon2TriList(cmd, false, true, false))
                        {
                            modelPart_notex.TriangleList.Add(t);
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "shadedtexpoly")
                    {
                        foreach (Triangle t in Polygon2TriList(cmd, true, true, false))
                        {
                            modelPart_tex.TriangleList.Add(t);
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "drawtrilist")
                    {
                        // Indexed triangles always go to the textured part.
                        foreach (Triangle t in DrawTriList2TriList(cmd))
                        {
                            modelPart_tex.TriangleList.Add(t);
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "drawlinelist")
                    {
                        List<List<Line>> lines = new List<List<Line>>();
                        List<Line> tempList = new List<Line>();
                        int origin = Convert.ToInt32(cmd.Arguments[0]);
                        int refpoint = -1;
                        for (int j = 1; j < cmd.Arguments.Count; j += 2)
                        {
                            int v1 = origin + Convert.ToInt32(cmd.Arguments[j]);
                            int v2 = origin + Convert.ToInt32(cmd.Arguments[j + 1]);
                            if (v1 != refpoint)
                            {
                                tempList = new List<Line>();
                                lines.Add(tempList);
                            }
                            Vector3d l1 = vertexList[v1].coor.Clone();
                            Vector3d l2 = vertexList[v2].coor.Clone();
                            Line l = new Line(l1, l2);
                            tempList.Add(l);
                        }

                        ObjectReaderSetting setting = new ObjectReaderSetting();
                        foreach (List<Line> l in lines)
                        {
                            foreach (Triangle t in Extruder.extrudeAlongLine(l, setting.lineExtrudeRadius, setting.lineExtrudeVertexCount, new Vector3d(0, 1, 0)))
                            {
                                modelPart_tex.TriangleList.Add(t);
                            }
                        }

                        i++;
                    }

                    else if (cmd.Command.ToLower() == "animationdata")
                    {
                        // Argument 0 is the key count and argument 1 the layout. Layout 1 reads
                        // four numbers per key starting at index 2, so key 1 uses indices 6 to 9;
                        // layout 3 reads five, so key 1 uses 7 to 11. Any other layout adds no
                        // keys.
                        int floatList = Convert.ToInt32(cmd.Arguments[0]);
                        int order = Convert.ToInt32(cmd.Arguments[1]);
                        AnimationStream stream = new AnimationStream();
                        stream.Type = "Standard";
                        stream.TypeParam = "AutoPlay, Random";
                        // Every animationdata command gets the same stream type, parameters and
                        // fixed GUID.
                        stream.GUID = new Guid("A6F1C5D0-BEF6-449e-BAF8-FB777F27808F");


                        Animation animation= new Animation(stream);
                        for (int j = 0; j < floatList; j++)
                        {
                            if (order == 1)//time value
                            {
                                AnimationKey k = new AnimationKey(Convert.ToDouble(cmd.Arguments[(j * 4) + 2]), Convert.ToDouble(cmd.Arguments[(j * 4) + 3]), Convert.ToDouble(cmd.Arguments[(j * 4) + 4]), Convert.ToDouble(cmd.Arguments[(j * 4) + 5]));
                                animation.AddKey(k);
                            }
                            else if (order == 3)//value time
                            {
                                AnimationKey k = new AnimationKey(Convert.ToDouble(cmd.Arguments[(j * 5) + 2]), Convert.ToDouble(cmd.Arguments[(j * 5) + 3]), Convert.ToDouble(cmd.Arguments[(j * 5) + 4]), Convert.ToDouble(cmd.Arguments[(j * 5) + 5]), Convert.ToDouble(cmd.Arguments[(j * 5) + 6]));
                                animation.AddKey(k);
                            }
                        }
                        // The animation is added to the current attach node's transforms rather
                        // than to a new node.
                        attachNodeStack.Peek().Transform.Add(animation);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "enda")
                    {
                        // i is not advanced, and the loop ends here.
                        end = true;
                    }

                    else if (cmd.Command.ToLower() == "gobj")
                    {
                        //attached object
                        switch (cmd.Arguments[0])
                        {
                            // Type names are matched case-sensitively in upper case; any other
                            // type logs a warning.
                            case "OBJECT":
                                AttachedLibraryObject libobj = new AttachedLibraryObject();
                                libobj.AttachPointName = obj.GetUniqueAttachPointName("attpt_lib");
                                // Argument 1 must be a GUID string and argument 2 a scale; an
                                // optional fourth argument names the attach point in place of the
                                // generated name.
                                libobj.GUID = new Guid(cmd.Arguments[1]);
                                libobj.Scale = Convert.ToDouble(cmd.Arguments[2]);
                                if (cmd.Arguments.Count == 4)
                                {
                                    libobj.AttachPointName = cmd.Arguments[3];
                                }
                                attachNodeStack.Peek().Children.Add(libobj);
                                break;
                            case "EFFECT":
                                Vector3d eCoor = new Vector3d();
                                AttachedEffect effect = new AttachedEffect();
                                effect.AttachPointName = obj.GetUniqueAttachPointName("attpt_effect");
                                // Quotes are trimmed from the effect name and from its parameter
                                // string.
                                effect.EffectName = cmd.Arguments[1].Trim(new char[] { '\"' });
                                effect.EffectParameters = cmd.Arguments[2].Trim(new char[] { '\"' });

                                if (cmd.Arguments.Count == 4)
                                {
                                    effect.AttachPointName = cmd.Arguments[3];
                                }
                                attachNodeStack.Peek().Children.Add(effect);
                                break;

                            case "EMPTY":
                                AttachedObject empty = new AttachedObject(); // Empty attach point
                                empty.AttachPointName = obj.GetUniqueAttachPointName("attpt_empty");
                                empty.AttachPointName = cmd.Arguments[1];
                                attachNodeStack.Peek().Children.Add(empty);
                                break;

                            default:
                                RaiseLogEvent("Unsupported GObj type " + cmd.Arguments[0] + " in line " + cmd.LineNumber, EventLogArgs.EventLogLevel.Warning);
                                break;
                        }
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "light")
                    {
                        // The light gets a generated unique attach point name and is added under
                        // the current node.
                        attachNodeStack.Peek().Children.Add(Light2AttachedLight(cmd, obj.GetUniqueAttachPointName("attpt_light")));
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "dot")
                    {
                        AttachedLight light = new AttachedLight();
                        light.AttachPointName = obj.GetUniqueAttachPointName("attpt_light");
                        light.Position.x = ToDouble(cmd.Arguments[0]);
                        light.Position.y = ToDouble(cmd.Arguments[1]);
                        light.Position.z = ToDouble(cmd.Arguments[2]);
                        // The dot takes the diffuse colour of the current untextured part, which
                        // is the one set by the last colour command.
                        light.Color = modelPart_notex.Material.Find(Color.colorType.diffuse);
                        attachNodeStack.Peek().Children.Add(light);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "bigdot" | cmd.Command.ToLower() == "ball")
                    { //ignores color macro
                        AttachedLight light = new AttachedLight();
                        light.AttachPointName = obj.GetUniqueAttachPointName("attpt_light");
                        // The position is read from arguments 1 to 3.
                        light.Position.x = ToDouble(cmd.Arguments[1]);
                        light.Position.y = ToDouble(cmd.Arguments[2]);
                        light.Position.z = ToDouble(cmd.Arguments[3]);
                        light.Color = modelPart_notex.Material.Find(Color.colorType.diffuse);
                        attachNodeStack.Peek().Children.Add(light);
                        i++;
                    }

                    else if (cmd.Command.ToLower() == "dotpt")
                    {
                        // Each argument is a vertex index, and one light is created at each of
                        // those vertex positions.
                        for (int j = 0; j < cmd.Arguments.Count; j++)
                        {
                            AttachedLight light = new AttachedLight();
                            light.AttachPointName = obj.GetUniqueAttachPointName("attpt_light");
                            int v1 = Convert.ToInt32(cmd.Arguments[j]);
                            light.Position = vertexList[v1].coor.Clone();
                            light.Color = modelPart_notex.Material.Find(Color.colorType.diffuse);
                            attachNodeStack.Peek().Children.Add(light);
                        }

                        i++;
                    }

                    else if (cmd.Command.ToLower() == "movetopt")
                    {
                        // The starting vertex and the indices of every directly following drawtopt
                        // command are collected into one polygon. Each consumed drawtopt advances
                        // i, and the final i++ moves past the last one. The polygon gets automatic
                        // texture coordinates and a flat normal before triangulation.
                        if (surface)//in a surface polygons use the standard macros
                        {
                            Polygon fansPoly = new Polygon();
                            Vector3d mtCoor = vertexList[Convert.ToInt32(cmd.Arguments[0])].coor.Clone();
                            Vertex mtVextex = new Vertex();
                            mtVextex.coor = mtCoor.Clone();
                            fansPoly.AddVertex(mtVextex);
                            // This looks one command ahead, so movetopt must not be the last
                            // command of the list.
                            while (cmdList[i + 1].Command.ToLower() == "drawtopt")
                            {
                                foreach (string s in cmdList[i + 1].Arguments)
                                {
                                    mtCoor = vertexList[Convert.ToInt32(s)].coor.Clone();
                                    mtVextex = new Vertex();
                                    mtVextex.coor = mtCoor.Clone();
                                    fansPoly.AddVertex(mtVextex);
                                }
                                i++;
                            }
                            fansPoly.AutoTextureMapping();
                            fansPoly.SetNormal(Polygon.AutoNormalOptions.autoFlat, false);
                            
                            foreach (Triangle t in Triangulator.TriangulatePolygon(fansPoly))
                            {
                                // The textured part is used only if it is already in the model's
                                // NodeList; otherwise the triangles go to the untextured part.
                                if (obj.NodeList.Contains(modelPart_tex))
                                {
                                    modelPart_tex.TriangleList.Add(t);
                                }
                                else
                                {
                                    modelPart_notex.TriangleList.Add(t);
                                }


                            }

                        }
                        else //use a structure to add a line around the polygon
                        {
                            // Outside a surface the path becomes a chain of segments, each from
                            // the previous point to the next, extruded into a tube in the
                            // untextured part. For example movetopt 1 followed by drawtopt 2 3
                            // gives segments 1–2 and 2–3.
                            List<Line> mtList = new List<Line>();
                            Vector3d mtCoor1 = vertexList[Convert.ToInt32(cmd.Arguments[0])].coor.Clone();

                            while (cmdList[i + 1].Command.ToLower() == "drawtopt")
                            {
                                foreach (string s in cmdList[i + 1].Arguments)
                                {
                                    Vector3d mtCoor2 = mtCoor1.Clone();
                                    mtCoor1 = vertexList[Convert.ToInt32(s)].coor.Clone();
                                    Vector3d mtCoor3 = mtCoor1.Clone();
                                    Line l = new Line(mtCoor2, mtCoor3);
                                    mtList.Add(l);
                                }
                                i++;
                            }
                            ObjectReaderSetting setting = new ObjectReaderSetting();
                            foreach (Triangle t in Extruder.extrudeAlongLine(mtList, setting.lineExtrudeRadius, setting.lineExtrudeVertexCount, new Vector3d(0, 1, 0)))
                            {
                                modelPart_notex.TriangleList.Add(t);
                            }
                        }
                        i++;
                    }
                    else if (cmd.Command.ToLower() == "moveto")
                    {
                        if (surface)//in a surface polygons use the standard macros
                        {
                            Polygon fansPoly = new Polygon();
                            // Works like movetopt, but moveto and each drawto carry literal x, y
                            // and z coordinates in their first three arguments.
                            Vector3d mtCoor = new Vector3d(ToDouble(cmd.Arguments[0]), ToDouble(cmd.Arguments[1]), ToDouble(cmd.Arguments[2]));
                            Vertex mtVextex = new Vertex(mtCoor.x, mtCoor.y, mtCoor.z);
                            fansPoly.AddVertex(mtVextex);
                            while (cmdList[i + 1].Command.ToLower() == "drawto")
                            {

                                
                                    mtCoor = new Vector3d(ToDouble(cmdList[i + 1].Arguments[0]), ToDouble(cmdList[i + 1].Arguments[1]), ToDouble(cmdList[i + 1].Arguments[2]));
                                    mtVextex = new Vertex(mtCoor.x, mtCoor.y, mtCoor.z);
                                    fansPoly.AddVertex(mtVextex);
                                    i++;
                                
                            }
                            fansPoly.AutoTextureMapping();
                            fansPoly.SetNormal(Polygon.AutoNormalOptions.autoFlat, false);

                            foreach (Triangle t in Triangulator.TriangulatePolygon(fansPoly))
                            {
                                
                                if (obj.NodeList.Contains(modelPart_tex))
                                {
                                    modelPart_tex.TriangleList.Add(t);
                                }
                                else
                                {
                                    modelPart_notex.TriangleList.Add(t);
                                }
                            }

                        }
                        else //use a structure to add a line around the polygon
                        {
                            // Each drawto adds one segment starting at the previous point.
                            List<Line> mtList = new List<Line>();
                            Vector3d mtCoor1 = new Vector3d(ToDouble(cmd.Arguments[0]), ToDouble(cmd.Arguments[1]), ToDouble(cmd.Arguments[2]));
                          

                            while (cmdList[i + 1].Command.ToLower() == "drawto")
                            {
                                
                                    Vector3d mtCoor2 = mtCoor1.Clone();
                                    mtCoor1 = new Vector3d(ToDouble(cmdList[i + 1].Arguments[0]), ToDouble(cmdList[i + 1].Arguments[1]), ToDouble(cmdList[i + 1].Arguments[2]));
                                    Vector3d mtCoor3 = mtCoor1.Clone();
                                    Line l = new Line(mtCoor2, mtCoor3);
                                    mtList.Add(l);
                                    i++;
                            }
                            ObjectReaderSetting setting = new ObjectReaderSetting();
                            foreach (Triangle t in Extruder.extrudeAlongLine(mtList, setting.lineExtrudeRadius, setting.lineExtrudeVertexCount, new Vector3d(0, 1, 0)))
                            {
                                modelPart_notex.TriangleList.Add(t);
                            }
                           
                           
                        }
                            i++;
                    }

                    else//command not supported
                    {
                        // The command is logged and skipped, and interpretation goes on.
                        RaiseLogEvent("Unsupported command " + cmd.Command + " in line " + cmd.LineNumber, EventLogArgs.EventLogLevel.Warning);
                        i++;
                    }
                }
                // Running off the end of the list also ends interpretation, for example when a
                // subobject has no enda.
                if (i >= cmdList.Count)
                {
                    end = true;
                    RaiseLogEvent("Reached end of file", EventLogArgs.EventLogLevel.Info);
                }
            }
            
            // Messages from CleanUp are logged as info.
            List<string> warnings = obj.CleanUp();
            if (warnings != null)
            {
                foreach (string s in warnings)
                {
                    RaiseLogEvent(s, EventLogArgs.EventLogLevel.Info);
                }
            }

            // A NodeList with one entry or fewer counts as empty and yields null, which Read
            // skips.
            if (obj.NodeList.Count > 1)
            {
                return obj;
            }
            else 
            {
                RaiseLogEvent("This is an empty object!", EventLogArgs.EventLogLevel.Warning);
                return null;
            }

        }

        /// <summary>
        /// Clones each current part's material, sets the new z-bias on the clone and switches to
        /// the part GetPart returns for it under the current attach node. Triangles added earlier
        /// therefore keep the old material. A part whose Material is null is left as it is.
        /// </summary>
        private void SetZBias(double zbias)
        {
            Material some_mat = null;
            Material tex_mat = null;


            if (modelPart_notex.Material != null)
            {
                some_mat = modelPart_notex.Material.Clone();
                if (some_mat != null)
                {
                    some_mat.ZBias = zbias;
                    modelPart_notex = obj.GetPart(attachNodeStack.Peek(), some_mat);
                }
            }
            if (modelPart_tex.Material != null)
            {
                tex_mat = modelPart_tex.Material.Clone();
                if (tex_mat != null)
                {
                    tex_mat.ZBias = zbias;
                    modelPart_tex = obj.GetPart(attachNodeStack.Peek(), tex_mat);
                }
            }


        }

        /// <summary>
        /// Maps a variable name by its last three characters to a fixed animation length; for
        /// example a name ending in 30C gives 218, and any other ending gives 0.
        /// </summary>
        private double Variable2AnimationLength(string var)
        {
            if (var.EndsWith("282"))
            {
                return 100;
            }
            if (var.EndsWith("30A"))
            {
                return 305;
            }
            if (var.EndsWith("30C"))
            {
                return 218;
            }
            if (var.EndsWith("30E"))
            {
                return 170;
            }
            if (var.EndsWith("310"))
            {
                return 140;
            }
            return 0;
        }

        /// <summary>
        /// Builds a light at the position in arguments 2 to 4. A colour in argument 8 written as
        /// 0xRRGGBB is split into hex byte pairs, so 0xFF8000 gives 255, 128, 0; otherwise
        /// arguments 9 to 11 are read as decimal red, green and blue. The caller supplies the name.
        /// </summary>
        private static AttachedLight Light2AttachedLight(SCASMCommand sca, string name)
        {
            AttachedLight returnLight = new AttachedLight();
            returnLight.AttachPointName = name;
            returnLight.Position.x = ToDouble(sca.Arguments[2]);
            returnLight.Position.y = ToDouble(sca.Arguments[3]);
            returnLight.Position.z = ToDouble(sca.Arguments[4]);

            if (sca.Arguments[8].StartsWith("0x"))   
            {
                int red = Convert.ToInt32(sca.Arguments[8].Substring(2, 2), 16);
                int green = Convert.ToInt32(sca.Arguments[8].Substring(4, 2), 16);
                int blue = Convert.ToInt32(sca.Arguments[8].Substring(6, 2), 16);
                returnLight.Color.R = red;
                returnLight.Color.G = green;
                returnLight.Color.B = blue;
            }
            else
            {
                returnLight.Color.R = Convert.ToInt32(sca.Arguments[9]);
                returnLight.Color.G = Convert.ToInt32(sca.Arguments[10]);
                returnLight.Color.B = Convert.ToInt32(sca.Arguments[11]);
            }
            return returnLight;
        }

        /// <summary>
        /// Argument 0 is a base index; each following triple of indices, offset by it, forms a
        /// triangle from Copy of those vertices. For 10 0 1 2 2 1 3 the triangles use vertices 10,
        /// 11, 12 and 12, 11, 13. Vertex order is taken as written.
        /// </summary>
        private List<Triangle> DrawTriList2TriList(SCASMCommand sca)
        {
            List<Triangle> triangleList = new List<Triangle>();
            int origin = Convert.ToInt32(sca.Arguments[0]);

            for (int i = 0; i < sca.Arguments.Count - 1; i += 3)
            {
                Triangle t = new Triangle();
                for (int j = 0; j < 3; j++)
                {
                    int v1 = Convert.ToInt32(sca.Arguments[i + j + 1]);//ignore order for now
                    t.Vertices[j] = vertexList[v1+origin].Copy();
                }
                triangleList.Add(t);
            }

            return triangleList;

        }

        /// <summary>
        /// For bitmap the file name is argument 0; for loadbitmap it is argument 6, lowercased. An
        /// L in loadbitmap's argument 1 adds a lightmap named after the texture with _lm before the
        /// extension, so roof.bmp gives roof_lm.bmp. The part uses white diffuse and ambient and
        /// black specular and emissive.
        /// </summary>
        private ModelPart Bitmap2ModelPart(SCASMCommand sca, ObjectModel obj)

        {
            Texture texture;


            if (sca.Command.ToLower() == "bitmap")
            {
                texture = new Texture(sca.Arguments[0].Trim(new char[] { '\"' }));
            }
            else
            {
                texture = new Texture(sca.Arguments[6].ToLower().Trim(new char[] { '\"' }));
                if (sca.Arguments[1].Contains("L"))
                {
                    string fnLightmap = Path.GetFileNameWithoutExtension(texture.FileName) + "_lm" + Path.GetExtension(texture.FileName);
                    texture.AddSubTexture(fnLightmap, Texture.TextureType.lightmap);
                }
            }

            Color diffuse = new Color(1d, 1d, 1d, Color.colorType.diffuse);
            Color ambient = new Color(1d, 1d, 1d, Color.colorType.ambient);
            Color specular = new Color(0, 0, 0, Color.colorType.specular);
            Color emissive = new Color(0, 0, 0, Color.colorType.emissive);



            return obj.GetPart(attachNodeStack.Peek(),texture, diffuse, ambient, specular, emissive);
            
        }

        /// <summary>
        /// Argument 0 indexes materialList and argument 1 indexes textureList. A texture index
        /// other than -1 takes precedence and gives the texture with a white material. A material
        /// index alone gives a material part. Both -1 logs a warning and returns null, and an index
        /// missing from its table throws KeyNotFoundException.
        /// </summary>
        private ModelPart SetMaterial2ModelPart(SCASMCommand sca, ObjectModel obj)
        {
            ModelPart mp = null;
            int matId = Convert.ToInt32(sca.Arguments[0]);
            int texId = Convert.ToInt32(sca.Arguments[1]);

            if (matId != -1 && texId == -1)
            {
                Material mat = materialList[matId];
                mp = obj.GetPart(attachNodeStack.Peek(), mat.Find(Color.colorType.ambient), mat.Find(Color.colorType.diffuse), mat.Find(Color.colorType.emissive), mat.Find(Color.colorType.specular));
            }
            else if (texId != -1)
            {
                Color diffuse = new Color(1d, 1d, 1d, Color.colorType.diffuse);
                Color ambient = new Color(1d, 1d, 1d, Color.colorType.ambient);
                Color specular = new Color(0, 0, 0, Color.colorType.specular);
                Color emissive = new Color(0, 0, 0, Color.colorType.emissive);
                Texture tex = textureList[texId];

                mp = obj.GetPart(attachNodeStack.Peek(), tex, diffuse, ambient, specular, emissive);
            }
            else
            {
                RaiseLogEvent("Unknown SetMaterial attributes", EventLogArgs.EventLogLevel.Warning);
            }
            return mp;

        }

    #endregion
    #region util

        /// <summary>
        /// Parses with the invariant culture; malformed text throws FormatException, so required
        /// numeric arguments must be well formed.
        /// </summary>
        private static double ToDouble(string arg)
        {
            return Convert.ToDouble(arg, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Lenient parse for optional values: it allows sign, exponent and thousands separators, so
        /// '1,000.5' gives 1000.5, and it returns defval on failure.
        /// </summary>
        private double Argument2Double(string arg, double defval)
        {
            double temp;
           if (double.TryParse(arg, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out temp))
           {
               return temp;
           }
           return defval;
        }

        /// <summary>
        /// Parses with the current culture and returns defval on failure.
        /// </summary>
        private int Argument2Int(string arg, int defval)
        {
            int temp;
            if (int.TryParse(arg, out temp))
            {
                return temp;
            }
            return defval;
        }

        /// <summary>
        /// Turns a polygon command into triangles. Argument 0 is either a number, meaning a manual
        /// normal in arguments 0 to 2 with vertex data from index 4, or a flag string that selects
        /// automatic normals and texture mapping. Vertex data is then read in groups of m1: an
        /// index, plus u and v when texture mapping is on.
        /// </summary>
        private List<Triangle> Polygon2TriList(SCASMCommand sca, bool textureMapping, bool shading, bool vecpoly)
        {
            int m;
            int m1 = 1;
                  
           Vector3d autoNormalDirection = new Vector3d(Vector3d.VectorType.axis);
           Polygon.AutoNormalOptions autoNormal = Polygon.AutoNormalOptions.manual;
           Polygon.AutoTextureOptions autoTexture = Polygon.AutoTextureOptions.manual;

           double opt;
           // Flags are tested in sequence, and later matches override earlier ones; 'a' also
           // appears in 'ai', 'au' and 'ad', so those end on the more specific option.
           if (!double.TryParse(sca.Arguments[0], out opt))
                {
                    if (sca.Arguments[0].Contains("a"))
                    {
                        autoNormal = Polygon.AutoNormalOptions.autoFlat;
                    }
                    if (sca.Arguments[0].Contains("ai"))
                    {
                        autoNormal = Polygon.AutoNormalOptions.autoInverted;
                    }
                    if (sca.Arguments[0].Contains("au"))
                    {
                        autoNormal = Polygon.AutoNormalOptions.autoDown;
                    }
                    if (sca.Arguments[0].Contains("ad"))
                    {
                        autoNormal = Polygon.AutoNormalOptions.autoUp;
                    }
                    if (sca.Arguments[0].Contains("m"))
                    {
                        autoNormal = Polygon.AutoNormalOptions.hasNormalDirection;
                    }
                    if (sca.Arguments[0].Contains("b"))
                    {
                        autoTexture = Polygon.AutoTextureOptions.boundingBox;
                    }
                    if (sca.Arguments[0].Contains("t"))
                    {
                        autoTexture = Polygon.AutoTextureOptions.tiled;
                    }
                    if (sca.Arguments[0].Contains("L"))
                    {
                        autoTexture = Polygon.AutoTextureOptions.LMtiled;
                    }
        }
        // Automatic texture mapping replaces per-vertex coordinates, so the u and v slots are not
        // read.
        if (autoTexture != Polygon.AutoTextureOptions.manual)
        {
            textureMapping = false;
    }
    if (textureMapping)
    {
        m1 = 3;
    }
    // m is the index where vertex data starts: 4 after a manual normal, 5 or 7 (for vecpoly) when
    // an explicit direction or L-tiling parameters follow the flags, and otherwise 1, right after
    // the flags.
    if (autoNormal == Polygon.AutoNormalOptions.manual)
    {
        m = 4;
    }
    else if (autoNormal == Polygon.AutoNormalOptions.hasNormalDirection | autoTexture == Polygon.AutoTextureOptions.LMtiled)
    {
        if (vecpoly)
        {
            m = 7;
        }
        else
        {
            m = 5;
        }
    }
    else
    {
        m = 1;
    }

    // Number of vertices: for 'texpoly a 1 0 0 2 255 0 3 255 255', Count is 10, m is 1 and m1 is
    // 3, which gives 3 vertices. Integer division drops a trailing incomplete group.
    int m2 = ((sca.Arguments.Count - m)/m1);

   Polygon p = new Polygon();

  
   for (int j = 0; j < m2; j++)
   {
       Vertex v = vertexList[Convert.ToInt32(sca.Arguments[m + (j * m1)])].Copy();
       if (textureMapping)
       {
           for (int k = 1; k < 3; k++)
           {
               int tex = Convert.ToInt32(sca.Arguments[m + (j * m1) + k]);
               // Values above 32768 are read as 16-bit two's complement, so 65535 becomes -1. The
               // signed value is written back into the argument, so a later visit to the same
               // command through a call gives the same result.
               if (tex > 32768)//convert unsigned to signed
               {
                   tex -= 65536;
               }
               sca.Arguments[m + (j * m1) + k] = tex.ToString();
           }
           // Texture coordinates are the stored integers divided by 255, so 255 maps to 1.
           v.texcoor.x = (double)ToDouble(sca.Arguments[m + (j * m1) + 1]) / 255;
           v.texcoor.y = (double)ToDouble(sca.Arguments[m + (j * m1) + 2]) / 255;
       }
       p.AddVertex(v);
   }
  

    if(autoTexture != Polygon.AutoTextureOptions.manual)
        {
            if (autoTexture == Polygon.AutoTextureOptions.LMtiled)
            {
                // L-tiling takes its four parameters from arguments 1, 3, 4 and 2, in that order,
                // each divided by 255.
                p.AutoTextureMapping(ToDouble(sca.Arguments[1]) / 255, ToDouble(sca.Arguments[3]) / 255, ToDouble(sca.Arguments[4]) / 255, ToDouble(sca.Arguments[2]) / 255);
            }
            else
            {
                p.AutoTextureMapping();
            }
        }

        if (autoNormal == Polygon.AutoNormalOptions.manual)
        {
            autoNormalDirection.x = ToDouble(sca.Arguments[0]);
            autoNormalDirection.y = ToDouble(sca.Arguments[1]);
            autoNormalDirection.z = ToDouble(sca.Arguments[2]);
            p.SetNormal(autoNormalDirection, shading);
        }
        else if (autoNormal == Polygon.AutoNormalOptions.hasNormalDirection)
        {
            // With an explicit direction, the vector sits in arguments 4 to 6 for vecpoly and 1 to
            // 3 otherwise.
            if (vecpoly)
            {
                autoNormalDirection.x = ToDouble(sca.Arguments[4]);
                autoNormalDirection.y = ToDouble(sca.Arguments[5]);
                autoNormalDirection.z = ToDouble(sca.Arguments[6]);
            }
            else
            {
                autoNormalDirection.x = ToDouble(sca.Arguments[1]);
                autoNormalDirection.y = ToDouble(sca.Arguments[2]);
                autoNormalDirection.z = ToDouble(sca.Arguments[3]);
            }

            p.SetNormal(autoNormalDirection, shading);
        }
        else//autonormal option
        {
            p.SetNormal(autoNormal, shading);
        }

        bool isTriangulationValid= new bool();

        // The flag reports whether triangulation succeeded; on failure an error is logged and the
        // list is still returned.
        List<Triangle> triList = Triangulator.TriangulatePolygon(p,ref isTriangulationValid);
        if (!isTriangulationValid)
        {
            RaiseLogEvent("The triangulation failed, some polygons might be missing!", EventLogArgs.EventLogLevel.Error);
        }
        return triList;
    }
    
    /// <summary>
    /// Same colour as the one-argument overload, with its type changed to the given one.
    /// </summary>
    private Color RGBColor2Color(SCASMCommand sca, Color.colorType type)
    {
        Color c = RGBColor2Color(sca);
        c.type = type;
        return c;
    }

    /// <summary>
    /// Arguments 1 to 3 hold components from 0 to 255, scaled to 0 to 1; for example 255, 128, 0
    /// gives 1, about 0.502, 0. The result is a diffuse colour.
    /// </summary>
    private Color RGBColor2Color(SCASMCommand sca)
    {
        Color c = new Color(ToDouble(sca.Arguments[1]) / 255, ToDouble(sca.Arguments[2]) / 255, ToDouble(sca.Arguments[3]) / 255, Color.colorType.diffuse);
        return c;
    } 

    /// <summary>
    /// Same colour, tagged with the given type.
    /// </summary>
    private Color SurfaceColor2Color(string colorcode, Color.colorType type)
    {
        Color color = SurfaceColor2Color(colorcode);
        color.type = type;
        return color;
    }

    /// <summary>
    /// Turns a palette index into a colour by reading three consecutive bytes of the Resource1.fs5
    /// table at three times the index and dividing each by 255; index 4, for example, reads bytes
    /// 12 to 14. Indices outside 0 to 22 and non-numeric codes fall back to index 0.
    /// </summary>
    private Color SurfaceColor2Color(string colorcode)
    {
        List<int> colorlist = new List<int>();
        colorlist.Add(0);//black
        colorlist.Add(0 + 8);//blue
        colorlist.Add(0 + 16);//green
        colorlist.Add(0 + 24);//cyan
        colorlist.Add(31);//red
        colorlist.Add(31 + 12);//magenta
        colorlist.Add(31 + 24);//yellow
        colorlist.Add(31 + 36);//white
        colorlist.Add(76);//lime
        colorlist.Add(85);//velvet
        colorlist.Add(85 + 3);//violet
        colorlist.Add(85 + 9);//cornflower
        colorlist.Add(85 + 18);//aqua
        colorlist.Add(112);//harlequin
        colorlist.Add(114);//sand
        colorlist.Add(116);//mauve
        colorlist.Add(117);//umber
        colorlist.Add(118);//teal
        colorlist.Add(119);//grey
        colorlist.Add(120);//silver
        colorlist.Add(121);//turquoise
        colorlist.Add(127);//undefined1
        colorlist.Add(124);//undefined2

        int col = Argument2Int(colorcode, 0);
        if (col < 0 || col > 22)
        {
            col = 0;
        }
        double red = (double)Resource1.fs5[(col * 3)] / 255;
        double green = (double)Resource1.fs5[(col * 3) + 1] / 255;
        double blue = (double)Resource1.fs5[(col * 3) + 2] / 255;

        return new Color(red, green, blue, Color.colorType.diffuse);
   }

        /// <summary>
        /// Argument 0 is the vertex number and arguments 1 to 3 its coordinates; an existing number
        /// is overwritten.
        /// </summary>
        private void Point2VertexList(SCASMCommand sca)
        {
            int key = Convert.ToInt32(sca.Arguments[0]);
            Vertex v = new Vertex(ToDouble(sca.Arguments[1]), ToDouble(sca.Arguments[2]), ToDouble(sca.Arguments[3]));
            if (vertexList.ContainsKey(key))
            {
                vertexList[key] = v;
            }
            else
            {
                vertexList.Add(key, v);
            }
        }
    
        /// <summary>
        /// Coordinates follow as triples from argument 1, with keys counting up from argument 0;
        /// for example points 10 0 0 0 1 0 0 defines vertices 10 and 11.
        /// </summary>
        private void Points2VertexList(SCASMCommand sca)
        {
            int key = Convert.ToInt32(sca.Arguments[0]);
            for (int i = 1; i < sca.Arguments.Count-1; i+=3)
            {
                Vertex v = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i+1]), ToDouble(sca.Arguments[i+2]));
                if (vertexList.ContainsKey(key))
                {
                    vertexList[key] = v;
                }
                else
                {
                    vertexList.Add(key, v);
                }
                key++;
            }
        }
     
        /// <summary>
        /// Argument 0 picks one of four layouts. In a, xy, yz and xz, each vertex is three
        /// coordinates, and its normal is the position direction with the axis outside the named
        /// pair set to zero: xy on (3,0,4) zeroes z and normalises (3,0,0) to (1,0,0). m reads six
        /// numbers per vertex, p reads five and rotates (1,0,0) by two angles. Otherwise argument 0
        /// is the key, and six numbers per vertex follow.
        /// </summary>
        private void VecPoints2VertexList(SCASMCommand sca)
        {
            int key;
            if (sca.Arguments[0] == "a" || sca.Arguments[0] == "xy" || sca.Arguments[0] == "yz" || sca.Arguments[0] == "xz")
            {
                key = Convert.ToInt32(sca.Arguments[1]);

                for (int i = 2; i < sca.Arguments.Count - 2; i += 3)
                {
                    Vertex v = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                    v.normal = v.coor.Clone();
                    if (sca.Arguments[0] == "xy")
                    {
                        v.normal.z = 0;
                    }
                    else if (sca.Arguments[0] == "xz")
                    {
                        v.normal.y = 0;
                    }
                    else if (sca.Arguments[0] == "yz")
                    {
                        v.normal.x = 0;
                    }
                    v.normal.Normalize();

                    if (vertexList.ContainsKey(key))
                    {
                        vertexList[key] = v;
                    }
                    else
                    {
                        vertexList.Add(key, v);
                    }
                    key++;
                }
            }
            else if (sca.Arguments[0] == "m")//manual mode
            {
                key = Convert.ToInt32(sca.Arguments[1]);
                for (int i = 2; i < sca.Arguments.Count - 2; i += 6)
                {
                    Vertex v = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                    // Normal components are fixed-point, so 32768 gives 1.0 and 16384 gives 0.5.
                    v.normal.x = ToDouble(sca.Arguments[i + 3]) / 32768;
                    v.normal.y = ToDouble(sca.Arguments[i + 4]) / 32768;
                    v.normal.z = ToDouble(sca.Arguments[i + 5]) / 32768;

                    if (vertexList.ContainsKey(key))
                    {
                        vertexList[key] = v;
                    }
                    else
                    {
                        vertexList.Add(key, v);
                    }
                    key++;
                }
            }
            else if (sca.Arguments[0] == "p")
            {
                key = Convert.ToInt32(sca.Arguments[1]);

                for (int i = 2; i < sca.Arguments.Count - 2; i += 5)
                {
                    Vertex v = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                    v.normal.x = 1;
                    v.normal.y = 0;
                    v.normal.z = 0;
                    Transformation t = new Transformation();
                    // Argument i+4 is the first angle and i+3 the second, with 0 as the third.
                    t.SetRotationByEulerAngles(ToDouble(sca.Arguments[i + 4]),ToDouble(sca.Arguments[i + 3]),0);
                    v.normal = t.Apply(v.normal);
                   

                    if (vertexList.ContainsKey(key))
                    {
                        vertexList[key] = v;
                    }
                    else
                    {
                        vertexList.Add(key, v);
                    }
                    key++;
                }
            }
            else
            {
                key = Convert.ToInt32(sca.Arguments[0]);
                for (int i = 1; i < sca.Arguments.Count - 1; i += 6)
                {
                    Vertex v = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                    v.normal.x = ToDouble(sca.Arguments[i + 3]) / 32768;
                    v.normal.y = ToDouble(sca.Arguments[i + 4]) / 32768;
                    v.normal.z = ToDouble(sca.Arguments[i + 5]) / 32768;

                    if (vertexList.ContainsKey(key))
                    {
                        vertexList[key] = v;
                    }
                    else
                    {
                        vertexList.Add(key, v);
                    }
                    key++;
                }
            }
        }
     
        /// <summary>
        /// Each vertex takes eight numbers: position, normal, then u and v, with keys counting up
        /// from argument 0. A p in the normal's first slot means the next two slots are pitch and
        /// bank, and the normal becomes (1,0,0) rotated by 90 minus bank and by negative pitch.
        /// Texture coordinates are stored as given, without the division by 255 that polygons use.
        /// </summary>
        private void VertexList2VertexList(SCASMCommand sca)
        {   
            int key = Convert.ToInt32(sca.Arguments[0]);
            for (int i = 1; i < sca.Arguments.Count-1; i+=8)
            {
                Vertex v = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                if (sca.Arguments[i + 3] == "p")
                {
                    double pitch = ToDouble(sca.Arguments[i+4]);
                    double bank = ToDouble(sca.Arguments[i+5]); 
                    Transformation t = new Transformation();
                    t.SetRotationByEulerAnglesFS(90 - bank, -pitch, 0);
                    Vector3d n= new Vector3d(1, 0, 0);
                    n = t.Apply(n);
                    v.normal = n;
                }
                else
                {
                    v.normal.x = ToDouble(sca.Arguments[i + 3]);
                    v.normal.y = ToDouble(sca.Arguments[i + 4]);
                    v.normal.z = ToDouble(sca.Arguments[i + 5]);
                }
                v.texcoor.x = ToDouble(sca.Arguments[i + 6]);
                v.texcoor.y = ToDouble(sca.Arguments[i + 7]);

                if (vertexList.ContainsKey(key))
                {
                    vertexList[key] = v;
                }
                else
                {
                    vertexList.Add(key, v);
                }
                key++;
            }
        }

        private void MaterialList2MaterialList(SCASMCommand sca)
        {
             // Each material takes 17 slots starting at i, and the sixteen slots after i are read
             // as four RGBA colours in the order diffuse, ambient, specular, emissive. Keys count
             // up from argument 0.
             int key = Convert.ToInt32(sca.Arguments[0]);
            //4 colors per material: Diffuse, Ambient, Specular, Emissive
            for (int i = 0; i < sca.Arguments.Count-1; i+=17)
            {
                Color diffuse = new Color(ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]), ToDouble(sca.Arguments[i + 3]),ToDouble(sca.Arguments[i + 4]),Color.colorType.diffuse);
                Color ambient = new Color(ToDouble(sca.Arguments[i + 5]), ToDouble(sca.Arguments[i + 6]), ToDouble(sca.Arguments[i + 7]),ToDouble(sca.Arguments[i + 8]),Color.colorType.ambient);
                Color specular = new Color(ToDouble(sca.Arguments[i + 9]), ToDouble(sca.Arguments[i + 10]), ToDouble(sca.Arguments[i + 11]), ToDouble(sca.Arguments[i + 12]), Color.colorType.specular);
                Color emissive = new Color(ToDouble(sca.Arguments[i + 13]), ToDouble(sca.Arguments[i + 14]), ToDouble(sca.Arguments[i + 15]), ToDouble(sca.Arguments[i + 16]), Color.colorType.emissive);
                Material m = new Material(diffuse, ambient, specular, emissive);

                if (materialList.ContainsKey(key))
                {
                    materialList[key] = m;
                }
                else
                {
                    materialList.Add(key, m);
                }
                key++;
            }
        }

        /// <summary>
        /// Each entry takes eight arguments, with the file name in the eighth. An entry whose first
        /// value is 256 is added as a lightmap to the texture of the entry before it, so it must
        /// follow a normal entry; the key still advances, leaving that key unassigned. Any other
        /// entry creates a texture stored under the current key.
        /// </summary>
        private void TextureList2TextureList(SCASMCommand sca)
        {
            int key = Convert.ToInt32(sca.Arguments[0]);
            Texture t = null;
            for(int i=0 ;i< (sca.Arguments.Count-1)/8; i++)
            {
                if (Convert.ToInt32(sca.Arguments[(i * 8) + 1]) == 256)//x size of texture
                {
                    t.AddSubTexture(sca.Arguments[(i*8) +8] ,Texture.TextureType.lightmap);
                    key++;
                }
                else
                {
                    t = new Texture(sca.Arguments[(i*8)+8]);
                    if (textureList.ContainsKey(key))
                    {
                        textureList[key] = t;
                    }
                    else
                    {
                        textureList.Add(key, t);
                    }
                    key++;
                }
            }
        }

    #endregion

        #region IObjectReader Members

        /// <summary>
        /// Runs parallel to GetDescription: entry k of one array describes entry k of the other.
        /// </summary>
        public string[] GetExtension()
        {
            string[] ext = { "API", "SCM", "SCA" };
            return ext;
        }

        public string[] GetDescription()
        {
            string[] desc = { "API macros", "SCM macros", "SCASM source files" };
            return desc;
        }

        /// <summary>
        /// Checks only the extension, case-insensitively, and accepts .txt as well as the three
        /// extensions GetExtension lists.
        /// </summary>
        public bool Validate(string filename)
        {
            if (Path.GetExtension(filename.ToLower()) == ".api" || Path.GetExtension(filename.ToLower()) == ".scm" || Path.GetExtension(filename.ToLower()) == ".sca" || Path.GetExtension(filename.ToLower()) == ".txt")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the per-object state and resets the scale values; the next Generate3DModel call
        /// recreates the tables, so the instance can read again.
        /// </summary>
        public void CleanUp()
        {
            callStack = null;
            isTransformStack = null;
            vertexList = null;
            materialList = null;
            textureList = null;
            attachNodeStack = null;
            scale = 1;
            defaultscale = 1;
            zbias = 0;
            modelPart_tex = null;
            modelPart_notex = null;
            obj = null;
        }

        #endregion

    }
}
