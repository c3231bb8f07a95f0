/*
 * Loads a texture file into the tex field, previews it whole or one colour channel at a time, and
 * can make a colour transparent, resize the texture or write it in a format picked from a list.
 * Every handler that changes tex then calls SetTexture, which redraws the preview, turns the
 * buttons on or off and refills the size list. Refilling that list triggers
 * cmbSize_SelectedIndexChanged, which copies a size into the width and height boxes. lastFile
 * links the open and save dialogs: its folder seeds the next open and its name seeds the save.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using TexturesPSP;

namespace EvviRex
{
    /// <summary>
    /// tool for converting textures
    /// </summary>
    public class TextureConverter : Form
    {
        /// <summary>
        /// The texture being edited, null until a file loads. Resize assigns a new instance here
        /// instead of changing the old one.
        /// </summary>
        private TextureImage tex = null;

        /// <summary>
        /// Only used to list the formats.
        /// </summary>
        private TextureWriter texWriter=new TextureWriter();

        /// <summary>
        /// Full path of the last file opened, null until the first load.
        /// </summary>
        private string lastFile = null;

        /// <summary>
        /// constructor, set GUI and textures
        /// </summary>
        public TextureConverter()
        {
            InitializeComponent();

            // Supplies the default format. The list shows each format's ToString text, so
            // FindStringExact matches the default by that name.
            TextureSettings settings = new TextureSettings();

            //set texture formats
            foreach (TextureImage.TextureFormat type in texWriter.GetExtensions())
            {
                // The items are TextureFormat values, not strings, which is what lets
                // cmdSave_Click cast SelectedItem back to the enum.
                cmbFormats.Items.Add(type);
            }
            cmbFormats.SelectedIndex = cmbFormats.FindStringExact(settings.DefaultType.ToString());

            // No texture is loaded yet, so this disables the buttons.
            SetTexture();
        }

        #region methods
        /// <summary>
        /// get texture and convert to displayed image
        /// </summary>
        private void SetTexture()
        {
            // With no texture every action button stays disabled and the size list stays empty.
            // That is what lets the click handlers and the size handler use tex without a null
            // check.
            if (tex != null)
            {
                //get texture
                if (optA.Checked) pictureBox1.Image = tex.AlphaChannel;
                else if (optR.Checked) pictureBox1.Image = tex.RedChannel;
                else if (optG.Checked) pictureBox1.Image = tex.GreenChannel;
                else if (optB.Checked) pictureBox1.Image = tex.BlueChannel;
                else pictureBox1.Image = tex.Image;
                // Zoom fits the whole image into the panel and keeps its aspect ratio.
                pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
                // Reverses the Hide in the load handler once a texture has been read.
                pictureBox1.Show();

                //set button
                cmdSave.Enabled = true;
                cmdAlpha.Enabled = true;
                cmdResize.Enabled = true;

                //set size
                cmbSize.Items.Clear();
                // Each entry is text such as "256 x 128". The size handler does not parse it; it
                // asks tex again by index.
                cmbSize.Items.Add(tex.GetSmallerSize().Width + " x " + tex.GetSmallerSize().Height);
                cmbSize.Items.Add(tex.GetBiggerSize().Width + " x " + tex.GetBiggerSize().Height);
                // Clear reset the index to -1, so this always fires cmbSize_SelectedIndexChanged,
                // which fills the width and height boxes with the smaller size.
                cmbSize.SelectedIndex = 0;

            }
            else
            {
                //set button
                cmdSave.Enabled = false;
                cmdAlpha.Enabled = false;
                cmdResize.Enabled = false;

                //clear size
                cmbSize.Items.Clear();
            }

        }
        #endregion

        #region handlers

        /// <summary>
        /// Wired to the Load button, cmdLoad, in InitializeComponent.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            //open browser and load pic
            OpenFileDialog open = new OpenFileDialog();
            open.Title = "Select texture file to load";

            // Only the folder of the previous file is reused here; the file name is not.
            if (lastFile != null) open.InitialDirectory = Path.GetDirectoryName(lastFile);

            if (open.ShowDialog() == DialogResult.OK)
            {
                // Kept so the next open dialog starts in this folder and the save dialog can offer
                // the same name.
                lastFile = open.FileName;
                // If Read returns null, SetTexture takes the empty branch and the preview stays
                // hidden.
                pictureBox1.Hide();
                //load texture
                TextureLoader loader = new TextureLoader();
                // The result replaces the previous texture even when it is null.
                tex = loader.Read(open.FileName);

                //set texture
                SetTexture();

            }
        }

        /// <summary>
        /// Can only run after a load: the button is enabled only when SetTexture finds tex set, and
        /// lastFile is already set by then.
        /// </summary>
        private void cmdSave_Click(object sender, EventArgs e)
        {
            //save texture to file
            TextureWriter writer = new TextureWriter();

            SaveFileDialog save = new SaveFileDialog();
            save.Title = "Select file to save";
            // DXTBMP is saved with a .bmp extension. Other formats use the lower-cased format
            // name, so with DXTBMP a loaded "wood.tga" is offered as "wood.bmp".
            if (cmbFormats.SelectedItem.ToString() == "DXTBMP")
                save.FileName = Path.ChangeExtension(lastFile, ".bmp");
            else
                save.FileName = Path.ChangeExtension(lastFile, "."+cmbFormats.SelectedItem.ToString().ToLower());

            if (save.ShowDialog() == DialogResult.OK)
            {
                // The writer is given the enum value taken from the list, not the extension shown
                // in the dialog.
                writer.Write(tex, save.FileName, (TextureImage.TextureFormat)cmbFormats.SelectedItem);
            }
        }

        /// <summary>
        /// CheckedChanged fires on both the radio button being cleared and the one being set, so
        /// SetTexture runs twice per switch. It only reads the current state, so the second run
        /// gives the same result.
        /// </summary>
        private void optRGB_CheckedChanged(object sender, EventArgs e)
        {
            SetTexture();
        }

        /// <summary>
        /// As with the RGB button, each channel handler only redraws; SetTexture checks which
        /// button is set.
        /// </summary>
        private void optR_CheckedChanged(object sender, EventArgs e)
        {
            SetTexture();
        }

        private void optG_CheckedChanged(object sender, EventArgs e)
        {
            SetTexture();
        }

        private void optB_CheckedChanged(object sender, EventArgs e)
        {
            SetTexture();
        }

        private void optA_CheckedChanged(object sender, EventArgs e)
        {
            SetTexture();
        }

        /// <summary>
        /// Wired to cmdAlpha, the transparent colour button.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            //set transparant color
            ColorDialog dialog = new ColorDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Only the red, green and blue of the picked colour are passed; its alpha is not
                // used.
                tex.SetTransparant(dialog.Color.R, dialog.Color.G, dialog.Color.B);
                SetTexture();
            }

        }

        /// <summary>
        /// The NumericUpDown limits keep width and height between 1 and 2048, so Resize only
        /// receives values in that range.
        /// </summary>
        private void cmdResize_Click(object sender, EventArgs e)
        {
            //resize texture
            tex = tex.Resize((int)txtWidth.Value,(int)txtHeight.Value);
            // Redrawing also rebuilds the size choices from the new dimensions.
            SetTexture();
        }

        private void cmbSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            //set size
            Size size;

            // Index 0 is the smaller size and 1 the bigger, matching the order SetTexture adds
            // them.
            if (cmbSize.SelectedIndex == 0) size = tex.GetSmallerSize();
            else size = tex.GetBiggerSize();

            // These writes go to the boxes that cmdResize_Click reads, so picking a size and
            // pressing Resize applies it.
            txtWidth.Text = size.Width.ToString();
            txtHeight.Text = size.Height.ToString();
        }
        #endregion

        #region forms code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer components such as the icon resources. The controls
            // themselves are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextureConverter));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.txtHeight = new System.Windows.Forms.NumericUpDown();
            this.txtWidth = new System.Windows.Forms.NumericUpDown();
            this.cmdResize = new System.Windows.Forms.Button();
            this.cmbSize = new System.Windows.Forms.ComboBox();
            this.cmbFormats = new System.Windows.Forms.ComboBox();
            this.cmdAlpha = new System.Windows.Forms.Button();
            this.cmdSave = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.optA = new System.Windows.Forms.RadioButton();
            this.optB = new System.Windows.Forms.RadioButton();
            this.optG = new System.Windows.Forms.RadioButton();
            this.optR = new System.Windows.Forms.RadioButton();
            this.optRGB = new System.Windows.Forms.RadioButton();
            this.cmdLoad = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.txtHeight);
            this.splitContainer1.Panel1.Controls.Add(this.txtWidth);
            this.splitContainer1.Panel1.Controls.Add(this.cmdResize);
            this.splitContainer1.Panel1.Controls.Add(this.cmbSize);
            this.splitContainer1.Panel1.Controls.Add(this.cmbFormats);
            this.splitContainer1.Panel1.Controls.Add(this.cmdAlpha);
            this.splitContainer1.Panel1.Controls.Add(this.cmdSave);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.cmdLoad);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pictureBox1);
            this.splitContainer1.Size = new System.Drawing.Size(473, 332);
            this.splitContainer1.SplitterDistance = 161;
            this.splitContainer1.TabIndex = 4;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(78, 149);
            this.txtHeight.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.txtHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(66, 20);
            this.txtHeight.TabIndex = 11;
            this.txtHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(6, 149);
            this.txtWidth.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.txtWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(66, 20);
            this.txtWidth.TabIndex = 10;
            this.txtWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmdResize
            // 
            this.cmdResize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdResize.Location = new System.Drawing.Point(100, 119);
            this.cmdResize.Name = "cmdResize";
            this.cmdResize.Size = new System.Drawing.Size(48, 23);
            this.cmdResize.TabIndex = 8;
            this.cmdResize.Text = "Resize";
            this.cmdResize.UseVisualStyleBackColor = true;
            this.cmdResize.Click += new System.EventHandler(this.cmdResize_Click);
            // 
            // cmbSize
            // 
            this.cmbSize.FormattingEnabled = true;
            this.cmbSize.Location = new System.Drawing.Point(6, 121);
            this.cmbSize.Name = "cmbSize";
            this.cmbSize.Size = new System.Drawing.Size(88, 21);
            this.cmbSize.TabIndex = 2;
            this.cmbSize.SelectedIndexChanged += new System.EventHandler(this.cmbSize_SelectedIndexChanged);
            // 
            // cmbFormats
            // 
            this.cmbFormats.FormattingEnabled = true;
            this.cmbFormats.Location = new System.Drawing.Point(6, 44);
            this.cmbFormats.Name = "cmbFormats";
            this.cmbFormats.Size = new System.Drawing.Size(66, 21);
            this.cmbFormats.TabIndex = 2;
            // 
            // cmdAlpha
            // 
            this.cmdAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAlpha.Location = new System.Drawing.Point(6, 81);
            this.cmdAlpha.Name = "cmdAlpha";
            this.cmdAlpha.Size = new System.Drawing.Size(142, 23);
            this.cmdAlpha.TabIndex = 7;
            this.cmdAlpha.Text = "Set transparent color...";
            this.cmdAlpha.UseVisualStyleBackColor = true;
            this.cmdAlpha.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // cmdSave
            // 
            this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSave.Location = new System.Drawing.Point(78, 42);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(70, 23);
            this.cmdSave.TabIndex = 6;
            this.cmdSave.Text = "Save file...";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.optA);
            this.groupBox1.Controls.Add(this.optB);
            this.groupBox1.Controls.Add(this.optG);
            this.groupBox1.Controls.Add(this.optR);
            this.groupBox1.Controls.Add(this.optRGB);
            this.groupBox1.Location = new System.Drawing.Point(6, 180);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(142, 139);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Show channel";
            // 
            // optA
            // 
            this.optA.AutoSize = true;
            this.optA.Location = new System.Drawing.Point(9, 111);
            this.optA.Name = "optA";
            this.optA.Size = new System.Drawing.Size(32, 17);
            this.optA.TabIndex = 4;
            this.optA.Text = "A";
            this.optA.UseVisualStyleBackColor = true;
            this.optA.CheckedChanged += new System.EventHandler(this.optA_CheckedChanged);
            // 
            // optB
            // 
            this.optB.AutoSize = true;
            this.optB.Location = new System.Drawing.Point(9, 88);
            this.optB.Name = "optB";
            this.optB.Size = new System.Drawing.Size(32, 17);
            this.optB.TabIndex = 3;
            this.optB.Text = "B";
            this.optB.UseVisualStyleBackColor = true;
            this.optB.CheckedChanged += new System.EventHandler(this.optB_CheckedChanged);
            // 
            // optG
            // 
            this.optG.AutoSize = true;
            this.optG.Location = new System.Drawing.Point(9, 65);
            this.optG.Name = "optG";
            this.optG.Size = new System.Drawing.Size(33, 17);
            this.optG.TabIndex = 2;
            this.optG.Text = "G";
            this.optG.UseVisualStyleBackColor = true;
            this.optG.CheckedChanged += new System.EventHandler(this.optG_CheckedChanged);
            // 
            // optR
            // 
            this.optR.AutoSize = true;
            this.optR.Location = new System.Drawing.Point(9, 42);
            this.optR.Name = "optR";
            this.optR.Size = new System.Drawing.Size(33, 17);
            this.optR.TabIndex = 1;
            this.optR.Text = "R";
            this.optR.UseVisualStyleBackColor = true;
            this.optR.CheckedChanged += new System.EventHandler(this.optR_CheckedChanged);
            // 
            // optRGB
            // 
            this.optRGB.AutoSize = true;
            this.optRGB.Checked = true;
            this.optRGB.Location = new System.Drawing.Point(9, 19);
            this.optRGB.Name = "optRGB";
            this.optRGB.Size = new System.Drawing.Size(48, 17);
            this.optRGB.TabIndex = 0;
            this.optRGB.TabStop = true;
            this.optRGB.Text = "RGB";
            this.optRGB.UseVisualStyleBackColor = true;
            this.optRGB.CheckedChanged += new System.EventHandler(this.optRGB_CheckedChanged);
            // 
            // cmdLoad
            // 
            this.cmdLoad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdLoad.Location = new System.Drawing.Point(6, 3);
            this.cmdLoad.Name = "cmdLoad";
            this.cmdLoad.Size = new System.Drawing.Size(142, 23);
            this.cmdLoad.TabIndex = 3;
            this.cmdLoad.Text = "Load file...";
            this.cmdLoad.UseVisualStyleBackColor = true;
            this.cmdLoad.Click += new System.EventHandler(this.button1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(306, 330);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // TextureConverter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(473, 332);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TextureConverter";
            this.Text = "Texture Converter";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeight)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created controls. The handlers above refer to them by these names.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button cmdLoad;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton optG;
        private System.Windows.Forms.RadioButton optR;
        private System.Windows.Forms.RadioButton optRGB;
        private System.Windows.Forms.RadioButton optA;
        private System.Windows.Forms.RadioButton optB;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Button cmdAlpha;
        private System.Windows.Forms.ComboBox cmbFormats;
        private System.Windows.Forms.Button cmdResize;
        private System.Windows.Forms.ComboBox cmbSize;
        /// <summary>
        /// Despite the txt prefix, txtHeight and txtWidth are NumericUpDown controls, limited to 1
        /// through 2048 and starting at 1.
        /// </summary>
        private System.Windows.Forms.NumericUpDown txtHeight;
        private System.Windows.Forms.NumericUpDown txtWidth;

        #endregion
    }
}
