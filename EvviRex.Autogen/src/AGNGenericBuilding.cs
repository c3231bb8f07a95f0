namespace EvviRex.Autogen
{
    /// <summary>
    /// An autogen building with the roof type GUID: Offset gives its length (x) and width (y).
    /// </summary>
    public class AGNGenericBuilding : AGNOrientedObject
    {
    }
}
