/*
 * Turns SCASM-style scenery scripts into ObjectModel scene graphs. Read loads the file through
 * ReadSCASMFile, which joins multi-line commands, follows include files and collects scale hints
 * from comments, then replaces the %6 to %9 placeholders and hands the commands to
 * ProcessCommandList. That method decodes raw data commands, gathers vardict GUIDs and condition
 * variables, splits the list at ENDA or ENDOBJ, and builds each object with Generate3DModel, or
 * with GenerateLODs when ifvsize tests exist. Generate3DModel runs the commands as a small program
 * with labels, jumps, calls and returns. All of its working state (stacks, vertex, material and
 * texture tables, active parts, scale, z-bias) lives in instance fields that it resets at the
 * start of each run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using Ionic.Zip;
using Ionic.Zlib;

using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using EvviRex.Utils;
using EvviRex.Interfaces;

namespace EvviRex.ObjectReader

{
    /// <summary>
    /// Implements the object reader interface plus the log and progress transmitters. The fields
    /// below are shared by Read, ProcessCommandList, Generate3DModel and the helper methods, so the
    /// helpers read the vertex, material and texture tables and the active parts that the current
    /// Generate3DModel run has built up.
    /// </summary>
    public class SCASMReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// Raised by RaiseLogEvent with the source name "SCASMReader" and the current time. Nothing
        /// is sent while no handler is attached.
        /// </summary>
        public event EventLogMessage EventLogMessage;
        /// <summary>
        /// Raised by RaiseProgressEvent. Read sends 0 at the start and 1 at the end, and
        /// Generate3DModel sends line number over maxLineNumber in between.
        /// </summary>
        public event ProgressMessage ProgressMessage;

        /// <summary>
        /// Chosen through ObjectReaderSetting.useCondition. AlwaysTrue lets every ifvarrange,
        /// ifvarrange2, ifvarrange3 and ifvarand fall through to the next command, and AlwaysFalse
        /// makes each of them jump to its label. UserSpecified evaluates them against
        /// conditionValueDict, and only that option fills the dictionary and shows the condition
        /// dialog.
        /// </summary>
        public enum ConditionOption
        { AlwaysTrue, AlwaysFalse, UserSpecified };

        /// <summary>
        /// The null check makes logging optional: with no subscriber the message is dropped and
        /// reading goes on.
        /// </summary>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
            {
                EventLogMessage(message, "SCASMReader", DateTime.Now, level);
            }
        }

        /// <summary>
        /// Same pattern as RaiseLogEvent. The label is fixed, so subscribers cannot tell subobjects
        /// or LOD levels apart by it.
        /// </summary>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
            {
                ProgressMessage(progress, "Reading SCA");
            }
        }

        /// <summary>
        /// Registration with the shared EventDistributor lets it route this reader's log and
        /// progress events. The finalizer undoes it.
        /// </summary>
        public SCASMReader()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        ~SCASMReader()
        {
            // The reader registers itself with the event distributor on creation, and the
            // finalizer removes it.
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        #region private variables

        /// <summary>
        /// Return addresses for call, call32, perspectivecall, pbhcall, layercall, rotatedcall,
        /// transformcall and rotatetoaircraft. CallToLabel pushes the index of the command after
        /// the call, and return pops it. An empty stack at a return ends the object.
        /// </summary>
        private Stack<int> callStack;
        /// <summary>
        /// Runs in step with callStack. For each frame it records whether the call pushed its own
        /// node onto attachNodeStack, and so whether the matching return must pop that node.
        /// </summary>
        private Stack<bool> isTransformStack;
        /// <summary>
        /// The top node receives every part, light, effect and attachment created while it is on
        /// top. The root node with the FS axis transform is pushed first. transform_mat and
        /// animationdata push nodes that stay until transformend, and the three transforming calls
        /// push nodes that stay until their return.
        /// </summary>
        private Stack<SceneGraphNode> attachNodeStack;
        /// <summary>
        /// Vertex table keyed by the index used in the file. defpoint, points, vecpoints,
        /// vectorpoints and vertexlist write it, and a repeated index overwrites the older vertex.
        /// The polygon, line and light commands read from it. A missing key makes the reading
        /// command throw, except in drawtrilist, which drops the triangle.
        /// </summary>
        private Dictionary<int, Vertex> vertexList;
        /// <summary>
        /// Materials from materiallist, keyed by their running index. setmaterial looks them up.
        /// </summary>
        private Dictionary<int, Material> materialList;
        /// <summary>
        /// Textures from texturelist, keyed by their running index. Light map and snow map entries
        /// are not stored under their own index but attached to the texture before them.
        /// </summary>
        private Dictionary<int, Texture> textureList;
        /// <summary>
        /// Maps a condition variable name, normalized by ParseVariable, to its value.
        /// FillConditionValueDict creates it with 0 for every variable in the file and passes it to
        /// the condition dialog. It is filled only when useCondition is UserSpecified, and only
        /// then read by the ifvar commands and transformcall.
        /// </summary>
        private Dictionary<string, int> conditionValueDict;
        /// <summary>
        /// Maps a variable name from a vardict command to a GUID. transformcall and animationdata
        /// use these GUIDs, before the built-in offset lookups, when naming and timing animations.
        /// </summary>
        private Dictionary<string, Guid> offsetGuidDict;
        /// <summary>
        /// Running scale factor set by refpoint, libobj, setscale, setscalex and superscale. It is
        /// applied once, to the finished model at the end of Generate3DModel. So only the value in
        /// effect when the object ends counts, not the value at the time each polygon was read.
        /// </summary>
        private double scale;
        /// <summary>
        /// Current z-bias. Every command that selects a new part calls SetZBias again with this
        /// value, so the bias follows into parts chosen after it was set. Generate3DModel resets it
        /// to 0.
        /// </summary>
        private double zbias;
        /// <summary>
        /// Highest line number in the command list, used as the denominator of the progress
        /// fraction. Included commands carry the line number of their include line, so they never
        /// raise it.
        /// </summary>
        private int maxLineNumber;
        /// <summary>
        /// Line number at the last progress report. A new report is sent once a command is more
        /// than a twentieth of maxLineNumber past it.
        /// </summary>
        private int lastProgressLineNumber;
        /// <summary>
        /// Product of the scale hints found in comments. Read resets it to 1 before reading, and
        /// ProcessCommandList scales every returned object by it when applyDefaultScale is set.
        /// </summary>
        private double defaultscale = 1;

        /// <summary>
        /// The model that Generate3DModel is building. GenerateLODs overwrites it with the combined
        /// model after all levels have run.
        /// </summary>
        private ObjectModel obj;
        /// <summary>
        /// Part that receives textured polygons, triangle lists and drawn line lists. It stays null
        /// until a bitmap, loadbitmap, setmaterial or setmaterialanimate command selects a part, so
        /// those geometry commands need one of them first.
        /// </summary>
        private ModelPart modelPart_tex;
        /// <summary>
        /// Part that receives untextured polygons and extruded lines, and whose diffuse colour the
        /// dot commands use. A colour command (surfacecolor, linecolor, shadedcolor, rgbscolor or
        /// rgblcolor) sets it.
        /// </summary>
        private ModelPart modelPart_notex;
        /// <summary>
        /// Ends the command loop of Generate3DModel. Besides ENDA, a return outside any call and
        /// the end of the list, JumpToLabel sets it when a jump would loop forever.
        /// </summary>
        private bool finishedObject;

        #endregion

        #region new read code

        /// <summary>
        /// Reads one file and returns one model per object in it. An unnamed object takes the file
        /// name, and every object gets the file path and has SetAlphaTextures applied. Example: a
        /// single unnamed object in "house.sca" is named "house".
        /// </summary>
        public List<ObjectModel> Read(string filename)
        {
            List<ObjectModel> retList = new List<ObjectModel>();
            List<SCASMCommand> cmdList;
            // Only replaceUserVariables is read from this settings instance.
            ObjectReaderSetting settings = new ObjectReaderSetting();

            // These are reset before ReadSCASMFile, because ReadCommentDefaults multiplies
            // defaultscale while reading. Without the reset, a second Read on the same instance
            // would compound the hints of the first.
            scale = 1;
            defaultscale = 1;
            zbias = 0;
            RaiseLogEvent("Starting reading of file " + filename, EventLogLevel.Information);
            RaiseProgressEvent(0);

            // Returns the commands of the file with includes already expanded. Errors from opening
            // or reading the file propagate to the caller.
            cmdList = ReadSCASMFile(filename);

            // The placeholders are replaced before ProcessCommandList, so decoding, labels,
            // conditions and geometry all see the final text.
            if (ContainsUserVariables(cmdList))
            {
                if (settings.replaceUserVariables)
                {
                    // The dialog returns the four replacement strings through UserVariables, used
                    // in the order %6, %7, %8, %9.
                    SCASMUserVariables userVars = new SCASMUserVariables();
                    // If the dialog is cancelled, the placeholders stay in the arguments
                    // unchanged.
                    if (userVars.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Arguments are edited in place, and the same list comes back.
                        cmdList = ReplaceUserVariables(cmdList, userVars.UserVariables);
                    }
                }
                else
                {
                    // Without the user dialog, every placeholder is replaced by "0".
                    cmdList = ReplaceUserVariables(cmdList, new string[] { "0", "0", "0", "0"});
                }
            }

            // true splits the list at each ENDA or ENDOBJ, so each object is built separately.
            retList = ProcessCommandList(cmdList, true);
            // Each returned model is post-processed here, after all objects have been built.
            foreach (ObjectModel tempObj in retList)
            {
                if (tempObj.Name == null)
                {
                    tempObj.Name = Path.GetFileNameWithoutExtension(filename);
                }
                tempObj.FilePath = filename;
                tempObj.SetAlphaTextures();
                // With several objects, those still carrying the file name get a three-digit index
                // suffix. Example: "house_002".
                if (retList.Count > 1 && tempObj.Name == Path.GetFileNameWithoutExtension(filename))
                {
                    tempObj.Name = tempObj.Name + "_" + retList.IndexOf(tempObj).ToString("000");
                }
            }

            RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
            RaiseProgressEvent(1);

            return retList;
        }

        private ObjectModel GenerateLODs(List<SCASMCommand> cmdList, Dictionary<string, int> labelDict, List<double> lodList)
        {
            // An extra level at twice the largest ratio is added so that the step above the last
            // threshold also gets a model. Example: ratios [0.5, 2] become [0.5, 2, 4].
            lodList.Add(lodList[lodList.Count - 1] * 2);
            // Keyed by the level's ratio. GetLODValues has already removed duplicate ratios.
            Dictionary<double, ObjectModel> modelDict = new Dictionary<double, ObjectModel>();
            for (int i = 0; i < lodList.Count; i++)
            {
                double res;
                // Each level is generated at a screen resolution between its threshold and the
                // previous one, so every ifvsize test resolves one way. Example: [0.5, 2, 4] gives
                // resolutions 0.25, 1.25 and 3.
                if (i == 0) res = lodList[i] / 2;
                else res = (lodList[i] + lodList[i - 1]) / 2;
                // Each call starts from a clean vertex, material and texture state, so levels do
                // not carry definitions into each other. A level with no geometry comes back as
                // null.
                modelDict.Add(lodList[i], Generate3DModel(cmdList, labelDict, res));
            }
            double maxRadius = 0;
            foreach (ObjectModel tempObj in modelDict.Values)
            {
                if (tempObj == null) continue;
                // The LOD values are scaled by 2.5 times the largest radius among all levels.
                // Example: a radius of 10 gives 25, so the level keyed 2 gets LOD 50.
                if (maxRadius < 2.5 * tempObj.GetRadius()) maxRadius = 2.5 * tempObj.GetRadius();
            }
            // The obj field now holds the combined model. The per-level models are referenced only
            // through their root nodes.
            obj = new ObjectModel();
            foreach (KeyValuePair<double, ObjectModel> tempPair in modelDict)
            {
                // A level that produced no geometry still gets an empty part carrying its LOD
                // value. Without it, the object would have no empty level at that distance.
                if (tempPair.Value == null || tempPair.Value.ModelPartList.Count <= 0)
                {
                    // hack to generate empty LODs
                    ModelPart tempPart = new ModelPart();
                    tempPart.EmptyLOD = true;
                    tempPart.LOD = (int)Math.Round(maxRadius * tempPair.Key);
                    obj.RootNode.Children.Add(tempPart);
                }
                else
                {
                    // The generated parts are relabelled with the LOD computed from maxRadius and
                    // this level's ratio.
                    tempPair.Value.MoveLOD(100, (int)Math.Round(maxRadius * tempPair.Key));
                    obj.RootNode.Children.Add(tempPair.Value.RootNode);
                }
            }
            // CleanUp runs on the combined model after all levels have been attached.
            obj.CleanUp();

            return obj;
        }

        /// <summary>
        /// Builds models from commands already read. The whole list is prepared first: data
        /// commands decoded, the maximum line number found, vardict GUIDs and condition variables
        /// collected. Then each object is built on its own. With splitList false the list is
        /// treated as one object. Objects whose build returns null are left out, so the result can
        /// hold fewer entries than objects found.
        /// </summary>
        public List<ObjectModel> ProcessCommandList(List<SCASMCommand> commandList, bool splitList)
        {
            ObjectReaderSetting settings = new ObjectReaderSetting();
            List<ObjectModel> retList = new List<ObjectModel>();
            // Decoding comes first so that commands produced from raw bytes are also seen by the
            // scans for line numbers, vardict entries, condition variables, labels and LOD
            // thresholds.
            commandList = ReplaceBinaryCommands(commandList);
            int count = commandList.Count - 1;
            // Reset on every call. Progress fractions in Generate3DModel divide by it.
            maxLineNumber = 0;
            foreach (SCASMCommand tempCmd in commandList)
            {
                if (tempCmd.LineNumber > maxLineNumber) maxLineNumber = tempCmd.LineNumber;
            }

            // Filled before the dialog, which receives offsetGuidDict together with the condition
            // values.
            FillOffsetDict(commandList);
            if (settings.useCondition == ConditionOption.UserSpecified)
            {
                FillConditionValueDict(commandList);
                // The dialog appears only when the file uses at least one ifvarrange, ifvarrange2,
                // ifvarrange3 or ifvarand.
                if (conditionValueDict.Count > 0)
                {
                    // The condition values collected from the file are passed to the dialog before
                    // the models are generated.
                    using (SCASMConditionVariables SCASMConditionVariables = new SCASMConditionVariables(conditionValueDict, offsetGuidDict))
                    {
                        // ShowDialog blocks until the user closes it. The dialog gets the same
                        // dictionary instance that Generate3DModel later reads.
                        SCASMConditionVariables.ShowDialog();
                    }
                }
            }

            List<List<SCASMCommand>> commandListsList;
            if (splitList)
            {
                commandListsList = SplitObjects(commandList);
            }
            else
            {
                commandListsList = new List<List<SCASMCommand>>();
                commandListsList.Add(commandList);
            }
            foreach (List<SCASMCommand> tempCmdList in commandListsList)
            {
                RaiseLogEvent("Starting reading of subobject " + commandListsList.IndexOf(tempCmdList).ToString(), EventLogLevel.Information);
                // Labels are indexed per object, so a label index is a position inside tempCmdList
                // and a jump cannot leave the current object.
                Dictionary<string, int> labelDict = ProcessLabels(tempCmdList);
                // Any ifvsize in the object makes it a LOD object.
                List<double> lodList = GetLODValues(tempCmdList);
                ObjectModel tempObj;
                if (lodList.Count > 0)
                {
                    tempObj = GenerateLODs(tempCmdList, labelDict, lodList);
                }
                else
                {
                    tempObj = Generate3DModel(tempCmdList, labelDict);
                }
                RaiseLogEvent("Finished reading of subobject " + commandListsList.IndexOf(tempCmdList).ToString(), EventLogLevel.Information);

                if (tempObj != null)
                {
                    // defaultscale multiplies on top of the scale Generate3DModel already applied.
                    if (settings.applyDefaultScale)
                    {
                        tempObj.Scale(defaultscale);
                        if (defaultscale != 1) RaiseLogEvent("Applied default scale of " + defaultscale, EventLogLevel.Information);
                    }
                    // Adds an empty part at the configured LOD value to every object, in addition
                    // to any empty levels GenerateLODs created.
                    if (settings.emptyLODCreate)
                    {
                        ModelPart emptyLODPart = new ModelPart();
                        emptyLODPart.LOD = settings.emptyLODValue;
                        emptyLODPart.EmptyLOD = true;
                        tempObj.RootNode.Children.Add(emptyLODPart);
                    }
                    retList.Add(tempObj);
                }
            }

            return retList;
        }

        /// <summary>
        /// Writes commands back as text, one per line. Each line holds the command name and, when
        /// there are arguments, "( " followed by each argument and a space, then ")". Commands
        /// without arguments are written bare, and comments and line numbers are not kept.
        /// </summary>
        private static void WriteToSCAFile(string filename, List<SCASMCommand> cmdList)
        {
            // The StreamWriter constructor creates the file or overwrites an existing one.
            StreamWriter writer = new StreamWriter(filename);

            foreach (SCASMCommand tempCmd in cmdList)
            {
                writer.Write(tempCmd.Command);
                if (tempCmd.Arguments != null && tempCmd.Arguments.Count > 0)
                {
                    writer.Write("( ");
                    foreach (string arg in tempCmd.Arguments)
                    {
                        writer.Write("{0} ", arg);
                    }
                    writer.Write(")");
                }
                writer.Write(writer.NewLine);
            }

            // Close flushes the buffered text to the file.
            writer.Close();
        }

        /// <summary>
        /// Builds offsetGuidDict from every vardict command, mapping argument 0 to the GUID in
        /// argument 1. Names are case-sensitive keys, and a second vardict with the same name makes
        /// Dictionary.Add throw.
        /// </summary>
        private void FillOffsetDict(List<SCASMCommand> commandList)
        {
            offsetGuidDict = new Dictionary<string, Guid>();
            foreach (SCASMCommand tempCmd in commandList)
            {
                if (tempCmd.Command.ToLower() != "vardict") continue;
                offsetGuidDict.Add(tempCmd.Arguments[0], new Guid(tempCmd.Arguments[1]));
            }
        }

        /// <summary>
        /// Collects the ratio of every ifvsize command in the list. Example: ifvsize(:far 100 50)
        /// gives 50 / 100 = 0.5. Arguments that do not parse count as 1000, so two unparsed values
        /// give a ratio of 1.
        /// </summary>
        private List<double> GetLODValues(List<SCASMCommand> cmdList)
        {
            List<double> retList = new List<double>();
            foreach (SCASMCommand tempCmd in cmdList)
            {
                if (tempCmd.Command.ToLower() == "ifvsize")
                {
                    double res1 = Argument2Double(tempCmd.Arguments[1], 1000);
                    double res2 = Argument2Double(tempCmd.Arguments[2], 1000);
                    // The ratio uses the same argument order as the ifvsize branch of
                    // Generate3DModel, argument 2 divided by argument 1. That keeps the thresholds
                    // found here aligned with the tests made during generation. Duplicate ratios
                    // are dropped, and the list is sorted ascending.
                    double res = res2 / res1;
                    if (!retList.Contains(res)) retList.Add(res);
                }
            }
            retList.Sort();
            return retList;
        }

        /// <summary>
        /// Creates conditionValueDict with a value of 0 for every variable tested by ifvarrange
        /// (argument 1), ifvarrange2 (arguments 1 and 4), ifvarrange3 (arguments 1, 4 and 7) and
        /// ifvarand (argument 1). Names pass through ParseVariable, the same normalization
        /// Generate3DModel uses to look them up.
        /// </summary>
        private void FillConditionValueDict(List<SCASMCommand> cmdList)
        {
            conditionValueDict = new Dictionary<string, int>();
            foreach (SCASMCommand tempCmd in cmdList)
            {
                if (tempCmd.Command.ToLower() == "ifvarrange" || tempCmd.Command.ToLower() == "ifvarrange2" || tempCmd.Command.ToLower() == "ifvarrange3" || tempCmd.Command.ToLower() == "ifvarand")
                {
                    string var = ParseVariable(tempCmd.Arguments[1]);
                    // A variable tested by several commands gets one entry.
                    if (!conditionValueDict.ContainsKey(var))
                    {
                        conditionValueDict.Add(var, 0);
                    }
                    if (tempCmd.Command.ToLower() == "ifvarrange2" || tempCmd.Command.ToLower() == "ifvarrange3")
                    {
                        string var2 = ParseVariable(tempCmd.Arguments[4]);
                        if (!conditionValueDict.ContainsKey(var2))
                        {
                            conditionValueDict.Add(var2, 0);
                        }
                    }
                    if (tempCmd.Command.ToLower() == "ifvarrange3")
                    {
                        string var3 = ParseVariable(tempCmd.Arguments[7]);
                        if (!conditionValueDict.ContainsKey(var3))
                        {
                            conditionValueDict.Add(var3, 0);
                        }
                    }
                }
            }
        }

        private string ParseVariable(string varg)
        {
            // TrimStart removes any leading run of '0' and 'x' characters, not only a "0x" prefix.
            // Example: "0x0A" becomes "A", and "0x00" becomes empty and is turned into "0". Every
            // lookup in conditionValueDict must go through this method so the keys match.
            string retVar = varg.TrimStart(new char[] { '0', 'x' });
            if (retVar.Length == 0) retVar = "0";
            return retVar;
        }

        /// <summary>
        /// Replaces runs of dlx, dld, dwx, dwd, dbx, dbd, dba and dr4 commands with the commands
        /// BGLDecoder reads back from their bytes. The list passed in is edited in place and also
        /// returned. Example: [header, dbx, dbx, poly] becomes [header, decoded commands, poly],
        /// with the bytes of both dbx commands decoded together.
        /// </summary>
        private List<SCASMCommand> ReplaceBinaryCommands(List<SCASMCommand> commandList)
        {
            bool replaceCommand = false;
            // Holds the bytes of the current run of data commands, in the order they appear.
            MemoryStream binMStream = new MemoryStream();
            // Consecutive raw data commands are gathered into one byte stream. The stream is
            // decoded when the first ordinary command after them is reached.
            for (int i = 0; i < commandList.Count; i++)
            {
                SCASMCommand tempCmd = commandList[i];
                if (tempCmd.Command.ToLower() == "dlx" || tempCmd.Command.ToLower() == "dld" || tempCmd.Command.ToLower() == "dwx" || tempCmd.Command.ToLower() == "dwd"
                    || tempCmd.Command.ToLower() == "dbx" || tempCmd.Command.ToLower() == "dbd" || tempCmd.Command.ToLower() == "dba" || tempCmd.Command.ToLower() == "dr4")
                {
                    byte[] cmdAsBytes = BinarySCASMToByteArray(tempCmd);
                    binMStream.Write(cmdAsBytes, 0, cmdAsBytes.Length);
                    // The entry is removed, and i is stepped back so the element that slid into
                    // this slot is not skipped.
                    commandList.Remove(tempCmd);
                    i--;
                    replaceCommand = true;
                }
                else
                {
                    // Reached only for an ordinary command that directly follows a run of data
                    // commands.
                    if (replaceCommand)
                    {
                        BGLDecoder bglDecoder = new BGLDecoder();
                        List<SCASMCommand> cmdList = bglDecoder.DecodeMemoryStream(binMStream);
                        // The decoded commands are inserted at i, in front of the current command.
                        // The loop then visits them as ordinary commands on the following passes.
                        commandList.InsertRange(i, cmdList);
                        // A new stream starts the next run, so bytes from separate runs are never
                        // decoded together.
                        binMStream = new MemoryStream();
                        replaceCommand = false;
                    }
                }
            }
            return commandList;
        }

        /// <summary>
        /// True as soon as any argument of any command contains %6, %7, %8 or %9. Commands without
        /// parentheses have null Arguments and are skipped.
        /// </summary>
        private bool ContainsUserVariables(List<SCASMCommand> commandList)
        {
            for (int i = 0; i < commandList.Count; i++)
            {
                SCASMCommand tempCmd = commandList[i];
                if (tempCmd.Arguments != null)
                {
                    for (int j = 0; j < tempCmd.Arguments.Count; j++)
                    {
                        // %6 to %9 are user placeholders. They map in order to the four entries of
                        // the value array in ReplaceUserVariables.
                        if (tempCmd.Arguments[j].Contains("%6") || tempCmd.Arguments[j].Contains("%7")
                            || tempCmd.Arguments[j].Contains("%8") || tempCmd.Arguments[j].Contains("%9")) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the placeholders in every argument with values[0] to values[3], so values needs
        /// at least four entries. Example: an argument "1%7" with values[1] = "5" becomes "15". The
        /// commands are changed in place and the same list is returned.
        /// </summary>
        private List<SCASMCommand> ReplaceUserVariables(List<SCASMCommand> commandList, string[] values)
        {
            for (int i = 0; i < commandList.Count; i++)
            {
                SCASMCommand tempCmd = commandList[i];
                if (tempCmd.Arguments != null)
                {
                    for (int j = 0; j < tempCmd.Arguments.Count; j++)
                    {
                        tempCmd.Arguments[j] = tempCmd.Arguments[j].Replace("%6", values[0]);
                        tempCmd.Arguments[j] = tempCmd.Arguments[j].Replace("%7", values[1]);
                        tempCmd.Arguments[j] = tempCmd.Arguments[j].Replace("%8", values[2]);
                        tempCmd.Arguments[j] = tempCmd.Arguments[j].Replace("%9", values[3]);
                    }
                }
            }
            return commandList;
        }

        /// <summary>
        /// Turns one data command into its bytes. The null default is not reached from
        /// ReplaceBinaryCommands, which calls this only for the eight names listed here.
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
        /// Example on a little-endian machine: dlx(FF 100) gives FF 00 00 00 00 01 00 00.
        /// </summary>
        private byte[] DlxToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[4 * sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                // Each argument is parsed as hex and written as 4 bytes in BitConverter order, so
                // the byte array keeps the argument order.
                byte[] tempBytes = BitConverter.GetBytes(Convert.ToInt32(sca.Arguments[i], 16));
                for (int j = 0; j < 4; j++)
                {
                    retByte[4 * i + j] = tempBytes[j];
                }
            }
            return retByte;
        }

        /// <summary>
        /// Example on a little-endian machine: dld(1 256) gives 01 00 00 00 00 01 00 00.
        /// </summary>
        private byte[] DldToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[4 * sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                // Same layout as DlxToByteArray, but the arguments are decimal.
                byte[] tempBytes = BitConverter.GetBytes(Convert.ToInt32(sca.Arguments[i]));
                for (int j = 0; j < 4; j++)
                {
                    retByte[4 * i + j] = tempBytes[j];
                }
            }
            return retByte;
        }

        /// <summary>
        /// Invariant parsing reads "0.5" the same on every system. The floats are laid out 4 bytes
        /// each in argument order.
        /// </summary>
        private byte[] Dr4ToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[4 * sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                // Each argument is written as a 4-byte single-precision float.
                byte[] tempBytes = BitConverter.GetBytes(Convert.ToSingle(sca.Arguments[i], NumberFormatInfo.InvariantInfo));
                for (int j = 0; j < 4; j++)
                {
                    retByte[4 * i + j] = tempBytes[j];
                }
            }
            return retByte;
        }

        /// <summary>
        /// Example: dba(AB) gives the bytes 41 and 42 in hex. Only argument 0 is used, quote
        /// characters included, and Convert.ToByte throws for a character code above 255.
        /// </summary>
        private byte[] DbaToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[sca.Arguments[0].Length];
            for (int i = 0; i < sca.Arguments[0].Length; i++)
            {
                // Every character of the first argument becomes one byte holding its character
                // code.
                retByte[i] = Convert.ToByte(sca.Arguments[0][i]);
            }
            return retByte;
        }

        /// <summary>
        /// Each decimal argument becomes one byte, and Convert.ToByte throws outside 0 to 255.
        /// Example: dbd(1 255) gives 01 FF.
        /// </summary>
        private byte[] DbdToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                retByte[i] = Convert.ToByte(sca.Arguments[i]);
            }
            return retByte;
        }

        /// <summary>
        /// Example: dbx(0A FF) gives the bytes 0A and FF.
        /// </summary>
        private byte[] DbxToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                // Each argument is one hex byte, so values above FF make Convert.ToByte throw.
                retByte[i] = Convert.ToByte(sca.Arguments[i], 16);
            }
            return retByte;
        }

        /// <summary>
        /// Each decimal argument becomes the two bytes of a 16-bit value, in BitConverter byte
        /// order.
        /// </summary>
        private byte[] DwdToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[2 * sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                int intTempArg = Convert.ToInt32(sca.Arguments[i]);
                if (intTempArg > 32767)
                {
                    intTempArg -= 65535;
                }
                Int16 tempArg = Convert.ToInt16(intTempArg);
                byte[] tempBytes = BitConverter.GetBytes(tempArg);
                for (int j = 0; j < 2; j++)
                {
                    retByte[2 * i + j] = tempBytes[j];
                }
            }
            return retByte;
        }

        /// <summary>
        /// Each hex argument becomes two bytes. Example on a little-endian machine: dwx(1234) gives
        /// 34 12.
        /// </summary>
        private byte[] DwxToByteArray(SCASMCommand sca)
        {
            byte[] retByte = new byte[2 * sca.Arguments.Count];
            for (int i = 0; i < sca.Arguments.Count; i++)
            {
                string sTempArg = sca.Arguments[i];
                // Only the last four hex digits are kept, so the value fits in 16 bits.
                // Convert.ToInt16 with base 16 reads "FFFF" as -1.
                if (sTempArg.Length > 4)
                {
                    sTempArg = sTempArg.Substring(sTempArg.Length - 4);
                }
                byte[] tempBytes = BitConverter.GetBytes(Convert.ToInt16(sTempArg, 16));
                for (int j = 0; j < 2; j++)
                {
                    retByte[2 * i + j] = tempBytes[j];
                }
            }
            return retByte;
        }

        /// <summary>
        /// Public entry for reading a file with its includes. Example: a top-level file in a folder
        /// named scenery allows includes from scenery and its subfolders only.
        /// </summary>
        public List<SCASMCommand> ReadSCASMFile(string filename)
        {
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(filename));
            // The folder of the top-level file bounds every include. The set holds the files on
            // the current include path.
            return ReadSCASMFile(filename, baseDir, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Compares the full include path with the folder plus a trailing separator, ignoring case.
        /// The separator stops a sibling folder with a longer name from passing. Example: for
        /// folder ...\obj, the path ...\obj\a.sca passes but ...\objects\a.sca does not.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string root = folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
            return path.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads one file into commands, recursing into include files. baseDir stays the same for
        /// the whole recursion, and includeChain holds the full paths of the files open on the
        /// current recursion path.
        /// </summary>
        private List<SCASMCommand> ReadSCASMFile(string filename, string baseDir, HashSet<string> includeChain)
        {
            List<SCASMCommand> cmdList = new List<SCASMCommand>();

            string fullPath = Path.GetFullPath(filename);
            // The full path is added before reading so that a file including itself, directly or
            // through others, is detected.
            includeChain.Add(fullPath);

            FileInfo fileinfo = new FileInfo(filename);
            StreamReader reader = fileinfo.OpenText();

            // Counts physical lines, so a command that spans several lines gets the number of its
            // last line.
            int i = 0;
            while (!reader.EndOfStream)
            {
                string line = string.Empty;
                // A command may span several lines. Lines are joined with spaces until
                // SCASMCommand.validCommand accepts the result or the file ends.
                do
                {
                    // The null check guards against reading past the end of the stream.
                    string tempLine = reader.ReadLine();
                    i++;
                    if (tempLine != null)
                    {
                        // This runs before the comment is stripped, because the scale hints live
                        // in comments.
                        ReadCommentDefaults(tempLine);
                        tempLine = SCASMCommand.stripComment(tempLine);
                        // Both helpers run on each physical line, so a ";" comment on any line of
                        // a multi-line command is removed before the lines are joined.
                        tempLine = SCASMCommand.stripAfterBracket(tempLine);
                        // The trailing space keeps the last token of one line apart from the first
                        // token of the next.
                        line += tempLine + " ";
                    }
                }
                while (!SCASMCommand.validCommand(line) && !reader.EndOfStream);

                // Blank lines and comment-only lines join to whitespace and produce no command.
                if (line.Trim().Length > 0)
                {
                    // NUL characters at either end are trimmed as well as spaces before parsing.
                    SCASMCommand cmdTemp = new SCASMCommand(line.Trim(new char[] { '\0', ' ' }));
                    cmdTemp.LineNumber = i;

                    // Argument 0 of include holds the path, so include must be written with
                    // parentheses.
                    if ((cmdTemp.Command != null) && (cmdTemp.Command.ToLower() == "include"))
                    {
                        // Include paths are resolved relative to the including file, not the
                        // top-level file.
                        string includePath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fullPath), cmdTemp.Arguments[0]));
                        if (!IsInsideFolder(includePath, baseDir))
                        {
                            RaiseLogEvent(string.Format("Include file {0} in line {1} is outside the folder {2}, skipping it", cmdTemp.Arguments[0], cmdTemp.LineNumber, baseDir), EventLogLevel.Warning);
                        }
                        else if (includeChain.Contains(includePath))
                        {
                            RaiseLogEvent(string.Format("Include file {0} in line {1} includes itself, skipping it", cmdTemp.Arguments[0], cmdTemp.LineNumber), EventLogLevel.Warning);
                        }
                        else
                        {
                            // The same includeChain instance is passed down, so a file that
                            // includes one of its ancestors is caught at any depth.
                            List<SCASMCommand> subcmdList = this.ReadSCASMFile(includePath, baseDir, includeChain);
                            foreach (SCASMCommand tempCmd in subcmdList)
                            {
                                // Included commands take the line number of the include line, so
                                // warnings and progress refer to the including file.
                                tempCmd.LineNumber = cmdTemp.LineNumber;
                                cmdList.Add(tempCmd);
                            }
                        }
                    }
                    else if (cmdTemp.Command != null) cmdList.Add(cmdTemp);
                }
            }
            reader.Close();
            // The file leaves the chain once it is read. Including the same file twice in sequence
            // is therefore allowed, and only cycles are rejected.
            includeChain.Remove(fullPath);

            return cmdList;
        }

        /// <summary>
        /// Scans a raw line for scale hints before comments are stripped. Only a line whose very
        /// first character is ";" is examined, so an indented comment or a comment after a command
        /// is not. The line is lowercased first, so "Using Scale" and "DEFAULTSCALE" match too.
        /// </summary>
        private void ReadCommentDefaults(string s)
        {
            s = s.ToLower();
            if (s.StartsWith(";"))
            {
                char[] charStrip = { ' ', '=' };
                // using scale is tested first, so a line holding both phrases uses only the using
                // scale value.
                if (s.Contains("using scale"))
                {
                    string sTemp = s.Substring(s.IndexOf("using scale"));
                    string[] sTempArr = sTemp.Split(charStrip, StringSplitOptions.RemoveEmptyEntries);
                    // For "; using scale = 0.5", splitting on spaces and '=' gives "using",
                    // "scale", "0.5", so the value is at index 2. The factor multiplies into
                    // defaultscale, so several hints across files combine.
                    defaultscale *= ToDouble(sTempArr[2]);
                }
                else if (s.Contains("defaultscale"))
                {
                    string sTemp = s.Substring(s.IndexOf("defaultscale"));
                    string[] sTempArr = sTemp.Split(charStrip, StringSplitOptions.RemoveEmptyEntries);
                    // For "; defaultscale=2", the value is at index 1.
                    defaultscale *= ToDouble(sTempArr[1]);
                }
            }
        }

        /// <summary>
        /// Cuts the command list into objects. Example: [a, ENDA, b, c, ENDOBJ, d] gives [a, ENDA],
        /// [b, c, ENDOBJ] and [d].
        /// </summary>
        private List<List<SCASMCommand>> SplitObjects(List<SCASMCommand> commandList)
        {
            List<List<SCASMCommand>> splitList = new List<List<SCASMCommand>>();
            List<SCASMCommand> currentList = new List<SCASMCommand>();
            foreach (SCASMCommand tempCmd in commandList)
            {
                currentList.Add(tempCmd);
                // ENDA or ENDOBJ closes the current object, and the closing command stays in that
                // object's list.
                if (tempCmd.Command.ToLower() == "enda" || tempCmd.Command.ToLower() == "endobj")
                {
                    if (currentList.Count > 0)
                    {
                        // eliminate empty objects
                        splitList.Add(currentList);
                        currentList = new List<SCASMCommand>();
                    }
                }
            }
            if (currentList.Count > 0)
            {
                // files that don't finish with an end macro
                splitList.Add(currentList);
            }
            return splitList;
        }


        /// <summary>
        /// Maps each label to the position of its label entry in this object's list. JumpToLabel
        /// adds 1, so execution resumes at the command after the label. Example: for [poly, :loop,
        /// defpoint], ":loop" maps to 1 and a jump lands on defpoint at 2. The special ":" label
        /// marks the end of the object.
        /// </summary>
        private Dictionary<string, int> ProcessLabels(List<SCASMCommand> cmdList)
        {
            Dictionary<string, int> labelDict = new Dictionary<string, int>();
            for (int i = 0; i < cmdList.Count; i++)
            {
                // A label is a bare command starting with ":" that has no arguments. If a label
                // name appears twice, the first occurrence wins.
                if (cmdList[i].Arguments == null & cmdList[i].Command.StartsWith(":"))
                {
                    if (!labelDict.ContainsKey(cmdList[i].Command))
                    {
                        labelDict.Add(cmdList[i].Command, i);
                    }
                }
                else if (cmdList[i].Command.ToLower() == "enda" && !labelDict.ContainsKey(":"))
                {
                    // after processing ENDA, we are finished. Therefore jump to ":" will jump to end of file
                    labelDict.Add(":", i - 1);
                }
            }
            // A ":" label that ENDA did not define points at cmdList.Count. Jumping to it yields
            // Count + 1, which the end-of-list check after the dispatch treats as the end of the
            // object.
            if (!labelDict.ContainsKey(":")) labelDict.Add(":", cmdList.Count);
            return labelDict;
        }

        /// <summary>
        /// Builds a model without LOD. A screen resolution of 1000 makes ifvsize jump only when its
        /// ratio is 1000 or more.
        /// </summary>
        private ObjectModel Generate3DModel(List<SCASMCommand> cmdList, Dictionary<string, int> labelDict)
        {
            return Generate3DModel(cmdList, labelDict, 1000);
        }

        /// <summary>
        /// Runs one object's commands as a program. currCmdIndex is the program counter: each
        /// branch advances it, jumps through JumpToLabel or calls through CallToLabel, and return
        /// pops callStack. Definitions fill the vertex, material and texture tables, colour and
        /// material commands pick the active parts, geometry commands add triangles to those parts,
        /// and transform commands push scene graph nodes that later parts attach under. The loop
        /// ends at ENDA, at a return with an empty call stack, at the end of the list or when a
        /// jump would loop. The model is then scaled by the final scale, or null is returned when
        /// nothing beyond the root was added.
        /// </summary>
        private ObjectModel Generate3DModel(List<SCASMCommand> cmdList, Dictionary<string, int> labelDict, double screenRes)
        {
            // True while the body of a mif block, or its else part, is being skipped. Nesting is
            // not counted, so a mif inside a skipped block does not extend the skip: the first
            // mifend or melse ends it.
            bool ignoredMIFBlock = false;
            finishedObject = false;
            // True between startsurface and endsurface. While set, movetopt and moveto build
            // filled polygons instead of extruded lines.
            bool inSurface = false;

            int currCmdIndex = 0;
            // All working state is rebuilt here, so each call, including each LOD level, starts
            // with empty tables and no active parts.
            callStack = new Stack<int>();
            isTransformStack = new Stack<bool>();
            attachNodeStack = new Stack<SceneGraphNode>();
            vertexList = new Dictionary<int, Vertex>();
            materialList = new Dictionary<int, Material>();
            textureList = new Dictionary<int, Texture>();
            obj = new ObjectModel();
            scale = 1;
            zbias = 0;
            modelPart_tex = null;
            modelPart_notex = null;

            // The root carries the transform to FS axes and stays at the bottom of
            // attachNodeStack. Transformend and transformendall never pop it.
            SceneGraphNode tempNode = new SceneGraphNode();
            tempNode.AddTransformToFSAxes();
            obj.RootNode = tempNode;
            attachNodeStack.Push(tempNode);

            while (!finishedObject)
            {
                // The end check at the bottom of the loop keeps currCmdIndex inside the list
                // before the next read.
                SCASMCommand cmdTemp = cmdList[currCmdIndex];

                // Progress is reported roughly every 1/20 of the highest line number.
                if (cmdTemp.LineNumber > lastProgressLineNumber + maxLineNumber / 20)
                {
                    lastProgressLineNumber = cmdTemp.LineNumber;
                    RaiseProgressEvent((double)cmdTemp.LineNumber / maxLineNumber);
                }

                // While skipping, commands are only checked for mifend and melse. Everything else,
                // including jumps, calls and returns, is passed over.
                if (ignoredMIFBlock)
                {
                    if (cmdTemp.Command.ToLower() == "mifend")
                    {
                        ignoredMIFBlock = false;
                    }
                    else if (cmdTemp.Command.ToLower() == "melse")
                    {
                        ignoredMIFBlock = false;
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "mif")
                {
                    // Only a literal "0" disables a mif block. Any other argument runs its
                    // contents.
                    if (cmdTemp.Arguments[0] == "0")
                    {
                        ignoredMIFBlock = true;
                        RaiseLogEvent("Ignoring content of mif block", EventLogLevel.Information);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "melse")
                {
                    // A melse reached while a block is executing starts skipping the else part.
                    ignoredMIFBlock = !ignoredMIFBlock;
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.StartsWith(":"))
                {
                    // A label entry does nothing when it is reached in sequence.
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "perspective")
                {
                    // This command and the others down to mifend carry nothing the model uses, so
                    // they only advance the index.
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "area")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "header")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "latrange")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "shadowcall")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "shadowcallvi")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "set")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "error")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "bglversion")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "endversion")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "inst_7d")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "i_93")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "concave")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "concavepoly")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "bitmapmode")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "poverride")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "smoothing")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "varbase")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "vardict")
                {
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "mifend")
                {
                    // A mifend reached while executing ends the block, and there is nothing more
                    // to do.
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "ifvarrange" || cmdTemp.Command.ToLower() == "ifvarrange2" || cmdTemp.Command.ToLower() == "ifvarrange3" || cmdTemp.Command.ToLower() == "ifvarand")
                {
                    // All four conditional commands share one layout: argument 0 is the label to
                    // jump to when the test fails, argument 1 the first variable, then a pair of
                    // bounds per variable. ifvarand has a mask in argument 2 instead of bounds.
                    bool cond;
                    // The setting is read again for each conditional command.
                    ObjectReaderSetting settings = new ObjectReaderSetting();
                    if (settings.useCondition == ConditionOption.AlwaysTrue)
                    {
                        cond = true;
                    }
                    else if (settings.useCondition == ConditionOption.AlwaysFalse)
                    {
                        cond = false;
                    }
                    else
                    {
                        // var1 is always a key here, because FillConditionValueDict added every
                        // variable of these commands under the same ParseVariable normalization
                        // before generation started.
                        string var1 = ParseVariable(cmdTemp.Arguments[1]);
                        if (cmdTemp.Command.ToLower() == "ifvarand")
                        {
                            // With a positive mask the test is bitwise. Example: mask 0x04 with
                            // value 6 is true. A mask of 0 or a mask that fails to parse compares
                            // for equality, so it is true only when the value is 0.
                            int mask = HexArgument2Int(cmdTemp.Arguments[2], 0);
                            int value = conditionValueDict[var1];
                            if (mask > 0)
                            {
                                cond = (mask & value) > 0;
                            }
                            else
                            {
                                cond = mask == value;
                            }
                        }
                        else if (cmdTemp.Command.ToLower() == "ifvarrange")
                        {
                            // Both range bounds are inclusive. A bound that does not parse counts
                            // as 0.
                            cond = conditionValueDict[var1] >= Argument2Int(cmdTemp.Arguments[2], 0) && conditionValueDict[var1] <= Argument2Int(cmdTemp.Arguments[3], 0);
                        }
                        else if (cmdTemp.Command.ToLower() == "ifvarrange2")
                        {
                            string var2 = ParseVariable(cmdTemp.Arguments[4]);
                            // Example: with A = 3 and B = 0, ifvarrange2(:skip A 1 5 B 1 5) fails
                            // on B and jumps to :skip.
                            cond = conditionValueDict[var1] >= Argument2Int(cmdTemp.Arguments[2], 0) && conditionValueDict[var1] <= Argument2Int(cmdTemp.Arguments[3], 0)
                                && conditionValueDict[var2] >= Argument2Int(cmdTemp.Arguments[5], 0) && conditionValueDict[var2] <= Argument2Int(cmdTemp.Arguments[6], 0);
                        }
                        else
                        {
                            string var2 = ParseVariable(cmdTemp.Arguments[4]);
                            string var3 = ParseVariable(cmdTemp.Arguments[7]);
                            cond = conditionValueDict[var1] >= Argument2Int(cmdTemp.Arguments[2], 0) && conditionValueDict[var1] <= Argument2Int(cmdTemp.Arguments[3], 0)
                                && conditionValueDict[var2] >= Argument2Int(cmdTemp.Arguments[5], 0) && conditionValueDict[var2] <= Argument2Int(cmdTemp.Arguments[6], 0)
                                && conditionValueDict[var3] >= Argument2Int(cmdTemp.Arguments[8], 0) && conditionValueDict[var3] <= Argument2Int(cmdTemp.Arguments[9], 0);
                        }
                    }
                    if (cond == true)
                    {
                        currCmdIndex++;
                    }
                    else
                    {
                        // A failed condition skips to the label. A passed one falls into the next
                        // command.
                        currCmdIndex = this.JumpToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex);
                    }
                }
                else if (cmdTemp.Command.ToLower() == "vectorjump")
                {
                    bool cond = false;
                    if (cond == true)
                    {
                        currCmdIndex = this.JumpToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex);
                    }
                    else
                    {
                        currCmdIndex++;
                    }
                }
                else if (cmdTemp.Command.ToLower() == "refpoint")
                {
                    // Example: refpoint(rel :x 0.5 N47:30 E8:00) has argument 0 "rel", so the
                    // scale 0.5 is read from argument 2. offset becomes 2, and the coordinates
                    // come from arguments 3 and 4, giving latitude 47.5 and longitude 8.
                    int offset = 1;
                    // "ns" means no scale argument. Otherwise the scale sits at index 2 and every
                    // later argument shifts by one.
                    if (cmdTemp.Arguments[0] != "ns")
                    {
                        double scl = Argument2Double(cmdTemp.Arguments[2], 1);
                        // A scale of zero or below, or one that does not parse, keeps the current
                        // scale.
                        if (scl > 0) scale = scl;
                        offset++;
                    }
                    // Coordinates that still contain a "%" placeholder are left unplaced.
                    if (!cmdTemp.Arguments[offset + 1].Contains("%") && !cmdTemp.Arguments[offset + 2].Contains("%"))
                    {
                        double lat = Coordinate2Double(cmdTemp.Arguments[offset + 1]);
                        double lon = Coordinate2Double(cmdTemp.Arguments[offset + 2]);
                        // Each refpoint that passes replaces the placement, so the last one wins.
                        obj.Placement = new ObjectPlacement(lat, lon);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "libobj")
                {
                    // Arguments are scanned as keyword and value pairs, and keywords match without
                    // regard to case. The loop stops one short of the end, so a keyword in the
                    // last argument has no value and is ignored.
                    for (int i = 0; i < cmdTemp.Arguments.Count - 1; i++)
                    {
                        if (cmdTemp.Arguments[i].ToLower() == "name")
                        {
                            // Surrounding quotes are removed from the name.
                            obj.Name = cmdTemp.Arguments[i + 1].Trim(new char[] { '"' });
                        }
                        else if (cmdTemp.Arguments[i].ToLower() == "scale")
                        {
                            // The libobj scale multiplies the scale already in effect.
                            scale *= Argument2Double(cmdTemp.Arguments[i + 1], 1);
                        }
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "objid")
                {
                    // The four GUID pieces are joined without separators before conversion.
                    string gs = cmdTemp.Arguments[0] + cmdTemp.Arguments[1] + cmdTemp.Arguments[2] + cmdTemp.Arguments[3];
                    obj.GUID = new Guid(GUIDConverter.FS2004toFSX(gs));
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "jump" || cmdTemp.Command.ToLower() == "jump32" || cmdTemp.Command.ToLower() == "crashstart")
                {
                    // A jump pushes no call frame, so a later return still goes back to the caller
                    // of the enclosing block or ends the object.
                    currCmdIndex = JumpToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex);
                }
                else if (cmdTemp.Command.ToLower() == "call32" || cmdTemp.Command.ToLower() == "call" || cmdTemp.Command.ToLower() == "perspectivecall" || cmdTemp.Command.ToLower() == "pbhcall")
                {
                    // false: plain calls push no node, so their return leaves attachNodeStack as
                    // it is.
                    currCmdIndex = CallToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex, false);
                }
                else if (cmdTemp.Command.ToLower() == "layercall")
                {
                    // The z-bias from layercall stays in effect after the call returns.
                    zbias = ToDouble(cmdTemp.Arguments[1]);
                    SetZBias(zbias);
                    currCmdIndex = CallToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex, false);
                }
                else if (cmdTemp.Command.ToLower() == "rotatedcall")
                {
                    // Wraps the called block in a node rotated by arguments 3, 2 and 1, passed to
                    // SetRotationByEulerAnglesFS in that order. Anything the block creates
                    // attaches under this node until its return pops it.
                    SceneGraphNode tempNodeRot = new SceneGraphNode();
                    Transformation tempTrans = new Transformation();
                    tempTrans.SetRotationByEulerAnglesFS(Argument2Double(cmdTemp.Arguments[3], 0), Argument2Double(cmdTemp.Arguments[2], 0), Argument2Double(cmdTemp.Arguments[1], 0));
                    tempNodeRot.Transform.Add(tempTrans);
                    attachNodeStack.Peek().Children.Add(tempNodeRot);
                    attachNodeStack.Push(tempNodeRot);

                    currCmdIndex = CallToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex, true);
                }
                else if (cmdTemp.Command.ToLower() == "transformcall")
                {
                    // Argument layout: 0 is the label, 1 to 3 the translation, then pairs of angle
                    // and variable at 4 and 5, 6 and 7, 8 and 9. The node gets the translation and
                    // rotation, plus an animation when one of the variables is not "0".
                    ObjectReaderSetting settings = new ObjectReaderSetting();
                    FSVariablesInfo varInfo = FSVariablesInfo.Instance;
                    SceneGraphNode tempNodeRot = new SceneGraphNode();
                    Transformation tempTransPos = new Transformation();
                    Animation tempAnim = new Animation();
                    tempTransPos.SetTranslation(ToDouble(cmdTemp.Arguments[1]), ToDouble(cmdTemp.Arguments[2]), ToDouble(cmdTemp.Arguments[3]));
                    double offset1 = 0;
                    double offset2 = 0;
                    double offset3 = 0;
                    if (settings.useCondition == ConditionOption.UserSpecified)
                    {
                        // With user-specified conditions, a variable's value is divided by 182 and
                        // added to its angle. Example: a value of 364 adds 2.
                        if (conditionValueDict.ContainsKey(cmdTemp.Arguments[5])) offset1 = (double)conditionValueDict[cmdTemp.Arguments[5]] / 182;
                        if (conditionValueDict.ContainsKey(cmdTemp.Arguments[7])) offset2 = (double)conditionValueDict[cmdTemp.Arguments[7]] / 182;
                        if (conditionValueDict.ContainsKey(cmdTemp.Arguments[9])) offset3 = (double)conditionValueDict[cmdTemp.Arguments[9]] / 182;
                    }
                    // Arguments 8, 6 and 4, each plus its offset, are passed in that order.
                    tempTransPos.SetRotationByEulerAnglesFS(Argument2Double(cmdTemp.Arguments[8], 0) + offset3, Argument2Double(cmdTemp.Arguments[6], 0) + offset2, Argument2Double(cmdTemp.Arguments[4], 0) + offset1);

                    // Only the first non-"0" variable among arguments 5, 7 and 9 drives the
                    // animation. The axis vector below still marks every variable that is not "0".
                    string animVar = GetAnimationVariable(cmdTemp.Arguments[5], cmdTemp.Arguments[7], cmdTemp.Arguments[9]);
                    if (animVar != null)
                    {
                        // A non-zero variable in argument 5 gives the x axis, argument 9 the y
                        // axis, and argument 7 the z axis.
                        Vector3d axis = new Vector3d(cmdTemp.Arguments[5] != "0" ? 1 : 0, cmdTemp.Arguments[9] != "0" ? 1 : 0, cmdTemp.Arguments[7] != "0" ? 1 : 0);

                        // A GUID mapped through vardict takes precedence over the built-in offset
                        // tables.
                        if (offsetGuidDict.ContainsKey(animVar))
                        {
                            Guid varGuid = offsetGuidDict[animVar];
                            // Start angle, end angle and time all come from the variable info for
                            // that GUID.
                            tempAnim.SetAnimationAroundAxes(axis, varInfo.GetStartAngleFromGuid(varGuid), varInfo.GetEndAngleFromGuid(varGuid), varInfo.GetTimeFromGuid(varGuid));
                            string animName = varInfo.GetNameFromGuid(varGuid);
                            if (animName != null)
                            {
                                tempAnim.Name = animName;
                            }
                        }
                        else
                        {
                            tempAnim.SetAnimationAroundAxes(axis, varInfo.GetStartAngleFromOffset(animVar), varInfo.GetEndAngleFromOffset(animVar), varInfo.GetTimeFromOffset(animVar));
                            string animName = varInfo.GetNameFromOffset(animVar);
                            if (animName != null)
                            {
                                tempAnim.Name = animName;
                            }
                        }
                    }

                    tempNodeRot.Transform.Add(tempTransPos);
                    // An animation is attached only when it has keys, so static transforms get no
                    // empty animation.
                    if (tempAnim.GetLength() > 0) tempNodeRot.Transform.Add(tempAnim);
                    attachNodeStack.Peek().Children.Add(tempNodeRot);
                    attachNodeStack.Push(tempNodeRot);
                    // true: the return of this call pops tempNodeRot.
                    currCmdIndex = CallToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex, true);
                }
                else if (cmdTemp.Command.ToLower() == "rotatetoaircraft")
                {
                    // Works like rotatedcall, but the node carries only the translation from
                    // arguments 1 to 3.
                    SceneGraphNode tempNodeRot = new SceneGraphNode();
                    Transformation tempTrans = new Transformation();
                    tempTrans.SetTranslation(ToDouble(cmdTemp.Arguments[1]), ToDouble(cmdTemp.Arguments[2]), ToDouble(cmdTemp.Arguments[3]));
                    tempNodeRot.Transform.Add(tempTrans);
                    attachNodeStack.Peek().Children.Add(tempNodeRot);
                    attachNodeStack.Push(tempNodeRot);
                    currCmdIndex = CallToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex, true);
                }
                else if (cmdTemp.Command.ToLower() == "ifvsize")
                {
                    // Worked example against screenRes: with arguments 1 and 2 of 100 and 50 the
                    // ratio is 0.5, so at the default 1000 the test falls through, while in a LOD
                    // run at resolution 0.25 it jumps. Missing numbers read as 0, and 0 / 0 gives
                    // NaN, which fails the < test and so always jumps.
                    double arg0 = Argument2Double(cmdTemp.Arguments[1], 0);
                    double arg1 = Argument2Double(cmdTemp.Arguments[2], 0);
                    double res = arg1 / arg0;
                    if (res < screenRes)
                    {
                        currCmdIndex++;
                    }
                    else
                    {
                        currCmdIndex = JumpToLabel(cmdTemp.Arguments[0], labelDict, currCmdIndex);
                    }
                }
                else if (cmdTemp.Command.ToLower() == "shadowposind")
                {
                    // The index is deliberately not advanced. The next pass of the loop sees the
                    // same entry, now renamed "return", and handles it as a return: it pops the
                    // call stack or ends the object.
                    cmdTemp.Command = "return";
                    // the index stays, so the next pass processes this command as a return
                }
                else if (cmdTemp.Command.ToLower() == "startsurface")
                {
                    // Only movetopt and moveto look at inSurface.
                    inSurface = true;
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "endsurface")
                {
                    inSurface = false;
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "return")
                {
                    // A return with no open call ends the object. This is how a return outside any
                    // call finishes reading.
                    if (callStack.Count == 0)
                    {
                        finishedObject = true;
                    }
                    else
                    {
                        // Resumes at the command after the call, as pushed by CallToLabel.
                        currCmdIndex = callStack.Pop();
                        // Only rotatedcall, transformcall and rotatetoaircraft pass isTransform =
                        // true. They pushed their own node onto attachNodeStack, so their return
                        // must pop exactly that node. Plain calls leave the attach stack alone.
                        if (isTransformStack.Pop())
                        {
                            attachNodeStack.Pop();
                        }
                    }
                }
                else if (cmdTemp.Command.ToLower() == "setscale")
                {
                    // setscale multiplies the current scale. A non-numeric factor leaves it
                    // unchanged.
                    scale *= Argument2Double(cmdTemp.Arguments[3], 1);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "setscalex" || cmdTemp.Command.ToLower() == "superscale")
                {
                    // The argument is a power of two over 65536. Example: 16, also the default,
                    // gives 1.0, and 17 gives 2.0.
                    scale = Math.Pow(2, Argument2Double(cmdTemp.Arguments[3], 16)) / 65536.0;
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "surfacecolor" || cmdTemp.Command.ToLower() == "linecolor" || cmdTemp.Command.ToLower() == "shadedcolor")
                {
                    // Argument 0 is the palette index and argument 1 the type code, both read as
                    // hex by SurfaceColor2Color.
                    Color amb = SurfaceColor2Color(cmdTemp.Arguments[0], cmdTemp.Arguments[1]);
                    Color dif = SurfaceColor2Color(cmdTemp.Arguments[0], cmdTemp.Arguments[1], Color.colorType.Ambient);
                    Color spec = new Color(0, 0, 0, Color.colorType.Specular);
                    Color emis = SurfaceColor2Color(cmdTemp.Arguments[0], cmdTemp.Arguments[1], Color.colorType.Emissive);
                    // The active untextured part becomes whichever part obj.GetPart returns for
                    // the top node and these four colours.
                    modelPart_notex = obj.GetPart(attachNodeStack.Peek(), amb, dif, spec, emis);
                    // A colour switch selects a part whose material carries no bias, so the active
                    // z-bias is applied again.
                    if (zbias != 0) SetZBias(zbias);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "rgbscolor" | cmdTemp.Command.ToLower() == "rgblcolor")
                {
                    // rgbscolor and rgblcolor take red, green and blue from arguments 1 to 3 in
                    // the range 0 to 255.
                    Color amb = RGBColor2Color(cmdTemp);
                    Color dif = RGBColor2Color(cmdTemp, Color.colorType.Ambient);
                    Color spec = new Color(0, 0, 0, Color.colorType.Specular);
                    Color emis = new Color(0, 0, 0, Color.colorType.Emissive);
                    modelPart_notex = obj.GetPart(attachNodeStack.Peek(), amb, dif, spec, emis);
                    if (zbias != 0) SetZBias(zbias);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "materiallist")
                {
                    // Only fills the table. setmaterial selects from it later.
                    MaterialList2MaterialList(cmdTemp);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "texturelist")
                {
                    TextureList2TextureList(cmdTemp);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "setmaterial" || cmdTemp.Command.ToLower() == "setmaterialanimate")
                {
                    // The tables must already hold the indices that setmaterial names, so
                    // materiallist and texturelist have to come first. An unknown index logs a
                    // warning and falls back to a part with a default material.
                    modelPart_tex = SetMaterial2ModelPart(cmdTemp, obj);
                    if (zbias != 0) SetZBias(zbias);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "loadbitmap" || cmdTemp.Command.ToLower() == "bitmap")
                {
                    // loadbitmap and bitmap replace the textured part but leave modelPart_notex
                    // unchanged.
                    modelPart_tex = Bitmap2ModelPart(cmdTemp, obj);
                    if (zbias != 0) SetZBias(zbias);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "zbias")
                {
                    // Kept in zbias, so later part changes apply it again.
                    zbias = ToDouble(cmdTemp.Arguments[0]);
                    SetZBias(zbias);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "defpoint")
                {
                    // defpoint, points, vecpoints, vectorpoints and vertexlist only fill
                    // vertexList. Polygons refer to the indices later.
                    Point2VertexList(cmdTemp);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "points")
                {
                    Points2VertexList(cmdTemp);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "vecpoints" || cmdTemp.Command.ToLower() == "vectorpoints")
                {
                    VecPoints2VertexList(cmdTemp);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "vertexlist")
                {
                    VertexList2VertexList(cmdTemp);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "transform_mat")
                {
                    // Argument layout after the optional "m": 0 to 2 hold the translation and 3 to
                    // 11 the matrix.
                    int arg1Index = 0;
                    // An optional leading "m" shifts all numeric arguments by one.
                    if (cmdTemp.Arguments[0] == "m") arg1Index = 1;

                    SceneGraphNode tempNode2 = new SceneGraphNode();
                    Transformation trans_mat = new Transformation();
                    trans_mat.SetTranslation(ToDouble(cmdTemp.Arguments[arg1Index]), ToDouble(cmdTemp.Arguments[arg1Index + 1]), ToDouble(cmdTemp.Arguments[arg1Index + 2]));
                    // The nine matrix values are passed column by column, that is, transposed
                    // relative to the argument order.
                    trans_mat.SetRotationByMatrix(ToDouble(cmdTemp.Arguments[arg1Index + 3]),
                        ToDouble(cmdTemp.Arguments[arg1Index + 6]), ToDouble(cmdTemp.Arguments[arg1Index + 9]),
                        ToDouble(cmdTemp.Arguments[arg1Index + 4]), ToDouble(cmdTemp.Arguments[arg1Index + 7]),
                        ToDouble(cmdTemp.Arguments[arg1Index + 10]), ToDouble(cmdTemp.Arguments[arg1Index + 5]),
                        ToDouble(cmdTemp.Arguments[arg1Index + 8]), ToDouble(cmdTemp.Arguments[arg1Index + 11]));
                    tempNode2.Transform.Add(trans_mat);
                    if (attachNodeStack.Count > 0)
                    {
                        attachNodeStack.Peek().Children.Add(tempNode2);
                    }
                    // Each transform_mat stays on the stack until a transformend or
                    // transformendall pops it.
                    attachNodeStack.Push(tempNode2);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "transformend")
                {
                    // The root node is never popped.
                    if (attachNodeStack.Count > 1)
                    {
                        attachNodeStack.Pop();
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "transformendall")
                {
                    // Pops every node above the root in one step.
                    while (attachNodeStack.Count > 1)
                    {
                        attachNodeStack.Pop();
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "texpoly")
                {
                    // textureMapping true: each vertex takes an index and two texture coordinates.
                    // The triangles go straight to modelPart_tex, so a bitmap or material must
                    // have been selected before.
                    foreach (Triangle tempTri in Polygon2TriList(cmdTemp, true, false, false))
                    {
                        modelPart_tex.TriangleList.Add(tempTri);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "poly")
                {
                    // Plain poly prefers the untextured part and falls back to the textured one.
                    // Triangles are dropped when neither part exists.
                    foreach (Triangle tempTri in Polygon2TriList(cmdTemp, false, false, false))
                    {
                        if (modelPart_notex != null)
                        {
                            modelPart_notex.TriangleList.Add(tempTri);
                        }
                        else if (modelPart_tex != null)
                        {
                            modelPart_tex.TriangleList.Add(tempTri);
                        }
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "vecpoly")
                {
                    // vecpoly true moves the start of the vertex list when the flags ask for a
                    // model normal.
                    foreach (Triangle tempTri in Polygon2TriList(cmdTemp, false, false, true))
                    {
                        modelPart_notex.TriangleList.Add(tempTri);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "vectexpoly")
                {
                    foreach (Triangle tempTri in Polygon2TriList(cmdTemp, true, false, true))
                    {
                        modelPart_tex.TriangleList.Add(tempTri);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "shadedpoly")
                {
                    // shading true is passed on to SetNormal.
                    foreach (Triangle tempTri in Polygon2TriList(cmdTemp, false, true, false))
                    {
                        modelPart_notex.TriangleList.Add(tempTri);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "shadedtexpoly")
                {
                    foreach (Triangle tempTri in Polygon2TriList(cmdTemp, true, true, false))
                    {
                        modelPart_tex.TriangleList.Add(tempTri);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "drawtrilist")
                {
                    // DrawTriList2TriList drops triangles with an undefined vertex, so only
                    // complete triangles are added here.
                    foreach (Triangle tempTri in DrawTriList2TriList(cmdTemp))
                    {
                        modelPart_tex.TriangleList.Add(tempTri);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "drawlinelist")
                {
                    // Example: offset 10 with the pairs 0 1, 1 2 and 5 6 gives two polylines,
                    // 10-11-12 and 15-16, each extruded into a tube of its own.
                    List<List<Line>> totalLines = new List<List<Line>>();
                    List<Line> partialLine = new List<Line>();
                    // Vertex indices in the list are relative to this offset.
                    int offset = Convert.ToInt32(cmdTemp.Arguments[0]);
                    int lastVertex = -1;
                    for (int i = 1; i < cmdTemp.Arguments.Count; i += 2)
                    {
                        int tempvertex1 = offset + Convert.ToInt32(cmdTemp.Arguments[i]);
                        int tempvertex2 = offset + Convert.ToInt32(cmdTemp.Arguments[i + 1]);
                        // A segment that does not start where the previous one ended begins a new,
                        // separately extruded polyline.
                        if (tempvertex1 != lastVertex)
                        {
                            // Create new part of the line that is not connected with a previous part
                            partialLine = new List<Line>();
                            totalLines.Add(partialLine);
                        }
                        Vector3d v1 = vertexList[tempvertex1].Coor.Clone();
                        Vector3d v2 = vertexList[tempvertex2].Coor.Clone();
                        Line tempLine = new Line(v1, v2);
                        partialLine.Add(tempLine);
                        lastVertex = tempvertex2;
                    }
                    ObjectReaderSetting settings = new ObjectReaderSetting();
                    foreach (List<Line> partlist in totalLines)
                    {
                        foreach (Triangle tempTri in Extruder.extrudeAlongLine(partlist, settings.lineExtrudeRadius, settings.lineExtrudeVertexCount, new Vector3d(0, 1, 0)))
                        {
                            // we need to add the vertices to the material... otherwise this doesnt work.
                            modelPart_tex.TriangleList.Add(tempTri);
                        }
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "animationdata")
                {
                    // Argument layout: 0 is the id, 1 the variable offset, 2 the key count, 3 the
                    // key type, 4 to 6 the translation, and the keys start at 7.
                    int id = Convert.ToInt32(cmdTemp.Arguments[0]);
                    int offset = Convert.ToInt32(cmdTemp.Arguments[1]);

                    Transformation tempTransPos = new Transformation();
                    tempTransPos.SetTranslation(ToDouble(cmdTemp.Arguments[4]), ToDouble(cmdTemp.Arguments[5]), ToDouble(cmdTemp.Arguments[6]));

                    int keyCount = Convert.ToInt32(cmdTemp.Arguments[2]);
                    int animType = Convert.ToInt32(cmdTemp.Arguments[3]);
                    Animation tempAnim = new Animation();
                    // An id of -1 means the offset names a vardict entry, looked up as uppercase
                    // hex without a prefix.
                    if (id == -1 && offsetGuidDict.ContainsKey(offset.ToString("X")))
                    {
                        FSVariablesInfo varInfo = FSVariablesInfo.Instance;
                        // Example: offset 255 is looked up as "FF".
                        string animName = varInfo.GetNameFromGuid(offsetGuidDict[offset.ToString("X")]);
                        if (animName != null)
                        {
                            tempAnim.Name = animName;
                        }
                    }
                    // Types other than 1 and 3 add no keys, and the animation is still attached
                    // below.
                    for (int i = 0; i < keyCount; i++)
                    {
                        if (animType == 1)
                        {
                            // Type 1 keys take 4 values each, starting at argument 7.
                            AnimationKey tempKey = new AnimationKey(ToDouble(cmdTemp.Arguments[4 * i + 7]), ToDouble(cmdTemp.Arguments[4 * i + 8]), ToDouble(cmdTemp.Arguments[4 * i + 9]), ToDouble(cmdTemp.Arguments[4 * i + 10]));
                            tempAnim.AddKey(tempKey);
                        }
                        else if (animType == 3)
                        {
                            // Type 3 keys take 5 values each.
                            AnimationKey tempKey = new AnimationKey(ToDouble(cmdTemp.Arguments[5 * i + 7]), ToDouble(cmdTemp.Arguments[5 * i + 8]), ToDouble(cmdTemp.Arguments[5 * i + 9]), ToDouble(cmdTemp.Arguments[5 * i + 10]), ToDouble(cmdTemp.Arguments[5 * i + 11]));
                            tempAnim.AddKey(tempKey);
                        }
                    }

                    SceneGraphNode tempNodeRot = new SceneGraphNode();
                    tempNodeRot.Transform.Add(tempTransPos);
                    tempNodeRot.Transform.Add(tempAnim);
                    attachNodeStack.Peek().Children.Add(tempNodeRot);
                    // This node stays on the attach stack. Only transformend or transformendall
                    // remove it.
                    attachNodeStack.Push(tempNodeRot);

                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "enda")
                {
                    // ENDA ends the object without advancing, so the index stays on it.
                    finishedObject = true;
                }
                else if (cmdTemp.Command.ToLower() == "gobj")
                {
                    // The type is matched case-sensitively, so "effect" in lower case is logged as
                    // unsupported.
                    switch (cmdTemp.Arguments[0])
                    {
                        case ("EFFECT"): // special effect
                            AttachedEffect effectTemp = new AttachedEffect();
                            effectTemp.AddTransformToFSAxes();
                            // A generated unique name is used unless a fourth argument names the
                            // attach point.
                            effectTemp.AttachPointName = obj.GetUniqueAttachPointName("attpt_effect");
                            // Quotes around the effect name and parameters are removed.
                            effectTemp.EffectName = cmdTemp.Arguments[1].Trim(new char[] { '"' }); ;
                            effectTemp.EffectParameters = cmdTemp.Arguments[2].Trim(new char[] { '"' }); ;
                            if (cmdTemp.Arguments.Count == 4)
                            {
                                effectTemp.AttachPointName = cmdTemp.Arguments[3];
                            }
                            attachNodeStack.Peek().Children.Add(effectTemp);
                            break;
                        case ("OBJECT"): // library object
                            AttachedLibraryObject libObjTemp = new AttachedLibraryObject();
                            libObjTemp.AttachPointName = obj.GetUniqueAttachPointName("attpt_lib");
                            // Argument 1 is parsed as a GUID, and argument 2 is the scale.
                            libObjTemp.GUID = new Guid(cmdTemp.Arguments[1]);
                            libObjTemp.Scale = ToDouble(cmdTemp.Arguments[2]);
                            if (cmdTemp.Arguments.Count == 4)
                            {
                                libObjTemp.AttachPointName = cmdTemp.Arguments[3];
                            }
                            attachNodeStack.Peek().Children.Add(libObjTemp);
                            break;
                        case ("EMPTY"):  // empty attachpoint
                            AttachedObject attachTemp = new AttachedObject();
                            attachTemp.AttachPointName = obj.GetUniqueAttachPointName("attpt_empty");
                            // The EMPTY case always uses argument 1 as the attach point name.
                            attachTemp.AttachPointName = cmdTemp.Arguments[1];
                            attachNodeStack.Peek().Children.Add(attachTemp);
                            break;
                        default:
                            RaiseLogEvent("Unsupported GObj type " + cmdTemp.Arguments[0] + " in line " + cmdTemp.LineNumber, EventLogLevel.Warning);
                            break;
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "light")
                {
                    // A new unique attach point name is made for each light.
                    attachNodeStack.Peek().Children.Add(Light2AttachedLight(cmdTemp, obj.GetUniqueAttachPointName("attpt_light")));
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "platform")
                {
                    // Platforms attach to the root node, not to the current top of
                    // attachNodeStack.
                    obj.RootNode.Children.Add(DecodePlatform(cmdTemp));
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "crashocttree")
                {
                    // A later crash octree replaces an earlier one.
                    obj.CrashTree = DecodeCrashOctTree(cmdTemp);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "emptycrashocttree")
                {
                    obj.CrashTree = new CrashTree();
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "dot")
                {
                    AttachedLight tempLight = new AttachedLight();
                    tempLight.AttachPointName = obj.GetUniqueAttachPointName("attpt_light");
                    tempLight.Position = new Vector3d(ToDouble(cmdTemp.Arguments[0]), ToDouble(cmdTemp.Arguments[1]), ToDouble(cmdTemp.Arguments[2]));
                    // The light takes the diffuse colour of the current untextured part, so a
                    // colour command must come first.
                    tempLight.Color = modelPart_notex.Material.GetColor(Color.colorType.Diffuse);
                    attachNodeStack.Peek().Children.Add(tempLight);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "bigdot" | cmdTemp.Command.ToLower() == "ball")
                {
                    AttachedLight tempLight = new AttachedLight();
                    tempLight.AttachPointName = obj.GetUniqueAttachPointName("attpt_light");
                    tempLight.Position = new Vector3d(ToDouble(cmdTemp.Arguments[1]), ToDouble(cmdTemp.Arguments[2]), ToDouble(cmdTemp.Arguments[3]));
                    tempLight.Color = modelPart_notex.Material.GetColor(Color.colorType.Diffuse);
                    attachNodeStack.Peek().Children.Add(tempLight);
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "dotpt")
                {
                    // One light is created per vertex index in the arguments.
                    for (int i = 0; i < cmdTemp.Arguments.Count; i++)
                    {
                        AttachedLight tempLight = new AttachedLight();
                        tempLight.AttachPointName = obj.GetUniqueAttachPointName("attpt_light");
                        int verIndex = Convert.ToInt32(cmdTemp.Arguments[i]);
                        tempLight.Position = vertexList[verIndex].Coor.Clone();
                        tempLight.Color = modelPart_notex.Material.GetColor(Color.colorType.Diffuse);
                        attachNodeStack.Peek().Children.Add(tempLight);
                    }
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "movetopt")
                {
                    if (inSurface)
                    {
                        Polygon tempPoly = new Polygon();
                        Vector3d tempVec = vertexList[Convert.ToInt32(cmdTemp.Arguments[0])].Coor.Clone();
                        Vertex tempVert = new Vertex();
                        tempVert.Coor = tempVec.Clone();
                        tempPoly.AddVertex(tempVert);
                        // All following drawtopt commands are consumed here. The index advances
                        // past each one, so the main loop does not see them again.
                        while (cmdList[currCmdIndex + 1].Command.ToLower() == "drawtopt")
                        {
                            foreach (string s in cmdList[currCmdIndex + 1].Arguments)
                            {
                                tempVec = vertexList[Convert.ToInt32(s)].Coor.Clone();
                                tempVert = new Vertex();
                                tempVert.Coor = tempVec.Clone();
                                tempPoly.AddVertex(tempVert);
                            }
                            currCmdIndex++;
                        }
                        // Texture coordinates and a world-based normal are generated, since the
                        // points carry none of their own.
                        tempPoly.AutoTextureMapping();
                        tempPoly.SetNormal(AutoNormalOptions.world, false);
                        foreach (Triangle tempTri in Triangulator.TriangulatePolygon(tempPoly))
                        {
                            // Surface polygons go to the textured part only if it is part of the
                            // object's graph.
                            if (obj.NodeList.Contains(modelPart_tex))
                            {
                                modelPart_tex.TriangleList.Add(tempTri);
                            }
                            else
                            {
                                modelPart_notex.TriangleList.Add(tempTri);
                            }
                        }
                    }
                    else
                    {
                        List<Line> totalLines = new List<Line>();
                        Vector3d tempVec = vertexList[Convert.ToInt32(cmdTemp.Arguments[0])].Coor.Clone();
                        while (cmdList[currCmdIndex + 1].Command.ToLower() == "drawtopt")
                        {
                            foreach (string s in cmdList[currCmdIndex + 1].Arguments)
                            {
                                // clone the vectors, otherwise the lines would share references to the same object
                                Vector3d v1 = tempVec.Clone();
                                tempVec = vertexList[Convert.ToInt32(s)].Coor.Clone();
                                Vector3d v2 = tempVec.Clone();
                                Line tempLine = new Line(v1, v2);
                                totalLines.Add(tempLine);
                            }
                            currCmdIndex++;
                        }
                        ObjectReaderSetting settings = new ObjectReaderSetting();
                        foreach (Triangle tempTri in Extruder.extrudeAlongLine(totalLines, settings.lineExtrudeRadius, settings.lineExtrudeVertexCount, new Vector3d(0, 1, 0)))
                        {
                            modelPart_notex.TriangleList.Add(tempTri);
                        }
                    }
                    // Steps past the last consumed drawtopt, or past movetopt when none followed.
                    currCmdIndex++;
                }
                else if (cmdTemp.Command.ToLower() == "moveto")
                {
                    if (inSurface)
                    {
                        Polygon tempPoly = new Polygon();
                        Vector3d tempVec = new Vector3d(ToDouble(cmdTemp.Arguments[0]), ToDouble(cmdTemp.Arguments[1]), ToDouble(cmdTemp.Arguments[2]));
                        Vertex tempVert = new Vertex(tempVec.x, tempVec.y, tempVec.z);
                        tempPoly.AddVertex(tempVert);
                        while (cmdList[currCmdIndex + 1].Command.ToLower() == "drawtopt")
                        {
                            tempVec = new Vector3d(ToDouble(cmdTemp.Arguments[0]), ToDouble(cmdTemp.Arguments[1]), ToDouble(cmdTemp.Arguments[2]));
                            tempVert = new Vertex(tempVec.x, tempVec.y, tempVec.z);
                            tempPoly.AddVertex(tempVert);
                            currCmdIndex++;
                        }
                        tempPoly.AutoTextureMapping();
                        tempPoly.SetNormal(AutoNormalOptions.world, false);
                        foreach (Triangle tempTri in Triangulator.TriangulatePolygon(tempPoly))
                        {
                            if (obj.NodeList.Contains(modelPart_tex))
                            {
                                modelPart_tex.TriangleList.Add(tempTri);
                            }
                            else
                            {
                                modelPart_notex.TriangleList.Add(tempTri);
                            }
                        }
                    }
                    else
                    {
                        // Example: moveto(0 0 0) drawto(1 0 0) drawto(1 1 0) gives the lines
                        // (0,0,0)-(1,0,0) and (1,0,0)-(1,1,0), extruded as one polyline.
                        List<Line> totalLines = new List<Line>();
                        Vector3d tempVec1 = new Vector3d(ToDouble(cmdTemp.Arguments[0]), ToDouble(cmdTemp.Arguments[1]), ToDouble(cmdTemp.Arguments[2]));
                        while (cmdList[currCmdIndex + 1].Command.ToLower() == "drawto")
                        {
                            Vector3d tempVec2 = tempVec1.Clone();
                            tempVec1 = new Vector3d(ToDouble(cmdList[currCmdIndex + 1].Arguments[0]), ToDouble(cmdList[currCmdIndex + 1].Arguments[1]), ToDouble(cmdList[currCmdIndex + 1].Arguments[2]));
                            Vector3d tempVec3 = tempVec1.Clone();
                            Line tempLine = new Line(tempVec2, tempVec3);
                            totalLines.Add(tempLine);
                            currCmdIndex++;
                        }
                        ObjectReaderSetting settings = new ObjectReaderSetting();
                        foreach (Triangle tempTri in Extruder.extrudeAlongLine(totalLines, settings.lineExtrudeRadius, settings.lineExtrudeVertexCount, new Vector3d(0, 1, 0)))
                        {
                            modelPart_notex.TriangleList.Add(tempTri);
                        }
                    }
                    currCmdIndex++;
                }
                else
                {
                    // Unknown commands are logged with their line number and skipped, so a file
                    // with commands not handled here still loads.
                    RaiseLogEvent("Unsupported command " + cmdTemp.Command + " in line " + cmdTemp.LineNumber, EventLogLevel.Warning);
                    currCmdIndex++;
                }

                // Covers running off the end and jumps to the ":" label that ProcessLabels placed
                // past the end.
                if (currCmdIndex >= cmdList.Count)
                {
                    finishedObject = true;
                    RaiseLogEvent("Reached end of file", EventLogLevel.Information);
                }
            }

            // The root node always counts as one entry, so an object with only the root is
            // reported as empty.
            if (obj.NodeList.Count > 1)
            {
                // Scales the whole model by the last scale in effect.
                obj.Scale(scale);
                return obj;
            }
            RaiseLogEvent("This is an empty object!", EventLogLevel.Warning);
            return null;
        }

        /// <summary>
        /// Returns the first of the three variable arguments that is not "0", or null when all
        /// three are "0". Example: ("0", "A", "0") gives "A".
        /// </summary>
        private string GetAnimationVariable(string var1, string var2, string var3)
        {
            if (var1 != "0") return var1;
            if (var2 != "0") return var2;
            if (var3 != "0") return var3;
            return null;
        }

        /// <summary>
        /// Example: call(:sub) at index 5 with ":sub" at 20 returns 21 and pushes 6, together with
        /// isTransform.
        /// </summary>
        private int CallToLabel(string label, Dictionary<string, int> labelDict, int commandIndex, bool isTransform)
        {
            int startIndex = commandIndex;
            commandIndex = JumpToLabel(label, labelDict, commandIndex);
            // A frame is pushed only when the jump lands somewhere other than the next command.
            // When the label is missing, JumpToLabel returns commandIndex + 1, so no frame is
            // pushed and no matching "return" pop is expected. callStack and isTransformStack are
            // always pushed and popped together, so they stay the same depth.
            if (commandIndex - startIndex != 1)
            {
                // The return address is the command after the call, so execution resumes after it
                // once the called block returns.
                callStack.Push(startIndex + 1);
                isTransformStack.Push(isTransform);
            }
            return commandIndex;
        }

        /// <summary>
        /// Argument layout: 0 to 2 hold the position, 3 to 5 the size, 6 to 13 the start index of
        /// each of the eight depth levels, and node records of eight child values each follow from
        /// argument 14.
        /// </summary>
        private CrashTree DecodeCrashOctTree(SCASMCommand sca)
        {
            CrashTree tempTree = new CrashTree();
            tempTree.AddTransformToFSAxes();
            tempTree.Position = new Vector3d(ToDouble(sca.Arguments[0]), ToDouble(sca.Arguments[1]), ToDouble(sca.Arguments[2]));
            tempTree.Size = new Vector3d(ToDouble(sca.Arguments[3]), ToDouble(sca.Arguments[4]), ToDouble(sca.Arguments[5]));

            int[] depthVal = new int[8];
            for (int i = 0; i < 8; i++)
            {
                depthVal[i] = Convert.ToInt32(sca.Arguments[6 + i]);
            }

            int[] octVal = new int[8];
            for (int i = 0; i < 8; i++)
            {
                octVal[i] = Convert.ToInt32(sca.Arguments[14 + i]);
            }

            // Each node record is 8 bytes. Its depth is the highest level whose start index is at
            // or below i.
            for (int i = 0; i < ((sca.Arguments.Count - 14) / 8); i++)
            {
                // calculate current depth level depending on index
                // subsequent nodes should no longer be aligned to 0
                int depth = 0;
                // Example: with depthVal 0, 1, 9, 73, 73, 73, 73, 73, the record i = 5 lies at
                // depth 1, because 1 is the highest start at or below 5. A child value of 3 then
                // becomes 3 + 1 = 4.
                for (int j = 7; j >= 0; j--)
                {
                    if (i >= depthVal[j])
                    {
                        depth = j;
                        break;
                    }
                }

                int[] nodes = new int[8];
                for (int j = 0; j < 8; j++)
                {
                    int node = Convert.ToInt32(sca.Arguments[14 + 8 * i + j]);
                    // 255 and 254 are kept as the markers -2 and -1. Other values are made
                    // absolute by adding the start index of their level. Only the first node uses
                    // the per-child start index.
                    if (node == 255)
                    {
                        node = -2;
                    }
                    else if (node == 254)
                    {
                        node = -1;
                    }
                    else if (i == 0)
                    {
                        node += depthVal[j];
                    }
                    else
                    {
                        node += depthVal[depth];
                    }
                    nodes[j] = node;
                }
                tempTree.AddNode(nodes[0], nodes[1], nodes[2], nodes[3], nodes[4], nodes[5], nodes[6], nodes[7]);
            }

            return tempTree;
        }

        /// <summary>
        /// Argument 0 is the attach point name, 1 the platform type number, and each following
        /// triple one outline vertex. The outline is triangulated with a world normal into the
        /// platform's triangles.
        /// </summary>
        private AttachedPlatform DecodePlatform(SCASMCommand sca)
        {
            AttachedPlatform tempPlat = new AttachedPlatform(true);
            tempPlat.PlatformType = (AttachedPlatform.EPlatformType)Convert.ToInt32(sca.Arguments[1]);
            tempPlat.AttachPointName = sca.Arguments[0];
            Polygon tempPoly = new Polygon();
            // Every three arguments after the type form one vertex of the platform outline.
            for (int i = 2; i < sca.Arguments.Count; i += 3)
            {
                tempPoly.AddVertex(new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2])));
            }
            tempPoly.SetNormal(AutoNormalOptions.world, false);
            tempPlat.TriangleList.AddRange(Triangulator.TriangulatePolygon(tempPoly));
            return tempPlat;
        }

        /// <summary>
        /// Resolves a label to the index where execution continues. A missing label logs a warning
        /// and continues with the next command, as if no jump had happened.
        /// </summary>
        private int JumpToLabel(string label, Dictionary<string, int> labelDict, int commandIndex)
        {
            if (labelDict.ContainsKey(label))
            {
                // The target is the command after the label. If that is the command being executed
                // right now, the jump would rerun it forever, so reading of this object stops
                // instead.
                if (labelDict[label] + 1 == commandIndex)
                {
                    finishedObject = true;
                    RaiseLogEvent(string.Format("Jump to label {0} would result in endless loop. Stopping reading of this object", label), EventLogLevel.Warning);
                }
                // Execution continues at the command after the label, because the label entry
                // itself does nothing.
                return labelDict[label] + 1;
            }
            else
            {
                RaiseLogEvent(string.Format("Label {0} does not exist in file, trying to continue at next command", label), EventLogLevel.Warning);
                return commandIndex + 1;
            }
        }

        /// <summary>
        /// Replaces each active part that has a material with the part for a biased copy of that
        /// material, under the current top node. A null part, or one without a material, is left as
        /// it is.
        /// </summary>
        private void SetZBias(double zbias)
        {
            Material zbiasMaterialNotex = null;
            Material zbiasMaterialTex = null;
            if (modelPart_notex != null && modelPart_notex.Material != null)
            {
                // The material is cloned so that parts sharing the original keep their own bias.
                // GetPart then returns the part for the biased copy.
                zbiasMaterialNotex = modelPart_notex.Material.Clone();
                if (zbiasMaterialNotex != null)
                {
                    zbiasMaterialNotex.ZBias = zbias;
                    modelPart_notex = obj.GetPart(attachNodeStack.Peek(), zbiasMaterialNotex);
                }
            }
            if (modelPart_tex != null && modelPart_tex.Material != null)
            {
                zbiasMaterialTex = modelPart_tex.Material.Clone();
                if (zbiasMaterialTex != null)
                {
                    zbiasMaterialTex.ZBias = zbias;
                    modelPart_tex = obj.GetPart(attachNodeStack.Peek(), zbiasMaterialTex);
                }
            }
        }

        /// <summary>
        /// Argument layout: 2 to 4 hold the position, and 8 holds either a "0xRRGGBB" colour or a
        /// value followed by decimal channels in 9 to 11. Example: "0xFF8000" gives red 255, green
        /// 128 and blue 0.
        /// </summary>
        private AttachedLight Light2AttachedLight(SCASMCommand sca, string name)
        {
            AttachedLight retLight = new AttachedLight();
            retLight.AttachPointName = name;
            retLight.Position = new Vector3d(ToDouble(sca.Arguments[2]), ToDouble(sca.Arguments[3]), ToDouble(sca.Arguments[4]));
            if (sca.Arguments[8].StartsWith("0x"))
            {
                // A "0xRRGGBB" colour is sliced into two hex digits per channel. Otherwise the
                // channels are decimal arguments 9 to 11.
                int r = Convert.ToInt32(sca.Arguments[8].Substring(2, 2), 16);
                int g = Convert.ToInt32(sca.Arguments[8].Substring(4, 2), 16);
                int b = Convert.ToInt32(sca.Arguments[8].Substring(6, 2), 16);
                retLight.Color.R = r;
                retLight.Color.G = g;
                retLight.Color.B = b;
            }
            else
            {
                retLight.Color.R = Convert.ToInt32(sca.Arguments[9]);
                retLight.Color.G = Convert.ToInt32(sca.Arguments[10]);
                retLight.Color.B = Convert.ToInt32(sca.Arguments[11]);
            }
            return retLight;
        }

        /// <summary>
        /// Argument 0 is an index offset or "q", and each following triple is one triangle.
        /// Example: drawtrilist(10 0 1 2 2 1 3) makes triangles from vertices 10, 11, 12 and 12,
        /// 11, 13.
        /// </summary>
        private List<Triangle> DrawTriList2TriList(SCASMCommand sca)
        {
            List<Triangle> triList = new List<Triangle>();
            string slotOffset = sca.Arguments[0];
            int offset = 0;
            // "q" means the indices have no offset.
            if (slotOffset != "q")
            {
                offset = Convert.ToInt32(slotOffset);
            }

            for (int i = 0; i < sca.Arguments.Count - 1; i += 3)
            {
                Triangle tempTri = new Triangle();
                bool missing = false;

                for (int j = 0; j < 3; j++)
                {
                    int tempIndex = Convert.ToInt32(sca.Arguments[i + j + 1]) + offset;
                    if (vertexList.ContainsKey(tempIndex))
                    {
                        tempTri.Vertices[j] = vertexList[tempIndex].Copy();
                    }
                    else
                    {
                        // A triangle with any undefined vertex is dropped as a whole. The others
                        // still load.
                        missing = true;
                        break;
                    }
                }
                if (!missing) triList.Add(tempTri);
            }
            return triList;
        }

        /// <summary>
        /// bitmap names the texture in argument 0. loadbitmap takes the name from argument 6,
        /// lowercased, and argument 1 holds flags where "L" adds a light map. The part uses white
        /// ambient and diffuse and black specular and emissive colours.
        /// </summary>
        private ModelPart Bitmap2ModelPart(SCASMCommand sca, ObjectModel obj)
        {
            Texture tempTex;
            if (sca.Command.ToLower() == "bitmap")
            {
                tempTex = new Texture(sca.Arguments[0].Trim(new char[] { '\"' }));
            }
            else
            {
                tempTex = new Texture(sca.Arguments[6].ToLower().Trim(new char[] { '\"' }));
                if (sca.Arguments[1].Contains("L"))
                {
                    // Example: "wall.bmp" gives the light map name "wall_lm.bmp".
                    string lmName = Path.GetFileNameWithoutExtension(tempTex.FileName) + "_lm" + Path.GetExtension(tempTex.FileName);
                    tempTex.AddSubTexture(lmName, Texture.TextureType.Emissive);
                }
            }

            Color defaultDif = new Color(1, 1, 1, Color.colorType.Diffuse); ;
            Color defaultAmb = new Color(1, 1, 1, Color.colorType.Ambient);
            Color defaultSpec = new Color(0, 0, 0, Color.colorType.Specular);
            Color defaultEmis = new Color(0, 0, 0, Color.colorType.Emissive);
            return obj.GetPart(attachNodeStack.Peek(), tempTex, defaultDif, defaultAmb, defaultSpec, defaultEmis);
        }

        /// <summary>
        /// Argument 0 is a materiallist index and argument 1 a texturelist index, with -1 meaning
        /// none. Example: setmaterial(2 -1) uses the colours of material 2, while setmaterial(2 0)
        /// ends with the part for texture 0.
        /// </summary>
        private ModelPart SetMaterial2ModelPart(SCASMCommand sca, ObjectModel obj)
        {
            // A part with a default material is the fallback when both indices are -1 or unknown.
            ModelPart retMP = obj.GetPart(attachNodeStack.Peek(), new Material());

            int matKey = Convert.ToInt32(sca.Arguments[0]);
            int texKey = Convert.ToInt32(sca.Arguments[1]);

            if (matKey != -1)
            {
                if (materialList.ContainsKey(matKey))
                {
                    Material tempMat = materialList[matKey];
                    retMP = obj.GetPart(attachNodeStack.Peek(), tempMat.GetColor(Color.colorType.Ambient),
                        tempMat.GetColor(Color.colorType.Diffuse), tempMat.GetColor(Color.colorType.Emissive),
                        tempMat.GetColor(Color.colorType.Specular));
                }
                else
                {
                    RaiseLogEvent(string.Format("Material index {0} not in material list", matKey), EventLogLevel.Warning);
                }
            }
            if (texKey != -1)
            {
                if (textureList.ContainsKey(texKey))
                {
                    Color defaultDif = new Color(1, 1, 1, Color.colorType.Diffuse);
                    Color defaultAmb = new Color(1, 1, 1, Color.colorType.Ambient);
                    Color defaultSpec = new Color(0, 0, 0, Color.colorType.Specular);
                    Color defaultEmis = new Color(0, 0, 0, Color.colorType.Emissive);
                    Texture tempTex = textureList[texKey];
                    // A valid texture index replaces any part chosen from the material index.
                    retMP = obj.GetPart(attachNodeStack.Peek(), tempTex, defaultDif, defaultAmb, defaultSpec, defaultEmis);
                }
                else
                {
                    RaiseLogEvent(string.Format("Texture index {0} not in material list", texKey), EventLogLevel.Warning);
                }
            }

            return retMP;
        }

        /// <summary>
        /// With invariant formatting a comma counts as a thousands separator, so "1,5" reads as 15.
        /// </summary>
        private double ToDouble(string arg)
        {
            try
            {
                // Parsing uses the invariant culture, so "1.5" reads the same on every system.
                // Input that does not parse yields 0.
                return Convert.ToDouble(arg, NumberFormatInfo.InvariantInfo);
            }
            catch
            {
                return 0;
            }
        }

        private double Argument2Double(string arg, double defval)
        {
            double val;
            if (double.TryParse(arg, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out val))
            {
                return val;
            }
            return defval;
        }

        /// <summary>
        /// A leading S or W makes the result negative. Example: "N47:30.5" gives 47 + 30.5 / 60,
        /// about 47.508.
        /// </summary>
        private double Coordinate2Double(string coordinate)
        {
            double mult = 1;
            if (coordinate.StartsWith("S") || coordinate.StartsWith("W")) mult = -1;
            coordinate = coordinate.TrimStart(new char[] { 'N', 'S', 'E', 'W' });
            string[] coordval = coordinate.Split(new char[] { ':' });
            double retval = 0;
            for (int i = 0; i < coordval.Length; i++)
            {
                // Each ':' field is worth 1/60 of the previous one. Example: "N47:30:00" gives
                // 47.5, and "S47:30" gives -47.5.
                retval += ToDouble(coordval[i]) / Math.Pow(60, i);
            }
            return mult * retval;
        }

        /// <summary>
        /// Parses plain hex digits. AllowHexSpecifier accepts no "0x" prefix, so "1F" gives 31
        /// while "0x1F" falls back to defval.
        /// </summary>
        private int HexArgument2Int(string arg, int defval)
        {
            int val;
            if (int.TryParse(arg, NumberStyles.AllowHexSpecifier, null, out val))
            {
                return val;
            }
            return defval;
        }

        /// <summary>
        /// Plain integer parsing with the current culture, so "2.5" or "abc" give defval.
        /// </summary>
        private int Argument2Int(string arg, int defval)
        {
            int val;
            if (int.TryParse(arg, out val))
            {
                return val;
            }
            return defval;
        }

        /// <summary>
        /// Turns one polygon command into triangles. Argument 0 is either the first normal
        /// component or a flag word. The flags choose the normal source and automatic texturing,
        /// which decide where the vertex indices start and how many arguments each vertex takes.
        /// The vertices are then taken from vertexList, given texture coordinates when needed, and
        /// the polygon is triangulated.
        /// </summary>
        private List<Triangle> Polygon2TriList(SCASMCommand sca, bool textureMapping, bool shading, bool vecpoly)
        {
            int argsPerVert = 1;
            Vector3d planeNormal = new Vector3d(Vector3d.VectorType.Normal);
            AutoNormalOptions normalOption = AutoNormalOptions.none;
            AutoTextureOptions textureOption = AutoTextureOptions.none;
            double result;
            if (!double.TryParse(sca.Arguments[0], out result))
            {
                // We have some mode flags!
                if (sca.Arguments[0].Contains("a")) normalOption = AutoNormalOptions.world;
                // Later tests override earlier ones, so "ai" ends as inverse even though it also
                // contains "a". Example: the flags "aut" give automatic normals from "au" and
                // world texturing from "t".
                if (sca.Arguments[0].Contains("ai")) normalOption = AutoNormalOptions.inverse;
                if (sca.Arguments[0].Contains("au")) normalOption = AutoNormalOptions.automatic;
                if (sca.Arguments[0].Contains("ad")) normalOption = AutoNormalOptions.automaticdown;
                if (sca.Arguments[0].Contains("m")) normalOption = AutoNormalOptions.model;

                // Of b, t and L, the last one present wins, and the letters match
                // case-sensitively.
                if (sca.Arguments[0].Contains("b")) textureOption = AutoTextureOptions.box;
                if (sca.Arguments[0].Contains("t")) textureOption = AutoTextureOptions.world;
                if (sca.Arguments[0].Contains("L")) textureOption = AutoTextureOptions.littleNavmap;
            }
            // Automatic texturing supplies its own UVs, so each vertex then takes one argument
            // instead of three.
            if (textureOption != AutoTextureOptions.none) textureMapping = false;
            if (textureMapping) argsPerVert = 3;
            // argstart 4 follows the three normal components and one more value, and 1 follows a
            // flag word alone. 5 or 7 leave room for the values that the model normal or the L
            // texturing reads from the first arguments below.
            int argstart;
            if (normalOption == AutoNormalOptions.none)
            {
                argstart = 4;
            }
            else if (normalOption == AutoNormalOptions.model || textureOption == AutoTextureOptions.littleNavmap)
            {
                if (!vecpoly)
                {
                    argstart = 5;
                }
                else
                {
                    argstart = 7;
                }
            }
            else
            {
                argstart = 1;
            }
            // Any leftover arguments that do not fill a whole vertex are ignored.
            int numvert = (sca.Arguments.Count - argstart) / argsPerVert;
            // Example: with no flags, texture mapping and 13 arguments, (13 - 4) / 3 gives 3
            // vertices.
            Polygon tempPoly = new Polygon();
            for (int i = 0; i < numvert; i++)
            {
                // Each vertex index must exist in vertexList, since the lookup throws on a missing
                // key.
                Vertex vert = vertexList[Convert.ToInt32(sca.Arguments[argstart + i * argsPerVert])].Copy();
                if (textureMapping)
                {
                    for (int j = 1; j < 3; j++)
                    {
                        int texCo = Convert.ToInt32(sca.Arguments[argstart + i * argsPerVert + j]);
                        // UV values are wrapped into a signed range. Example: 65535 becomes -1.
                        // The result is written back into the arguments, so a repeated visit
                        // through a call reads the same value.
                        if (texCo > 32768) texCo -= 65536;
                        sca.Arguments[argstart + i * argsPerVert + j] = texCo.ToString();
                    }
                    // Texture coordinates are in 1/255 steps, so 255 maps to 1.0.
                    vert.TexCoor.x = ToDouble(sca.Arguments[argstart + i * argsPerVert + 1]) / 255;
                    vert.TexCoor.y = ToDouble(sca.Arguments[argstart + i * argsPerVert + 2]) / 255;
                }
                tempPoly.AddVertex(vert);
            }
            if (textureOption != AutoTextureOptions.none)
            {
                if (textureOption == AutoTextureOptions.littleNavmap)
                {
                    // Arguments 1, 3, 4 and 2 are passed in that order, each divided by 255.
                    tempPoly.AutoTextureMapping(ToDouble(sca.Arguments[1]) / 255, ToDouble(sca.Arguments[3]) / 255, ToDouble(sca.Arguments[4]) / 255, ToDouble(sca.Arguments[2]) / 255);
                }
                else
                {
                    tempPoly.AutoTextureMapping();
                }
            }

            if (normalOption == AutoNormalOptions.none)
            {
                // Without flags, arguments 0 to 2 are the plane normal.
                planeNormal.x = ToDouble(sca.Arguments[0]);
                planeNormal.y = ToDouble(sca.Arguments[1]);
                planeNormal.z = ToDouble(sca.Arguments[2]);
                tempPoly.SetNormal(planeNormal, shading);
            }
            else if (normalOption == AutoNormalOptions.model)
            {
                if (!vecpoly)
                {
                    planeNormal.x = ToDouble(sca.Arguments[1]);
                    planeNormal.y = ToDouble(sca.Arguments[2]);
                    planeNormal.z = ToDouble(sca.Arguments[3]);
                }
                else
                {
                    planeNormal.x = ToDouble(sca.Arguments[4]);
                    planeNormal.y = ToDouble(sca.Arguments[5]);
                    planeNormal.z = ToDouble(sca.Arguments[6]);
                }
                tempPoly.SetNormal(planeNormal, shading);
            }
            else
            {
                tempPoly.SetNormal(normalOption, shading);
            }

            bool triangulationOk;
            // A failed triangulation is only logged. Whatever triangles were produced are still
            // returned.
            List<Triangle> triangleList = Triangulator.TriangulatePolygon(tempPoly, out triangulationOk);
            if (!triangulationOk)
            {
                RaiseLogEvent("The triangulation failed, some polygons might be missing!", EventLogLevel.Warning);
            }
            return triangleList;
        }

        private Color RGBColor2Color(SCASMCommand sca, Color.colorType type)
        {
            Color retCol = RGBColor2Color(sca);
            retCol.type = type;
            return retCol;
        }

        /// <summary>
        /// Example: arguments 1 to 3 of 255, 128 and 0 give about 1.0, 0.5 and 0.0.
        /// </summary>
        private Color RGBColor2Color(SCASMCommand sca)
        {
            Color retCol = new Color(
            ToDouble(sca.Arguments[1]) / 255,
            ToDouble(sca.Arguments[2]) / 255,
            ToDouble(sca.Arguments[3]) / 255,
            Color.colorType.Diffuse);
            return retCol;
        }

        /// <summary>
        /// Both codes are read as hex, so "10" is palette index 16. Indices 0 to 22 map to fixed
        /// colours, and any other index, or text that does not parse, gives black. Example: "05"
        /// gives (1, 0.25, 0.25).
        /// </summary>
        private Color SurfaceColor2Color(string colorcode, string type, Color.colorType ctype)
        {
            int index = HexArgument2Int(colorcode, 0);
            int typeCode = HexArgument2Int(type, 0);

            Color retCol;
            switch (index)
            {
                case 0:
                    retCol = new Color(0, 0, 0, ctype);
                    break;
                case 1:
                    retCol = new Color(0.25, 0.25, 0.25, ctype);
                    break;
                case 2:
                    retCol = new Color(0.5, 0.5, 0.5, ctype);
                    break;
                case 3:
                    retCol = new Color(0.75, 0.75, 0.75, ctype);
                    break;
                case 4:
                    retCol = new Color(1.0, 1.0, 1.0, ctype);
                    break;
                case 5:
                    retCol = new Color(1.0, 0.25, 0.25, ctype);
                    break;
                case 6:
                    retCol = new Color(0.25, 1.0, 0.25, ctype);
                    break;
                case 7:
                    retCol = new Color(0.25, 0.25, 1.0, ctype);
                    break;
                case 8:
                    retCol = new Color(1.0, 0.5, 0.0, ctype);
                    break;
                case 9:
                    retCol = new Color(1.0, 1.0, 0.0, ctype);
                    break;
                case 10:
                    retCol = new Color(0.5, 0.625, 0.25, ctype);
                    break;
                case 11:
                    retCol = new Color(0.875, 0.75, 0.5, ctype);
                    break;
                case 12:
                    retCol = new Color(0.75, 0.3, 0.2, ctype);
                    break;
                case 13:
                    retCol = new Color(0.5, 0.6, 0.25, ctype);
                    break;
                case 14:
                    retCol = new Color(0.0, 0.375, 0.5, ctype);
                    break;
                case 15:
                    retCol = new Color(1.0, 0.0, 0.0, ctype);
                    break;
                case 16:
                    retCol = new Color(0.25, 1.0, 0.25, ctype);
                    break;
                case 17:
                    retCol = new Color(0.0, 0.0, 0.75, ctype);
                    break;
                case 18:
                    retCol = new Color(0.5, 0.5, 1.0, ctype);
                    break;
                case 19:
                    retCol = new Color(1.0, 0.5, 0.0, ctype);
                    break;
                case 20:
                    retCol = new Color(1.0, 1.0, 0.0, ctype);
                    break;
                case 21:
                    retCol = new Color(1.0, 1.0, 1.0, ctype);
                    break;
                case 22:
                    retCol = new Color(0.75, 0.75, 0.75, ctype);
                    break;
                default:
                    retCol = new Color(0, 0, 0, ctype);
                    break;
            }
            // Type 0x68 makes the colour half transparent. Type 0xF0 with a palette index below 15
            // gives no emission.
            if (typeCode == 0x68)
            {
                retCol.a = 0.5;
            }
            else if (typeCode == 0xF0 && index < 15)
            {
                if (ctype == Color.colorType.Emissive) retCol = new Color(0, 0, 0, ctype);
            }

            return retCol;
        }

        private Color SurfaceColor2Color(string colorcode, string type)
        {
            // Without an explicit type, the colour is marked diffuse.
            return SurfaceColor2Color(colorcode, type, Color.colorType.Diffuse);
        }

        /// <summary>
        /// defpoint(index x y z) defines or replaces one vertex.
        /// </summary>
        private void Point2VertexList(SCASMCommand sca)
        {
            int index = Convert.ToInt32(sca.Arguments[0]);
            Vertex tempVert = new Vertex(ToDouble(sca.Arguments[1]), ToDouble(sca.Arguments[2]), ToDouble(sca.Arguments[3]));

            if (vertexList.ContainsKey(index))
            {
                vertexList[index] = tempVert;
            }
            else
            {
                vertexList.Add(index, tempVert);
            }
        }

        /// <summary>
        /// Example: points(5 0 0 0 1 0 0) defines vertex 5 at (0, 0, 0) and vertex 6 at (1, 0, 0).
        /// </summary>
        private void Points2VertexList(SCASMCommand sca)
        {
            int index = Convert.ToInt32(sca.Arguments[0]);
            // Each group of three arguments is one vertex at consecutive indices. A later
            // definition replaces an earlier one at the same index.
            for (int i = 1; i < (sca.Arguments.Count - 1); i = i + 3)
            {
                Vertex tempVert = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));

                if (vertexList.ContainsKey(index))
                {
                    vertexList[index] = tempVert;
                }
                else
                {
                    vertexList.Add(index, tempVert);
                }
                index++;
            }
        }

        /// <summary>
        /// Argument 0 selects the layout. For a, xy, yz and xz, argument 1 is the first index and
        /// each vertex takes 3 values. m takes 6 values with fixed-point normals, and p takes 5
        /// values with two angles. Otherwise argument 0 is the first index and each vertex takes 6
        /// values.
        /// </summary>
        private void VecPoints2VertexList(SCASMCommand sca)
        {
            int index;
            if (sca.Arguments[0] == "a" || sca.Arguments[0] == "xy" || sca.Arguments[0] == "yz" || sca.Arguments[0] == "xz")
            {
                index = Convert.ToInt32(sca.Arguments[1]);
                // Example: vecpoints(xy 0 3 4 5) gives vertex 0 at (3, 4, 5) with normal (0.6,
                // 0.8, 0).
                for (int i = 2; i < (sca.Arguments.Count - 2); i = i + 3)
                {
                    Vertex tempVert = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                    // In the a, xy, yz and xz modes the normal is the position vector, with the
                    // named plane's missing axis zeroed and then normalized.
                    tempVert.Normal = tempVert.Coor.Clone();
                    if (sca.Arguments[0] == "xy")
                    {
                        tempVert.Normal.z = 0;
                    }
                    else if (sca.Arguments[0] == "xz")
                    {
                        tempVert.Normal.y = 0;
                    }
                    else if (sca.Arguments[0] == "yz")
                    {
                        tempVert.Normal.x = 0;
                    }
                    tempVert.Normal.Normalize();
                    if (vertexList.ContainsKey(index))
                    {
                        vertexList[index] = tempVert;
                    }
                    else
                    {
                        vertexList.Add(index, tempVert);
                    }
                    index++;
                }
            }
            else if (sca.Arguments[0] == "m")
            {
                index = Convert.ToInt32(sca.Arguments[1]);
                for (int i = 2; i < (sca.Arguments.Count - 2); i = i + 6)
                {
                    Vertex tempVert = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                    // Normals are stored as fixed-point values where 32768 stands for 1.0.
                    tempVert.Normal.x = ToDouble(sca.Arguments[i + 3]) / 32768;
                    tempVert.Normal.y = ToDouble(sca.Arguments[i + 4]) / 32768;
                    tempVert.Normal.z = ToDouble(sca.Arguments[i + 5]) / 32768;

                    if (vertexList.ContainsKey(index))
                    {
                        vertexList[index] = tempVert;
                    }
                    else
                    {
                        vertexList.Add(index, tempVert);
                    }
                    index++;
                }
            }
            else if (sca.Arguments[0] == "p")
            {
                index = Convert.ToInt32(sca.Arguments[1]);
                for (int i = 2; i < (sca.Arguments.Count - 2); i = i + 5)
                {
                    Vertex tempVert = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));

                    tempVert.Normal.x = 1;
                    tempVert.Normal.y = 0;
                    tempVert.Normal.z = 0;
                    Transformation tempTrans = new Transformation();
                    // In "p" mode the normal starts on the x axis and is rotated by the two given
                    // angles.
                    tempTrans.SetRotationByEulerAngles(ToDouble(sca.Arguments[i + 4]), ToDouble(sca.Arguments[i + 3]), 0);
                    tempVert.Normal = tempTrans.Apply(tempVert.Normal);

                    if (vertexList.ContainsKey(index))
                    {
                        vertexList[index] = tempVert;
                    }
                    else
                    {
                        vertexList.Add(index, tempVert);
                    }
                    index++;
                }
            }
            else
            {
                // Example: vecpoints(0 1 2 3 0 32768 0) gives vertex 0 at (1, 2, 3) with normal
                // (0, 1, 0).
                index = Convert.ToInt32(sca.Arguments[0]);
                for (int i = 1; i < (sca.Arguments.Count - 1); i = i + 6)
                {
                    Vertex tempVert = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                    tempVert.Normal.x = ToDouble(sca.Arguments[i + 3]) / 32768;
                    tempVert.Normal.y = ToDouble(sca.Arguments[i + 4]) / 32768;
                    tempVert.Normal.z = ToDouble(sca.Arguments[i + 5]) / 32768;

                    if (vertexList.ContainsKey(index))
                    {
                        vertexList[index] = tempVert;
                    }
                    else
                    {
                        vertexList.Add(index, tempVert);
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Each vertex takes 8 arguments: position, normal (or "p" followed by psi and theta), and
        /// two texture coordinates. The texture coordinates are used as given, without the 1/255
        /// scaling that the polygon commands apply.
        /// </summary>
        private void VertexList2VertexList(SCASMCommand sca)
        {
            int index = Convert.ToInt32(sca.Arguments[0]);
            for (int i = 1; i < sca.Arguments.Count - 1; i = i + 8)
            {
                Vertex tempVert = new Vertex(ToDouble(sca.Arguments[i]), ToDouble(sca.Arguments[i + 1]), ToDouble(sca.Arguments[i + 2]));
                if (sca.Arguments[i + 3] == "p")
                {
                    // normal given as psi and theta angles
                    double psi = ToDouble(sca.Arguments[i + 4]);
                    double theta = ToDouble(sca.Arguments[i + 5]);
                    Transformation tempVeTransform = new Transformation();
                    // Psi and theta turn an x-axis vector into the vertex normal.
                    tempVeTransform.SetRotationByEulerAnglesFS(90 - theta, -psi, 0);
                    Vector3d planeNormal2 = new Vector3d(1, 0, 0);
                    planeNormal2 = tempVeTransform.Apply(planeNormal2);
                    tempVert.Normal = planeNormal2;
                }
                else
                {
                    tempVert.Normal.x = ToDouble(sca.Arguments[i + 3]);
                    tempVert.Normal.y = ToDouble(sca.Arguments[i + 4]);
                    tempVert.Normal.z = ToDouble(sca.Arguments[i + 5]);
                }

                tempVert.TexCoor.x = ToDouble(sca.Arguments[i + 6]);
                tempVert.TexCoor.y = ToDouble(sca.Arguments[i + 7]);
                if (vertexList.ContainsKey(index))
                {
                    vertexList[index] = tempVert;
                }
                else
                {
                    vertexList.Add(index, tempVert);
                }
                index++;
            }
        }

        /// <summary>
        /// Example: materiallist(3 ...) with 34 further values defines materials 3 and 4.
        /// </summary>
        private void MaterialList2MaterialList(SCASMCommand sca)
        {
            int index = Convert.ToInt32(sca.Arguments[0]);
            // Each material takes 17 values, four RGBA colours and the specular power, which is
            // not read, at consecutive indices.
            for (int i = 0; i < sca.Arguments.Count - 1; i = i + 17)
            {
                Color amb = new Color(
                ToDouble(sca.Arguments[i + 1]),
                ToDouble(sca.Arguments[i + 2]),
                ToDouble(sca.Arguments[i + 3]),
                ToDouble(sca.Arguments[i + 4]),
                Color.colorType.Diffuse);
                Color dif = new Color(
                ToDouble(sca.Arguments[i + 5]),
                ToDouble(sca.Arguments[i + 6]),
                ToDouble(sca.Arguments[i + 7]),
                ToDouble(sca.Arguments[i + 8]),
                Color.colorType.Ambient);
                Color spec = new Color(
                ToDouble(sca.Arguments[i + 9]),
                ToDouble(sca.Arguments[i + 10]),
                ToDouble(sca.Arguments[i + 11]),
                ToDouble(sca.Arguments[i + 12]),
                Color.colorType.Specular);
                Color emis = new Color(
                ToDouble(sca.Arguments[i + 13]),
                ToDouble(sca.Arguments[i + 14]),
                ToDouble(sca.Arguments[i + 15]),
                ToDouble(sca.Arguments[i + 16]),
                Color.colorType.Emissive);
                Material tempMat = new Material(amb, dif, spec, emis);
                if (materialList.ContainsKey(index))
                {
                    materialList[index] = tempMat;
                }
                else
                {
                    materialList.Add(index, tempMat);
                }
                index++;
            }
        }

        /// <summary>
        /// Example: a texturelist starting at index 0 with an ordinary entry naming "a.bmp" and
        /// then a type 256 entry naming "a_lm.bmp" stores "a.bmp" at index 0 with the light map
        /// attached, and index 1 stays empty.
        /// </summary>
        private void TextureList2TextureList(SCASMCommand sca)
        {
            int index = Convert.ToInt32(sca.Arguments[0]);
            Texture tempTex = null;
            // Each entry takes 8 arguments, with the file name in the eighth.
            for (int i = 0; i < (sca.Arguments.Count - 1) / 8; i++)
            {
                int type = Convert.ToInt32(sca.Arguments[8 * i + 1]);

                // Types 256 and 512 attach a light map or snow map to the most recent texture.
                // They still use up an index.
                if (type > 255)
                {
                    // This is not a texture but a sub texture
                    if (type == 256)
                    {
                        tempTex.AddSubTexture(sca.Arguments[8 * i + 8], Texture.TextureType.Emissive);
                    }
                    else if (type == 512)
                    {
                        tempTex.AddSubTexture(sca.Arguments[8 * i + 8], Texture.TextureType.Snow);
                    }
                }
                else
                {
                    tempTex = new Texture(sca.Arguments[8 * i + 8]);
                    if (textureList.ContainsKey(index))
                    {
                        textureList[index] = tempTex;
                    }
                    else
                    {
                        textureList.Add(index, tempTex);
                    }
                }
                index++;
            }
        }
        #endregion

        #region IObjectReader Members

        /// <summary>
        /// The extensions are listed in the same order as the descriptions from GetDescription.
        /// </summary>
        public string[] GetExtension()
        {
            string[] retList = { "API", "SCM", "SCA" };
            return retList;
        }

        public string[] GetDescription()
        {
            string[] retList = { "API macros", "SCM macros", "SCASM source files" };
            return retList;
        }

        /// <summary>
        /// The name is lowercased first, so the match ignores case.
        /// </summary>
        public bool CanRead(string filename)
        {
            // This accepts more extensions than GetExtension lists.
            if (Path.GetExtension(filename.ToLower()) == ".api"
                || Path.GetExtension(filename.ToLower()) == ".scm"
                || Path.GetExtension(filename.ToLower()) == ".sca"
                || Path.GetExtension(filename.ToLower()) == ".txt"
                || Path.GetExtension(filename.ToLower()) == ".scd"
                || Path.GetExtension(filename.ToLower()) == ".scc"
                || Path.GetExtension(filename.ToLower()) == ".sbm")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Releases the per-read state and resets the scales and bias. Read and Generate3DModel set
        /// all of it again, so a reader can be reused after CleanUp.
        /// </summary>
        public void CleanUp()
        {
            // Dropping the per-read state lets the collected model data be freed between reads.
            callStack = null;
            isTransformStack = null;
            vertexList = null;
            materialList = null;
            textureList = null;
            attachNodeStack = null;
            conditionValueDict = null;
            offsetGuidDict = null;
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
