/*
 * Lists an ObjectModel's materials in a ListBox bound to its MaterialList, edits the selected one
 * in a PropertyGrid and previews its texture as colour or alpha. Changes reach the owner through
 * two events: selected-material changes, each followed by a redraw request, and plain redraw
 * requests after property edits. The highlight checkbox stores its state in Renderer3DSettings,
 * and Backspace in the list removes the selected material after confirmation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GRVLib;

namespace EvviRex
{
	public class MaterialEditorForm : Form
	{
		public delegate void SelectedMaterialChanged(Material mat);

		public event SelectedMaterialChanged OnSelectedMaterialChanged;
		private void RaiseSelectedMaterialChangedEvent()
		{
			if (OnSelectedMaterialChanged != null)
			{
				OnSelectedMaterialChanged((Material)lstMaterials.SelectedItem);
			}

			RaiseRequestPreviewRedrawEvent();
		}

		public delegate void RequestPreviewRedraw();

		public event RequestPreviewRedraw OnRequestPreviewRedraw;
		private void RaiseRequestPreviewRedrawEvent()
		{
			if (OnRequestPreviewRedraw != null)
			{
				OnRequestPreviewRedraw();
			}
		}

		private System.ComponentModel.IContainer components = null;

		private SplitContainer splitContainer1;
		private Button cmdOpaque;
		private Button cmdTransparent;
		private PropertyGrid grdProperties;
		private SplitContainer splitContainer2;
		private ListBox lstMaterials;
		private PictureBox picTexturePreview;
		private Button cmdClose;
		private RadioButton optAlpha;
		private RadioButton optRGB;
		private CheckBox chkHighlight;

		private ObjectModel mObj;
		private TextureImage tex;

		public MaterialEditorForm(ObjectModel obj)
		{
			InitializeComponent();
			// The stored highlight flag sets the checkbox; if it is true,
			// chkHighlight_CheckedChanged fires and writes the same value back.
			Renderer3DSettings settings = new Renderer3DSettings();
			chkHighlight.Checked = settings.HighlightMaterial;
			UpdateList(obj);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialEditorForm));
			this.splitContainer1 = new SplitContainer();
			this.splitContainer2 = new SplitContainer();
			this.lstMaterials = new ListBox();
			this.chkHighlight = new CheckBox();
			this.optAlpha = new RadioButton();
			this.optRGB = new RadioButton();
			this.picTexturePreview = new PictureBox();
			this.cmdClose = new Button();
			this.cmdOpaque = new Button();
			this.cmdTransparent = new Button();
			this.grdProperties = new PropertyGrid();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picTexturePreview)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			this.splitContainer1.Panel2.Controls.Add(this.cmdOpaque);
			this.splitContainer1.Panel2.Controls.Add(this.cmdTransparent);
			this.splitContainer1.Panel2.Controls.Add(this.grdProperties);
			this.splitContainer1.Size = new Size(563, 382);
			this.splitContainer1.SplitterDistance = 140;
			this.splitContainer1.TabIndex = 6;
			// 
			// splitContainer2
			// 
			this.splitContainer2.BorderStyle = BorderStyle.FixedSingle;
			this.splitContainer2.Dock = DockStyle.Fill;
			this.splitContainer2.Location = new Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = Orientation.Horizontal;
			this.splitContainer2.Panel1.Controls.Add(this.lstMaterials);
			this.splitContainer2.Panel2.Controls.Add(this.chkHighlight);
			this.splitContainer2.Panel2.Controls.Add(this.optAlpha);
			this.splitContainer2.Panel2.Controls.Add(this.optRGB);
			this.splitContainer2.Panel2.Controls.Add(this.picTexturePreview);
			this.splitContainer2.Panel2.Controls.Add(this.cmdClose);
			this.splitContainer2.Size = new Size(140, 382);
			this.splitContainer2.SplitterDistance = 159;
			this.splitContainer2.TabIndex = 0;
			// 
			// lstMaterials
			// 
			this.lstMaterials.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lstMaterials.FormattingEnabled = true;
			this.lstMaterials.Location = new Point(3, 3);
			this.lstMaterials.Margin = new Padding(0);
			this.lstMaterials.Name = "lstMaterials";
			this.lstMaterials.Size = new Size(132, 147);
			this.lstMaterials.TabIndex = 9;
			this.lstMaterials.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
			this.lstMaterials.KeyPress += new KeyPressEventHandler(this.lstMaterials_KeyPress);
			// 
			// chkHighlight
			// 
			this.chkHighlight.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.chkHighlight.AutoSize = true;
			this.chkHighlight.Location = new Point(3, 167);
			this.chkHighlight.Name = "chkHighlight";
			this.chkHighlight.Size = new Size(118, 17);
			this.chkHighlight.TabIndex = 14;
			this.chkHighlight.Text = "Highlight in preview";
			this.chkHighlight.UseVisualStyleBackColor = true;
			this.chkHighlight.CheckedChanged += new EventHandler(this.chkHighlight_CheckedChanged);
			// 
			// optAlpha
			// 
			this.optAlpha.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.optAlpha.AutoSize = true;
			this.optAlpha.Location = new Point(57, 144);
			this.optAlpha.Name = "optAlpha";
			this.optAlpha.Size = new Size(52, 17);
			this.optAlpha.TabIndex = 13;
			this.optAlpha.Text = "Alpha";
			this.optAlpha.UseVisualStyleBackColor = true;
			// 
			// optRGB
			// 
			this.optRGB.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.optRGB.AutoSize = true;
			this.optRGB.Checked = true;
			this.optRGB.Location = new Point(3, 144);
			this.optRGB.Name = "optRGB";
			this.optRGB.Size = new Size(48, 17);
			this.optRGB.TabIndex = 12;
			this.optRGB.TabStop = true;
			this.optRGB.Text = "RGB";
			this.optRGB.UseVisualStyleBackColor = true;
			this.optRGB.CheckedChanged += new EventHandler(this.optRGB_CheckedChanged);
			// 
			// picTexturePreview
			// 
			this.picTexturePreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.picTexturePreview.BorderStyle = BorderStyle.FixedSingle;
			this.picTexturePreview.Location = new Point(3, 3);
			this.picTexturePreview.Name = "picTexturePreview";
			this.picTexturePreview.Size = new Size(132, 135);
			this.picTexturePreview.TabIndex = 11;
			this.picTexturePreview.TabStop = false;
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.cmdClose.Location = new Point(3, 188);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new Size(132, 26);
			this.cmdClose.TabIndex = 10;
			this.cmdClose.Text = "Close";
			this.cmdClose.UseVisualStyleBackColor = true;
			this.cmdClose.Click += new EventHandler(this.cmdClose_Click);
			// 
			// cmdOpaque
			// 
			this.cmdOpaque.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdOpaque.Location = new Point(279, 351);
			this.cmdOpaque.Name = "cmdOpaque";
			this.cmdOpaque.Size = new Size(135, 26);
			this.cmdOpaque.TabIndex = 7;
			this.cmdOpaque.Text = "Set Default Opaque";
			this.cmdOpaque.UseVisualStyleBackColor = true;
			this.cmdOpaque.Click += new EventHandler(this.cmdOpaque_Click);
			// 
			// cmdTransparent
			// 
			this.cmdTransparent.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdTransparent.Location = new Point(138, 351);
			this.cmdTransparent.Name = "cmdTransparent";
			this.cmdTransparent.Size = new Size(135, 26);
			this.cmdTransparent.TabIndex = 6;
			this.cmdTransparent.Text = "Set Default Transparent";
			this.cmdTransparent.UseVisualStyleBackColor = true;
			this.cmdTransparent.Click += new EventHandler(this.cmdTransparent_Click);
			// 
			// grdProperties
			// 
			this.grdProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grdProperties.Location = new Point(3, 3);
			this.grdProperties.Name = "grdProperties";
			this.grdProperties.Size = new Size(411, 342);
			this.grdProperties.TabIndex = 1;
			this.grdProperties.PropertyValueChanged += new PropertyValueChangedEventHandler(this.grdProperties_PropertyValueChanged);
			// 
			// MaterialEditorForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(563, 382);
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MaterialEditorForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Material Editor";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.Panel2.PerformLayout();
			this.splitContainer2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picTexturePreview)).EndInit();
			this.ResumeLayout(false);
		}

		public void UpdateList(ObjectModel obj)
		{
			mObj = obj;
			if (mObj != null)
			{
				lstMaterials.DataSource = mObj.MaterialList;
				lstMaterials.DisplayMember = "displayName";
			}
			else
			{
				lstMaterials.DataSource = null;
			}
			// Raised even when obj is null, in which case subscribers receive a null material.
			RaiseSelectedMaterialChangedEvent();
		}

		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			RaiseSelectedMaterialChangedEvent();
			Material mat = (Material)lstMaterials.SelectedItem;
			// Null is assigned only when the grid is showing something, so an already empty grid
			// is left alone.
			if (mat != null || (mat == null && grdProperties.SelectedObject != null))
			{
				grdProperties.SelectedObject = mat;
			}

			// The preview is hidden and tex dropped on every selection and shown again only for a
			// textured material, so an untextured one never shows the previous image.
			picTexturePreview.Hide();
			picTexturePreview.SizeMode = PictureBoxSizeMode.Zoom;
			tex = null;
			if (mat != null && mat.HasTextures())
			{
				tex = mObj.GetTextureImage(mat.Texture.FileName);
				SetTexturePreview();
			}
		}

		private void SetTexturePreview()
		{
			if (tex != null)
			{
				if (optRGB.Checked)
				{
					picTexturePreview.Image = tex.Image;
					picTexturePreview.Show();
				}
				else
				{
					picTexturePreview.Image = tex.AlphaChannel;
					picTexturePreview.Show();
				}
			}
		}

		private void cmdClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void cmdTransparent_Click(object sender, EventArgs e)
		{
			Material m = (Material)lstMaterials.SelectedItem;
			if (m != null)
			{
				m.SetDefaultTransparent();
			}
			// Refresh makes the grid re-read the values that SetDefaultTransparent changed; it
			// runs even when no material is selected.
			grdProperties.Refresh();
		}

		private void cmdOpaque_Click(object sender, EventArgs e)
		{
			Material m = (Material)lstMaterials.SelectedItem;
			if (m != null)
			{
				m.SetDefaultOpaque();
			}
			grdProperties.Refresh();
		}

		/// <summary>
		/// optAlpha has no handler of its own; toggling either radio button changes optRGB.Checked,
		/// so this handler covers both.
		/// </summary>
		private void optRGB_CheckedChanged(object sender, EventArgs e)
		{
			SetTexturePreview();
		}

		private void chkHighlight_CheckedChanged(object sender, EventArgs e)
		{
			Renderer3DSettings settings = new Renderer3DSettings();
			settings.HighlightMaterial = chkHighlight.Checked;
			// Re-raising the selection event also raises its redraw request, so the preview is
			// redrawn under the new setting.
			RaiseSelectedMaterialChangedEvent();
		}

		private void grdProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			RaiseRequestPreviewRedrawEvent();
		}

		private void lstMaterials_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Char 8 is Backspace, and it acts only while a material is selected.
			if (e.KeyChar == (Char)8 && lstMaterials.SelectedIndices.Count > 0)
			{
				if (MessageBox.Show("Are you sure you want to remove the selected material and all parts using this material?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					mObj.RemoveMaterial((Material)lstMaterials.SelectedItem);
					RaiseSelectedMaterialChangedEvent();
				}
			}
		}
	}
}
