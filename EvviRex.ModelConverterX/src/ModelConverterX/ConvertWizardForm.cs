/*
 * Acts as a convert wizard on the shared event bus: it registers with EventDistributor, receives
 * loaded objects and placement changes, and sends import, export, placement and clear requests as
 * events instead of doing the reading and writing itself. The numeric placement boxes and
 * currentPlacement mirror each other in both directions, with the ValueChanged handlers detached
 * while the form is filled from code. A convert first checks the input and the writer settings,
 * then makes the scenery and texture subfolders, optionally merges textures, converts the
 * textures, asks for the BGL export and finally raises a clear-object change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvviRex.Utils;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectEditor;
using EvviRex.ObjectWriter;
using EvviRex.ObjectReader;
using EvviRex.TextureObject;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX
{
    public partial class ConvertWizardForm : Form, ReceiveObjectChanged, TransmitObjectChanged, TransmitImportObject, TransmitExportObject, TransmitPlacementChanged, ReceivePlacementChanged
    {

        #region Attributes
        /// <summary>
        /// Set from OnObjectChanged and null until an object arrives; ValidateInput refuses to
        /// convert while it is null.
        /// </summary>
        private ObjectModel currentObject = null;
        /// <summary>
        /// Created in SetupPlacement, so it exists before any ValueChanged handler can run
        /// UpdatePlacementObject, which reads and writes it without a null check.
        /// </summary>
        private ObjectPlacement currentPlacement;
        #endregion

        #region consttructors
        public ConvertWizardForm()
        {
            // InitializeComponent must run first: it creates the controls and already attaches the
            // ValueChanged handlers once, which SetupPlacement's Disable/Enable pair relies on.
            InitializeComponent();
            SetupOptions();
            SetupPlacement();
            EventDistributor.Instance.RegisterComponent(this);
        }
        #endregion
        #region implement transmission interfaces
        public event ImportObject ImportObject;
        public event ExportObject ExportObject;
        public event ObjectChanged ObjectChanged;
        public event PlacementChanged PlacementChanged;

        /// <summary>
        /// With no subscribers the event field is null and the call does nothing; the same holds
        /// for the other Raise methods.
        /// </summary>
        public void RaisePlacementChanged(ObjectPlacement placement)
        {
            if (PlacementChanged != null)
            {
                PlacementChanged(placement, this);
            }
        }

        public void RaiseImportObject(string filename)
        {
            if (ImportObject != null) { ImportObject(filename); }
        }

        public void RaiseExportObject(ExporterParameters param)
        {
            if (ExportObject != null) { ExportObject(param); }
        }

        public void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
        {
            if (ObjectChanged != null) { ObjectChanged(level, obj, this, changeDescription); }
        }
        #endregion
        #region implement receiving interfaces
        public void OnPlacementChanged(ObjectPlacement placement, object sender)
        {
            // This form passes itself as sender when it raises PlacementChanged, so this check
            // drops its own events and stops the form from rewriting the boxes it just read.
            if (sender != this)
            {
                this.currentPlacement = placement;
                UpdatePlacementForm();
            }
        }

        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
        {
            // A null obj clears the input and output name boxes but leaves the placement and the
            // checkboxes as they are.
            this.currentObject = obj;
            if (currentObject != null)
            {
                this.txtInput.Text = obj.FilePath;
                this.txtOutputName.Text = Path.GetFileNameWithoutExtension(obj.FilePath);
                //prefix texture names if old texture folder already exists
                foreach (string s in obj.TextureList)
                {
                    // Matching is case-insensitive through ToLower, so "Texture\a.bmp" or
                    // "TEXTURE_x" both tick the box; nothing here ever unticks it.
                    if (s.ToLower().StartsWith("texture")) { chkPrefixTextureNames.Checked = true; }
                }  
                // A placement stored in the object wins and is pushed to the boxes and the other
                // listeners; otherwise the object is given the placement the form currently holds.
                if (currentObject.Placement != null)
                {
                    this.currentPlacement = currentObject.Placement;
                    UpdatePlacementForm();
                    RaisePlacementChanged(this.currentPlacement);
                }
                else
                {
                    this.currentObject.Placement = currentPlacement;
                }
            }
            else
            {
                this.txtInput.Text = "";
                this.txtOutputName.Text = "";
            }
        }
        #endregion

        #region form manipulation
        private void SetupPlacement()
        {
            ModelConverterXSetting s = new ModelConverterXSetting();
            DisableTextboxValueChanged();
            // Setting Value outside a box's Minimum..Maximum throws, so the saved defaults must
            // lie within -90..90, -180..180 and -360..360. Scale is not set here and keeps the
            // designer value.
            this.txtLat.Value = Convert.ToDecimal(s.DefaultLatitude);
            this.txtLon.Value = Convert.ToDecimal(s.DefaultLongitude);
            this.txtHeading.Value = Convert.ToDecimal(s.DefaultHeading);
            EnableTextboxValueChanged();
            this.currentPlacement = new ObjectPlacement(0, 0);
            // Copies the box values into the new placement and announces it, so listeners start
            // from the saved defaults rather than from (0, 0).
            UpdatePlacementObject();
        }

        /// <summary>
        /// Must be used only after DisableTextboxValueChanged: the designer has already attached
        /// each handler once, so an unpaired call would attach it twice and every change would
        /// update and broadcast twice.
        /// </summary>
        private void EnableTextboxValueChanged()
        {
            this.txtLat.ValueChanged += new EventHandler(txtLat_ValueChanged);
            this.txtLon.ValueChanged += new EventHandler(txtLon_ValueChanged);
            this.txtHeading.ValueChanged += new EventHandler(txtHeading_ValueChanged);
            this.txtScale.ValueChanged += new EventHandler(txtScale_ValueChanged);
        }


        /// <summary>
        /// The same box-range rule holds here: a received placement with, say, latitude 95 or scale
        /// above 1000 makes the Value setter throw.
        /// </summary>
        private void UpdatePlacementForm()
        {
            DisableTextboxValueChanged();
            this.txtLat.Value = Convert.ToDecimal(this.currentPlacement.Latitude);
            this.txtLon.Value = Convert.ToDecimal(this.currentPlacement.Longitude);
            this.txtHeading.Value = Convert.ToDecimal(this.currentPlacement.Heading);
            this.txtScale.Value = Convert.ToDecimal(this.currentPlacement.Scale);
            EnableTextboxValueChanged();

        }

        private void DisableTextboxValueChanged()
        {
            this.txtLat.ValueChanged -= new EventHandler(txtLat_ValueChanged);
            this.txtLon.ValueChanged -= new EventHandler(txtLon_ValueChanged);
            this.txtHeading.ValueChanged -= new EventHandler(txtHeading_ValueChanged);
            this.txtScale.ValueChanged -= new EventHandler(txtScale_ValueChanged);
        }

        /// <summary>
        /// FSX is preferred: when both paths exist, the output folder is FSX's "Addon scenery". A
        /// saved last wizard folder that still exists overrides both.
        /// </summary>
        private void SetupOptions()
        {
            FSSetting s = new FSSetting();
            if (Directory.Exists(s.FSXPath))
            {
                this.optFSX.Enabled = true;
                this.txtOutputFolder.Text = Path.Combine(s.FSXPath, "Addon scenery");
            }
            else if (Directory.Exists(s.FS2004Path))
            {
                this.optFS2004.Enabled = true;
                this.txtOutputFolder.Text = Path.Combine(s.FS2004Path, "Addon scenery");
            }
            ModelConverterXSetting m = new ModelConverterXSetting();
            if (Directory.Exists(m.LastWizardOutputFolder))
            {
                this.txtOutputFolder.Text = m.LastWizardOutputFolder;
            }
        }
        #endregion
        #region button delegates
        #region placement
        private void txtLat_ValueChanged(object sender, EventArgs e)
        {
            UpdatePlacementObject();
        }

        private void txtLon_ValueChanged(object sender, EventArgs e)
        {
            UpdatePlacementObject();
        }

        /// <summary>
        /// All four values are copied on every change, not only the one that fired, so the
        /// placement always matches the whole form before it is broadcast.
        /// </summary>
        private void UpdatePlacementObject()
        {
            this.currentPlacement.Latitude = (double)this.txtLat.Value;
            this.currentPlacement.Longitude = (double)this.txtLon.Value;
            this.currentPlacement.Heading = (double)this.txtHeading.Value;
            this.currentPlacement.Scale = (double)this.txtScale.Value;
            RaisePlacementChanged(this.currentPlacement);
        }

        private void cmdInputBrowse_Click(object sender, EventArgs e)
        {
            AllObjectReader obj = new AllObjectReader();
            // A null result (dialog cancelled) leaves the box and the loaded object unchanged;
            // otherwise loading is requested by event and the object comes back through
            // OnObjectChanged.
            string s = CommonDialogs.SelectFileToImport(obj);
            if (s != null)
            {
                this.txtInput.Text = s;
                this.RaiseImportObject(s);
            }
        }

        private void txtHeading_ValueChanged(object sender, EventArgs e)
        {
            UpdatePlacementObject();
        }

        private void txtScale_ValueChanged(object sender, EventArgs e)
        {
            UpdatePlacementObject();
        }
        #endregion
        #region convert      
        private void cmdConvert_Click(object sender, EventArgs e)
        {
            // The && short-circuits, so the writer settings are checked only once the input is
            // valid.
            if (ValidateInput() && CheckSettings())
            {
                ModelConverterXSetting s = new ModelConverterXSetting();
                s.LastWizardOutputFolder = this.txtOutputFolder.Text;
                s.Save();
                // Order matters: the subfolders must exist before the texture merge and conversion
                // write into "texture" and before the exporter writes into "scenery".
                EnsureFoldersExist(this.txtOutputFolder.Text);
                MinimizeTextureAmount();
                ConvertTextures();
                ConvertObject();
                // Sends a null object to every listener, which clears the loaded model once the
                // export request has gone out.
                this.RaiseObjectChanged(ObjectChangeLevel.AllObjects, null, "Clear object");
            }
        }

        private void EnsureFoldersExist(string outputDir)
        {
            // Only direct subfolders are checked, and names are lowered, so an existing "Scenery"
            // or "TEXTURE" counts and is not created again.
            string[] dirs = Directory.GetDirectories(outputDir);
            List<string> names = new List<string>();
            foreach (string s in dirs) { names.Add(Path.GetFileName(s).ToLower()); }
            if (!names.Contains("scenery")) { Directory.CreateDirectory(Path.Combine(outputDir, "scenery")); }
            if (!names.Contains("texture")) { Directory.CreateDirectory(Path.Combine(outputDir, "texture")); }
        }

        private bool ValidateInput()
        {
            if (currentObject == null)
            {
                MessageBox.Show("You need to load an object first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (!Directory.Exists(this.txtOutputFolder.Text))
            {
                MessageBox.Show("Please select an output folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else if (this.txtOutputName.Text.Length == 0)
            {
                MessageBox.Show("Please enter an output name first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }


        private bool CheckSettings()
        {
            BGL9Writer fs2004 = new BGL9Writer();
            BGLXWriter fsx = new BGLXWriter();
            if (this.optFSX.Checked)
            {
                return fsx.CheckSettingsCorrectForUsage(true);
            }
            else
            {
                return fs2004.CheckSettingsCorrectForUsage(true);
            }
        }

        private void ConvertObject()
        {
            // For folder "C:\Out" and name "house" this yields "C:\Out\scenery\house.bgl".
            string filename = Path.Combine(this.txtOutputFolder.Text, "scenery", this.txtOutputName.Text + ".bgl");
            AllObjectWriter obj = new AllObjectWriter();
            BGL9Writer fs2004 = new BGL9Writer();
            BGLXWriter fsx = new BGLXWriter();
            int indexToUse;
            if (this.optFSX.Checked)
            {
                // The exporter is found by looking up the chosen writer's first description in
                // AllObjectWriter's list, giving the index the export handler expects.
                indexToUse = obj.GetIndexOf(fsx.GetDescription()[0]);
            }
            else
            {
                indexToUse = obj.GetIndexOf(fs2004.GetDescription()[0]);
            }
            ExporterParameters parm = new ExporterParameters();
            parm.FileName = filename;
            parm.ExporterIndex = indexToUse;
            parm.Object = currentObject;
            RaiseExportObject(parm);
        }

        /// <summary>
        /// FSX output uses bmp_24 and FS2004 output uses BMP; the texture merge and the texture
        /// conversion both call this, so they always write the same format.
        /// </summary>
        private TextureFormatWrite GetTexFormat()
        {
            TextureFormatWrite tw;
            if (this.optFSX.Checked)
            {
                tw = TextureFormatWrite.bmp_24;
            }
            else
            {
                tw = TextureFormatWrite.BMP;
            }
            return tw;
        }

        private void ConvertTextures()
        {
            string outdir = GetTextureFolder();
            TextureConverter conv = new TextureConverter(this.currentObject);
            TextureFormatWrite tw = GetTexFormat();
            conv.ConvertAllTextures(outdir, this.chkPrefixTextureNames.Checked, this.txtOutputName.Text, this.chkOverwriteExistingTextures.Checked, true, tw);
        }

        private string GetTextureFolder()
        {
            string outdir = Path.Combine(this.txtOutputFolder.Text, "texture");
            return outdir;
        }

        private void MinimizeTextureAmount()
        {
            if (this.chkMinimizeAmountTextures.Checked)
            {
                DrawcallMinimizer min = new DrawcallMinimizer(currentObject);
                string outdir = GetTextureFolder();
                TextureFormatWrite tw = GetTexFormat();
                // Merged textures are capped at 1024 by 1024; the merge only runs when the option
                // is ticked and always comes before ConvertTextures.
                TextureSize maxTextureSize = new TextureSize(1024, 1024);
                min.MinimizeDrawcalls(outdir, this.txtOutputName.Text, false, tw, maxTextureSize, true);
            }
        }
        #endregion
        #region generic buttons
        private void cmdOutputBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog f = new FolderBrowserDialog();
            ModelConverterXSetting s = new ModelConverterXSetting();
            // The dialog opens at the last saved folder, not at the path in the box; cancelling
            // leaves the box unchanged.
            if (Directory.Exists(s.LastWizardOutputFolder))
            {
                f.SelectedPath = s.LastWizardOutputFolder;
            }
            if (f.ShowDialog() == DialogResult.OK)
            {
                this.txtOutputFolder.Text = f.SelectedPath;
            }
        }

        private void ConvertWizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pairs with the registration in the constructor, so a closed form stops receiving
            // object and placement events.
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        private void cmdShowMap_Click(object sender, EventArgs e)
        {
            // currentObject is passed as is and may still be null if nothing has been loaded.
            MapForm form = new MapForm(currentObject);
            form.Show();
        }
        #endregion
        #endregion
    }
}
