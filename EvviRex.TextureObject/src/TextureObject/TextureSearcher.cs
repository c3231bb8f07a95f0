/*
 * Resolves a texture name to the path of an existing file, or null. FindTexture first tries the
 * name as given, then builds an ordered list of candidate folders: the start file's folder and,
 * unless the search is limited to that folder, each entry of the semicolon-separated
 * TextureSearchPath setting. When a livery is given, each folder is preceded by a "folder.livery"
 * variant. The name is then joined to every folder, BMP/DDS swaps are optionally inserted, and the
 * first candidate that exists wins. Settings are read from a new TextureSetting on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvviRex.Utils;

namespace EvviRex.TextureObject
{
    public class TextureSearcher
    {
        public TextureSearcher()
        {
        }

        public static String FindTexture(String filename, String startFolder)
        {
            return FindTexture(filename, startFolder, String.Empty, false);
        }

        public static String FindTexture(String filename, String startFolder, String livery)
        {
            return FindTexture(filename, startFolder, livery, false);
        }

        public static String FindTexture(String filename, String startFile, Boolean onlyStartFolder)
        {
            return FindTexture(filename, startFile, String.Empty, onlyStartFolder);
        }

        /// <summary>
        /// The livery folder goes first so a livery-specific texture wins over the shared one, e.g.
        /// "C:\plane\texture" with livery "red" adds "C:\plane\texture.red" and then
        /// "C:\plane\texture"; an empty livery adds only the folder.
        /// </summary>
        private static void AddFolderToList(List<String> list, String folder, String livery)
        {
            if (livery != String.Empty)
            {
                list.Add(String.Format("{0}.{1}", folder, livery));
            }
            list.Add(folder);
        }

        /// <summary>
        /// A token whose folder does not exist is removed rather than left in place, e.g.
        /// "[FSXPATH]\Texture" with no FSX folder becomes "\Texture".
        /// </summary>
        private static String ReplaceTempVariable(String from, String find, String replace)
        {
            if (Directory.Exists(replace))
            {
                from = from.Replace(find, replace);
            }
            else
            {
                from = from.Replace(find, String.Empty);
            }
            return from;
        }

        private static String ReplaceTexturePathVariables(String startFile, String tp)
        {
            FSSetting fsSet = new FSSetting();
            
            if (tp.Contains("[FS2004PATH]"))
            {
                tp = ReplaceTempVariable(tp, "[FS2004PATH]", fsSet.FS2004Path);
            }

            if (tp.Contains("[FSXPATH]"))
            {
                tp = ReplaceTempVariable(tp, "[FSXPATH]", fsSet.FSXPath);
            }

            if (tp.Contains("[MCXTEMP]"))
            {
                tp = ReplaceTempVariable(tp, "[MCXTEMP]", Path.Combine(Path.GetTempPath(), "ModelConverterX"));
            }

            // Entries are written with backslashes (e.g. "..\texture"); use this system's separator.
            return tp.Replace('\\', Path.DirectorySeparatorChar);
        }

        private static List<String> GenerateListPossibleFolders(String startFile, String livery, Boolean onlyStartFolder)
        {
            TextureSetting texSet = new TextureSetting();
            List<String> paths = new List<String>();
            // A model built in memory has no file: its textures are looked for by the search paths.
            String startFolder = Path.GetDirectoryName(startFile) ?? String.Empty;

            AddFolderToList(paths, startFolder, livery);

            if (!onlyStartFolder)
            {
                // An empty setting or a doubled ";" yields an empty entry, which fails
                // Directory.Exists and so adds the start folder again through the else branch.
                String[] texPaths = texSet.TextureSearchPath.Split(';');

                foreach (String tp in texPaths)
                {
                    String ftp = ReplaceTexturePathVariables(startFile, tp);

                    if (Directory.Exists(ftp))
                    {
                        AddFolderToList(paths, ftp, livery);
                    }
                    else
                    {
                        // Entries that are not existing folders are taken relative to the start
                        // folder, e.g. "..\texture" next to a model in "C:\plane\model" gives
                        // "C:\plane\model\..\texture".
                        AddFolderToList(paths, Path.Combine(startFolder, ftp), livery);
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// Turns each folder into a full candidate path in place; a rooted name replaces the whole
        /// list, so livery and search folders are never tried for it.
        /// </summary>
        private static void AddFilenames(String filename, List<String> possibleFiles)
        {
            if (!Path.IsPathRooted(filename))
            {
                for (int i = 0; i < possibleFiles.Count; ++i)
                {
                    possibleFiles[i] = Path.Combine(possibleFiles[i], filename);
                }
            }
            else
            {
                possibleFiles.Clear();
                possibleFiles.Add(filename);

            }
        }

        private static void AddTextureEquivalence(List<String> possibleFiles)
        {
            TextureSetting texSet = new TextureSetting();

            if (texSet.BMPDDSEquivalence)
            {
                for (int i = 0; i < possibleFiles.Count; ++i)
                {
                    String pf = possibleFiles[i];

                    // The swapped name goes right after its source, so the name as written is
                    // tried first. Then i steps past it so the inserted entry is not swapped back,
                    // which would keep inserting forever. The comparison is lower-cased, so ".BMP"
                    // also matches.
                    if (Path.GetExtension(pf).ToLower() == ".bmp")
                    {
                        possibleFiles.Insert(i + 1, Path.ChangeExtension(pf, ".dds"));
                        ++i;
                    }

                    if (Path.GetExtension(pf).ToLower() == ".dds")
                    {
                        possibleFiles.Insert(i + 1, Path.ChangeExtension(pf, ".bmp"));
                        ++i;
                    }
                }
            }
        }

        public static String FindTexture(String filename, String startFile, String livery, Boolean onlyStartFolder)
        {
            // Model files name their textures with backslashes, e.g. "texture\wall.bmp".
            filename = filename.Replace('\\', Path.DirectorySeparatorChar);
            // A name that already resolves, whether absolute or relative to the current directory,
            // is returned unchanged without building the list.
            if (File.Exists(filename))
            {
                return filename;
            }

            List<String> paths = GenerateListPossibleFolders(startFile, livery, onlyStartFolder);

            AddFilenames(filename, paths);

            AddTextureEquivalence(paths);

            foreach (String pt in paths)
            {
                if (File.Exists(pt))
                    return pt;
            }
            // Null when no candidate exists.
            return null;
        }
    
    }
}
