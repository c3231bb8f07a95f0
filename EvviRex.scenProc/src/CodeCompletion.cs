/*
 * Supplies the text editor's code completion lists for scenProc scripts: each provider class
 * builds its image list once in the constructor and returns its full set of entries on every
 * GenerateCompletionData call. Five providers turn a dictionary passed in by the caller into
 * snippets, two return fixed keyword lists, and the step provider finds every ProcStep subclass by
 * reflection and turns its name, sample line and description into a snippet. All entries use image
 * index 0 except the FS2004 entry, which uses index 1 of its two-image list.
 */
#region Using directives

using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

using DigitalRune.Windows.TextEditor;
using DigitalRune.Windows.TextEditor.Completion;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;


#endregion

namespace EvviRex.scenProc
{
    /// <summary>
    /// Completion provider for roof entries, built from a dictionary supplied at construction; the
    /// snippets are copied into a new list, so later changes to that dictionary are not seen.
    /// </summary>
    class CodeCompletionRoof : AbstractCompletionDataProvider
    {
        /// <summary>
        /// Holds a single image, so the index 0 passed to each SnippetCompletionData is the only
        /// valid icon index.
        /// </summary>
        ImageList imageList    = null;
        List<Snippet> agnRoofs = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionRoof(Dictionary<string,string> agnRoofs)
        {
            // The image list and snippet list do not depend on each other, so either fill may run
            // first, but both must finish before the editor reads ImageList or asks for data,
            // since the fields start as null.
            FillImageList();
            FillAGNRoofs(agnRoofs);
        }

        public override ImageList ImageList
        {
            get { return imageList; }
        }


        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources.roof4);
        }


        /// <summary>
        /// Each dictionary value goes in the positions the step provider uses for the name and
        /// description, and the key goes in the position of the sample line; a null dictionary
        /// makes the foreach throw NullReferenceException.
        /// </summary>
        private void FillAGNRoofs(Dictionary<string, string> roofs)
        {
            agnRoofs = new List<Snippet>();

            foreach (KeyValuePair<string, string> roof in roofs)
            {
                agnRoofs.Add(new Snippet(roof.Value, roof.Key, roof.Value));
            }
        }


        /// <summary>
        /// The file name, text area and typed character are not used: every call returns one new
        /// completion entry per stored snippet, in dictionary enumeration order.
        /// </summary>
        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List<ICompletionData> list = new List<ICompletionData>();

            foreach (Snippet snippet in agnRoofs)
            {
                list.Add(new SnippetCompletionData(snippet, 0));
            }

            return list.ToArray();
        }
    }


    /// <summary>
    /// Completion provider for filter terms: a fixed list of feature properties with their
    /// descriptions, all drawn with the single field icon.
    /// </summary>
    class CodeCompletionFilter : AbstractCompletionDataProvider
    {
        ImageList imageList = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionFilter()
        {
            FillImageList();
        }


        public override ImageList ImageList
        {
            get { return imageList; }
        }


        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources.field);
        }


        /// <summary>
        /// The list is rebuilt on every call; adding a filter term means adding one line here with
        /// image index 0.
        /// </summary>
        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List<ICompletionData> list = new List<ICompletionData>();

            list.Add(new DefaultCompletionData("FTYPE", "Type of feature (POINT/LINE/POLYGON", 0));
            list.Add(new DefaultCompletionData("FROMFILE", "Name of the file the feature comes from", 0));
            list.Add(new DefaultCompletionData("FWIDTH", "Width of the bounding box of the feature", 0));
            list.Add(new DefaultCompletionData("FLENGTH", "Length of the bounding box of the feature", 0));
            list.Add(new DefaultCompletionData("FAREA", "Area of the bounding box of the feature", 0));
            list.Add(new DefaultCompletionData("FMINSIDE", "Length of the shortest edge of the feature", 0));
            list.Add(new DefaultCompletionData("FNUMVERT", "Number of vertices of the feature", 0));
            list.Add(new DefaultCompletionData("FNUMPERPANG", "Number of 90 degree angles in the feature", 0));
            list.Add(new DefaultCompletionData("FNUMNOTPAR", "Number of edges that do not have another edge that is parallel", 0));
            list.Add(new DefaultCompletionData("FCONVEX", "1 if polygon is convex, 0 if polygon is concave", 0));


            return list.ToArray();
        }
    }


    /// <summary>
    /// Completion provider for step names, built once from every ProcStep subclass found in this
    /// assembly.
    /// </summary>
    class CodeCompletionSteps : AbstractCompletionDataProvider
    {
        ImageList imageList        = null;
        List<Snippet> snippets     = null;


        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionSteps()
        {
            FillImageList();
            FillSnippetList();
        }

        public override ImageList ImageList
        {
            get { return imageList; }
        }


        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources.method);
        }


        /// <summary>
        /// Reflection finds every type in the executing assembly that derives from ProcStep,
        /// excluding ProcStep itself, and creates one instance of each just to read its name,
        /// sample line and description.
        /// </summary>
        private void FillSnippetList()
        {
            snippets = new List<Snippet>();

            Assembly asm = Assembly.GetExecutingAssembly();
            Type parent = typeof(ProcStep);

            foreach (Type type in asm.GetTypes())
            {
                if (parent.IsAssignableFrom(type) && type != parent)
                {
                    // GetConstructors returns only public constructors, so a step type without one
                    // is skipped; ci[0] is invoked with an empty argument array, so a step whose
                    // returned constructor takes parameters makes Invoke throw, and each step's
                    // constructor runs here when this provider is created.
                    ConstructorInfo[] ci = type.GetConstructors();
                    if (ci.Length > 0)
                    {
                        object[] parameters = new object[] { };
                        ProcStep step = (ProcStep)ci[0].Invoke(parameters);

                        string sample = step.SampleLine();
                        int firstPipe = sample.IndexOf("|");
                        
                        
                        // Add an extra pipe, as we need one before and
                        // one after each argument
                        if (firstPipe != -1)
                        {
                            // Example: "ADDATTRIBUTE|filter|category" becomes
                            // "ADDATTRIBUTE||filter|category"; the editor takes the first pipe as
                            // the caret mark and drops it, so the sample line is inserted with the
                            // caret after the step name. A sample with no pipe, such as
                            // "ASSIGNUUID", stays as it is.
                            sample = sample.Insert(firstPipe, "|");
                        }

                        // The name goes first, the adjusted sample line second and the multi-line
                        // description third; the dictionary providers mirror this layout.
                        snippets.Add(new Snippet(step.Name(), sample, step.DescriptionText()));
                    }
                }
            }
        }


        /// <summary>
        /// Returns entries in the order the types were found; as in the other providers, the
        /// arguments are ignored.
        /// </summary>
        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List <ICompletionData> list = new List<ICompletionData>();

            foreach (Snippet snippet in snippets)
            {
                list.Add(new SnippetCompletionData(snippet, 0));
            }
            
            return list.ToArray();
        }
    }




    /// <summary>
    /// Completion provider for vegetation terrain classes from the caller's dictionary, shown with
    /// the tree icon.
    /// </summary>
    class CodeCompletionVegetation : AbstractCompletionDataProvider
    {
        ImageList imageList                   = null;
        List<Snippet> agnTerrainClasses = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionVegetation(Dictionary<string,string> agnTerrainClasses)
        {
            FillImageList();
            FillAGNTerrainClasses(agnTerrainClasses);
        }

        public override ImageList ImageList
        {
            get { return imageList; }
        }


        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources.tree);
        }


        /// <summary>
        /// Same mapping as the roof provider: the value goes in the name and description positions,
        /// the key in the sample-line position.
        /// </summary>
        private void FillAGNTerrainClasses(Dictionary<string,string> terrainClasses)
        {
            agnTerrainClasses = new List<Snippet>();

            foreach (KeyValuePair<string,string> cls in terrainClasses)
            {
                agnTerrainClasses.Add(new Snippet(cls.Value, cls.Key, cls.Value));
            }            
        }


        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List<ICompletionData> list = new List<ICompletionData>();

            foreach (Snippet snippet in agnTerrainClasses)
            {
                list.Add(new SnippetCompletionData(snippet, 0));
            }

            return list.ToArray();
        }
    }



    /// <summary>
    /// Completion provider for extrusion entries from the caller's dictionary, built the same way
    /// as the roof and vegetation providers.
    /// </summary>
    class CodeCompletionExtrusion : AbstractCompletionDataProvider
    {
        ImageList imageList                   = null;
        List<Snippet> agnExtrusion = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionExtrusion(Dictionary<string,string> agnExtrude)
        {
            FillImageList();
            FillAGNExtrusion(agnExtrude);
        }

        public override ImageList ImageList
        {
            get { return imageList; }
        }


        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources.extrude);
        }


        private void FillAGNExtrusion(Dictionary<string,string> extrude)
        {
            agnExtrusion = new List<Snippet>();

            foreach (KeyValuePair<string,string> ex in extrude)
            {
                agnExtrusion.Add(new Snippet(ex.Value, ex.Key, ex.Value));
            }            
        }


        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List<ICompletionData> list = new List<ICompletionData>();

            foreach (Snippet snippet in agnExtrusion)
            {
                list.Add(new SnippetCompletionData(snippet, 0));
            }

            return list.ToArray();
        }
    }




    /// <summary>
    /// Completion provider for library objects from the caller's dictionary, using the same value,
    /// key, value snippet layout.
    /// </summary>
    class CodeCompletionLibObject : AbstractCompletionDataProvider
    {
        ImageList imageList                   = null;
        List<Snippet> agnLibObjects = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionLibObject(Dictionary<string,string> agnLibObjects)
        {
            FillImageList();
            FillAGNLibObjects(agnLibObjects);
        }

        public override ImageList ImageList
        {
            get { return imageList; }
        }


        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources._object);
        }

        private void FillAGNLibObjects(Dictionary<string,string> libObjects)
        {
            agnLibObjects = new List<Snippet>();

            foreach (KeyValuePair<string,string> obj in libObjects)
            {
                agnLibObjects.Add(new Snippet(obj.Value, obj.Key, obj.Value));
            }            
        }

        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List<ICompletionData> list = new List<ICompletionData>();

            foreach (Snippet snippet in agnLibObjects)
            {
                list.Add(new SnippetCompletionData(snippet, 0));
            }

            return list.ToArray();
        }
    }




    /// <summary>
    /// Completion provider for projection names from the caller's dictionary, using the same value,
    /// key, value snippet layout.
    /// </summary>
    class CodeCompletionProjection : AbstractCompletionDataProvider
    {
        ImageList imageList                   = null;
        List<Snippet> projections  = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionProjection(Dictionary<string, string> projectionDict)
        {
            FillImageList();
            FillProjections(projectionDict);
        }

        public override ImageList ImageList
        {
            get { return imageList; }
        }


        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources.projection);
        }


        private void FillProjections(Dictionary<string, string> projectionDict)
        {
            projections = new List<Snippet>();

            foreach (KeyValuePair<string, string> projection in projectionDict)
            {
                projections.Add(new Snippet(projection.Value, projection.Key, projection.Value));
            }
        }

        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List<ICompletionData> list = new List<ICompletionData>();

            foreach (Snippet snippet in projections)
            {
                list.Add(new SnippetCompletionData(snippet, 0));
            }

            return list.ToArray();
        }
    }




    /// <summary>
    /// Completion provider for the simulator version keyword, offering FSX and FS2004, each with
    /// its own icon.
    /// </summary>
    class CodeCompletionFSVersion : AbstractCompletionDataProvider
    {
        ImageList imageList = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeCompletionFSVersion()
        {
            FillImageList();
        }


        public override ImageList ImageList
        {
            get { return imageList; }
        }


        /// <summary>
        /// The add order sets the icon indexes, with the FSX logo at 0 and the FS2004 logo at 1,
        /// which the entries below rely on; swapping these lines swaps the icons.
        /// </summary>
        private void FillImageList()
        {
            imageList = new ImageList();

            imageList.Images.Add(Properties.Resources.fsx_logo);
            imageList.Images.Add(Properties.Resources.fs2004_logo);
        }


        public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            List<ICompletionData> list = new List<ICompletionData>();

            // The third argument is the icon index into the two-image list.
            list.Add(new DefaultCompletionData("FSX", "Flight Simulator X", 0));
            list.Add(new DefaultCompletionData("FS2004", "Flight Simulator FS2004", 1));


            return list.ToArray();
        }
    }

}
