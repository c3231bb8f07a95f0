using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EvviRex
{
    /// <summary>
    /// Leaf-like node that always counts as content, so it is never treated as empty or merged as a
    /// duplicate.
    /// </summary>
    public class AttachedObject : SceneGraphNode
    {
        private Vector3d mPosition;
        private Vector3d mDirection;
        private String mName;

        public AttachedObject()
        {
            mPosition = new Vector3d(0, 0, 0);
            // Default direction points along +Z and is typed as a normal.
            mDirection = new Vector3d(0, 0, 1);
            mDirection.Type = Vector3d.VectorType.Normal;
        }

        public override bool HasContent()
        {
            return true;
        }

	    [Category("General"),
	    Browsable(true),
        Description("Attachpoint name")]
	    public String AttachPointName
	    {
	        // Without a name, falls back to ToString() with its first 16 characters dropped.
	        get {if(mName != null && mName.Length > 0) return mName; return this.ToString().Substring(16);}
	        set {mName = value;}
	    }
    	
        [Category("General"),
	    Browsable(true),
        TypeConverter(typeof(Vector3dConverter)),
        Description("Position of the attached object")]
	    public Vector3d Position
	    {
	        get {return mPosition;}
	        set {mPosition = value;}
	    }
    	
        [Category("General"),
	    Browsable(true),
        TypeConverter(typeof(Vector3dConverter)),
        Description("Direction of the attached object")]
	    public Vector3d Direction
	    {
	        get {return mDirection;}
	        set {mDirection = value;}
	    }
    }
}
