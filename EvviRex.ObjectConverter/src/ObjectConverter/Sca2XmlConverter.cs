/*
 * Converts an SCASM scenery script into a placement XML file. It first reads every .mdl file in a
 * folder and maps each file's first model name, lowercased, to its GUID. It then walks the SCASM
 * commands and, for each Macro command, looks up the macro's file name. If that fails, it retries
 * with the long form of the name when the file exists in the API folder. Matched macros become a
 * SceneryObject holding a LibraryObject that references the GUID. Unmatched macros are left out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EvviRex.ObjectReader;
using System.IO;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;

using System.Runtime.InteropServices;

namespace EvviRex.ObjectConverter
{
    public class Sca2XmlConverter
    {
        /// <summary>
        /// Windows call that turns a short file name into its long form, so a macro name can still
        /// be matched against model names.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName([MarshalAs(UnmanagedType.LPTStr)]string path, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder longPath, int longPathLength);

        public Sca2XmlConverter()
        {
        }

        public void ConvertSCA2XML(string scafile, string xmlfile, string mdlfolder, string apifolder)
        {
            Dictionary<string, string> mdl2guid = new Dictionary<string, string>();
            MDLXReader mdlReader = new MDLXReader();

            string[] mdlMDLXFiles = Directory.GetFiles(mdlfolder, "*.mdl");

            foreach (string file in mdlMDLXFiles)
            {
                List<ObjectModel> objects = mdlReader.Read(file);
                // Only the first model of each file is mapped. Its name is lowercased so that
                // lookups ignore case. The same name in two files makes Add throw.
                mdl2guid.Add(objects[0].Name.ToLower(), objects[0].GUID.ToString());
            }

            SCASMReader reader = new SCASMReader();

            List<SCASMCommand> commands = new List<SCASMCommand>();

            commands = reader.ReadSCASMFile(scafile);

            StreamWriter writer = new StreamWriter(xmlfile, false);

            writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            writer.WriteLine("<FSData version=\"9.0\">");
            writer.WriteLine();

            foreach (SCASMCommand command in commands)
            {

                if (command.Command == "Macro")
                {
                    // Argument 0 is the macro file, 1 and 2 are latitude and longitude, 4 is scale
                    // and 5 is heading. Argument 3 is not read. Colons in the coordinates become
                    // spaces, so "a:b" is written as "a b".
                    string sceneryObject = command.Arguments[0];
                    string lat = command.Arguments[1].Replace(":", " ");
                    string lon = command.Arguments[2].Replace(":", " ");
                    string scale = command.Arguments[4];
                    string hdg = command.Arguments[5];

                    string objectName = null;

                    // The first lookup uses the macro file's base name, so "C:\api\HANGAR.API"
                    // gives the key "hangar".
                    string key = Path.GetFileNameWithoutExtension(sceneryObject).ToLower();

                    if (mdl2guid.ContainsKey(key))
                    {
                        objectName = mdl2guid[key];
                    }
                    else if (File.Exists(Path.Combine(apifolder, Path.GetFileName(sceneryObject))))
                    {
                        StringBuilder longPath = new StringBuilder(255);
                        // The buffer holds 255 characters. If the call fails or the name is
                        // longer, the buffer stays empty and the lookup falls through to
                        // Guid.Empty. Only Windows has short names: elsewhere the name is the long one.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                            GetLongPathName(Path.Combine(apifolder, Path.GetFileName(sceneryObject)), longPath, longPath.Capacity);
                        else
                            longPath.Append(Path.Combine(apifolder, Path.GetFileName(sceneryObject)));
                        // The second lookup uses the base name of the resolved long path in place
                        // of the first key.
                        key = Path.GetFileNameWithoutExtension(longPath.ToString()).ToLower();
                        
                        if (mdl2guid.ContainsKey(key))
                        {
                            objectName = mdl2guid[key];
                        }
                        else
                        {
                            objectName = Guid.Empty.ToString();
                        }
                    }
                    else
                    {
                        objectName = Guid.Empty.ToString();
                    }

                    // Guid.Empty marks a macro with no matching model. Such macros write nothing
                    // to the XML.
                    if (objectName != Guid.Empty.ToString())
                    {
                        writer.WriteLine("<SceneryObject lat=\"{0}\" lon=\"{1}\" alt=\"0.0\" pitch=\"0.0\" bank=\"0.0\" heading=\"{2}\" imageComplexity=\"VERY_SPARSE\" altitudeIsAgl=\"TRUE\">", lat, lon, hdg);
                        // The doubled braces are literal braces in the format string, so the GUID
                        // is written upper case inside {…}.
                        writer.WriteLine("<LibraryObject name=\"{{{0}}}\" scale=\"{1}\"/>", objectName.ToUpper(), scale);
                        writer.WriteLine("</SceneryObject>");
                        writer.WriteLine("");
                    }
                }

            }

            // Closes the root element and the writer after all commands have been processed.
            writer.WriteLine("</FSData>");
            writer.Close();
        }
    }
}
