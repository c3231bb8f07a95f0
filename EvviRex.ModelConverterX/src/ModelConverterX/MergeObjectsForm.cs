/*
 * A tool window that merges a second model into the current object, mObj, at a chosen LOD and
 * X/Y/Z offset. The second model is either read from a file with cmdLoad or picked from the shared
 * object list. The form registers with EventDistributor, so list and object changes call FillForm,
 * which rebuilds the list box and then UpdateEnabled. After a merge it raises ObjectChanged at
 * Geometry level so other listeners can refresh. A file-loaded object takes priority over the list
 * selection, and changing the selection discards it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using EvviRex.Interfaces;
using EvviRex.ObjectReader;

namespace EvviRex.ModelConverterX
{
	/// <summary>
	/// Summary description for MergeObjectsForm.
	/// </summary>
	public class MergeObjectsForm : System.Windows.Forms.Form, ReceiveObjectChanged, ReceiveObjectListChanged, TransmitObjectChanged
	{
		private System.Collections.Generic.List<ObjectModel> mObjects;
		private ObjectModel mObj;
		/// <summary>
		/// First object read from a file, or null. It is cleared when the list selection changes
		/// and after each merge.
		/// </summary>
		private ObjectModel mLoadedObject;
		private System.Windows.Forms.NumericUpDown txtLOD;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown txtXoffset;
		private System.Windows.Forms.NumericUpDown txtYoffset;
		private System.Windows.Forms.NumericUpDown txtZoffset;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button cmdLoad;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListBox lstObjects;
		private System.Windows.Forms.Button cmdMerge;
		private System.Windows.Forms.Label lblMerge;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MergeObjectsForm(System.Collections.Generic.List<ObjectModel> objects, ObjectModel currentObject)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			mObj=currentObject;
			mObjects=objects;
			FillForm();
			EventDistributor.Instance.RegisterComponent(this);
		}
		private ObjectChanged mObjectChanged;
		public event ObjectChanged ObjectChanged
		{
			// Synchronized locks the instance, so concurrent add and remove calls cannot lose a
			// handler in the Delegate.Combine/Remove read-modify-write.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { mObjectChanged = (ObjectChanged)Delegate.Combine(mObjectChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { mObjectChanged = (ObjectChanged)Delegate.Remove(mObjectChanged, value); }
		}
		private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
		{
			if(mObjectChanged!=null)
				mObjectChanged(level,obj, this, changeDescription);
		}

		public void OnObjectListChanged(System.Collections.Generic.List<ObjectModel> objs)
		{
			mObjects= objs;
			FillForm();
		}
		public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string description)
		{
			mObj=obj;
			FillForm();
		}

		/// <summary>
		/// Dispose(true) also unregisters, so this covers the case where the form is finalized
		/// without being disposed.
		/// </summary>
		~MergeObjectsForm()
		{
			EventDistributor.Instance.UnRegisterComponent(this);
		}
		private void UpdateEnabled()
		{
			// Loading only makes sense when there is a current object to merge into.
			if(mObj==null)
				cmdLoad.Enabled=false;
			else
				cmdLoad.Enabled=true;
			if(mLoadedObject!=null)
			{
				cmdMerge.Enabled=true;
				lblMerge.Text="Merge with object: " + mLoadedObject.Name;
			}
			else if(lstObjects.SelectedIndices.Count>0)
			{
				cmdMerge.Enabled=true;
				lblMerge.Text="Merge with object: " + GetSelectedObject().Name;
			}
			else
			{
				lblMerge.Text=string.Empty;
				cmdMerge.Enabled=false;
			}
		}
		private void FillForm()
		{
			lstObjects.Items.Clear();
			if(mObjects!=null)
			{
				foreach(ObjectModel obj in mObjects)
				{
					// This is a reference comparison. Skipping the current object shifts list-box
					// indices against mObjects, which GetSelectedObject undoes.
					if((object)obj!=(object)mObj)
						lstObjects.Items.Add(obj.Name);
				}
			}
			UpdateEnabled();
		}

		private void lstObjects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			mLoadedObject=null;
			UpdateEnabled();
		}
		private ObjectModel GetSelectedObject()
		{
			// This maps the list-box index back to mObjects. With mObjects [A,B,C] and mObj B
			// (oldIndex 1), the box shows A,C. Picking C gives 1, which is at least 1, so it
			// becomes 2. Picking A stays 0. If mObj is not in the list (oldIndex -1), no shift is
			// applied.
			int oldIndex=mObjects.IndexOf(mObj);
			int newIndex=lstObjects.SelectedIndex;
			if(oldIndex>=0 && newIndex>=oldIndex)
				newIndex++;
			ObjectModel retVal=mObjects[newIndex];
			return retVal;
		}
		private void cmdMerge_Click(object sender, System.EventArgs e)
		{
			Vector3d offset=new Vector3d(System.Convert.ToDouble(txtXoffset.Value), System.Convert.ToDouble(txtYoffset.Value), System.Convert.ToDouble(txtZoffset.Value));
			int lod=System.Convert.ToInt32(txtLOD.Value);
			if(mLoadedObject!=null)
			{
				// MergeObjects is given mObj as its first argument. That same mObj is then
				// reported in the change event.
				ObjectMerger.MergeObjects(mObj, mLoadedObject, lod, offset);
				RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Merged with " + mLoadedObject.Name);
			}
			else
			{
				ObjectModel mergeWith=GetSelectedObject();
				ObjectMerger.MergeObjects(mObj, mergeWith, lod, offset);
				RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Merged with " + mergeWith.Name);
			}
			// After a merge, a new load or list selection is needed before the loaded object is
			// used again.
			mLoadedObject=null;
			UpdateEnabled();
		}

		private void cmdLoad_Click(object sender, System.EventArgs e)
		{
			AllObjectReader reader=new AllObjectReader();
			ModelConverterXSetting setting=new ModelConverterXSetting();
			using(OpenFileDialog dialog=new OpenFileDialog())
			{
				dialog.Filter=reader.GetFilterString();
				dialog.FilterIndex=setting.LastReaderIndex;
				// The start folder is taken from the last file only if that file still exists.
				if(System.IO.File.Exists(setting.LastFile))
				{
					dialog.InitialDirectory=System.IO.Path.GetDirectoryName(setting.LastFile);
				}
				if(dialog.ShowDialog()==DialogResult.OK)
				{
					setting.LastReaderIndex=dialog.FilterIndex;
					setting.Save();
					System.Collections.Generic.List<ObjectModel> objs=reader.Read(dialog.FileName);
					// Only the first object read is used. An empty result leaves the previous
					// state unchanged.
					if(objs.Count>0)
					{
						mLoadedObject= objs[0];
						UpdateEnabled();
					}
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				EventDistributor.Instance.UnRegisterComponent(this);
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MergeObjectsForm));
			this.txtLOD = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.txtXoffset = new System.Windows.Forms.NumericUpDown();
			this.txtYoffset = new System.Windows.Forms.NumericUpDown();
			this.txtZoffset = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.cmdLoad = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.lstObjects = new System.Windows.Forms.ListBox();
			this.cmdMerge = new System.Windows.Forms.Button();
			this.lblMerge = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtLOD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtXoffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtYoffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtZoffset)).BeginInit();
			this.SuspendLayout();
			// 
			// txtLOD
			// 
			this.txtLOD.Location = new System.Drawing.Point(137, 12);
			this.txtLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.txtLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.txtLOD.Name = "txtLOD";
			this.txtLOD.Size = new System.Drawing.Size(58, 20);
			this.txtLOD.TabIndex = 0;
			this.txtLOD.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(106, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Insert model as LOD:";
			// 
			// txtXoffset
			// 
			this.txtXoffset.DecimalPlaces = 2;
			this.txtXoffset.Location = new System.Drawing.Point(137, 38);
			this.txtXoffset.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.txtXoffset.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			this.txtXoffset.Name = "txtXoffset";
			this.txtXoffset.Size = new System.Drawing.Size(58, 20);
			this.txtXoffset.TabIndex = 2;
			// 
			// txtYoffset
			// 
			this.txtYoffset.DecimalPlaces = 2;
			this.txtYoffset.Location = new System.Drawing.Point(137, 64);
			this.txtYoffset.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.txtYoffset.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			this.txtYoffset.Name = "txtYoffset";
			this.txtYoffset.Size = new System.Drawing.Size(58, 20);
			this.txtYoffset.TabIndex = 3;
			// 
			// txtZoffset
			// 
			this.txtZoffset.DecimalPlaces = 2;
			this.txtZoffset.Location = new System.Drawing.Point(137, 90);
			this.txtZoffset.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.txtZoffset.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			this.txtZoffset.Name = "txtZoffset";
			this.txtZoffset.Size = new System.Drawing.Size(58, 20);
			this.txtZoffset.TabIndex = 4;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(106, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Insert model X offset:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(106, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Insert model Y offset:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 92);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(106, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Insert model Z offset:";
			// 
			// cmdLoad
			// 
			this.cmdLoad.Location = new System.Drawing.Point(52, 127);
			this.cmdLoad.Name = "cmdLoad";
			this.cmdLoad.Size = new System.Drawing.Size(123, 23);
			this.cmdLoad.TabIndex = 8;
			this.cmdLoad.Text = "Load object...";
			this.cmdLoad.UseVisualStyleBackColor = true;
			this.cmdLoad.Click += new System.EventHandler(this.cmdLoad_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(66, 153);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(78, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "or select below";
			// 
			// lstObjects
			// 
			this.lstObjects.FormattingEnabled = true;
			this.lstObjects.Location = new System.Drawing.Point(15, 169);
			this.lstObjects.Name = "lstObjects";
			this.lstObjects.Size = new System.Drawing.Size(195, 212);
			this.lstObjects.TabIndex = 10;
			this.lstObjects.SelectedIndexChanged += new System.EventHandler(this.lstObjects_SelectedIndexChanged);
			// 
			// cmdMerge
			// 
			this.cmdMerge.Location = new System.Drawing.Point(52, 413);
			this.cmdMerge.Name = "cmdMerge";
			this.cmdMerge.Size = new System.Drawing.Size(123, 23);
			this.cmdMerge.TabIndex = 11;
			this.cmdMerge.Text = "Merge";
			this.cmdMerge.UseVisualStyleBackColor = true;
			this.cmdMerge.Click += new System.EventHandler(this.cmdMerge_Click);
			// 
			// lblMerge
			// 
			this.lblMerge.AutoSize = true;
			this.lblMerge.Location = new System.Drawing.Point(12, 391);
			this.lblMerge.Name = "lblMerge";
			this.lblMerge.Size = new System.Drawing.Size(91, 13);
			this.lblMerge.TabIndex = 12;
			this.lblMerge.Text = "Merge with object";
			// 
			// MergeObjectsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(222, 448);
			this.Controls.Add(this.lblMerge);
			this.Controls.Add(this.cmdMerge);
			this.Controls.Add(this.lstObjects);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.cmdLoad);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtZoffset);
			this.Controls.Add(this.txtYoffset);
			this.Controls.Add(this.txtXoffset);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtLOD);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(238, 482);
			this.MinimumSize = new System.Drawing.Size(238, 482);
			this.Name = "MergeObjectsForm";
			this.Text = "Merge Objects";
			((System.ComponentModel.ISupportInitialize)(this.txtLOD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtXoffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtYoffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtZoffset)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
