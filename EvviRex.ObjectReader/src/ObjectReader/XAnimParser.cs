/*
 * Reads an XML animation file into lists of Animation objects keyed by part name. Parse loads the
 * document and walks each Anim element under the root. For each AnimStream child it creates one
 * Animation carrying the Anim's name, filed under the stream's partName. Each Keyframe child
 * becomes an AnimationKey: "Vector" keys take three semicolon-separated numbers, and any other
 * type takes four. Numbers are parsed with the invariant culture, so a decimal point is expected
 * whatever the system locale.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectReader
{
    public class XAnimParser
    {
        /// <summary>
        /// The loaded document and its root are kept in fields and replaced on every Parse call.
        /// </summary>
        XmlDocument animXML;
        XmlElement rootXML;

        public XAnimParser()
        {
        }

        public Dictionary<string, List<Animation>> Parse(string filename)
        {
            Dictionary<string, List<Animation>> animDictionary = new Dictionary<string, List<Animation>>();

            animXML = new XmlDocument();
            animXML.Load(filename);
            this.rootXML = animXML.DocumentElement;

            foreach (XmlNode animNode in rootXML.SelectNodes("Anim"))
            {
                // GetNamedItem returns null for a missing attribute, so a missing name, partName,
                // time, type or data attribute throws on the Value access; none of them is
                // optional.
                string name = animNode.Attributes.GetNamedItem("name").Value;

                foreach (XmlNode animStreamNode in animNode.SelectNodes("AnimStream"))
                {
                    string partName = animStreamNode.Attributes.GetNamedItem("partName").Value;

                    Animation animation = new Animation();

                    animation.Name = name;

                    if (!animDictionary.ContainsKey(partName))
                    {
                        animDictionary.Add(partName, new List<Animation>());
                    }

                    // The animation is added to its list before its keys are read and is then
                    // filled in place. A part that appears in streams of two Anim elements gets
                    // two entries, in document order.
                    animDictionary[partName].Add(animation);

                    foreach (XmlNode keyframeNode in animStreamNode.SelectNodes("Keyframe"))
                    {

                        double time = Convert.ToDouble(keyframeNode.Attributes.GetNamedItem("time").Value, CultureInfo.InvariantCulture);
                        string type = keyframeNode.Attributes.GetNamedItem("type").Value;
                        string strData = keyframeNode.Attributes.GetNamedItem("data").Value;
                        // For example, data="1;2;3" with type "Vector" yields three components.
                        // Too few fields throws when the missing index is read.
                        string[] data = strData.Split(';');

                        if (type == "Vector")
                        {
                            AnimationKey animKey = new AnimationKey(
                                time,
                                Convert.ToDouble(data[0], CultureInfo.InvariantCulture),
                                Convert.ToDouble(data[1], CultureInfo.InvariantCulture),
                                Convert.ToDouble(data[2], CultureInfo.InvariantCulture)
                                );

                            animation.Keys.Add(animKey);
                        }
                        else
                        {
                            // Any type other than exactly "Vector" (the comparison is
                            // case-sensitive) lands here and needs four values, for example
                            // "0;0;1;90".
                            AnimationKey animKey = new AnimationKey(
                                time,
                                Convert.ToDouble(data[0], CultureInfo.InvariantCulture),
                                Convert.ToDouble(data[1], CultureInfo.InvariantCulture),
                                Convert.ToDouble(data[2], CultureInfo.InvariantCulture),
                                Convert.ToDouble(data[3], CultureInfo.InvariantCulture)
                                );

                            animation.Keys.Add(animKey);
                        }
                    }
                }
            }

            return animDictionary;
        }

    }


}
