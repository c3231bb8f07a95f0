/*
 * Writes an ObjectModel as a text DirectX .x file and, when needed, an XML .xanim animation
 * library beside it. Write drives the whole export. It resets the per-call collections, patches
 * empty LOD parts when xFSX is set, emits the template header and the GuidToName block, then walks
 * the scene graph depth first through WriteSceneGraphNode. That walk numbers and names every frame
 * and passes meshes to WriteModelPart and attach points to WriteAttachPoint. All helpers append to
 * the shared xFile writer and depend on call order, because some of them leave a block open for
 * the next helper to close. Animations found during the walk go into shared lists that later feed
 * either an in-file AnimationSet or WriteXANIMFile.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using ObjectModel3D;
using TextureObject;
using EvviRex;


namespace EvviRex
{
    /// <summary>
    /// Class grouping all functions that are used to write an X file.
    /// </summary>
    public class XWriter : IObjectWriter
    {
        /// <summary>
        /// Delegate for log listeners; RaiseLogEvent builds each EventLogArgs from the text, a
        /// fixed source name, the current time and the level.
        /// </summary>
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        /// <summary>
        /// Backing multicast delegate for OnLogMessage; it is null while nobody is subscribed,
        /// which RaiseLogEvent checks before invoking.
        /// </summary>
        private EventLogMessageHandler logMessageHandler;
        /// <summary>
        /// Custom accessors run the delegate combine and remove under a lock on this instance, so
        /// two threads subscribing at once cannot lose one of the handlers.
        /// </summary>
        public event EventLogMessageHandler OnLogMessage
        {
            add
            {
                lock(this) { logMessageHandler += value; }
            }
            remove
            {
                lock(this) { logMessageHandler -= value; }
            }
        }

        /// <summary>
        /// Delegate for progress listeners; Write only ever reports 0.0 at the start and 1.0 at the
        /// end of an export.
        /// </summary>
        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
        /// <summary>
        /// Backing delegate for OnProgressMessage; it stays null when there are no subscribers.
        /// </summary>
        private ProgressMessageHandler progressMessageHandler;
        /// <summary>
        /// Uses the same locking scheme as OnLogMessage.
        /// </summary>
        public event ProgressMessageHandler OnProgressMessage
        {
            add
            {
                lock(this) { progressMessageHandler += value; }
            }
            remove
            {
                lock(this) { progressMessageHandler -= value; }
            }
        }

        /// <summary>
        /// Writer for the .x file of the export in progress. Every Write* helper appends to it, so
        /// they can only run between its creation in Write and its Close.
        /// </summary>
        StreamWriter xFile;
        /// <summary>
        /// Writer for the .xanim file; it is opened and closed entirely inside WriteXANIMFile.
        /// </summary>
        StreamWriter xanimFile;

        /// <summary>
        /// Cache of the parsed modeldef XML. ModelDefFindName loads it on the first lookup, and
        /// WriteXANIMFile clears it at its end, so each export reads the file anew.
        /// </summary>
        XmlDocument modelDefXML;
        XmlElement modelDefRoot;

        /// <summary>
        /// Full path of the .x file being written. getAttachedObjectXMLCode takes its directory to
        /// place light effect files, and Write derives the .xanim path from it.
        /// </summary>
        private string xFileName;
        /// <summary>
        /// Target switch. When true (the default), all LOD geometry is kept, empty LOD parts are
        /// patched, frame names get an _LOD_ suffix and animation goes to .xanim. When false,
        /// geometry is limited to the highest LOD and animation is written as an in-file
        /// AnimationSet.
        /// </summary>
        private bool xFSX;
        /// <summary>
        /// Maps each collected animation to the AnimLinkName of its node ("node" plus the frame
        /// number padded to two digits). Its key set also marks which animations have already been
        /// collected.
        /// </summary>
        Dictionary<Animation, string> dictAnimLinkName;
        /// <summary>
        /// Distinct animation streams, in the order they are first met during the scene walk; each
        /// becomes one Anim element in the .xanim file.
        /// </summary>
        List<AnimationStream> listAnimStream;
        /// <summary>
        /// Collected animations in discovery order; WriteXANIMFile scans this list once per stream
        /// to find that stream's members.
        /// </summary>
        List<Animation> listAnim;
        /// <summary>
        /// Depth-first frame number of each node, assigned when WriteSceneGraphNode enters it;
        /// WriteAnimation reads it back afterwards.
        /// </summary>
        Dictionary<SceneGraphNode, int> frameNumDict;
        /// <summary>
        /// Frame name written for each node, reused by WriteAnimation to reference the frame it
        /// animates.
        /// </summary>
        Dictionary<SceneGraphNode, string> frameNameDict;
        /// <summary>
        /// Highest LOD of the model, captured once per Write; when xFSX is false, only nodes at
        /// this LOD or with LOD -1 get geometry.
        /// </summary>
        private int highestLOD;

        /// <summary>
        /// Constructor, sets the output to FSX.
        /// </summary>
        public XWriter()
        {
            xFSX = true;
        }
        /// <summary>
        /// Constructor, allows to set what target FS.
        /// </summary>
        /// <param name="FSX">Is the output an FSX file, false for FS2004</param>
        public XWriter(bool FSX)
        {
            xFSX = FSX;
        }

        /// <summary>
        /// Returns the name of the modeldef Animation element whose guid attribute, upper-cased,
        /// equals GUID. Only the attribute side is converted, so callers pass an upper-cased GUID.
        /// The result is null when no element matches and the empty string when the modeldef file
        /// cannot be found.
        /// </summary>
        private string ModelDefFindName(string GUID)
        {
            // Settings are read on each call, so while nothing is cached a changed ModelDefPath
            // takes effect on the next lookup.
            ObjectWriterSetting set = new ObjectWriterSetting();
            if (modelDefXML == null)
            {
                // A missing file is not remembered, so every lookup during one export logs the
                // same error again and returns the empty string.
                if (!File.Exists(set.ModelDefPath))
                {
                    RaiseLogEvent("Failed to locate modeldef.xml file, please update the path in the options", EventLogArgs.EventLogLevel.Error);
                    return "";
                }
                else
                {
                    // The parsed document stays in modelDefXML, so later lookups in the same
                    // export go straight to the search.
                    modelDefXML = new XmlDocument();
                    modelDefXML.Load(set.ModelDefPath);
                    modelDefRoot = modelDefXML.DocumentElement;
                }
            }
            // Only direct Animation children of the root element are searched, and the first match
            // wins. Each of them is expected to carry both a guid and a name attribute.
            foreach (XmlNode node in modelDefRoot.SelectNodes("Animation"))
            {
                if (node.Attributes.GetNamedItem("guid").Value.ToUpper() == GUID)
                {
                    return node.Attributes.GetNamedItem("name").Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Generate the XML attachdata object for an attached object
        /// </summary>
        /// <param name="ao">The attached object</param>
        /// <param name="index">Index in the overall object, used to generate an unique name</param>
        private string getAttachedObjectXMLCode(AttachedObject ao, int index)
        {
            // Builds the XML that WriteAttachPoint stores in PartData. The first matching type
            // test decides the content: an effect, a library object, a light (which also writes an
            // .fx file), a platform (no XML at all), or otherwise a bare attach point. In every
            // branch the attach point name is AttachPointName when it is non-empty, else
            // "attachpoint" plus index; index 4 gives attachpoint4.
            StringWriter writer = new StringWriter();
            if (ao is AttachedEffect)
            {
                AttachedEffect fx = ao as AttachedEffect;
                // Effects are referenced by EffectName without directory or extension, so
                // effects\fx_smoke.fx becomes fx_smoke, and EffectParameters is inserted as
                // stored.
                if (fx.AttachPointName != null && fx.AttachPointName.Length > 0)
                {
                    // The whole document is one line without line breaks. Its declaration names
                    // ISO-8859-1, which fits the one-byte-per-character encoding WriteAttachPoint
                    // applies.
                    writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                        "<FSMakeMdlData version=\"9.0\">" +
                        " <Attachpoint name=\"{0}\">" +
                        "<AttachedObject>" +
                          "<Effect effectName=\"{1}\" effectParams=\"{2}\"/> " +
                        "</AttachedObject> " +
                        "</Attachpoint>" +
                        "</FSMakeMdlData>",
                        fx.AttachPointName,
                        Path.GetFileNameWithoutExtension(fx.EffectName),
                        fx.EffectParameters);
                }
                else
                {
                    // Unnamed effects get the generated attachpoint name, so the index must be
                    // unique among attach points for the names to differ.
                    writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                        "<FSMakeMdlData version=\"9.0\">" +
                        " <Attachpoint name=\"attachpoint{0}\">" +
                        "<AttachedObject>" +
                        "<Effect effectName=\"{1}\" effectParams=\"{2}\"/> " +
                        "</AttachedObject> " +
                        "</Attachpoint>" +
                        "</FSMakeMdlData>",
                        index,
                        Path.GetFileNameWithoutExtension(fx.EffectName),
                        fx.EffectParameters);
                }
            }
            else
            {
                // Library objects are referenced by the default string form of their GUID plus a
                // scale factor written with the current culture's number format.
                if (ao is AttachedLibraryObject)
                {
                    AttachedLibraryObject lo = ao as AttachedLibraryObject;
                    if (lo.AttachPointName != null && lo.AttachPointName.Length > 0)
                    {
                        // This is the same envelope as the effect case, with a LibraryObject
                        // element in place of Effect.
                        writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                        "<FSMakeMdlData version=\"9.0\">" +
                        " <Attachpoint name=\"{0}\">" +
                        "<AttachedObject>" +
                        "<LibraryObject name=\"{1}\" scale=\"{2}\"/> " +
                        "</AttachedObject> " +
                        "</Attachpoint>" +
                        "</FSMakeMdlData>",
                        lo.AttachPointName,
                        lo.GUID.ToString(),
                        lo.Scale);
                    }
                    else
                    {
                        writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                        "<FSMakeMdlData version=\"9.0\">" +
                        " <Attachpoint name=\"attachpoint{0}\">" +
                        "<AttachedObject>" +
                        "<LibraryObject name=\"{1}\" scale=\"{2}\"/> " +
                        "</AttachedObject> " +
                        "</Attachpoint>" +
                        "</FSMakeMdlData>",
                        index,
                        lo.GUID.ToString(),
                        lo.Scale);
                    }
                }
                else
                {
                    if (ao is AttachedLight)
                    {
                        AttachedLight lights = ao as AttachedLight;
                        byte red, green, blue;
                        // Each colour channel, expected in the range 0 to 1, is scaled to 0 to 255
                        // and truncated by the byte cast; r=1, g=0.5, b=0 gives 255, 127, 0.
                        red = (byte)(lights.Color.r * 255);
                        green = (byte)(lights.Color.g * 255);
                        blue = (byte)(lights.Color.b * 255);

                        // The effect name encodes the colour as six upper-case hex digits, so the
                        // example gives fx_lightFF7F00. Lights of the same colour therefore share
                        // one name and one file.
                        string FXName = "fx_light" + ((byte)red).ToString("X2") + ((byte)green).ToString("X2") + ((byte)blue).ToString("X2");
                        // The .fx file is placed in the directory of the .x file, so Write must
                        // have set xFileName before any attach point is written.
                        string effectFile = Path.GetDirectoryName(xFileName) + "\\" + FXName + ".fx";
                        if (lights.AttachPointName != null && lights.AttachPointName.Length > 0)
                        {
                            // The light effect is referenced by FXName alone, with empty
                            // parameters.
                            writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                            "<FSMakeMdlData version=\"9.0\">" +
                            "<Attachpoint name=\"{0}\">" +
                            "<AttachedObject>" +
                            "<Effect effectName=\"{1}\" effectParams=\"\"/>" +
                            "</AttachedObject>" +
                        "</Attachpoint>" +
                            "</FSMakeMdlData>",
                            lights.AttachPointName,
                            FXName);
                        }
                        else
                        {
                            writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                            "<FSMakeMdlData version=\"9.0\">" +
                            "<Attachpoint name=\"attachpoint{0}\">" +
                            "<AttachedObject>" +
                            "<Effect effectName=\"{1}\" effectParams=\"\"/>" +
                            "</AttachedObject>" +
                        "</Attachpoint>" +
                            "</FSMakeMdlData>",
                            index,
                            FXName);
                        }

                        // The effect file is written after the XML is built, once per light attach
                        // point; a second light of the same colour writes the same path again.
                        FXWriter.writeLightFX(effectFile, lights.Color);

                    }
                    else
                    {
                        // Platform attachments produce no XML, so the method returns an empty
                        // string and WriteAttachPoint stores only the terminating zero byte.
                        if (ao is AttachedPlatform)
                        {
                        }
                        else
                        {
                            //empty attachpoint
                            if (ao.AttachPointName != null && ao.AttachPointName.Length > 0)
                            {
                                // Any other attached object still gets an Attachpoint element,
                                // just without an AttachedObject child.
                                writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                "<FSMakeMdlData version=\"9.0\">" +
                                "<Attachpoint name=\"{0}\">" +
                                "</Attachpoint>" +
                                "</FSMakeMdlData>",
                                ao.AttachPointName);
                            }
                            else
                            {
                                writer.Write("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>" +
                                "<FSMakeMdlData version=\"9.0\">" +
                                "<Attachpoint name=\"attachpoint{0}\">" +
                                "</Attachpoint>" +
                                "</FSMakeMdlData>",
                                index);
                            }
                        }
                    }
                }
            }


            // Returns an empty string for platforms and one complete XML document otherwise.
            return writer.ToString();
        }


        #region IObjectWriter Members
        /// <summary>
        /// returns the filetypes discription
        /// </summary>
        /// <returns>file type discription</returns>
        public string[] GetDescription()
        {
            // Holds a single description entry, at index 0.
            string[] description = new string[1];
            description[0] = "FSX object X file";
            return description;
        }
        /// <summary>
        /// returns a string showing the filetypes extension
        /// </summary>
        /// <returns>file extension</returns>
        public string[] GetExtension()
        {
            // Holds a single extension entry, "X", without a leading dot.
            string[] extension = new string[1];
            extension[0] = "X";
            return extension;
        }

        /// <summary>
        /// Validates the objectModel of being a legal X FSX object.
        /// </summary>
        /// <param name="objectModel">ObjectModel that needs to be checked.</param>
        /// <returns>The return value contains true if the objectModel is valid, 
        /// the status false if invalid.</returns>
        public bool Validate(ObjectModel objectModel)
        {
            // No checks are made; every model passed in is reported as valid.
            return true;
        }

        /// <summary>
        /// Raise an event for the attached methods
        /// </summary>
        private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            // The source is always "XWriter", and the timestamp is the local time when the event
            // is raised.
            EventLogArgs args = new EventLogArgs(message, "XWriter", DateTime.Now, level);
            // Without subscribers, the message is built and then dropped.
            if (logMessageHandler != null)
                logMessageHandler(args);
        }

        /// <summary>
        /// Raise an event for the attached methods
        /// </summary>
        /// <param name="p">The current progress.</param>
        private void RaiseProgressEvent(double p)
        {
            // The progress value is passed on unchanged.
            ProgressArgs args = new ProgressArgs(p);
            if (progressMessageHandler != null)
                progressMessageHandler(args);
        }

        /// <summary>
        /// Records an animation once. The first call for an animation fixes its link name; later
        /// calls with the same animation are ignored, even with a different partName.
        /// </summary>
        private void AddAnimation(Animation anim, string partName)
        {
            if(!dictAnimLinkName.ContainsKey(anim))
            {
                dictAnimLinkName.Add(anim, partName);
                listAnim.Add(anim);
                // A stream is added only if no earlier animation brought it in, so listAnimStream
                // keeps its first-seen order without duplicates.
                if (!listAnimStream.Contains(anim.AnimationStream))
                    listAnimStream.Add(anim.AnimationStream);
            }
        }

        /// <summary>
        /// Writes the given ObjectModel to a X file.
        /// </summary>
        /// <param name="fileName">Filename of the file that is to be written</param>
        /// <param name="objectModel">ObjectModel that is written to a X file</param>
        public void Write(string fileName, ObjectModel objectModel)
        {
            // Settings are read once here for the DrawcallBatching test at the end of the export.
            ObjectWriterSetting setting = new ObjectWriterSetting();
            RaiseLogEvent("Starting writing of file " + fileName, EventLogArgs.EventLogLevel.Info);
            RaiseProgressEvent(0.0);
            // The output always gets the .x extension next to the given name, so models\plane.mdl
            // gives models\plane.x. The separator is a literal backslash.
            xFileName = Path.GetDirectoryName(fileName)+"\\"+Path.GetFileNameWithoutExtension(fileName)+".x";
            // Passing false as the append argument truncates an existing file instead of appending
            // to it.
            xFile = new StreamWriter(xFileName, false);
            // All per-export collections are recreated on every Write, so one XWriter can export
            // several models in turn without leftovers. They must exist before WriteSceneGraphNode
            // runs.
            dictAnimLinkName = new Dictionary<Animation, string>();
            listAnimStream = new List<AnimationStream>();
            listAnim = new List<Animation>();
            frameNumDict = new Dictionary<SceneGraphNode, int>();
            frameNameDict = new Dictionary<SceneGraphNode,string>();
            // Read before the walk, because WriteSceneGraphNode compares each node's LOD with it.
            highestLOD = objectModel.GetHighestLOD();

            if (xFSX)
            {
                //give empty LOD parts a small dummy triangle
                foreach (ModelPart mp in objectModel.ModelPartList)
                {
                    // The patch triangle has corners (0,0,0), (0.01,0,0) and (0.01,0.01,0), each
                    // with a +z normal, and it takes the model's first material, so MaterialList
                    // must hold at least one entry.
                    if (mp.EmptyLOD)
                    {
                        Triangle t = new Triangle();
                        t.Vertices[0] = new Vertex(0, 0, 0);
                        t.Vertices[0].normal = new Vector3d(0, 0, 1);
                        t.Vertices[1] = new Vertex(0.01, 0, 0);
                        t.Vertices[1].normal = new Vector3d(0, 0, 1);
                        t.Vertices[2] = new Vertex(0.01, 0.01, 0);
                        t.Vertices[2].normal = new Vector3d(0, 0, 1);
                        mp.TriangleList.Add(t);
                        mp.Material = objectModel.MaterialList[0];
                        // Clearing EmptyLOD makes WriteModelPart emit the part. This change, the
                        // added triangle and the material assignment all stay in the caller's
                        // model after the export.
                        mp.EmptyLOD = false;
                    }
                }
            }
            // The order matters: templates and the Header object come first, then GuidToName, then
            // the single root frame that contains the whole scene graph.
            WriteHeader();
            WriteGUIDandFriendlyName(objectModel);
            // The masterfrm matrix is the identity with its second and third rows exchanged, which
            // swaps the y and z axes for every frame written inside it.
            xFile.WriteLine("Frame masterfrm {");
            xFile.WriteLine("FrameTransformMatrix {");
            xFile.WriteLine("   1.0, 0.0, 0.0, 0.0,");
            xFile.WriteLine("   0.0, 0.0, 1.0, 0.0,");
            xFile.WriteLine("   0.0, 1.0, 0.0, 0.0,");
            xFile.WriteLine("   0.0, 0.0, 0.0, 1.0;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            // Numbers and names every node and collects animations. It must run before
            // WriteAnimation and WriteXANIMFile, which read frameNumDict, frameNameDict and the
            // animation lists it fills.
            WriteSceneGraphNode(objectModel.RootNode);
            

            // Closes masterfrm; the AnimationSet below sits at top level beside it.
            xFile.WriteLine("}");
            // The in-file AnimationSet is written only when xFSX is false; with xFSX the same
            // animations go to the .xanim file instead.
            if (!xFSX && objectModel.HasAnimation())
            {
                xFile.WriteLine("AnimationSet {");
                WriteAnimation(objectModel.RootNode);
                xFile.WriteLine("}");
                
            }
            // The .x writer is closed before the .xanim step, which uses its own writer.
            xFile.Close();
            // The .xanim file is written when xFSX is set and at least one animation was
            // collected, or for either target when the model has more than one LOD and
            // DrawcallBatching is off. In the second case listAnimStream can be empty, which
            // yields an AnimLib with no Anim elements.
            if ((xFSX && dictAnimLinkName.Count > 0) || (objectModel.GetNumberOfLODs() > 1 && !setting.DrawcallBatching))
                 WriteXANIMFile(Path.ChangeExtension(xFileName, "xanim"));

            RaiseLogEvent("Finished writing of file " + fileName, EventLogArgs.EventLogLevel.Info);
            RaiseProgressEvent(1.0);
        }

        /// <summary>
        /// Walks the graph depth first in the same order as WriteSceneGraphNode. Each animated node
        /// gets one Animation object that names its frame in braces, for example {frm-tick18_5},
        /// followed by one AnimationKey per animation on the node.
        /// </summary>
        private void WriteAnimation(SceneGraphNode node)
        {
            if (node.HasAnimation())
            {
                // The translation of the node's transformation is passed as offset and added to
                // every position key in WriteAnimationKey.
                Transformation mat = node.GetTransformation(true);
                // The frame number must already be in frameNumDict; a node that
                // WriteSceneGraphNode never visited makes the lookup throw KeyNotFoundException.
                // Frame 5 gives anim-tick18_5.
                xFile.WriteLine("Animation anim-tick18_{0} {{", frameNumDict[node].ToString()); 
                xFile.WriteLine("{{{0}}}", frameNameDict[node]);
                foreach (Animation an in node.GetAnimations())
                {
                    WriteAnimationKey(an, mat.GetTranslation());
                }
                xFile.WriteLine("}");
            }
            // Children are visited even when the node itself has no animation, because an animated
            // node can sit under a static one.
            foreach (SceneGraphNode child in node.Children)
            {
                WriteAnimation(child);
            }
        }

        /// <summary>
        /// Writes one AnimationKey block. The key type comes from the first key only: 0 (rotation
        /// quaternion) for Quaternion and 2 (position) otherwise. The key list therefore must not
        /// be empty, and all keys of one animation are treated as that type for the header.
        /// </summary>
        private void WriteAnimationKey(Animation an, Vector3d offset)
        {
            xFile.WriteLine("AnimationKey {");
            xFile.WriteLine("{0};", (an.Keys[0].Type == AnimationKey.KeyType.Quaternion ? 0 : 2));
            xFile.WriteLine("{0};", an.Keys.Count);
            // Each key writes its time truncated to an integer (12.7 becomes 12), a value count (4
            // for quaternions, 3 for positions), and its values with five decimals in the
            // invariant culture.
            foreach (AnimationKey key in an.Keys)
            {
                if (key.Type == AnimationKey.KeyType.Quaternion)
                {
                    // The last key ends the array with an extra semicolon and every other key ends
                    // with a comma. Quaternion components are written in the order w, x, y, z.
                    if (key==an.Keys[an.Keys.Count-1])
                        xFile.WriteLine("{0}; 4; {1}; {2}; {3}; {4};;", 
                            (int)(key.Time), 
                            key.qw.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            key.qx.ToString("0.00000", NumberFormatInfo.InvariantInfo),
                            key.qy.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            key.qz.ToString("0.00000", NumberFormatInfo.InvariantInfo));
                    else
                        xFile.WriteLine("{0}; 4; {1}; {2}; {3}; {4};,", 
                            (int)(key.Time), 
                            key.qw.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            key.qx.ToString("0.00000", NumberFormatInfo.InvariantInfo),
                            key.qy.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            key.qz.ToString("0.00000", NumberFormatInfo.InvariantInfo));
                }
                else
                {
                    // Position keys are shifted by offset; tx=1 with offset.x=2 writes 3.00000.
                    double x = key.tx+offset.x;
                    double y = key.ty+offset.y;
                    double z = key.tz+offset.z;
                    // The last key is found by comparing it with the final list entry; its line
                    // ends in ";;;", closing the vector, the key and the array.
                    if (key == an.Keys[an.Keys.Count - 1])
                        xFile.WriteLine("{0}; 3; {1}; {2}; {3};;;", 
                            (int)(key.Time),
                            x.ToString("0.00000",NumberFormatInfo.InvariantInfo), 
                            y.ToString("0.00000",NumberFormatInfo.InvariantInfo),
                            z.ToString("0.00000", NumberFormatInfo.InvariantInfo));
                    else
                        xFile.WriteLine("{0}; 3; {1}; {2}; {3};;,", 
                            (int)(key.Time),
                            x.ToString("0.00000",NumberFormatInfo.InvariantInfo), 
                            y.ToString("0.00000",NumberFormatInfo.InvariantInfo),
                            z.ToString("0.00000", NumberFormatInfo.InvariantInfo));
                }
            }
            // Closes the AnimationKey block that was opened at the top of this method.
            xFile.WriteLine("}");
        }
        private void WriteXANIMFile(string fileName)
        {
            // Builds an AnimLib XML file with one Anim per distinct stream, each holding one
            // AnimStream per collected animation of that stream with its keyframes. An existing
            // file is overwritten.
            xanimFile = new StreamWriter(fileName, false);
            xanimFile.WriteLine("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>");
            xanimFile.WriteLine("<AnimLib version=\"9.1\">");
            foreach (AnimationStream stream in listAnimStream)
            {
                // A stream's length is the longest of its animations, so lengths 2.5 and 4 give
                // 4.000. A stream with no matching animation would stay at 0.
                double length = 0;
                foreach (Animation anim in listAnim)
                {
                    if (anim.AnimationStream == stream)
                        length = Math.Max(length, anim.GetLength());
                }
                // The name comes from the modeldef lookup on the upper-cased GUID. It is left
                // empty when the GUID is not listed or the modeldef file is missing, because
                // String.Format writes null as nothing. Type and TypeParam are written through
                // their ToString, and typeParam2 is always empty.
                xanimFile.WriteLine("  <Anim name=\"{0}\" guid=\"{1}\" length=\"{2}\" type=\"{3}\" typeParam=\"{4}\" typeParam2=\"\">",
                    ModelDefFindName(stream.GUID.ToString().ToUpper()),
                    stream.GUID,
                    length.ToString("0.000", NumberFormatInfo.InvariantInfo),
                    stream.Type,
                    stream.TypeParam);
                foreach (Animation anim in listAnim)
                {
                    if (anim.AnimationStream == stream)
                    {
                        // Name and id follow the type of the first key: Position gives "Position"
                        // and id 2, anything else gives "Rotation" and id 0, matching the keyType
                        // numbers in WriteAnimationKey. partName is the link name stored by
                        // AddAnimation, which ties the stream to the AnimLinkName written in the
                        // node's frame.
                        xanimFile.WriteLine("    <AnimStream name=\"{0}\" id=\"{1}\" partName=\"{2}\" length=\"{3}\">", 
                            anim.Keys[0].Type == AnimationKey.KeyType.Position? "Position" : "Rotation",
                            anim.Keys[0].Type == AnimationKey.KeyType.Position? 2 : 0,
                            dictAnimLinkName[anim],
                            anim.GetLength().ToString("0.000", NumberFormatInfo.InvariantInfo));
                        foreach (AnimationKey key in anim.Keys)
                        {
                            // Each keyframe writes its time with three decimals, the name of its
                            // key type, and four Data values with six decimals separated by
                            // semicolons, so Data must hold at least four entries.
                            xanimFile.WriteLine("      <Keyframe time=\"{0}\" type=\"{1}\" data=\"{2};{3};{4};{5}\"/>",
                            key.Time.ToString("0.000", NumberFormatInfo.InvariantInfo),
                            key.Type,
                            key.Data[0].ToString("0.000000", NumberFormatInfo.InvariantInfo),
                            key.Data[1].ToString("0.000000", NumberFormatInfo.InvariantInfo),
                            key.Data[2].ToString("0.000000", NumberFormatInfo.InvariantInfo),
                            key.Data[3].ToString("0.000000", NumberFormatInfo.InvariantInfo));
                        }
                        xanimFile.WriteLine("    </AnimStream>");
                    }
                }
                // Streams are closed in the same order they were opened, giving one Anim element
                // per entry of listAnimStream.
                xanimFile.WriteLine("  </Anim>");
            }
            xanimFile.WriteLine("</AnimLib>");
            xanimFile.Close();
            // Dropping the cache makes the next export reload modeldef.xml, so edits to it or a
            // new path are picked up.
            modelDefRoot = null;
            modelDefXML = null;
        }

        /// <summary>
        /// Writes one Frame for node and recurses into the children inside it, so the frame nesting
        /// mirrors the scene graph.
        /// </summary>
        private void WriteSceneGraphNode(SceneGraphNode node)
        {
            // Numbers are assigned in depth-first pre-order from the current dictionary size: the
            // root gets 0, its first child 1, that child's first child 2, and the root's second
            // child 3. Visiting the same node twice would make Add throw, so the graph must be a
            // tree.
            frameNumDict.Add(node, frameNumDict.Count);
            // With xFSX, frame 3 at LOD 100 becomes frm3_LOD_100 and a node with LOD -1 stays
            // frm3. Without xFSX, animated frame 5 becomes frm-tick18_5, matching the
            // anim-tick18_5 object written by WriteAnimation.
            string name = "frm";
            if (!xFSX && node.HasAnimation())
                name += "-tick18_";
            name += frameNumDict[node].ToString();
            if (xFSX && node.LOD != -1)
                name += "_LOD_" + node.LOD.ToString();
            // The name is stored so that WriteAnimation can reference this frame later.
            frameNameDict.Add(node, name);
            xFile.WriteLine("Frame " + name + " {");
            // The matrix is written transposed relative to Data's first index: output row c lists
            // Data[0..3, c], and the last row closes with ";;". Values are rounded to three
            // decimals in the invariant culture.
            Matrix mat = node.GetTransformation(true).Matrix;
            xFile.WriteLine("FrameTransformMatrix {");
            xFile.WriteLine("   {0}, {1}, {2}, {3},",
                mat.Data[0,0].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[1,0].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[2,0].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[3,0].ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("   {0}, {1}, {2}, {3},",
                mat.Data[0, 1].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[1, 1].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[2, 1].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[3, 1].ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("   {0}, {1}, {2}, {3},",
                mat.Data[0, 2].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[1, 2].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[2, 2].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[3, 2].ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("   {0}, {1}, {2}, {3};;",
                mat.Data[0, 3].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[1, 3].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[2, 3].ToString("0.000", NumberFormatInfo.InvariantInfo),
                mat.Data[3, 3].ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("}");
            xFile.WriteLine("");

            if (node.HasAnimation())
            {
                // Animated nodes get an AnimLinkName child such as node07 for frame 7. The "00"
                // format pads to two digits only, so frame 123 gives node123.
                string animPartName = "node" + frameNumDict[node].ToString("00");
                xFile.WriteLine("AnimLinkName {");
                xFile.WriteLine("\"{0}\";", animPartName);
                xFile.WriteLine("}");
                xFile.WriteLine("");
                // Animations are collected for either target; later, the lists are read only by
                // the AnimationSet step for one target and by WriteXANIMFile for the other.
                foreach (Animation anim in node.GetAnimations())
                {

                    AddAnimation(anim, animPartName);
                }
            }
            // Geometry filter: with xFSX every node's mesh or attach point is written; otherwise
            // only nodes with LOD -1 or at the highest LOD. Frames and children are written
            // regardless, so lower-LOD nodes remain as empty frames.
            if(xFSX || node.LOD == -1 || node.LOD == highestLOD)
            {
                // The frame number is also the index that names the mesh PartN, its material matN,
                // and the attach frame frmattachN.
                if (node is ModelPart)
                    WriteModelPart((ModelPart)node, frameNumDict[node]);
                if (node is AttachedObject)
                    WriteAttachPoint((AttachedObject)node, frameNumDict[node]);
            }
            // Children are written inside this frame, before its closing brace.
            foreach (SceneGraphNode child in node.Children)
            {
                WriteSceneGraphNode(child);
            }
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// write an Attachpoint in the X, to be used to tag of attach parts. Will also write a dummy part 
        /// registering the XML data to make the point attachable.
        /// </summary>
        private void WriteAttachPoint(AttachedObject ao, int index)
        {
            // Writes a child frame frmattachN that keeps the rotation as identity and moves by the
            // attach position, which sits in the last matrix row. A PartData block and a small
            // placeholder mesh follow, and the method then closes both the mesh and the frame.
            xFile.WriteLine("Frame frmattach{0} {{", index);
            xFile.WriteLine("FrameTransformMatrix {");
            xFile.WriteLine("   1.0, 0.0, 0.0, 0.0,");
            xFile.WriteLine("   0.0, 1.0, 0.0, 0.0,");
            xFile.WriteLine("   0.0, 0.0, 1.0, 0.0,");
            xFile.WriteLine("   {0}, {1}, {2}, 1.0;;", 
                ao.Position.x.ToString("0.000", NumberFormatInfo.InvariantInfo), 
                ao.Position.y.ToString("0.000", NumberFormatInfo.InvariantInfo), 
                ao.Position.z.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("}");
            xFile.WriteLine("PartData{");
        
            // The XML becomes nByteCount followed by one decimal byte per character and a final 0.
            // The text "<a/>" writes 5; and then 60, 97, 47, 62,  0;. Each char is cast to byte,
            // keeping its low eight bits.
            string XMLcode = getAttachedObjectXMLCode(ao, index);
            xFile.WriteLine("{0};", XMLcode.ToCharArray().Length + 1); //nByteCount requires +1, there's an extra \0 at the end
            foreach (char c in XMLcode.ToCharArray())
                xFile.Write("{0}, ", (byte)c);
            xFile.Write(" 0;");
            xFile.WriteLine("");

            xFile.WriteLine("}");
            //write a dummy triangle for the new attachment, and keep the order we need
            ModelPart part = new ModelPart();
            // The placeholder triangle spans (-1,0,0), (1,0,0) and (0,1,0), and each vertex gets
            // its own Clone of the +z normal.
            Triangle triangle = new Triangle();
            part.TriangleList.Add(triangle);
            Vector3d normal = new Vector3d(0, 0, 1);
            triangle.Vertices[0].coor = new Vector3d(-1, 0, 0);
            triangle.Vertices[1].coor = new Vector3d(1, 0, 0);
            triangle.Vertices[2].coor = new Vector3d(0, 1, 0);
            triangle.Vertices[0].normal = normal.Clone();
            triangle.Vertices[1].normal = normal.Clone();
            triangle.Vertices[2].normal = normal.Clone();
            // WriteMaterial reads the diffuse and specular colours that Find returns from this
            // material, so a newly created Material has to supply both.
            Material mat = new Material();


            // The mesh is written in this order: vertices, faces, material list, material,
            // normals. WriteMaterial also closes the MeshMaterialList that WriteMaterialList
            // opens.
            xFile.WriteLine("Mesh AttachPart{0} {{", index);
            WriteVertices(part);
            WriteFaces(part);
            WriteMaterialList(part);
            // The material index is offset by 1024, so attach frame 3 gives mat1027. This keeps it
            // apart from the matN names of model parts as long as frame numbers stay below 1024.
            WriteMaterial(mat, index+1024);
            WriteNormals(part);
            xFile.WriteLine("");
            // These two braces close Mesh AttachPartN and Frame frmattachN.
            xFile.WriteLine("}");
            xFile.WriteLine("}");
        }

        /// <summary>
        /// Write the faces for the X file - we always use triangle lists
        /// </summary>
        private void WriteFaces(ModelPart p)
        {
            // Vertices are never shared: WriteVertices writes three per triangle, so triangle i
            // always uses indices 3i, 3i+1 and 3i+2. Two triangles give "3; 0, 1, 2;," and "3; 3,
            // 4, 5;;", and an empty list writes a count of 0 with no faces.
            xFile.WriteLine("{0};", p.TriangleList.Count);
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                if (i == p.TriangleList.Count - 1)
                    xFile.WriteLine("3; {0}, {1}, {2};;", i * 3, i * 3 + 1, i * 3 + 2);
                else
                    xFile.WriteLine("3; {0}, {1}, {2};,", i * 3, i * 3 + 1, i * 3 + 2);
            }
            xFile.WriteLine("");
        }

        /// <summary>
        /// Write the GUID and friendlyname for this object
        /// </summary>
        private void WriteGUIDandFriendlyName(ObjectModel objectModel)
        {
            // GuidToName pairs the model GUID, in braces and quotes, with its Name, which is
            // written verbatim inside quotes.
            xFile.WriteLine("GuidToName {");
            // A model without a GUID gets a new random one, stored back on the model, so later
            // writes of the same model reuse it.
            if (objectModel.GUID == Guid.Empty)
                objectModel.GUID = Guid.NewGuid();
            xFile.WriteLine("   \"{{{0}}}\";", objectModel.GUID.ToString());
            xFile.WriteLine("   \"" + objectModel.Name + "\";");
            xFile.WriteLine("}");
            xFile.Write("");
        }

        /// <summary>
        /// Write the file header, containing all additional file data
        /// </summary>
        private void WriteHeader()
        {
            // The standard text X file signature (format version 3.2, text encoding, 32-bit
            // floats); it must be the first line of the file.
            xFile.WriteLine("xof 0302txt 0032");
            xFile.WriteLine("");
            xFile.WriteLine("// Direct3D X file written by ModelConverterX");
            // The current local date in long format, written as a comment line.
            xFile.WriteLine("// {0}", DateTime.Now.ToLongDateString());
            xFile.WriteLine("");

            // Template declarations follow, each tied to its GUID, for every data object type the
            // file uses. These include the standard mesh, material and animation types and the
            // extra ones used for extended materials, attach data and link names.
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
            xFile.WriteLine("template FS10Material {");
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
            // PartData is a DWORD byte count followed by that many bytes, which WriteAttachPoint
            // fills with XML text.
            xFile.WriteLine("template PartData {");
            xFile.WriteLine("   <79B183BA-7E70-44d1-914A-23B304CA91E5>");
            xFile.WriteLine("   DWORD nByteCount;");
            xFile.WriteLine("   array BYTE XMLData[ nByteCount ];");
            xFile.WriteLine("}");
            xFile.WriteLine("");
            // The Header data object holds 1, 0, 1 for major, minor and flags, as laid out by the
            // Header template above.
            xFile.WriteLine("Header {");
            xFile.WriteLine("\t1;");
            xFile.WriteLine("\t0;");
            xFile.WriteLine("\t1;");
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// Writes the material blocks for the X file
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="index"></param>
        private void WriteMaterial(Material mat, int index)
        {
            // Writes one Material data object named matN: the standard colour block, optional
            // texture names, then an FS10Material child whose fields follow its template in exact
            // order. Diffuse and specular colours are required, and emission is optional.
            Texture tex = mat.Texture;
            Color diff = mat.Find(Color.colorType.Diffuse);
            Color spec = mat.Find(Color.colorType.Specular);
            Color emmi = mat.Find(Color.colorType.Emission);

            xFile.WriteLine("Material mat{0} {{", index);
            // faceColor is the diffuse RGBA, rounded to three decimals.
            xFile.WriteLine("  {0}; {1}; {2}; {3};;",
                diff.r.ToString("0.000", NumberFormatInfo.InvariantInfo),
                diff.g.ToString("0.000", NumberFormatInfo.InvariantInfo),
                diff.b.ToString("0.000", NumberFormatInfo.InvariantInfo),
                diff.a.ToString("0.000", NumberFormatInfo.InvariantInfo));
            // The standard power field is fixed at zero; the specular power goes into FS10Material
            // instead.
            xFile.WriteLine("  0.000000;");
            xFile.WriteLine("  {0}; {1}; {2};;", 
                spec.r.ToString("0.000", NumberFormatInfo.InvariantInfo),
                spec.g.ToString("0.000", NumberFormatInfo.InvariantInfo),
                spec.b.ToString("0.000", NumberFormatInfo.InvariantInfo));
            // A missing emission colour is written as black.
            if (emmi != null)
                xFile.WriteLine("  {0}; {1}; {2};;", 
                    emmi.r.ToString("0.000", NumberFormatInfo.InvariantInfo), 
                    emmi.g.ToString("0.000", NumberFormatInfo.InvariantInfo), 
                    emmi.b.ToString("0.000", NumberFormatInfo.InvariantInfo));
            else
                xFile.WriteLine("  0.000; 0.000; 0.000;;");
            // Texture names are written as stored, both as the standard TextureFileName and as
            // DiffuseTextureFileName.
            if (tex != null)
            {
                xFile.WriteLine("  TextureFileName {");
                xFile.WriteLine("     \"{0}\";", tex.FileName);
                xFile.WriteLine("  }");
                xFile.WriteLine("  DiffuseTextureFileName  {");
                xFile.WriteLine("     \"{0}\";", tex.FileName);
                xFile.WriteLine("  }");
                // The emissive map is written as EmissiveTextureFileName when xFSX is set and as
                // AmbientTextureFileName otherwise.
                if (tex.HasSubTexture(Texture.TextureType.Emissive))
                {
                    if(xFSX)
                        xFile.WriteLine("  EmissiveTextureFileName  {");
                    else
                        xFile.WriteLine("  AmbientTextureFileName  {");
                    xFile.WriteLine("     \"{0}\";", tex.GetSubTexture(Texture.TextureType.Emissive));
                    xFile.WriteLine("  }");
                }
                if (tex.HasSubTexture(Texture.TextureType.EnvironmentMap))
                {
                    xFile.WriteLine("  ReflectionTextureFileName  {");
                    xFile.WriteLine("     \"{0}\";", tex.GetSubTexture(Texture.TextureType.EnvironmentMap));
                    xFile.WriteLine("  }");
                }
            }
            // Fields follow the template order: FallbackDiffuse, Specular, Power, DetailScale,
            // BumpScale, EnvironmentLevelScale, three environment booleans, three Fresnel
            // booleans, the precipitation pair and offset, SpecMapPowerScale, SrcBlend and
            // DstBlend. Every boolean is written as 1 or 0.
            xFile.WriteLine("  FS10Material {");
            xFile.WriteLine("    {0}; {1}; {2}; {3};;",
                    diff.r.ToString("0.000", NumberFormatInfo.InvariantInfo),
                    diff.g.ToString("0.000", NumberFormatInfo.InvariantInfo),
                    diff.b.ToString("0.000", NumberFormatInfo.InvariantInfo),
                    diff.a.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0}; {1}; {2};;",
                    spec.r.ToString("0.000", NumberFormatInfo.InvariantInfo),
                    spec.g.ToString("0.000", NumberFormatInfo.InvariantInfo),
                    spec.b.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0};", mat.SpecularPower.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0}; {1};", 
                mat.DetailMapScale.ToString("0.000", NumberFormatInfo.InvariantInfo), 
                mat.BumpMapScale.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0};", mat.ReflectionScale.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0};", (mat.UseGlobalEnvironmentMap ? 1 : 0));
            xFile.WriteLine("    {0};", (mat.BlendEnvironmentByInverseDiffuseAlpha ? 1 : 0));
            xFile.WriteLine("    {0};", (mat.BlendEnvironmentBySpecularAlpha ? 1 : 0));
            xFile.WriteLine("    {0}; {1}; {2};",
                (mat.FresnelDiffuse ? 1 : 0),
                (mat.FresnelSpecular ? 1 : 0),
                (mat.FresnelReflection ? 1 : 0));
            xFile.WriteLine("    {0}; {1}; {2};",
                (mat.Precipitation ? 1 : 0),
                (mat.ApplyPrecipitationOffset ? 1 : 0),
                mat.PrecipitationOffset.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    {0};", mat.SpecularPower.ToString("0.000", NumberFormatInfo.InvariantInfo));
            // Blend modes are written through their ToString, inside quotes.
            xFile.WriteLine("    \"{0}\"; \"{1}\";", mat.SourceBlend, mat.DestinationBlend);
            // The optional child data objects of FS10Material follow, each a small block holding
            // one or more values.
            xFile.WriteLine("    BlendDiffuseByBaseAlpha  {");
            xFile.WriteLine("      {0};", (mat.BlendDiffuseByDiffuseAlpha ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    BlendDiffuseByInverseSpecularMapAlpha  {");
            xFile.WriteLine("      {0};", (mat.BlendDiffuseByInverseSpecularAlpha ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    AllowBloom  {");
            xFile.WriteLine("      {0};", (mat.AllowSpecularBloom ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    SpecularBloomFloor  {");
            xFile.WriteLine("      {0};", mat.SpecularBloomFloor.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    }");
            xFile.WriteLine("    EmissiveData  {");
            // The emissive mode and the alpha test function are written through ToString, inside
            // quotes, like the blend modes.
            xFile.WriteLine("      \"{0}\";",mat.EmissiveMode);
            xFile.WriteLine("    }");
            xFile.WriteLine("    AlphaData  {");
            xFile.WriteLine("      {0};", (mat.ZTestAlpha ? 1 : 0));
            xFile.WriteLine("      {0};", mat.AlphaTestThreshold.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("      \"{0}\";", mat.AlphaTestFunction);
            xFile.WriteLine("      {0};", (mat.SetFinalAlphaRender ? 1 : 0));
            xFile.WriteLine("      {0};", mat.AlphaFinalMultiply.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    }");
            xFile.WriteLine("    EnhancedParameters  {");
            xFile.WriteLine("      {0};", (mat.AssumeVerticalNormal ? 1 : 0));
            xFile.WriteLine("      {0};", (mat.ZWriteAlpha ? 1 : 0));
            xFile.WriteLine("      {0};", (mat.NoZWrite ? 1 : 0));
            xFile.WriteLine("      {0};", (mat.VolumeShadow ? 1 : 0));
            xFile.WriteLine("      {0};", (mat.NoShadow ? 1 : 0));
            xFile.WriteLine("      {0};", (mat.PrelitVertices ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    BaseMaterialSkin {");
            xFile.WriteLine("      {0};", (mat.SkinnedMesh ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    DoubleSidedMaterial {");
            xFile.WriteLine("      {0};", (mat.DoubleSided ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    BlendConstantSetting {");
            xFile.WriteLine("      {0};", (mat.BlendConstant ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    ForceTextureAddressWrapSetting {");
            xFile.WriteLine("      {0};", (mat.ForceTextureWrap ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    ForceTextureAddressClampSetting {");
            xFile.WriteLine("      {0};", (mat.ForceTextureClamp ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    BaseMaterialSpecular {");
            // This value is inverted: NoBaseMaterialSpecular set to true writes 0.
            xFile.WriteLine("      {0};", (mat.NoBaseMaterialSpecular ? 0 : 1));
            xFile.WriteLine("    }");
            xFile.WriteLine("    NoSpecularBloom {");
            xFile.WriteLine("      {0};", (mat.AllowSpecularBloom ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    EmissiveBloom {");
            xFile.WriteLine("      {0};", (mat.AllowEmissiveBloom ? 1 : 0));
            xFile.WriteLine("    }");
            xFile.WriteLine("    AmbientLightScale  {");
            xFile.WriteLine("      {0};", mat.AmbientLightScale.ToString("0.000", NumberFormatInfo.InvariantInfo));
            xFile.WriteLine("    }");
            // Inside FS10Material the diffuse name is repeated, and the emissive, reflection, bump
            // (taken from the normal map), detail, specular and fresnel maps are added when
            // present.
            if (tex != null)
            {
                xFile.WriteLine("    DiffuseTextureFileName  {");
                xFile.WriteLine("     \"{0}\";", tex.FileName);
                xFile.WriteLine("    }");

                if (tex.HasSubTexture(Texture.TextureType.Emissive))
                {
                    xFile.WriteLine("     EmissiveTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", tex.GetSubTexture(Texture.TextureType.Emissive));
                    xFile.WriteLine("    }");
                }
                if (tex.HasSubTexture(Texture.TextureType.EnvironmentMap))
                {
                    xFile.WriteLine("     ReflectionTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", tex.GetSubTexture(Texture.TextureType.EnvironmentMap));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.NormalMap))
                {
                    xFile.WriteLine("     BumpTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", tex.GetSubTexture(Texture.TextureType.NormalMap));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.Detail))
                {
                    xFile.WriteLine("     DetailTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", tex.GetSubTexture(Texture.TextureType.Detail));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.SpecularMap))
                {
                    xFile.WriteLine("     SpecularTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", tex.GetSubTexture(Texture.TextureType.SpecularMap));
                    xFile.WriteLine("     }");
                }
                if (tex.HasSubTexture(Texture.TextureType.FresnelMap))
                {
                    xFile.WriteLine("     FresnelTextureFileName  {");
                    xFile.WriteLine("      \"{0}\";", tex.GetSubTexture(Texture.TextureType.FresnelMap));
                    xFile.WriteLine("     }");
                }
            }
            // Closes FS10Material; the next two braces close Material and the enclosing
            // MeshMaterialList.
            xFile.WriteLine("  }");            
            xFile.WriteLine("}");
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// Write the list of materials the model part uses
        /// </summary>
        /// <param name="p"></param>
        private void WriteMaterialList(ModelPart p)
        {
            // Opens a MeshMaterialList with a single material and one index per face, all 0, and
            // leaves it open for WriteMaterial to fill and close. Three faces give 1; 3; 0, 0, 0;.
            xFile.WriteLine("MeshMaterialList {");
            xFile.WriteLine("1;"); //number of materials
            xFile.WriteLine("{0};", p.TriangleList.Count);
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                // The last index ends with ";" and the others with ",".
                if (i == p.TriangleList.Count - 1)
                    xFile.WriteLine("0;");
                else 
                    xFile.WriteLine("0,");
            }
        }

        /// <summary>
        /// Write the data for an ordinary model part
        /// </summary>
        /// <param name="p"></param>
        /// <param name="index"></param>
        private void WriteModelPart(ModelPart p, int index)
        {
            // Parts still flagged EmptyLOD are skipped entirely; with xFSX, Write has already
            // cleared the flag, so only the other target drops them.
            if (!p.EmptyLOD)
            {
                // The mesh is named PartN, where N is the frame number.
                xFile.WriteLine("Mesh Part{0} {{", index);
                WriteVertices(p);
                WriteFaces(p);
                // Without a material, no MeshMaterialList or Material is written.
                if (p.Material != null)
                {
                    WriteMaterialList(p);
                    WriteMaterial(p.Material, index);
                }
                WriteNormals(p);
                // Texture coordinates are written only when the material has textures, after the
                // normals.
                if (p.Material != null && p.Material.HasTextures())
                {
                    WriteTextureCoordinates(p);
                }
                // Closes Mesh PartN; the enclosing frame is closed by WriteSceneGraphNode after
                // the children.
                xFile.WriteLine("}");
                xFile.WriteLine("");
            }
        }

        /// <summary>
        /// Writes the normals for the X file
        /// </summary>
        /// <param name="p"></param>
        private void WriteNormals(ModelPart p)
        {
            // One normal per written vertex, in the same reversed order (vertex 2, 1, 0) that
            // WriteVertices uses, so normal k belongs to vertex k.
            xFile.WriteLine("MeshNormals {");
            xFile.WriteLine("{0};", p.TriangleList.Count * 3);
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                Triangle t = p.TriangleList[i];
                for (int j = 2; j >= 0; j--)
                {
                    if (i == p.TriangleList.Count - 1 && j == 0)
                    {
                        xFile.WriteLine("{0}; {1}; {2};;", 
                            t.Vertices[j].normal.x.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            t.Vertices[j].normal.y.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            t.Vertices[j].normal.z.ToString("0.00000", NumberFormatInfo.InvariantInfo));

                    }
                    else
                    {
                        xFile.WriteLine("{0}; {1}; {2};,", 
                            t.Vertices[j].normal.x.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            t.Vertices[j].normal.y.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            t.Vertices[j].normal.z.ToString("0.00000", NumberFormatInfo.InvariantInfo));
                    }
                }
            }
            xFile.WriteLine("");
            // Face normals reuse the index pattern of WriteFaces, because normals are stored per
            // vertex in the same layout.
            xFile.WriteLine("{0};", p.TriangleList.Count);
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                if (i == p.TriangleList.Count - 1)
                    xFile.WriteLine("3; {0}, {1}, {2};;", i * 3, i * 3 + 1, i * 3 + 2);
                else
                    xFile.WriteLine("3; {0}, {1}, {2};,", i * 3, i * 3 + 1, i * 3 + 2);
            }
            xFile.WriteLine("}");
        }

        /// <summary>
        /// Write the texture coordinates for a model part in the X file
        /// </summary>
        /// <param name="p"></param>
        private void WriteTextureCoordinates(ModelPart p)
        {
            // One coordinate pair per vertex, in the same reversed order as WriteVertices.
            xFile.WriteLine("MeshTextureCoords {");
            xFile.WriteLine("{0};", p.TriangleList.Count * 3);
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                Triangle t = p.TriangleList[i];
                for (int j = 2; j >= 0; j--)
                {
                    if (i == p.TriangleList.Count - 1 && j == 0)
                    {
                        // v is flipped to 1 - v, so 0.25 becomes 0.75000, while u is written
                        // unchanged.
                        xFile.WriteLine("{0}; {1};;", 
                            t.Vertices[j].texcoor.x.ToString("0.00000",NumberFormatInfo.InvariantInfo), 
                            (1-t.Vertices[j].texcoor.y).ToString("0.00000",NumberFormatInfo.InvariantInfo));

                    }
                    else
                    {
                        xFile.WriteLine("{0}; {1};,", 
                            t.Vertices[j].texcoor.x.ToString("0.00000",NumberFormatInfo.InvariantInfo), 
                            (1-t.Vertices[j].texcoor.y).ToString("0.00000",NumberFormatInfo.InvariantInfo));
                    }
                }
            }
            xFile.WriteLine("}");
            xFile.WriteLine("");
        }

        /// <summary>
        /// Write the list of vertices for the X file
        /// </summary>
        /// <param name="p"></param>
        private void WriteVertices(ModelPart p)
        {
            // Settings supply ZBiasOffset and are read anew on each call.
            ObjectWriterSetting setting = new ObjectWriterSetting();
            // Three vertices are written per triangle, with no sharing between triangles.
            xFile.WriteLine("{0};", p.TriangleList.Count * 3);
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                Triangle t = p.TriangleList[i];
                // Vertices go out in the order 2, 1, 0 for every triangle; WriteNormals and
                // WriteTextureCoordinates use the same order so all per-vertex arrays line up.
                for (int j = 2; j >= 0; j--)
                {
                    double vx = t.Vertices[j].coor.x;
                    double vy = t.Vertices[j].coor.y;
                    double vz = t.Vertices[j].coor.z;
                    // A positive ZBias pushes each vertex along its normal by ZBias times
                    // ZBiasOffset: ZBias 2, offset 0.01 and normal (0,0,1) move z up by 0.02. Zero
                    // or negative ZBias leaves positions unchanged.
                    if (p.Material != null && p.Material.ZBias > 0)
                    {
                        vx += p.Material.ZBias * setting.ZBiasOffset * t.Vertices[j].normal.x;
                        vy += p.Material.ZBias * setting.ZBiasOffset * t.Vertices[j].normal.y;
                        vz += p.Material.ZBias * setting.ZBiasOffset * t.Vertices[j].normal.z;                        
                    }
                    // The final vertex closes the array with ";;", and all others end with a
                    // comma.
                    if (i == p.TriangleList.Count - 1 && j == 0)
                    {
                        xFile.WriteLine("{0}; {1}; {2};;", 
                            vx.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            vy.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            vz.ToString("0.00000", NumberFormatInfo.InvariantInfo));

                    }
                    else
                    {
                        xFile.WriteLine("{0}; {1}; {2};,", 
                            vx.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            vy.ToString("0.00000", NumberFormatInfo.InvariantInfo), 
                            vz.ToString("0.00000", NumberFormatInfo.InvariantInfo));

                    }
                }
            }
            // The face count follows directly, written by WriteFaces.
            xFile.WriteLine("");
        }

        #endregion
    }
}
