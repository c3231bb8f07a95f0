/*
 * Reads a model-data XML list that pairs each model's name attribute with a source file, builds a
 * map from GUID to lowercase source file base name, then renames the given objects whose GUID is
 * in that map. MatchNames must fill the map before matching, since the map is only created in
 * FillGUIDDict.
 */
using System;
using System.Collections.Generic;
using EvviRex.Utils;
using EvviRex.ObjectModel3D;
using System.Xml;
using System.IO;

namespace EvviRex.ObjectConverter
{
    public class MatchFileNames
    {
        /// <summary>
        /// Rebuilt on every MatchNames call, so entries never carry over from one XML file to the
        /// next.
        /// </summary>
        Dictionary<Guid, string> guidDict;

        public MatchFileNames()
        {
        }


        public void MatchNames(string xmlFile, List<ObjectModel> objects)
        {
            FillGUIDDict(xmlFile);

            MatchObjectNames(objects);
        }

        private void FillGUIDDict(string xmlFile)
        {
            guidDict = new Dictionary<Guid, string>();

            XmlDocument objectDoc = new XmlDocument();
            objectDoc.Load(xmlFile);
            XmlElement objectElement = objectDoc.DocumentElement;
            XmlNodeList xmlObjects = objectElement.SelectNodes("ModelData");

            foreach (XmlNode modelXML in xmlObjects)
            {
                XmlNode guidNode = modelXML.Attributes.GetNamedItem("name");

                if (guidNode != null)
                {
                    XmlNode filenameNode = modelXML.Attributes.GetNamedItem("sourceFile");

                    // The name attribute goes through GUIDConverter before it is parsed into a
                    // Guid. A repeated GUID makes Add throw. A source file "Models\Hangar.MDL" is
                    // stored as "hangar".
                    guidDict.Add(new Guid(GUIDConverter.FS2004toFSX(guidNode.Value)), Path.GetFileNameWithoutExtension(filenameNode.Value).ToLower());
                }
            }
        }

        private void MatchObjectNames(List<ObjectModel> objects)
        {
            foreach (ObjectModel model in objects)
            {
                // Objects whose GUID is not in the map keep their existing Name.
                if (guidDict.ContainsKey(model.GUID))
                {
                    model.Name = guidDict[model.GUID];
                }
            }
        }
    }
}
