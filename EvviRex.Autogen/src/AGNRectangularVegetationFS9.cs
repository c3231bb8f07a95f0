namespace EvviRex.Autogen
{
    /// <summary>
    /// A vegetation rectangle of an FS2004 tile, which names no vegetation type.
    /// </summary>
    public class AGNRectangularVegetationFS9 : AGNRectangle
    {
        public AGNRectangularVegetationFS9()
            : base(false, false)
        {
        }
    }
}
