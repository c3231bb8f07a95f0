/*
 * Pairs a text editor for effect files with a 3D preview, and publishes effect changes to other
 * components through the ObjectChanged event. Editor text is mirrored to a temp file; after each
 * edit the form tries to parse that file with FXReader, and if it parses, it raises ObjectChanged
 * with a new ObjectModel whose root AttachedEffect points at the temp file. A file reaches
 * LoadEffect from the Open dialog, from a drop onto the preview, or from the first command-line
 * argument, which a timer loads after construction. Renderer and FS settings are read and written
 * through a new settings object on each use.
 */
using System;
using System.Windows.Forms;
using EvviRex.ObjectRenderer;
using DigitalRune.Windows.TextEditor;
using EvviRex.ParticleEffects;
using System.IO;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.FXEditor
{
    public partial class FXEditorForm : Form, TransmitObjectChanged
    {
        /// <summary>
        /// Path of the user's own file, used by Save and set as the model's FilePath; null before
        /// any load and after New.
        /// </summary>
        private string currentFX;
        /// <summary>
        /// Temp copy that the preview effect is built from; a new one is created on every load. It
        /// stays null until the first load, so edits before then raise nothing.
        /// </summary>
        private string tempFX;
        /// <summary>
        /// First command-line argument, kept until the startup timer tick loads it.
        /// </summary>
        private string startupEffect;

        #region initialization stuff

        public FXEditorForm(string []args)
        {
            InitializeComponent();
            
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowGrid = true;
            settings.ShowParticleEffects = true;

            // Toolbar check states mirror the renderer settings; Mute is checked when sounds are
            // off.
            cmdMuteSound.Checked = !settings.PlaySounds;
            cmdFade.Checked = settings.FadeParticles;

            CheckPathsValid();

            // Registers this form with the shared EventDistributor as a TransmitObjectChanged
            // source.
            EventDistributor.Instance.RegisterComponent(this);

            if (args.Length > 0)
            {
                // Important: we must NOT load the file here as we would miss the RGC connect event!
                startupEffect = args[0];
                // The timer has a 1000 ms interval, so the load happens about a second after
                // construction.
                this.tmStartupLoad.Enabled = true;
            }
        }
        #endregion
        #region anything that goes with raising an event

        public event EvviRex.Interfaces.ObjectChanged ObjectChanged;

        private void RaiseObjectChanged(ObjectChangeLevel level,
            EvviRex.ObjectModel3D.ObjectModel obj,
            string changeDescription)
        {
            // With no subscribers the change is simply dropped.
            if (ObjectChanged != null)
                ObjectChanged(level, obj, this, changeDescription);
        }

        #endregion

        #region FS paths

        private void CheckPathsValid()
        {
            FSSetting settings = new FSSetting();

            bool valid = true;
            // Only the preferred version's folder is checked; a missing folder for the other
            // version gives no warning.
            if (settings.PreferredFSVersion == FSVersion.FS2004 && !Directory.Exists(settings.FS2004Path))
                valid = false;
            else if (settings.PreferredFSVersion == FSVersion.FlightSimulatorX && !Directory.Exists(settings.FSXPath))
                valid = false;
           
            if (!valid)
            {
                MessageBox.Show("Please make sure the path to FS is specified correctly in the options. The path to your prefered FS version can not be found", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion
        #region load and save of fx files
        private void UpdateFormTitle(string filename)
        {
            if (filename != null)
                this.Text = "FXEditor - " + filename;
            else
                this.Text = "FXEditor";
        }

        private void CreateTempFXFile()
        {
            // Path.GetTempFileName creates an empty, uniquely named file; passing true to
            // SaveFXFile then fills it without touching the title.
            tempFX = Path.GetTempFileName();
            
            SaveFXFile(tempFX, true);
        }

        /// <summary>
        /// Create an AttachedEffect, update the preview and send the update to all subscribed components
        /// </summary>
        private void CreateEffectObjectModel(bool update)
        {
            AttachedEffect effect = new AttachedEffect();
            // The effect points at the temp file rather than currentFX, so unsaved edits show in
            // the preview.
            effect.SetEffectNameWithPath(tempFX);

            ObjectModel model = new ObjectModel();
            model.RootNode = effect;
            // Null for an unsaved document.
            model.FilePath = currentFX;
             
            // send the signal that the object has been changed
            if (update)
                RaiseObjectChanged(ObjectChangeLevel.FileReloaded, model, "Update effect");
            else
                RaiseObjectChanged(ObjectChangeLevel.ModelLoaded, model, "New effect");           
        }

        /// <summary>
        /// Order matters: the editor must hold the file before CreateTempFXFile copies its text,
        /// and tempFX must exist before the model refers to it.
        /// </summary>
        private void LoadEffect(string filename)
        {
            UpdateFormTitle(filename);

            // load the file in our editor
            fxEdit.LoadFile(filename);

            // remember the filename
            currentFX = filename;

            // create a temp file
            CreateTempFXFile();

            // and create the effect
            CreateEffectObjectModel(false);
        }
        #endregion

        #region event handling

        private void cmdOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openDlg = new OpenFileDialog())
            {
                FSSetting settings = new FSSetting();

                openDlg.Title = "Select FX file";
                openDlg.Filter = "Effect files (*.fx)|*.fx|All files (*.*)|*.*";
                openDlg.FilterIndex = 0;
                // The FSX effects folder is used whichever FS version is preferred.
                openDlg.InitialDirectory = settings.FSXPath + @"\effects";
                if (openDlg.ShowDialog() == DialogResult.OK)
                {
                    LoadEffect(openDlg.FileName);
                }
            }
        }

        private void cmdRestartEffect_Click(object sender, EventArgs e)
        {
            CreateEffectObjectModel(true);
        }

        private void cmdMuteSound_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            // The check state is toggled by hand here, and PlaySounds is set to its inverse.
            cmdMuteSound.Checked = !cmdMuteSound.Checked;
            settings.PlaySounds = !cmdMuteSound.Checked;
        }

        private void fxEdit_DocumentChanged(object sender, DigitalRune.Windows.TextEditor.Document.DocumentEventArgs e)
        {
            // Skipped until a file has been loaded, since there is no temp file to write.
            if (tempFX != null)
            {
                // store the changes in the editor to the temp file
                fxEdit.SaveFile(tempFX);

                // validate the temp file
                FXReader reader = new FXReader();
                // Parse failures are swallowed, so while the text is invalid the preview keeps the
                // last effect that parsed.
                try
                {
                    reader.Read(tempFX);

                    // if the file can be read then update the effect
                    cmdRestartEffect_Click(this, null);
                }
                catch (Exception) 
                { 
                    // ignore the exception
                }
            }
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            // With no file yet, Save behaves like Save As.
            if (currentFX != null)
                SaveFXFile(currentFX, false);
            else
                cmdSaveAs_Click(sender, e);
        }

        private void SaveFXFile(string filename, bool temp)
        {
            fxEdit.SaveFile(filename);
            if (!temp)
                UpdateFormTitle(filename);
        }

        private void cmdSaveAs_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveDlg = new SaveFileDialog())
            {
                saveDlg.Title = "Save FX file as";
                saveDlg.Filter = "Effect files (*.fx)|*.fx|All files (*.*)|*.*";
                saveDlg.FilterIndex = 0;
                // When currentFX is null, both Path calls return null, so the dialog opens without
                // a preset folder or name.
                saveDlg.InitialDirectory = Path.GetDirectoryName(currentFX);
                saveDlg.FileName = Path.GetFileName(currentFX);
                
                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    SaveFXFile(saveDlg.FileName, false);
                    // Updated only after a successful save, so later Saves write to this file.
                    currentFX = saveDlg.FileName;
                }
            }
        }

        /// <summary>
        /// Clean up anything we leave in the temp directory.
        /// </summary>
        private void FXEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the most recent temp file is removed.
            if (tempFX != null && File.Exists(tempFX))
                File.Delete(tempFX);
        }

        private void cmdFade_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            cmdFade.Checked = !cmdFade.Checked;
            // The new check state becomes the fade setting directly.
            settings.FadeParticles = cmdFade.Checked;
        }

        private void cmdNew_ButtonClick(object sender, EventArgs e)
        {
            // tempFX is left as it is, so the preview still reads the previous temp file.
            fxEdit.Text = "";
            fxEdit.Refresh();
            // With no current file, the next Save goes through Save As.
            currentFX = null;
            UpdateFormTitle(currentFX);
        }

        private void fS2004PathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FSSetting settings = new FSSetting();
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
                folderDlg.Description = "Select the folder where FS2004 is installed";
                // The old path is preselected only if it still exists.
                if (Directory.Exists(settings.FS2004Path))
                    folderDlg.SelectedPath = settings.FS2004Path;
                if (folderDlg.ShowDialog() == DialogResult.OK)
                    settings.FS2004Path = folderDlg.SelectedPath;
            }
        }

        private void fSXPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FSSetting settings = new FSSetting();
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
                folderDlg.Description = "Select the folder where FSX is installed";
                if (Directory.Exists(settings.FSXPath))
                    folderDlg.SelectedPath = settings.FSXPath;
                // Cancelling the dialog leaves the stored path unchanged.
                if (folderDlg.ShowDialog() == DialogResult.OK)
                    settings.FSXPath = folderDlg.SelectedPath;
            }
        }

        private void fS2004ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FSSetting settings = new FSSetting();

            settings.PreferredFSVersion = FSVersion.FS2004;
        }

        private void fSXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FSSetting settings = new FSSetting();

            settings.PreferredFSVersion = FSVersion.FlightSimulatorX;
        }

        private void preferedFSVersionToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            FSSetting settings = new FSSetting();

            // Any version other than FS2004 checks the FSX item.
            if (settings.PreferredFSVersion == FSVersion.FS2004)
            {
                fS2004ToolStripMenuItem.Checked = true;
                fSXToolStripMenuItem.Checked = false;
            }
            else
            {
                fS2004ToolStripMenuItem.Checked = false;
                fSXToolStripMenuItem.Checked = true;
            }
        }

        private void cmdOptions_ButtonClick(object sender, EventArgs e)
        {
            // Clicking the main part of the split button opens the same menu as the arrow.
            cmdOptions.ShowDropDown();
        }

        private void tmStartupLoad_Tick(object sender, EventArgs e)
        {
            // Disabled first so the load runs on one tick only.
            tmStartupLoad.Enabled = false;
            
            // load the effect as requested in the startup parameters
            LoadEffect(startupEffect);
        }

        #endregion

        #region drag and drop support

        private void fxPreview_DragDrop(object sender, DragEventArgs e)
        {           
            // the first item will be the path to the dropped file
            Array data = ((Array)e.Data.GetData(DataFormats.FileDrop));

            // Only the first of several dropped files is loaded.
            if (data.Length > 0)
            {
                LoadEffect(data.GetValue(0).ToString());
            }
        }

        private void fxPreview_DragEnter(object sender, DragEventArgs e)
        {
            // we can only use filenames via drag and drop
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }
        #endregion
    }

}
