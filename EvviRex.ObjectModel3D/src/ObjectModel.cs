/*
 * Holds one 3D model as a scene graph under mRootNode, together with a dictionary of texture
 * images keyed by file name, liveries, an optional placement, crash tree and shadow model. Most
 * methods read the node, material or part lists derived from the root, then edit triangles,
 * materials or the tree itself. Many of them end with OptimizeSceneGraph, whose steps are chosen
 * from a settings object on each call. Texture images are loaded on demand through
 * GetTextureImage, using FilePath and the active livery. MergeTextures packs diffuse images into
 * atlases, writes them to disk, and relinks the parts' names and texture coordinates.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using EvviRex.TextureObject;
using EvviRex.TextureWriter;

namespace EvviRex.ObjectModel3D
{
    public class ObjectModel
    {
        #region variables
        /// <summary>
        /// Root of the scene graph. Scale, Move, Rotate and the two collapse steps replace it with
        /// a new wrapper node. CollapseNodes can promote its only child in its place.
        /// </summary>
        private SceneGraphNode mRootNode;
        /// <summary>
        /// Only stored and returned. Clone copies it through MemberwiseClone, so a clone carries
        /// the same value.
        /// </summary>
        private Guid mGUID;
        private string mName;
        /// <summary>
        /// Location handed to every texture lookup. Both GetTextureImage and GetTextureImageCube
        /// depend on it.
        /// </summary>
        private string mPath;
        /// <summary>
        /// Images by file name. It also receives the generated images from ReplaceColoursByTextures
        /// and MergeTextures, and it is cleared whenever the active livery changes.
        /// </summary>
        private TextureDictionary mTextureDict;
        private ObjectPlacement mPlacement;
        private CrashTree mCrashTree;
        /// <summary>
        /// A complete second model of its own. Clone copies it deeply rather than sharing it.
        /// </summary>
        private ObjectModel mShadowModel;
        private List<string> mLiveries;
        /// <summary>
        /// Index into mLiveries. Index 0 makes GetTextureImage pass an empty livery name.
        /// </summary>
        private int mActiveLivery;
        #endregion

        #region constructor
        /// <summary>
        /// Name, path, placement, crash tree and shadow model start null, and the livery list
        /// starts with the single entry at index 0.
        /// </summary>
        public ObjectModel()
        {
            mRootNode = new SceneGraphNode();
            mTextureDict = new TextureDictionary();
            mLiveries = new List<string>();
            mLiveries.Add("Default");
        }
        #endregion

        #region methods

        public TextureImage GetTextureImage(string t)
        {
            // Passes the name, the model path and the active livery's name to the dictionary; for
            // index 0 it passes String.Empty instead. With Liveries ["Default", "Red"] and
            // ActiveLivery 1, the lookup is made for "Red".
            return mTextureDict.GetTextureImage(t, mPath, mActiveLivery > 0 ? mLiveries[mActiveLivery] : String.Empty);
        }

        /// <summary>
        /// The six faces of a cube map, or null when the file is not found.
        /// </summary>
        public List<TextureImage> GetTextureImageCube(string t)
        {
            // Cube maps bypass the dictionary and the livery entirely. The file is searched
            // relative to mPath and read again on every call.
            string path = TextureSearcher.FindTexture(t, mPath);
            if (path == null) return null;
            return new EvviRex.TextureLoader.AllTextureLoader().ReadCubeMap(path);
        }

        /// <summary>
        /// Deep copy: the scene graph, materials, crash tree, shadow model, placement and
        /// liveries are copied; the texture images are shared through a dictionary of its own.
        /// </summary>
        public ObjectModel Clone()
        {
            // MemberwiseClone copies value fields and references alike: name, path, GUID and
            // livery index. Every reference-typed member that must not be shared is replaced
            // below.
            ObjectModel clone = (ObjectModel)MemberwiseClone();
            // Maps each original Material, by reference, to its copy. The same table is passed to
            // the scene graph clone and the crash tree clone so that both can look up copies
            // already made.
            ConditionalWeakTable<Material, Material> materials = new ConditionalWeakTable<Material, Material>();
            clone.mRootNode = mRootNode.Clone(materials);
            clone.mTextureDict = mTextureDict.Clone();
            if (mPlacement != null) clone.mPlacement = mPlacement.Clone();
            if (mCrashTree != null) clone.mCrashTree = (CrashTree)mCrashTree.Clone(materials);
            if (mShadowModel != null) clone.mShadowModel = mShadowModel.Clone();
            // A new list, so that adding or removing liveries on the clone leaves the original's
            // list untouched.
            clone.mLiveries = new List<string>(mLiveries);
            return clone;
        }

        /// <summary>
        /// GetLODs is never empty and is sorted ascending, so the last entry is the highest.
        /// Example: parts at 50, 100 and 200 give 200; a model without parts gives 100.
        /// </summary>
        public int GetHighestLOD()
        {
            List<int> lLODs = GetLODs();
            lLODs.Sort();
            return lLODs[lLODs.Count - 1];
        }

        /// <summary>
        /// Every material without textures gets its diffuse colour baked into a 32×32 solid image.
        /// The material is pointed at that image, its fixed colours are zeroed, and the texture
        /// mapping of every part using it is reset.
        /// </summary>
        public void ReplaceColoursByTextures()
        {
            foreach (Material mat in MaterialList)
            {
                if (!mat.HasTextures())
                {
                    // Only the diffuse colour is baked into the image. The ambient, specular and
                    // emissive values are discarded by the resets below.
                    Color c = mat.Find(Color.colorType.Diffuse);

                    /** Get colour to replace */
                    TextureImage img = new TextureImage(32, 32, System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B));
                    // The name comes from the material's position in MaterialList. The material at
                    // index 3 gets "col3.bmp", so distinct materials get distinct names.
                    string fileName = "col" + MaterialList.IndexOf(mat) + ".bmp";
                    mat.Texture = new Texture(fileName);
                    mTextureDict.AddTexture(img, fileName);

                    /** If Image has alpha make material transparent */
                    if (img.HasAlphaChannel())
                    {
                        mat.SetDefaultTransparent();
                    }

                    /** Reset fixed colours */
                    Color diff = new Color(0, 0, 0, Color.colorType.Diffuse);
                    // The colours are zeroed only after the image has been made from the diffuse
                    // value read above. Reversing the order would bake black into the image.
                    mat.SetColor(diff);
                    Color amb = new Color(0, 0, 0, Color.colorType.Ambient);
                    mat.SetColor(amb);
                    Color spec = new Color(0, 0, 0, Color.colorType.Specular);
                    mat.SetColor(spec);
                    Color emi = new Color(0, 0, 0, Color.colorType.Emissive);
                    mat.SetColor(emi);

                    /** Reset texture mapping */
                    foreach (ModelPart part in ModelPartList)
                    {
                        // Parts are matched by comparing their material with ==. The whole graph
                        // is searched, not just the parts near the material.
                        if (part.Material == mat)
                        {
                            part.ResetTextureMapping();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups the textured parts by diffuse file name. The first texture seen for a name is
        /// cloned, so the later Merge calls change the copy and not the texture held by a material.
        /// </summary>
        private Dictionary<string, Texture> GetCombinedTextureList()
        {
            Dictionary<string, Texture> l = new Dictionary<string, Texture>();

            foreach (ModelPart part in ModelPartList)
            {
                if (part.Material.HasTextures())
                {
                    string txt = part.Material.Texture.FileName;
                    if (l.ContainsKey(txt))
                    {
                        // A later part with the same diffuse name contributes its texture to the
                        // stored copy, so one entry can gather the sub-textures of several
                        // materials.
                        l[txt].Merge(part.Material.Texture);
                    }
                    else
                    {
                        l.Add(txt, part.Material.Texture.Clone());
                    }
                }
            }

            return l;
        }

        /// <summary>
        /// Packs the diffuse images into square atlases and builds a matching atlas for every map
        /// type in use. It writes all atlases into textureFolder and registers them in the
        /// dictionary, then rewrites each affected part's texture coordinates and names. Returns
        /// how many diffuse images were placed in an atlas.
        /// </summary>
        public int MergeTextures(string textureFolder)
        {

            /** Texture List with combined texture list */
            Dictionary<string, Texture> txts = GetCombinedTextureList();

            // Parts with repeating mapping need their whole image repeated. Their diffuse files
            // are left out of the atlas and keep their own files.
            List<string> repeatingTextures = GetRepeatingTextures();

            // Collects every texture type for which at least one combined texture has a
            // sub-texture. Only these types get map atlases, and only these are removed and
            // relinked later.
            List<Texture.TextureType> t = new List<Texture.TextureType>();

            foreach (Texture tex in txts.Values)
            {
                foreach (Texture.TextureType type in Enum.GetValues(typeof(Texture.TextureType)))
                {
                    if (tex.HasSubTexture(type) && !t.Contains(type))
                    {
                        t.Add(type);
                    }
                }
            }

            /** Create list of image textures */
            List<TextureImage> images = new List<TextureImage>();

            /** Create image to filename dictionary */
            Dictionary<TextureImage, Texture> imgstxt = new Dictionary<TextureImage, Texture>();

            /** Fill list */
            foreach (Texture tx in txts.Values)
            {
                // Loaded through the active livery. A name whose image comes back null is skipped,
                // so it never enters fnm and its parts are not relinked.
                TextureImage t_img = GetTextureImage(tx.FileName);
                if (t_img != null)
                {
                    images.Add(t_img);
                    imgstxt.Add(t_img, tx); 
                }
            }

            /** Sort by size */
            images.Sort(TextureImage.SizeComparison);

            /** Scale of the texture coordinates in the merge texture */
            Dictionary<string, Vector3d> start = new Dictionary<string, Vector3d>();

            /** Offset of the texture coordinates in the merge texture */
            Dictionary<string, Vector3d> end = new Dictionary<string, Vector3d>();

            /** Fiename linking */
            Dictionary<string, string> fnm = new Dictionary<string, string>();
            // For each diffuse file name, maps each old map file name to the name of its new map
            // atlas.
            Dictionary<string, Dictionary<string, string>> mapLinks = new Dictionary<string, Dictionary<string, string>>();

            /** Flip */
            Dictionary<string, bool> flip = new Dictionary<string, bool>();

            /** Settings */
            ObjectModel3DSetting setting = new ObjectModel3DSetting();

            /** Use user set texture size */
            int size = (int)Math.Pow(2, (int)setting.DrawcallMinimizerTextureSize);

            /** Texture combiner object */
            TextureCombiner tc = new TextureCombiner(new TextureSize(size, size));

            /** Create image to filename dictionary for map textures */
            Dictionary<Texture.TextureType, Dictionary<int, TextureImage>> maps = new Dictionary<Texture.TextureType, Dictionary<int, TextureImage>>();
            foreach (Texture.TextureType type in t)
            {
                maps.Add(type, new Dictionary<int, TextureImage>());
            }

            /** Get texture settings */
            TextureSettings settings = new TextureSettings();

            /** Get texture format setting */
            TextureFormatWrite format = settings.DefaultType;

            /** Get file extension */
            string ext = format.ToString().ToLower();
            if (ext == "dxtbmp")
            {
                ext = "bmp";
            }

            // Suffixes for map atlas names. Every type collected into t must have an entry here,
            // because the lookups below index this dictionary directly.
            Dictionary<Texture.TextureType, string> tCode = new Dictionary<Texture.TextureType, string>();
            tCode.Add(Texture.TextureType.Bump, "bump");
            tCode.Add(Texture.TextureType.Detail, "detail");
            tCode.Add(Texture.TextureType.Emissive, "lm");
            tCode.Add(Texture.TextureType.Fresnel, "fresnel");
            tCode.Add(Texture.TextureType.Reflection, "reflection");
            tCode.Add(Texture.TextureType.Specular, "specular");

            /** Counter */
            int cnt = 0;

            /** File name */
            string f_nm = this.Name;

            /** Scale (start), offset (end) and rotation of a texture in the merge texture */
            PointF startposition = new PointF();
            PointF endposition = new PointF();
            bool rotated = false;

            /** Create new textures */
            foreach (TextureImage img in images)
            {
                // The combined texture belonging to this image, which supplies the sub-texture
                // names for the map atlases.
                Texture texa = imgstxt[img];

                    string fn = imgstxt[img].FileName;

                    /** Do not put repeated textures in the mix */
                    if (!repeatingTextures.Contains(fn))
                    {
                        int mc = tc.AddTexture(img, new Point(1, 1), out startposition, out endposition, out rotated);

                        /** Texture could be fitted */
                        if (mc != -1)
                        {
                            /** Add filename link */
                            fnm.Add(fn, f_nm + "_" + mc + "." + ext);
                            mapLinks.Add(fn, new Dictionary<string, string>());

                            /** Set start and end texture coordinates */
                            start.Add(fn, new Vector3d((double)startposition.X, (double)startposition.Y, 0));
                            end.Add(fn, new Vector3d((double)endposition.X, (double)endposition.Y, 0));

                            /** Texture was rotated? */
                            flip.Add(fn, rotated);

                            // Counts only images that were fitted. This is the method's return
                            // value.
                            cnt++;

                            /** Find material map combinations */
                            foreach (Texture.TextureType type in t)
                            {
                                string i_nm = texa.GetSubTexture(type);
                                // When no image is found for a sub-texture name, that map type is
                                // skipped for this texture.
                                TextureImage i_img = GetTextureImage(i_nm);
                                if (i_img != null)
                                {
                                    /** Add filename link */
                                    if (!mapLinks[fn].ContainsKey(i_nm))
                                    {
                                        // One map file can be shared by several textures. Its
                                        // links are kept per diffuse file, so each points to the
                                        // atlas of the diffuse image it was placed with.
                                        mapLinks[fn].Add(i_nm, f_nm + "_" + mc + "_" + tCode[type] + "." + ext);
                                    }

                                    /** Add image to the row (resize if necessary) */
                                    if (i_img.Size.Width != img.Size.Width || i_img.Size.Height != img.Size.Height)
                                    {
                                        // The map is stretched to the diffuse image's size so that
                                        // it lines up pixel for pixel with the diffuse area in the
                                        // atlas. It is turned the same way whenever the packer
                                        // rotated the diffuse image.
                                        i_img = i_img.Resize(img.Size.Width, img.Size.Height);
                                    }
                                    if (rotated) i_img = i_img.Rotate();

                                    /** Create image dictionary entry */
                                    if (!maps[type].ContainsKey(mc))
                                    {
                                        // A map atlas starts filled with opaque black, so any area
                                        // no map covers stays black.
                                        maps[type].Add(mc, new TextureImage(size, size, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
                                    }
                                    // The fractional offset is turned into pixels. For a
                                    // 1024 atlas, an offset of 0.25 gives pixel 256.
                                    maps[type][mc].Insert(i_img, new System.Drawing.Point((int)(endposition.X * size), (int)(endposition.Y * size)));
                                }
                            }
                        }
                    }
            }

            /** Textures to replace */
            List<TextureImage> tmpi = tc.TextureImages;

            /** Texture writer to save textures */
            AllTextureWriter writer = new AllTextureWriter();

            /** Save textures to disk */
            foreach (TextureImage img in tmpi)
            {
                // Builds the same name that fnm stored for this atlas. Only the bare file name
                // goes into the dictionary.
                string fileName = System.IO.Path.Combine(textureFolder, f_nm + "_" + tmpi.IndexOf(img) + "." + ext);
                writer.Write(img, fileName, format);

                /** Add to dictionary */
                mTextureDict.AddTexture(img, System.IO.Path.GetFileName(fileName));
            }

            /** Save texture maps to disk */
            foreach (KeyValuePair<Texture.TextureType, Dictionary<int, TextureImage>> kp in maps)
            {
                foreach (KeyValuePair<int, TextureImage> ikp in kp.Value)
                {
                    // Built the same way as the mapLinks values, so relinked map names find these
                    // images.
                    string fileName = System.IO.Path.Combine(textureFolder, f_nm + "_" + ikp.Key + "_" + tCode[kp.Key] + "." + ext);
                    writer.Write(ikp.Value, fileName, format);

                    /** Add to dictionary */
                    mTextureDict.AddTexture(ikp.Value, System.IO.Path.GetFileName(fileName));
                }
            }

            /** Relink all textures */
            // Keyed by reference: parts share one Material object, while distinct materials may be equal.
            ConditionalWeakTable<Material, string> relinked = new ConditionalWeakTable<Material, string>();
            foreach (ModelPart part in ModelPartList)
            {
                if (part.Material.HasTextures())
                {
                    string name = part.Material.Texture.FileName;
                    string relinkedName;
                    // A later part sharing an already relinked material gets the original name
                    // back. That lets it look up start, end and flip, while the removal and
                    // renaming are not repeated.
                    bool done = relinked.TryGetValue(part.Material, out relinkedName);
                    if (done) name = relinkedName;
                    if (name != null)
                    {

                        if (fnm.ContainsKey(name))
                        {
                            /** Remove old texture */
                            if (!done) mTextureDict.RemoveTexture(part.Material.Texture.FileName);

                            foreach (Texture.TextureType type in t)
                            {
                                if (!done && part.Material.Texture.HasSubTexture(type))
                                {
                                    mTextureDict.RemoveTexture(part.Material.Texture.GetSubTexture(type));
                                }
                            }

                            /** Update mapping to new texture image */
                            part.UpdateTextureMapping(start[name], end[name], flip[name]);

                            /** Replace and relink texture names */
                            if (!done)
                            {
                                part.Material.Texture.ReplaceTexture(name, fnm[name]);
                                foreach (KeyValuePair<string, string> kp in mapLinks[name])
                                {
                                    // Every map link of this diffuse file is tried on the part's
                                    // texture. Only names the texture actually holds are changed.
                                    part.Material.Texture.ReplaceTexture(kp.Key, kp.Value);
                                }
                                // Recorded only after the first relink of this material, so later
                                // parts with the same material take the done path.
                                relinked.Add(part.Material, name);
                            }
                        }

                    }
                }
            }

            /** Merge duplicate childs */
            OptimizeSceneGraph();

            return cnt;

        }


        
        /** Returns a list of filenames that contain textures used by model parts with repeating texture mapping */
        private List<string> GetRepeatingTextures()
        {
            // A file name is added once for each part that repeats it, so entries can repeat.
            // Callers only use Contains.
            List<string> l = new List<string>();

            foreach (ModelPart part in ModelPartList)
            {
                if (part.HasRepeatingTexture() && part.Material.HasTextures())
                {
                    l.Add(part.Material.Texture.FileName);
                }
            }

            return l;
        }

        /// <summary>
        /// Works on the images the dictionary holds when called. GetDuplicateTextures below loads
        /// every texture first. Each duplicate name is renamed to its kept name in every part's
        /// texture and then removed. Returns the number of duplicates found.
        /// </summary>
        public int RemoveDuplicateTextures()
        {
            Dictionary<string, string> dups = mTextureDict.GetDuplicateTextures();
            
            foreach (KeyValuePair<string, string> kp in dups)
            {
                foreach (ModelPart part in ModelPartList)
                {
                    if (part.Material.Texture != null)
                    {
                        if (part.Material.Texture.ContainsTexture(kp.Key))
                        {
                            part.Material.Texture.ReplaceTexture(kp.Key, kp.Value);
                        }
                    }
                }

                // Removed only after all parts have been renamed, so no part is left naming an
                // image that is gone.
                mTextureDict.RemoveTexture(kp.Key);
            }
            
            OptimizeSceneGraph();

            return dups.Count;
        }
        #endregion

        #region texture list management
        /// <summary>
        /// Loads every texture of the model, then maps each duplicate image's name to the name of
        /// the image it repeats.
        /// </summary>
        public Dictionary<string, string> GetDuplicateTextures()
        {
            foreach (string t in TextureList)
            {
                // The result is discarded; the call only puts each image into the dictionary so it
                // can be compared.
                GetTextureImage(t);
            }
            return mTextureDict.GetDuplicateTextures();
        }

        public void AddTextureDict(string name, TextureImage img)
        {
            // Only registers the image. No material is renamed, unlike UpdateTextures.
            mTextureDict.AddTexture(img, name);
        }

        public void RemoveTextureDict(string name)
        {
            mTextureDict.RemoveTexture(name);
        }

        /// <summary>
        /// Counts one use of the texture; RemoveUnusedTextures drops textures not counted since
        /// ResetTextureCount.
        /// </summary>
        public void CountTexture(string name)
        {
            mTextureDict.CountTexture(name);
        }

        public void ResetTextureCount()
        {
            mTextureDict.ResetTextureCount();
        }

        /// <summary>
        /// Meant to follow ResetTextureCount and a CountTexture call for each name still in use.
        /// </summary>
        public void RemoveUnusedTextures()
        {
            mTextureDict.RemoveUnusedTextures();
        }

        /// <summary>
        /// Renames a texture in every material and keeps img as its image under the new name;
        /// with equal names only the image is replaced.
        /// </summary>
        public void UpdateTextures(string oldName, string newName, TextureImage img)
        {
            foreach (Material mat in MaterialList)
            {
                if (mat.Texture != null && mat.Texture.ContainsTexture(oldName))
                {
                    mat.Texture.ReplaceTexture(oldName, newName);
                }
            }
            // Removal comes before adding, so when both names are equal the image is replaced
            // rather than added twice.
            mTextureDict.RemoveTexture(oldName);
            mTextureDict.AddTexture(img, newName);
        }
        #endregion

        #region model queries
        public double GetRadius()
        {
            // Taken from the bounding box of the whole scene graph.
            return GetBoundingBox().Radius;
        }

        public int GetLowestLOD()
        {
            // GetLODs is sorted ascending and never empty, so the first entry is the lowest; a
            // model without parts gives 100.
            return GetLODs()[0];
        }

        /// <summary>
        /// The triangle count of the largest part, or 0 when there are no parts.
        /// </summary>
        public int HighestTriangleCountPart()
        {
            int count = 0;
            foreach (ModelPart part in ModelPartList)
            {
                count = Math.Max(count, part.TriangleList.Count);
            }
            return count;
        }

        public bool HasEffects()
        {
            // Searches attached objects across the whole graph for an AttachedEffect.
            return AttachedObjectList.Exists(delegate(SceneGraphNode n) { return n is AttachedEffect; });
        }
        #endregion

        #region model changes
        /// <summary>
        /// Gives every attached object whose name an earlier one already has a new unique name.
        /// </summary>
        public void MakeAttachpointNamesUnique()
        {
            // Renamed names are also added, so later duplicates are checked against them. Three
            // objects named "light" become "light", "light00" and "light01".
            List<string> names = new List<string>();
            foreach (AttachedObject ao in AttachedObjectList)
            {
                if (names.Contains(ao.AttachPointName))
                {
                    ao.AttachPointName = GetUniqueAttachPointName(ao.AttachPointName);
                }
                names.Add(ao.AttachPointName);
            }
        }

        /// <summary>
        /// Fixes every active animation at the pose it has at the given time: it is replaced by a
        /// static transformation.
        /// </summary>
        public void RemoveActiveAnimations(double time)
        {
            foreach (SceneGraphNode node in NodeList)
            {
                for (int i = 0; i < node.Transform.Count; i++)
                {
                    // Animations are replaced at the same index, so the order of the transform
                    // items is kept. Inactive animations stay as they are.
                    Animation anim = node.Transform[i] as Animation;
                    if (anim != null && anim.Active)
                    {
                        node.Transform[i] = anim.GetTransformation(time);
                    }
                }
            }
        }

        /// <summary>
        /// Splits parts until none holds more than maxTriangles triangles, maxVertices different
        /// vertices or maxIndices indices (three per triangle). The triangles split off go to a new
        /// part beside the old one with the same material, LOD and transformation. A part is halved
        /// each time, or with fillParts keeps as many triangles as fit.
        /// </summary>
        public void SplitBigParts(int maxTriangles, int maxVertices, int maxIndices, bool fillParts)
        {
            // ModelPartList builds a new list on each read, so the parts added during a pass are
            // checked on the next pass. The loop ends after a full pass with no split.
            bool split = true;
            while (split)
            {
                split = false;
                foreach (ModelPart part in ModelPartList)
                {
                    // How many leading triangles the part can keep without breaking any of the
                    // limits.
                    int fit = CountFittingTriangles(part.TriangleList, maxTriangles, maxVertices, maxIndices);
                    if (fit < part.TriangleList.Count)
                    {
                        // Max(1, …) keeps at least one triangle in the old part. Example: 10000
                        // triangles with maxTriangles 3000 and fillParts keep 3000 and move 7000.
                        // Without fillParts, the part keeps 5000, and the next pass splits both
                        // halves again.
                        int keep = Math.Max(1, fillParts ? fit : part.TriangleList.Count / 2);
                        ModelPart newpart = new ModelPart(part.Material, part.LOD);
                        // The same transform items are added, so the new part sits exactly where
                        // the old one is.
                        newpart.Transform.AddRange(part.Transform);
                        newpart.TriangleList.AddRange(part.TriangleList.GetRange(keep, part.TriangleList.Count - keep));
                        part.TriangleList.RemoveRange(keep, part.TriangleList.Count - keep);
                        // The new part becomes a sibling under the same parent.
                        RootNode.GetParent(part).Children.Add(newpart);
                        split = true;
                    }
                }
            }
        }

        /// <summary>
        /// How many triangles from the start of the list stay within all three limits.
        /// </summary>
        private static int CountFittingTriangles(List<Triangle> triangles, int maxTriangles, int maxVertices, int maxIndices)
        {
            // Used as a set of distinct vertices, compared by the equality Vertex defines.
            Dictionary<Vertex, bool> vertices = new Dictionary<Vertex, bool>();
            for (int i = 0; i < triangles.Count; i++)
            {
                foreach (Vertex v in triangles[i].Vertices)
                {
                    vertices[v] = true;
                }
                // The limits are checked after triangle i is counted: i + 1 triangles and 3(i + 1)
                // indices. With maxIndices 9, i = 3 gives 12 > 9, so 3 is returned.
                if (i + 1 > maxTriangles || vertices.Count > maxVertices || 3 * (i + 1) > maxIndices)
                {
                    return i;
                }
            }
            return triangles.Count;
        }
        #endregion

        #region properties

        public List<Material> MaterialList
        {
            // Delegated to the root node.
            get { return this.mRootNode.MaterialList; }
        }

        public List<SceneGraphNode> NodeList
        {
            get
            {
                return this.mRootNode.NodeList;
            }
        }

        /// <summary>
        /// Builds a new list on every read. Its entries are typed as SceneGraphNode, so foreach
        /// loops over ModelPart cast each element.
        /// </summary>
        public List<SceneGraphNode> ModelPartList
        {
            get
            {
                List<SceneGraphNode> l = new List<SceneGraphNode>();
                foreach (SceneGraphNode node in this.NodeList)
                {
                    if (node is ModelPart)
                    {
                        l.Add(node);
                    }
                }
                return l;
            }
        }

        /// <summary>
        /// Builds a new list on every read, holding every AttachedObject in the graph.
        /// </summary>
        public List<SceneGraphNode> AttachedObjectList
        {
            get
            {
                List<SceneGraphNode> l = new List<SceneGraphNode>();
                foreach (SceneGraphNode node in this.NodeList)
                {
                    if (node is AttachedObject)
                    {
                        l.Add(node);
                    }
                }
                return l;
            }
        }

        public List<string> TextureList
        {
            get
            {
                // Gathers every non-empty texture name from the six slots of the textured
                // materials, each name once.
                List<string> textures = new List<string>();

                foreach (Material mat in this.MaterialList)
                {
                    if (mat.HasTextures())
                    {
                        if (mat.DiffuseTexture != string.Empty && !textures.Contains(mat.DiffuseTexture))
                        {
                            textures.Add(mat.DiffuseTexture);
                        }
                        if (mat.SpecularTexture != string.Empty && !textures.Contains(mat.SpecularTexture))
                        {
                            textures.Add(mat.SpecularTexture);
                        }
                        if (mat.BumpTexture != string.Empty && !textures.Contains(mat.BumpTexture))
                        {
                            textures.Add(mat.BumpTexture);
                        }
                        if (mat.DetailTexture != string.Empty && !textures.Contains(mat.DetailTexture))
                        {
                            textures.Add(mat.DetailTexture);
                        }
                        if (mat.NightmapTexture != string.Empty && !textures.Contains(mat.NightmapTexture))
                        {
                            textures.Add(mat.NightmapTexture);
                        }
                        if (mat.FresnelTexture != string.Empty && !textures.Contains(mat.FresnelTexture))
                        {
                            textures.Add(mat.FresnelTexture);
                        }

                    }
                }

                /** Sort the texture list */
                textures.Sort();

                return textures;
            }
        }

        /// <summary>
        /// Where the model stands on the earth; null when it is not placed.
        /// </summary>
        public ObjectPlacement Placement
        {
            get { return mPlacement; }
            set { mPlacement = value; }
        }

        public CrashTree CrashTree
        {
            get { return mCrashTree; }
            set { mCrashTree = value; }
        }

        public ObjectModel ShadowModel
        {
            get { return mShadowModel; }
            set { mShadowModel = value; }
        }

        /// <summary>
        /// Names of the liveries; entry 0 is the model's own textures and is always there.
        /// </summary>
        public List<string> Liveries
        {
            get { return mLiveries; }
        }

        /// <summary>
        /// Index in Liveries whose textures GetTextureImage returns. Choosing another livery
        /// forgets the loaded images, so they are looked up again in its folders.
        /// </summary>
        public int ActiveLivery
        {
            get { return mActiveLivery; }
            set
            {
                // The cache is cleared only when the index actually changes; assigning the same
                // value keeps the loaded images.
                if (value != mActiveLivery) mTextureDict.Clear();
                mActiveLivery = value;
            }
        }

        /// <summary>
        /// Each different texture of the materials once, in material order.
        /// </summary>
        public List<Texture> TextureObjectList
        {
            get
            {
                List<Texture> textures = new List<Texture>();
                foreach (Material mat in MaterialList)
                {
                    // Contains compares using Texture's Equals.
                    if (mat.Texture != null && !textures.Contains(mat.Texture)) textures.Add(mat.Texture);
                }
                return textures;
            }
        }

        /// <summary>
        /// Each diffuse texture name once, in material order.
        /// </summary>
        public List<string> DiffuseTextureList
        {
            get
            {
                List<string> textures = new List<string>();
                foreach (Material mat in MaterialList)
                {
                    // Only materials with textures contribute, and each diffuse name is added
                    // once.
                    if (mat.HasTextures() && !textures.Contains(mat.DiffuseTexture)) textures.Add(mat.DiffuseTexture);
                }
                return textures;
            }
        }

        public SceneGraphNode RootNode
        {
            get
            {
                return this.mRootNode;
            }
            set
            {
                // Replacing the root replaces the whole graph. The lists derived from the root
                // follow it.
                this.mRootNode = value;
            }
        }
        public Guid GUID
        {
            get
            {
                return mGUID;
            }
            set
            {
                mGUID = value;
            }
        }

        /** Compares two models by name */
        public static Comparison<ObjectModel> NameComparison = delegate(ObjectModel o1, ObjectModel o2)
        {
            // Compares with string.CompareTo. A null Name on o1 throws NullReferenceException.
            return o1.Name.CompareTo(o2.Name);
        };

        /** Returns a 'safe' name for this model */
        public string GetFilename()
        {
            // Each of these characters becomes '_', so "A/B:C" yields "A_B_C".
            char[] invalidChars = { '/', '?', '<', '>', '\\', ':', '*', '|', '\"' };
            string w = this.Name;
            foreach (char c in invalidChars) w = w.Replace(c, '_');
            return w;
        }

        public string Name
        {
            get
            {
                return this.mName;
            }
            set
            {
                this.mName = value;
                // Strips leading and trailing NUL and space characters, so "Tank\0\0" becomes
                // "Tank". A null value throws on Trim.
                this.mName = mName.Trim('\0', ' ');
            }
        }

        public string FilePath
        {
            get
            {
                return this.mPath;
            }
            set
            {
                this.mPath = value;
            }
        }
        #endregion

        #region part creation and removal methods
        public ModelPart GetPart(SceneGraphNode parent, Material mat, int LOD)
        {
            // Only direct children of parent are searched, and the material is compared with ==.
            // Parts flagged EmptyLOD are never reused.
            foreach (SceneGraphNode node in parent.Children)
            {
                if (node is ModelPart)
                {
                    ModelPart part = node as ModelPart;
                    if (part.Material == mat && part.LOD == LOD && !part.EmptyLOD)
                        return part;
                }
            }

            ModelPart newpart = new ModelPart(mat, LOD);
            parent.Children.Add(newpart);
            return newpart;
        }

        /// <summary>
        /// returns part with specified material, creates one if not existent
        /// set lod to max
        /// </summary>
        public ModelPart GetPart(SceneGraphNode parent, Material mat)
        {

            foreach (SceneGraphNode node in parent.Children)
            {
                if (node is ModelPart)
                {
                    ModelPart part = node as ModelPart;
                    // With no LOD argument, a matching part of any LOD is returned.
                    if (part.Material == mat && !part.EmptyLOD)
                        return part;
                }
            }

            ModelPart newpart = new ModelPart(mat);
            // A part created here gets LOD 100.
            newpart.LOD = 100;
            parent.Children.Add(newpart);
            return newpart;
        }

        public ModelPart GetPart(SceneGraphNode parent, Color col1, Color col2)
        {
            // A matching material anywhere in the graph is reused, so parts share one material
            // object. Otherwise a new material is made, and it joins MaterialList only through the
            // new part.
            Material mat = FindMaterial(col1, col2);           
            if (mat == null) mat = new Material(col1, col2);
            return GetPart(parent, mat);
        }

        public ModelPart GetPart(SceneGraphNode parent, Color col1, Color col2, Color col3, Color col4)
        {
            Material mat = FindMaterial(col1, col2, col3, col4);
            if (mat == null) mat = new Material(col1, col2, col3, col4);
            return GetPart(parent, mat);
        }

        public ModelPart GetPart(SceneGraphNode parent, Texture tex, Color col1, Color col2, Color col3, Color col4)
        {
            Material mat = FindMaterial(tex, col1, col2, col3, col4);
            if (mat == null) mat = new Material(tex, col1, col2, col3, col4);
            return GetPart(parent, mat);
        }

        public ModelPart GetPart(SceneGraphNode parent, string tex, Color col1, Color col2)
        {
            Material mat = FindMaterial(tex, col1, col2);
            if (mat == null) mat = new Material(tex, col1, col2);
            return GetPart(parent, mat);
        }
        #endregion

        #region Object Manipulation
        public void Scale(double s)
        {
            this.Scale(s, s, s);
        }

        /// <summary>
        /// The old root is wrapped in a new node that carries the scale. The optimisation that
        /// follows may merge that node into its only child.
        /// </summary>
        public void Scale(double s_x, double s_y, double s_z)
        {
            Transformation t = new Transformation();
            t.SetScale(s_x, s_y, s_z);
            SceneGraphNode parent = new SceneGraphNode();
            parent.Transform.Add(t);
            parent.Children.Add(this.RootNode);
            this.RootNode = parent;
            OptimizeSceneGraph();
        }

        public void Move(double m_x, double m_y, double m_z)
        {
            Transformation t = new Transformation();
            // Same wrapping as Scale, but with a translation.
            t.SetTranslation(m_x, m_y, m_z);
            SceneGraphNode parent = new SceneGraphNode();
            parent.Transform.Add(t);
            parent.Children.Add(this.RootNode);
            this.RootNode = parent;
            OptimizeSceneGraph();
        }

        public void Rotate(double heading, double pitch, double roll)
        {
            Transformation t = new Transformation();
            // Same wrapping as Scale, but with a rotation built from Euler angles.
            t.SetRotationByEulerAngles(heading, pitch, roll);
            SceneGraphNode parent = new SceneGraphNode();
            parent.Transform.Add(t);
            parent.Children.Add(this.RootNode);
            this.RootNode = parent;
            OptimizeSceneGraph();
        }
        #endregion

        #region Statistics
        public ObjectStatistics GetStatistics()
        {
            return this.GetStatistics(false);
        }

        /// <summary>
        /// Adds one StatisticsPart per model part to the entry for that part's LOD.
        /// </summary>
        public ObjectStatistics GetStatistics(bool excludeEmptyTriangles)
        {
            ObjectStatistics s = new ObjectStatistics();

            ObjectModel3DSettings set = new ObjectModel3DSettings();

            foreach (ModelPart part in ModelPartList)
            {
                StatisticsLOD lod = s.GetLOD(part.LOD);
                StatisticsPart p = new StatisticsPart();
                if (excludeEmptyTriangles)
                {
                    foreach (Triangle t in part.TriangleList)
                    {
                        // With excludeEmptyTriangles, only triangles larger than
                        // SmallTriangleLimit are counted. Vertices are always counted in full.
                        if (t.GetArea() > set.SmallTriangleLimit)
                        {
                            p.Triangles++;
                        }
                    }
                }
                else
                {
                    p.Triangles = part.TriangleList.Count;
                }
                p.Vertices = part.VertexList.Count;
                if (part.Material != null)
                {
                    p.Texture = part.Material.DiffuseTexture;
                }
                lod.PartList.Add(p);
            }

            return s;
        }
        #endregion

        #region Bounding Box
        public BoundingBox GetBoundingBox()
        {
            return this.RootNode.GetBoundingBox();
        }
        #endregion

        #region memory optimizers
        /// <summary>
        /// Turns diffuse, specular and emissive colours to maximum if it contains a texture with an alpha channel
        /// </summary>
        public void SetAlphaTextures()
        {
            foreach (Material mat in MaterialList)
            {
                if (mat.Texture != null)
                {
                    // Loading through GetTextureImage also leaves each image cached in the
                    // dictionary.
                    TextureImage img = GetTextureImage(mat.Texture.FileName);
                    if (img != null)
                    {
                        if (img.HasAlphaChannel())
                        {
                            mat.SetDefaultTransparent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The steps run in a fixed order: merge, collapse nodes, collapse parts, collapse attached
        /// objects, then remove empty nodes. Empty nodes left behind by the earlier steps are
        /// removed last.
        /// </summary>
        public void OptimizeSceneGraph(bool mergeDuplicateChilds, bool collapseNodes, 
            bool collapseModelParts, bool collapseAttachedObjects, bool removeEmptyNodes)
        {

            if (mergeDuplicateChilds)
            {
                this.RootNode.MergeDuplicateChilds();
            }

            if (collapseNodes)
            {
                this.CollapseNodes();
            }

            if (collapseModelParts)
            {
                this.CollapseModelParts();
            }

            if (collapseAttachedObjects)
            {
                this.CollapseAttachedObjects();
            }

           if (removeEmptyNodes)
           {
               this.RemoveEmptyNodes();
           }

        }

        public void OptimizeSceneGraph()
        {
            // The settings are read again on each call.
            ObjectModel3DSetting set = new ObjectModel3DSetting();
            OptimizeSceneGraph(set.MergeDuplicateChildren, set.CollapseNodes, set.CollapseModelParts, set.CollapseAttachedObjects, set.RemoveEmptyNodes);
        }

        /// <summary>
        /// Wraps the root so that the old root also has a parent. A part that is not already a
        /// direct child of its target root loses its triangles, transformed into root space, to a
        /// part under that root. The target is the animation root for animated parts and the new
        /// root otherwise.
        /// </summary>
        private void CollapseModelParts()
        {
            SceneGraphNode newroot = new SceneGraphNode();
            newroot.Children.Add(this.RootNode);
            this.RootNode = newroot;

            foreach (ModelPart part in ModelPartList)
            {
                SceneGraphNode root;
                if (part.IsAnimated(this.RootNode))
                {
                    root = part.GetAnimationRoot(this.RootNode);
                }
                else
                {
                    root = this.RootNode;
                }

                if (RootNode.GetParent(part) != null &&
                    RootNode.GetParent(part) != root &&
                    part != root)
                {
                    //
                    // Step 1: store the triangles of the part
                    //
                    ModelPart newpart = GetPart(root, part.Material, part.LOD);
                    // The transformation from the target root down to the part. Applying it to the
                    // triangles preserves their world position inside the gathering part.
                    Transformation t = root.GetTransformation(part);
                    foreach (Triangle tri in part.TriangleList)
                    {
                        newpart.TriangleList.Add(t.Apply(tri));
                    }
                    part.TriangleList.Clear();


                    //
                    // Step 2: Create a new part and add this part's children (if not compressed)
                    //
                    SceneGraphNode compressed_part = new SceneGraphNode();
                    // The plain node keeps the part's transform items, so its children stay where
                    // they were.
                    foreach (TransformItem it in part.Transform) compressed_part.Transform.Add(it);
                    foreach (SceneGraphNode n in part.Children) compressed_part.Children.Add(n);

                    //
                    // Step 3: Add new compressed part to parent's part list, remove child
                    //
                    SceneGraphNode parent = RootNode.GetParent(part);
                    // The replacement is added before the part is removed.
                    parent.Children.Add(compressed_part);
                    parent.RemoveChild(part);
                }
            }
        }

        /// <summary>
        /// Wraps the root, then moves each attached object that is not a direct child of its target
        /// root under that root. Its position is baked through the old transformation and its
        /// transform items are cleared.
        /// </summary>
        private void CollapseAttachedObjects()
        {
            SceneGraphNode newroot = new SceneGraphNode();
            newroot.Children.Add(this.RootNode);
            this.RootNode = newroot;

            foreach (AttachedObject node in this.AttachedObjectList)
            {
                SceneGraphNode root;

                if (node.IsAnimated(this.RootNode))
                {
                    root = node.GetAnimationRoot(this.RootNode);
                }
                else
                {
                    root = this.RootNode;
                }

                if (RootNode.GetParent(node) != null &&
                    RootNode.GetParent(node) != root &&
                    node != root)
                {
                    // Computed before the node leaves its parent, because the path from the root
                    // to the node no longer exists after RemoveChild.
                    Transformation t = root.GetTransformation(node);

                    //
                    // Step 1: Add new compressed part to root node node list, remove child from ist parent list
                    //
                    SceneGraphNode parent = RootNode.GetParent(node);

                    parent.RemoveChild(node);
                    root.Children.Add(node);

                    // The position is transformed before the transform items are cleared, so the
                    // world position is kept.
                    node.Position = t.Apply(node.Position);
                    node.Transform.Clear();
                }
            }
        }

        /// <summary>
        /// A plain node with exactly one plain child is removed when neither of them is animated.
        /// Its transformation is merged into the child. Passes repeat until a pass finds nothing.
        /// </summary>
        private void CollapseNodes()
        {
            bool complete;
            do
            {
                complete = false;
                foreach (SceneGraphNode node in this.NodeList)
                {
                    if (node.Children.Count == 1 && !node.HasAnimation() && !node.Children[0].HasAnimation() &&
                        !(node is ModelPart) && !(node.Children[0] is ModelPart) &&
                        !(node is AttachedObject) && !(node.Children[0] is AttachedObject))
                    {
                        // The child's transforms are replaced by one combined transformation, so
                        // the child keeps its placement without its parent.
                        Transformation child = node.GetTotalTransformation(node.Children[0]);
                        node.Children[0].Transform.Clear();
                        node.Children[0].Transform.Add(child);
                        if (node == RootNode)
                        {
                            // When the root has only one qualifying child, the child becomes the
                            // new root.
                            RootNode = node.Children[0];
                        }
                        else
                        {
                            SceneGraphNode parent = RootNode.GetParent(node);
                            parent.RemoveChild(node);
                            parent.Children.Add(node.Children[0]);
                        }

                        complete = true;
                    }
                }
            } while (complete);
        }

        private void RemoveEmptyNodes()
        {
            foreach (SceneGraphNode node in this.NodeList)
            {
                // Removes every node whose subtree has no content. The root is kept even when it
                // is empty.
                if (!node.HasContentTree() && node != RootNode)
                {
                    SceneGraphNode parent = RootNode.GetParent(node);
                    if (parent != null)
                        parent.RemoveChild(node);
                }
            }
        }
        #endregion

        #region helper functions for 16 bit indices
        /// <summary>
        /// Splits parts until none has more than 65535 vertices or indices, the largest value an
        /// unsigned 16-bit index holds. The loop restarts after any split.
        /// </summary>
        public void Prepare16Bit()
        {
            bool complete = true;
            while (complete)
            {
                complete = false;
                foreach (ModelPart part in ModelPartList)
                {
                    if (part.VertexList.Count > 65535 || part.IndexList.Count > 65535)
                    {
                        ModelPart newpart = new ModelPart(part.Material, part.LOD);

                        SceneGraphNode parent = RootNode.GetParent(part);
                        parent.Children.Add(newpart);
                        int stop = part.TriangleList.Count - 1;
                        int half = part.TriangleList.Count / 2;
                        // Moves the triangles from the end down to half + 1 into the new part, in
                        // reverse order. With 101 triangles, stop is 100 and half is 50, so 50
                        // move and 51 stay.
                        for (int i = stop; i > half; i--)
                        {
                            newpart.TriangleList.Add(part.TriangleList[i]);
                            part.TriangleList.RemoveAt(i);
                        }

                        complete = true;
                    }
                }
            }
        }
        #endregion

        #region cleanup
        /// <summary>
        /// Optimises the graph, removes tiny triangles, gives zero-length normals the triangle's
        /// normal, and then removes empty parts. Returns one message per change.
        /// </summary>
        public List<string> CleanUp()
        {
            List<string> l = new List<string>();

            OptimizeSceneGraph();

            ObjectModel3DSettings set = new ObjectModel3DSettings();

            foreach (ModelPart part in ModelPartList)
            {


                // Walks backwards, so a removal does not shift the triangles not yet visited.
                for (int i = part.TriangleList.Count - 1; i >= 0; i--)
                {
                    if (part.TriangleList[i].GetArea() < set.SmallTriangleLimit)
                    {
                        part.TriangleList.Remove(part.TriangleList[i]);
                        l.Add("Cleanup: Did remove triangle with zero area");
                    }
                    else
                    {
                        foreach (Vertex v in part.TriangleList[i].Vertices)
                        {
                            if (v.Normal.Length() == 0)
                            {
                                // Once set, the normal is no longer zero, so a vertex shared with
                                // other triangles is fixed only once.
                                v.Normal = part.TriangleList[i].GetNormal();
                                l.Add("Cleanup: Found normal with zero length, set to triangle normal");
                            }
                        }
                    }
                }


            }

            foreach (ModelPart part in ModelPartList)
            {
                // Parts with children and parts flagged EmptyLOD are kept even when they hold no
                // triangles.
                if (part.Children.Count == 0 && part.TriangleList.Count == 0 && !part.EmptyLOD)
                {
                    RootNode.GetParent(part).RemoveChild(part);
                    l.Add("Cleanup: Removed empty model part");
                }
            }

            return l;
        }
        #endregion

        #region LOD helper functions
        /// <summary>
        /// Get the used LOD values in all modelparts
        /// </summary>
        public List<int> GetLODs()
        {
            // The distinct LODs of all parts, sorted ascending. Returns a single 100 when the
            // model has no parts.
            List<int> l = new List<int>();
            foreach (ModelPart part in this.ModelPartList)
            {
                if (!l.Contains(part.LOD))
                {
                    l.Add(part.LOD);
                }
            }
            if (l.Count == 0)
            {
                l.Add(100);
            }
            l.Sort();
            return l;
        }
        /// <summary>
        /// Returns true if an lod contains no parts at all instead of parts with no child nodes
        /// </summary>
        public bool ContainsEmptyLOD()
        {
            foreach (ModelPart part in ModelPartList)
            {
                if (part.EmptyLOD)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetNumberOfLODs()
        {
            return GetLODs().Count;
        }
        public void RemoveLOD(int value)
        {
            // Any node with that LOD is removed along with its subtree, not only parts. The root
            // has no parent and is never removed.
            foreach (SceneGraphNode node in NodeList)
            {
                if (node.LOD == value && RootNode.GetParent(node) != null)
                {
                    RootNode.GetParent(node).RemoveChild(node);
                }
            }
        }

        public void MoveLOD(int from, int to)
        {
            // When to is already in use, the two LODs merge into one.
            foreach (SceneGraphNode node in this.NodeList)
            {
                if (node.LOD == from)
                {
                    node.LOD = to;
                }
            }
        }

        public void CloneLOD(int from, int to)
        {
            foreach (ModelPart part in this.ModelPartList)
            {
                if (part.LOD == from)
                {
                    // The clone is placed beside the original under the same parent. The
                    // original's transform items are added to it by reference.
                    ModelPart clone = part.Clone();
                    clone.LOD = to;
                    foreach (TransformItem it in part.Transform)
                    {
                        clone.Transform.Add(it);
                    }

                    //
                    // Add cloned part to parent's part list
                    //
                    SceneGraphNode parent = RootNode.GetParent(part);
                    parent.Children.Add(clone);
                }
            }
        }
        #endregion

        #region animation
        /// <summary>
        /// Returns the length of the longest animation in the scene graph
        /// </summary>
        public double GetAnimationLength()
        {
            // Returns 0 when no node is animated, so HasAnimation is true only for a positive
            // length.
            double length = 0;
            foreach (SceneGraphNode node in NodeList)
            {
                if (node.GetAnimationLength() > length)
                {
                    length = node.GetAnimationLength();
                }
            }
            return length;
        }

        public bool HasAnimation()
        {
            if (GetAnimationLength() > 0)
                return true;

            return false;
        }
        #endregion

       
        #region material search
        public Material FindMaterial(string textureName)
        {
            foreach (Material mat in this.MaterialList)
            {
                // The first material whose texture has exactly this file name.
                if (mat.Texture != null && mat.Texture.FileName == textureName)
				{
					return mat;
				}
			}
			return null;
		}
		
		public Material FindMaterial(Color col1, Color col2)
		{
			Color c1,c2;
			
			foreach (Material mat in this.MaterialList)
			{
				// Only materials without textures can match. Each colour is found by its type and
				// compared with ==.
				if (!mat.HasTextures())
				{
					c1 = mat.Find(col1.type);
					c2 = mat.Find(col2.type);
					if (c1 != null && c2 != null && c1 == col1 && c2 == col2)
					{
						return mat;
					}
				}
			}
			return null;
		}

        public Material FindMaterial(Color col1, Color col2, Color col3, Color col4)
        {
            Color c1, c2, c3, c4;

            foreach (Material mat in this.MaterialList)
            {
                if (!mat.HasTextures())
                {
                    c1 = mat.Find(col1.type);
                    c2 = mat.Find(col2.type);
                    c3 = mat.Find(col3.type);
                    c4 = mat.Find(col4.type);
                    if (c1 != null && c2 != null && c3 != null && c4 != null &&
                        c1 == col1 && c2 == col2 && c3 == col3 && c4 == col4)
                    {
                        return mat;
                    }
                }
            }
            return null;
        }


		public Material FindMaterial(string tex, Color col1, Color col2)
		{
			Color c1,c2;
			
			foreach (Material mat in this.MaterialList)
			{
				c1 = mat.Find(col1.type);
				c2 = mat.Find(col2.type);
				// The textured variants also require the texture file name to match.
				if (c1 != null && c2 != null && mat.Texture != null  && c1 == col1 && c2 == col2 && mat.Texture.FileName == tex)
				{
					return mat;
				}
			}
			return null;
		}
		
		public Material FindMaterial(string tex, Color col1, Color col2, Color col3, Color col4)
		{
			Color c1,c2,c3,c4;
			
			foreach (Material mat in this.MaterialList)
			{
				c1 = mat.Find(col1.type);
				c2 = mat.Find(col2.type);
				c3 = mat.Find(col3.type);
				c4 = mat.Find(col4.type);
				if (c1 != null && c2 != null && c3 != null && c4 != null && mat.Texture != null  && c1 == col1 && c2 == col2 && c3 == col3 && c4 == col4 && mat.Texture.FileName == tex)
				{
					return mat;
				}
			}
			return null;
		}

        public Material FindMaterial(Texture tex, Color col1, Color col2, Color col3, Color col4)
        {
            Color c1, c2, c3, c4;

            foreach (Material mat in this.MaterialList)
            {
                c1 = mat.Find(col1.type);
                c2 = mat.Find(col2.type);
                c3 = mat.Find(col3.type);
                c4 = mat.Find(col4.type);
                // Here the texture is compared with == against the given Texture object rather
                // than by file name.
                if (c1 != null && c2 != null && c3 != null && c4 != null && c1 == col1 && c2 == col2 && c3 == col3 && c4 == col4 && mat.Texture == tex)
                {
                    return mat;
                }
            }
            return null;
        }
        #endregion
		
		#region attachpoint name generation
		public string GetUniqueAttachPointName(string start)
		{
			int nr = 0;
			while (true)
			{
				// Appends a counter with at least two digits and returns the first unused name.
				// "door" gives "door00", or "door01" when "door00" is taken; from 100 on, three
				// digits are used.
				string cn = start + nr.ToString("00");

				bool found = true;
				foreach (AttachedObject ap in this.AttachedObjectList)
				{
					if (ap.AttachPointName == cn)
					{
						found = false;
					}
				}
								
				if (found)
				{
					return cn;
				}
				
				nr++;
			}
		}
		#endregion
		
		#region flip triangles
		public void FlipTriangles()
		{
			foreach(ModelPart part in ModelPartList)
			{
				foreach (Triangle tri in part.TriangleList)
				{
					// Every triangle of every part is flipped.
					tri.Flip();
				}
			}
		}

        /** Flips all triangles that are inverse ordered to their normals */
        public void FlipInverseNormals()
        {
            foreach (ModelPart part in ModelPartList)
            {
                foreach (Triangle tri in part.TriangleList)
                {
                    // When the geometric normal points against the first vertex's normal, the
                    // triangle's vertex normals are reversed. Its winding order stays.
                    if (tri.GetNormal().Dot(tri.Vertices[0].Normal) < 0)
                    {
                        foreach (Vertex v in tri.Vertices)
                        {
                            v.Normal.Flip();
                        }
                    }
                }
            }
        }
        #endregion
		
		#region material management
        public void RemoveMaterial(Material mat)
        {
            // ModelPartList is rebuilt on every read here. Walking backwards keeps the remaining
            // indices valid as parts are removed. Each removed part takes its children with it.
            for (int i = ModelPartList.Count - 1; i >= 0; i--)
            {
                ModelPart part = ModelPartList[i] as ModelPart;
                if (part.Material == mat)
                {
                    RootNode.GetParent(part).RemoveChild(part);
                }
            }
        }
        #endregion
    }
}
