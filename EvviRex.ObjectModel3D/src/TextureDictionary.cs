/*
 * Caches texture images by name and loads a missing one on demand by searching for its file and
 * reading it with AllTextureLoader. Each entry has a use counter, so callers can reset the counts,
 * count the textures still in use and then drop the rest. GetDuplicateTextures compares every pair
 * of cached images and maps look-alike names onto an earlier one.
 */
using System;
using System.Collections.Generic;
using EvviRex.TextureObject;
using EvviRex.TextureLoader;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Cache of loaded textures keyed by name; tList, iList and cList (how often the texture was
    /// used since the last reset) are parallel lists and must be changed together.
    /// </summary>
    public class TextureDictionary
    {
        List<String> tList;
        List<TextureImage> iList;
        List<int> cList = new List<int>();
        AllTextureLoader tLoad;

        public TextureDictionary()
        {
            tList = new List<String>();
            iList = new List<TextureImage>();
            tLoad = new AllTextureLoader();
        }

        /// <summary>
        /// Does not check whether the name is already present; lookups by name find the first
        /// entry.
        /// </summary>
        public void AddTexture(TextureImage tex, string t)
        {
            tList.Add(t);
            iList.Add(tex);
            cList.Add(0);
        }

        public TextureImage GetTextureImage(string t, string p)
        {
            return GetTextureImage(t, p, String.Empty);
        }

        /// <summary>
        /// A texture not cached yet is searched in the livery's folders first.
        /// </summary>
        public TextureImage GetTextureImage(string t, string p, string livery)
        {
            // A cache hit returns the cached image whatever path or livery is given. On a miss the
            // image is cached under the name t, not under the path found. When the file is not
            // found or cannot be read, nothing is cached, so the next call searches again. A null
            // name gives null.
            if (t != null)
            {
                if (tList.Contains(t))
                {
                        return iList[tList.IndexOf(t)];
                }
                else
                {
                    string tPath = TextureSearcher.FindTexture(t, p, livery);
                    if (tPath != null)
                    {
                        TextureImage ti = tLoad.Read(tPath);
                        if (ti != null)
                        {
                            AddTexture(ti, t);
                            return ti;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps each duplicate name to the earliest non-duplicate name whose image scores above
        /// 0.98 against it. Names already marked are skipped both as source and as target, so no
        /// value is ever a key and no chains form. Every pair may be compared, so the cost grows
        /// with the square of the count.
        /// </summary>
        public Dictionary<String, String> GetDuplicateTextures()
        {
            Dictionary<String, String> dupTex = new Dictionary<String, String>();

            for (int i = 0; i < iList.Count; i++)
            {
                if (!dupTex.ContainsKey(tList[i]))
                {
                    for (int k = i + 1; k < iList.Count; k++)
                    {
                        if (!dupTex.ContainsKey(tList[k]))
                        {
                            if (iList[i].Compare(iList[k], 20) > 0.98)
                            {
                                dupTex.Add(tList[k], tList[i]);
                            }
                        }
                    }
                }
            }

            return dupTex;
        }

        public void RemoveTexture(string tex)
        {
            int ind = tList.IndexOf(tex);
            if (ind != -1)
            {
                tList.RemoveAt(ind);
                iList.RemoveAt(ind);
                cList.RemoveAt(ind);
            }
        }

        public void CountTexture(string tex)
        {
            int ind = tList.IndexOf(tex);
            if (ind != -1) cList[ind]++;
        }

        public void ResetTextureCount()
        {
            for (int i = 0; i < cList.Count; i++) cList[i] = 0;
        }

        /// <summary>
        /// Drops every texture not used since the last count reset.
        /// </summary>
        public void RemoveUnusedTextures()
        {
            // Walks backwards so that a removal does not shift entries still to be visited.
            for (int i = tList.Count - 1; i >= 0; i--)
            {
                if (cList[i] == 0) RemoveTexture(tList[i]);
            }
        }

        public void Clear()
        {
            tList.Clear();
            iList.Clear();
            cList.Clear();
        }

        /// <summary>
        /// A dictionary of its own holding the same images.
        /// </summary>
        public TextureDictionary Clone()
        {
            // The clone gets its own new loader; the counts are copied along with the names.
            TextureDictionary clone = new TextureDictionary();
            clone.tList.AddRange(tList);
            clone.iList.AddRange(iList);
            clone.cList.AddRange(cList);
            return clone;
        }
    }
}
