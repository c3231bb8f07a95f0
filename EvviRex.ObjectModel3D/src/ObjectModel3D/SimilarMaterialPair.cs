namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// One property in which two materials differ: its name and the value of each material.
    /// </summary>
    public class Varience
    {
        public string Prop;
        public object valA;
        public object valB;

        public Varience(string prop, object a, object b)
        {
            Prop = prop;
            valA = a;
            valB = b;
        }
    }

    /// <summary>
    /// Two materials that look alike, so that differing properties can be made equal and the two
    /// parts merged.
    /// </summary>
    public class SimilarMaterialPair
    {
        public SimilarMaterialPair(Material left, Material right)
        {
            Left = left;
            Right = right;
        }

        public Material Left { get; private set; }
        public Material Right { get; private set; }

        /// <summary>
        /// Gives the named property the same value in both materials.
        /// </summary>
        public void SetProperty(string prop, object value)
        {
            typeof(Material).GetProperty(prop).SetValue(Left, value, null);
            typeof(Material).GetProperty(prop).SetValue(Right, value, null);
        }
    }
}
