/*
 * Lets the user rename, resize and convert every texture that the model's materials reference,
 * then points the model at the resulting files. The constructor picks the texture folder, and the
 * Shown handler builds one row of controls per texture through AddControls. The texture names,
 * loaded images and the five control lists are parallel lists, so entry i of each belongs to row
 * i. Match and Rename only rewrite the name boxes. Update resizes and writes images, swaps the old
 * names for the new ones in every model part, optimizes the scene graph and closes the form with
 * OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.IO;

namespace EvviRex
{

	public partial class MassTextureEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox txtTextureFolder;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdTextureFolder;
		private System.Windows.Forms.Button cmdUpdate;
		private System.Windows.Forms.Button cmdMatch;

		/// <summary>
		/// These five lists run parallel to mTextureList and mImageList. AddControls creates them
		/// only when the model has at least one texture, so otherwise they stay null.
		/// </summary>
		private List<TextBox>
		txtName;
		private List<CheckBox>
		chkResize;
		private List<ComboBox>
		cmbResize;
		private List<CheckBox>
		chkConvert;
		private List<ComboBox>
		cmbConvert;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Panel pnlPreview;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.PictureBox picPreview;
		private ObjectModel mObj;

		private List<String> mTextureList;
		/// <summary>
		/// An entry is null when mObj.GetTextureImage returned null for that name. Rows with a null
		/// image have their resize and convert controls disabled.
		/// </summary>
		private List<TextureImage> mImageList;
		private TextureLoader tLoad;
		private TextureWriter tSave;
	    private Button cmdRename;
		private Label lblWait;
	    private ProgressBar pgbConvert;

	    public MassTextureEditorForm(ObjectModel obj)
		{
			//
			// Required for Windows Form Designer support
			//						

            //Initialize forms
			InitializeComponent();

            //Do settings
		    ModelConverterXSetting s = new ModelConverterXSetting();

			//Prepare variables
			mObj = obj;
			// tLoad reads candidate files for Match; tSave lists the output formats and writes the
			// images in Update.
			tLoad = new TextureLoader();
			tSave = new TextureWriter();
            //Prepare texture folder
		    if (Directory.Exists(s.LastTextureFolder))
		        txtTextureFolder.Text = s.LastTextureFolder;
            else
			    txtTextureFolder.Text = Path.GetDirectoryName(mObj.FilePath);
		    // Moving the preview from panel1 to the form lets it float above the rows instead of
		    // scrolling and clipping with panel1.
		    pnlPreview.Parent = this;
		    pnlPreview.BringToFront();

            //Prepare wait notice
		    lblWait.Parent = this;
			// The wait label is also moved to the form so it stays visible while the Shown handler
			// hides panel1.
			lblWait.BringToFront();

            //Prepare progress bar
		    pgbConvert.BringToFront();
		}

		/// <summary>
		/// Null names are skipped, so unset sub-textures get no row. Each call adds to both lists,
		/// which keeps them the same length. Duplicate names are not filtered, so a texture shared
		/// by two materials gets two rows.
		/// </summary>
		private void AddTexture(string t)
		{
			if (t != null)
			{
				mTextureList.Add(t);
				mImageList.Add(mObj.GetTextureImage(t));
			}
		}

		private void AddControls()
		{
			//Get list of textures
			mTextureList = new List<string>();
            mImageList = new List<TextureImage>();

            // ts supplies DefaultType, the format preselected in each convert box.
            TextureSettings ts = new TextureSettings();

			foreach (Material mat in mObj.MaterialList)
				if (mat.HasTextures())
				{
					AddTexture(mat.Texture.FileName);
					AddTexture(mat.Texture.GetSubTexture(Texture.TextureType.OpacityTexture));
					AddTexture(mat.Texture.GetSubTexture(Texture.TextureType.EnviromentTexture));
					AddTexture(mat.Texture.GetSubTexture(Texture.TextureType.NormalTexture));
					AddTexture(mat.Texture.GetSubTexture(Texture.TextureType.SpecularTexture));
					AddTexture(mat.Texture.GetSubTexture(Texture.TextureType.IlluminationTexture));
				}


			if (mTextureList.Count > 0)
			{
				txtName = new List<TextBox>();
				chkResize = new List<CheckBox>();
				cmbResize = new List<ComboBox>();
				chkConvert = new List<CheckBox>();
				cmbConvert = new List<ComboBox>();
			}

			//Add control
			for (int i = 0; i < mTextureList.Count; i++)
			{
				//Texture name textbox
				TextBox t = new TextBox();
				txtName.Add(t);
				panel1.Controls.Add(t);
				// Rows sit 25 pixels apart, so row 2 starts at y = 53. The check boxes use an
				// offset of 6 instead of 3 so they line up with the text boxes.
				txtName[i].Location = new Point(3 , 3 + 25 * i);
				txtName[i].Name = "txtName";
				txtName[i].Size = new Size(142, 20);
				// Each row takes five tab stops, i*5 to i*5+4, so Tab crosses a row before moving
				// to the next; row 1 uses 5 to 9.
				txtName[i].TabIndex = i * 5;
				txtName[i].Text = mTextureList[i];
				txtName[i].MouseHover += MassTextureEditorForm_MouseHover;
				txtName[i].MouseLeave += MassTextureEditorForm_MouseLeave;
                //Resize checkbox
			    CheckBox chk = new CheckBox();
			    chkResize.Add(chk);
			    panel1.Controls.Add(chk);
			    chkResize[i].AutoSize = true;
			    chkResize[i].Location = new Point(151, 6 + 25 * i);
                chkResize[i].Name = "chkResize";
			    chkResize[i].Size = new Size(15, 14);
			    chkResize[i].TabIndex = 1 + i*5;
			    chkResize[i].UseVisualStyleBackColor = true;
                // Resize starts checked only when the image size is not a power of two.
                if (mImageList[i] == null)
                    chkResize[i].Enabled = false;
                else
			        chkResize[i].Checked = !mImageList[i].IsSizePowerOfTwo();
                //Resizing options combobox
				ComboBox cmbResizeTemp = new ComboBox();
				cmbResize.Add(cmbResizeTemp);
			    panel1.Controls.Add(cmbResizeTemp);
			    cmbResize[i].FormattingEnabled = true;
			    cmbResize[i].Location = new Point(166, 3 + 25 * i);
			    cmbResize[i].Name = "cmbResize";
			    cmbResize[i].Size = new Size(80, 21);
			    cmbResize[i].TabIndex = 2 + 5*i;
                if(mImageList[i] == null)
                    cmbResize[i].Enabled = false;
                else
                {
                    // Item 0 is the smaller size and item 1 the bigger one; cmdUpdate relies on
                    // this order. ResizePreference returning true preselects the bigger size.
                    cmbResize[i].Items.Add(mImageList[i].GetSmallerSize().Width + " x " + mImageList[i].GetSmallerSize().Height);
                    cmbResize[i].Items.Add(mImageList[i].GetBiggerSize().Width + " x " + mImageList[i].GetBiggerSize().Height);
                    cmbResize[i].SelectedIndex = mImageList[i].ResizePreference() ? 1 : 0;
                }
                //Convert enabled checkbox
			    CheckBox chk2 = new CheckBox();
			    chkConvert.Add(chk2);
			    panel1.Controls.Add(chk2);
			    chkConvert[i].AutoSize = true;
			    chkConvert[i].Location = new Point(252, 6 + 25 * i);
			    chkConvert[i].Name = "chkConvert";
			    chkConvert[i].Size = new Size(15, 14);
			    chkConvert[i].TabIndex = 3 + 5 * i;
			    chkConvert[i].UseVisualStyleBackColor = true;
			    if(mImageList[i] == null)
			        chkConvert[i].Enabled = false;
                else if (Path.GetExtension(mTextureList[i]).ToLower() != ".dds")
					chkConvert[i].Checked = true;
                //Convert type combobox
			    ComboBox cmbConvertTemp = new ComboBox();
			    cmbConvert.Add(cmbConvertTemp);
				panel1.Controls.Add(cmbConvertTemp);
			    cmbConvert[i].FormattingEnabled = true;
			    cmbConvert[i].Location = new Point(269, 3 + 25 * i);
			    cmbConvert[i].Name = "cmbConvert";
			    cmbConvert[i].Size = new Size(59, 21);
			    cmbConvert[i].TabIndex = 4 + 5 * i;
				if (mImageList[i] == null)
					cmbConvert[i].Enabled = false;
				else
				{
					// The items are TextureFormat values themselves, not strings, because
					// cmdUpdate casts SelectedItem back to TextureFormat.
					foreach (TextureImage.TextureFormat tf in tSave.GetExtensions())
						cmbConvert[i].Items.Add(tf);
					cmbConvert[i].SelectedItem = ts.DefaultType;
				}
            }
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			//Exit
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// The row index is found with IndexOf on txtName. Nothing is shown for a row with no
		/// image, and nothing changes while a preview is already visible.
		/// </summary>
		private void MassTextureEditorForm_MouseHover(object sender, EventArgs e)
		{
			if (!pnlPreview.Visible)
			{
				TextBox t = (TextBox)sender;
				int index = txtName.IndexOf(t);
				if (mImageList[index] != null)
				{
					picPreview.Image = mImageList[index].Image;
					lblSize.Text = mImageList[index].Width + " x " + mImageList[index].Height;
					t.Focus();
					pnlPreview.Visible = true;
				}
			}
		}

		private void MassTextureEditorForm_MouseLeave(object sender, EventArgs e)
		{
			// Hiding the panel lets the next hover show a new preview.
			pnlPreview.Visible = false;
		}

		private void cmdUpdate_Click(object sender, EventArgs e)
		{
			//Check if folder exists
			if (Directory.Exists(txtTextureFolder.Text))
			{
				Dictionary<String, String> newTextureNames = new Dictionary<String,String>();

				pgbConvert.Visible = true;
				pgbConvert.Minimum = 0;
				// Value only goes up to Count - 1, so the bar never reaches Maximum before it is
				// hidden.
				pgbConvert.Maximum = mImageList.Count;
				pgbConvert.BringToFront();

				//Convert/resize textures
				for (int i = 0; i < mImageList.Count; i++)
				{
					bool resized = false;
					//Update the progress bar
					pgbConvert.Value = i;
					
					//Add new texture name
					newTextureNames[mTextureList[i]] = txtName[i].Text;

					//Resize texture
					if (chkResize[i].Checked)
					{
						// Index 0 is the smaller size, following the item order set in
						// AddControls.
						if (cmbResize[i].SelectedIndex == 0)
						{
							mImageList[i] = mImageList[i].Resize(mImageList[i].GetSmallerSize().Width, mImageList[i].GetSmallerSize().Height);
							resized = true;
						}
						else
						{
							mImageList[i] = mImageList[i].Resize(mImageList[i].GetBiggerSize().Width, mImageList[i].GetBiggerSize().Height);
							resized = true;
						}
					}

					//Convert texture if it has to or if it has been resized
					if (chkConvert[i].Checked || resized)
					{
						//Make new texture file name with new tetxure type
						string textureFileName = txtTextureFolder.Text + "\\" + txtName[i].Text;
						// The name's extension is replaced with the lowercased format name; for
						// example, "wall.tga" with a format printing as DXTBMP becomes
						// "wall.dxtbmp" and then "wall.bmp".
						textureFileName = Path.ChangeExtension(textureFileName, "." + cmbConvert[i].SelectedItem.ToString().ToLower());
						if (Path.GetExtension(textureFileName).ToLower() == ".dxtbmp")
							textureFileName = Path.ChangeExtension(textureFileName, ".bmp");

						//Save the texture based on new settings
						tSave.Write(mImageList[i], textureFileName, (TextureImage.TextureFormat)cmbConvert[i].SelectedItem);

						//Add to resulting dictionary so that we can update later
						newTextureNames[mTextureList[i]] = Path.GetFileName(textureFileName);
					}

					//Replace textures in model.
					foreach (ModelPart mod in mObj.ModelPartList)
						if (mod.Material.HasTextures())
							mod.Material.Texture.ReplaceTexture(mTextureList[i], newTextureNames[mTextureList[i]]);
				}

				//Optimize the model
				mObj.OptimizeSceneGraph(true, true, true, true, true);

				pgbConvert.Visible = false;
				//Exit
                DialogResult = DialogResult.OK;
                Close();
			}
			else
				MessageBox.Show("Please select a valid texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

        private void cmdMatch_Click(object sender, EventArgs e)
		{
			//Check if folder exists
			if (Directory.Exists(txtTextureFolder.Text))
			{
				pgbConvert.Visible = true;
				pgbConvert.Minimum = 0;
				pgbConvert.Maximum = mImageList.Count;
				pgbConvert.BringToFront();

			    //Go through all files in folder and load them
			    var tf = new Dictionary<TextureImage, string>();
			    // Every file in the folder is tried; files that tLoad cannot read come back as
			    // null and are skipped.
			    foreach (string f in Directory.GetFiles(txtTextureFolder.Text))
			    {
			        TextureImage t = tLoad.Read(f);
			        if (t != null)
			            tf.Add(t, Path.GetFileName(f));
			    }

			    //Compare each texture and search for a match
				for (int i = 0; i < mImageList.Count; i++)
				{
					//Update the progress bar
					pgbConvert.Value = i;
					foreach (TextureImage t in tf.Keys)
					{
                        // The first loaded file whose Compare score is above 0.85 wins, and the
                        // loop breaks there. Rows with no match keep their current name.
                        if (t.Compare(mImageList[i], 20) > 0.85)
                        {
                            txtName[i].Text = tf[t];
                            break;
                        }
					}
				}

				pgbConvert.Visible = false;
			}
			else
				MessageBox.Show("Please select a valid texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

        private void cmdRename_Click(object sender, EventArgs e)
		{
			//Option form (to input both or either one)
		    var f = new MassTextureEditorRenameForm(mObj.Name);
		    // Nothing changes if the dialog is cancelled or no rows exist. Each whole name is
		    // lowercased, even when the find text does not occur in it.
		    if (f.ShowDialog() == DialogResult.OK && txtName != null)
		        foreach (TextBox t in txtName)
					//Remove the find and replace it with the replace
					t.Text = t.Text.ToLower().Replace(f.Find.ToLower(), f.Replace.ToLower());
        }

        private void cmdTextureFolder_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog f = new FolderBrowserDialog();
			f.SelectedPath = txtTextureFolder.Text;
            var s = new ModelConverterXSetting();
			if (f.ShowDialog() == DialogResult.OK)
			{
				txtTextureFolder.Text = f.SelectedPath;
                // Saving the chosen folder lets the constructor preselect it next time.
                s.LastTextureFolder = f.SelectedPath;
                s.Save();
			}
		}

        private void MassTextureEditorForm_Shown(object sender, EventArgs e)
        {
            panel1.Visible = false;
            // DoEvents lets the form paint the wait label before the slow AddControls call blocks
            // the UI thread.
            Application.DoEvents();
            AddControls();
            lblWait.Visible = false;
            panel1.Visible = true;
        }
	}
}
