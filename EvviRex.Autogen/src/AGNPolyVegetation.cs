namespace EvviRex.Autogen
{
    /// <summary>
    /// A vegetation polygon of the vegetation type GUID.
    /// </summary>
    public class AGNPolyVegetation : AGNPolygon
    {
        public AGNPolyVegetation()
            : base(false)
        {
        }
    }
}
