/*
 * Reads every object from a chosen BGL library file and collects the texture names those objects
 * use. It then lists each name for which TextureSearcher returns null in both the library's
 * texture folder and a main texture folder. The three paths live in text boxes that the browse
 * buttons fill. Search reads them only when clicked, so typed edits count too. Picking a library
 * inside a folder ending in "scenery" presets the texture folder to the sibling "texture" folder.
 * The result list, status lines included, can be saved as a plain text report.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using EvviRex.ObjectModel3D;
using EvviRex.ObjectReader;
using EvviRex.TextureObject;
using EvviRex.ObjectEditor;

namespace EvviRex.ModelConverterX
{
	/// <summary>
	/// Summary description for MissingTextureFinder.
	/// </summary>
	public class MissingTextureFinder : System.Windows.Forms.Form
	{
		/// <summary>
		/// Library path read by the search and shown by name in the closing status line. Browsing
		/// stores it lowercased.
		/// </summary>
		private System.Windows.Forms.TextBox txtLibrary;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdLibrary;
		private System.Windows.Forms.Button cmdTexture;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtTexture;
		private System.Windows.Forms.Button cmdSearch;
		private System.Windows.Forms.ListBox lstMissingTexture;
		private System.Windows.Forms.Button cmdSave;
		private System.Windows.Forms.Button cmdMainTexture;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Second folder searched. InitializeComponent gives it a fixed default path, which the
		/// user can overwrite.
		/// </summary>
		private System.Windows.Forms.TextBox txtMainTexture;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MissingTextureFinder()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void cmdLibrary_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog =new OpenFileDialog();
			dialog.Filter ="BGL file (*.bgl)|*.bgl";
			dialog.FilterIndex =0;
			dialog.Title="Select library BGL file";
			if(dialog.ShowDialog()==DialogResult.OK)
			{
				// The path is lowercased so the "scenery" check matches any casing. For example,
				// c:\addon\scenery\lib.bgl gives the texture folder c:\addon\texture.
				txtLibrary.Text=dialog.FileName.ToLower();
				// If the folder does not end in "scenery", the texture folder keeps whatever it
				// held before.
				if(Path.GetDirectoryName(txtLibrary.Text).EndsWith("scenery"))
				{
					txtTexture.Text=Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(txtLibrary.Text)), "texture");
				}
			}
		}

		private void cmdTexture_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog=new FolderBrowserDialog();
			// The browser opens at the folder already entered.
			dialog.SelectedPath=txtTexture.Text;
			// The browser offers no new-folder button, so only an existing folder can be picked.
			dialog.ShowNewFolderButton=false;
			if(dialog.ShowDialog()==DialogResult.OK)
			{
				// Cancelling leaves the text box unchanged.
				txtTexture.Text=dialog.SelectedPath;
			}
		}

		private void cmdSearch_Click(object sender, System.EventArgs e)
		{
			// Clearing first means each search replaces the previous report instead of adding to
			// it.
			lstMissingTexture.Items.Clear();
			BGLXReader objReader =new BGLXReader();
			// The path is taken from the text box as it stands, whether browsed or typed.
			List<ObjectModel> objects=objReader.Read(txtLibrary.Text);
			// A null or empty read result is reported as a line in the list instead of textures.
			if(objects==null||objects.Count==0)
			{
				lstMissingTexture.Items.Add("No objects in selected file");
			}
			else
			{
				List<string> textures=new List<string>();
				foreach(ObjectModel obj in objects)
				{
					foreach(string texture in obj.TextureList)
					{
						// Names are compared lowercased, so textures differing only in case are
						// checked and reported once.
						if(!textures.Contains(texture.ToLower()))
						{
							textures.Add(texture.ToLower());
						}
					}
				}
				// Sorting the lowercased names makes the report alphabetical, e.g. "Roof.bmp" and
				// "roof.BMP" become one entry "roof.bmp".
				textures.Sort();
				foreach(string texture in textures)
				{
					// A file path inside each folder is passed, not the folder itself. A texture
					// is reported only when neither the library texture folder nor the main folder
					// yields a match.
					string fullPath=TextureSearcher.FindTexture(texture, Path.Combine(txtTexture.Text, "dummy.bmp"), true);
					string mainPath=TextureSearcher.FindTexture(texture, Path.Combine(txtMainTexture.Text, "dummy.bmp"), true);
					if(fullPath==null && mainPath==null)
						lstMissingTexture.Items.Add(texture);
				}
			}
			// This status line is always added, so it ends up in any saved report.
			lstMissingTexture.Items.Add("Done checking " + System.IO.Path.GetFileName(txtLibrary.Text) + "!");	
		}

		private void cmdMainTexture_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog=new FolderBrowserDialog();
			// Works like cmdTexture_Click, but for the main texture folder.
			dialog.SelectedPath=txtMainTexture.Text;
			dialog.ShowNewFolderButton=false;
			if(dialog.ShowDialog()==DialogResult.OK)
			{
				txtMainTexture.Text=dialog.SelectedPath;
			}
		}

		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dialog=new SaveFileDialog();
			dialog.Filter= "Text file (*.txt)|*.txt";
			dialog.FilterIndex=0;
			if(dialog.ShowDialog()==DialogResult.OK)
			{
				// An existing file is overwritten. Every list line is written, including status
				// messages.
				StreamWriter sw=new StreamWriter(dialog.FileName, false);
				// Only strings are ever added to the list, so each item casts to string.
				foreach(string text in lstMissingTexture.Items)
				{
					sw.WriteLine(text);
				}
				sw.Close();
			}			
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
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
			this.txtLibrary = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cmdLibrary = new System.Windows.Forms.Button();
			this.cmdTexture = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtTexture = new System.Windows.Forms.TextBox();
			this.cmdSearch = new System.Windows.Forms.Button();
			this.lstMissingTexture = new System.Windows.Forms.ListBox();
			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdMainTexture = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtMainTexture = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtLibrary
			// 
			this.txtLibrary.Location = new System.Drawing.Point(134, 10);
			this.txtLibrary.Name = "txtLibrary";
			this.txtLibrary.Size = new System.Drawing.Size(219, 20);
			this.txtLibrary.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(15, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Library BGL:";
			// 
			// cmdLibrary
			// 
			this.cmdLibrary.Location = new System.Drawing.Point(359, 9);
			this.cmdLibrary.Name = "cmdLibrary";
			this.cmdLibrary.Size = new System.Drawing.Size(25, 20);
			this.cmdLibrary.TabIndex = 2;
			this.cmdLibrary.Text = "...";
			this.cmdLibrary.UseVisualStyleBackColor = true;
			this.cmdLibrary.Click += new System.EventHandler(this.cmdLibrary_Click);
			// 
			// cmdTexture
			// 
			this.cmdTexture.Location = new System.Drawing.Point(359, 35);
			this.cmdTexture.Name = "cmdTexture";
			this.cmdTexture.Size = new System.Drawing.Size(25, 20);
			this.cmdTexture.TabIndex = 5;
			this.cmdTexture.Text = "...";
			this.cmdTexture.UseVisualStyleBackColor = true;
			this.cmdTexture.Click += new System.EventHandler(this.cmdTexture_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(75, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Texture folder:";
			// 
			// txtTexture
			// 
			this.txtTexture.Location = new System.Drawing.Point(134, 36);
			this.txtTexture.Name = "txtTexture";
			this.txtTexture.Size = new System.Drawing.Size(219, 20);
			this.txtTexture.TabIndex = 3;
			// 
			// cmdSearch
			// 
			this.cmdSearch.Location = new System.Drawing.Point(309, 88);
			this.cmdSearch.Name = "cmdSearch";
			this.cmdSearch.Size = new System.Drawing.Size(75, 23);
			this.cmdSearch.TabIndex = 6;
			this.cmdSearch.Text = "Search";
			this.cmdSearch.UseVisualStyleBackColor = true;
			this.cmdSearch.Click += new System.EventHandler(this.cmdSearch_Click);
			// 
			// lstMissingTexture
			// 
			this.lstMissingTexture.FormattingEnabled = true;
			this.lstMissingTexture.Location = new System.Drawing.Point(38, 129);
			this.lstMissingTexture.Name = "lstMissingTexture";
			this.lstMissingTexture.Size = new System.Drawing.Size(346, 147);
			this.lstMissingTexture.TabIndex = 7;
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(309, 282);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(75, 23);
			this.cmdSave.TabIndex = 8;
			this.cmdSave.Text = "Save report";
			this.cmdSave.UseVisualStyleBackColor = true;
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdMainTexture
			// 
			this.cmdMainTexture.Location = new System.Drawing.Point(359, 61);
			this.cmdMainTexture.Name = "cmdMainTexture";
			this.cmdMainTexture.Size = new System.Drawing.Size(25, 20);
			this.cmdMainTexture.TabIndex = 11;
			this.cmdMainTexture.Text = "...";
			this.cmdMainTexture.UseVisualStyleBackColor = true;
			this.cmdMainTexture.Click += new System.EventHandler(this.cmdMainTexture_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(15, 69);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(113, 13);
			this.label3.TabIndex = 10;
			this.label3.Text = "Main FS texture folder:";
			// 
			// txtMainTexture
			// 
			this.txtMainTexture.Location = new System.Drawing.Point(134, 62);
			this.txtMainTexture.Name = "txtMainTexture";
			this.txtMainTexture.Size = new System.Drawing.Size(219, 20);
			this.txtMainTexture.TabIndex = 9;
			this.txtMainTexture.Text = "c:\\program files\\microsoft games\\flight simulator x\\texture";
			// 
			// MissingTextureFinder
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(396, 317);
			this.Controls.Add(this.cmdMainTexture);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtMainTexture);
			this.Controls.Add(this.cmdSave);
			this.Controls.Add(this.lstMissingTexture);
			this.Controls.Add(this.cmdSearch);
			this.Controls.Add(this.cmdTexture);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtTexture);
			this.Controls.Add(this.cmdLibrary);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtLibrary);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MissingTextureFinder";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MissingTextureFinder";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
