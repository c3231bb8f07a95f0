/*
 * Resolves a texture file name to a full path by probing folders in a fixed order, returning the
 * first file found or null. It first tries the folder of the start file. Then, unless limited to
 * that folder, it tries each entry of the stored TextureSearchPath with its bracketed tokens
 * expanded. With BMPDDSEquivalence on, each folder is also probed for the name with .bmp and .dds
 * swapped, right after the exact name.
 */
using System;
using System.IO;

namespace EvviRex
{
    public class TextureSearcher
    {
        public static string FindTexture(string filename, string startFolder)
        {
            // The second argument goes through Path.GetDirectoryName, so it is treated as a file
            // path, and its containing folder becomes the start folder.
            return FindTexture(filename, startFolder, false);
        }

        public static string FindTexture(string filename, string startFile, bool onlyStartFolder)
        {
            string[] fileList;
            string directory;
            bool ddsbmpapprox = false;
            string ddsbmpfilename = filename;
            string startDir = Path.GetDirectoryName(startFile);

            // The extension comparison ignores case; for example, wall.BMP gives the alternate
            // name wall.dds.
            if ((Path.GetExtension(filename).ToLower() == ".bmp") == true)
            {
                ddsbmpapprox = true;
                ddsbmpfilename = Path.ChangeExtension(filename, ".dds");
            }
            if ((Path.GetExtension(filename).ToLower() == ".dds") == true)
            {
                ddsbmpapprox = true;
                ddsbmpfilename = Path.ChangeExtension(filename, ".bmp");
            }

            TextureSetting ts;
            // A new settings instance is made on each call and reads the stored user values.
            ts = new TextureSetting();
            if (File.Exists(startDir + "\\" + filename))
            {
                return startDir + "\\" + filename;
            }
            else
            {
                if (ts.BMPDDSEquivalence)
                {
                    if (ddsbmpapprox)
                    {
                        if (File.Exists(startDir + "\\" + ddsbmpfilename))
                        {
                            return startDir + "\\" + ddsbmpfilename;
                        }
                    }
                }
            }

            if (onlyStartFolder == false)
            {
                fileList = ts.TextureSearchPath.Split(';');
                foreach (string tmpDir in fileList)
                {
                    string currentDir;
                    bool snapNew;

                    currentDir = tmpDir;
                    snapNew = false;

                    if (currentDir.Contains("[FS2004PATH]"))
                    {
                        currentDir = currentDir.Replace("[FS2004PATH]", ts.FS2004Path);
                    }
                    if (currentDir.Contains("[FSXPATH]"))
                    {
                        currentDir = currentDir.Replace("[FSXPATH]", ts.FSXPath);
                    }
                    if (currentDir.Contains("[MCXTEMP]"))
                    {
                        currentDir = currentDir.Replace("[MCXTEMP]", Path.GetTempPath()+"\\ModelConverterX");
                        // Temp-folder entries that do not exist fall back to the start folder
                        // itself rather than to a subfolder of it.
                        snapNew = true;
                    }

                    if (currentDir.Contains("[FILENAME]"))
                    {
                        currentDir = currentDir.Replace("[FILENAME]", Path.GetFileNameWithoutExtension(startFile));
                    }

                    // An entry that names an existing directory is used as given. Otherwise it is
                    // taken relative to the start folder, so with start file models\plane.mdl the
                    // default entry [FILENAME] becomes models\plane.
                    if (Directory.Exists(currentDir) == true)
                    {
                        directory = currentDir;
                    }
                    else
                    {
                        if (snapNew == false)
                        {
                            directory = startDir + "\\" + currentDir;
                        }
                        else
                        {
                            directory = startDir;
                        }
                    }

                    try
                    {
                        string finalDir;
                        // The name is used as a search pattern and the first match is taken. A
                        // missing folder or no match throws, and the empty catch moves on to the
                        // next probe.
                        finalDir = Directory.GetFiles(directory, filename)[0];
                        if (File.Exists(finalDir) == true)
                        {
                            return finalDir;
                        }
                    }
                    catch (Exception) { }
                    if (ts.BMPDDSEquivalence)
                    {
                        if (ddsbmpapprox)
                        {
                            try
                            {
                                string finalDir;
                                finalDir = Directory.GetFiles(directory, ddsbmpfilename)[0];
                                if (File.Exists(finalDir) == true)
                                {
                                    return finalDir;
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }

            return null;
        }
    }
}
