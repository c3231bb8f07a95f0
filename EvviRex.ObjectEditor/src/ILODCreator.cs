using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    /// <summary>
    /// Interface to create LODs.
    /// </summary>
    public interface ILODCreator
    {
        /// <summary>
        /// Implementations may return null when no LOD is created.
        /// </summary>
        ObjectModel GetLOD(ObjectModel obj, int fromLOD, int toLOD);

        string GetName();
    }
}
