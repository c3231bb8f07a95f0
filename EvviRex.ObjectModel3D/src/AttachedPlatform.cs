using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EvviRex.ObjectModel3D
{
	/// <summary>
	/// Attached object that also carries its own list of triangles.
	/// </summary>
	public class AttachedPlatform : AttachedObject
	{
        /// <summary>
        /// Surface of a platform, in the simulator's order, so a surface number read from a file
        /// casts to it and the names match the surfaceType of the simulator's XML.
        /// </summary>
        public enum EPlatformType
        {
            CONCRETE, GRASS, WATER, GRASS_BUMPY, ASPHALT, SHORT_GRASS, LONG_GRASS, HARD_TURF, SNOW, ICE,
            URBAN, FOREST, DIRT, CORAL, GRAVEL, OIL_TREATED, STEEL_MATS, BITUMINOUS, BRICK, MACADAM,
            PLANKS, SAND, SHALE, TARMAC, WRIGHT_FLYER_TRACK
        }

        private List<Triangle> mTriangleList;

        public AttachedPlatform()
        {
            mTriangleList = new List<Triangle>();
        }

        /// <summary>
        /// Callers pass true when the platform comes with its own triangles; the platform is the
        /// same either way.
        /// </summary>
        public AttachedPlatform(bool withTriangles) : this()
        {
        }

        public EPlatformType PlatformType { get; set; }

	    public List<Triangle> TriangleList
	    {
	        get {return mTriangleList;}
	    }

        protected override void CopyContent(ConditionalWeakTable<Material, Material> materials)
        {
            base.CopyContent(materials);
            mTriangleList = mTriangleList.ConvertAll(delegate(Triangle t) { return t.Clone(); });
        }
	}
}
