/*
 * Builds a tweaked MDL from an imported model by routing it through the normal export and then
 * post-processing the intermediate ASM. Browsing raises ImportObject, and the model that returns
 * through OnObjectChanged is kept in currentObject. Export forces KeepASMFile on and requests an
 * MDL9 export into the ModelConverterX temp folder. OnExportFinished then restores the setting,
 * edits anim_0.asm in place, recompiles anim.asm and copies the resulting anim.mdl to the chosen
 * path.
 */
using System;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectReader;
using EvviRex.ObjectWriter;
using EvviRex.ObjectEditor;
using EvviRex.Utils;
using System.IO;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Define how the AnimationTweakerForm behaves and looks
    /// Serves for working with ASM files, mainly cleaning up stuff that crashes MDL files
    /// </summary>
    public partial class AnimationTweakerForm : System.Windows.Forms.Form, ReceiveObjectChanged, TransmitImportObject, TransmitExportObject, ReceiveExportFinished
    {
        /// <summary>
        /// The internal reference of the Object to be converted
        /// </summary>
        private ObjectModel currentObject;
        /// <summary>
        /// KeepASMFile value from before the export, put back by RestorePreviousKeepASM.
        /// </summary>
        private bool previousKeepASM;

        public AnimationTweakerForm()
        {
            InitializeComponent();
            EventDistributor.Instance.RegisterComponent(this);
        }

        #region Events
        [field: NonSerialized]
        public event ImportObject ImportObject;
        #endregion

        #region Events
        [field: NonSerialized]
        public event ExportObject ExportObject;
        #endregion

        #region Implementation of the ReceiveObjectChanged Interface
        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string description)
        {
            // Every change is kept whatever its level or sender, so the export uses the latest
            // model.
            currentObject = obj;
        }
        #endregion

        #region Implementation of the ReceiveExportFinished Interface
        public void OnExportFinished()
        {
            // Restored first, so the user's setting is back even if a later step throws.
            RestorePreviousKeepASM();

            ASMTweaker tweaker = new ASMTweaker();
            // The temp ASM is loaded, edited and saved back under the same name; anim.asm is
            // compiled afterwards and its anim.mdl overwrites any existing file at the export
            // path.
            tweaker.LoadASM(Path.Combine(Path.GetTempPath(), "ModelConverterX", "anim_0.asm"));
            tweaker.MakeAnimationVarLocal();
            tweaker.FixAnimationLength();
            tweaker.SaveASM(Path.Combine(Path.GetTempPath(), "ModelConverterX", "anim_0.asm"));

            BGLC_9.CompileASM(Path.Combine(Path.GetTempPath(), "ModelConverterX", "anim.asm"));

            File.Copy(Path.Combine(Path.GetTempPath(), "ModelConverterX", "anim.mdl"), txtExport.Text, true);

            ClearForm();
        }
        #endregion

        private void ClearForm()
        {
            txtExport.Text = String.Empty;
            txtImport.Text = String.Empty;
        }
        #region RaiseEvents
        /// <summary>
        /// Raises the ImportObject Event
        /// </summary>
        /// <param name="filename"></param>
        private void RaiseImportObject(string filename)
        {
            if (ImportObject != null)
            { 
                ImportObject(filename);
            }
        }

        private void RaiseExportObject(ExporterParameters param)
        {
            if (ExportObject != null)
            {
                ExportObject(param);
            }

        }
        #endregion

        #region Event Handling
        private void cmdInputBrowse_Click(object sender, EventArgs e)
        {
            AllObjectReader reader = new AllObjectReader();
            string fileSelected = CommonDialogs.SelectFileToImport(reader);
            // Null means no file was chosen, and nothing changes.
            if (fileSelected != null)
            {
                txtImport.Text = fileSelected;
                // Suggests an output beside the source: models/plane.x gives
                // models/plane_tweaked.mdl.
                txtExport.Text = Path.Combine(Path.GetDirectoryName(fileSelected), Path.GetFileNameWithoutExtension(fileSelected) + "_tweaked.mdl");
                RaiseImportObject(fileSelected);
            }
        }

        private void StorePreviousKeepASM()
        {
            ObjectWriterSettings settings = new ObjectWriterSettings();
            // Remembers the user's value and forces ASM keeping on for the export that follows.
            previousKeepASM = settings.KeepASMFile;
            settings.KeepASMFile = true;
        }

        private void RestorePreviousKeepASM()
        {
            ObjectWriterSettings settings = new ObjectWriterSettings();
            settings.KeepASMFile = previousKeepASM;
        }
        
        private void cmdExport_Click(object sender, EventArgs e)
        {
            // Ensure the Temp folder exists
            EnsureTempFolderExists();
            // Ensure the Import File exists
            if (File.Exists(txtImport.Text))
            {
                AllObjectWriter allWriter = new AllObjectWriter();
                MDL9Writer mdlWriter = new MDL9Writer();
                // Locates the MDL9 writer in the combined writer list by its first description
                // string.
                int exporterIndex = allWriter.GetIndexOf(mdlWriter.GetDescription()[0]);
                // Generate Export Parameters
                ExporterParameters param = new ExporterParameters();
                // The export targets the temp anim.mdl, not txtExport; OnExportFinished copies it
                // to the chosen path.
                param.FileName = Path.Combine(Path.GetTempPath(), "ModelConverterX", "anim.mdl");
                param.Object = currentObject;
                param.ExporterIndex = exporterIndex;

                // Set just before raising the export so the flag is on while it runs; skipped
                // entirely when the import file does not exist.
                StorePreviousKeepASM();
 
                RaiseExportObject(param);
            }
        }
        #endregion

        private void EnsureTempFolderExists()
        {
            string tempFolder = Path.Combine(Path.GetTempPath(), "ModelConverterX");

            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
        }

        private void AnimationTweakerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }


    }
}
