/*
 * Lets the user list, add, remove and edit the attached objects of an ObjectModel. A ListView of
 * attach point names is kept in step, index for index, with mObj.AttachedObjectList, and the
 * selected entry is shown in a PropertyGrid. Adding puts the new object into the model's scene
 * graph beside the old root, and removing detaches it from its parent. Each change rebuilds the
 * list through UpdateList. Owners subscribe to two events: one asks for a preview redraw, the
 * other passes the selected object or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace EvviRex
{
	public class AttachedObjectEditor : Form
	{
		public delegate void RequestPreviewRedraw();

		public event RequestPreviewRedraw OnRequestPreviewRedraw;
		private void RaiseRequestPreviewRedrawEvent()
		{
			if (OnRequestPreviewRedraw != null)
			{
				OnRequestPreviewRedraw();
			}
		}

		/// <summary>
		/// Handlers get the attached object at the first selected row, or null when nothing is
		/// selected; the cast relies on list row i matching AttachedObjectList entry i.
		/// </summary>
		public delegate void SelectedAttachedObjectChanged(AttachedObject ao);

		public event SelectedAttachedObjectChanged OnSelectedAttachedObjectChanged;
		private void RaiseSelectedAttachedObjectChanged()
		{
			if (OnSelectedAttachedObjectChanged != null)
			{
				if (lstObjects.SelectedIndices.Count > 0)
				{
					OnSelectedAttachedObjectChanged((AttachedObject)mObj.AttachedObjectList[lstObjects.SelectedIndices[0]]);
				}
				else
				{
					OnSelectedAttachedObjectChanged(null);
				}
			}
		}

		private System.ComponentModel.IContainer components = null;

		private ContextMenuStrip mnuAdd;
		private ToolStripMenuItem mnuiAddEffect;
		private ToolStripMenuItem mnuiAddLight;
		private ToolStripMenuItem mnuiAddLibraryObject;
		private ToolStripMenuItem mnuiAddPlatform;
		private ToolStripMenuItem mnuiAddEmpty;
		private SplitContainer splitContainer1;
		private Button cmdClose;
		private Button cmdAdd;
		private Button cmdRemove;
		private ListView lstObjects;
		private PropertyGrid grdProperty;

		private ObjectModel mObj;

		public AttachedObjectEditor(ObjectModel obj)
		{
			InitializeComponent();

			SetObject(obj);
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachedObjectEditor));
			this.mnuAdd = new ContextMenuStrip(this.components);
			this.mnuiAddEmpty = new ToolStripMenuItem();
			this.mnuiAddEffect = new ToolStripMenuItem();
			this.mnuiAddLight = new ToolStripMenuItem();
			this.mnuiAddLibraryObject = new ToolStripMenuItem();
			this.mnuiAddPlatform = new ToolStripMenuItem();
			this.splitContainer1 = new SplitContainer();
			this.cmdClose = new Button();
			this.cmdAdd = new Button();
			this.cmdRemove = new Button();
			this.lstObjects = new ListView();
			this.grdProperty = new PropertyGrid();
			this.mnuAdd.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mnuAdd
			// 
			this.mnuAdd.Items.AddRange(new ToolStripItem[] {
				this.mnuiAddEmpty,
				this.mnuiAddEffect,
				this.mnuiAddLight,
				this.mnuiAddLibraryObject,
				this.mnuiAddPlatform});
			this.mnuAdd.Name = "mnuAdd";
			this.mnuAdd.Size = new Size(146, 114);
			// 
			// mnuiAddEmpty
			// 
			this.mnuiAddEmpty.Name = "mnuiAddEmpty";
			this.mnuiAddEmpty.Size = new Size(145, 22);
			this.mnuiAddEmpty.Text = "Empty";
			this.mnuiAddEmpty.Click += new EventHandler(this.mnuiAddEmpty_Click);
			// 
			// mnuiAddEffect
			// 
			this.mnuiAddEffect.Name = "mnuiAddEffect";
			this.mnuiAddEffect.Size = new Size(145, 22);
			this.mnuiAddEffect.Text = "Effect";
			this.mnuiAddEffect.Click += new EventHandler(this.mnuiAddEffect_Click);
			// 
			// mnuiAddLight
			// 
			this.mnuiAddLight.Name = "mnuiAddLight";
			this.mnuiAddLight.Size = new Size(145, 22);
			this.mnuiAddLight.Text = "Light";
			this.mnuiAddLight.Click += new EventHandler(this.mnuiAddLight_Click);
			// 
			// mnuiAddLibraryObject
			// 
			this.mnuiAddLibraryObject.Name = "mnuiAddLibraryObject";
			this.mnuiAddLibraryObject.Size = new Size(145, 22);
			this.mnuiAddLibraryObject.Text = "LibraryObject";
			this.mnuiAddLibraryObject.Click += new EventHandler(this.mnuiAddLibraryObject_Click);
			// 
			// mnuiAddPlatform
			// 
			this.mnuiAddPlatform.Enabled = false;
			this.mnuiAddPlatform.Name = "mnuiAddPlatform";
			this.mnuiAddPlatform.Size = new Size(145, 22);
			this.mnuiAddPlatform.Text = "Platform";
			this.mnuiAddPlatform.Click += new EventHandler(this.mnuiAddPlatform_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.cmdClose);
			this.splitContainer1.Panel1.Controls.Add(this.cmdAdd);
			this.splitContainer1.Panel1.Controls.Add(this.cmdRemove);
			this.splitContainer1.Panel1.Controls.Add(this.lstObjects);
			this.splitContainer1.Panel2.Controls.Add(this.grdProperty);
			this.splitContainer1.Size = new Size(519, 277);
			this.splitContainer1.SplitterDistance = 173;
			this.splitContainer1.TabIndex = 14;
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.cmdClose.Location = new Point(12, 243);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new Size(156, 22);
			this.cmdClose.TabIndex = 17;
			this.cmdClose.Text = "Close";
			this.cmdClose.UseVisualStyleBackColor = true;
			this.cmdClose.Click += new EventHandler(this.cmdClose_Click);
			// 
			// cmdAdd
			// 
			this.cmdAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.cmdAdd.Location = new Point(12, 214);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new Size(75, 23);
			this.cmdAdd.TabIndex = 16;
			this.cmdAdd.Text = "Add...";
			this.cmdAdd.UseVisualStyleBackColor = true;
			this.cmdAdd.Click += new EventHandler(this.cmdAdd_Click);
			// 
			// cmdRemove
			// 
			this.cmdRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.cmdRemove.Location = new Point(93, 214);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new Size(75, 23);
			this.cmdRemove.TabIndex = 15;
			this.cmdRemove.Text = "Remove";
			this.cmdRemove.UseVisualStyleBackColor = true;
			this.cmdRemove.Click += new EventHandler(this.cmdRemove_Click);
			// 
			// lstObjects
			// 
			this.lstObjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lstObjects.HideSelection = false;
			this.lstObjects.Location = new Point(12, 3);
			this.lstObjects.Name = "lstObjects";
			this.lstObjects.Size = new Size(156, 205);
			this.lstObjects.TabIndex = 14;
			this.lstObjects.UseCompatibleStateImageBehavior = false;
			this.lstObjects.View = View.List;
			this.lstObjects.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// grdProperty
			// 
			this.grdProperty.Dock = DockStyle.Fill;
			this.grdProperty.Location = new Point(0, 0);
			this.grdProperty.Name = "grdProperty";
			this.grdProperty.Size = new Size(342, 277);
			this.grdProperty.TabIndex = 2;
			this.grdProperty.PropertyValueChanged += new PropertyValueChangedEventHandler(this.grdProperty_PropertyValueChanged_1);
			// 
			// AttachedObjectEditor
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(519, 277);
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AttachedObjectEditor";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Attached Object Editor";
			this.mnuAdd.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public void SetObject(ObjectModel obj)
		{
			mObj = obj;
			UpdateList();
		}

		/// <summary>
		/// Only the first selected row counts, and the grid is emptied when the selection is empty.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lstObjects.SelectedIndices.Count > 0)
			{
				grdProperty.SelectedObject = mObj.AttachedObjectList[lstObjects.SelectedIndices[0]];
			}
			else
			{
				grdProperty.SelectedObject = null;
			}
			RaiseSelectedAttachedObjectChanged();
			RaiseRequestPreviewRedrawEvent();
		}

		private void cmdRemove_Click(object sender, EventArgs e)
		{
			if (lstObjects.SelectedIndices.Count > 0)
			{
				// The node is found by the selected row and then detached from whatever parent
				// RootNode reports for it, so it can sit at any depth of the graph.
				SceneGraphNode sgn = mObj.AttachedObjectList[lstObjects.SelectedIndices[0]];
				mObj.RootNode.GetParent(sgn).RemoveChild(sgn);

				// -2 rebuilds the list with no row selected, so the grid clears rather than
				// jumping to the item that moves into the removed slot.
				UpdateList(-2);
				RaiseRequestPreviewRedrawEvent();
			}
		}

		private void UpdateList()
		{
			UpdateList(-1);
		}

		/// <summary>
		/// newIndex chooses the selection after the rebuild: -1 reselects the row index selected
		/// before, 0 or more selects that row, and -2 selects nothing. The index is applied only if
		/// the rebuilt list is long enough; with row 3 selected and 3 items left, nothing is
		/// selected and the grid is cleared.
		/// </summary>
		private void UpdateList(int newIndex)
		{
			int selindex = -1;
			AttachedObject ao;

			if (lstObjects.SelectedIndices.Count > 0)
			{
				selindex = lstObjects.SelectedIndices[0];
			}

			this.lstObjects.Clear();
			if (mObj != null)
			{
				foreach (AttachedObject node in mObj.AttachedObjectList)
				{
					ao = (AttachedObject)node;
					lstObjects.Items.Add(ao.AttachPointName);
				}
			}

			if (newIndex >= 0)
			{
				selindex = newIndex;
			}
			if ((newIndex != -2) && (selindex != -1) && (lstObjects.Items.Count > selindex))
			{
				this.lstObjects.Items[selindex].Selected = true;
			}
			if (lstObjects.SelectedIndices.Count == 0)
			{
				if (grdProperty.SelectedObject != null)
				{
					grdProperty.SelectedObject = null;
				}
			}
		}

		private void cmdClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void cmdAdd_Click(object sender, EventArgs e)
		{
			mnuAdd.Show(cmdAdd, cmdAdd.Width, 0);
		}

		private void AddAttachedObject(AttachedObject ao)
		{
			// The new node becomes the root, with the old root as its first child and the attached
			// object as its second, so the existing hierarchy stays intact beneath it.
			SceneGraphNode node = new SceneGraphNode();
			node.Children.Add(mObj.RootNode);
			mObj.RootNode = node;
			node.Children.Add((SceneGraphNode)ao);
			mObj.OptimizeSceneGraph();
			// The row to select is found by searching AttachedObjectList after OptimizeSceneGraph
			// has run, rather than assumed to be the last one.
			UpdateList(mObj.AttachedObjectList.IndexOf(ao));
			RaiseRequestPreviewRedrawEvent();
		}

		private void mnuiAddEffect_Click(object sender, EventArgs e)
		{
			AttachedEffect ae = new AttachedEffect();
			ae.AttachPointName = mObj.GetUniqueAttachPointName("attpt_effect");
			AddAttachedObject(ae);
		}

		private void mnuiAddLight_Click(object sender, EventArgs e)
		{
			AttachedLight al = new AttachedLight();
			al.AttachPointName = mObj.GetUniqueAttachPointName("attpt_light");
			AddAttachedObject(al);
		}

		private void mnuiAddLibraryObject_Click(object sender, EventArgs e)
		{
			AttachedLibraryObject alo = new AttachedLibraryObject();
			alo.AttachPointName = mObj.GetUniqueAttachPointName("attpt_lib");
			AddAttachedObject(alo);
		}

		private void mnuiAddPlatform_Click(object sender, EventArgs e)
		{
			AttachedPlatform ap = new AttachedPlatform();
			ap.AttachPointName = mObj.GetUniqueAttachPointName("attpt_plat");
			AddAttachedObject(ap);
		}

		private void mnuiAddEmpty_Click(object sender, EventArgs e)
		{
			AttachedObject ao = new AttachedObject();
			ao.AttachPointName = mObj.GetUniqueAttachPointName("attpt_empty");
			AddAttachedObject(ao);
		}

		private void grdProperty_PropertyValueChanged_1(object s, PropertyValueChangedEventArgs e)
		{
			// If an AttachPointName edit matches the name of any other attached object, the
			// selected object gets its old name back and an error is shown; the loop stops at the
			// first clash.
			if (e.ChangedItem.Label == "AttachPointName" && e.ChangedItem.Value != e.OldValue)
			{
				AttachedObject ao;
				foreach (SceneGraphNode sgn in mObj.AttachedObjectList)
				{
					ao = (AttachedObject)sgn;
					if (ao != grdProperty.SelectedObject && ao.AttachPointName == (string)e.ChangedItem.Value)
					{
						AttachedObject curAo = (AttachedObject)grdProperty.SelectedObject;
						curAo.AttachPointName = (string)e.OldValue;
						MessageBox.Show("The attachpoint needs to have an unique name", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

						break;
					}
				}
			}

			// Runs after every property change, so a renamed entry shows its new name while the
			// current row stays selected.
			UpdateList();
			RaiseRequestPreviewRedrawEvent();
		}
	}
}
