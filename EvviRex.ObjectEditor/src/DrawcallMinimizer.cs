using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EvviRex.ObjectModel3D;
using EvviRex.TextureObject;
using EvviRex.TextureWriter;
using EvviRex.Interfaces;
using Color = EvviRex.ObjectModel3D.Color;

namespace EvviRex.ObjectEditor
    {
    /// <summary>
    /// All functions for minimizing the amount of drawcalls for a given object.
    /// </summary>
    public partial class DrawcallMinimizer : TransmitProgressMessage
        {
        /// <summary>
        /// The object of which the drawcalls should be minimized.
        /// </summary>
        private ObjectModel mObj;

        private List<Texture.TextureType> subTextures;
        private TextureCombiner textureCombiner;
        private Dictionary<Texture.TextureType, Dictionary<int, TextureImage>> subTexDict;
        private Dictionary<string, bool> rotatedDict;
        private Dictionary<string, string> nameDict;
        private Dictionary<string, Vector3d> offsetDict;
        private Dictionary<string, Vector3d> scaleDict;
        private Dictionary<Texture.TextureType, string> texSuffix;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj">The object of which the drawcalls should be minimized.</param>
        public DrawcallMinimizer(ObjectModel obj)
            {
            mObj = obj;
            EventDistributor.Instance.RegisterComponent(this);
            }

        /// <summary>
        /// This event is thrown to report the progress of minimizing drawcalls.
        /// </summary>
        public event ProgressMessage ProgressMessage;

        /// <summary>
        /// Destructor.
        /// </summary>
        ~DrawcallMinimizer()
            {
            EventDistributor.Instance.UnRegisterComponent(this);
            }

        /// <summary>
        /// Raises the ProgressMessage event.
        /// </summary>
        private void RaiseProgressMessage(double progress)
            {
            if (ProgressMessage != null)
                {
                ProgressMessage(progress, "Minimizing drawcalls");
                }
            }


        /// <summary>
        /// Tries to minimize the amount of drawcalls for mObj.
        /// The algorithm works as follows:
        /// - For every texture in mObj, try to detect an equal one to replace it.
        /// - For every part of mObj without a texture, create a 32x32 texture in the colour of that part. 
        /// - Combine all textures into a single texture sheet. The smaller resolution textures are repeated as necessary to 
        ///   maintain texture coordinates.
        /// - Update the texture coordinates to point to the correct part of the texture sheet.
        /// </summary>
        /// <param name="textureFolder">The folder to save the new textures to.</param>
        /// <param name="baseName">The name of the output object, this name (static_</param>
        /// <param name="writeTextures">Boolean to specify whether to write the textures to disk. Mainly used for testing.</param>
        /// <param name="textureFormat">The file format of the new textures.</param>
        /// <param name="textureSize">The resolution of the new texture sheet.</param>
        /// <param name="repeatingTextures">Whether repeating textures should be repeated.</param>
        public void MinimizeDrawcalls(string textureFolder, 
            string baseName,
            bool writeTextures, TextureFormatWrite textureFormat, 
            TextureSize textureSize,
            bool repeatingTextures)
            {         
            // Duplicates are removed first so that identical images land on the sheet once and
            // every part using them shares one slot.
            RemoveDuplicateTextures();
            // Untextured materials get a colour texture before merging, so every textured material
            // can be packed into the same sheets.
            ReplaceColoursByTextures();
            // Progress runs from 0.0 to 0.25 in duplicate removal, 0.25 to 0.5 in colour
            // replacement and 0.55 to 0.9 in merging.
            MergeTextures(textureFolder, baseName, writeTextures, textureFormat, textureSize, repeatingTextures);
            RaiseProgressMessage(1.0);
            }

        /// <summary>
        /// Detects and removes textures with exactly the same pixel info from mObj.
        /// </summary>
        private void RemoveDuplicateTextures()
            {
            Dictionary<string, string> d = mObj.GetDuplicateTextures();

            int i = 0;
            foreach (ModelPart part in mObj.ModelPartList)
                {
                // Progress for this step stays in the range 0.0 to 0.25; with 8 parts, the third
                // part (i = 2) reports 2 / 8 / 4 = 0.0625.
                RaiseProgressMessage(Convert.ToDouble(i) / Convert.ToDouble(mObj.ModelPartList.Count) / 4.0);
                if (part.Material.Texture != null)
                    {
                    List<string> l = part.Material.GetTextures();
                    // Only materials with exactly one texture are checked, so lightmaps and other
                    // subtextures are never swapped for a duplicate.
                    if (l.Count == 1)
                        {
                        string tex = l[0];
                        if (d.ContainsKey(tex))                 //Note: no duplicate removal for lightmaps
                            {
                            part.Material.Texture.ReplaceTexture(tex, d[tex]);
                            // The duplicate's image is dropped from the texture dictionary once
                            // no part refers to it any more.
                            if (!mObj.ModelPartList.OfType<ModelPart>().Any(p => p.Material.Texture != null && p.Material.GetTextures().Contains(tex)))
                                {
                                mObj.RemoveTextureDict(tex);
                                }
                            }
                        }
                    }
                i++;
                }
            mObj.OptimizeSceneGraph();
            }

        /// <summary>
        /// Create a 32x32 texture based on the given part colour.
        /// </summary>
        /// <param name="m">The material to create the texture for.</param>
        /// <returns>The newly created texture.</returns>
        private TextureImage CreateColorTexture(Material m)
            {
            // The material's index in MaterialList makes the name unique per material, so material
            // 3 gets "col3.bmp".
            int i = mObj.MaterialList.IndexOf(m);
            TextureImage tex = new TextureImage(32, 32, m.DiffuseColor);
            string texname = String.Format("col{0}.bmp", i);
            m.Texture = new Texture(texname);
            mObj.AddTextureDict(texname, tex);
            // The new texture is registered and counted just like a loaded one, so later steps
            // treat it as a normal texture.
            mObj.CountTexture(texname);
            return tex;
            }

        /// <summary>
        /// Set the colour params based on the given texture.
        /// </summary>
        /// <param name="m">The material to set the colours for.</param>
        /// <param name="tex">The texture to derive the colours from.</param>
        private static void SetMaterialColourTexture(Material m, TextureImage tex)
            {
            if (tex.HasAlphaChannel())
                {
                // Textures with alpha make the material transparent, using the lowest alpha found
                // in the image.
                m.SetDefaultTransparent(tex.GetMinimumAlphaValue());
                }
            // Colours are set to white diffuse and ambient with black emissive and specular, so
            // the texture alone decides the shown colour.
            Color ambCol = new Color(1.0, 1.0, 1.0, Color.colorType.Diffuse);
            m.SetColor(ambCol);      //Ambient tint has no effect!?
            Color difCol = new Color(1.0, 1.0, 1.0, Color.colorType.Ambient);
            m.SetColor(difCol);
            Color emiCol = new Color(0.0, 0.0, 0.0, Color.colorType.Emissive);
            m.SetColor(emiCol);
            Color speCol = new Color(0.0, 0.0, 0.0, Color.colorType.Specular);
            m.SetColor(speCol);
            }

        /// <summary>
        /// Sets un-mapped vertices to point to UV coordinate (0.5, 0.5).
        /// </summary>
        /// <param name="m"></param>
        private void ResetTextureMapping(Material m)
            {
            foreach (ModelPart part in mObj.ModelPartList)
                {
                if (part.Material == m)
                    {
                    // Vertices without a mapping are pointed at the centre of the 32x32 colour
                    // texture.
                    part.ResetTextureMapping();
                    }
                }
            }

        /// <summary>
        /// Returns a list of textures to be combined. The procedure is the following:
        /// - For every texture in mObj, find the exactly same, larger, texture and add this to the 
        ///   local texture list.
        /// - For every material in mObj, create a 32x32 texture and add this to the local texture list.
        /// - Set the texture of every material to a 32x32 texture based on its colour properties.
        /// </summary>
        private void ReplaceColoursByTextures()
            {
            int i = 0;
            foreach (Material m in mObj.MaterialList)
                {
                // This divides by the part count although the loop runs over materials, so the
                // value goes past 0.5 only when there are more materials than parts.
                RaiseProgressMessage(0.25 + Convert.ToDouble(i) / Convert.ToDouble(mObj.ModelPartList.Count) / 4.0);
                if (!m.HasTextures())
                    {
                    TextureImage img = CreateColorTexture(m);
                    SetMaterialColourTexture(m, img);
                    ResetTextureMapping(m);
                    }
                i++;
                }
            }

        /// <summary>
        /// Every sub-texture type that any of the given textures has.
        /// </summary>
        private static List<Texture.TextureType> GetSubTextureTypes(Dictionary<string, Texture> textures)
            {
            List<Texture.TextureType> types = new List<Texture.TextureType>();
            foreach (Texture tex in textures.Values)
                {
                foreach (Texture.TextureType type in Enum.GetValues(typeof(Texture.TextureType)))
                    {
                    if (tex.HasSubTexture(type) && !types.Contains(type))
                        types.Add(type);
                    }
                }
            return types;
            }

        /// <summary>
        /// Initialise the suffix dictionary.
        /// </summary>
        /// <returns></returns>
        private static Dictionary<Texture.TextureType, string> GetTextureSuffices()
            {
            Dictionary<Texture.TextureType, string> texNameDict = new Dictionary<Texture.TextureType, string>();
            texNameDict.Add(Texture.TextureType.Bump, "bump");
            texNameDict.Add(Texture.TextureType.Detail, "detail");
            texNameDict.Add(Texture.TextureType.Emissive, "lm");
            texNameDict.Add(Texture.TextureType.Fresnel, "fresnel");
            texNameDict.Add(Texture.TextureType.Reflection, "reflection");
            texNameDict.Add(Texture.TextureType.Specular, "specular");
            return texNameDict;
            }

        /// <summary>
        /// Initialise all dictionaries and objects.
        /// </summary>
        private void InitObjects(TextureSize textureSize)
            {
            scaleDict = new Dictionary<string, Vector3d>();
            offsetDict = new Dictionary<string, Vector3d>();
            nameDict = new Dictionary<string, string>();
            rotatedDict = new Dictionary<string, bool>();
            subTexDict = new Dictionary<Texture.TextureType, Dictionary<int, TextureImage>>();
            textureCombiner = new TextureCombiner(textureSize);
            texSuffix = GetTextureSuffices();
            }

        /// <summary>
        /// This function saves all textures in combination.
        /// </summary>
        private void SaveCombinedTextures(string textureFolder, 
            string baseName, bool writeTextures,
            TextureFormatWrite texFormat)
            {
            string extension = texFormat.ToString().ToLower();

            if (extension == "dxtbmp")
                {
                extension = "bmp";
                }

            List<TextureImage> ilist = textureCombiner.TextureImages;

            AllTextureWriter writer = new AllTextureWriter();
            //Save combined texture sheet
            foreach (TextureImage img in ilist)
                {
                // Sheet files are named by their index in the combiner list, for example
                // "folder\\base_0.png".
                string path = Path.Combine(textureFolder, string.Format("{0}_{1}.{2}", baseName, ilist.IndexOf(img), extension));

                if (writeTextures)
                    {
                    img.Path = path;
                    //Write texture to disk.
                    writer.Write(img, path, texFormat);	
                    }
                // The read format is parsed from the write format's name, so every
                // TextureFormatWrite name must also exist in TextureFormatRead.
                img.SourceFormat =(TextureFormatRead) Enum.Parse(typeof(TextureFormatRead), texFormat.ToString());
                mObj.AddTextureDict(Path.GetFileName(path), img);
                mObj.CountTexture(Path.GetFileName(path));
                }

            //Save sub textures
            foreach (KeyValuePair<Texture.TextureType, Dictionary<int, TextureImage>> kpOuter in subTexDict)
                {
                foreach (KeyValuePair<int, TextureImage> kpInner in kpOuter.Value)
                    {
                    // Subtexture sheets share the main sheet index and add a type suffix, for
                    // example "base_2_bump.png".
                    string path = Path.Combine(textureFolder, string.Format("{0}_{1}_{2}.{3}", baseName, kpInner.Key, texSuffix[kpOuter.Key], extension));
                    
                    if (writeTextures)
                        {
                        //Write texture to disk.
                        writer.Write((kpInner.Value), path, texFormat);	
                        }
                    mObj.AddTextureDict(Path.GetFileName(path), kpInner.Value);
                    mObj.CountTexture(Path.GetFileName(path));
                    }
                }
            }

        /// <summary>
        /// Update texture coordinates to point to the new area of texture.
        /// </summary>
        private void UpdateTextureMapping()
            {
            foreach (ModelPart part in mObj.ModelPartList)
                {
                if (part.Material.HasTextures())
                    {
                    string fileName = part.Material.Texture.FileName;		//We can do this only once, but this is clearer
                    if (fileName != null && nameDict.ContainsKey(fileName))
                        {
                        // Coordinates are normalized before scale, offset and rotation are
                        // applied, so UVs that go beyond 0..1 land inside this texture's slot on
                        // the sheet.
                        part.NormalizeTextureCoordinates();
                        part.UpdateTextureMapping(scaleDict[fileName], offsetDict[fileName], rotatedDict[fileName]);	
                        }
                    }
                }
            }

        /// <summary>
        /// Replace all original textures with their new accumulated ones.
        /// </summary>
        private void ReplaceTextures()
            {
            foreach (ModelPart part in mObj.ModelPartList)
                {
                if (part.Material != null && part.Material.HasTextures())
                    {
                    string fileName = part.Material.Texture.FileName;		//We can do this only once, but this is clearer
                    if (fileName != null && nameDict.ContainsKey(fileName))
                        {
                        // Every old-to-new name pair is tried, so the main texture and all its
                        // subtextures in this material get their sheet names.
                        foreach (KeyValuePair<string, string> kp in nameDict)
                            {
                            //Replacing textures gets rid of all subtextures
                            part.Material.Texture.ReplaceTexture(kp.Key, kp.Value);
                            }
                        }
                    }
                }
            }

        private void RenameTextures(string baseName)
            {
            foreach (ModelPart part in mObj.ModelPartList)
                {
                if (part.Material != null && part.Material.HasTextures())
                    {
                    string fileName = part.Material.Texture.FileName;		//We can do this only once, but this is clearer
                    if (fileName != null)
                        {
                        // The temporary "__mcx_temp" prefix from the name mapping is swapped for
                        // the real base name only after all replacements are done.
                        part.Material.Texture.ReplaceInTextureName("__mcx_temp", baseName);
                        }
                    }
                }
            }

        /// <summary>
        /// Insert the texture in the texture combiner
        /// </summary>
        /// <param name="img">The texture to insert.</param>
        /// <param name="tex">The texture object as referenced by the material of some part.</param>
        /// <param name="tname">The filename of the texture object as find in partList.Material.textureList[index].Value</param>
        /// <param name="texFormat">The file format of the new texture sheet.</param>
        /// <param name="texSize">The size of the new texture sheet.</param>
        /// <param name="repeat">The texture object's repetition.</param>
        private void InsertInCombinedSheet(TextureImage img, Texture tex, 
            string tname, TextureFormatWrite texFormat, 
            TextureSize texSize, Point repeat)
            {
            PointF scale, offset;
            bool rotate;
            // The combiner returns the sheet index, or -1 when the image does not fit; unfitted
            // textures keep their original name and UVs.
            int i = textureCombiner.AddTexture(img, repeat, out scale, out offset, out rotate);
            if (i != -1)	
                {
                // The temporary name must match what RenameTextures replaces later; a texture name
                // seen twice would make Add throw.
                nameDict.Add(tname, String.Format("__mcx_temp_{0}.{1}", i, (texFormat.ToString().ToLower())));	//This is baseTexureName + "_" + TextureGroupIndex + "." + textureFormat
                scaleDict.Add(tname, new Vector3d(scale.X, scale.Y, 0.0));
                offsetDict.Add(tname, new Vector3d(offset.X, offset.Y, 0.0));
                rotatedDict.Add(tname, rotate);
                foreach (Texture.TextureType t in subTextures)
                    {
                    string subTextureName = tex.GetSubTexture(t);
                    TextureImage subTexImg = mObj.GetTextureImage(subTextureName);
                    if (subTexImg != null)
                        {
                        subTexImg = subTexImg.Repeat(repeat.X, repeat.Y);
                        // A subtexture used by several main textures keeps the name from its first
                        // sheet.
                        if (!nameDict.ContainsKey(subTextureName))
                            {
                            nameDict.Add(subTextureName, String.Format("__mcx_temp_{0}_{1}.{2}", i, texSuffix[t], (texFormat.ToString()).ToLower()));
                            }
                        if (subTexImg.Size.Width != img.Size.Width || subTexImg.Size.Height != img.Size.Height)
                            {
                            // Subtextures are scaled to the main image size, so they cover exactly
                            // the same area on the matching subtexture sheet.
                            subTexImg = subTexImg.Resize(img.Size.Width, img.Size.Height);
                            }
                        if (rotate)
                            {
                            // Subtextures are rotated like the main image so their pixels line up
                            // with the rotated slot.
                            subTexImg = subTexImg.Rotate();
                            }
                        if (!subTexDict[t].ContainsKey(i))
                            {
                            // A subtexture sheet is created on first use as opaque black at full
                            // sheet size.
                            subTexDict[t].Add(i, new TextureImage(texSize.Width, texSize.Height, System.Drawing.Color.FromArgb(255, 0, 0, 0)));
                            }
                        // The slot offset is a 0..1 fraction of the sheet; with offset 0.25 on a
                        // 1024 sheet the pixel position is 256.
                        subTexDict[t][i].Insert(subTexImg, new Point((int)(offset.X * texSize.Width), (int)(offset.Y * texSize.Height)));
                        }
                    }
                }
            }

        /// <summary>
        /// Combines the given textures and inserts them in the textureCombiner object. 
        /// </summary>
        /// <param name="texFormat"></param>
        private void CombineTextures(TextureFormatWrite texFormat, TextureSize texSize, bool repeatingTextures)
            {
            Dictionary<string, Texture> combinedTextureList = GetCombinedTextureList();
            Dictionary<string, Point> repeatingTextureList = GetTextureRepitition();
            subTextures = GetSubTextureTypes(combinedTextureList);
            List<TextureImage> imageList;
            Dictionary<TextureImage, Texture> textureDict;
            // Images are sorted by size before insertion; packing order changes how well the sheet
            // fills.
            GenerateSortedImageList(combinedTextureList, repeatingTextureList, out imageList, out textureDict);
            //Create dictionaries to contain the new textures
            foreach (Texture.TextureType t in subTextures)
                {
                subTexDict.Add(t, new Dictionary<int, TextureImage>());
                }
            foreach (TextureImage img in imageList)
                {
                Texture tex = textureDict[img];
                string tname = textureDict[img].FileName;
                Point repeat = repeatingTextureList[tname];
                // Without repeatingTextures, textures repeated more than once are left out of the
                // sheet and keep their own file.
                if (repeatingTextures || (repeat.X == 1 && repeat.Y == 1))
                    {
                    InsertInCombinedSheet(img, tex,
                        tname, texFormat,
                        texSize, repeatingTextureList[tname]);
                    }
                }
            }

        /// <summary>
        /// Merges all textures into one bigger combined texture sheet.
        /// </summary>
        /// <param name="textureFolder">The folder to save the new textures to.</param>
        /// <param name="baseName">The name of the output object, this name (static_</param>
        /// <param name="writeTextures">Boolean to specify whether to write the textures to disk. Mainly used for testing.</param>
        /// <param name="textureFormat">The file format of the new textures.</param>
        /// <param name="textureSize">The resolution of the new texture sheet.</param>
        /// <param name="repeatingTextures">Whether repeating textures should be repeated.</param>
        private void MergeTextures(string textureFolder, 
            string baseName, bool writeTextures,
            TextureFormatWrite textureFormat, 
            TextureSize textureSize,
            bool repeatingTextures)
            {
            RaiseProgressMessage(0.55);
            // All dictionaries are rebuilt on each merge, so Add calls do not hit keys from an
            // earlier run.
            InitObjects(textureSize);
            RaiseProgressMessage(0.6);
            CombineTextures(textureFormat, textureSize, repeatingTextures);
            RaiseProgressMessage(0.65);

            // Sheets must be saved and registered before UVs and names are changed, because parts
            // then refer to the new files.
            SaveCombinedTextures(textureFolder, baseName, 
                writeTextures, textureFormat);
            RaiseProgressMessage(0.75);
            //The originalFilename is used by the TextureCombiner in order to actually refer to the 
            //texture were using as part of the bigger combined texture sheet.
            UpdateTextureMapping();
            RaiseProgressMessage(0.8);
            ReplaceTextures();
            RaiseProgressMessage(0.9);
            RenameTextures(baseName);

            mObj.OptimizeSceneGraph();
            }

        /// <summary>
        /// Returns an sorted list of all textures in the current object mapped to their accompanying textureParams.
        /// Only unique textures are returned.
        /// </summary>
        private void GenerateSortedImageList(Dictionary<string, Texture> combinedTextureList,
            Dictionary<string, Point> repeatingTexture,
            out List<TextureImage> iList,
            out Dictionary<TextureImage, Texture> tDict)
            {
            iList = new List<TextureImage>();
            tDict = new Dictionary<TextureImage, Texture>();
            //Put al images in a list
            foreach (Texture tex in combinedTextureList.Values)
                {
                TextureImage img = mObj.GetTextureImage(tex.FileName);
                if (img != null)
                    {
                    Point repeat = repeatingTexture[tex.FileName];
                    // The image is tiled by its largest repetition, so UVs up to that repeat count
                    // map onto one copy; a 2x3 repeat tiles it twice across and three times down.
                    TextureImage repeatImg = img.Repeat(repeat.X, repeat.Y);
                    iList.Add(repeatImg);
                    // Each repeated image is a new object, so it can serve as a unique key back to
                    // its texture.
                    tDict.Add(repeatImg, tex);
                    }
                }
            iList.Sort(TextureImage.SizeComparison);
            }

        /// <summary>
        /// Iterates through all textures in the model and combines 
        ///textures together using a dictionary.
        /// </summary>
        /// <returns>Texture dictionary</returns>
        private Dictionary<string, Texture> GetCombinedTextureList()
            {
            Dictionary<string, Texture> combinedTextureList = new Dictionary<string, Texture>();
            foreach (Material m in mObj.MaterialList)
                {				
                if (m.HasTextures())
                    {
                    string tex = m.Texture.FileName;
                    if (combinedTextureList.ContainsKey(tex))
                        {
                        // Materials that share a file name are merged into one Texture entry, so
                        // their subtextures are combined.
                        combinedTextureList[tex].Merge(m.Texture);
                        }
                    else
                        {
                        combinedTextureList.Add(tex, m.Texture.Clone());
                        }
                    }
                }
            return combinedTextureList;
            }

        /// <summary>
        /// Returns for each texture in the model, where the UV coordinates are maximal, indicating which texture is
        /// repeated and by how much.
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Point> GetTextureRepitition()
            {
            Dictionary<string, Point> repeatingTextureList = new Dictionary<string, Point>();
            foreach (ModelPart part in mObj.ModelPartList)
                {
                if (part.Material.HasTextures())
                    {
                    string tex = part.Material.Texture.FileName;
                    if (!repeatingTextureList.ContainsKey(tex))
                        {
                        // Each texture keeps the largest repetition any part needs, taken
                        // separately per axis.
                        repeatingTextureList.Add(tex, part.GetTextureRepitition());
                        }
                    else
                        {
                        Point org = repeatingTextureList[tex];
                        Point add = part.GetTextureRepitition();
                        org.X = Math.Max(org.X, add.X);
                        org.Y = Math.Max(org.Y, add.Y);
                        repeatingTextureList[tex] = org;
                        }
                    }
                }
            return repeatingTextureList;
            }
        }
    }
