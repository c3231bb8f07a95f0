/*
 * Plain data holder for a material: its name, its texture and two texture-mapping numbers, a
 * center and a width, all set by the constructor and writable afterwards.
 */
#region Using directives


using EvviRex.ObjectWriter;

#endregion


namespace EvviRex.scenProc
{
    public class MaterialDef
    {
        public MaterialDef(string name, string texture, double mappingCenter, double mappingWidth)
        {
            this.Name = name;
            this.Texture = texture;
            this.MappingCenter = mappingCenter;
            this.MappingWidth = mappingWidth;
        }

        public string Name { get; set; }
        public string Texture { get; set; }
        public double MappingCenter { get; set; }
        public double MappingWidth { get; set; }
    }
}
