/*
 * Shows one editable row for each distinct texture file used by the model's materials, and writes
 * the chosen renames, resizes and format conversions back through TextureConverter. mTextureList,
 * mImageList and the five per-row control lists share one index, so row i means the same texture
 * in all seven lists. When the form is shown, and on every object change it receives,
 * UpdateControls runs AddTexturesToList, then CreateControlArrays, then CreateControls. Match and
 * Rename only change the name boxes. Update converts the rows that differ from the model,
 * optimizes the scene graph and raises ObjectChanged so other registered views rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using EvviRex.TextureObject;
using EvviRex.TextureWriter;
using EvviRex.TextureLoader;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Both receives and sends object-change notifications. It is registered with
    /// EventDistributor.Instance from the constructor until FormClosing.
    /// </summary>
    public class MassTextureEditorForm : Form, ReceiveObjectChanged, TransmitObjectChanged
    {
        #region Variables
        /// <summary>
        /// Backing delegate for the ObjectChanged event. It stays null until a handler is added,
        /// which is why RaiseObjectChanged checks it.
        /// </summary>
        private ObjectChanged mObjectChanged;
        /// <summary>
        /// Row i of each list belongs to mTextureList[i]. The lists are null until the first
        /// rebuild that finds at least one texture.
        /// </summary>
        private List<TextBox> txtName;
        private List<CheckBox> chkResize;
        private List<ComboBox> cmbResize;
        private List<CheckBox> chkConvert;
        private List<ComboBox> cmbConvert;
        #endregion

        /// <summary>
        /// Custom accessors store handlers in mObjectChanged, so RaiseObjectChanged can call them
        /// with this form as sender.
        /// </summary>
        public event ObjectChanged ObjectChanged
        {
            add { mObjectChanged += value; }
            remove { mObjectChanged -= value; }
        }
       
        #region ReceiveObjectChanged members
        /// <summary>
        /// Rebuilds every row from the new object, so edits not yet applied are lost.
        /// </summary>
        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
        {
            // The level, sender and description are not checked, so any change notification
            // replaces mObj and rebuilds the rows.
            mObj = obj;
            UpdateControls();
        }
        #endregion

        #region RaiseEvents
        /// <summary>
        /// Passes this form as sender, so receivers can tell which view made the change.
        /// </summary>
        private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
        {
            // Calling a null delegate throws NullReferenceException, so nothing is raised while no
            // handler is attached.
            if (mObjectChanged != null) 
            {
                mObjectChanged(level, obj, this, changeDescription);
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// The saved folder is used only when that setting is on and the folder still exists.
        /// Otherwise the model's own folder is used.
        /// </summary>
        private void SetTextureFolder()
        {
            ModelConverterXSetting s = new ModelConverterXSetting();
            // Directory.Exists returns false for a null or empty path, so an unset saved folder
            // falls through to the model's folder.
            if (Directory.Exists(s.LastTextureFolder) && s.UseTextureFolder) 
            {
                txtTextureFolder.Text = s.LastTextureFolder;
            } 
            else 
            {
                // GetDirectoryName keeps only the folder part. For example, "C:\models\house.x"
                // gives "C:\models".
                txtTextureFolder.Text = Path.GetDirectoryName(mObj.FilePath);
            }
        }

        /// <summary>
        /// Moves the preview panel and wait label from panel1 onto the form. UpdateControls clears
        /// panel1.Controls, and that would otherwise remove them along with the rows.
        /// </summary>
        private void InitializeControls()
        {
            // bring pnl and lbl to front
            pnlPreview.Parent = this;
            pnlPreview.BringToFront();
            lblWait.Parent = this;
            lblWait.BringToFront();
            // The progress bar is added to the form after the buttons and shares their row, so it
            // must be raised to show over them.
            pgbConvert.BringToFront();
        }
        #endregion

        #region Lists
        /// <summary>
        /// The model being edited. OnObjectChanged replaces it, and UpdateControls builds no rows
        /// while it is null.
        /// </summary>
        private ObjectModel mObj;
        private List<string> mTextureList;
        private List<TextureImage> mImageList;
        /// <summary>
        /// tLoad reads folder files for Match. tSave supplies the list of writable formats for each
        /// convert combo box.
        /// </summary>
        private AllTextureLoader tLoad;
        private AllTextureWriter tSave;
        #endregion

        #region Initialize
        private System.ComponentModel.IContainer components = null;
        public MassTextureEditorForm(ObjectModel obj)
        {
            // Must run first, because SetTextureFolder and InitializeControls use designer
            // controls.
            InitializeComponent();
            // Must be set before SetTextureFolder, which reads mObj.FilePath.
            mObj = obj;         
            tLoad = new AllTextureLoader();
            tSave = new AllTextureWriter();
            SetTextureFolder();
            InitializeControls();
            // Paired with UnRegisterComponent in FormClosing.
            EventDistributor.Instance.RegisterComponent(this);
        }

        // Creates a list of all textures
        private void AddTexture(string t)
        {
            // Null names are skipped and duplicates give one row. For example, two materials that
            // both use "wall.bmp" share a single row. The default string comparison is
            // case-sensitive, so "Wall.bmp" and "wall.bmp" give two rows.
            if (t != null && !mTextureList.Contains(t)) 
            {
                mTextureList.Add(t);
                // The image is stored even when it is null (not found), so both lists stay
                // aligned. Every control in such a row is then disabled.
                mImageList.Add(mObj.GetTextureImage(t));
            }
        }

        /// <summary>
        /// mTextureList and mImageList are parallel: index i is the file name and its loaded image,
        /// and every per-row control list uses the same index.
        /// </summary>
        private void AddTexturesToList()
        {
            // Both lists are recreated on each rebuild, so rows from a previous model do not carry
            // over.
            mTextureList = new List<string>();
            mImageList = new List<TextureImage>();
            foreach (Material m in mObj.MaterialList) 
            {
                // Rows follow material order. Within a material the order is main texture, then
                // Emissive, Bump, Specular, Detail and Reflection.
                if (m.HasTextures()) 
                {
                    AddTexture(m.Texture.FileName);
                    AddTexture(m.Texture.GetSubTexture(Texture.TextureType.Emissive));
                    AddTexture(m.Texture.GetSubTexture(Texture.TextureType.Bump));
                    AddTexture(m.Texture.GetSubTexture(Texture.TextureType.Specular));
                    AddTexture(m.Texture.GetSubTexture(Texture.TextureType.Detail));
                    AddTexture(m.Texture.GetSubTexture(Texture.TextureType.Reflection));
                }
            }
        }

        /// <summary>
        /// When the model has no textures the lists are not recreated, so txtName can still be
        /// null. cmdRename checks for that.
        /// </summary>
        private void CreateControlArrays()
        {
            // create all control arrays that are needed
            if (mTextureList.Count > 0) 
            {
                txtName = new List<TextBox>();
                chkResize = new List<CheckBox>();
                cmbResize = new List<ComboBox>();
                chkConvert = new List<CheckBox>();
                cmbConvert = new List<ComboBox>();
            }
        }
                
        /// <summary>
        /// Each row has five controls, 25 pixels apart vertically. TabIndex is row * 5 + column, so
        /// tabbing walks across a row before moving down. For example, row 2 uses 10 to 14.
        /// </summary>
        private void CreateNameBox(int i)
        {
            TextBox t  = new TextBox();
            txtName.Add(t);
            panel1.Controls.Add(t);
            // Row 2, for example, sits at y = 3 + 50 = 53.
            txtName[i].Location = new System.Drawing.Point(3, 3 + 25 * i);
            // Every row's box has the same Name, so rows are found through the lists and not by
            // control name.
            txtName[i].Name = "txtName";
            txtName[i].Size = new System.Drawing.Size(142, 20);
            txtName[i].TabIndex = i * 5;
            // The original file name. cmdUpdate compares the edited text against mTextureList[i]
            // to detect a rename.
            txtName[i].Text = mTextureList[i];
            // Only name boxes get hover handlers, so the preview appears only over the Name
            // column.
            txtName[i].MouseHover += new EventHandler(this.MassTextureEditorForm_MouseHover);
            txtName[i].MouseLeave += new EventHandler(this.MassTextureEditorForm_MouseLeave);
        }

        private void CreateResizeCheckBox(int i)
        {
            CheckBox t = new CheckBox();
            chkResize.Add(t);
            panel1.Controls.Add(t);
            chkResize[i].AutoSize = true;
            // The check box sits 3 pixels lower than the 20-pixel-high text box in the same row.
            chkResize[i].Location = new System.Drawing.Point(151, 6 + 25 * i);
            chkResize[i].Name = "chkResize";
            chkResize[i].Size = new System.Drawing.Size(15, 14);
            chkResize[i].TabIndex = 1 + i * 5;
            chkResize[i].UseVisualStyleBackColor = true;
            // check if image is null (not found)
            if (mImageList[i] == null) 
            {
                // A disabled box stays unchecked, but cmdUpdate skips null images anyway.
                chkResize[i].Enabled = false;
            } 
            else 
            {
                // check wether a recommended resize operation is needed
                chkResize[i].Checked = !mImageList[i].Size.IsSizePowerOfTwo();              
            }
        }

        private void CreateResizeComboBox(int i)
        {
            ComboBox t = new ComboBox();
            cmbResize.Add(t);
            panel1.Controls.Add(t);
            cmbResize[i].FormattingEnabled = true;
            cmbResize[i].Location = new System.Drawing.Point(166, 3 + 25 * i);
            cmbResize[i].Name = "cmbResize";
            cmbResize[i].Size = new System.Drawing.Size(80, 21);
            cmbResize[i].TabIndex = 2 + 5 * i;
            // check for if image is not null
            if (mImageList[i] == null) 
            {
                cmbResize[i].Enabled = false;
            } 
            else 
            {
                // add smaller and bigger size to ComboBox
                cmbResize[i].Items.Add(mImageList[i].Size.GetSmallerSize());
                cmbResize[i].Items.Add(mImageList[i].Size.GetBiggerSize());
                // select preferred power of two
                cmbResize[i].SelectedItem = mImageList[i].Size.GetPreferedPowerOfTwo();
            }
        }

        private void CreateConvertCheckBox(int i)
        {
            CheckBox t = new CheckBox();
            chkConvert.Add(t);
            panel1.Controls.Add(t);
            chkConvert[i].AutoSize = true;
            chkConvert[i].Location = new System.Drawing.Point(252, 6 + 25 * i);
            chkConvert[i].Name = "chkConvert";
            chkConvert[i].Size = new System.Drawing.Size(15, 14);
            chkConvert[i].TabIndex = 3 + 5 * i;
            chkConvert[i].UseVisualStyleBackColor = true;
            if (mImageList[i] == null) 
            {
                chkConvert[i].Enabled = false;
            } 
            else 
            {
                // if texture is not a DDS image, convert it by default
                if (Path.GetExtension(mTextureList[i]).ToLower() != ".dds") 
                {
                    chkConvert[i].Checked = true;
                }
            }
        }

        private void CreateConvertComboBox(TextureFormatWrite defaultType, int i)
        {
            ComboBox t = new ComboBox();
            cmbConvert.Add(t);
            panel1.Controls.Add(t);
            cmbConvert[i].FormattingEnabled = true;
            cmbConvert[i].Location = new System.Drawing.Point(269, 3 + 25 * i);
            cmbConvert[i].Name = "cmbConvert";
            cmbConvert[i].Size = new System.Drawing.Size(59, 21);
            cmbConvert[i].TabIndex = 4 + 5 * i;
            if (mImageList[i] == null) 
            {
                // if texture is not found, do not allow changes
                cmbConvert[i].Enabled = false;
            } 
            else 
            {
                // Offers every format the writer supports, and preselects the default from
                // TextureSettings.
                foreach (TextureFormatWrite f in tSave.GetExtensions()) 
                {
                    // Items appear in the order GetExtensions returns them.
                    cmbConvert[i].Items.Add(f);	
                } 
                // select preferred tyoe
                cmbConvert[i].SelectedItem = defaultType;
            }
        }

        private void CreateControls()
        {
            // Read once per rebuild and shared by all rows.
            TextureSettings t = new TextureSettings();
            // Each Create method adds its control at index i, so the lists grow in step with the
            // row number.
            for (int i = 0; i < mTextureList.Count; i++) 
            {
                CreateNameBox(i);
                CreateResizeCheckBox(i);
                CreateResizeComboBox(i);
                CreateConvertCheckBox(i);
                CreateConvertComboBox(t.DefaultType, i);
            }            
        }

        private void UpdateControls()
        {
            // The panel is hidden while it is cleared and refilled, and the wait label, now on the
            // form, shows in its place.
            panel1.Visible = false;
            lblWait.Visible = true;
            // Clearing drops every row control. The lists of rows are rebuilt below, so index i
            // keeps matching the same texture across all lists.
            panel1.Controls.Clear();
            // Lets the wait label paint before texture loading blocks the UI thread.
            Application.DoEvents();
            // With no model the panel stays empty after clearing.
            if (mObj != null) {
                AddTexturesToList();
                CreateControlArrays();
                CreateControls();
            }
            lblWait.Visible = false;
            panel1.Visible = true;
        }
        #endregion
        #region Form EventHandler
        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The Visible check keeps repeated hover events from reloading the preview. IndexOf maps
        /// the hovered box back to its row.
        /// </summary>
        private void MassTextureEditorForm_MouseHover(object sender, EventArgs e)
        {
            // get TextBox
            TextBox t;
            int n;
            if (!pnlPreview.Visible) 
            {
                // The cast holds because only the row name boxes subscribe to this handler.
                t = (TextBox)sender;
                // IndexOf compares references, so it finds the exact row box that raised the
                // event.
                n = txtName.IndexOf(t);
                // check if image is not null
                if (mImageList[n] != null) 
                {
                    picPreview.Image = mImageList[n].Image;
                    lblSize.Text = String.Format("{0} x {1}", mImageList[n].Size.Width, mImageList[n].Size.Height);
                    // Focus moves to the hovered name box so it can be edited right away.
                    t.Focus();
                    pnlPreview.Visible = true;
                }
            }
        }

        private void MassTextureEditorForm_MouseLeave(object sender, EventArgs e)
        {
            // Hides the preview on leave, so the next hover can show it again.
            pnlPreview.Visible = false;
        }

        private void cmdUpdate_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(txtTextureFolder.Text)) 
            {
                MessageBox.Show("Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            } 
            else 
            {
                // Stops when a chosen format needs a tool that is not set up
                if (cmbConvert == null || !cmbConvert.Exists(c => c.SelectedItem != null && TextureConverter.CheckSettingsMessageBox((TextureFormatWrite)c.SelectedItem))) 
                {

                    // One converter is built from the model and used for every row in this run.
                    TextureConverter tC = new TextureConverter(mObj);

                    pgbConvert.Visible = true;
                    pgbConvert.Minimum = 0;
                    pgbConvert.Maximum = mImageList.Count;
                    pgbConvert.BringToFront();

                    for (int i = 0; i < mImageList.Count; i++) 
                    {
                        pgbConvert.Value = i;
                        // convert texture, if the user wants to, else skip it
                        if (mImageList[i] != null && (mTextureList[i] != txtName[i].Text || chkResize[i].Checked || chkConvert[i].Checked)) 
                        {
                            TextureSize s = mImageList[i].Size;
                            // With Resize unchecked the texture keeps its current size, even if a
                            // different size is selected in the combo.
                            if (chkResize[i].Checked) s = (TextureSize)cmbResize[i].SelectedItem;
                            // Passes the folder, new format, new name and the original file name,
                            // so the converter gets both the new and the original name.
                            tC.ConvertTexture(mImageList[i], s, txtTextureFolder.Text, (TextureFormatWrite)cmbConvert[i].SelectedItem, txtName[i].Text, true, mTextureList[i]);
                        }
                    }
                    // Runs once after all textures are written, before other views are told about
                    // the change.
                    mObj.OptimizeSceneGraph(true, true, true, true, true);
                    pgbConvert.Visible = false;
                    // Reported as a geometry-level change, with this form as sender.
                    RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Mass texture edit");
                } 
            }
        }

        /// <summary>
        /// This only fills in the name boxes. Nothing is written until Update is pressed.
        /// </summary>
        private void cmdMatch_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(txtTextureFolder.Text)) {
                pgbConvert.Visible = true;
                pgbConvert.Minimum = 0;
                // Maximum is the row count, and the value is set to each row index as the loop
                // goes.
                pgbConvert.Maximum = mImageList.Count;
                pgbConvert.BringToFront();

                Dictionary<TextureImage, string> d = new Dictionary<TextureImage, string>();

                // load all images in folder
                foreach (string f in Directory.GetFiles(txtTextureFolder.Text)) 
                {
                    // Each file is loaded once before any comparison, then compared against every
                    // row.
                    TextureImage t = tLoad.Read(f);
                    // Files the loader cannot read give null and are left out of the candidates.
                    if (t != null) d.Add(t, Path.GetFileName(f));
                }

                for (int i = 0; i < mImageList.Count; i++) 
                {
                    pgbConvert.Value = i;

                    // check image similarity for all images in folder
                    foreach (TextureImage t in d.Keys) 
                    {
                        // The first folder image over the 0.85 similarity score wins, and later
                        // candidates are not tried.
                        if (t.Compare(mImageList[i], 20) > 0.85) 
                        {
                            // Only the file name, without its folder, is put in the box. Update
                            // then writes it to the texture folder.
                            txtName[i].Text = d[t];
                            break;
                        }
                    }
                }

                pgbConvert.Visible = false;
            } else {
                MessageBox.Show("Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void cmdRename_Click(object sender, EventArgs e)
        {
            // The dialog receives the model name, and its Find and Replace values are read only
            // after OK.
            using (MassTextureEditorRenameForm f = new MassTextureEditorRenameForm(mObj.Name)) 
            {
                // txtName is null when no rows were ever built, so the loop is skipped.
                if (f.ShowDialog() == DialogResult.OK && txtName != null) 
                {
                    foreach (TextBox t in txtName) 
                    {
                        // Both the name and the search text are lowercased, so matching ignores
                        // case and the result is all lower case. For example, "Wall_A.BMP" with
                        // find "_a" and replace "_b" gives "wall_b.bmp".
                        t.Text = t.Text.ToLower().Replace(f.Find.ToLower(), f.Replace.ToLower());
                    }
                }
            }
        }

        private void cmdTextureFolder_Click(object sender, System.EventArgs e)
        {

            using (FolderBrowserDialog d = new FolderBrowserDialog()) 
            {

                ModelConverterXSetting s = new ModelConverterXSetting();
                // The browser opens at the folder currently in the text box.
                d.SelectedPath = txtTextureFolder.Text;

                if (d.ShowDialog() == DialogResult.OK) 
                {
                    txtTextureFolder.Text = d.SelectedPath;
                    // save selected last texture folder
                    // probably it will be the used one a lot
                    s.LastTextureFolder = d.SelectedPath;
                    // Saving here makes SetTextureFolder pick this folder the next time the form
                    // opens, if the UseTextureFolder setting is on. Choosing a folder does not
                    // rebuild the rows.
                    s.Save();
                }
            }
        }

        /// <summary>
        /// The rows are built after the form is shown, so the wait label is on screen during
        /// loading.
        /// </summary>
        private void MassTextureEditorForm_Shown(object sender, EventArgs e)
        {
            // This is the first time rows are built. The constructor only prepares the lists'
            // sources.
            UpdateControls();
        }

        private void MassTextureEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // After this, the distributor no longer delivers changes to the closed form, so no
            // rebuild is started on disposed controls.
            EventDistributor.Instance.UnRegisterComponent(this);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only during an explicit Dispose and when a container
            // exists, then lets the base class release the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the fixed controls and hooks the Shown and FormClosing handlers. panel1 scrolls
        /// its rows: at 25 pixels per row, rows 0 to 9 fit in its 263-pixel height (row 9 ends at
        /// 249), and row 10 needs scrolling.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MassTextureEditorForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblWait = new System.Windows.Forms.Label();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.lblSize = new System.Windows.Forms.Label();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.txtTextureFolder = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdTextureFolder = new System.Windows.Forms.Button();
            this.cmdUpdate = new System.Windows.Forms.Button();
            this.cmdMatch = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.pgbConvert = new System.Windows.Forms.ProgressBar();
            this.panel1.SuspendLayout();
            this.pnlPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.lblWait);
            this.panel1.Controls.Add(this.pnlPreview);
            this.panel1.Location = new System.Drawing.Point(12, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(355, 263);
            this.panel1.TabIndex = 0;
            // 
            // lblWait
            // 
            this.lblWait.AutoSize = true;
            this.lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWait.Location = new System.Drawing.Point(13, 61);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(222, 25);
            this.lblWait.TabIndex = 12;
            this.lblWait.Text = "Please wait, loading...";
            // 
            // pnlPreview
            // 
            this.pnlPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPreview.Controls.Add(this.lblSize);
            this.pnlPreview.Controls.Add(this.picPreview);
            this.pnlPreview.Location = new System.Drawing.Point(196, 15);
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.Size = new System.Drawing.Size(135, 155);
            this.pnlPreview.TabIndex = 11;
            this.pnlPreview.Visible = false;
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(3, 134);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(35, 13);
            this.lblSize.TabIndex = 1;
            this.lblSize.Text = "label5";
            // 
            // picPreview
            // 
            this.picPreview.Location = new System.Drawing.Point(3, 3);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(128, 128);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreview.TabIndex = 0;
            this.picPreview.TabStop = false;
            // 
            // txtTextureFolder
            // 
            this.txtTextureFolder.Location = new System.Drawing.Point(93, 300);
            this.txtTextureFolder.Name = "txtTextureFolder";
            this.txtTextureFolder.Size = new System.Drawing.Size(244, 20);
            this.txtTextureFolder.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 303);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Texture folder:";
            // 
            // cmdTextureFolder
            // 
            this.cmdTextureFolder.Location = new System.Drawing.Point(343, 299);
            this.cmdTextureFolder.Name = "cmdTextureFolder";
            this.cmdTextureFolder.Size = new System.Drawing.Size(24, 20);
            this.cmdTextureFolder.TabIndex = 3;
            this.cmdTextureFolder.Text = "...";
            this.cmdTextureFolder.UseVisualStyleBackColor = true;
            this.cmdTextureFolder.Click += new System.EventHandler(this.cmdTextureFolder_Click);
            // 
            // cmdUpdate
            // 
            this.cmdUpdate.Location = new System.Drawing.Point(211, 326);
            this.cmdUpdate.Name = "cmdUpdate";
            this.cmdUpdate.Size = new System.Drawing.Size(75, 23);
            this.cmdUpdate.TabIndex = 4;
            this.cmdUpdate.Text = "Update";
            this.cmdUpdate.UseVisualStyleBackColor = true;
            this.cmdUpdate.Click += new System.EventHandler(this.cmdUpdate_Click);
            // 
            // cmdMatch
            // 
            this.cmdMatch.Location = new System.Drawing.Point(130, 326);
            this.cmdMatch.Name = "cmdMatch";
            this.cmdMatch.Size = new System.Drawing.Size(75, 23);
            this.cmdMatch.TabIndex = 5;
            this.cmdMatch.Text = "Match";
            this.cmdMatch.UseVisualStyleBackColor = true;
            this.cmdMatch.Click += new System.EventHandler(this.cmdMatch_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(160, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Resize";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(261, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Convert";
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(292, 326);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 23);
            this.cmdClose.TabIndex = 9;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.Location = new System.Drawing.Point(49, 326);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.Size = new System.Drawing.Size(75, 23);
            this.cmdRename.TabIndex = 10;
            this.cmdRename.Text = "Rename";
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // pgbConvert
            // 
            this.pgbConvert.Location = new System.Drawing.Point(15, 326);
            this.pgbConvert.Name = "pgbConvert";
            this.pgbConvert.Size = new System.Drawing.Size(352, 23);
            this.pgbConvert.TabIndex = 11;
            this.pgbConvert.Visible = false;
            // 
            // MassTextureEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(379, 359);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdMatch);
            this.Controls.Add(this.cmdUpdate);
            this.Controls.Add(this.cmdTextureFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTextureFolder);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pgbConvert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MassTextureEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mass Texture Editor";
            this.Shown += new System.EventHandler(this.MassTextureEditorForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MassTextureEditorForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlPreview.ResumeLayout(false);
            this.pnlPreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Controls
        /// <summary>
        /// After InitializeControls runs, panel1 holds only the rows generated in code.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtTextureFolder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmdTextureFolder;
        private System.Windows.Forms.Button cmdUpdate;
        private System.Windows.Forms.Button cmdMatch;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Panel pnlPreview;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.Button cmdRename;
        private System.Windows.Forms.Label lblWait;
        private System.Windows.Forms.ProgressBar pgbConvert;
        #endregion
    }
}
