using System.ComponentModel;
using System.Drawing.Design;
using System.IO;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Attached object that starts a particle effect, named by its .fx file.
    /// </summary>
    public class AttachedEffect : AttachedObject
    {
        private string mEffectName;
        private string mEffectParameters;

        [Category("Effect"),
        Browsable(true),
        Description("Name of the effect file")]
        public string EffectName
        {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        [Category("Effect"),
        Browsable(true),
        Description("Parameters of the effect, such as NIGHT=1;RANDOM=0,50"),
        Editor(typeof(EffectParamEditor), typeof(UITypeEditor))]
        public string EffectParameters
        {
            get { return mEffectParameters; }
            set { mEffectParameters = value; }
        }

        /// <summary>
        /// Names the effect by a file outside the simulator's effects folder; the full path is kept
        /// so that the effect file is read from there.
        /// </summary>
        public void SetEffectNameWithPath(string path)
        {
            mEffectName = Path.GetFullPath(path);
        }
    }
}
