using System;
using System.Collections.Generic;
using System.IO;

namespace EvviRex.Autogen
{
    /// <summary>
    /// One autogen tile (one LOD13 cell, see TerrainLOD): its tile-wide settings and its objects.
    /// Its text form, which WriteToConsole prints and ParseTXT reads, has a "Version" and a
    /// "Location" line, then one line per setting and per object (see AGNObject); lines that start
    /// with # are comments.
    /// </summary>
    public class AGNTile
    {
        /// <summary>
        /// The version of FSX tiles: the bits of the float 9.2.
        /// </summary>
        public const uint VersionFSX = 1091777331;

        /// <summary>
        /// The version given to FS2004 tiles, whose files hold none.
        /// </summary>
        public const uint VersionFS2004 = 0;

        private List<AGNObject> objects = new List<AGNObject>();

        public AGNTile()
        {
            Version = VersionFSX;
        }

        /// <summary>
        /// The name of the tile's cell; null until the tile is given a place.
        /// </summary>
        public string LOD { get; set; }

        public uint Version { get; set; }

        public string GenericBuildingTexture { get; set; }

        public string RowHouseTexture { get; set; }

        public double Percentage12Floor { get; set; }

        public double Percentage35Floor { get; set; }

        public double Percentage68Floor { get; set; }

        public double Percentage912Floor { get; set; }

        public int VegetationClass1 { get; set; }

        public int VegetationClass2 { get; set; }

        public double PercentageVegetationClass1 { get; set; }

        public double MaximumVegetationDensity { get; set; }

        public double VegetationClass1MinHeight { get; set; }

        public double VegetationClass1MaxHeight { get; set; }

        public double VegetationClass2MinHeight { get; set; }

        public double VegetationClass2MaxHeight { get; set; }

        internal List<AGNObject> Objects
        {
            get { return objects; }
        }

        /// <summary>
        /// Adds an object; a setting is applied to the tile instead.
        /// </summary>
        public void AddObject(AGNObject obj)
        {
            AGNTileSetting setting = obj as AGNTileSetting;
            if (setting != null)
            {
                setting.Apply(this);
            }
            else
            {
                objects.Add(obj);
            }
        }

        /// <summary>
        /// The objects of exactly the class T, in the order they were added.
        /// </summary>
        public List<AGNObject> GetObjects<T>()
        {
            return objects.FindAll(obj => obj.GetType() == typeof(T));
        }

        /// <summary>
        /// Reads a tile from its text form. Each line other than Version and Location names a class
        /// of this library, which parses the rest of the line.
        /// </summary>
        public static AGNTile ParseTXT(string file)
        {
            AGNTile tile = new AGNTile();
            int lineNumber = 0;
            foreach (string line in File.ReadAllLines(file))
            {
                lineNumber++;
                string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (line.StartsWith("#") || words.Length == 0)
                {
                    continue;
                }
                try
                {
                    switch (words[0])
                    {
                        case "Version":
                            tile.Version = Convert.ToUInt32(words[1]);
                            break;
                        case "Location":
                            tile.LOD = words[1];
                            break;
                        default:
                            AGNObject obj = Activator.CreateInstance(typeof(AGNTile).Assembly.GetName().Name, "EvviRex.Autogen." + words[0]).Unwrap() as AGNObject;
                            tile.AddObject(obj.Parse(words));
                            break;
                    }
                }
                catch (Exception e) when (e is FormatException || e is TypeLoadException || e is IndexOutOfRangeException)
                {
                    throw new FormatException(String.Format("{0}, line {1}: {2}", file, lineNumber, e.Message), e);
                }
            }
            return tile;
        }

        /// <summary>
        /// Prints the tile in its text form. The vegetation settings belong to FS2004 tiles only.
        /// </summary>
        public void WriteToConsole()
        {
            Console.WriteLine("Version " + Version);
            Console.WriteLine("Location " + LOD);
            List<AGNTileSetting> settings = new List<AGNTileSetting>();
            if (GenericBuildingTexture != null)
            {
                settings.Add(new AGNGenericBuildingTexture());
            }
            if (RowHouseTexture != null)
            {
                settings.Add(new AGNRowHouseTexture());
            }
            settings.Add(new AGNBuildingHeight());
            if (Version != VersionFSX)
            {
                settings.Add(new AGNVegetationClasses());
                settings.Add(new AGNVegetationDensity());
                settings.Add(new AGNVegetationHeights());
            }
            foreach (AGNTileSetting setting in settings)
            {
                Console.WriteLine(setting.LineOf(this));
            }
            foreach (AGNObject obj in objects)
            {
                Console.WriteLine(obj.ToString());
            }
        }
    }
}
