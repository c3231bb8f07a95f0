using EvviRex.ObjectModel3D;

namespace EvviRex.Interfaces
{
    /// <summary>
    /// Interface to batch compute on an object.
    /// </summary>
    public interface BatchOperator
    {
        /// <summary>
        /// Perform work.
        /// </summary>
        /// <param name="obj"></param>
        void Perform(ObjectModel obj);
    }
}
