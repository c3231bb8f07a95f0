/*
 * Converts an in-memory ObjectModel into a text DirectX X file and, when needed, a companion
 * .xanim XML file, with the xFSX flag choosing between two output dialects. Write drives the whole
 * run: it opens the stream kept in xFile, writes the template header and the GUID block, wraps the
 * scene graph in a fixed axis-swapping frame, then recurses through WriteSceneGraphNode. That walk
 * writes each frame's matrix and hands model parts and attached objects to the mesh, material and
 * PartData writers. WriteSceneGraphNode also fills frameNumDict and frameNameDict in depth-first
 * order, and WriteAnimation and WriteXANIMFile read those numbers back, so they work only after
 * that walk. Every block goes through the shared xFile stream, so braces opened and closed by
 * different methods must pair up in the order Write calls them.
 */
using System;
using System.IO;
using System.Collections.Generic;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ParticleEffects;
using EvviRex.Utils;

namespace EvviRex.ObjectWriter
{
    /// <summary>
    /// Writes out an object as a DirectX/Flight Simulator X object (X file)
    /// </summary>
    public class XWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
    {
        /// <summary>
        /// File being written
        /// </summary>
        private StreamWriter xFile;
        /// <summary>
        /// Stream for the .xanim file. It is opened and closed entirely inside WriteXANIMFile and
        /// is not used anywhere else.
        /// </summary>
        private StreamWriter xanimFile;
        /// <summary>
        /// Name of file being written
        /// </summary>
        private string xFileName;
        /// <summary>
        /// True if the target is Flight Simulator X, false if Flight Simulator 2004
        /// </summary>
        private bool xFSX;
        /// <summary>
        /// Dictionary of frames and their numbers
        /// </summary>
        private Dictionary<SceneGraphNode, int> frameNumDict;
        /// <summary>
        /// Dictionary of frames and their names
        /// </summary>
        private Dictionary<SceneGraphNode, string> frameNameDict;

        /// <summary>
        /// Event log message related event
        /// </summary>
        public event EventLogMessage EventLogMessage;
        /// <summary>
        /// Progress message related event
        /// </summary>
        public event ProgressMessage ProgressMessage;
        
        /// <summary>
        /// Defalt constructor to register with the event distributor
        /// </summary>
        public XWriter()
        {
            // The parameterless constructor selects the FSX dialect, so every branch that tests
            // xFSX takes its FSX path.
            xFSX = true;
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Constructor to register with the event distributor
        /// </summary>
        /// <param name="FSX">Whether this is going to be used with a fsx model or not</param>
        public XWriter(bool FSX)
        {
            // Passing false selects the other dialect: material names gain ds_ and zbias_
            // prefixes, animated frames are named with -tick18_, and animations go into an
            // AnimationSet inside the X file instead of into the xanim file. FSX-style z-bias
            // vertex offsets are also skipped.
            xFSX = FSX;
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Destructor to deregister with the event distributor
        /// </summary>
        ~XWriter()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// Generates the xml code to for an object
        /// </summary>
        /// <param name="ao">The attached object</param>
        /// <param name="index">Index of the attached object</param>
        /// <returns>the xml string</returns>
        private string GetAttachedObjectXMLCode(AttachedObject ao, int index)
        {
            // Builds the FSMakeMdlData XML document that WriteAttachedObject embeds, byte by byte,
            // into a PartData block.
            string retVal;
            using (StringWriter sw = new StringWriter())
            {
                // The as-casts are tested in a fixed order below: effect, library object, light,
                // platform, then plain attach point. An object that matches none of the four
                // subclasses still gets an empty Attachpoint element.
                AttachedEffect effect = ao as AttachedEffect;
                AttachedLibraryObject libObj = ao as AttachedLibraryObject;
                AttachedLight light = ao as AttachedLight;
                AttachedPlatform platform = ao as AttachedPlatform;

                if (effect != null)
                {
                    // A non-empty AttachPointName is used verbatim. Otherwise the name is built
                    // from the frame index, so index 4 yields attachpoint4. Library objects,
                    // lights and plain attach points use the same fallback; platforms do not.
                    if (effect.AttachPointName!=null && effect.AttachPointName.Length > 0)
                    {
                        // Path.GetFileNameWithoutExtension strips any directory and extension from
                        // the effect name, so only the bare effect name reaches the XML. The
                        // parameters string is inserted as it stands.
                        sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                         "<FSMakeMdlData version=\"9.0\"> " +
                                             "<Attachpoint name=\"{0}\">" +
                                              "<AttachedObject>" +
                                                     "<Effect effectName=\"{1}\" effectParams=\"{2}\"/> " +
                                             "</AttachedObject> " +
                                              "</Attachpoint>" +
                                         "</FSMakeMdlData>",
                                        effect.AttachPointName, Path.GetFileNameWithoutExtension(effect.EffectName), effect.EffectParameters);
                    }
                    else
                    {
                        sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                         "<FSMakeMdlData version=\"9.0\"> " +
                                             "<Attachpoint name=\"attachpoint{0}\">" +
                                              "<AttachedObject>" +
                                                     "<Effect effectName=\"{1}\" effectParams=\"{2}\"/> " +
                                             "</AttachedObject> " +
                                              "</Attachpoint>" +
                                         "</FSMakeMdlData>",
                                        index, Path.GetFileNameWithoutExtension(effect.EffectName), effect.EffectParameters);
                    }
                }
                else if (libObj != null)
                {
                    if (libObj.AttachPointName != null && libObj.AttachPointName.Length > 0)
                    {
                        // The library object is identified by the string form of its GUID and
                        // carries its scale, both formatted through string.Format.
                        sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                         "<FSMakeMdlData version=\"9.0\"> " +
                                             "<Attachpoint name=\"{0}\">" +
                                              "<AttachedObject>" +
                                                     "<LibraryObject name=\"{1}\" scale=\"{2}\"/> " +
                                             "</AttachedObject> " +
                                              "</Attachpoint>" +
                                         "</FSMakeMdlData>",
                                        libObj.AttachPointName, libObj.GUID.ToString(), libObj.Scale);
                    }
                    else
                    {
                        sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                         "<FSMakeMdlData version=\"9.0\"> " +
                                             "<Attachpoint name=\"attachpoint{0}\">" +
                                              "<AttachedObject>" +
                                                     "<LibraryObject name=\"{1}\" scale=\"{2}\"/> " +
                                             "</AttachedObject> " +
                                              "</Attachpoint>" +
                                         "</FSMakeMdlData>",
                                        index, libObj.GUID.ToString(), libObj.Scale);
                    }
                }
                else if (light != null)
                {
                    // Each colour channel is multiplied by 255 and truncated by the byte cast, and
                    // the three bytes become two hex digits each. For r=1.0, g=0.5, b=0.0 the
                    // products are 255, 127.5 and 0, which gives fx_lightFF7F00.
                    byte ri = (byte)(light.Color.r * 255.0);
                    byte gi = (byte)(light.Color.g * 255.0);
                    byte bi = (byte)(light.Color.b * 255.0);
                    string lightName = string.Format("fx_light{0:X2}{1:X2}{2:X2}", ri, gi, bi);
                    // The .fx file is placed beside the X file, so xFileName must already have
                    // been set by Write before this method runs. Two lights whose truncated
                    // colours match produce the same effect name and the same target path.
                    string effectFile = Path.Combine(Path.GetDirectoryName(xFileName), lightName + ".fx");
                    
                    if (light.AttachPointName != null && light.AttachPointName.Length > 0)
                    {
                        sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                         "<FSMakeMdlData version=\"9.0\">" +
                                             "<Attachpoint name=\"{0}\">" +
                                              "<AttachedObject>" +
                                                     "<Effect effectName=\"{1}\" effectParams=\"\"/>" +
                                             "</AttachedObject>" +
                                              "</Attachpoint>" +
                                         "</FSMakeMdlData>",
                                        light.AttachPointName,lightName);
                    }
                    else
                    {
                        sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                         "<FSMakeMdlData version=\"9.0\">" +
                                             "<Attachpoint name=\"attachpoint{0}\">" +
                                              "<AttachedObject>" +
                                                     "<Effect effectName=\"{1}\" effectParams=\"\"/>" +
                                             "</AttachedObject>" +
                                              "</Attachpoint>" +
                                         "</FSMakeMdlData>",
                                        index, lightName);
                    }
                    // Writing the light effect file is a side effect of building the XML. The XML
                    // only names the effect, and this call creates the file it names.
                    FXWriter.writeLightFX(effectFile, light.Color);
                }
                else if (platform != null)
                {
                    // Platforms emit a Platform element with a surface type plus a NoCrash element
                    // instead of an Attachpoint. They use AttachPointName directly and have no
                    // index fallback.
                    sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?> "+
                                 "<FSMakeMdlData version=\"9.0\">"+
                                 " <Platform name=\"{0}\" surfaceType=\"{1}\" />"+
                                 " <NoCrash/>"+
                             " </FSMakeMdlData>",
                                platform.AttachPointName, platform.PlatformType);
                }
                else if (ao.AttachPointName != null && ao.AttachPointName.Length > 0)
                {
                    // Attach points with no attached payload still get a named, empty Attachpoint
                    // element, so the simulator-side tooling sees the point itself.
                    sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                     "<FSMakeMdlData version=\"9.0\">" +
                                         "<Attachpoint name=\"{0}\">" +
                                         "</Attachpoint>" +
                         "</FSMakeMdlData>", ao.AttachPointName);
                }
                else
                {
                    // Same empty Attachpoint, named from the frame index because no attach point
                    // name was given.
                    sw.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                     "<FSMakeMdlData version=\"9.0\">" +
                                         "<Attachpoint name=\"attachpoint{0}\">"+
                                         "</Attachpoint>" +
                         "</FSMakeMdlData>", index);
                }
                // The accumulated text is captured before the using block disposes the
                // StringWriter.
                retVal = sw.ToString();
            }
            return retVal;
        }

        /// <summary>
        /// Returns the supported writer type descriptions
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            // A new one-element array is built on each call, so a caller that changes it does not
            // affect later calls.
            string[] retVal = { "FSX object X file" };
            return retVal;
        }

        /// <summary>
        /// Returns the supported writer extension names
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            // The single extension is given in upper case without a leading dot.
            string[] retVal = { "X" };
            return retVal;
        }

        /// <summary>
        /// Transmits a log event
        /// </summary>
        /// <param name="message">Event log message</param>
        /// <param name="level">Event log level</param>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            // if any objects are registered with the event, distribute the event to them
            if (EventLogMessage != null)
            {
                // The source name is always "XWriter", and the timestamp is the local time at
                // which the event is raised.
                EventLogMessage(message, "XWriter", DateTime.Now, level);
            }
        }

        /// <summary>
        /// Transmits a progress event
        /// </summary>
        /// <param name="progress">current progress</param>
        private void RaiseProgressEvent(double progress)
        {
            // if any objects are registered with the event, distribute the event to them
            if (ProgressMessage != null)
            {
                // Write raises progress only at 0.0 and 1.0, so listeners see a start and a finish
                // but no intermediate values.
                ProgressMessage(progress, "Writing X");
            }
        }

        /// <summary>
        /// This writer performs no settings check: it returns true whatever visualFeedback is.
        /// </summary>
        public bool CheckSettingsCorrectForUsage(bool visualFeedback)
        {
            return true;
        }

        /// <summary>
        /// Writes out an object as a DirectX/Flight Simulator X object (X file)
        /// </summary>
        /// <param name="fileName">Name of the file to write to</param>
        /// <param name="objectModel">The object to write out</param>
        public void Write(string fileName, ObjectModel objectModel)
        {
            // If the target file is locked, the write stops before anything is opened and reports
            // an error through the log event instead of throwing.
            FileInfo fi = new FileInfo(fileName);
            if (FileLocked.IsFileLocked(fi))
            {
                RaiseLogEvent("The file is in use by another process and can't be written now: " + fileName, EventLogLevel.Error);
                return;
            }

            // Settings are read here only for DrawcallBatching, which is used in the xanim
            // decision at the end.
            ObjectWriterSetting setting = new ObjectWriterSetting();
            
            RaiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(0.0);            
                        
            // The output always gets a .x extension whatever extension was requested, so
            // models\plane.mdl becomes models\plane.x. The path is kept in a field because
            // GetAttachedObjectXMLCode places .fx files beside it and the xanim path is derived
            // from it.
            xFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".x");
            // Passing false for append truncates any existing file at that path.
            xFile = new StreamWriter(xFileName, false);
            // New dictionaries are created for every call, so frame numbers restart at 0 for each
            // file written by the same instance.
            frameNumDict = new Dictionary<SceneGraphNode, int>();
            frameNameDict = new Dictionary<SceneGraphNode, string>();

            // empty LODs get a tiny placeholder triangle
            if (xFSX)
            {
                foreach (ModelPart mp in objectModel.ModelPartList)
                {
                    if (mp.EmptyLOD)
                    {
                        // The triangle sits at the origin, spans 0.01 units in X and Y, and has
                        // all normals along +Z. Clearing EmptyLOD afterwards makes WriteModelPart
                        // write the part like any other. The caller's model is changed, so the
                        // placeholder stays in it after Write returns.
                        Triangle t = new Triangle();
                        t.Vertices[0] = new Vertex(0.0,0.0,0.0);
                        t.Vertices[0].Normal = new Vector3d(0.0,0.0,1.0,Vector3d.VectorType.Normal);
                        t.Vertices[1] = new Vertex(0.01, 0.0, 0.0);
                        t.Vertices[1].Normal = new Vector3d(0.0, 0.0, 1.0, Vector3d.VectorType.Normal);
                        t.Vertices[2] = new Vertex(0.01, 0.01, 0.0);
                        t.Vertices[2].Normal = new Vector3d(0.0, 0.0, 1.0, Vector3d.VectorType.Normal);
                        mp.TriangleList.Add(t);
                        mp.Material = objectModel.MaterialList[0]; // in case there were no materials, the importer added one 
                        mp.EmptyLOD = false;
                    }
                }
            }
            
            // The header comes first because it declares the templates that later blocks
            // instantiate, including GuidToName, PartData and FS10Material.
            WriteHeader();
            // Runs before any frame is written, so the GuidToName block sits at top level.
            WriteGUIDandFriendlyName(objectModel);

            // need to export 4 axes scale frame for export to msfs
            xFile.WriteLine("Frame MasterScale_1 {");
            // This matrix swaps the Y and Z axes for everything under the frame. The MasterScale_1
            // frame stays open until the brace written right after the whole scene graph.
            xFile.WriteLine("FrameTransformMatrix {");
            xFile.WriteLine("   1.0, 0.0, 0.0, 0.0,");
            xFile.WriteLine("   0.0, 0.0, 1.0, 0.0,");
            xFile.WriteLine("   0.0, 1.0, 0.0, 0.0,");
            xFile.WriteLine("   0.0, 0.0, 0.0, 1.0;");
            xFile.WriteLine("}");
            xFile.WriteLine("");

            // Numbers every frame depth-first and fills frameNumDict and frameNameDict;
            // WriteAnimation and WriteXANIMFile depend on both.
            WriteSceneGraphNode(objectModel.RootNode);
            // Closes MasterScale_1, so every frame from the root down is nested inside the
            // axis-swapping frame.
            xFile.WriteLine("}");

            // The non-FSX dialect keeps its animations inside the X file as an AnimationSet. The
            // FSX dialect carries them in the xanim file written below.
            if (!xFSX && objectModel.HasAnimation())
            {
                xFile.WriteLine("AnimationSet {");
                WriteAnimation(objectModel.RootNode);
                xFile.WriteLine("}");
            }
            // The stream is closed before the xanim file is written; nothing is written to xFile
            // after this point.
            xFile.Close();

            // && binds tighter than ||, so the xanim file is written in three cases: the FSX
            // target has animation, the model has more than one LOD and drawcall batching is off,
            // or HighestTriangleCountPart exceeds 43000. The last two cases apply to both
            // dialects. Without animations the file holds only an empty AnimLib element.
            if(xFSX && objectModel.HasAnimation() || (objectModel.GetNumberOfLODs() > 1 && !setting.DrawcallBatching) || objectModel.HighestTriangleCountPart() > 43000)
            {
                // Path.ChangeExtension turns models\plane.x into models\plane.xanim next to the X
                // file.
                WriteXANIMFile(Path.ChangeExtension(xFileName, "xanim"), objectModel);
            }

            RaiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
            RaiseProgressEvent(1.0); 
        }

        /// <summary>
        /// Writes the animation of a model part
        /// </summary>
        /// <param name="node"></param>
        private void WriteAnimation(SceneGraphNode node)
        {
            // Only animated nodes produce an Animation block. The recursion below still visits
            // every child, so animated nodes under static parents are reached.
            if (node.HasAnimation())
            {
                // The node's translation is taken once and added to every translation key in
                // WriteAnimationKeys.
                Transformation t = node.GetTransformation(true);

                // The node must already be in frameNumDict and frameNameDict, so this runs only
                // after WriteSceneGraphNode has visited it; a node that is missing throws
                // KeyNotFoundException.
                xFile.WriteLine("Animation anim-tick18_{0} {{", frameNumDict[node].ToString());
                // The frame name in braces is the X file reference that binds this Animation to
                // its frame, for example {frm-tick18_part3}.
                xFile.WriteLine("{{{0}}}", frameNameDict[node]);

                foreach (Animation anim in node.GetAnimations())
                {
                    // Each animation on the node becomes its own AnimationKey block inside the one
                    // Animation block.
                    WriteAnimationKeys(anim, t.GetTranslation());
                }
                xFile.WriteLine("}");
            }

            foreach (SceneGraphNode child in node.Children)
            {
                WriteAnimation(child);
            }
        }

        /// <summary>
        /// Writes out the keyframes of an animation
        /// </summary>
        /// <param name="an">The animation</param>
        /// <param name="offset">offset of the model part</param>
        private void WriteAnimationKeys(Animation an, Vector3d offset)
        {
            xFile.WriteLine("AnimationKey {");
            // The key type is taken from the first key alone: 0 for quaternion rotation and 2 for
            // translation. An animation therefore cannot mix key types, and an empty Keys list
            // throws here.
            xFile.WriteLine("{0};", an.Keys[0].Type == AnimationKey.AnimationKeyType.Quaternion ? 0 : 2);
            // The key count fills the nKeys field, which must equal the number of key lines
            // written below.
            xFile.WriteLine("{0};", an.Keys.Count);

            foreach (AnimationKey k in an.Keys)
            {
                if (k.Type == AnimationKey.AnimationKeyType.Quaternion)
                {
                    // Quaternion keys write w negated, followed by x, y and z. Times are truncated
                    // by the int cast, so 12.7 becomes 12. The last key ends with ;; and every
                    // other key with ;, following the X text array separators.
                    if (k == an.Keys[an.Keys.Count - 1]) //last keyframe
                        xFile.WriteLine("{0}; 4; {1}; {2}; {3}; {4};;", (int)k.Time, (-k.qw).ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), k.qx.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), k.qy.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), k.qz.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                    else
                        xFile.WriteLine("{0}; 4; {1}; {2}; {3}; {4};,", (int)k.Time, (-k.qw).ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), k.qx.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), k.qy.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), k.qz.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                }
                else
                {
                    // Translation keys are shifted by the node's own translation, so a key tx of
                    // 1.5 on a node offset by 2.0 in x is written as 3.5.
                    double x = k.tx + offset.x;
                    double y = k.ty + offset.y;
                    double z = k.tz + offset.z;

                    // Each line is the time, the value count 3, then the vector. The extra
                    // semicolon closes the key record before the array separator.
                    if (k == an.Keys[an.Keys.Count - 1]) //last keyframe
                        xFile.WriteLine("{0}; 3; {1}; {2}; {3};;;", (int)k.Time, x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                    else
                        xFile.WriteLine("{0}; 3; {1}; {2}; {3};;,", (int)k.Time, x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                }
            }
            // Closes the AnimationKey block opened at the top of this method.
            xFile.WriteLine("}");
        }

        /// <summary>
        /// Writes an xanim file which is required for fsx animations
        /// http://msdn.microsoft.com/en-us/library/cc526950.aspx
        /// </summary>
        /// <param name="fileName">The filename of the xanim file</param>
        /// <param name="obj">The model</param>
        private void WriteXANIMFile(string fileName, ObjectModel obj)
        {
            // The first pass collects distinct animation names in first-seen order, along with the
            // longest length among all animations of all nodes.
            List<string> sequences = new List<string>();
            double length = 0.0;
            foreach (SceneGraphNode node in obj.NodeList)
            {
                if (node.HasAnimation())
                {
                    foreach(Animation a in node.GetAnimations())
                    {
                        // Every Anim element below receives this overall maximum length, not the
                        // length of its own sequence.
                        length = Math.Max(length, a.GetLength());
                        if (!sequences.Contains(a.Name))
                            sequences.Add(a.Name);
                    }
                }
            }

            // Opening with append set to false overwrites any earlier xanim file at this path.
            xanimFile = new StreamWriter(fileName, false);

            // When ModelDef.XMLNotFound reports true, an error is logged but writing continues, so
            // the FindGUID and FindType lookups below still run.
            ModelDef md = new ModelDef();
            if (ModelDef.XMLNotFound())
                RaiseLogEvent("Failed to locate ModelDef.xml file, please update the path in the options", EventLogLevel.Error);

            xanimFile.WriteLine("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>");
            xanimFile.WriteLine("<AnimLib version=\"9.1\">");

            foreach (string s in sequences)
            {
                // Sequences named "unknown" are skipped entirely, so their keys never reach the
                // xanim file.
                if (s != "unknown")
                {
                    // ModelDef supplies the guid, type and both type parameters for the sequence
                    // name. The length is written with three decimals in invariant culture.
                    xanimFile.WriteLine("  <Anim name=\"{0}\" guid=\"{1}\" length=\"{2}\" type=\"{3}\" typeParam=\"{4}\" typeParam2=\"{5}\">", s, md.FindGUID(s), length.ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), md.FindType(s), md.FindTypeParam(s), md.FindTypeParam2(s));
                    // A second pass over NodeList writes one AnimStream for each node animation
                    // that carries this sequence name. Several nodes can therefore contribute
                    // streams to one Anim.
                    foreach (SceneGraphNode node in obj.NodeList)
                    {
                        if (node.HasAnimation())
                        {
                            foreach (Animation an in node.GetAnimations())
                            {
                                if (an.Name == s)
                                {
                                    // Non-translation keys become a Rotation stream with id 0, and
                                    // translation keys a Position stream with id 2, judged by the
                                    // first key. partName is node followed by the two-digit frame
                                    // number, for example node07, which matches the AnimLinkName
                                    // WriteSceneGraphNode wrote for the same frame.
                                    xanimFile.WriteLine("    <AnimStream name=\"{0}\" id=\"{1}\" partName=\"{2}\" length=\"{3}\">",
                                                        an.Keys[0].Type != AnimationKey.AnimationKeyType.Translation ? "Rotation" : "Position",
                                                        an.Keys[0].Type != AnimationKey.AnimationKeyType.Translation ? 0 : 2,
                                                        "node" + frameNumDict[node].ToString("00"),
                                                        an.GetLength().ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
                                    foreach (AnimationKey ak in an.Keys)
                                    {
                                        // Each keyframe writes four entries of ak.Data whatever
                                        // the key type, so Data must hold at least four values.
                                        // The type attribute is the name of the key type.
                                        xanimFile.WriteLine("      <Keyframe time=\"{0}\" type=\"{1}\" data=\"{2};{3};{4};{5}\"/>", ak.Time.ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), ak.Type, ak.Data[0].ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), ak.Data[1].ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), ak.Data[2].ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), ak.Data[3].ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
                                    }
                                    xanimFile.WriteLine("    </AnimStream>");
                                }
                            }
                        }
                    }
                    xanimFile.WriteLine("  </Anim>");
                }
            }

            // Closes the AnimLib root after all sequences; the stream is closed right after so the
            // file is flushed.
            xanimFile.WriteLine("</AnimLib>");
            xanimFile.Close();
        }

        /// <summary>
        /// Writes out a single scene graph node
        /// </summary>
        /// <param name="node"></param>
        private void WriteSceneGraphNode(SceneGraphNode node)
        {
            // The frame number is the dictionary count before insertion, so the root gets 0 and
            // numbers then rise depth-first. A node reachable twice in the graph makes Add throw
            // ArgumentException.
            frameNumDict.Add(node, frameNumDict.Count);
            string name = "frm";
            // In the non-FSX dialect, animated frames gain -tick18_ in their name, which
            // WriteAnimation then references.
            if (!xFSX && node.HasAnimation())
            {
                name += "-tick18_";
            }
            // The LOD suffix is omitted when LOD is -1. Otherwise frame 5 at LOD 100 is named
            // frmpart5_LOD_100.
            name += "part" + frameNumDict[node] + (node.LOD == -1 ? "" : "_LOD_" + node.LOD);
            frameNameDict.Add(node, name);
            // The Frame block opened here stays open while the children below are written, and is
            // closed at the end of this method.
            xFile.WriteLine("Frame {0} {{", name);

            Matrix m;
            // GetTransformation(true) supplies the matrix. Column c of Data is written as row c of
            // the X matrix, so the first row is Data[0,0], Data[1,0], Data[2,0], Data[3,0].
            m = node.GetTransformation(true).Matrix;

            xFile.WriteLine("FrameTransformMatrix {");
            // Platforms are excluded from the axis swap and keep the plain row order, like model
            // parts.
            if (node is AttachedObject && !(node is AttachedPlatform))
            {
                // attached objects get the z axis written before the y axis
                xFile.WriteLine("   {0}, {1}, {2}, {3},", m.Data[0, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
                xFile.WriteLine("   {0}, {1}, {2}, {3},", m.Data[0, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
                xFile.WriteLine("   {0}, {1}, {2}, {3},", m.Data[0, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
                xFile.WriteLine("   {0}, {1}, {2}, {3};", m.Data[0, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
            }
            else
            {
                // Model parts, platforms and other nodes write the four columns in order, each
                // number with three decimals in invariant culture.
                xFile.WriteLine("   {0}, {1}, {2}, {3},", m.Data[0, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 0].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
                xFile.WriteLine("   {0}, {1}, {2}, {3},", m.Data[0, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 1].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
                xFile.WriteLine("   {0}, {1}, {2}, {3},", m.Data[0, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 2].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
                xFile.WriteLine("   {0}, {1}, {2}, {3};", m.Data[0, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[1, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[2, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo), m.Data[3, 3].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
            }
            xFile.WriteLine("}");
            xFile.WriteLine("");

            // AnimLink names
            if (node.HasAnimation())
            {
                // The link name is node followed by the two-digit frame number, for example
                // node07. It does not depend on the animation, so at most one AnimLinkName block
                // is written per animated frame, and the xanim partName uses the same string.
                string s = "node" + frameNumDict[node].ToString("00");
                List<string> names = new List<string>();
                foreach (Animation a in node.GetAnimations())
                {
                    if (!names.Contains(s))
                        names.Add(s);
                }
                foreach (string linkName in names)
                {
                    xFile.WriteLine("AnimLinkName {");
                    xFile.WriteLine("\"{0}\";", linkName);
                    xFile.WriteLine("}");
                }
                xFile.WriteLine("");
            }

            //write model part and (if required) material information
            if (node is ModelPart)
            {
                // Mesh data for this frame is written before any child frame, so child frames
                // follow the mesh inside the open Frame block.
                WriteModelPart((ModelPart)node, frameNumDict[node]);
            }
            // write attachment object information
            if (node is AttachedObject)
            {
                // Attachments receive the frame number as their index, which names their fallback
                // attach point and offsets their material number.
                WriteAttachedObject((AttachedObject)node, frameNumDict[node]);
            }

            foreach (SceneGraphNode child in node.Children)
            {
                // Recursion depth equals the depth of the scene graph.
                WriteSceneGraphNode(child);
            }

            // Closes the Frame block opened above, after all descendants have been written inside
            // it.
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// Writes out an attached object
        /// </summary>
        /// <param name="ao">The attached object</param>
        /// <param name="index">Index of the attached object</param>
        private void WriteAttachedObject(AttachedObject ao, int index)
        {
            // Checked once because platforms supply their own triangles below while other
            // attachments get a single triangle.
            bool isPlatform = ao is AttachedPlatform;

            xFile.WriteLine("PartData {");
            string xml = GetAttachedObjectXMLCode(ao, index);
            // The byte count is the XML length plus one for the terminating 0 written after the
            // loop, so a 150-character XML string gives 151.
            xFile.WriteLine("{0};", xml.ToCharArray().Length+1);
            foreach (char c in xml.ToCharArray())
            {
                // Each character is written as its numeric byte value, so '<' becomes 60. Only
                // characters up to 255 survive the byte cast intact, in line with the ISO-8859-1
                // declaration inside the XML.
                xFile.Write("{0}, ", (byte)c);
            }
            xFile.Write(" 0;");
            xFile.WriteLine("");
            xFile.WriteLine("}");

            {                
                // A temporary model part carries the attachment's mesh geometry. A platform
                // supplies its own triangles; every other attachment gets one triangle from
                // ObjectCreator.SimpleTriangle.
                ModelPart mp = new ModelPart();
                if(isPlatform)
                {
                    AttachedPlatform ap = ao as AttachedPlatform;
                    foreach (Triangle t in ap.TriangleList)
                        mp.TriangleList.Add(t);
                }
                else
                {
                    mp.TriangleList.Add(ObjectCreator.SimpleTriangle());
                }
                // A default Material is written for the attachment mesh and numbered index + 1024,
                // so frame 3 yields mat1027. It cannot collide with part materials named after
                // frame numbers below 1024.
                Material m = new Material();
                {
                    // A null name gives an empty mesh name. Backticks and apostrophes become
                    // underscores in the mesh name.
                    string name = ao.AttachPointName ?? string.Empty;
                    name = name.Replace('`', '_');
                    name = name.Replace('\'', '_');
                    xFile.WriteLine("Mesh {0} {{", name);
                    // Order matters here: vertices and faces fill the Mesh template's fixed
                    // fields, WriteMaterialList opens a MeshMaterialList that WriteMaterial
                    // closes, and normals come last. No texture coordinates are written for
                    // attachments.
                    WriteVertices(mp);
                    WriteFaces(mp);
                    WriteMaterialList(mp);
                    WriteMaterial(m, index + 1024);
                    WriteNormals(mp);
                    xFile.WriteLine("");
                    xFile.WriteLine("}");
                }
            }
        }
    
        /// <summary>
        /// Writes out the list of faces for a model part
        /// </summary>
        /// <param name="p">The model part</param>
        private void WriteFaces(ModelPart p)
        {
            // IndexList supplies one three-index array per triangle, and each is written in
            // reverse, so a triangle 0,1,2 is written as 2,1,0 and its winding is flipped.
            List<int[]> indices = p.IndexList;
            // The face count fills nFaces; an empty list writes only 0; followed by a blank line.
            xFile.WriteLine("{0};", indices.Count);
            for (int i = 0; i < indices.Count; i++)
            {
                int[] ind = indices[i];
                // The last face ends with ;; and every other face with ;, as X text arrays
                // require.
                if (i == indices.Count - 1)
                    xFile.WriteLine("3; {0}, {1}, {2};;", ind[2], ind[1], ind[0]);
                else
                    xFile.WriteLine("3; {0}, {1}, {2};,", ind[2], ind[1], ind[0]);
            }
            xFile.WriteLine("");
        }

        /// <summary>
        /// writes out GUID and friendly name.
        /// GUID needs specific format
        /// http://msdn.microsoft.com/en-us/library/cc526760.aspx
        /// </summary>
        /// <param name="objectModel">the object model</param>
        private void WriteGUIDandFriendlyName(ObjectModel objectModel)
        {
            xFile.WriteLine("GuidToName {");
            // An empty GUID is replaced on the model itself, so later writes of the same model
            // reuse the generated value.
            if (objectModel.GUID == Guid.Empty)
                objectModel.GUID = Guid.NewGuid();
            // The doubled braces in the format string produce literal braces, so the quoted string
            // holds the GUID text wrapped in { and }.
            xFile.WriteLine("   \"{{{0}}}\";", objectModel.GUID.ToString());
            // The friendly name fills the Name field of the GuidToName template, right after the
            // Guid string.
            xFile.WriteLine(string.Format("   \"{0}\";", objectModel.Name));
            xFile.WriteLine("}");
            xFile.Write("");
        }

        /// <summary>
        /// Writes the whole file header, including all templates
        /// </summary>
        private void WriteHeader()
        {
            // The magic line declares X format version 3.2, text encoding and 32-bit floats; it
            // must be the first line of the file.
            xFile.WriteLine("xof 0302txt 0032");
            xFile.WriteLine("");
            xFile.WriteLine("// Direct3D X file written by ModelConverterX");
            // The date comment uses the local long date format, so the header text differs between
            // runs and cultures.
            xFile.WriteLine("// {0}", DateTime.Now.ToLongDateString());
            xFile.WriteLine("");
            // Every template the writer later instantiates is declared here with its GUID. The
            // field order in each declaration fixes the order in which the other writers must emit
            // values.
            xFile.WriteLine("template Header {");
            xFile.WriteLine("   <3D82AB43-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   WORD major;");
            xFile.WriteLine("   WORD minor;");
            xFile.WriteLine("   DWORD flags;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template GuidToName {");
            xFile.WriteLine("   <7419dfe5-b73a-4d66-98d8-c082591dc9e7>");
            xFile.WriteLine("   STRING Guid;");
            xFile.WriteLine("   STRING Name;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template Vector {");
            xFile.WriteLine("   <3D82AB5E-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   FLOAT x;");
            xFile.WriteLine("   FLOAT y;");
            xFile.WriteLine("   FLOAT z;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template SkinWeight {");
            xFile.WriteLine("   <C3B5EDF9-7345-463d-96D7-6386E2EC4030>");
            xFile.WriteLine("   STRING boneRef;");
            xFile.WriteLine("   FLOAT weight;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template SkinWeightGroup {");
            xFile.WriteLine("   <E7B502DB-0C05-4288-A025-80762E19E0AB>");
            xFile.WriteLine("   DWORD nWeights;");
            xFile.WriteLine("   array SkinWeight skinWeights[nWeights];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template Coords2d {");
            xFile.WriteLine("   <F6F23F44-7686-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   FLOAT u;");
            xFile.WriteLine("   FLOAT v;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template Matrix4x4 {");
            xFile.WriteLine("   <F6F23F45-7686-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   array FLOAT matrix[16];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template ColorRGBA {");
            xFile.WriteLine("   <35FF44E0-6C7C-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   FLOAT red;");
            xFile.WriteLine("   FLOAT green;");
            xFile.WriteLine("   FLOAT blue;");
            xFile.WriteLine("   FLOAT alpha;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template ColorRGB {");
            xFile.WriteLine("   <D3E16E81-7835-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   FLOAT red;");
            xFile.WriteLine("   FLOAT green;");
            xFile.WriteLine("   FLOAT blue;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template TextureFilename {");
            xFile.WriteLine("   <A42790E1-7810-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template Material {");
            xFile.WriteLine("   <3D82AB4D-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   ColorRGBA faceColor;");
            xFile.WriteLine("   FLOAT power;");
            xFile.WriteLine("   ColorRGB specularColor;");
            xFile.WriteLine("   ColorRGB emissiveColor;");
            xFile.WriteLine("   [...]");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template MeshFace {");
            xFile.WriteLine("   <3D82AB5F-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   DWORD nFaceVertexIndices;");
            xFile.WriteLine("   array DWORD faceVertexIndices[nFaceVertexIndices];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template MeshTextureCoords {");
            xFile.WriteLine("   <F6F23F40-7686-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   DWORD nTextureCoords;");
            xFile.WriteLine("   array Coords2d textureCoords[nTextureCoords];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template MeshSkinWeights {");
            xFile.WriteLine("   <C7E2131A-30F3-4eb9-AACC-E0AE11D8FE62>");
            xFile.WriteLine("   DWORD nVertices;");
            xFile.WriteLine("   array SkinWeightGroup skinWeights[nVertices];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template MeshMaterialList {");
            xFile.WriteLine("   <F6F23F42-7686-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   DWORD nMaterials;");
            xFile.WriteLine("   DWORD nFaceIndexes;");
            xFile.WriteLine("   array DWORD faceIndexes[nFaceIndexes];");
            xFile.WriteLine("   [Material]");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template MeshNormals {");
            xFile.WriteLine("   <F6F23F43-7686-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   DWORD nNormals;");
            xFile.WriteLine("   array Vector normals[nNormals];");
            xFile.WriteLine("   DWORD nFaceNormals;");
            xFile.WriteLine("   array MeshFace faceNormals[nFaceNormals];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template Mesh {");
            xFile.WriteLine("   <3D82AB44-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   DWORD nVertices;");
            xFile.WriteLine("   array Vector vertices[nVertices];");
            xFile.WriteLine("   DWORD nFaces;");
            xFile.WriteLine("   array MeshFace faces[nFaces];");
            xFile.WriteLine("   [...]");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BoneInfo {");
            xFile.WriteLine("   <1FF0AE59-4B0B-4dfe-88F2-91D58E395767>");
            xFile.WriteLine("   STRING boneName;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AnimLinkName {");
            xFile.WriteLine("   <0057EC91-F96B-4f5e-9CFB-0E305F39DA1A>");
            xFile.WriteLine("   STRING linkName;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template IKChain {");
            xFile.WriteLine("   <2684B333-AAB2-45d9-87D8-6E2BB22616AD>");
            xFile.WriteLine("   STRING chainName;");
            xFile.WriteLine("   STRING startNode;");
            xFile.WriteLine("   STRING endNode;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template ConstraintInfo {");
            xFile.WriteLine("   <8713D495-C538-44dc-AE54-1097E7C93D13>");
            xFile.WriteLine("   Boolean bActive;");
            xFile.WriteLine("   Boolean bLimited;");
            xFile.WriteLine("   FLOAT fUpperLimit;");
            xFile.WriteLine("   FLOAT fLowerLimit;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template JointConstraint {");
            xFile.WriteLine("   <BE433CF1-BCC0-43f8-9FE5-DB0556414426>");
            xFile.WriteLine("   array ConstraintInfo Rotation[3];");
            xFile.WriteLine("   array ConstraintInfo Translation[3];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template FrameTransformMatrix {");
            xFile.WriteLine("   <F6F23F41-7686-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   Matrix4x4 frameMatrix;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template Frame {");
            xFile.WriteLine("   <3D82AB46-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   [...]");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template FloatKeys {");
            xFile.WriteLine("   <10DD46A9-775B-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   DWORD nValues;");
            xFile.WriteLine("   array FLOAT values[nValues];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template TimedFloatKeys {");
            xFile.WriteLine("   <F406B180-7B3B-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   DWORD time;");
            xFile.WriteLine("   FloatKeys tfkeys;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AnimationKey {");
            xFile.WriteLine("   <10DD46A8-775B-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   DWORD keyType;");
            xFile.WriteLine("   DWORD nKeys;");
            xFile.WriteLine("   array TimedFloatKeys keys[nKeys];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AnimationOptions {");
            xFile.WriteLine("   <E2BF56C0-840F-11cf-8F52-0040333594A3>");
            xFile.WriteLine("   DWORD openclosed;");
            xFile.WriteLine("   DWORD positionquality;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template Animation {");
            xFile.WriteLine("   <3D82AB4F-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   [...]");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AnimationSet {");
            xFile.WriteLine("   <3D82AB50-62DA-11cf-AB39-0020AF71E433>");
            xFile.WriteLine("   [Animation]");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template DiffuseTextureFileName {");
            xFile.WriteLine("   <E00200E2-D4AB-481a-9B85-E20F9AE07401>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template SpecularTextureFileName {");
            xFile.WriteLine("   <DF64E0D7-4FFA-4634-9DA0-3EF2FAA081CE>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AmbientTextureFileName {");
            xFile.WriteLine("   <E00200E2-D4AB-481a-9B85-E20F9AE07402>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template EmissiveTextureFileName {");
            xFile.WriteLine("   <E00200E2-D4AB-481a-9B85-E20F9AE07403>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template ReflectionTextureFileName {");
            xFile.WriteLine("   <E00200E2-D4AB-481a-9B85-E20F9AE07404>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template ShininessTextureFileName {");
            xFile.WriteLine("   <E00200E2-D4AB-481a-9B85-E20F9AE07405>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BumpTextureFileName {");
            xFile.WriteLine("   <E00200E2-D4AB-481a-9B85-E20F9AE07406>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template DisplacementTextureFileName {");
            xFile.WriteLine("   <E00200E2-D4AB-481a-9B85-E20F9AE07407>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template DetailTextureFileName {");
            xFile.WriteLine("   <C223DC28-5C0E-41bc-9706-A30E023EF118>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template FresnelTextureFileName {");
            xFile.WriteLine("   <C16742E5-974D-4576-870D-2047C79DF7A9>");
            xFile.WriteLine("   STRING filename;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            // Flightsim FS10 material properties see http://msdn.microsoft.com/en-us/library/cc526978.aspx
            xFile.WriteLine("template FS10Material {");
            // The field order here must match what WriteMaterial writes inside FS10Material:
            // diffuse, specular, power, detail and bump scales, environment level, three
            // environment flags, three Fresnel flags, the precipitation flags and offset, specular
            // map power scale, then the two blend strings.
            xFile.WriteLine("   <16B4B490-C327-42e3-8A71-0FA35C817EA2>");
            xFile.WriteLine("   ColorRGBA FallbackDiffuse;");
            xFile.WriteLine("   ColorRGB  Specular;");
            xFile.WriteLine("   FLOAT     Power;");
            xFile.WriteLine("   FLOAT     DetailScale;");
            xFile.WriteLine("   FLOAT     BumpScale;");
            xFile.WriteLine("   FLOAT     EnvironmentLevelScale;");
            xFile.WriteLine("   Boolean   bUseGlobalEnv;");
            xFile.WriteLine("   Boolean   bModEnvInvDiffuseAlpha;");
            xFile.WriteLine("   Boolean   bModEnvSpecularMapAlpha;");
            xFile.WriteLine("  Boolean   bFresnelDiffuse; Boolean bFresnelSpecular; Boolean bFresnelEnvironment;");
            xFile.WriteLine("   Boolean   bUsePrecipitation;");
            xFile.WriteLine("   Boolean   bPrecipOffset;");
            xFile.WriteLine("   FLOAT     PrecipOffset;");
            xFile.WriteLine("   FLOAT     SpecMapPowerScale;");
            xFile.WriteLine("   STRING    SrcBlend;");
            xFile.WriteLine("   STRING    DstBlend;");
            xFile.WriteLine("   [...]");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AllowBloom {");
            xFile.WriteLine("   <D66E37C9-9DFE-4092-8565-C6E4C3498235>");
            xFile.WriteLine("   Boolean     AllowBloom;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BloomData {");
            xFile.WriteLine("   <58ED1E67-0D18-44EF-B676-40BB20C1EE88>");
            xFile.WriteLine("   Boolean BloomCopy;");
            xFile.WriteLine("   Boolean BloomModAlpha;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template SpecularBloomFloor {");
            xFile.WriteLine("   <21195174-A31D-47ed-BE5A-04ACAD4C3544>");
            xFile.WriteLine("   FLOAT     SpecularBloomFloor;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AmbientLightScale {");
            xFile.WriteLine("   <4CC76AEB-E84F-4688-AB49-E1DC4B9273C7>");
            xFile.WriteLine("   FLOAT     AmbientLightScale;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template EmissiveData {");
            xFile.WriteLine("   <A02EF480-3ED3-433d-A71D-5CAC4775757A>");
            xFile.WriteLine("   STRING   EmissiveBlend;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template AlphaData {");
            xFile.WriteLine("   <10DB69F3-E0EE-4fb3-8055-63E539EF5885>");
            xFile.WriteLine("   Boolean  ZTestAlpha;");
            xFile.WriteLine("   FLOAT    AlphaTestValue;");
            xFile.WriteLine("   STRING   AlphaTestFunction;");
            xFile.WriteLine("   Boolean  FinalAlphaWrite;");
            xFile.WriteLine("   FLOAT    FinalAlphaWriteValue;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template EnhancedParameters {");
            xFile.WriteLine("   <99CAD20D-DCC5-4ad4-ADAE-ED3CDE30CC02>");
            xFile.WriteLine("   Boolean  AssumeVerticalNormal;");
            xFile.WriteLine("   Boolean  ZWriteAlpha;");
            xFile.WriteLine("   Boolean  NoZWrite;");
            xFile.WriteLine("   Boolean  VolumeShadow;");
            xFile.WriteLine("   Boolean  NoShadow;");
            xFile.WriteLine("   Boolean  PrelitVertices;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BaseMaterialSpecular {");
            xFile.WriteLine("   <E294ED4E-5C5A-4927-B19A-6A2D445FAF24>");
            xFile.WriteLine("   Boolean  AllowBaseMaterialSpecular;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BaseMaterialSkin {");
            xFile.WriteLine("   <B640F860-9E28-4cab-AD46-CACCE2A418AC>");
            xFile.WriteLine("   Boolean  AllowSkinning;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template DoubleSidedMaterial {");
            xFile.WriteLine("   <B1C6C3B0-DD1A-417b-919A-B04BAD6AE06D>");
            xFile.WriteLine("   Boolean  DoubleSided;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BlendConstantSetting {");
            xFile.WriteLine("   <48EA96C3-588E-451d-B4BB-0C746C8380D9>");
            xFile.WriteLine("   Boolean  BlendConstant;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template ForceTextureAddressWrapSetting {");
            xFile.WriteLine("   <046EE84C-7977-4a11-AA2B-C79FF5391EDD>");
            xFile.WriteLine("   Boolean  ForceTextureAddressWrap;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template ForceTextureAddressClampSetting {");
            xFile.WriteLine("   <DB108D57-A3A8-4b76-8CB0-8379CDDEC074>");
            xFile.WriteLine("   Boolean  ForceTextureAddressClamp;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template NoSpecularBloom {");
            xFile.WriteLine("   <BCE314D2-15DB-4ffd-9F6F-0763B2A4616F>");
            xFile.WriteLine("   Boolean  AllowSpecularBloom;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template EmissiveBloom {");
            xFile.WriteLine("   <5FF8D7A2-30B5-41bc-A891-28A427D78246>");
            xFile.WriteLine("   Boolean  AllowEmissiveBloom;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BlendDiffuseByBaseAlpha {");
            xFile.WriteLine("   <A623FA7C-37CB-4d17-B702-854E0DBDB467>");
            xFile.WriteLine("   Boolean  BlendDiffByBaseAlpha;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template BlendDiffuseByInverseSpecularMapAlpha {");
            xFile.WriteLine("   <DAA68529-1C27-4182-9D97-E631A4759EA7>");
            xFile.WriteLine("   Boolean  BlendDiffuseByInvSpecAlpha;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template NNumberTexture {");
            xFile.WriteLine("   <E49E744A-CDBE-40c1-9C89-4A46BEB44D33>");
            xFile.WriteLine("   Boolean  IsNNumberTexture;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            xFile.WriteLine("template PartData {");
            // PartData holds a byte count followed by raw bytes; WriteAttachedObject fills it with
            // the XML from GetAttachedObjectXMLCode, including the trailing zero.
            xFile.WriteLine("   <79B183BA-7E70-44d1-914A-23B304CA91E5>");
            xFile.WriteLine("   DWORD nByteCount;");
            xFile.WriteLine("   array BYTE XMLData[ nByteCount ];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            // The Header instance carries major 1, minor 0 and flags 1 in the field order of the
            // Header template above.
            xFile.WriteLine("Header {");
            xFile.WriteLine("\t1;");
            xFile.WriteLine("\t0;");
            xFile.WriteLine("\t1;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// Writes out a material
        /// </summary>
        /// <param name="mat">the material</param>
        /// <param name="index">material index</param>
        private void WriteMaterial(Material mat, int index)
        {
            // The texture and the diffuse, emissive and specular colours are fetched once and
            // reused by both the Material block and the FS10Material block below.
            Texture tex = mat.Texture;
            Color col = mat.GetColor(Color.colorType.Diffuse);
            Color emi = mat.GetColor(Color.colorType.Emissive);
            Color spe = mat.GetColor(Color.colorType.Specular);

            // In the non-FSX dialect, double-sidedness and z-bias are carried only in the name
            // prefix, so a material can be written as ds_zbias_2_mat5. The FSX dialect keeps the
            // name plain, and WriteVertices offsets vertices for z-bias instead.
            string matSuffix = string.Empty;
            if (!xFSX && mat.DoubleSided)
                matSuffix += "ds_";
            if (!xFSX && mat.ZBias > 0.0)
                matSuffix += string.Format("zbias_{0}_", mat.ZBias);

            // Opens the Material block that the closing braces at the end of this method close.
            xFile.WriteLine("Material {1}mat{0} {{", index, matSuffix);

            // The diffuse colour fills faceColor with six decimals in invariant culture, including
            // alpha.
            xFile.WriteLine("  {0}; {1}; {2}; {3};;", col.r.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), col.g.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), col.b.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), col.a.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            // The power field of the Material template is written as zero; the real specular power
            // goes into the FS10Material block.
            xFile.WriteLine("  0.000000;");
            // The specular color goes into the slot the Material template declares as
            // specularColor, and the emissive color goes into its emissiveColor slot.
            if (spe != null)
                xFile.WriteLine("  {0}; {1}; {2};;", spe.r.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), spe.g.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), spe.b.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            else
                xFile.WriteLine("  0.000; 0.000; 0.000;;");

            xFile.WriteLine("  {0}; {1}; {2};;", emi.r.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), emi.g.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), emi.b.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));

            // The base texture is written twice, as TextureFileName and as DiffuseTextureFileName,
            // and both pass through ProcessTextureName.
            if (tex != null)
            {
                xFile.WriteLine("  TextureFileName {");
                xFile.WriteLine("     \"{0}\";", ProcessTextureName(tex.FileName));
                xFile.WriteLine("  }");
                xFile.WriteLine("  DiffuseTextureFileName  {");
                xFile.WriteLine("     \"{0}\";", ProcessTextureName(tex.FileName));
                xFile.WriteLine("  }");
                if (tex.HasSubTexture(Texture.TextureType.Emissive))
                {
                    // The emissive map is written as EmissiveTextureFileName for FSX and as
                    // AmbientTextureFileName for the other dialect.
                    if (xFSX)
                        xFile.WriteLine("  EmissiveTextureFileName  {");
                    else
                        xFile.WriteLine("  AmbientTextureFileName  {");
                    xFile.WriteLine("     \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Emissive)));
                    xFile.WriteLine("  }");
                }
                // The reflection map is the only other sub-texture listed in the outer Material
                // block.
                if (tex.HasSubTexture(Texture.TextureType.Reflection))
                {
                    xFile.WriteLine("  ReflectionTextureFileName  {");
                    xFile.WriteLine("     \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Reflection)));
                    xFile.WriteLine("  }");
                }
            }

            xFile.WriteLine("  FS10Material {");   //the reason i implemented flightsim materials was to represent zbias and double sidedness
                                                   //to ensure compatibility with msfs
            xFile.WriteLine("    {0}; {1}; {2}; {3};;", col.r.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), col.g.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), col.b.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), col.a.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            // The specular color fills the template's Specular field, which mirrors the Material
            // block above.
            if (spe != null)
                xFile.WriteLine("    {0}; {1}; {2};;", spe.r.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), spe.g.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), spe.b.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            else
                xFile.WriteLine("    0.000; 0.000; 0.000;;");
            xFile.WriteLine("    {0};", mat.SpecularPower.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));     //specular highlight intensity, must be non-zero 
            // The detail and bump scales share one line and fill the DetailScale and BumpScale
            // fields in order.
            xFile.WriteLine("    {0}; {1};", mat.DetailMapScale.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo), mat.BumpMapScale.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0};", mat.ReflectionScale.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));   //sensitivity to environment exposure
            // In the FS10Material block, every Boolean is written as 1 or 0.
            xFile.WriteLine("    {0};", mat.UseGlobalEnvironmentMap ? 1 : 0);
            xFile.WriteLine("    {0};", mat.BlendEnvironmentByInverseDiffuseAlpha ? 1 : 0);
            xFile.WriteLine("    {0};", mat.BlendEnvironmentBySpecularAlpha ? 1 : 0);
            // The three Fresnel flags map diffuse, specular and reflection onto bFresnelDiffuse,
            // bFresnelSpecular and bFresnelEnvironment.
            xFile.WriteLine("    {0}; {1}; {2};", mat.FresnelDiffuse ? 1 : 0, mat.FresnelSpecular ? 1 : 0, mat.FresnelReflection ? 1 : 0);
            // The precipitation flag, offset flag and offset value fill three consecutive template
            // fields; the offset uses three decimals instead of six.
            xFile.WriteLine("    {0}; {1}; {2};", mat.Precipitation ? 1 : 0, mat.ApplyPrecipitationOffset ? 1 : 0, mat.PrecipitationOffset.ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0};", mat.SpecularMapPowerScale.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            // The blend modes are the two trailing quoted STRING fields. After them only nested
            // blocks follow, which the template's [...] permits.
            xFile.WriteLine("    \"{0}\"; \"{1}\";", mat.SourceBlend, mat.DestinationBlend);
            // Each nested block below instantiates one of the single-field templates declared in
            // WriteHeader.
            xFile.WriteLine("    BlendDiffuseByBaseAlpha  {");
            xFile.WriteLine("      {0};", mat.BlendDiffuseByDiffuseAlpha ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    BlendDiffuseByInverseSpecularMapAlpha  {");
            xFile.WriteLine("      {0};", mat.BlendDiffuseByInverseSpecularAlpha ? 1 : 0);
            xFile.WriteLine("    }");
            // AllowBloom takes the material's specular-bloom flag.
            xFile.WriteLine("    AllowBloom  {");
            xFile.WriteLine("      {0};", mat.AllowSpecularBloom ? 1 : 0);
            xFile.WriteLine("    }");
            // BloomData takes two flags in order: bloom by copying, then bloom modulated by alpha.
            xFile.WriteLine("    BloomData {");
            xFile.WriteLine("      {0};", mat.BloomMaterialByCopying ? 1 : 0);
            xFile.WriteLine("      {0};", mat.BloomMaterialModulatingByAlpha ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    SpecularBloomFloor  {");
            xFile.WriteLine("      {0};", mat.SpecularBloomFloor.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    }");
            xFile.WriteLine("    EmissiveData  {");
            xFile.WriteLine("      \"{0}\";", mat.EmissiveMode); 
            xFile.WriteLine("    }");
            // AlphaData follows its template order: z-test flag, threshold, quoted test function,
            // final-alpha flag, final multiply value.
            xFile.WriteLine("    AlphaData  {");
            xFile.WriteLine("      {0};", mat.ZTestAlpha ? 1 : 0);
            xFile.WriteLine("      {0};", mat.AlphaTestThreshold.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("      \"{0}\";", mat.AlphaTestFunction);
            xFile.WriteLine("      {0};", mat.SetFinalAlphaRender ? 1 : 0);
            xFile.WriteLine("      {0};", mat.AlphaFinalMultiply.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    }");
            xFile.WriteLine("    EnhancedParameters  {");
            xFile.WriteLine("      {0};", mat.AssumeVerticalNormal ? 1 : 0);
            xFile.WriteLine("      {0};", mat.ZWriteAlpha ? 1 : 0);
            xFile.WriteLine("      {0};", mat.NoZWrite ? 1 : 0);
            xFile.WriteLine("      {0};", mat.VolumeShadow ? 1 : 0);
            xFile.WriteLine("      {0};", mat.NoShadow ? 1 : 0);
            xFile.WriteLine("      {0};", mat.PrelitVertices ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    BaseMaterialSkin {");
            xFile.WriteLine("      {0};", mat.SkinnedMesh ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    DoubleSidedMaterial {");
            xFile.WriteLine("      {0};", mat.DoubleSided ? 1 : 0); 
            xFile.WriteLine("    }");
            xFile.WriteLine("    BlendConstantSetting {");
            xFile.WriteLine("      {0};", mat.BlendConstant ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    ForceTextureAddressWrapSetting {");
            xFile.WriteLine("      {0};", mat.ForceTextureWrap ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    ForceTextureAddressClampSetting {");
            xFile.WriteLine("      {0};", mat.ForceTextureClamp ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    BaseMaterialSpecular {");
            // This value is inverted: NoBaseMaterialSpecular true writes 0, and false writes 1.
            xFile.WriteLine("      {0};", mat.NoBaseMaterialSpecular ? 0 : 1);
            xFile.WriteLine("    }");
            xFile.WriteLine("    NoSpecularBloom {");
            xFile.WriteLine("      {0};", mat.NoSpecularBloom ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    EmissiveBloom {");
            xFile.WriteLine("      {0};", mat.AllowEmissiveBloom ? 1 : 0);
            xFile.WriteLine("    }");
            xFile.WriteLine("    AmbientLightScale  {");
            xFile.WriteLine("      {0};", mat.AmbientLightScale.ToString("0.000000", System.Globalization.NumberFormatInfo.InvariantInfo));    //Indoor and outdoor ambient light ratio.
            xFile.WriteLine("    }");

            // Inside FS10Material the texture set is repeated and extended with bump, detail,
            // specular and Fresnel maps, which the outer Material block never lists.
            if (tex != null)
            {
                xFile.WriteLine("    DiffuseTextureFileName  {");
                xFile.WriteLine("     \"{0}\";", ProcessTextureName(tex.FileName));
                xFile.WriteLine("    }");
                if (tex.HasSubTexture(Texture.TextureType.Emissive))
                {
                    xFile.WriteLine("     EmissiveTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Emissive)));
                    xFile.WriteLine("    }");
                }
                if (tex.HasSubTexture(Texture.TextureType.Reflection))
                {
                    xFile.WriteLine("     ReflectionTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Reflection)));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.Bump))
                {
                    xFile.WriteLine("     BumpTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Bump)));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.Detail))
                {
                    xFile.WriteLine("     DetailTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Detail)));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.Specular))
                {
                    xFile.WriteLine("     SpecularTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Specular)));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.Fresnel))
                {
                    xFile.WriteLine("     FresnelTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", ProcessTextureName(tex.GetSubTexture(Texture.TextureType.Fresnel)));
                    xFile.WriteLine("     }");
                }
            }

            // Three closing braces end FS10Material, Material, and the MeshMaterialList opened by
            // WriteMaterialList, so this method must always directly follow WriteMaterialList.
            xFile.WriteLine("  }");
            xFile.WriteLine("}");
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// Returns the texture file name with escaped backslashes.
        /// The path is left out if only the texture name is to be written.
        /// </summary>
        /// <param name="tex">texture</param>
        /// <returns>the texture name as written to the file</returns>
        private static string ProcessTextureName(string tex)
        {
            // Settings are read anew on every call.
            ObjectWriterSetting setting = new ObjectWriterSetting();

            if (setting.OnlyWriteTextureName)
            {
                // With OnlyWriteTextureName the directory is dropped, so textures\wing.dds becomes
                // wing.dds.
                tex = Path.GetFileName(tex);
            }

            // Backslashes are doubled inside the quoted string, turning textures\wing.dds into
            // textures\\wing.dds.
            return tex.Replace("\\", "\\\\");
        }

        /// <summary>
        /// Writes out a material list
        /// </summary>
        /// <param name="p">The model part</param>
        private void WriteMaterialList(ModelPart p)
        {
            xFile.WriteLine("MeshMaterialList {");
            // Each mesh uses exactly one material, so every face index below is 0.
            xFile.WriteLine("1;");
            List<int[]> indices = p.IndexList;
            // The face count repeats the one WriteFaces wrote, so both lists cover the same
            // triangles.
            xFile.WriteLine("{0};", indices.Count);
            for (int i = 0; i < indices.Count; i++)
            {
                // The last entry ends with ; and the others with a comma. The block is left open
                // so WriteMaterial can add the material and close it.
                if (i == indices.Count - 1)
                    xFile.WriteLine("0;");
                else
                    xFile.WriteLine("0,");
            }
        }

        /// <summary>
        /// Writes out a model part
        /// </summary>
        /// <param name="p">The model part</param>
        /// <param name="index">Index of the model part</param>
        private void WriteModelPart(ModelPart p, int index)
        {
            // A part still marked EmptyLOD writes nothing, not even an empty mesh. In the FSX
            // dialect Write has already cleared the flag after adding a placeholder triangle.
            if (!p.EmptyLOD)
            {
                // The mesh is named after the frame number, for example Part3, and its material
                // becomes mat3, because the same index is passed to WriteMaterial.
                xFile.WriteLine("Mesh Part{0} {{", index);
                
                WriteVertices(p);
                WriteFaces(p);
                // Without a material neither the material list nor texture coordinates are
                // written, so the mesh holds only vertices, faces and normals.
                if (p.Material != null)
                {
                    WriteMaterialList(p);
                    WriteMaterial(p.Material, index);
                }
                WriteNormals(p);
                if (p.Material != null)
                {
                    // Texture coordinates are written only when the material has textures, after
                    // the normals.
                    if (p.Material.HasTextures())
                        WriteTextureCoordinates(p);
                }
                xFile.WriteLine("}");
                xFile.WriteLine("");
            }
        }

        /// <summary>
        /// Writes out the model part normals
        /// </summary>
        /// <param name="p">The model part</param>
        private void WriteNormals(ModelPart p)
        {
            xFile.WriteLine("MeshNormals {");
            // There is one normal per vertex, enumerated in the same VertexList order as
            // WriteVertices, so normal n belongs to vertex n.
            Dictionary<Vertex, int> vertices = p.VertexList;
            xFile.WriteLine("{0};", vertices.Count);
            int i = 0;
            foreach (KeyValuePair<Vertex, int> vPair in vertices)
            {
                Vertex v = vPair.Key;
                if (i == vertices.Count - 1)
                    xFile.WriteLine("{0}; {1}; {2};;", v.Normal.x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), v.Normal.y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), v.Normal.z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                else
                    xFile.WriteLine("{0}; {1}; {2};,", v.Normal.x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), v.Normal.y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), v.Normal.z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                i++;
            }
            xFile.WriteLine("");
            // The face normal indices repeat the reversed triangle indices from WriteFaces, so
            // each corner of a face uses the normal of its own vertex.
            List<int[]> indices = p.IndexList;
            xFile.WriteLine("{0};", indices.Count);
            for (int i2 = 0; i2 < indices.Count; i2++)
            {
                int[] ind = indices[i2];
                if (i2 == indices.Count - 1)
                    xFile.WriteLine("3; {0}, {1}, {2};;", ind[2], ind[1], ind[0]);
                else
                    xFile.WriteLine("3; {0}, {1}, {2};,", ind[2], ind[1], ind[0]);
            }
            // Closes MeshNormals, which sits inside the open Mesh block.
            xFile.WriteLine("}");
        }

        /// <summary>
        /// Writes out the model part texture coordinates
        /// </summary>
        /// <param name="p">The model part</param>
        private void WriteTextureCoordinates(ModelPart p)
        {
            xFile.WriteLine("MeshTextureCoords {");
            // The coordinates follow the same VertexList order as WriteVertices, one pair per
            // vertex.
            Dictionary<Vertex, int> vertices = p.VertexList;
            xFile.WriteLine("{0};", vertices.Count);
            int i = 0;
            foreach (KeyValuePair<Vertex, int> vPair in vertices)
            {
                Vertex v = vPair.Key;
                // V is flipped while u passes through unchanged, so a stored y of 0.25 is written
                // as 0.75.
                if (i == vertices.Count - 1)
                    xFile.WriteLine("{0}; {1};;", v.TexCoor.x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), (1 - v.TexCoor.y).ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                else
                    xFile.WriteLine("{0}; {1};,", v.TexCoor.x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), (1 - v.TexCoor.y).ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                i++;
            }
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// Writes out the model part vertices
        /// </summary>
        /// <param name="p">The model part</param>
        private void WriteVertices(ModelPart p)
        {
            // Settings are read for ZBiasOffset, which scales the z-bias push below.
            ObjectWriterSetting setting = new ObjectWriterSetting();

            Dictionary<Vertex, int> vertices = p.VertexList;
            // The vertex count fills nVertices, followed by the vertex array in VertexList
            // enumeration order.
            xFile.WriteLine("{0};", vertices.Count);
            int i = 0;
            foreach (KeyValuePair<Vertex, int> vPair in vertices)
            {
                Vertex v = vPair.Key;
                double x = v.Coor.x;
                double y = v.Coor.y;
                double z = v.Coor.z;
                // In the FSX dialect, a positive z-bias moves each vertex along its normal by
                // ZBias times the configured ZBiasOffset. With ZBias 2, an offset setting of 0.01
                // and normal (0,0,1), z grows by 0.02. The other dialect puts z-bias in the
                // material name instead.
                if(p.Material != null && p.Material.ZBias > 0.0 && xFSX)
                {
                    x += p.Material.ZBias * setting.ZBiasOffset * v.Normal.x;
                    y += p.Material.ZBias * setting.ZBiasOffset * v.Normal.y;
                    z += p.Material.ZBias * setting.ZBiasOffset * v.Normal.z;
                }
                // The last vertex ends with ;; and every other vertex with ;, as X text arrays
                // require.
                if (i == vertices.Count - 1)
                    xFile.WriteLine("{0}; {1}; {2};;", x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                else
                    xFile.WriteLine("{0}; {1}; {2};,", x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo), z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                i++;
            }
            xFile.WriteLine("");
        }
    }
}
