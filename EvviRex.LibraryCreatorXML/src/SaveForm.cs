/*
 * Dialog that exports the active scenery as a BGL, an XML library or both, plus an optional text
 * listing next to the BGL. Defaults come from LibraryCreatorXMLSettings, and the BGL path is
 * looked up in a map from XML path to last BGL path, stored in the settings as "xml|bgl;" pairs.
 * Saving validates the input, covers the inputs with the event log, runs the selected writers in a
 * fixed order and records the XML-to-BGL pair when both formats were written. UpdateActiveControls
 * ties each path box, browse button and option to its format checkbox.
 */
#region Using

using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.ObjectWriter;
using EvviRex.Utils;

#endregion

namespace EvviRex.LibraryCreatorXML
{
	public class SaveForm : System.Windows.Forms.Form
	{
		#region Private attributes

		private EvviRex.ObjectModel3D.Scenery activeScenery;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox chkRelativePaths;
		private System.Windows.Forms.CheckBox chkEZTXT;
		private System.Windows.Forms.Button cmdXMLName;
		private System.Windows.Forms.TextBox txtXMLName;
		private System.Windows.Forms.CheckBox chkSaveXML;
		private System.Windows.Forms.Button cmdBGLName;
		private System.Windows.Forms.TextBox txtBGLName;
		private System.Windows.Forms.CheckBox chkSaveBGL;
		private System.Windows.Forms.Button cmdSave;
		private EvviRex.EventLog.EventLog eventLog;
		private System.Windows.Forms.Button cmdClose;

		#endregion

		#region Init and dispose

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// With no recorded export, the BGL default is the scenery path with a .bgl extension:
		/// C:\lib\a.xml gives C:\lib\a.bgl. UpdateActiveControls runs last so the loaded options
		/// match the format checkboxes.
		/// </summary>
		public SaveForm(EvviRex.ObjectModel3D.Scenery scenery)
		{
			InitializeComponent();
			this.activeScenery = scenery;

			LibraryCreatorXMLSettings settings = new LibraryCreatorXMLSettings();
			this.chkEZTXT.Checked = settings.AutoCreateEZSceneryTXT;
			this.chkRelativePaths.Checked = settings.RelativePaths;

			string filename = this.CheckPreviousBGLPath(this.activeScenery.Path);
			this.eventLog.Visible = false;
			this.txtBGLName.Text = Path.ChangeExtension(filename, ".bgl");
			this.txtXMLName.Text = Path.ChangeExtension(this.activeScenery.Path, ".xml");
			this.UpdateActiveControls();
		}

		#endregion

		#region Private methods

		#region BGL to/from XML mapping

		/// <summary>
		/// When a scenery that has been loaded from an XML file is saved, finds the BGL filename that XML
		/// was last exported to, to use as the default in this panel
		/// </summary>
		/// <param name="path">The XML path</param>
		/// <returns>The previous BGL path for the XML, path if none found</returns>
		private string CheckPreviousBGLPath(string path)
		{
			// The map is read afresh from the settings on each call, so pairs saved earlier by
			// AddExport are found.
			Dictionary<string, string> previousExports = ParsePreviousExports();
			if (previousExports.ContainsKey(path))
			{
				return previousExports[path];
			}
			return path;
		}

		/// <summary>
		/// Read-modify-write of the whole stored map; an existing XML key has its BGL replaced, so
		/// each XML path maps to one BGL path.
		/// </summary>
		private void AddExport(string xmlFile, string bglFile)
		{
			// Paths holding a separator cannot be stored in this format, so they are not recorded.
			char[] separators = new char[] {';', '|'};
			if (xmlFile.IndexOfAny(separators) >= 0 || bglFile.IndexOfAny(separators) >= 0) { return; }
			Dictionary<string, string> previousExports = ParsePreviousExports();
			if (previousExports.ContainsKey(xmlFile)) {	previousExports[xmlFile] = bglFile; }
			else {	previousExports.Add(xmlFile, bglFile); }
			SavePreviousExports(previousExports);
		}

		private void SavePreviousExports(Dictionary<string, string> previousExports)
		{
			string previousValue = "";
			foreach (KeyValuePair<string, string> pair in previousExports)
			{
				// Two pairs a.xml→a.bgl and b.xml→b.bgl become "a.xml|a.bgl;b.xml|b.bgl;".
				previousValue += string.Format("{0}|{1};", pair.Key, pair.Value);
			}
			LibraryCreatorXMLSettings settings = new LibraryCreatorXMLSettings();
			settings.PreviousExport = previousValue;
			settings.Save();
		}

		private Dictionary<string, string> ParsePreviousExports()
		{
			LibraryCreatorXMLSettings settings = new LibraryCreatorXMLSettings();
			Dictionary<string, string> previousExports = new Dictionary<string, string>();
			char[] separators = new char[] {';', '|'};
			// Both separators split alike, giving a flat key, value, key, value list;
			// RemoveEmptyEntries drops the empty piece after the trailing ';'. "a|b;c|d;" yields
			// [a,b,c,d] and two pairs; an empty setting yields an empty map, and an odd leftover
			// entry is skipped by the loop bound.
			string[] values = settings.PreviousExport.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i + 1 < values.Length; i += 2)
			{
				previousExports[values[i]] = values[i + 1];
			}
			return previousExports;
		}
		
		#endregion

		/// <summary>
		/// Unchecking a format also clears its dependent option, which cmdSave_Click relies on
		/// since it tests chkEZTXT on its own.
		/// </summary>
		private void UpdateActiveControls()
		{
			this.txtBGLName.Enabled = this.chkSaveBGL.Checked;
			this.cmdBGLName.Enabled = this.chkSaveBGL.Checked;
			this.chkEZTXT.Enabled = this.chkSaveBGL.Checked;

			this.txtXMLName.Enabled = this.chkSaveXML.Checked;
			this.cmdXMLName.Enabled = this.chkSaveXML.Checked;
			this.chkRelativePaths.Enabled = this.chkSaveXML.Checked;
			
			if (!this.chkSaveBGL.Checked) { this.chkEZTXT.Checked = false; }
			if (!this.chkSaveXML.Checked) { this.chkRelativePaths.Checked = false; }
		}

		private void chkSaveBGL_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateActiveControls();
		}

		private void chkSaveXML_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateActiveControls();
		}
		
		/// <summary>
		/// Only checks that the folder of each selected target exists; the file itself need not
		/// exist.
		/// </summary>
		private bool ValidateInput()
		{
			if (this.chkSaveBGL.Checked && !Directory.Exists(Path.GetDirectoryName(this.txtBGLName.Text))) { return false; }
			if (this.chkSaveXML.Checked && !Directory.Exists(Path.GetDirectoryName(this.txtXMLName.Text))) { return false; }
			return true;
		}

		/// <summary>
		/// Steps run as BGL, XML, listing, export record, then the scenery path is set to the XML
		/// name, which the constructor later uses as the key for the recorded BGL. Save is disabled
		/// afterwards, so one export is done per opening.
		/// </summary>
		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			if (!this.chkSaveBGL.Checked && !this.chkSaveXML.Checked)
			{
				MessageBox.Show("You need to select at least one format to export", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else if (!this.ValidateInput())
			{
				MessageBox.Show("Please enter valid filenames", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				// The event log fills the panel, so bringing it to front hides the input controls.
				this.eventLog.Visible = true;
				this.eventLog.BringToFront();
				this.cmdSave.Enabled = false;
				if (this.chkSaveBGL.Checked) { this.SaveBGL(); }
				if (this.chkSaveXML.Checked) { this.SaveXML(this.chkRelativePaths.Checked); }
				if (this.chkEZTXT.Checked) { this.SaveEZSceneryTXT(); }
				if (this.chkSaveBGL.Checked && this.chkSaveXML.Checked) { this.AddExport(txtXMLName.Text, txtBGLName.Text); }
				this.activeScenery.Path = this.txtXMLName.Text;
			}
		}

		/// <summary>
		/// The listing sits beside the BGL: C:\out\lib.bgl gives C:\out\lib.txt.
		/// </summary>
		private void SaveEZSceneryTXT()
		{
			string filename = Path.ChangeExtension(this.txtBGLName.Text, ".txt");
			GUIDListing listing = new GUIDListing(this.activeScenery);
			listing.Create(filename);
		}

		private void SaveXML(bool useRelativePaths)
		{
			XMLWriter xml = new XMLWriter(this.activeScenery.Version, useRelativePaths);
			xml.Write(this.txtXMLName.Text, this.activeScenery);
		}

		/// <summary>
		/// FS2004 scenery uses BGL9Writer and every other version BGLXWriter; if
		/// CheckSettingsCorrectForUsage returns false no BGL is written and the remaining save
		/// steps still run.
		/// </summary>
		private void SaveBGL()
		{
			if (this.activeScenery.Version == FSVersion.FS2004)
			{
				BGL9Writer writer = new BGL9Writer();
				if (writer.CheckSettingsCorrectForUsage(true))
				{
					writer.Write(this.txtBGLName.Text, this.activeScenery);
				}
			}
			else
			{
				BGLXWriter writer = new BGLXWriter();
				if (writer.CheckSettingsCorrectForUsage(true))
				{
					writer.Write(this.txtBGLName.Text, this.activeScenery);
				}
			}
		}

		/// <summary>
		/// The dialog opens at the current box's folder and name; the box changes only when the
		/// user confirms with OK.
		/// </summary>
		private void cmdBGLName_Click(object sender, System.EventArgs e)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				saveFileDialog.Title = "Save Library BGL";
				saveFileDialog.Filter = "FS Scenery BGL (*.bgl)|*.bgl|All files (*.*)|*.*";
				saveFileDialog.FilterIndex = 0;
				saveFileDialog.InitialDirectory = Path.GetDirectoryName(this.txtBGLName.Text);
				saveFileDialog.FileName = Path.GetFileName(this.txtBGLName.Text);
				if (saveFileDialog.ShowDialog() == DialogResult.OK) { this.txtBGLName.Text = saveFileDialog.FileName; }
			}
		}

		private void cmdXMLName_Click(object sender, System.EventArgs e)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				saveFileDialog.Title = "Save Library XML";
				saveFileDialog.Filter = "BGLComp XML (*.xml)|*.xml|All files (*.*)|*.*";
				saveFileDialog.FilterIndex = 0;
				saveFileDialog.InitialDirectory = Path.GetDirectoryName(this.txtXMLName.Text);
				saveFileDialog.FileName = Path.GetFileName(this.txtXMLName.Text);
				if (saveFileDialog.ShowDialog() == DialogResult.OK) { this.txtXMLName.Text = saveFileDialog.FileName; }
			}
		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Overridden methods
		
		protected override void Dispose( bool disposing )
		{
			if (disposing && (this.components != null)) { this.components.Dispose(); }
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkRelativePaths = new System.Windows.Forms.CheckBox();
			this.chkEZTXT = new System.Windows.Forms.CheckBox();
			this.cmdXMLName = new System.Windows.Forms.Button();
			this.txtXMLName = new System.Windows.Forms.TextBox();
			this.chkSaveXML = new System.Windows.Forms.CheckBox();
			this.cmdBGLName = new System.Windows.Forms.Button();
			this.txtBGLName = new System.Windows.Forms.TextBox();
			this.chkSaveBGL = new System.Windows.Forms.CheckBox();
			this.eventLog = new EvviRex.EventLog.EventLog();
			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.chkRelativePaths);
			this.panel1.Controls.Add(this.chkEZTXT);
			this.panel1.Controls.Add(this.cmdXMLName);
			this.panel1.Controls.Add(this.txtXMLName);
			this.panel1.Controls.Add(this.chkSaveXML);
			this.panel1.Controls.Add(this.cmdBGLName);
			this.panel1.Controls.Add(this.txtBGLName);
			this.panel1.Controls.Add(this.chkSaveBGL);
			this.panel1.Controls.Add(this.eventLog);
			this.panel1.Location = new System.Drawing.Point(-1, 1);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(677, 225);
			this.panel1.TabIndex = 0;
			// 
			// chkRelativePaths
			// 
			this.chkRelativePaths.AutoSize = true;
			this.chkRelativePaths.Checked = true;
			this.chkRelativePaths.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRelativePaths.Location = new System.Drawing.Point(9, 132);
			this.chkRelativePaths.Name = "chkRelativePaths";
			this.chkRelativePaths.Size = new System.Drawing.Size(111, 17);
			this.chkRelativePaths.TabIndex = 17;
			this.chkRelativePaths.Text = "Use relative paths";
			this.chkRelativePaths.UseVisualStyleBackColor = true;
			// 
			// chkEZTXT
			// 
			this.chkEZTXT.AutoSize = true;
			this.chkEZTXT.Checked = true;
			this.chkEZTXT.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEZTXT.Location = new System.Drawing.Point(9, 109);
			this.chkEZTXT.Name = "chkEZTXT";
			this.chkEZTXT.Size = new System.Drawing.Size(134, 17);
			this.chkEZTXT.TabIndex = 15;
			this.chkEZTXT.Text = "Save EZ-Scenery TXT";
			this.chkEZTXT.UseVisualStyleBackColor = true;
			// 
			// cmdXMLName
			// 
			this.cmdXMLName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdXMLName.Location = new System.Drawing.Point(642, 83);
			this.cmdXMLName.Name = "cmdXMLName";
			this.cmdXMLName.Size = new System.Drawing.Size(25, 20);
			this.cmdXMLName.TabIndex = 14;
			this.cmdXMLName.Text = "...";
			this.cmdXMLName.UseVisualStyleBackColor = true;
			this.cmdXMLName.Click += new System.EventHandler(this.cmdXMLName_Click);
			// 
			// txtXMLName
			// 
			this.txtXMLName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtXMLName.Location = new System.Drawing.Point(9, 83);
			this.txtXMLName.Name = "txtXMLName";
			this.txtXMLName.Size = new System.Drawing.Size(627, 20);
			this.txtXMLName.TabIndex = 13;
			// 
			// chkSaveXML
			// 
			this.chkSaveXML.AutoSize = true;
			this.chkSaveXML.Checked = true;
			this.chkSaveXML.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSaveXML.Enabled = false;
			this.chkSaveXML.Location = new System.Drawing.Point(9, 60);
			this.chkSaveXML.Name = "chkSaveXML";
			this.chkSaveXML.Size = new System.Drawing.Size(106, 17);
			this.chkSaveXML.TabIndex = 12;
			this.chkSaveXML.Text = "Save library XML";
			this.chkSaveXML.UseVisualStyleBackColor = true;
			this.chkSaveXML.Click += new System.EventHandler(this.chkSaveXML_CheckedChanged);
			// 
			// cmdBGLName
			// 
			this.cmdBGLName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdBGLName.Location = new System.Drawing.Point(642, 34);
			this.cmdBGLName.Name = "cmdBGLName";
			this.cmdBGLName.Size = new System.Drawing.Size(25, 20);
			this.cmdBGLName.TabIndex = 11;
			this.cmdBGLName.Text = "...";
			this.cmdBGLName.UseVisualStyleBackColor = true;
			this.cmdBGLName.Click += new System.EventHandler(this.cmdBGLName_Click);
			// 
			// txtBGLName
			// 
			this.txtBGLName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtBGLName.Location = new System.Drawing.Point(9, 34);
			this.txtBGLName.Name = "txtBGLName";
			this.txtBGLName.Size = new System.Drawing.Size(627, 20);
			this.txtBGLName.TabIndex = 10;
			// 
			// chkSaveBGL
			// 
			this.chkSaveBGL.AutoSize = true;
			this.chkSaveBGL.Checked = true;
			this.chkSaveBGL.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSaveBGL.Location = new System.Drawing.Point(9, 11);
			this.chkSaveBGL.Name = "chkSaveBGL";
			this.chkSaveBGL.Size = new System.Drawing.Size(105, 17);
			this.chkSaveBGL.TabIndex = 9;
			this.chkSaveBGL.Text = "Save library BGL";
			this.chkSaveBGL.UseVisualStyleBackColor = true;
			this.chkSaveBGL.Click += new System.EventHandler(this.chkSaveBGL_CheckedChanged);
			// 
			// eventLog
			// 
			this.eventLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.eventLog.Location = new System.Drawing.Point(0, 0);
			this.eventLog.Name = "eventLog";
			this.eventLog.Size = new System.Drawing.Size(677, 225);
			this.eventLog.TabIndex = 18;
			// 
			// cmdSave
			// 
			this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cmdSave.Location = new System.Drawing.Point(249, 232);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(88, 23);
			this.cmdSave.TabIndex = 17;
			this.cmdSave.Text = "Save";
			this.cmdSave.UseVisualStyleBackColor = true;
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cmdClose.Location = new System.Drawing.Point(343, 232);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(75, 23);
			this.cmdClose.TabIndex = 18;
			this.cmdClose.Text = "Close";
			this.cmdClose.UseVisualStyleBackColor = true;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// SaveForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(673, 258);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.cmdSave);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SaveForm";
			this.Text = "Save Library";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
