using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EvviRex
{
	/// <summary>
	/// Attached object that also carries its own list of triangles.
	/// </summary>
	public class AttachedPlatform : AttachedObject
	{
        private List<Triangle> mTriangleList;

        public AttachedPlatform()
        {
            mTriangleList = new List<Triangle>();
        }

	    public List<Triangle> TriangleList
	    {
	        get {return mTriangleList;}
	    }
	}
}
