/*
 * Windows Forms window that loads a texture through AllTextureLoader and previews either the whole
 * image or a single channel. It also lets the user set a transparent colour, run the normal-map
 * conversion, resize the image and save it in a chosen write format through AllTextureWriter. The
 * current image lives in the tex field, and every action that replaces tex or changes the channel
 * selection ends by calling SetTexture. SetTexture rebuilds the preview, title, size choices and
 * the enabled state of the controls from tex. Files arrive from the load button or by drag and
 * drop, and both routes go through OpenTexture.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using EvviRex.TextureObject;
using EvviRex.TextureLoader;
using EvviRex.TextureWriter;
using System.Drawing;

namespace EvviRex.ModelConverterX
{
	public class TextureConverterForm : Form
	{
		/// <summary>
		/// Image being shown and edited; it is null until a file loads, and the resize,
		/// transparency and normal-map handlers replace it with their result.
		/// </summary>
		private EvviRex.TextureObject.TextureImage tex;
		/// <summary>
		/// Path of the last opened file; it sets the open dialog's folder and the default save
		/// name.
		/// </summary>
		private string lastFile;
		/// <summary>
		/// Set only by the image-taking constructor; while true, SetTexture never re-enables the
		/// editing controls.
		/// </summary>
		private bool viewOnlyMode;
		
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton cmdLoad;
		private System.Windows.Forms.ToolStripButton cmdSave;
		private System.Windows.Forms.ToolStripComboBox cmbFormats;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton cmdAlpha;
		private System.Windows.Forms.ToolStripButton cmdNormalMap;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripComboBox cmbSize;
		private System.Windows.Forms.ToolStripButton cmdResize;
		private System.Windows.Forms.ToolStripTextBox txtWidth;
		private System.Windows.Forms.ToolStripTextBox txtHeight;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton cmdRGB;
		private System.Windows.Forms.ToolStripButton cmdR;
		private System.Windows.Forms.ToolStripButton cmdG;
		private System.Windows.Forms.ToolStripButton cmdB;
		private System.Windows.Forms.ToolStripButton cmdA;
		private System.Windows.Forms.PictureBox pictureBox1;
		
		public TextureConverterForm()
		{
			InitializeComponent();
			FillFormats();
			SetTexture();
		}
		
		/// <summary>
		/// Opens an existing image for viewing: loading is disabled and viewOnlyMode keeps save and
		/// the edit tools off.
		/// </summary>
		public TextureConverterForm(EvviRex.TextureObject.TextureImage teximg)
		{
			InitializeComponent();
			tex = teximg;
			viewOnlyMode = true;
			
			cmdLoad.Enabled = false;
			
			FillFormats();
			SetTexture();
		}
		
		#region Event handlers
		private void FillFormats()
		{
			// The combo lists every TextureFormatWrite value, and the default from TextureSettings
			// is preselected.
			cmbFormats.ComboBox.DataSource = Enum.GetValues(typeof(EvviRex.TextureObject.TextureFormatWrite));
			TextureSettings settings = new TextureSettings();
			cmbFormats.SelectedItem = settings.DefaultType;
		}

		/// <summary>
		/// Every control is disabled and the size list cleared first, so with no texture, or in
		/// view-only mode, the tools stay off.
		/// </summary>
		private void SetTexture()
		{
			cmdSave.Enabled = false;
			cmdAlpha.Enabled = false;
			cmdResize.Enabled = false;
			cmdNormalMap.Enabled = false;
			cmbSize.Items.Clear();
			cmbFormats.Enabled = false;
			cmbSize.Enabled = false;
			this.Text = "Texture Converter";
			
			if (tex != null)
			{
				// Channel buttons are checked in the order A, R, G, B; if none is checked, the
				// full image is shown.
				if (cmdA.Checked)
				{
					pictureBox1.Image = tex.AlphaChannel.Image;
				}
				else if (cmdR.Checked)
				{
					pictureBox1.Image = tex.RedChannel.Image;
				}
				else if (cmdG.Checked)
				{
					pictureBox1.Image = tex.GreenChannel.Image;
					
				}
				else if (cmdB.Checked)
				{
					pictureBox1.Image = tex.BlueChannel.Image;
				}
				else
				{
					pictureBox1.Image = tex.Image;
				}
				pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
				pictureBox1.Show();
				
				if (!viewOnlyMode)
				{
					cmdSave.Enabled = true;
					cmdAlpha.Enabled = true;
					cmdResize.Enabled = true;
					cmdNormalMap.Enabled = true;
					cmbFormats.Enabled = true;
					cmbSize.Enabled = true;
					// Five sizes are added: two steps smaller, one smaller, the current size, one
					// bigger and two bigger; CmbSize_SelectedIndexChanged maps indices back in
					// this same order.
					cmbSize.Items.Add(tex.Size.GetSmallerSize().GetSmallerSize().ToString());
					cmbSize.Items.Add(tex.Size.GetSmallerSize().ToString());
					cmbSize.Items.Add(tex.Size.ToString());
					cmbSize.Items.Add(tex.Size.GetBiggerSize().ToString());
					cmbSize.Items.Add(tex.Size.GetBiggerSize().GetBiggerSize().ToString());
					// Index 2 is the current size; selecting it raises SelectedIndexChanged, which
					// fills the width and height boxes.
					cmbSize.SelectedIndex = 2;
				}
				this.Text = string.Format("Texture Converter - {0} - {1}x{2} - {3}", Path.GetFileName(tex.Path), tex.Size.Width, tex.Size.Height, tex.Path);
			}
		}


		
		void Button1_Click(object sender, EventArgs e)
		{
			using (var fileDialog = new OpenFileDialog())
			{
				fileDialog.Title = "Select texture file to load";
				if (lastFile != null)
				{
					fileDialog.InitialDirectory = Path.GetDirectoryName(lastFile);
				}
				if (fileDialog.ShowDialog() == DialogResult.OK)
				{
					OpenTexture(fileDialog.FileName);
				}
			}
		}
		
		private void OpenTexture(String filename)
		{
			lastFile = filename;
			
			// The preview stays hidden if the loader returns null, because SetTexture only shows
			// it when tex is set.
			pictureBox1.Hide();
			
			AllTextureLoader tl = new AllTextureLoader();
			tex = tl.Read(filename);
			
			SetTexture();
		}
		
		
		void CmdSave_Click(object sender, EventArgs e)
		{
			AllTextureWriter w = new AllTextureWriter();
			
			using (var fileDialog = new SaveFileDialog())
			{
				 fileDialog.Title = "Select file to save";
				// DXTBMP saves with a .bmp extension; every other format uses its lowercased enum
				// name as the extension.
				if (cmbFormats.SelectedItem.ToString() == "DXTBMP")
				{
					fileDialog.FileName = Path.ChangeExtension(lastFile, ".bmp");
				}
				else
				{
					fileDialog.FileName = Path.ChangeExtension(lastFile, "." + cmbFormats.SelectedItem.ToString().ToLower());
				}
			
				if (fileDialog.ShowDialog() == DialogResult.OK)
				{
					w.Write(tex, fileDialog.FileName, (TextureFormatWrite)(int)cmbFormats.SelectedItem);
				}
			}
		}
		
		void Button1_Click_1(object sender, EventArgs e)
		{
			using (var colorDialog = new ColorDialog())
			{
				if (colorDialog.ShowDialog() == DialogResult.OK)
				{
					// Only the R, G and B of the chosen colour are passed; its alpha is ignored.
					tex.SetTransparant(colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);
					SetTexture();
				}
			}
		}
		
		void CmdResize_Click(object sender, EventArgs e)
		{
			int width, height;
			// If either box is empty or not a valid integer, the resize is silently skipped.
			if (!int.TryParse(txtWidth.Text, out width) || !int.TryParse(txtHeight.Text, out height))
			{
				return;
			}
			tex = tex.Resize(width, height);
			SetTexture();
		}
		
		void CmbSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			TextureSize size;
			// Any index other than 0 to 3, including -1, falls to the two-steps-bigger size.
			switch (cmbSize.SelectedIndex)
			{
				case 0:
					size = tex.Size.GetSmallerSize().GetSmallerSize();
					break;
				case 1:
					size = tex.Size.GetSmallerSize();
					break;
				case 2:
					size = tex.Size;
					break;
				case 3:
					size = tex.Size.GetBiggerSize();
					break;
				default:
					size = tex.Size.GetBiggerSize().GetBiggerSize();
					break;
			}
			txtWidth.Text = size.Width.ToString();
			txtHeight.Text = size.Height.ToString();
		}
		
		
		void CmdNormalMap_Click(object sender, EventArgs e)
		{
			tex = NormalMapCreator.ConvertTextureImage(tex);
			SetTexture();
		}

		
		void txtWidth_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Only digits and control characters such as Backspace get through; any other key is
			// swallowed.
			if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            	{
                	e.Handled = true;
            	}
		}
			
		
		void txtHeight_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            	{
                	e.Handled = true;
            	}
		}

	
		void TextureConverter_DragDrop(object sender, DragEventArgs e)
  		{
  			// Only the first dropped file is opened; the rest are ignored.
  			Array filenames = (Array)e.Data.GetData(DataFormats.FileDrop);
  			if (filenames.Length > 0)
  			{
  				string filename = filenames.GetValue(0).ToString();
  				OpenTexture(filename);
  			}
  		}
  		void TextureConverter_DragEnter(object sender, DragEventArgs e)
		{
			// A copy cursor is shown only when the drag carries files, so other data cannot be
			// dropped.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}
		
		
		
		/// <summary>
		/// The five channel buttons act as one exclusive group; each handler sets all five, then
		/// redraws through SetTexture.
		/// </summary>
		void CmdRGB_Click(object sender, EventArgs e)
		{
			cmdRGB.Checked = true;
			cmdR.Checked = false;
			cmdG.Checked = false;
			cmdB.Checked = false;
			cmdA.Checked = false;
			SetTexture();
		}
		
		
		void CmdA_Click(object sender, EventArgs e)
		{
			cmdRGB.Checked = false;
			cmdR.Checked = false;
			cmdG.Checked = false;
			cmdB.Checked = false;
			cmdA.Checked = true;
			SetTexture();
		}
		
		void CmdB_Click(object sender, EventArgs e)
		{
			cmdRGB.Checked = false;
			cmdR.Checked = false;
			cmdG.Checked = false;
			cmdB.Checked = true;
			cmdA.Checked = false;
			SetTexture();
		}
		
		void CmdG_Click(object sender, EventArgs e)
		{
			cmdRGB.Checked = false;
			cmdR.Checked = false;
			cmdG.Checked = true;
			cmdB.Checked = false;
			cmdA.Checked = false;
			SetTexture();
		}
		
		void CmdR_Click(object sender, EventArgs e)
		{
			cmdRGB.Checked = false;
			cmdR.Checked = true;
			cmdG.Checked = false;
			cmdB.Checked = false;
			cmdA.Checked = false;
			SetTexture();
		}
		#endregion
		
		#region Windows Forms Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextureConverterForm));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.cmdLoad = new System.Windows.Forms.ToolStripButton();
			this.cmdSave = new System.Windows.Forms.ToolStripButton();
			this.cmbFormats = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdAlpha = new System.Windows.Forms.ToolStripButton();
			this.cmdNormalMap = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.cmbSize = new System.Windows.Forms.ToolStripComboBox();
			this.cmdResize = new System.Windows.Forms.ToolStripButton();
			this.txtWidth = new System.Windows.Forms.ToolStripTextBox();
			this.txtHeight = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdRGB = new System.Windows.Forms.ToolStripButton();
			this.cmdR = new System.Windows.Forms.ToolStripButton();
			this.cmdG = new System.Windows.Forms.ToolStripButton();
			this.cmdB = new System.Windows.Forms.ToolStripButton();
			this.cmdA = new System.Windows.Forms.ToolStripButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.cmdLoad,
					this.cmdSave,
					this.cmbFormats,
					this.toolStripSeparator1,
					this.cmdAlpha,
					this.cmdNormalMap,
					this.toolStripSeparator2,
					this.cmbSize,
					this.cmdResize,
					this.txtWidth,
					this.txtHeight,
					this.toolStripSeparator3,
					this.cmdRGB,
					this.cmdR,
					this.cmdG,
					this.cmdB,
					this.cmdA});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(552, 25);
			this.toolStrip1.TabIndex = 5;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// cmdLoad
			// 
			this.cmdLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdLoad.Image = EvviRex.ModelConverterX.Properties.Resources.document_open;
			this.cmdLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdLoad.Name = "cmdLoad";
			this.cmdLoad.Size = new System.Drawing.Size(23, 22);
			this.cmdLoad.Text = "Load";
			this.cmdLoad.Click += new System.EventHandler(this.Button1_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdSave.Image = EvviRex.ModelConverterX.Properties.Resources.document_save;
			this.cmdSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(23, 22);
			this.cmdSave.Text = "Save";
			this.cmdSave.Click += new System.EventHandler(this.CmdSave_Click);
			// 
			// cmbFormats
			// 
			this.cmbFormats.Name = "cmbFormats";
			this.cmbFormats.Size = new System.Drawing.Size(75, 25);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// cmdAlpha
			// 
			this.cmdAlpha.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdAlpha.Image = EvviRex.ModelConverterX.Properties.Resources.stock_color_picker_gray_18;
			this.cmdAlpha.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdAlpha.Name = "cmdAlpha";
			this.cmdAlpha.Size = new System.Drawing.Size(23, 22);
			this.cmdAlpha.Text = "Set transparent colour";
			this.cmdAlpha.Click += new System.EventHandler(this.Button1_Click_1);
			// 
			// cmdNormalMap
			// 
			this.cmdNormalMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdNormalMap.Image = EvviRex.ModelConverterX.Properties.Resources.diffmap1normbq5;
			this.cmdNormalMap.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdNormalMap.Name = "cmdNormalMap";
			this.cmdNormalMap.Size = new System.Drawing.Size(23, 22);
			this.cmdNormalMap.Text = "Convert normalmap to FS";
			this.cmdNormalMap.Click += new System.EventHandler(this.CmdNormalMap_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// cmbSize
			// 
			this.cmbSize.Name = "cmbSize";
			this.cmbSize.Size = new System.Drawing.Size(80, 25);
			this.cmbSize.SelectedIndexChanged += new System.EventHandler(this.CmbSize_SelectedIndexChanged);
			// 
			// cmdResize
			// 
			this.cmdResize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdResize.Image = EvviRex.ModelConverterX.Properties.Resources.stock_resize_16;
			this.cmdResize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdResize.Name = "cmdResize";
			this.cmdResize.Size = new System.Drawing.Size(23, 22);
			this.cmdResize.Text = "Resize image";
			this.cmdResize.Click += new System.EventHandler(this.CmdResize_Click);
			// 
			// txtWidth
			// 
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.Size = new System.Drawing.Size(50, 25);
			this.txtWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtWidth_KeyPress);
			// 
			// txtHeight
			// 
			this.txtHeight.Name = "txtHeight";
			this.txtHeight.Size = new System.Drawing.Size(50, 25);
			this.txtHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtHeight_KeyPress);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// cmdRGB
			// 
			this.cmdRGB.Checked = true;
			this.cmdRGB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cmdRGB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdRGB.Image = EvviRex.ModelConverterX.Properties.Resources.stock_convert_rgb_16;
			this.cmdRGB.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdRGB.Name = "cmdRGB";
			this.cmdRGB.Size = new System.Drawing.Size(23, 22);
			this.cmdRGB.Text = "RGB channel";
			this.cmdRGB.Click += new System.EventHandler(this.CmdRGB_Click);
			// 
			// cmdR
			// 
			this.cmdR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdR.Image = EvviRex.ModelConverterX.Properties.Resources.stock_channel_red_16;
			this.cmdR.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdR.Name = "cmdR";
			this.cmdR.Size = new System.Drawing.Size(23, 22);
			this.cmdR.Text = "Red channel";
			this.cmdR.Click += new System.EventHandler(this.CmdR_Click);
			// 
			// cmdG
			// 
			this.cmdG.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdG.Image = EvviRex.ModelConverterX.Properties.Resources.stock_channel_green_16;
			this.cmdG.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdG.Name = "cmdG";
			this.cmdG.Size = new System.Drawing.Size(23, 22);
			this.cmdG.Text = "Green channel";
			this.cmdG.Click += new System.EventHandler(this.CmdG_Click);
			// 
			// cmdB
			// 
			this.cmdB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdB.Image = EvviRex.ModelConverterX.Properties.Resources.stock_channel_blue_16;
			this.cmdB.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdB.Name = "cmdB";
			this.cmdB.Size = new System.Drawing.Size(23, 22);
			this.cmdB.Text = "Blue channel";
			this.cmdB.Click += new System.EventHandler(this.CmdB_Click);
			// 
			// cmdA
			// 
			this.cmdA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdA.Image = EvviRex.ModelConverterX.Properties.Resources.stock_channel_alpha_16;
			this.cmdA.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdA.Name = "cmdA";
			this.cmdA.Size = new System.Drawing.Size(23, 22);
			this.cmdA.Text = "Alpha channel";
			this.cmdA.Click += new System.EventHandler(this.CmdA_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 25);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(552, 505);
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// TextureConverterForm
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(552, 530);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.toolStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TextureConverterForm";
			this.Text = "Texture Converter";
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.TextureConverter_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.TextureConverter_DragEnter);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		/// <summary>
		/// It stays null here, which is why Dispose checks it before disposing.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}
