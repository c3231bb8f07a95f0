// my namespaces
using EvviRex.ObjectModel3D;

namespace EvviRex.Autogen
{
    /// <summary>
    /// A row house: placed like a generic building, with no GUID (the tile's row house texture
    /// gives its look).
    /// </summary>
    public class AGNRowHouse : AGNRectangle
    {
        public AGNRowHouse()
            : base(false, true)
        {
        }

        public Vector3d Direction
        {
            get { return direction; }
            set { direction = value; }
        }
    }
}
