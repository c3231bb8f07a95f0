namespace EvviRex.Autogen
{
    /// <summary>
    /// A library object placed by its GUID.
    /// </summary>
    public class AGNLibraryObject : AGNOrientedObject
    {
    }
}
