/*
 * A scene node that counts as content and carries a position, a direction and an optional name.
 * Its direction starts along +z and is marked as a normal. Because HasContent is true,
 * HasContentTree reports any tree holding it. CopyContent replaces both vectors with clones in a
 * copied node.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EvviRex.ObjectModel3D
{
    public class AttachedObject : SceneGraphNode
    {
        private Vector3d mPosition;
        private Vector3d mDirection;
        private String mName;

        public AttachedObject()
        {
            mPosition = new Vector3d(0, 0, 0);
            mDirection = new Vector3d(0, 0, 1);
            mDirection.Type = Vector3d.VectorType.Normal;
        }

        public override bool HasContent()
        {
            // Returning true makes IsDuplicate reject this node, so MergeDuplicateChilds never
            // folds attach points together.
            return true;
        }

        protected override void CopyContent(ConditionalWeakTable<Material, Material> materials)
        {
            mPosition = mPosition.Clone();
            mDirection = mDirection.Clone();
        }

	    [Category("General"),
	    Browsable(true),
        Description("Attachpoint name")]
	    public String AttachPointName
	    {
	        // Without a name, falls back to the class name after "Attached", e.g. "Light".
	        get {if(mName != null && mName.Length > 0) return mName; return GetType().Name.Substring(8);}
	        // Setting null or an empty name brings back the fallback taken from the class name.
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
