/*
 * A texture given by a main file name plus at most one extra file name per TextureType. Every name
 * stored through FileName or AddSubTexture is trimmed of NUL characters, spaces and double quotes.
 * ReplaceTexture and ReplaceInTextureName store names as given. Two textures are equal when their
 * main names and sub-texture maps match, and the hash uses only the main name, so equal textures
 * hash alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace EvviRex.ObjectModel3D
{
    public class Texture
    {
        private string mFileName;
        private Dictionary<TextureType, string> mSubTextures;

        public enum TextureType
        {
            Diffuse = 0,
            Detail = 1,
            Bump = 2,
            Emissive = 3,
            Reflection = 4,
            Specular = 5,
            Fresnel = 6,
            Snow = 7
        }

        public Texture(string f)
        {
            // The setter trims the name; a null name throws there.
            FileName = f;
            mSubTextures = new Dictionary<TextureType, string>();
        }

        public Texture Clone()
        {
            Texture clone = new Texture(FileName);
            foreach (KeyValuePair<TextureType, string> x in mSubTextures)
            {
                // The names are already trimmed, so re-adding them keeps each entry unchanged.
                clone.AddSubTexture(x.Value, x.Key);
            }
            return clone;
        }

        public string GetSubTexture(TextureType type)
        {
            if (HasSubTexture(type)) return mSubTextures[type];
            return null;
        }

        public bool HasSubTexture(TextureType type)
        {
            return mSubTextures.ContainsKey(type);
        }

        public void AddSubTexture(string filename, TextureType type)
        {
            // For example, a quoted name followed by a space loses both quotes and the space.
            filename = filename.Trim(new char[] { '\0', ' ', '"' });
            Debug.Assert(filename != null);

            // A name that is empty after trimming removes the entry for that type, or adds nothing
            // when there is none; a non-empty name replaces or adds it.
            if (HasSubTexture(type))
            {
                if (filename.Length > 0)
                {
                    mSubTextures[type] = filename.Trim(new char[] { '\0', ' ', '"' });
                }
                else
                {
                    mSubTextures.Remove(type);
                }
            }
            else
            {
                if (filename.Length > 0)
                {
                    mSubTextures.Add(type, filename);
                }
            }
        }

        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value.Trim(new char[] { '\0', ' ', '"' }); }
        }

        public static bool operator ==(Texture lhs, Texture rhs)
        {
            // Two nulls are equal, and null never equals a texture. File names compare as exact,
            // case-sensitive strings.
            if ((object)rhs == null) return ((object)lhs == null);
            if ((object)lhs == null) return ((object)rhs == null);
            if (lhs.FileName == rhs.FileName &&
                Texture.DictEquals(lhs.mSubTextures, rhs.mSubTextures))
            { return true; }
            else return false;

        }

        private static bool DictEquals<K, V>(IDictionary<K, V> d1, IDictionary<K, V> d2)
        {
            // Equal counts plus every key of d1 found in d2 with an equal value means both hold
            // the same pairs.
            if (d1.Count != d2.Count)
            {
                return false;
            }
            foreach (KeyValuePair<K, V> kvp in d1)
            {
                if (!d2.ContainsKey(kvp.Key))
                {
                    return false;
                }
                if (!object.Equals(d2[kvp.Key], kvp.Value))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(Texture lhs, Texture rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Texture)) { return false; }
            else
            {
                return (this == (Texture)obj);
            }
        }
        public override int GetHashCode()
        {
            return mFileName.GetHashCode();
        }

        public bool ContainsTexture(string tex)
        {
            if (mFileName == tex) return true;
            foreach (KeyValuePair<TextureType, string> st in mSubTextures)
            {
                if (st.Value == tex) return true;
            }
            return false;
        }

        public void ReplaceTexture(string tex_org, string tex_new)
        {
            // When the main name matches, only it is replaced; otherwise only the first matching
            // sub-texture in enumeration order changes.
            if (mFileName == tex_org)
            {
                mFileName = tex_new;
            }
            else
            {
                foreach (KeyValuePair<TextureType, string> st in mSubTextures)
                {
                    if (st.Value == tex_org)
                    {
                        mSubTextures[st.Key] = tex_new;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a piece of text in the main and every sub-texture name.
        /// </summary>
        public void ReplaceInTextureName(string find, string replace)
        {
            mFileName = mFileName.Replace(find, replace);
            // Loops over a copy of the keys so the dictionary is not enumerated while its values
            // are assigned. E.g. find "_day" and replace "_night" turns roof_day.dds into
            // roof_night.dds, at every occurrence.
            foreach (TextureType type in new List<TextureType>(mSubTextures.Keys))
            {
                mSubTextures[type] = mSubTextures[type].Replace(find, replace);
            }
        }

        public void Merge(Texture tex)
        {
            // Only a texture with the same main name is merged. Types this texture already has
            // keep their own name.
            if (tex.FileName == mFileName)
            {
                foreach (KeyValuePair<TextureType, string> st in tex.mSubTextures)
                {
                    if (!mSubTextures.ContainsKey(st.Key))
                    {
                        mSubTextures.Add(st.Key, st.Value);
                    }
                }
            }
        }
    }
}
