/*
 * Reads a text-encoded DirectX X file, plus an optional .xanim file with the same base name, into
 * a single ObjectModel scene graph. Read first fills a dictionary of animations by name. XParser
 * then turns the file into an XCommand tree, which ProcessXCommand walks depth first, dispatching
 * on the lowercased command name. A stack of scene graph nodes tracks the frames that are open, so
 * transforms, attachments, animations and built parts land on the node at its top. Mesh data is
 * gathered in shared per-mesh lists by the mesh command and its children, and becomes triangles
 * only when the mesh command closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;

namespace EvviRex.ObjectReader
{
    /// <summary>
    /// Parse state lives in instance fields and Read resets it on each call, so one instance reads
    /// one file at a time. Log and progress messages go out as events to any subscribers.
    /// </summary>
    public class XReader : IObjectReader, TransmitEventLogMessage, TransmitProgressMessage
    {
        public event EventLogMessage EventLogMessage;
        public event ProgressMessage ProgressMessage;

        /// <summary>
        /// Tags each message with the source "XReader" and the current local time; nothing happens
        /// when no handler is attached.
        /// </summary>
        private void RaiseLogEvent(string message, EvviRex.Interfaces.EventLogLevel level)
        {
            if (this.EventLogMessage != null)
            {
                this.EventLogMessage(message, "XReader", System.DateTime.Now, level);
            }
        }

        /// <summary>
        /// Read only ever sends 0 at the start and 1 at the end, always with the label "Reading X".
        /// </summary>
        private void RaiseProgressEvent(double progress)
        {
            if(this.ProgressMessage != null)
            {
                this.ProgressMessage(progress, "Reading X");
            }
        }

        /// <summary>
        /// Registers with the shared EventDistributor so its log and progress events reach that
        /// distributor; the finalizer below removes the registration.
        /// </summary>
        public XReader()
        {
            EvviRex.Interfaces.EventDistributor.Instance.RegisterComponent(this);
        }
        ~XReader()
        {
            EvviRex.Interfaces.EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// Uses the invariant culture, so a dot is always the decimal separator whatever the system
        /// locale. NumberStyles.Number allows whitespace, a sign, thousands separators and a
        /// decimal point but no exponent, so text such as "1e-3", or any other text that fails to
        /// parse, yields 0 instead of throwing.
        /// </summary>
        private static double ToDouble(String arg)
        {
            double val = 0;
            NumberStyles style = NumberStyles.Number;
            NumberFormatInfo provider = NumberFormatInfo.InvariantInfo;
            bool res = double.TryParse(arg, style, provider, out val);
            if (res)
            {
                return val;
            }
            else
            {
                return 0;
            }
        }

        private static int ToInt(String arg)
        {
            IFormatProvider provider = NumberFormatInfo.InvariantInfo;
            return System.Convert.ToInt32(arg, provider);
        }

        /// <summary>
        /// The bottom entry is the model root, above it the axis-transform node, then one entry for
        /// each frame still open; the top entry receives new child nodes, transforms, attachments
        /// and mesh parts.
        /// </summary>
        Stack<EvviRex.ObjectModel3D.SceneGraphNode> attachNodeStack;

        //Object containing all XFile data.
        EvviRex.ObjectModel3D.ObjectModel obj;

        /// <summary>
        /// The mesh command recreates these lists, the mesh's child commands fill them, and
        /// BuildPart reads them when the mesh closes.
        /// </summary>
        List<Vector3d> vertexList;
        /// <summary>
        /// One entry per face, holding that face's vertex indices in reversed order.
        /// </summary>
        List<int[]> indexList;
        List<Vector3d> normalList;
        /// <summary>
        /// One entry per face, parallel to indexList, so BuildPart can use the same face index i in
        /// both lists.
        /// </summary>
        List<int[]> normalIndexList;
        /// <summary>
        /// Indexed by vertex index, not by face; the second component is already flipped and the
        /// third is 0.
        /// </summary>
        List<Vector3d> texCoorList;
        /// <summary>
        /// One material index per face, parallel to indexList; it stays empty when the mesh has no
        /// material list.
        /// </summary>
        List<int> materialIndexList;
        /// <summary>
        /// Null outside a MeshMaterialList, which makes ParseMaterial store materials in
        /// globalMaterialList instead of here.
        /// </summary>
        List<Material> materialList;

        /// <summary>
        /// Materials keyed by command name, used to resolve the names a mesh material list refers
        /// to; a later material with the same name replaces the earlier one.
        /// </summary>
        Dictionary<string, Material> globalMaterialList;

        /// <summary>
        /// Set by ParseMaterial. The property commands that follow, usually the material's
        /// children, change this object in place, and the list or dictionary entry refers to the
        /// same object.
        /// </summary>
        Material currentMaterial;

        /// <summary>
        /// Several animations may share one name; frames and AnimLinkName commands look them up by
        /// that name.
        /// </summary>
        Dictionary<string, List<Animation>> animDict;
        /// <summary>
        /// Set by a PartData command and reset only when a frame opens; together with
        /// isAttachedPlatform it decides, when a mesh closes, whether that mesh's geometry is
        /// built.
        /// </summary>
        private bool frameHasPartData;
        private bool isAttachedPlatform;
        /// <summary>
        /// Set by the latest Platform PartData; BuildPart adds triangles to it while
        /// isAttachedPlatform is set.
        /// </summary>
        private AttachedPlatform currentPlatform;

        /// <summary>
        /// Looks next to the X file for the same base name with the .xanim extension, e.g. plane.x
        /// gives plane.xanim. The dictionary is recreated first, so animations from an earlier Read
        /// never carry over; without a .xanim file it starts empty and is filled later from
        /// AnimationSet commands.
        /// </summary>
        private void ParseXAnim(string filename)
        {
            string animFilename = Path.ChangeExtension(filename, ".xanim");

            animDict = new Dictionary<string, List<Animation>>();
            if (File.Exists(animFilename))
            {
                XAnimParser xap = new XAnimParser();
                animDict = xap.Parse(animFilename);
            }            
        }

        //Interface
        public List<ObjectModel> Read(String filename)
        {
            // Always returns a list with exactly one model. The .xanim animations must be loaded
            // before BuildObjectModel, because frames look up animDict when they close.
            RaiseLogEvent("Starting reading of file " + filename, EvviRex.Interfaces.EventLogLevel.Information);
            RaiseProgressEvent(0);

            //let`s see if there is a corresponding xanim file
            ParseXAnim(filename);

            // XParser turns the text into a tree of XCommand nodes, and BuildObjectModel fills the
            // obj field from that tree.
            XParser p = new XParser();
            XCommand xRoot = p.Read(filename);
            BuildObjectModel(xRoot);

            // A name set by a GUIDToName command is kept; otherwise the file name without
            // extension is used, e.g. models/hangar.x gives hangar.
            if(obj.Name == null || obj.Name.Length == 0)
            {
                obj.Name = Path.GetFileNameWithoutExtension(filename);
            }
            obj.FilePath = filename;

            List<EvviRex.ObjectModel3D.ObjectModel> list = new List<EvviRex.ObjectModel3D.ObjectModel>();
            list.Add(obj);

            RaiseLogEvent("Finished reading objects", EventLogLevel.Information);
            RaiseProgressEvent(1);

            return list;
        }

        /// <summary>
        /// Resets the per-file state and seeds the node stack. The axis-transform node is never
        /// popped, so every top-level frame becomes its child rather than a direct child of the
        /// root.
        /// </summary>
        private void BuildObjectModel(XCommand xRoot)
        {
            attachNodeStack = new Stack<EvviRex.ObjectModel3D.SceneGraphNode>();
            obj = new EvviRex.ObjectModel3D.ObjectModel();
            attachNodeStack.Push(obj.RootNode);

            //Audodesk 3dsmax needs an extra roation of -90 degrees about x axis
            SceneGraphNode autodeskNode = new SceneGraphNode();
            autodeskNode.AddTransformToFSAxes();           
            obj.RootNode.Children.Add(autodeskNode);
            attachNodeStack.Push(autodeskNode);

            // Cleared for each file, so material names from an earlier Read cannot be resolved in
            // this one.
            globalMaterialList = new Dictionary<string, Material>();

            //Need to check all animation paths before rest of nodes
            //to add animations in correct place in "local -> global -> local" branching parsing
            PreProcessFS2004Animations(xRoot);

            // Only the root's children are dispatched here; deeper levels are reached through the
            // recursion inside ProcessXCommand.
            foreach (XCommand command in xRoot.Children)
            {
                ProcessXCommand(command);
            }
        }

        /// <summary>
        /// Turns one animation command into an Animation and appends it under its name in animDict,
        /// next to any animations already loaded from the .xanim file or from an earlier command
        /// with the same name. Keys come from the first child's arguments: argument 0 is the key
        /// type, argument 1 the key count, and the keys start at index 2.
        /// </summary>
        private void ParseFS2004Animations(XCommand command)
        {
            string animName = StripString(command.Arguments[0]);

            XCommand subCommand = command.Children[0];

            int keyType = ToInt(subCommand.Arguments[0]);	// 2 = qtn 4
            int numberOfKeys = ToInt(subCommand.Arguments[1]);	// inlcudes the default first key at 0

            int offset = 2;
            Animation animation = new Animation();

            if(animDict.ContainsKey(animName) == false)
            {
                animDict.Add(animName, new List<Animation>());
            }

            animDict[animName].Add(animation);

            // Type 2 uses five arguments per key: the value at offset, one skipped, then three
            // values. Any other type uses six: the value at offset, one skipped, the three values
            // at offset+3 to offset+5, and the value at offset+2 negated and passed last. With
            // type 2 the first key reads arguments 2, 4, 5 and 6, and the second key starts at 7.
            for (int i = 0; i < numberOfKeys; ++i)
            {
                if (keyType == 2)
                {
                    AnimationKey key = new AnimationKey(ToDouble(subCommand.Arguments[offset]), ToDouble(subCommand.Arguments[offset + 2]), ToDouble(subCommand.Arguments[offset + 3]), ToDouble(subCommand.Arguments[offset + 4]));
                    animation.Keys.Add(key);
                    offset += 5;
                }
                else
                {
                    AnimationKey key = new AnimationKey(ToDouble(subCommand.Arguments[offset]), ToDouble(subCommand.Arguments[offset + 3]), ToDouble(subCommand.Arguments[offset + 4]), ToDouble(subCommand.Arguments[offset + 5]), -ToDouble(subCommand.Arguments[offset + 2]));
                    animation.Keys.Add(key);
                    offset += 6;
                }
            }
        }

        /// <summary>
        /// Runs before any frame is processed, so every animation name is already in animDict when
        /// the frames close and look it up. Only direct children of the root are scanned.
        /// </summary>
        private void PreProcessFS2004Animations(XCommand xRoot)
        {
            foreach (XCommand command in xRoot.Children)
            {
                if (command.Command.ToLower() == "animationset")
                {
                    foreach (XCommand animNode in command.Children)
                    {
                        ParseFS2004Animations(animNode);
                    }
                }
            }

        }

        /// <summary>
        /// Registers each direct Material child of a MeshMaterialList in globalMaterialList, so the
        /// names in that list's arguments can be resolved right after; the children of those
        /// materials are not visited here.
        /// </summary>
        private void CheckChildMaterials(XCommand command)
        {
            foreach (XCommand subCommand in command.Children)
            {
                if (subCommand.Command.ToLower() == "material")
                {
                    ParseMaterial(subCommand, true);
                }
            }
        }

        /// <summary>
        /// Argument layout: an RGBA face colour at 0-3, used for both ambient and diffuse, specular
        /// power at 4, specular RGB at 5-7 and emissive RGB at 8-10. Inside a mesh material list
        /// (materialList not null) the material is appended to that list unless alwaysGlobal is
        /// set; otherwise it is stored under command.Name in globalMaterialList, replacing any
        /// entry with that name.
        /// </summary>
        private void ParseMaterial(XCommand command, bool alwaysGlobal)
        {
            Color faceColor = new Color(ToDouble(command.Arguments[0]), ToDouble(command.Arguments[1]), ToDouble(command.Arguments[2]), ToDouble(command.Arguments[3]), Color.colorType.Ambient);
            Color faceColor2 = new Color(ToDouble(command.Arguments[0]), ToDouble(command.Arguments[1]), ToDouble(command.Arguments[2]), ToDouble(command.Arguments[3]), Color.colorType.Diffuse);
            double specPower = ToDouble(command.Arguments[4]);
            Color specCol = new Color(ToDouble(command.Arguments[5]), ToDouble(command.Arguments[6]), ToDouble(command.Arguments[7]), Color.colorType.Specular);
            Color emission = new Color(ToDouble(command.Arguments[8]), ToDouble(command.Arguments[9]), ToDouble(command.Arguments[10]), Color.colorType.Emissive);
            currentMaterial = new Material(faceColor, faceColor2, specCol, emission);
            currentMaterial.SpecularPower = specPower;

            if (materialList != null && !alwaysGlobal)
            {
                materialList.Add(currentMaterial);
            }
            else
            {
                if (globalMaterialList.ContainsKey(command.Name))
                {
                    globalMaterialList[command.Name] = currentMaterial;
                }
                else
                {
                    globalMaterialList.Add(command.Name, currentMaterial);
                }
            }
            
        }

        /// <summary>
        /// Handles one command and then its children, depth first. The order matters: a frame or
        /// mesh opens before its children run and is closed or built only after all of them have
        /// run. Command names are compared lowercased, so matching ignores case; skipped and
        /// unknown commands still have their children processed below.
        /// </summary>
        private void ProcessXCommand(XCommand command)
        {
            //Just ignore template & header and trim brackets ({|}) for name surrounded args
            if (command.Command.ToLower() == "template" ||
                command.Command.ToLower() == "header" ||
                command.Command.ToLower() == "animationset" ||
                command.Command.ToLower() == "shadowmapready")
            {
                //directly done
            }
            else if (command.Command.ToLower() == "guidtoname")
            {
                // Argument 1 is the model name and argument 0 its GUID; the Guid constructor
                // throws if that text is not a valid GUID.
                obj.Name = StripString(command.Arguments[1]);
                obj.GUID = new System.Guid(StripString(command.Arguments[0]));
            }
            else if (command.Command.ToLower() == "frame")
            {
                // Each frame gets its own node; the two per-frame flags are reset here and nowhere
                // else.
                SceneGraphNode newNode = new SceneGraphNode();
                this.frameHasPartData = false;
                this.isAttachedPlatform = false;

                //Let`s just check if we find an LOD number in the frame name
                if (command.Name != null && command.Name.Contains("_LOD_"))
                {
                    // Everything after "_LOD_" must be an integer, e.g. "Wing_LOD_50" gives 50,
                    // and any other suffix makes Convert.ToInt32 throw. Frames without the marker
                    // get LOD 100.
                    int lodPos = command.Name.IndexOf("_LOD_");
                    int lodValue = Convert.ToInt32(command.Name.Substring(lodPos + 5));
                    newNode.LOD = lodValue;
                }
                else
                {
                    newNode.LOD = 100;
                }

                // The node is attached to the current top and then pushed so its children attach
                // to it; the matching pop happens after all children are processed.
                attachNodeStack.Peek().Children.Add(newNode);               
                attachNodeStack.Push(newNode);
            }
            else if (command.Command.ToLower() == "partdata")
            {
                // Argument 0 is a character count and arguments 1 to count are character codes,
                // e.g. 3, 60, 97, 62 gives "<a>"; the assembled text is then loaded as XML.
                this.frameHasPartData = true;
                int count = Convert.ToInt32(command.Arguments[0]);
                string val = string.Empty;
                for (int i = 1; i <= count; i++)
                {
                    val += Convert.ToChar(Convert.ToInt32(command.Arguments[i]));
                }
                AttachedObject newAttached = this.CreateAttachedObject(val);
                // CreateAttachedObject returns null for XML with neither an attach point nor a
                // platform, and in that case nothing is added to the frame.
                if (newAttached != null) attachNodeStack.Peek().Children.Add(newAttached);
            }
            else if (command.Command.ToLower() == "frametransformmatrix")
            {
                // Argument 4*j+i goes to matrix[i, j], so arguments 0-3 fill column 0 and, for
                // example, argument 12 lands in matrix[0, 3].
                Transformation newT = new Transformation();
                double[,] matrix = new double[4, 4];
                for (int i = 0; i < 4; ++i)
                {
                    for (int j = 0; j < 4; ++j)
                    {
                        //column order
                        matrix[i, j] = EvviRex.ObjectReader.XReader.ToDouble(command.Arguments[4 * j + i]);
                    }
                }
                newT.SetMatrix(matrix);
                // Added to the current frame's transform list; a frame with several matrix
                // commands keeps all of them.
                attachNodeStack.Peek().Transform.Add(newT);
            }
            else if (command.Command.ToLower() == "mesh")
            {
                //Let`s ready our containers           
                vertexList = new List<Vector3d>();
                indexList = new List<int[]>();
                normalList = new List<Vector3d>();
                normalIndexList = new List<int[]>();
                texCoorList = new List<Vector3d>();
                materialIndexList = new List<int>();

                // The arguments are the vertex count, three coordinates per vertex, the face
                // count, then for each face its index count followed by its indices; argIdx walks
                // this flat list.
                int argIdx = 0;
                int vertexListSize = ToInt(command.Arguments[argIdx]);
                argIdx++;

                for (int i = 0; i < vertexListSize; ++i)
                {
                    Vector3d vector = new Vector3d(ToDouble(command.Arguments[argIdx]), ToDouble(command.Arguments[argIdx + 1]), ToDouble(command.Arguments[argIdx + 2]));
                    vertexList.Add(vector);
                    argIdx += 3;
                }

                int indexListSize = ToInt(command.Arguments[argIdx]);
                argIdx++;
                for (int i = 0; i < indexListSize; ++i)
                {
                    int indexCount = ToInt(command.Arguments[argIdx]);
                    int[] entry = new int[indexCount];

                    for (int j = 0; j < indexCount; ++j)
                    {
                        // Indices are stored back to front, which reverses each face's winding,
                        // e.g. a face 3;0,1,2 becomes [2, 1, 0].
                        entry[indexCount - 1 - j] = ToInt(command.Arguments[argIdx + 1 + j]);
                    }
                    indexList.Add(entry);
                    // Skips the count plus the indices just read, e.g. from 10 to 14 for a
                    // triangle.
                    argIdx = argIdx + indexCount + 1;
                }

                //OK, so much for the vertices ...
            }
            else if (command.Command.ToLower() == "meshnormals")
            {
                // Same layout as a mesh: a normal count, three components each, then one index
                // list per face. It fills the lists that the enclosing mesh command created before
                // its children ran.
                int argIdx = 0;

                int normalListSize = ToInt(command.Arguments[argIdx]);
                argIdx++;

                for (int i = 0; i < normalListSize; ++i)
                {
                    Vector3d vector = new Vector3d(ToDouble(command.Arguments[argIdx]), ToDouble(command.Arguments[argIdx + 1]), ToDouble(command.Arguments[argIdx + 2]), Vector3d.VectorType.Normal);
                    normalList.Add(vector);
                    argIdx += 3;
                }

                int indexListSize = ToInt(command.Arguments[argIdx]);
                argIdx++;
                for (int i = 0; i < indexListSize; ++i)
                {
                    int indexCount = ToInt(command.Arguments[argIdx]);
                    int[] entry = new int[indexCount];

                    for (int j = 0; j < indexCount; ++j)
                    {
                        // Reversed like the vertex indices, so position j in a normal face still
                        // matches position j in the vertex face.
                        entry[indexCount - 1 - j] = ToInt(command.Arguments[argIdx + 1 + j]);                      
                    }
                    normalIndexList.Add(entry);
                    argIdx = argIdx + indexCount + 1;
                }

            }
            else if (command.Command.ToLower() == "meshtexturecoords")
            {
                int argIdx = 0;

                int texListSize = ToInt(command.Arguments[argIdx]);
                argIdx++;

                for (int i = 0; i < texListSize; ++i)
                {
                    // Two arguments per coordinate; the second is mirrored as 1 - v, e.g. (0.25,
                    // 0.1) is stored as (0.25, 0.9, 0).
                    Vector3d vector = new Vector3d(ToDouble(command.Arguments[argIdx]), 1 - ToDouble(command.Arguments[argIdx + 1]), 0);
                    texCoorList.Add(vector);
                    argIdx += 2;
                }

            }
            else if (command.Command.ToLower() == "meshmateriallist")
            {
                // A fresh list for each material list; while it is not null, ParseMaterial appends
                // the inline Material children here when the recursion reaches them.
                materialList = new List<Material>();
                int argIdx = 0;

                // Argument 0 is the material count and argument 1 the number of per-face indices
                // that follow.
                int nMaterials = ToInt(command.Arguments[argIdx]);
                int nMaterialIndices = ToInt(command.Arguments[argIdx + 1]);
                argIdx += 2;

                for (int i = 0; i < nMaterialIndices; ++i)
                {
                    materialIndexList.Add(ToInt(command.Arguments[argIdx]));
                    argIdx++;
                }

                // Arguments left after the indices are material names, possibly mixed with brace
                // tokens. Child materials are registered globally first so those names can be
                // found; a name missing from globalMaterialList throws KeyNotFoundException.
                if (argIdx < command.Arguments.Count)
                {
                    CheckChildMaterials(command);

                    for (; argIdx < command.Arguments.Count; argIdx++)
                    {
                        // Lone braces are skipped; other tokens lose quotes and braces at both
                        // ends, e.g. {Paint} gives Paint.
                        if (command.Arguments[argIdx] != "{" && command.Arguments[argIdx] != "}")
                        {
                            string matName = StripString(command.Arguments[argIdx]);
                            materialList.Add(globalMaterialList[matName]);
                        }
                    }
                }

            }
            else if (command.Command.ToLower() == "material")
            {
                // A material outside a mesh material list goes to globalMaterialList; one inside
                // it is appended to materialList.
                ParseMaterial(command, false);
            }
            else if (command.Command.ToLower() == "texturefilename")
            {
                // This and the property commands below change currentMaterial, so they depend on a
                // Material command having been processed before them, usually as their parent.
                currentMaterial.DiffuseTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "allowbloom")
            {
                // The flags in these branches are true only for exactly 1; 0, 2 or any other
                // integer gives false.
                currentMaterial.AllowSpecularBloom = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "alphadata")
            {
                currentMaterial.ZTestAlpha = (ToInt(command.Arguments[0]) == 1);
                currentMaterial.AlphaTestThreshold = ToDouble(command.Arguments[1]);
                // Enum.Parse needs the stripped text to be a member name of the enum and throws
                // otherwise; this holds for every Enum.Parse in this method.
                currentMaterial.AlphaTestFunction = (Material.EAlphaTest)Enum.Parse(typeof(Material.EAlphaTest), StripString(command.Arguments[2]));
                currentMaterial.SetFinalAlphaRender = (ToInt(command.Arguments[3]) == 1);
                currentMaterial.AlphaFinalMultiply = ToDouble(command.Arguments[4]); ;
            }
            else if (command.Command.ToLower() == "ambientlightscale")
            {
                currentMaterial.AmbientLightScale = ToDouble(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "ambienttexturefilename")
            {
                currentMaterial.NightmapTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "basematerialskin")
            {
                currentMaterial.SkinnedMesh = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "basematerialspecular")
            {
                // Inverted: an argument of 0 sets NoBaseMaterialSpecular to true, and any other
                // value sets it to false.
                currentMaterial.NoBaseMaterialSpecular = (ToInt(command.Arguments[0]) == 0);
            }
            else if (command.Command.ToLower() == "blendconstantsetting")
            {
                currentMaterial.BlendConstant = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "blenddiffusebybasealpha")
            {
                currentMaterial.BlendDiffuseByDiffuseAlpha = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "blenddiffusebyinversespecularmapalpha")
            {
                currentMaterial.BlendDiffuseByInverseSpecularAlpha = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "bloomdata")
            {
                currentMaterial.BloomMaterialByCopying = (ToInt(command.Arguments[0]) == 1);
                currentMaterial.BloomMaterialModulatingByAlpha = (ToInt(command.Arguments[1]) == 1);
            }
            else if (command.Command.ToLower() == "bumptexturefilename")
            {
                currentMaterial.BumpTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "detailtexturefilename")
            {
                currentMaterial.DetailTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "diffusetexturefilename")
            {
                currentMaterial.DiffuseTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "doublesidedmaterial")
            {
                currentMaterial.DoubleSided = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "emissivebloom")
            {
                currentMaterial.AllowEmissiveBloom = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "emissivedata")
            {
                currentMaterial.EmissiveMode = (Material.EEmissiveMode)Enum.Parse(typeof(Material.EEmissiveMode), StripString(command.Arguments[0]));
            }
            else if (command.Command.ToLower() == "emissivetexturefilename")
            {
                // Shares NightmapTexture with AmbientTextureFileName, so whichever of the two
                // commands comes later wins.
                currentMaterial.NightmapTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "enhancedparameters")
            {
                currentMaterial.AssumeVerticalNormal = (ToInt(command.Arguments[0]) == 1);
                currentMaterial.ZWriteAlpha = (ToInt(command.Arguments[1]) == 1);
                currentMaterial.NoZWrite = (ToInt(command.Arguments[2]) == 1);
                currentMaterial.VolumeShadow = (ToInt(command.Arguments[3]) == 1);
                currentMaterial.NoShadow = (ToInt(command.Arguments[4]) == 1);
                currentMaterial.PrelitVertices = (ToInt(command.Arguments[5]) == 1);
            }
            else if (command.Command.ToLower() == "forcetextureaddressclampsetting")
            {
                currentMaterial.ForceTextureClamp = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "forcetextureaddresswrapsetting")
            {
                currentMaterial.ForceTextureWrap = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "fresneltexturefilename")
            {
                currentMaterial.FresnelTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "fs10material")
            {
                // Arguments: RGBA at 0-3 replaces both the ambient and diffuse colours, specular
                // RGB at 4-6, scalar and flag values at 7-20 in the order assigned below, and the
                // source and destination blend names at 21-22.
                Color faceColor = new Color(ToDouble(command.Arguments[0]), ToDouble(command.Arguments[1]), ToDouble(command.Arguments[2]), ToDouble(command.Arguments[3]), Color.colorType.Ambient);
                currentMaterial.SetColor(faceColor);
                Color faceColor2 = new Color(ToDouble(command.Arguments[0]), ToDouble(command.Arguments[1]), ToDouble(command.Arguments[2]), ToDouble(command.Arguments[3]), Color.colorType.Diffuse);
                currentMaterial.SetColor(faceColor2);
                Color specCol = new Color(ToDouble(command.Arguments[4]), ToDouble(command.Arguments[5]), ToDouble(command.Arguments[6]), Color.colorType.Specular);
                currentMaterial.SetColor(specCol);
                currentMaterial.SpecularPower = ToDouble(command.Arguments[7]);
                currentMaterial.DetailMapScale = ToDouble(command.Arguments[8]);
                currentMaterial.BumpMapScale = ToDouble(command.Arguments[9]);
                currentMaterial.ReflectionScale = ToDouble(command.Arguments[10]);
                currentMaterial.UseGlobalEnvironmentMap = (ToInt(command.Arguments[11]) == 1);
                currentMaterial.BlendEnvironmentByInverseDiffuseAlpha = (ToInt(command.Arguments[12]) == 1);
                currentMaterial.BlendEnvironmentBySpecularAlpha = (ToInt(command.Arguments[13]) == 1);
                currentMaterial.FresnelDiffuse = (ToInt(command.Arguments[14]) == 1);
                currentMaterial.FresnelSpecular = (ToInt(command.Arguments[15]) == 1);
                currentMaterial.FresnelReflection = (ToInt(command.Arguments[16]) == 1);
                currentMaterial.Precipitation = (ToInt(command.Arguments[17]) == 1);
                currentMaterial.ApplyPrecipitationOffset = (ToInt(command.Arguments[18]) == 1);
                currentMaterial.PrecipitationOffset = ToDouble(command.Arguments[19]);
                currentMaterial.SpecularMapPowerScale = ToDouble(command.Arguments[20]);
                currentMaterial.SourceBlend = (Material.EBlend)Enum.Parse(typeof(Material.EBlend), StripString(command.Arguments[21]));
                currentMaterial.DestinationBlend = (Material.EBlend)Enum.Parse(typeof(Material.EBlend), StripString(command.Arguments[22]));
            }
            else if (command.Command.ToLower() == "nospecularbloom")
            {
                currentMaterial.NoSpecularBloom = (ToInt(command.Arguments[0]) == 1);
            }
            else if (command.Command.ToLower() == "reflectiontexturefilename")
            {
                currentMaterial.ReflectionTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "specularbloomfloor")
            {
                currentMaterial.SpecularBloomFloor = ToDouble(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "speculartexturefilename")
            {
                currentMaterial.SpecularTexture = StripString(command.Arguments[0]);
            }
            else if (command.Command.ToLower() == "animlinkname")
            {
                // Adds the named animations to the frame on top of the stack at once, and the node
                // then sorts its animations; a missing name only logs a warning.
                string val = StripString(command.Arguments[0]);
                if(animDict.ContainsKey(val))
                {
                    foreach (Animation anim in animDict[val])
                    {
                        attachNodeStack.Peek().Transform.Add(anim);
                    }

                    attachNodeStack.Peek().SortAnimations();
                }
                else
                {
                    RaiseLogEvent("Could not find linked animation for "+val, EventLogLevel.Warning);
                }  
            }
            else
            {
                // Unknown commands only log a warning, and their children are still processed
                // below.
                RaiseLogEvent(String.Format("Unsupported X command {0}", command.Command), EventLogLevel.Warning);
            }

            foreach (XCommand com in command.Children)
            {
                ProcessXCommand(com);
            }

            // Closing actions run after all children, so a frame's node is still on top while the
            // meshes inside it are built.
            if (command.Command.ToLower() == "frame")
            {
                // Animations named after the frame are attached when it closes. When an
                // animation's first key is a translation key, every Transformation on the node
                // gets a zero translation first, so the position comes from the animation alone.
                SceneGraphNode cur = attachNodeStack.Pop();
                if(command.Name != null && animDict.ContainsKey(command.Name))
                {
                    foreach (Animation anim in animDict[command.Name])
                    {
                        //fix translate if not Default Keyframe
                        if (anim.Keys[0].Type == AnimationKey.AnimationKeyType.Translation)
                        {
                            foreach (TransformItem item in cur.Transform)
                            {
                                if (item is EvviRex.ObjectModel3D.Transformation)
                                {
                                    EvviRex.ObjectModel3D.Transformation t = item as Transformation;
                                    t.SetTranslation(0, 0, 0);
                                }
                            }
                        }

                        cur.Transform.Add(anim);
                    }

                    cur.SortAnimations();                    
                }

            }
            else if (command.Command.ToLower() == "mesh")
            {
                //We are done useing the data. Prepare the model-data.
                if (!this.frameHasPartData || this.isAttachedPlatform) BuildPart();
                // A mesh is built in plain frames and in platform frames, but not in frames with
                // other PartData attachments. Clearing materialList afterwards makes later
                // Material commands go to globalMaterialList again.
                materialList = null;
            }
        }

        /// <summary>
        /// Trims quotes and braces from both ends only, e.g. {"Mat"} gives Mat; spaces and inner
        /// characters stay.
        /// </summary>
        private string StripString(string param)
        {
            char[] charsToRemove = new char[] { '"', '{', '}' };
            string res = param.Trim(charsToRemove);
            return res;
        }

        /// <summary>
        /// Reads attachment XML from a PartData command. An Attachpoint element under the root is
        /// checked first and yields an effect, a library object or a plain attachment, each with
        /// the axis transform added. Otherwise a Platform element yields a platform and routes the
        /// frame's following meshes to it. Returns null when neither element exists.
        /// </summary>
        private AttachedObject CreateAttachedObject(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // Without a resolver, no external DTDs or entities are fetched while the XML loads.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            XmlNode nodeAP = root.SelectSingleNode("Attachpoint");
            if (nodeAP != null)
            {
                // GetNamedItem returns null for a missing attribute, so a missing name,
                // effectName, effectParams, scale or surfaceType attribute throws
                // NullReferenceException.
                string apName = nodeAP.Attributes.GetNamedItem("name").Value;
                XmlNode nodeAO = nodeAP.SelectSingleNode("AttachedObject");
                if (nodeAO != null)
                {
                    XmlNode nodeEffect = nodeAO.SelectSingleNode("Effect");
                    if (nodeEffect != null)
                    {
                        AttachedEffect attachedEffect = new AttachedEffect();
                        attachedEffect.AddTransformToFSAxes();
                        attachedEffect.AttachPointName = apName;
                        attachedEffect.EffectName = nodeEffect.Attributes.GetNamedItem("effectName").Value;
                        attachedEffect.EffectParameters = nodeEffect.Attributes.GetNamedItem("effectParams").Value;
                        return attachedEffect;
                    }

                    XmlNode nodeLibrary = nodeAO.SelectSingleNode("LibraryObject");
                    if (nodeLibrary != null)
                    {
                        AttachedLibraryObject attachedObject = new AttachedLibraryObject();
                        attachedObject.AddTransformToFSAxes();
                        attachedObject.AttachPointName = apName;
                        // The name attribute must hold GUID text, and scale is parsed with the
                        // invariant culture, e.g. "1.5".
                        attachedObject.GUID = new Guid(nodeLibrary.Attributes.GetNamedItem("name").Value);
                        attachedObject.Scale = Convert.ToDouble(nodeLibrary.Attributes.GetNamedItem("scale").Value, NumberFormatInfo.InvariantInfo);
                        return attachedObject;
                    }                    
                }
                // An attach point with no AttachedObject, or whose AttachedObject has neither
                // Effect nor LibraryObject, still yields a plain attachment.
                AttachedObject obj = new AttachedObject();
                obj.AddTransformToFSAxes();
                obj.AttachPointName = apName;
                return obj;
            }
            XmlNode nodePlatform = root.SelectSingleNode("Platform");
            if (nodePlatform != null)
            {
                // Set before returning, so the closing mesh of this frame sends its triangles to
                // this platform.
                this.isAttachedPlatform = true;
                string apName = nodePlatform.Attributes.GetNamedItem("name").Value;
                AttachedPlatform newPlatform = new AttachedPlatform(false);
                newPlatform.AttachPointName = apName;
                newPlatform.PlatformType = (AttachedPlatform.EPlatformType)Enum.Parse(typeof(AttachedPlatform.EPlatformType), nodePlatform.Attributes.GetNamedItem("surfaceType").Value);
                this.currentPlatform = newPlatform;
                return newPlatform;
            }
            return null;
        }

        /// <summary>
        /// Turns the collected mesh data into triangles, one face at a time. Positions and texture
        /// coordinates are looked up by the face's vertex indices, and normals by the parallel
        /// normal face; the resulting polygon is triangulated. The triangles go to the current
        /// platform if one is active, otherwise to the part obj.GetPart returns for the top node,
        /// the face's material and the node's LOD.
        /// </summary>
        private void BuildPart()
        {
            //build all polygons
            for (int i = 0; i < indexList.Count; i++)
            {
                int[] indices = indexList[i];

                //create list of vertices for a polygon
                List<Vertex> verts = new List<Vertex>();
                for (int j = 0; j < indices.Length; j++)
                {
                    // Each vertex is built from a Clone of the shared position rather than from
                    // the shared object itself.
                    verts.Add(new Vertex(vertexList[indices[j]].Clone()));
                }

                //add texture
                if (texCoorList.Count > 0)
                {
                    for (int j = 0; j < indices.Length; j++)
                    {
                        // Texture coordinates are indexed with the vertex index, so texCoorList is
                        // read in step with vertexList.
                        verts[j].TexCoor = texCoorList[indices[j]].Clone();
                    }
                }

                //add normalvectors
                if (normalIndexList.Count > 0)
                {
                    // Normal faces are matched to vertex faces by position i, so each normal face
                    // needs at least as many indices as its vertex face.
                    int[] nIndices = normalIndexList[i];
                    for (int j = 0; j < indices.Length; j++)
                    {
                        verts[j].Normal = normalList[nIndices[j]].Clone();
                    }
                }

                //create polygon and triangulate
                Polygon poly = new Polygon();
                foreach (Vertex vert in verts)
                {
                    poly.AddVertex(vert);
                }
                List<Triangle> triangleList = Triangulator.TriangulatePolygon(poly);

                if (this.isAttachedPlatform)
                {
                    this.currentPlatform.TriangleList.AddRange(triangleList);
                }
                else
                {
                    ModelPart currentPart;
                    SceneGraphNode current = attachNodeStack.Peek();

                    if (materialIndexList.Count > 0)
                    {
                        // Indices past the end are clamped to the last material with a warning,
                        // e.g. index 5 with three materials uses index 2.
                        int matindex = materialIndexList[i];
                        if (matindex > materialList.Count - 1)
                        {
                            matindex = materialList.Count - 1;
                            RaiseLogEvent("Invalid material index specified, using last defined material instead", EventLogLevel.Warning);
                        }
                        currentPart = obj.GetPart(current, materialList[matindex], current.LOD);
                    }
                    else
                    {
                        // Without a material list, each face passes a freshly created default
                        // Material to GetPart.
                        currentPart = obj.GetPart(current, new Material(), current.LOD);
                    }
                    currentPart.TriangleList.AddRange(triangleList);
                }            
            }
 

        }

        /// <summary>
        /// Returns the extension without the leading dot.
        /// </summary>
        public string[] GetExtension()
        {
            string[] ret = new string[1];
            ret[0] = "X";
            return ret;
        }

        public string[] GetDescription()
        {
            string[] ret = new string[1];
            ret[0] = "DirectX X file";
            return ret;
        }

        /// <summary>
        /// Accepts .x in any letter case, then opens the file and reads only its first line. The
        /// file counts as readable only when that line contains both "xof" and "txt"; any other .x
        /// file logs a warning and returns false.
        /// </summary>
        public bool CanRead(string filename)
        {
            if (Path.GetExtension(filename.ToLower()) == ".x")
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    //Binary files can be read, but contain xof 0302bin or so, so this check will fail. But that is ok.
                    //We don`t need to read compressed files, because there is a command line tool we can use. 
                    //Besides that we probably wont have to read .x files anyay. But certainly we can`t write it.
                    string header = sr.ReadLine();
                    sr.Close();
                    if (header != null && header.Contains("xof") && header.Contains("txt"))
                    {
                        //File is identified as text XFile, so we support it
                        return true;
                    }
                    else
                    {
                        RaiseLogEvent("Only X files using text encoding are supported", EventLogLevel.Warning);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Drops the references to the parse state; Read recreates all of it, so the instance can
        /// be used again afterwards.
        /// </summary>
        public void CleanUp()
        {
            this.attachNodeStack = null;
            this.obj = null;
            this.vertexList = null;
            this.indexList = null;
            this.normalList = null;
            this.normalIndexList = null;
            this.texCoorList = null;
            this.materialIndexList = null;
            this.materialList = null;
            this.globalMaterialList = null;
            this.currentMaterial = null;
        }
    }
}
