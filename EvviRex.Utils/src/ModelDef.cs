using System;
using System.IO;
using System.Xml;

namespace EvviRex.Utils
{
    /// <summary>
    /// Look-ups in the simulator SDK's modeldef.xml (at FSSetting.ModelDefPath): each
    /// &lt;Animation name guid type typeParam typeParam2&gt; element under the root. Without the file
    /// every look-up finds nothing.
    /// </summary>
    public class ModelDef
    {
        private XmlElement mRoot;

        public ModelDef()
        {
            if (!XMLNotFound())
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(new FSSetting().ModelDefPath);
                mRoot = doc.DocumentElement;
            }
        }

        public static bool XMLNotFound()
        {
            return !File.Exists(new FSSetting().ModelDefPath);
        }

        /// <summary>
        /// The attribute of the Animation element with the name; empty if there is none.
        /// </summary>
        private string FindAttribute(string name, string attribute)
        {
            if (mRoot != null)
            {
                foreach (XmlElement anim in mRoot.SelectNodes("Animation"))
                {
                    if (anim.GetAttribute("name") == name)
                    {
                        return anim.GetAttribute(attribute);
                    }
                }
            }
            return string.Empty;
        }

        public string FindGUID(string name)
        {
            return FindAttribute(name, "guid");
        }

        public string FindType(string name)
        {
            return FindAttribute(name, "type");
        }

        public string FindTypeParam(string name)
        {
            return FindAttribute(name, "typeParam");
        }

        public string FindTypeParam2(string name)
        {
            return FindAttribute(name, "typeParam2");
        }

        /// <summary>
        /// The name of the animation with the GUID, or "unknown".
        /// </summary>
        public string FindName(Guid guid)
        {
            if (mRoot != null)
            {
                foreach (XmlElement anim in mRoot.SelectNodes("Animation"))
                {
                    Guid animGuid;
                    if (Guid.TryParse(anim.GetAttribute("guid"), out animGuid) && animGuid == guid)
                    {
                        return anim.GetAttribute("name");
                    }
                }
            }
            return "unknown";
        }
    }
}
