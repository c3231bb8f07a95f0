using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace EvviRex
{
    /// <summary>
    /// Konvertiert die Label-Datei "SCA" von Afcad nach XML
    /// </summary>
    public class Sca2XmlConverter
    {
        /// <summary>
        /// Konvertiert SCA zu XML
        /// </summary>
        /// <param name="scafile">Pfad zur SCA Datei Datei 
        /// die umgewandelt wird</param>
        /// <param name="xmlfile">Pfad zur Ziel XML Datei</param>
        /// <param name="mdlfolder">Pfad zur Ordner wo die MDL Dateien liegen</param>
        /// <param name="apifolder">Pfad zum Ordner wo die Kurzpfad's der Modelle stehen</param>
        public void ConvertSCA2XML(string scafile, string xmlfile, string mdlfolder, string apifolder)
        {
            // zuerst alle mdl dateien laden
            // Dictionary fuer dateiname / guid
            MDLXReader mdlreader = new MDLXReader();
            // Maps a lower-cased model name to its GUID string. Only the first model of each MDL
            // file is registered, and two files whose first model has the same name make Add
            // throw.
            Dictionary<string, string> modelfileToGUID = new Dictionary<string, string>();
            foreach (string s in Directory.GetFiles(mdlfolder, "*.mdl"))
            {
                List<ObjectModel> ll= mdlreader.Read(s);
                modelfileToGUID.Add(ll[0].Name.ToLower(), ll[0].GUID.ToString());
            }

            // scasm einlesen
            SCASMReader scareader = new SCASMReader();
            List<SCASMCommand> sca = new List<SCASMCommand>();
            // The value returned by the reader replaces the empty list created above.
            sca = scareader.ReadSCASMFile(scafile);

            // xml oeffnen
            StreamWriter sw = new StreamWriter(xmlfile, false);
            // The header declares UTF-8. StreamWriter writes UTF-8 by default, so the declaration
            // matches the bytes written.
            sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            sw.WriteLine("<FSData version=\"9.0\">");
            sw.WriteLine("");


            // schleife ueber alle sca kommandos
            foreach (SCASMCommand com in sca)
            {
                // Only Macro commands are converted; everything else in the SCA file is ignored.
                if (com.Command == "Macro")
                {
                    // ok schreibe xml datei
                    string path = com.Arguments[0];
                    // Colons in the coordinate text become spaces before the text goes into the
                    // lat and lon attributes.
                    string lat = com.Arguments[1].Replace(":", " ");
                    string lon = com.Arguments[2].Replace(":", " ");
                    // Argument 3 is skipped; arguments 4 and 5 are copied unchanged as scale and
                    // heading.
                    string scale = com.Arguments[4];
                    string heading = com.Arguments[5];

                    string modelfilename = Path.GetFileNameWithoutExtension(path).ToLower();
                    string guid;
                    // Matching is on the lower-cased file name without its extension, compared
                    // with the model names registered above.
                    if (modelfileToGUID.ContainsKey(modelfilename))
                        guid = modelfileToGUID[modelfilename];
                    else
                    {
                        // wenn nicht, ist es auf jedfall in einen unterordner.. 
                        if (File.Exists(apifolder + "\\" + Path.GetFileName(path)))
                        {
                            // ok, also langer pfad, guid antesten
                            StringBuilder longpath = new StringBuilder(255);
                            // The macro path may be a short 8.3 name; the long file name from the
                            // API folder is used for a second lookup. The buffer holds 255
                            // characters.
                            GetLongPathName(apifolder + "\\" + Path.GetFileName(path), longpath, longpath.Capacity);

                            modelfilename = Path.GetFileNameWithoutExtension(longpath.ToString()).ToLower();
                            if (modelfileToGUID.ContainsKey(modelfilename))
                                guid = modelfileToGUID[modelfilename];
                            else
                                guid = Guid.Empty.ToString();
                        }
                        else
                            guid = Guid.Empty.ToString();
                    }


                    // wenn objekt in mdl ist, dann in xml exportieren
                    if (guid != Guid.Empty.ToString())
                    {
                        sw.WriteLine("<SceneryObject lat=\"{0}\" lon=\"{1}\" alt=\"0.0\" pitch=\"0.0\" bank=\"0.0\" heading=\"{2}\" imageComplexity=\"VERY_SPARSE\" altitudeIsAgl=\"TRUE\">",
                            lat, lon, heading);
                        // The doubled braces produce literal braces, so the name is written as
                        // {GUID} in upper case.
                        sw.WriteLine("<LibraryObject name=\"{{{0}}}\" scale=\"{1}\"/>", guid.ToUpper(), scale);
                        sw.WriteLine("</SceneryObject>");
                        sw.WriteLine("");
                    }
                }
            }

            // fertisch
            sw.WriteLine("</FSData>");
            sw.Close();

        }


        /// <summary>
        /// Wandelt einen kurzen (8.3) Pfad in den langen Pfad um
        /// </summary>
        /// <param name="path"></param>
        /// <param name="longPath"></param>
        /// <param name="longPathLength"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName([MarshalAs(UnmanagedType.LPTStr)] string path,
           [MarshalAs(UnmanagedType.LPTStr)] StringBuilder longPath,
           int longPathLength);






    }
}
