/*
 * A light attached to a scene node. It has a Color that defaults to white with diffuse type, a
 * flag that defaults to omnidirectional, and a field of view that starts at zero. LightColor shows
 * the color in the property grid as a System.Drawing.Color. Edits to it are written back into the
 * same Color object, so CopyContent gives each clone its own Color first.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;

namespace EvviRex.ObjectModel3D
{
    public class AttachedLight : AttachedObject
    {
        private Color mColor;
        private bool mOmniDirectional;
        private double mFOV;
        
        public AttachedLight() : base()
        {
            mColor = new Color(1, 1, 1, Color.colorType.Diffuse);
            mOmniDirectional = true;
            mFOV = 0;
        }

        protected override void CopyContent(ConditionalWeakTable<Material, Material> materials)
        {
            base.CopyContent(materials);
            // Without this fresh Color, the clone and the original would share one object, and
            // setting LightColor on either would change both.
            mColor = new Color(mColor.r, mColor.g, mColor.b, mColor.a, mColor.type);
        }

        [Category("Light"),
        Browsable(true),
        DisplayName("Color"),
        Description("Color of the light")]
        public System.Drawing.Color LightColor
        {
            get { return System.Drawing.Color.FromArgb(mColor.A, mColor.R, mColor.G, mColor.B); }
            set { mColor.R = value.R; mColor.G = value.G; mColor.B = value.B; mColor.A = value.A; }
        }

        [Category("Light"),
	    Browsable(false),
        Description("Color of the light")]
        public Color Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        [Category("Light"),
	    Browsable(false),
        Description("Is the light omnidirectional?")]
        public bool OmniDirectional
        {
            get { return mOmniDirectional; }
            set { mOmniDirectional = value; }
        }

        [Category("Light"),
	    Browsable(false),
        Description("Field of view of the light")]
        public double FieldOfView
        {
            get { return mFOV; }
            set { mFOV = value; }
        }
    }
}
