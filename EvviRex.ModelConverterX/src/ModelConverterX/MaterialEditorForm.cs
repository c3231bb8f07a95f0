/*
 * Edits the materials and textures of one ObjectModel in a tabbed window: a material list with
 * thumbnails and a property grid, a texture list, pairs of similar materials that can be merged
 * value by value, and drawcall prediction and minimization. Every edit changes the model, or a
 * clone of it when drawcalls are minimized, and is then announced through ObjectChanged. The form
 * registers with EventDistributor when built and unregisters when it closes, and OnObjectChanged
 * rebuilds the lists in between. Highlight requests depend on which tab is open. The constructor's
 * call order matters, and so do three shared fields: similarMaterials, dcmOptimalSize and
 * unsavedTextureChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using EvviRex.Interfaces;
using EvviRex.TextureObject;

namespace EvviRex.ModelConverterX {
	public partial class MaterialEditorForm : Form, ReceiveObjectChanged, TransmitObjectChanged, TransmitHighlightMaterial, TransmitProgressMessage {

		/// <summary>
		/// The model being edited; OnObjectChanged replaces it, and most handlers use it without a
		/// null check.
		/// </summary>
		private ObjectModel mObj;
		/// <summary>
		/// Filled by SetOptimize in the same order as the groups it adds to lstOptimize, so a
		/// group's position in lstOptimize.Groups is its pair's index here; GetActiveMaterialPair
		/// depends on that.
		/// </summary>
		private List<SimilarMaterialPair> similarMaterials;
		/// <summary>
		/// The two built-in templates plus one per template file; it is the combo's data source and
		/// is handed to the template editor, which may change it.
		/// </summary>
		private List<MaterialTemplate> templates;
		/// <summary>
		/// Written only by PredictResult; cmdMinimizeDrawcalls_Click reads it, and that button is
		/// enabled only after a prediction completes.
		/// </summary>
		private TextureSize dcmOptimalSize;
		/// <summary>
		/// Set on every size change and cleared at ResizeEnd, so the open tab is rebuilt once, at
		/// the end of a resize, and not after a plain window move.
		/// </summary>
		private bool formResized;
		/// <summary>
		/// Set by renaming, prefixing, resizing all textures and minimizing drawcalls, cleared by
		/// saving textures; while set, closing asks for confirmation.
		/// </summary>
		private bool unsavedTextureChanges;

		public event ObjectChanged ObjectChanged;
		public event HighlightMaterial HighlightMaterialChanged;
		public event ProgressMessage ProgressMessage;

		/// <summary>
		/// InitializeComponent must run first because every later step uses the controls. mObj is
		/// assigned before SetTextureFolder, which falls back to the model's file path, and before
		/// UpdateList; registration for events comes last, after all lists are filled.
		/// </summary>
		public MaterialEditorForm(ObjectModel obj) {
			InitializeComponent();
			mObj = obj;
			InitComboBoxes();
			SetTextureFolder();
			UpdateList();
			UpdateEnabled();
			CreateTemplates();
			EventDistributor.Instance.RegisterComponent(this);
		}

		/// <summary>
		/// Fills the texture format choices (the combo and the "Convert to..." menu, whose item
		/// texts are the format names) and the power-of-two drawcall texture sizes, selecting the
		/// saved ones without starting a prediction.
		/// </summary>
		private void InitComboBoxes() {
			// One combo entry and one "Convert to..." item per enum value;
			// convertToToolStripMenuItem_Click parses the item text back with Enum.Parse, so it
			// must stay the enum name.
			foreach (TextureFormatWrite format in Enum.GetValues(typeof(TextureFormatWrite))) {
				tlstcTextureFormats.Items.Add(format);
				convertToToolStripMenuItem.DropDownItems.Add(format.ToString(), null, convertToToolStripMenuItem_Click);
			}
			tlstcTextureFormats.SelectedItem = new TextureSettings().DefaultType;
			// While unhooked, setting SelectedItem below neither saves settings nor lets the width
			// handler copy its index onto the height combo, which would overwrite the saved
			// height.
			cmbDCMWidth.SelectedIndexChanged -= cmbDCMWidth_SelectedIndexChanged;
			cmbDCMHeight.SelectedIndexChanged -= cmbDCMHeight_SelectedIndexChanged;
			// Adds 64, 128, ... 4096, seven entries, in the same order in both combos, so equal
			// indices mean equal sizes, as cmbDCMWidth_SelectedIndexChanged assumes.
			for (int size = 64; size <= 4096; size *= 2) {
				cmbDCMWidth.Items.Add(size.ToString());
				cmbDCMHeight.Items.Add(size.ToString());
			}
			ModelConverterXSetting setting = new ModelConverterXSetting();
			cmbDCMWidth.SelectedItem = setting.DCMTextureWidth.ToString();
			cmbDCMHeight.SelectedItem = setting.DCMTextureHeight.ToString();
			cmbDCMWidth.SelectedIndexChanged += cmbDCMWidth_SelectedIndexChanged;
			cmbDCMHeight.SelectedIndexChanged += cmbDCMHeight_SelectedIndexChanged;
		}

		/// <summary>
		/// Replacing mObj before rebuilding matters because a receiver may be handed a different
		/// model object, such as the clone published by cmdMinimizeDrawcalls_Click.
		/// </summary>
		public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription) {
			// Changes at ViewSettings or above leave the lists as they are.
			if (level < ObjectChangeLevel.ViewSettings) {
				mObj = obj;
				UpdateList();
			}
		}

		private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription) {
			// Checked for null because the event has no subscribers until someone attaches a
			// handler; the same applies to the other Raise methods.
			if (ObjectChanged != null) {
				ObjectChanged(level, obj, this, changeDescription);
			}
		}

		private void RaiseProgressMessage(double progress, string activity) {
			if (ProgressMessage != null) {
				ProgressMessage(progress, activity);
			}
		}
		
		private void RaiseHighlightMaterialChanged(List<Material> mats, List<Material> secMats) {
			if (HighlightMaterialChanged != null) {
				HighlightMaterialChanged(mats, secMats);
			}
		}

		/// <summary>
		/// The properties tab highlights the selected materials, and only when "Highlight selected"
		/// is checked. The optimize tab sends the left and right material of each selected row's
		/// pair as two lists, each without duplicates because several rows share one pair; for
		/// example, two rows of one group give one left and one right material. Any other case
		/// clears the highlight.
		/// </summary>
		private void RaiseHighlightMaterialChanged() {
			if (chkHighlight.Checked && tabMat.SelectedTab == tabProperties) {
				List<Material> materials = new List<Material>();
				// Row positions in lstMaterials equal MaterialList indices, because SetProperties
				// adds exactly one row per material, in order.
				foreach (int i in lstMaterials.SelectedIndices) {
					materials.Add(mObj.MaterialList[i]);
				}
				RaiseHighlightMaterialChanged(materials, new List<Material>());
			} else if (tabMat.SelectedTab == tabOptimize) {
				List<Material> materials = new List<Material>();
				List<Material> materialsRight = new List<Material>();
				for (int i = 0; i < lstOptimize.SelectedItems.Count; i++) {
					SimilarMaterialPair activePair = GetActiveMaterialPair(i);
					if (!materials.Contains(activePair.Left)) {
						materials.Add(activePair.Left);
					}
					if (!materialsRight.Contains(activePair.Right)) {
						materialsRight.Add(activePair.Right);
					}
				}
				RaiseHighlightMaterialChanged(materials, materialsRight);
			} else {
				RaiseHighlightMaterialChanged(new List<Material>(), new List<Material>());
			}
		}

		/// <summary>
		/// The user templates' folder, which the template editor writes.
		/// </summary>
		internal static string TemplateFolder {
			get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates"); }
		}

		/// <summary>
		/// The templates folder must exist, otherwise Directory.GetFiles throws
		/// DirectoryNotFoundException.
		/// </summary>
		private void CreateTemplates() {
			templates = new List<MaterialTemplate>();
			templates.Add(new MaterialTemplateNightTexture());
			templates.Add(new MaterialTemplateTransparent());
			foreach (string file in System.IO.Directory.GetFiles(TemplateFolder, "*.mcxmat")) {
				templates.Add(MaterialTemplateUser.Read(file));
			}
			// Binding the list makes the combo's SelectedItem a MaterialTemplate, which
			// tlstiAppyTemplate_Click casts back.
			tlstiTemplates.ComboBox.DataSource = templates;
		}

		private void UpdateEnabled() {
			// Remove only makes sense with at least one material selected.
			if (lstMaterials.SelectedIndices.Count > 0) {
				tlstiRemove.Enabled = true;
			} else {
				tlstiRemove.Enabled = false;
			}
		}

		/// <summary>
		/// The old prediction is discarded and Minimize disabled because dcmOptimalSize was
		/// computed for the model as it was before.
		/// </summary>
		public void UpdateList() {
			SetProperties();
			SetTextures();
			SetOptimize();
			lstResult.Clear();
			cmdMinimizeDrawcalls.Enabled = false;
		}

		private void SetOptimize() {
			lstOptimize.Clear();
			lstOptimize.Groups.Clear();

			if (mObj != null) {
				OptimizeMaterial opt = new OptimizeMaterial(mObj);
				similarMaterials = opt.FindMaterialPairs();

				// Column widths follow the current list width, e.g. 634 pixels gives 165, 221 and
				// 221; rebuilding after a resize refits them.
				lstOptimize.Columns.Add("Property", (int)(lstOptimize.Width * 0.3) - 25);
				lstOptimize.Columns.Add("Left", (int)(lstOptimize.Width * 0.35));
				lstOptimize.Columns.Add("Right", (int)(lstOptimize.Width * 0.35));

				// One group per pair, titled with the left material's name, and one row per
				// differing property with its Varience in Tag, which OptimizeMaterials reads back.
				foreach (SimilarMaterialPair pair in similarMaterials) {
					ListViewGroup group = new ListViewGroup(pair.Left.DisplayName);
					lstOptimize.Groups.Add(group);
					List<Varience> props = pair.Left.DetailedCompare(pair.Right);

					foreach (Varience prop in props) {
						ListViewItem item = new ListViewItem(prop.Prop);
						item.Tag = prop;
						// Without this the sub-items would take the row's style and their pink and
						// green backgrounds would not show.
						item.UseItemStyleForSubItems = false;
						ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
						subItem.Text = prop.valA.ToString();
						subItem.BackColor = Color.Pink;
						item.SubItems.Add(subItem);
						ListViewItem.ListViewSubItem subItemB = new ListViewItem.ListViewSubItem();
						subItemB.Text = prop.valB.ToString();
						subItemB.BackColor = Color.LightGreen;
						item.SubItems.Add(subItemB);

						item.Group = group;
						lstOptimize.Items.Add(item);
					}
				}
			}
			RaiseHighlightMaterialChanged();
		}

		private void SetProperties() {
			// Selection is remembered by position, so after the list is rebuilt the same row
			// numbers are selected again, even if different materials now sit there.
			List<int> oldSelected = new List<int>();
			foreach (int i in lstMaterials.SelectedIndices) {
				oldSelected.Add(i);
			}
			lstMaterials.Clear();
			grdProperties.SelectedObjects = null;

			ColumnHeader header = new ColumnHeader();
			// Leaves 25 pixels of the column free, presumably for the scrollbar; SplitterMoved
			// rebuilds the list so this follows the panel width.
			header.Width = lstMaterials.Width - 25;
			lstMaterials.Columns.Add(header);

			ImageList list = new ImageList();
			list.ImageSize = new System.Drawing.Size(40, 40);
			lstMaterials.SmallImageList = list;

			if (mObj != null) {
				int index = 0;
				foreach (Material m in mObj.MaterialList) {
					ListViewItem item = new ListViewItem(m.DisplayName);
					item.Text = m.DisplayName;
					// A textured material shows its diffuse texture scaled to 40x40, or a 128x128
					// checkerboard with 16-pixel squares when that texture cannot be loaded; an
					// untextured one shows its diffuse colour as a plain square.
					if (m.HasTextures()) {
						TextureImage image = mObj.GetTextureImage(m.DiffuseTexture);
						if (image != null) {
							list.Images.Add(image.Resize(40, 40).Image);
						} else {
							TextureImage col = new TextureImage(128, 128);
							col.CreateCheckerBoard(16);
							list.Images.Add(col.Resize(40, 40).Image);
						}
					} else {
						TextureImage col = new TextureImage(40, 40, m.DiffuseColor);
						list.Images.Add(col.Image);
					}
					if (oldSelected.Count > 0) {
						if (oldSelected.Contains(index)) {
							item.Selected = true;
						}
					}
					// Exactly one image is added for each material, so the item's position is also
					// its image index.
					item.ImageIndex = index;
					lstMaterials.Items.Add(item);
					index++;
				}
			}
			RaiseHighlightMaterialChanged();
		}

		private void SetTextures() {
			lstTextures.Clear();
			if (mObj != null) {
				// Name, size and format columns take 75% minus 20 pixels, 15% and 10% of the list
				// width.
				lstTextures.Columns.Add("Name", (int)(lstTextures.Width * 0.75) - 20);
				lstTextures.Columns.Add("Size", (int)(lstTextures.Width * 0.15));
				lstTextures.Columns.Add("Format", (int)(lstTextures.Width * 0.1));
				ImageList list = new ImageList();
				list.ImageSize = new System.Drawing.Size(64, 64);
				lstTextures.SmallImageList = list;
				int i = 0;
				// Row order equals TextureList order; the rename, resize, convert and double-click
				// handlers use the row position as the TextureList index.
				foreach (string name in mObj.TextureList) {
					ListViewItem item = new ListViewItem(" " + name);
					lstTextures.Items.Add(item);
					TextureImage image = mObj.GetTextureImage(name);
					// Only loaded textures get an image, an upper-case name, size and format; i
					// counts those alone, so if the first texture fails and the second loads, the
					// second gets ImageIndex 0.
					if (image != null) {
						item.Text = string.Format(" {0}", name.ToUpper());
						item.ToolTipText = image.Path;
						list.Images.Add(image.Resize(64, 64).Image);
						item.SubItems.Add(image.Size.ToString());
						item.SubItems.Add(image.SourceFormat.ToString());
						item.ImageIndex = i;
						i++;
					}
				}
			}
		}

		private void lstMaterials_SelectedIndexChanged(object sender, EventArgs e) {
			RaiseHighlightMaterialChanged();	
			// Copies every selected material into the grid so one property edit applies to all of
			// them.
			Material[] mats = new Material[lstMaterials.SelectedIndices.Count];
			int index = 0;
			foreach (int i in lstMaterials.SelectedIndices) {
				mats[index] = mObj.MaterialList[i];
				index++;
			}
			grdProperties.SelectedObjects = mats;
			UpdateEnabled();
		}

		private void chkHighlight_CheckedChanged(object sender, EventArgs e) {
			RaiseHighlightMaterialChanged();
		}

		private void grdProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
			// The grid already wrote the value into the Material objects; this only tells the rest
			// of the program.
			RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Change material property");
		}

		private void MaterialEditorForm_FormClosing(object sender, FormClosingEventArgs e) {
			if (unsavedTextureChanges) {
				// Answering No cancels the close and skips unregistering, so the form stays fully
				// connected.
				if (MessageBox.Show("There are unsaved texture changes, are you sure you want to close?", "Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No) {
					e.Cancel = true;
					return;
				}
			}
			// Clears any highlight this form caused and stops receiving change events.
			RaiseHighlightMaterialChanged(new List<Material>(), new List<Material>());
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		private void tlstiRemove_Click(object sender, EventArgs e) {
			ListView.SelectedIndexCollection coll = lstMaterials.SelectedIndices;
			// Walks from the last selected position downwards so removing a material does not
			// shift the positions still to be removed; one change event is raised per removed
			// material.
			for (int i = coll.Count - 1; i >= 0; i--) {
				mObj.RemoveMaterial(mObj.MaterialList[coll[i]]);
				RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Remove material");
			}
		}

		private void cmdSelectNone_Click(object sender, EventArgs e) {
			lstMaterials.SelectedIndices.Clear();
		}

		private void cmdSelectAll_Click(object sender, EventArgs e) {
			for (int i = 0; i < lstMaterials.Items.Count; i++) {
				// Adds only indices that are not selected yet.
				if (!lstMaterials.SelectedIndices.Contains(i)) {
					lstMaterials.SelectedIndices.Add(i);
				}
			}
		}

		private void toolStripButton4_Click(object sender, EventArgs e) {
			using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
				dialog.SelectedPath = tlsttTextureFolder.Text;
				ModelConverterXSetting setting = new ModelConverterXSetting();
				// On cancel the text box and the saved LastTextureFolder stay unchanged.
				if (dialog.ShowDialog() == DialogResult.OK) {
					tlsttTextureFolder.Text = dialog.SelectedPath;
					setting.LastTextureFolder = dialog.SelectedPath;
					setting.Save();
				}
			}
		}

		private void SetTextureFolder() {
			ModelConverterXSetting setting = new ModelConverterXSetting();
			// The saved folder is used only if it still exists and UseTextureFolder is on;
			// otherwise the model file's directory is used.
			if ((System.IO.Directory.Exists(setting.LastTextureFolder)) && (setting.UseTextureFolder)) {
				tlsttTextureFolder.Text = setting.LastTextureFolder;
			} else {
				tlsttTextureFolder.Text = System.IO.Path.GetDirectoryName(mObj.FilePath);
			}
		}

		private void tlstiFormatTextures_Click(object sender, EventArgs e) {
			// Runs when the main part of the split button is clicked; its two dropdown items only
			// toggle the overwrite and power-of-two options passed here.
			if (!System.IO.Directory.Exists(tlsttTextureFolder.Text)) {
				MessageBox.Show("Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// A true result from the format check aborts the save.
			if (TextureConverter.CheckSettingsMessageBox((TextureFormatWrite)tlstcTextureFormats.ComboBox.SelectedItem)) {
				return;
			}
			unsavedTextureChanges = false;
			TextureConverter converter = new TextureConverter(mObj);
			converter.ConvertAllTextures(tlsttTextureFolder.Text, false, string.Empty, tlstiOverwriteTextures.Checked, tlstiPowerTwo.Checked, (TextureFormatWrite)tlstcTextureFormats.ComboBox.SelectedItem);
			RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Textures format changed");
		}

		private void tlstiPowerTwo_Click(object sender, EventArgs e) {
			// The checkbox is toggled by hand because CheckOnClick is not set on these items.
			tlstiPowerTwo.Checked = !tlstiPowerTwo.Checked;
		}

		private void tlstiOverwriteTextures_Click(object sender, EventArgs e) {
			tlstiOverwriteTextures.Checked = !tlstiOverwriteTextures.Checked;
		}

		private void lstOptimize_MouseClick(object sender, MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// A right-click on a row selects it, adding to any existing selection, and opens
				// the menu there; a click on empty space does nothing.
				ListViewItem item = lstOptimize.GetItemAt(e.X, e.Y);
				if (item != null) {
					item.Selected = true;
					mnuOptimize.Show(lstOptimize, e.Location);
				}
			}
		}

		private SimilarMaterialPair GetActiveMaterialPair(int i) {
			ListViewItem item = lstOptimize.SelectedItems[i];
			ListViewGroup group = item.Group;
			// Finds the row's group position, which indexes similarMaterials because both were
			// built in the same order.
			int index = lstOptimize.Groups.IndexOf(group);
			return similarMaterials[index];
		}

		private void OptimizeMaterials(bool left) {
			for (int i = 0; i < lstOptimize.SelectedItems.Count; i++) {
				ListViewItem item = lstOptimize.SelectedItems[i];
				SimilarMaterialPair pair = GetActiveMaterialPair(i);
				Varience var = (Varience)item.Tag;
				// Left copies valA, shown in the pink column; right copies valB, shown in the
				// green column; SetProperty receives the property name from the row.
				if (left) {
					pair.SetProperty(var.Prop, var.valA);
				} else {
					pair.SetProperty(var.Prop, var.valB);
				}
			}
			// The scene graph is optimized once, after all selected rows are applied, and the
			// change is reported at Geometry level.
			mObj.OptimizeSceneGraph();
			RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Material property changed");
		}

		private void mnuUseLeft_Click(object sender, EventArgs e) {
			OptimizeMaterials(true);
		}

		private void mnuUseRight_Click(object sender, EventArgs e) {
			OptimizeMaterials(false);
		}

		private void tabMat_SelectedIndexChanged(object sender, EventArgs e) {
			// Only the tab being shown is rebuilt; the drawcalls tab keeps its last result.
			if (tabMat.SelectedTab == tabTextures) {
				SetTextures();
			} else if (tabMat.SelectedTab == tabProperties) {
				SetProperties();
			} else if (tabMat.SelectedTab == tabOptimize) {
				SetOptimize();
			}
			// Called for every tab because the highlight depends on which tab is open.
			RaiseHighlightMaterialChanged();
		}

		private void lstOptimize_SelectedIndexChanged(object sender, EventArgs e) {
			RaiseHighlightMaterialChanged();
		}

		/// <summary>
		/// Counts materials without textures, i.e. those drawn with a plain colour.
		/// </summary>
		private static int CountColors(ObjectModel newObj) {
			int result = 0;
			foreach (Material m in newObj.MaterialList) {
				if (!m.HasTextures()) {
					result++;
				}
			}
			return result;
		}

		private void FillResultList(int beforeDrawcalls, int beforeTextures, int beforeColors, int afterDrawcalls, int afterTextures, int afterColors) {
			// Builds a two-row table, Before and After, with columns for colours, textures and
			// drawcalls.
			lstResult.Clear();

			lstResult.Columns.Add(string.Empty);
			lstResult.Columns.Add("Colors");
			lstResult.Columns.Add("Textures");
			lstResult.Columns.Add("Drawcalls");

			ListViewItem itemBefore = new ListViewItem("Before");
			itemBefore.SubItems.Add(beforeColors.ToString());
			itemBefore.SubItems.Add(beforeTextures.ToString());
			itemBefore.SubItems.Add(beforeDrawcalls.ToString());
			lstResult.Items.Add(itemBefore);

			ListViewItem itemAfter = new ListViewItem("After");
			itemAfter.SubItems.Add(afterColors.ToString());
			itemAfter.SubItems.Add(afterTextures.ToString());
			itemAfter.SubItems.Add(afterDrawcalls.ToString());
			lstResult.Items.Add(itemAfter);
		}

		private void PredictResult() {
			lstResult.Clear();
			cmdMinimizeDrawcalls.Enabled = false;
			// Progress starts at 0.1 and each trial moves it halfway to 1: 0.1, 0.55, 0.775 and so
			// on; the final message reports 1.
			double progress = 0.1;
			if (mObj != null) {
				RaiseProgressMessage(progress, "Predicting drawcalls");

				// COUNT IMPROVEMENTS BEFORE
				int beforeDrawcalls = mObj.GetStatistics().GetLOD(mObj.GetHighestLOD()).DrawCalls;
				int beforeTextures = mObj.DiffuseTextureList.Count;
				int beforeColors = CountColors(mObj);
				TextureSize startingSize = new TextureSize(Convert.ToInt32(cmbDCMWidth.Text), Convert.ToInt32(cmbDCMHeight.Text));

				// One texture and no plain colors leaves nothing to combine, so that texture's own
				// size is used, or the chosen size when it cannot be loaded, and the loop is skipped.
				bool notfit = (beforeTextures == 1) && (beforeColors == 0);
				bool first = true;
				if (notfit) {
					TextureImage image = mObj.GetTextureImage(mObj.DiffuseTextureList[0]);
					dcmOptimalSize = image != null ? image.Size : startingSize;
				}
				
				int afterDrawcalls = beforeDrawcalls;
				int afterTextures = beforeTextures;
				int afterColors = beforeColors;

				int afterDrawcallsCalced = afterDrawcalls;
				int afterTexturesCalced = afterTextures;
				int afterColorsCalced = afterColors;
				TextureSize optimalSize = startingSize;
				// Each trial minimizes a fresh clone at startingSize, so mObj itself is never
				// changed while predicting.
				while (!notfit) {
					progress += (1 - progress) * 0.5;
					RaiseProgressMessage(progress, "Predicting drawcalls");
					ObjectModel newObj = mObj.Clone();
					DrawcallMinimizer minimizer = new DrawcallMinimizer(newObj);
					minimizer.MinimizeDrawcalls(string.Empty, newObj.Name, false, TextureFormatWrite.Automatic, startingSize, chkRepeatingTextures.Checked);
					afterDrawcalls = newObj.GetStatistics().GetLOD(newObj.GetHighestLOD()).DrawCalls;
					afterTextures = newObj.DiffuseTextureList.Count;
					afterColors = CountColors(newObj);
						
					// On the first trial a result is accepted only if the model had plain colours;
					// later trials are accepted while the last accepted result still had colours
					// or the texture count did not grow. Example with 1024x1024 chosen and 3
					// colours: 1024x1024 gives 0 colours and 1 texture, accepted; 1024x512 gives 1
					// texture, accepted; 512x512 gives 2 textures, rejected, so 1024x512 is used.
					if ((afterColorsCalced != 0) || ((!first) && (afterTextures <= afterTexturesCalced))) {
						first = false;
						optimalSize = startingSize;
						afterTexturesCalced = afterTextures;
						afterColorsCalced = afterColors;
						afterDrawcallsCalced = afterDrawcalls;
						// Halves the longer side, the width when both are equal: 1024x1024 becomes
						// 1024x512, then 512x512.
						if (startingSize.Width > startingSize.Height) {
							startingSize = new TextureSize(startingSize.Width / 2, startingSize.Height);
						} else {
							startingSize = new TextureSize(startingSize.Width, startingSize.Height / 2);
						}
					} else {
						// The size of the last accepted trial becomes the result; if the first
						// trial is rejected this is the chosen size and the After row repeats the
						// Before values.
						dcmOptimalSize = optimalSize;
						notfit = true;
					}
				}
				FillResultList(beforeDrawcalls, beforeTextures, beforeColors, afterDrawcallsCalced, afterTexturesCalced, afterColorsCalced);
				lblDCMTextureSizeUsed.Text = string.Format("Using texture size {0}x{1}", dcmOptimalSize.Width, dcmOptimalSize.Height);
				cmdMinimizeDrawcalls.Enabled = true;
				RaiseProgressMessage(1, "Predicting drawcalls");
			}
		}

		/// <summary>
		/// Minimizes a clone at the predicted size and publishes that clone as the new model; the
		/// texture changes it makes are marked unsaved.
		/// </summary>
		private void cmdMinimizeDrawcalls_Click(object sender, EventArgs e) {
			unsavedTextureChanges = true;
			ObjectModel newObj = mObj.Clone();
			DrawcallMinimizer minimizer = new DrawcallMinimizer(newObj);
			minimizer.MinimizeDrawcalls(string.Empty, newObj.Name, false, TextureFormatWrite.Automatic, dcmOptimalSize, chkRepeatingTextures.Checked);
			RaiseObjectChanged(ObjectChangeLevel.Geometry, newObj, "Minimize drawcalls");
		}

		private void tlstiAppyTemplate_Click(object sender, EventArgs e) {
			MaterialTemplate template = (MaterialTemplate)tlstiTemplates.SelectedItem;
			ListView.SelectedIndexCollection coll = lstMaterials.SelectedIndices;
			// Applies the chosen template to each selected material, then optimizes the scene
			// graph once; the description uses the template's ToString.
			for (int i = 0; i < coll.Count; i++) {
				template.Apply(mObj, mObj.MaterialList[coll[i]]);
			}
			mObj.OptimizeSceneGraph();
			RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Applied material template: " + template);
		}

		private void tlistTemplateEditor_Click(object sender, EventArgs e) {
			using (MaterialTemplateEditor editor = new MaterialTemplateEditor(templates)) {
				editor.ShowDialog();
			}
			// The data source is cleared first because assigning the same list again would not
			// make the combo re-read it after the editor changed it.
			tlstiTemplates.ComboBox.DataSource = null;
			tlstiTemplates.ComboBox.DataSource = templates;
		}

		private void lstTextures_MouseClick(object sender, MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// Same right-click pattern as lstOptimize, opening the texture menu whose Opening
				// handler reads the first selected row.
				ListViewItem item = lstTextures.GetItemAt(e.X, e.Y);
				if (item != null) {
					item.Selected = true;
					mnuTextures.Show(lstTextures, e.Location);
				}
			}
		}

		private void convertToToolStripMenuItem_Click(object sender, EventArgs e) {
			if (!System.IO.Directory.Exists(tlsttTextureFolder.Text)) {
				MessageBox.Show("Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The sender's ToString is the item text, the enum name added in InitComboBoxes.
			TextureFormatWrite format = (TextureFormatWrite)Enum.Parse(typeof(TextureFormatWrite), sender.ToString());
			if (TextureConverter.CheckSettingsMessageBox(format)) {
				return;
			}
			// Converts the first selected texture at its current size into the texture folder
			// under its existing key.
			int i = lstTextures.SelectedIndices[0];
			string key = mObj.TextureList[i];
			TextureImage image = mObj.GetTextureImage(key);
			if (image != null) {
				TextureConverter converter = new TextureConverter(mObj);
				converter.ConvertTexture(image, image.Size, tlsttTextureFolder.Text, format, key, true, key);
				RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Texture format changed");
			}
		}

		private void mnuTextures_Opening(object sender, CancelEventArgs e) {
			// The resize choices are rebuilt on every opening from the selected texture: two steps
			// and one step smaller, then one step and two steps bigger.
			resizeToolStripMenuItem.DropDownItems.Clear();
			int i = lstTextures.SelectedIndices[0];
			string key = mObj.TextureList[i];
			TextureImage image = mObj.GetTextureImage(key);
			if (image != null) {
				resizeToolStripMenuItem.DropDownItems.Add(image.Size.GetSmallerSize().GetSmallerSize().ToString(), null, resizeToolStripMenuItem_Click);
				resizeToolStripMenuItem.DropDownItems.Add(image.Size.GetSmallerSize().ToString(), null, resizeToolStripMenuItem_Click);
				resizeToolStripMenuItem.DropDownItems.Add(image.Size.GetBiggerSize().ToString(), null, resizeToolStripMenuItem_Click);
				resizeToolStripMenuItem.DropDownItems.Add(image.Size.GetBiggerSize().GetBiggerSize().ToString(), null, resizeToolStripMenuItem_Click);
			}
		}

		private void resizeToolStripMenuItem_Click(object sender, EventArgs e) {
			int i = lstTextures.SelectedIndices[0];
			string key = mObj.TextureList[i];
			TextureImage image = mObj.GetTextureImage(key);
			if (image != null) {
				// Expects width and height separated by 'x', e.g. "256x128" gives set {"256",
				// "128"} and a 256x128 size.
				string[] set = sender.ToString().Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);
				TextureSize newSize = new TextureSize(Convert.ToInt32(set[0]), Convert.ToInt32(set[1]));
				image = image.Resize(newSize);
				// The resized image replaces the old one under the same key; nothing is written to
				// disk here.
				mObj.UpdateTextures(key, key, image);
				RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Texture size changed");
			}
		}

		private void lstMaterials_DoubleClick(object sender, EventArgs e) {
			// Opens the diffuse texture of the first selected material in a non-modal converter
			// window; untextured materials or textures that fail to load open nothing.
			Material mat = mObj.MaterialList[lstMaterials.SelectedIndices[0]];
			if (mat.HasTextures()) {
				TextureImage image = mObj.GetTextureImage(mat.DiffuseTexture);
				if (image != null) {
					TextureConverterForm form = new TextureConverterForm(image);
					form.Show();
				}
			}
		}

		private void lstTextures_DoubleClick(object sender, EventArgs e) {
			// The row position is the TextureList index, as built by SetTextures.
			string key = mObj.TextureList[lstTextures.SelectedIndices[0]];
			TextureImage image = mObj.GetTextureImage(key);
			if (image != null) {
				TextureConverterForm form = new TextureConverterForm(image);
				form.Show();
			}
		}

		private void cmbDCMWidth_SelectedIndexChanged(object sender, EventArgs e) {
			// Copying the index fires the height handler at once, which saves the height and runs
			// a prediction with the new width already in place; if the height already had that
			// index, no prediction runs.
			cmbDCMHeight.SelectedIndex = cmbDCMWidth.SelectedIndex;
			ModelConverterXSetting setting = new ModelConverterXSetting();
			setting.DCMTextureWidth = Convert.ToInt32(cmbDCMWidth.Text);
			setting.Save();
		}

		private void cmbDCMHeight_SelectedIndexChanged(object sender, EventArgs e) {
			// Changing the height alone leaves the width as it is and predicts with the new
			// rectangle.
			ModelConverterXSetting setting = new ModelConverterXSetting();
			setting.DCMTextureHeight = Convert.ToInt32(cmbDCMHeight.Text); 
			setting.Save();
			PredictResult();
		}

		private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e) {
			// Rebuilds the material list so its column width follows the new panel width.
			SetProperties();
		}

		private void MaterialEditorForm_ResizeEnd(object sender, EventArgs e) {
			// ResizeEnd also fires after a plain move, so the rebuild happens only when the size
			// actually changed.
			if (formResized) {
				tabMat_SelectedIndexChanged(sender, e);
			}
			formResized = false;
		}

		private void cmdPredictDrawcalls_Click(object sender, EventArgs e) {
			PredictResult();
		}

		private void tlstiMatchTextures_Click(object sender, EventArgs e) {
			TextureLoader.AllTextureLoader loader = new TextureLoader.AllTextureLoader();
			if (System.IO.Directory.Exists(tlsttTextureFolder.Text)) {
				Dictionary<TextureImage, string> TexturesFromFiles = new Dictionary<TextureImage, string>();
				// The first half of the progress covers reading files, e.g. file 4 of 10 reports
				// 0.2; files the loader cannot read are skipped.
				string[] files = System.IO.Directory.GetFiles(tlsttTextureFolder.Text);
				int i = 0;
				foreach (string file in files) {
					RaiseProgressMessage((Convert.ToDouble(i) / Convert.ToDouble(files.Length)) / 2.0, "Finding textures");
					TextureImage Texture = loader.Read(file);
					if (Texture != null) {
						TexturesFromFiles.Add(Texture, System.IO.Path.GetFileName(file));
					}
					i++;
				}
				int i2 = 0; 
				foreach (Material material in mObj.MaterialList) {
					RaiseProgressMessage(0.5 + (Convert.ToDouble(i2) / Convert.ToDouble(mObj.MaterialList.Count)) / 2.0, "Match textures");
					// Each of the material's textures is compared with every loaded file and
					// replaced by the first file name scoring above 0.85; the name stored is the
					// file name without its folder.
					foreach (string mapname in material.GetTextures()) {
						TextureImage mat = mObj.GetTextureImage(mapname);
						foreach (TextureImage tex in TexturesFromFiles.Keys) {
							if (tex.Compare(mat, 20) > 0.85) {
								material.Texture.ReplaceTexture(mapname, TexturesFromFiles[tex]);
								break;
							}
						}
					}
					i2++;
				}
				RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Matched textures");
			} else {
				MessageBox.Show("Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void MaterialEditorForm_SizeChanged(object sender, EventArgs e) {
			formResized = true;
		}

		private void chkRepeatingTextures_CheckedChanged(object sender, EventArgs e) {
			PredictResult();
		}

		private void lstTextures_AfterLabelEdit(object sender, LabelEditEventArgs e) {
			// Label is null when the edit was cancelled or left unchanged, so nothing is renamed.
			if (e.Label == null) {
				return;
			}
			unsavedTextureChanges = true;
			string mapname = mObj.TextureList[e.Item];
			TextureImage image = mObj.GetTextureImage(mapname);
			// Keeps the loaded image and moves it to the new name; e.Item is the TextureList
			// index.
			mObj.UpdateTextures(mapname, e.Label, image);
			RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Rename texture");
		}

		private void tlstiPrefixTextures_Click_1(object sender, EventArgs e) {
			unsavedTextureChanges = true;
			foreach (string textureName in mObj.TextureList) {
				TextureImage image = mObj.GetTextureImage(textureName);
				// For model "Hangar" and texture "maps\roof.dds" the new name is
				// "Hangar_roof.dds", since only the file name part of the old name is kept.
				string newname = string.Format("{0}_{1}",mObj.Name, System.IO.Path.GetFileName(textureName));
				mObj.UpdateTextures(textureName, newname, image);
			}
			RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Prefix texture names");
		}

		private void tlstiAllPowerTwo_Click(object sender, EventArgs e) {
			unsavedTextureChanges = true;
			foreach (string textureName in mObj.TextureList) {
				TextureImage image = mObj.GetTextureImage(textureName);
				if (image != null) {
					// Only loaded textures whose size is not a power of two are resized, each to
					// its preferred power-of-two size under the same name; one change event
					// follows all of them.
					if (!image.Size.IsSizePowerOfTwo()) {
						image = image.Resize(image.Size.GetPreferedPowerOfTwo());
						mObj.UpdateTextures(textureName, textureName, image);
					}
				}
			}
			RaiseObjectChanged(ObjectChangeLevel.Material, mObj, "Resize to power of two");
		}
	}
}
