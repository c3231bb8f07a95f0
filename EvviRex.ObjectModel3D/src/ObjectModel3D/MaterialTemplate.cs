using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using EvviRex.TextureObject;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// A set of changes that can be applied to a material; shown by its name.
    /// </summary>
    public abstract class MaterialTemplate
    {
        public string Name { get; set; }

        public abstract void Apply(ObjectModel obj, Material mat);

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Gives a textured material its night texture, the file named after the diffuse texture with
    /// "_lm" added (wall.bmp gives wall_lm.bmp), when that file is found beside the model.
    /// </summary>
    public class MaterialTemplateNightTexture : MaterialTemplate
    {
        public MaterialTemplateNightTexture()
        {
            Name = "Night texture";
        }

        public override void Apply(ObjectModel obj, Material mat)
        {
            if (mat.HasTextures() && !mat.Texture.HasSubTexture(Texture.TextureType.Emissive))
            {
                string name = mat.Texture.FileName;
                string night = Path.GetFileNameWithoutExtension(name) + "_lm" + Path.GetExtension(name);
                if (TextureSearcher.FindTexture(night, obj.FilePath) != null)
                {
                    mat.Texture.AddSubTexture(night, Texture.TextureType.Emissive);
                }
            }
        }
    }

    /// <summary>
    /// Makes a material transparent with the default alpha blending.
    /// </summary>
    public class MaterialTemplateTransparent : MaterialTemplate
    {
        public MaterialTemplateTransparent()
        {
            Name = "Transparent";
        }

        public override void Apply(ObjectModel obj, Material mat)
        {
            mat.SetDefaultTransparent();
        }
    }

    /// <summary>
    /// A template stored by the user in a .mcxmat file: material property names with the values to
    /// set, as &lt;MaterialTemplate name="..."&gt;&lt;Property name="DoubleSided" value="True" /&gt;...
    /// </summary>
    public class MaterialTemplateUser : MaterialTemplate
    {
        private Dictionary<string, string> mValues = new Dictionary<string, string>();

        public Dictionary<string, string> Values
        {
            get { return mValues; }
        }

        public static MaterialTemplateUser Read(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            MaterialTemplateUser template = new MaterialTemplateUser();
            template.Name = doc.DocumentElement.GetAttribute("name");
            foreach (XmlElement prop in doc.DocumentElement.SelectNodes("Property"))
            {
                template.Values[prop.GetAttribute("name")] = prop.GetAttribute("value");
            }
            return template;
        }

        /// <summary>
        /// Writes the template in the form that Read reads.
        /// </summary>
        public void Write(string file)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("MaterialTemplate");
            root.SetAttribute("name", Name);
            doc.AppendChild(root);
            foreach (KeyValuePair<string, string> kvp in mValues)
            {
                XmlElement prop = doc.CreateElement("Property");
                prop.SetAttribute("name", kvp.Key);
                prop.SetAttribute("value", kvp.Value);
                root.AppendChild(prop);
            }
            doc.Save(file);
        }

        public override void Apply(ObjectModel obj, Material mat)
        {
            foreach (KeyValuePair<string, string> kvp in mValues)
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(mat)[kvp.Key];
                prop.SetValue(mat, prop.Converter.ConvertFromInvariantString(kvp.Value));
            }
        }
    }
}
