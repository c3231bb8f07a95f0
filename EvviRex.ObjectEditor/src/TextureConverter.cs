using System;
using EvviRex.ObjectModel3D;
using EvviRex.TextureWriter;
using EvviRex.TextureObject;
using System.Windows.Forms;
using EvviRex.Interfaces;
using System.ComponentModel;
using EvviRex.Utils;

namespace EvviRex.ObjectEditor
{
    /// <summary>
    /// This class batch converts the textures inside an object (and so also recursively from its children)
    /// </summary>
    public class TextureConverter : BatchOperator
    {
        //--------------------------------------------------------------------
        #region Private parameters

        /// <summary>
        /// The current object.
        /// </summary>
        private ObjectModel mObj;

        /// <summary>
        /// Writer to write textures.
        /// </summary>
        private AllTextureWriter texWriter;

        #endregion

        //--------------------------------------------------------------------
        #region Constructors

        public TextureConverter()
        {
            // Defaults used when the converter is created for batch use; the object-taking
            // constructor leaves them at false, null and the enum default.
            RequirePowerOfTwo = true;
            TextureFormat = TextureFormatWrite.A32;
            FSSetting mySet = new FSSetting();
            // Output goes under the simulator's add-on scenery texture folder read from FSSetting.
            OutputPath = System.IO.Path.Combine(mySet.FSXPath, "Addon scenery", "texture");
            texWriter = new AllTextureWriter();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj"></param>
        public TextureConverter(ObjectModel obj)
        {
            mObj = obj;
            texWriter = new AllTextureWriter();
        }

        #endregion

        //--------------------------------------------------------------------
        #region Interface method

        /// <summary>
        /// Performs work.
        /// </summary>
        /// <param name="obj"></param>
        public void Perform(ObjectModel obj)
        {
            mObj = obj;

            if (MinimizeAmountTextures)
            {
                // Merged textures are capped at 1024 by 1024.
                TextureSize maxSize = new TextureSize(1024, 1024);
                DrawcallMinimizer dc = new DrawcallMinimizer(mObj);

                // Draw-call minimizing runs before the conversion, so the conversion loop below
                // sees the texture list it produces.
                dc.MinimizeDrawcalls(OutputPath, obj.Name, false, TextureFormat, maxSize, true);
            }

            // Conversion runs only when the settings check returns false; a true result skips
            // writing all textures.
            if(!CheckSettingsMessageBox(TextureFormat))
            {
                ConvertAllTextures(OutputPath, PrefixWithModelName, obj.Name, OverwriteExistingTextures, RequirePowerOfTwo, TextureFormat);
            }
        }

        /// <summary>
        /// Prefix texture names with the model name.
        /// </summary>
        [Description("Prefix texture names with model name")]
        [Browsable(true)]
        public bool PrefixWithModelName
        {
            get;
            set;
        }

        /// <summary>
        /// The path to the folder where the textures should be placed.
        /// </summary>
        [Description("Folder to export the textures to")]
        [Browsable(true)]
        [Editor(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string OutputPath
        {
            get;
            set;
        }

        /// <summary>
        /// Overwrite existing textures
        /// </summary>
        [Description("Overwrite textures when they already exist")]
        [Browsable(true)]
        public bool OverwriteExistingTextures
        {
            get;
            set;
        }

        /// <summary>
        /// Require power of two texture sizes.
        /// </summary>
        [Description("Require the textures to be a power of two in size")]
        [Browsable(true)]
        public bool RequirePowerOfTwo
        {
            get;
            set;
        }

        /// <summary>
        /// The type to convert the textures to.
        /// </summary>
        [Description("Texture format to convert to")]
        [Browsable(true)]
        public TextureFormatWrite TextureFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Minimize the amount of textures.
        /// </summary>
        [Description("Minimize the amount of textures in the model")]
        [Browsable(true)]
        public bool MinimizeAmountTextures
        {
            get;
            set;
        }

        /// <summary>
        /// Convert to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Convert textures";
        }

        #endregion

        //--------------------------------------------------------------------
        #region Static method

        /// <summary>
        /// Show a message box to help the user understand the texture format settings before export.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool CheckSettingsMessageBox(TextureFormatWrite format)
        {
            return AllTextureWriter.CheckSettingsMessageBox(format);
        }

        #endregion

        //--------------------------------------------------------------------
        #region Private methods

        /// <summary>
        /// Convert all textures.
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="prefixTextureNames"></param>
        /// <param name="prefixString"></param>
        /// <param name="overwriteExisting"></param>
        /// <param name="requirePowerOfTwo"></param>
        /// <param name="outputFormat"></param>
        public void ConvertAllTextures(string outputPath, bool prefixTextureNames, string prefixString, bool overwriteExisting, bool requirePowerOfTwo, TextureFormatWrite outputFormat)
        {
            // Each name is converted with a single call that rewrites the model's texture entry
            // through UpdateTextures.
            foreach(string texName in mObj.TextureList)
            {

                TextureImage tex = mObj.GetTextureImage(texName);
                            
                TextureSize size = null;
                // A texture that cannot be loaded keeps a null size and image; its name is still
                // renamed and updated in the model.
                if (tex != null)                    
                {
                    size = tex.Size;                    
                    if (requirePowerOfTwo && !tex.Size.IsSizePowerOfTwo())
                    {
                        // A non power of two size is replaced by the preferred power of two, for
                        // example 300 by 200 becoming a power of two such as 256 by 256.
                        size = tex.Size.GetPreferedPowerOfTwo();
                    }                    
                }
                string newTexName = texName;
                if (prefixTextureNames)
                {
                    // Only the file name is prefixed, so a texture stored as a path loses its
                    // folder; model "house" and "tex\wall.bmp" give "house_wall.bmp".
                    newTexName = string.Format("{0}_{1}", prefixString, System.IO.Path.GetFileName(texName));
                }

                ConvertTexture(tex, size, outputPath, outputFormat, newTexName, overwriteExisting, texName);
            }
        }

        /// <summary>
        /// Convert the texture.
        /// </summary>
        /// <param name="texImage"></param>
        /// <param name="size"></param>
        /// <param name="outputPath"></param>
        /// <param name="outputFormat"></param>
        /// <param name="texName"></param>
        /// <param name="overwriteExisting"></param>
        /// <param name="orgTexName"></param>
        public void ConvertTexture(TextureImage texImage, TextureSize size, string outputPath, TextureFormatWrite outputFormat, string texName, bool overwriteExisting, string orgTexName)
        {
            // Resizing happens only when a target size was computed and differs from the current
            // one.
            if (texImage != null && texImage.Size != size)
            {
                texImage = texImage.Resize(size);
            }
            // Construct and set new texture path.
            string newTexPath = TexturePath.ConstructTexturePath(outputPath, texName, outputFormat);

            // Uniqueness is checked against the model's own texture names, not against files
            // already on disk.
            newTexPath = VerifyUniqueTextureName(newTexPath, orgTexName);

            if(texImage != null)
            {
                // Path and format are set on the image before writing so the model afterwards
                // refers to the converted file.
                texImage.Path = newTexPath;
                texImage.SourceFormat = (TextureFormatRead)Enum.Parse(typeof(TextureFormatRead), outputFormat.ToString());

                // If the texture already exists skip writing if overwrite is off.
                if (!System.IO.File.Exists(newTexPath) || overwriteExisting)
                {
                    texWriter.Write(texImage, newTexPath, outputFormat);
                }
            }            

            // Update object texture list and textures to match changes.
            mObj.UpdateTextures(orgTexName, System.IO.Path.GetFileName(newTexPath), texImage);
        }

        /// <summary>
        /// Verify that a texturepath is unique.
        /// </summary>
        /// <param name="texturePath"></param>
        /// <param name="orgTexName"></param>
        /// <returns></returns>
        private string VerifyUniqueTextureName(string texturePath, string orgTexName)
        {
            // Get name with ext of full texture path so we can compare.
            string texNameWithExt = System.IO.Path.GetFileName(texturePath);

            // Compare all the textures
            foreach (string existingName in mObj.TextureList)
            {
                // If there is a match, make it unique and do a recursive verify.
                if (existingName.ToLower() == texNameWithExt.ToLower() && existingName.ToLower() != orgTexName.ToLower())
                {
                    // Make path unique by appening an a.
                    string testPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(texturePath),
                            System.IO.Path.GetFileNameWithoutExtension(texturePath) + "a" +
                            System.IO.Path.GetExtension(texturePath));

                    
                    // Recursively verify the new gen path, it has to be unique too.
                    return VerifyUniqueTextureName(testPath, orgTexName);                                        
                }                
            }

            // No other texture in the model has this file name, ignoring case and the texture's
            // own original name.
            return texturePath;
        }

        #endregion
    }
}
