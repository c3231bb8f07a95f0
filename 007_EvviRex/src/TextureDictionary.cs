using System;
using System.Collections.Generic;

namespace EvviRex
{
    /// <summary>
    /// Cache of loaded textures keyed by name; tList and iList are parallel lists and must be
    /// changed together.
    /// </summary>
    public class TextureDictionary
    {
        List<String> tList;
        List<TextureImage> iList;
        TextureLoader tLoad;

        public TextureDictionary()
        {
            tList = new List<String>();
            iList = new List<TextureImage>();
            tLoad = new TextureLoader();
        }

        public void AddTexture(TextureImage tex, string t)
        {
            tList.Add(t);
            iList.Add(tex);
        }

        public TextureImage GetTextureImage(string t, string p)
        {
            if (t != null)
            {
                // Names are matched exactly, so the same file under a different case or path is
                // loaded a second time.
                if (tList.Contains(t))
                {
                        return iList[tList.IndexOf(t)];
                }
                else
                {
                    string tPath = TextureSearcher.FindTexture(t, p);
                    if (tPath != null)
                    {
                        // A texture that cannot be found or read is not cached, so it is searched
                        // again on the next request.
                        TextureImage ti = tLoad.Read(tPath);
                        if (ti != null)
                        {
                            tList.Add(t);
                            iList.Add(ti);
                            return ti;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps each duplicate name to the first earlier texture it resembles with a similarity
        /// above 0.98. Textures already marked as duplicates are skipped as both source and target,
        /// so chains resolve to one survivor.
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
            }
        }
    }
}
