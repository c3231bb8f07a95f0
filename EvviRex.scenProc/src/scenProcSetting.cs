/*
 * Exposes four settings, two folders and two tolerances, as properties for a property grid; the
 * attributes supply help text, a category and, for the folders, a folder picker. Each property
 * reads from and writes to the scenProcSettings object held in settings, and saves it on every
 * assignment.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EvviRex.scenProc
{
    /// <summary>
    /// Various settings used by scenProc
    /// </summary>
    class scenProcSetting
    {

        scenProcSettings settings = new scenProcSettings();

        public scenProcSetting()
        {

            settings = new scenProcSettings();
       
        }


        [
        Description("The folder where the FSX SDK is installed"),
        Category("Paths"),
        Browsable(true),
        Editor(
          typeof(System.Windows.Forms.Design.FolderNameEditor),
          typeof(System.Drawing.Design.UITypeEditor)),
        ]
        public string SDKPath
        {
            get { return settings.SDKPath; }
            // Saving inside the setter persists each change at once, with no separate save step.
            set { settings.SDKPath = value; settings.Save(); }
        }

        [
        Description("The folder where the FSX is installed"),
        Category("Paths"),
        Browsable(true),
        Editor(
          typeof(System.Windows.Forms.Design.FolderNameEditor),
          typeof(System.Drawing.Design.UITypeEditor)),
        ]
        public string FSXPath
        {
            get { return settings.FSXPath;  }
            set { settings.FSXPath = value; settings.Save(); }
        }

        /// <summary>
        /// Neither tolerance is range-checked here; whatever value is assigned is stored and saved.
        /// </summary>
        [
        Description("The angle tolerancy to qualify an angle as perpendicular"),
        Category("Steps"),
        Browsable(true),
        ]
        public double PerpendicularTolerance
        {
            get { return settings.PerpendicularTolerance; }
            set { settings.PerpendicularTolerance = value; settings.Save(); }
        }

        [
        Description("Minimum dot product of two angles to qualify as parallel"),
        Category("Steps"),
        Browsable(true),
        ]
        public double ParallelDotTolerance
        {
            get { return settings.ParallelDotTolerance; }
            set { settings.ParallelDotTolerance = value; settings.Save(); }
        }


  
    }
}
