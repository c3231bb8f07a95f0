/*
 * Runs a batch conversion by exchanging events through EventDistributor. Process raises an import
 * request for the first listed file. Each object list that arrives is exported one object at a
 * time, and each export-finished notice moves on to the next object or, after the last one, to the
 * next file. fileIndex and objectIndex hold the position in the run, and a fileIndex of -1 means
 * no run is active. Before export, each object is cloned and passed through the chosen operators,
 * and its output name comes from the input file name, the chosen exporter's extension and the
 * object's index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX {
	/// <summary>
	/// Batch converter window. A run is a chain of events: import a file, receive its object list,
	/// export each object, then import the next file.
	/// </summary>
	public class BatchConvertForm : Form, TransmitObjectChanged, TransmitImportObject, TransmitExportObject,
	                                ReceiveExportFinished, ReceiveObjectListChanged {
		/// <summary>
		/// Holds one instance of each BatchOperator type, built by InitOperators. Its order matches
		/// the add-operator menu items, which is how a clicked item finds its operator.
		/// </summary>
		List<BatchOperator> availableBatchOperators;
		/// <summary>
		/// Extensions are stored without a leading dot, because both name forms in
		/// GetActiveTargetFilename add the dot themselves.
		/// </summary>
		List<string> extensions;
		string readerFilters;
		/// <summary>
		/// Index into lstFiles of the file being imported, or -1 when no run is active.
		/// </summary>
		int fileIndex = -1;
		/// <summary>
		/// Index into currentObjects of the object being exported.
		/// </summary>
		int objectIndex;
		/// <summary>
		/// Holds the list most recently received in OnObjectListChanged. The naming and export
		/// steps read it.
		/// </summary>
		List<ObjectModel> currentObjects;
		GroupBox grpInput;
		GroupBox grpOutput;
		GroupBox grpOperator;
		Button cmdFolderSelect;
		Label label3;
		TextBox txtOutputFolder;
		Label label2;
		ComboBox cmbExporter;
		Button cmdProcess;
		Button cmdClear;
		Button cmdRemove;
		Button cmdAdd;
		ListBox lstFiles;
		PropertyGrid pgdOperator;
		ListBox lstOperator;
		Button cmdRemoveOperator;
		Button cmdAddOperator;

		private IContainer components = null;

		/// <summary>
		/// InitializeComponent must run first, because FillWriters, InitOperators and UpdateButtons
		/// all use the controls it creates.
		/// </summary>
		public BatchConvertForm(List<string> exporters, List<string> exts, string readerFilter) {
			InitializeComponent();
			readerFilters = readerFilter;
			extensions = exts;
			FillWriters(exporters);
			InitOperators();
			UpdateButtons();
			// Registration lets the form receive object list changes and export completions; the
			// FormClosing handler removes it.
			EventDistributor.Instance.RegisterComponent(this);
		}

		#region Event Definitions

		/// <summary>
		/// Handlers are combined by the explicit accessors below, and the field is null when none
		/// are attached.
		/// </summary>
		ImportObject importCallback;
		public event ImportObject ImportObject {
			add { importCallback = (ImportObject) Delegate.Combine(importCallback, value); }
			remove { importCallback = (ImportObject) Delegate.Remove(importCallback, value); }
		}

		/// <summary>
		/// Asks the subscribed importer to load the file. With no handler attached, nothing is
		/// raised.
		/// </summary>
		public void RaiseImportObject(string filename) {
			if (importCallback != null)
				importCallback(filename);
		}

		/// <summary>
		/// Handlers are combined by the explicit accessors below, and the field is null when none
		/// are attached.
		/// </summary>
		ExportObject exportCallback;
		public event ExportObject ExportObject {
			add { exportCallback = (ExportObject) Delegate.Combine(exportCallback, value); }
			remove { exportCallback = (ExportObject) Delegate.Remove(exportCallback, value); }
		}

		public void RaiseExportObject(ExporterParameters param) {
			if (exportCallback != null)
				exportCallback(param);
		}

		public void OnObjectListChanged(List<ObjectModel> objects) {
			// A fileIndex of -1 marks no active run, so object lists arriving then are ignored. A
			// null list neither exports nor moves on to the next file.
			if (fileIndex > -1) {
				currentObjects = objects;
				objectIndex = 0;
				if (currentObjects != null) {
					if (currentObjects.Count > 0)
						ExportObjectModel();
					else
						OnExportFinished();
				}
			}
		}

		public void OnExportFinished() {
			// An empty list also arrives here: objectIndex becomes 1, which is not below 0, so the
			// next file is imported.
			if (fileIndex < 0)
				return;
			objectIndex++;
			if (objectIndex < currentObjects.Count) {
				ExportObjectModel();
			} else {
				ImportObjectModel();
			}
		}

		/// <summary>
		/// Sends currentObjects[objectIndex] to the exporter chosen in the combo, writing into the
		/// folder typed in txtOutputFolder.
		/// </summary>
		void ExportObjectModel() {
			// Operators work on a clone, in list order, so the loaded model itself is left
			// unchanged.
			ObjectModel objToExport = currentObjects[objectIndex].Clone();
			foreach (BatchOperator op in lstOperator.Items) {
				op.Perform(objToExport);
			}

			ExporterParameters param = new ExporterParameters();
			param.FileName = Path.Combine(txtOutputFolder.Text, GetActiveTargetFilename());
			// The exporter index is one above the combo position, so combo item 0 is sent as 1.
			param.ExporterIndex = cmbExporter.SelectedIndex + 1;
			param.Object = objToExport;
			RaiseExportObject(param);
		}

		/// <summary>
		/// Returns the path as it is shown in the list, taken at the current fileIndex.
		/// </summary>
		string GetActiveFilePath() {
			return lstFiles.Items[fileIndex].ToString();
		}

		string GetActiveTargetFilename() {
			string inFile = GetActiveFilePath();
			// The extensions list is indexed in parallel with the exporter combo items.
			string ext = extensions[cmbExporter.SelectedIndex];

			// A file "tree.mdl" with extension "x" gives "tree.x" for one object, and "tree00.x",
			// "tree01.x" for two or more.
			if (currentObjects.Count == 1) {
				return Path.ChangeExtension(Path.GetFileName(inFile), "." + ext);
			} else {
				// The {1:00} format pads to at least two digits, so index 5 gives "tree05.x" while
				// index 123 gives "tree123.x".
				return string.Format("{0}{1:00}.{2}", Path.GetFileNameWithoutExtension(inFile), objectIndex, ext);
			}
		}

		/// <summary>
		/// Handlers are combined by the explicit accessors below, and the field is null when none
		/// are attached.
		/// </summary>
		ObjectChanged statusCallback;
		public event ObjectChanged ObjectChanged {
			add { statusCallback = (ObjectChanged) Delegate.Combine(statusCallback, value); }
			remove { statusCallback = (ObjectChanged) Delegate.Remove(statusCallback, value); }
		}

		/// <summary>
		/// The form passes itself as the sender of the change.
		/// </summary>
		void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription) {
			if (statusCallback != null)
				statusCallback(level, obj, this, changeDescription);
		}

		#endregion

		#region Operator Handling

		/// <summary>
		/// Scans only the assembly that defines BatchOperator, so operator types found in other
		/// assemblies are not offered.
		/// </summary>
		void InitOperators() {
			availableBatchOperators = new List<BatchOperator>();
			Assembly assembly = Assembly.GetAssembly(typeof(BatchOperator));
			Type baseClass = typeof(BatchOperator);
			foreach (Type t in assembly.GetTypes()) {
				// Every type assignable to BatchOperator is created once through its parameterless
				// constructor. The menu and the operator list share these instances.
				if (baseClass.IsAssignableFrom(t) && t != baseClass) {
					availableBatchOperators.Add(Activator.CreateInstance(t) as BatchOperator);
				}
			}
			UpdateOperatorContextMenu();
		}

		void UpdateOperatorContextMenu() {
			ContextMenu menu = new ContextMenu();
			// Menu items follow the order of availableBatchOperators, so a clicked item's index
			// selects its operator. An operator already in the list is disabled, so it cannot be
			// added twice.
			foreach (BatchOperator op in availableBatchOperators) {
				MenuItem item = new MenuItem();
				item.Text = op.ToString();
				item.Enabled = !lstOperator.Items.Contains(op);
				item.Click += OnContextMenuClick;
				menu.MenuItems.Add(item);
			}
			cmdAddOperator.ContextMenu = menu;
		}

		/// <summary>
		/// The operator added is the shared instance itself. Settings edited in the property grid
		/// therefore stay on it after removal and re-adding.
		/// </summary>
		void OnContextMenuClick(object sender, EventArgs e) {
			int index = cmdAddOperator.ContextMenu.MenuItems.IndexOf((MenuItem) sender);
			lstOperator.Items.Add(availableBatchOperators[index]);
			UpdateOperatorContextMenu();
		}

		#endregion

		#region File Handling

		/// <summary>
		/// Exporter names are added in the given order. Combo position i pairs with extensions[i]
		/// and with exporter index i + 1.
		/// </summary>
		void FillWriters(List<string> exporters) {
			foreach (string info in exporters) {
				cmbExporter.Items.Add(info);
			}
			// Throws when the exporters list is empty.
			cmbExporter.SelectedIndex = 0;
		}

		#endregion

		#region GUI Handling

		/// <summary>
		/// The folder is checked before the file list, so only the first failing check is reported.
		/// </summary>
		bool ValidateInput() {
			if (!Directory.Exists(txtOutputFolder.Text)) {
				MessageBox.Show("Please enter a valid output folder first", Application.ProductName, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				return false;
			}
			if (lstFiles.Items.Count == 0) {
				MessageBox.Show("Please select some input files first", Application.ProductName, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// The dialog opens at the saved output folder, and a confirmed choice is saved for the
		/// next time.
		/// </summary>
		void cmdFolderSelect_Click(object sender, EventArgs e) {
			using (FolderBrowserDialog dlg = new FolderBrowserDialog()) {
				ModelConverterXSetting setting = new ModelConverterXSetting();
				dlg.SelectedPath = setting.BatchOutputFolder;
				if (dlg.ShowDialog() == DialogResult.OK) {
					txtOutputFolder.Text = dlg.SelectedPath;

					setting.BatchOutputFolder = dlg.SelectedPath;
					setting.Save();
				}
			}
		}

		void cmdClear_Click(object sender, EventArgs e) {
			lstFiles.Items.Clear();
			UpdateButtons();
		}

		/// <summary>
		/// The Remove button is enabled only while an item is selected (see UpdateButtons), so
		/// SelectedIndex is not -1 here.
		/// </summary>
		void cmdRemove_Click(object sender, EventArgs e) {
			lstFiles.Items.RemoveAt(lstFiles.SelectedIndex);
			UpdateButtons();
		}

		void cmdAdd_Click(object sender, EventArgs e) {
			string[] files = SelectBatchConvertFiles();
			if (files != null) {
				lstFiles.Items.AddRange(files);
				UpdateButtons();
			}
		}

		/// <summary>
		/// Clear needs at least one file in the list, and each Remove button needs a selection in
		/// its own list.
		/// </summary>
		void UpdateButtons() {
			cmdClear.Enabled = lstFiles.Items.Count > 0;
			cmdRemove.Enabled = lstFiles.SelectedIndex != -1;
			cmdRemoveOperator.Enabled = lstOperator.SelectedIndex != -1;
		}

		/// <summary>
		/// Returns every selected path, or null if the dialog is cancelled. The first selected file
		/// is saved so the next dialog opens in its folder.
		/// </summary>
		string[] SelectBatchConvertFiles() {
			ModelConverterXSetting setting = new ModelConverterXSetting();
			using (OpenFileDialog dlg = new OpenFileDialog()) {
				dlg.Filter = readerFilters;
				dlg.FilterIndex = 0;
				dlg.Multiselect = true;
				if (File.Exists(setting.BatchLastFile))
					dlg.InitialDirectory = Path.GetDirectoryName(setting.BatchLastFile);
				if (dlg.ShowDialog() == DialogResult.OK) {
					setting.BatchLastFile = dlg.FileNames[0];
					setting.Save();
					return dlg.FileNames;
				} else
					return null;
			}
		}

		void lstFiles_SelectedIndexChanged(object sender, EventArgs e) {
			UpdateButtons();
		}

		void StoreSettings() {
			ModelConverterXSetting setting = new ModelConverterXSetting();
			setting.BatchOutputFolder = txtOutputFolder.Text;
			// Safe to index 0 only because ValidateInput already rejected an empty file list.
			setting.BatchLastFile = lstFiles.Items[0].ToString();
			setting.Save();
		}

		/// <summary>
		/// Each click starts the run again from the first file in the list.
		/// </summary>
		void cmdProcess_Click(object sender, EventArgs e) {
			if (ValidateInput()) {
				StoreSettings();
				// ImportObjectModel increments before use, so the first import uses index 0.
				fileIndex = -1;
				ImportObjectModel();
			}
		}

		/// <summary>
		/// Moves on one file per call. It is called at the start of a run and after the last object
		/// of each file has been exported.
		/// </summary>
		void ImportObjectModel() {
			fileIndex++;
			if (fileIndex < lstFiles.Items.Count) {
				RaiseImportObject(GetActiveFilePath());
			} else {
				// The finished file list is cleared, and an AllObjects change also clears the change
				// history window.
				fileIndex = -1;
				lstFiles.Items.Clear();
				RaiseObjectChanged(ObjectChangeLevel.AllObjects, null, "Cleared object");
			}
		}

		/// <summary>
		/// The property grid edits the selected operator instance directly, so any change applies
		/// to later exports in ExportObjectModel.
		/// </summary>
		void lstOperator_SelectedIndexChanged(object sender, EventArgs e) {
			pgdOperator.SelectedObject = lstOperator.SelectedItem;
			UpdateButtons();
		}

		/// <summary>
		/// Opens the operator menu just below the button.
		/// </summary>
		void cmdAddOperator_Click(object sender, EventArgs e) {
			cmdAddOperator.ContextMenu.Show(cmdAddOperator, new Point(0, cmdAddOperator.Height));
		}

		void cmdRemoveOperator_Click(object sender, EventArgs e) {
			lstOperator.Items.RemoveAt(lstOperator.SelectedIndex);
			// The menu is rebuilt so the removed operator can be added again.
			UpdateOperatorContextMenu();
			UpdateButtons();
		}

		#endregion

		/// <summary>
		/// Undoes the registration made in the constructor, so a closed form no longer receives
		/// events.
		/// </summary>
		void BatchConvertForm_FormClosing(object sender, FormClosingEventArgs e) {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(BatchConvertForm));
			this.grpInput = new System.Windows.Forms.GroupBox();
			this.cmdClear = new System.Windows.Forms.Button();
			this.cmdRemove = new System.Windows.Forms.Button();
			this.cmdAdd = new System.Windows.Forms.Button();
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.grpOutput = new System.Windows.Forms.GroupBox();
			this.cmdProcess = new System.Windows.Forms.Button();
			this.cmdFolderSelect = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtOutputFolder = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbExporter = new System.Windows.Forms.ComboBox();
			this.grpOperator = new System.Windows.Forms.GroupBox();
			this.cmdRemoveOperator = new System.Windows.Forms.Button();
			this.cmdAddOperator = new System.Windows.Forms.Button();
			this.pgdOperator = new System.Windows.Forms.PropertyGrid();
			this.lstOperator = new System.Windows.Forms.ListBox();
			this.grpInput.SuspendLayout();
			this.grpOutput.SuspendLayout();
			this.grpOperator.SuspendLayout();
			this.SuspendLayout();
			//
			// grpInput
			//
			this.grpInput.Controls.Add(this.cmdClear);
			this.grpInput.Controls.Add(this.cmdRemove);
			this.grpInput.Controls.Add(this.cmdAdd);
			this.grpInput.Controls.Add(this.lstFiles);
			this.grpInput.Location = new System.Drawing.Point(12, 12);
			this.grpInput.Name = "grpInput";
			this.grpInput.Size = new System.Drawing.Size(290, 322);
			this.grpInput.TabIndex = 9;
			this.grpInput.TabStop = false;
			this.grpInput.Text = "Input";
			//
			// cmdClear
			//
			this.cmdClear.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.cmdClear.Location = new System.Drawing.Point(196, 293);
			this.cmdClear.Name = "cmdClear";
			this.cmdClear.Size = new System.Drawing.Size(88, 23);
			this.cmdClear.TabIndex = 6;
			this.cmdClear.Text = "Clear";
			this.cmdClear.UseVisualStyleBackColor = true;
			this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
			//
			// cmdRemove
			//
			this.cmdRemove.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.cmdRemove.Location = new System.Drawing.Point(100, 293);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size(88, 23);
			this.cmdRemove.TabIndex = 5;
			this.cmdRemove.Text = "Remove";
			this.cmdRemove.UseVisualStyleBackColor = true;
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
			//
			// cmdAdd
			//
			this.cmdAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.cmdAdd.Location = new System.Drawing.Point(6, 293);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new System.Drawing.Size(88, 23);
			this.cmdAdd.TabIndex = 4;
			this.cmdAdd.Text = "Add...";
			this.cmdAdd.UseVisualStyleBackColor = true;
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			//
			// lstFiles
			//
			this.lstFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
			                       System.Windows.Forms.AnchorStyles.Left;
			this.lstFiles.FormattingEnabled = true;
			this.lstFiles.Location = new System.Drawing.Point(6, 19);
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(278, 264);
			this.lstFiles.TabIndex = 0;
			this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
			//
			// grpOutput
			//
			this.grpOutput.Controls.Add(this.cmdProcess);
			this.grpOutput.Controls.Add(this.cmdFolderSelect);
			this.grpOutput.Controls.Add(this.label3);
			this.grpOutput.Controls.Add(this.txtOutputFolder);
			this.grpOutput.Controls.Add(this.label2);
			this.grpOutput.Controls.Add(this.cmbExporter);
			this.grpOutput.Location = new System.Drawing.Point(308, 228);
			this.grpOutput.Name = "grpOutput";
			this.grpOutput.Size = new System.Drawing.Size(438, 106);
			this.grpOutput.TabIndex = 10;
			this.grpOutput.TabStop = false;
			this.grpOutput.Text = "Output";
			//
			// cmdProcess
			//
			this.cmdProcess.Location = new System.Drawing.Point(332, 72);
			this.cmdProcess.Name = "cmdProcess";
			this.cmdProcess.Size = new System.Drawing.Size(100, 23);
			this.cmdProcess.TabIndex = 14;
			this.cmdProcess.Text = "Process";
			this.cmdProcess.UseVisualStyleBackColor = true;
			this.cmdProcess.Click += new System.EventHandler(this.cmdProcess_Click);
			//
			// cmdFolderSelect
			//
			this.cmdFolderSelect.Location = new System.Drawing.Point(408, 18);
			this.cmdFolderSelect.Name = "cmdFolderSelect";
			this.cmdFolderSelect.Size = new System.Drawing.Size(24, 20);
			this.cmdFolderSelect.TabIndex = 13;
			this.cmdFolderSelect.Text = "...";
			this.cmdFolderSelect.UseVisualStyleBackColor = true;
			this.cmdFolderSelect.Click += new System.EventHandler(this.cmdFolderSelect_Click);
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 22);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(39, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "Folder:";
			//
			// txtOutputFolder
			//
			this.txtOutputFolder.Location = new System.Drawing.Point(61, 19);
			this.txtOutputFolder.Name = "txtOutputFolder";
			this.txtOutputFolder.Size = new System.Drawing.Size(341, 20);
			this.txtOutputFolder.TabIndex = 11;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(38, 13);
			this.label2.TabIndex = 10;
			this.label2.Text = "Writer:";
			//
			// cmbExporter
			//
			this.cmbExporter.FormattingEnabled = true;
			this.cmbExporter.Location = new System.Drawing.Point(61, 45);
			this.cmbExporter.Name = "cmbExporter";
			this.cmbExporter.Size = new System.Drawing.Size(371, 21);
			this.cmbExporter.TabIndex = 9;
			//
			// grpOperator
			//
			this.grpOperator.Controls.Add(this.cmdRemoveOperator);
			this.grpOperator.Controls.Add(this.cmdAddOperator);
			this.grpOperator.Controls.Add(this.pgdOperator);
			this.grpOperator.Controls.Add(this.lstOperator);
			this.grpOperator.Location = new System.Drawing.Point(308, 12);
			this.grpOperator.Name = "grpOperator";
			this.grpOperator.Size = new System.Drawing.Size(438, 210);
			this.grpOperator.TabIndex = 11;
			this.grpOperator.TabStop = false;
			this.grpOperator.Text = "Operator";
			//
			// cmdRemoveOperator
			//
			this.cmdRemoveOperator.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.cmdRemoveOperator.Location = new System.Drawing.Point(96, 181);
			this.cmdRemoveOperator.Name = "cmdRemoveOperator";
			this.cmdRemoveOperator.Size = new System.Drawing.Size(75, 23);
			this.cmdRemoveOperator.TabIndex = 7;
			this.cmdRemoveOperator.Text = "Remove";
			this.cmdRemoveOperator.UseVisualStyleBackColor = true;
			this.cmdRemoveOperator.Click += new System.EventHandler(this.cmdRemoveOperator_Click);
			//
			// cmdAddOperator
			//
			this.cmdAddOperator.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.cmdAddOperator.Location = new System.Drawing.Point(10, 181);
			this.cmdAddOperator.Name = "cmdAddOperator";
			this.cmdAddOperator.Size = new System.Drawing.Size(75, 23);
			this.cmdAddOperator.TabIndex = 6;
			this.cmdAddOperator.Text = "Add...";
			this.cmdAddOperator.UseVisualStyleBackColor = true;
			this.cmdAddOperator.Click += new System.EventHandler(this.cmdAddOperator_Click);
			//
			// pgdOperator
			//
			this.pgdOperator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
			                          System.Windows.Forms.AnchorStyles.Left;
			this.pgdOperator.Location = new System.Drawing.Point(177, 19);
			this.pgdOperator.Name = "pgdOperator";
			this.pgdOperator.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.pgdOperator.Size = new System.Drawing.Size(255, 185);
			this.pgdOperator.TabIndex = 1;
			this.pgdOperator.ToolbarVisible = false;
			//
			// lstOperator
			//
			this.lstOperator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
			                          System.Windows.Forms.AnchorStyles.Left;
			this.lstOperator.FormattingEnabled = true;
			this.lstOperator.Location = new System.Drawing.Point(10, 19);
			this.lstOperator.Name = "lstOperator";
			this.lstOperator.Size = new System.Drawing.Size(161, 160);
			this.lstOperator.TabIndex = 0;
			this.lstOperator.SelectedIndexChanged += new System.EventHandler(this.lstOperator_SelectedIndexChanged);
			//
			// BatchConvertForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(758, 346);
			this.Controls.Add(this.grpOperator);
			this.Controls.Add(this.grpOutput);
			this.Controls.Add(this.grpInput);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BatchConvertForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Batch Process";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BatchConvertForm_FormClosing);
			this.grpInput.ResumeLayout(false);
			this.grpOutput.ResumeLayout(false);
			this.grpOutput.PerformLayout();
			this.grpOperator.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
