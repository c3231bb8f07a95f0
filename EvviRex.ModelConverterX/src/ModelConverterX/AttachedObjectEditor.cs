/*
 * Edits the attached objects of one ObjectModel: a list bound to the model's AttachedObjectList, a
 * property grid for the selected entry, and toolbar commands to add, duplicate, remove or
 * auto-generate objects. The form registers with EventDistributor when constructed and unregisters
 * while closing. Each edit changes the model's scene graph, then raises ObjectChanged at Geometry
 * level with this form as sender. Changes coming from other components rebuild the list through
 * OnObjectChanged. Selection changes raise HighlightAttachedObjectChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;

namespace EvviRex.ModelConverterX
{
  public partial class AttachedObjectEditor : Form, ReceiveObjectChanged, TransmitObjectChanged, TransmitHighlightAttachedObject
  {
    /// <summary>
    /// Model being edited, replaced by SetObject; UpdateList unbinds the list when this is null.
    /// </summary>
    ObjectModel mObj;
    /// <summary>
    /// Controls must exist before SetObject fills the list, so InitializeComponent runs first.
    /// </summary>
    public AttachedObjectEditor(ObjectModel obj)
    {
      InitializeComponent();
      SetObject(obj);
      EventDistributor.Instance.RegisterComponent(this);
    }
    public event HighlightAttachedObject HighlightAttachedObjectChanged;
    public event ObjectChanged ObjectChanged;
    public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
    {
      // Changes this editor raised itself are skipped, as are levels from ViewSettings up;
      // only lower levels rebuild the list.
      if (sender != this && level < ObjectChangeLevel.ViewSettings)
      {
        SetObject(obj);
      }
    }

    /// <summary>
    /// Passes this form as sender, which makes its own OnObjectChanged skip the echo; does nothing
    /// without subscribers.
    /// </summary>
    void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj,
      string changeDescription)
    {
      if (ObjectChanged != null)
      {
        ObjectChanged(level, obj, this, changeDescription);
      }
    }

    /// <summary>
    /// A null argument tells listeners that nothing is selected.
    /// </summary>
    void RaiseHighlightAttachedObjectChanged(AttachedObject attachedObj)
    {
      if (HighlightAttachedObjectChanged != null)
      {
        HighlightAttachedObjectChanged(attachedObj);
      }
    }

    /// <summary>
    /// Rebuilds the list with UpdateList(-1), which keeps the current index if it still fits the
    /// new list.
    /// </summary>
    public void SetObject(ObjectModel obj)
    {
      mObj = obj;
      UpdateList();
    }


    private void listView1_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (lstObjects.SelectedIndices.Count > 0)
      {
        // The grid reads by index from AttachedObjectList while the highlight uses SelectedItem;
        // both give the same object because the list is bound to that collection.
        grdProperty.SelectedObject = mObj.AttachedObjectList[lstObjects.SelectedIndices[0]];
        RaiseHighlightAttachedObjectChanged((AttachedObject)lstObjects.SelectedItem);
      }
      else
      {
        grdProperty.SelectedObject = null;
        RaiseHighlightAttachedObjectChanged(null);
      }
    }
    private void cmdRemove_Click(object sender, EventArgs e)
    {
      if (lstObjects.SelectedIndices.Count > 0)
      {
        // The node's parent is looked up from the model's root and the node is detached from it.
        SceneGraphNode node = mObj.AttachedObjectList[lstObjects.SelectedIndices[0]];
        SceneGraphNode parent = mObj.RootNode.GetParent(node);
        parent.RemoveChild(node);

        // -2 means the old index is not restored, so the first remaining entry is selected.
        UpdateList(-2);
        RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Remove attached object");
      }
    }

    void UpdateList()
    {
      UpdateList(-1);
    }
    /// <summary>
    /// newIndex -1 keeps the current selection, 0 or more selects that index, and -2 selects the
    /// first entry. Example: with 3 items and the current index at 3, the range check fails and
    /// index 0 is chosen; with newIndex 2 and 5 items, index 2 is selected.
    /// </summary>
    void UpdateList(int newIndex)
    {
      // Read before DataSource is reassigned, since rebinding can change the selection.
      int currentIndex = lstObjects.SelectedIndex;
      if (mObj != null)
      {
        lstObjects.DataSource = mObj.AttachedObjectList;
        lstObjects.DisplayMember = "AttachPointName";
      }
      else
      {
        lstObjects.DataSource = null;
      }
      if (newIndex >= 0)
      {
        currentIndex = newIndex;
      }
      if (newIndex != -2 && currentIndex != -1 && lstObjects.Items.Count > currentIndex)
      {
        lstObjects.SelectedIndex = currentIndex;
      }
      else if (lstObjects.Items.Count > 0)
      {
        lstObjects.SelectedIndex = 0;
      }
      else
      {
        // The list is empty, so the grid is cleared.
        grdProperty.SelectedObject = null;
      }
    }

    private void cmdClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void cmdAdd_Click(object sender, EventArgs e)
    {
      // A click on the main part of the split button opens the same menu as its arrow.
      cmdAdd.ShowDropDown();
    }

    private void AddAttachedObject(AttachedObject ao)
    {
      // A new root is made whose children are the old root and the new object, putting the object
      // directly under the top of the graph before OptimizeSceneGraph runs.
      SceneGraphNode parentChild = new ObjectModel3D.SceneGraphNode();
      parentChild.Children.Add(mObj.RootNode);
      mObj.RootNode = parentChild;
      parentChild.Children.Add(ao);
      mObj.OptimizeSceneGraph();
      RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Add attached object");
      // The new index is looked up after optimization; if IndexOf returns -1, UpdateList keeps the
      // current selection.
      UpdateList(mObj.AttachedObjectList.IndexOf(ao));
    }

    private void mnuiAddEffect_Click(object sender, EventArgs e)
    {
      AttachedEffect attpt = new EvviRex.ObjectModel3D.AttachedEffect();
      // Each add handler asks the model for a name built from a type-specific prefix before
      // inserting the object.
      attpt.AttachPointName = mObj.GetUniqueAttachPointName("attpt_effect");
      AddAttachedObject(attpt);
    }
    private void mnuiAddLight_Click(object sender, EventArgs e)
    {
      AttachedLight attpt = new EvviRex.ObjectModel3D.AttachedLight();
      attpt.AttachPointName = mObj.GetUniqueAttachPointName("attpt_light");
      AddAttachedObject(attpt);
    }
    private void mnuiAddLibraryObject_Click(object sender, EventArgs e)
    {
      AttachedLibraryObject attpt = new EvviRex.ObjectModel3D.AttachedLibraryObject();
      attpt.AttachPointName = mObj.GetUniqueAttachPointName("attpt_lib");
      AddAttachedObject(attpt);
    }
    private void mnuiAddPlatform_Click(object sender, EventArgs e)
    {
      AttachedPlatform attpt = new EvviRex.ObjectModel3D.AttachedPlatform(false);
      attpt.AttachPointName = mObj.GetUniqueAttachPointName("attpt_plat");
      AddAttachedObject(attpt);
    }
    private void mnuiAddEmpty_Click(object sender, EventArgs e)
    {
      AttachedObject attpt = new EvviRex.ObjectModel3D.AttachedObject();
      attpt.AttachPointName = mObj.GetUniqueAttachPointName("attpt_empty");
      AddAttachedObject(attpt);
    }


    /// <summary>
    /// If AttachPointName is set to a name that another attached object already uses, the selected
    /// object gets its old name back and an error is shown. Example: renaming a light to an
    /// existing "attpt_effect" reverts it. The list is refreshed and a Geometry change is raised
    /// whether or not a rename happened.
    /// </summary>
    private void grdProperty_PropertyValueChanged_1(object s, PropertyValueChangedEventArgs e)
    {
      if (e.ChangedItem.Label == "AttachPointName" && e.ChangedItem.Value != e.OldValue)
      {
        foreach (AttachedObject _attpt in mObj.AttachedObjectList)
        {
          if (_attpt != this.grdProperty.SelectedObject && _attpt.AttachPointName == (string)e.ChangedItem.Value)
          {
            AttachedObject attpt = (AttachedObject)this.grdProperty.SelectedObject;
            attpt.AttachPointName = (string)e.OldValue;
            MessageBox.Show("The attachpoint needs to have an unique name",
              Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            break;
          }
        }
      }
      UpdateList();
      RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Change attached object property");
    }

    private void cmdDuplicate_Click(object sender, EventArgs e)
    {
      if (lstObjects.SelectedIndices.Count > 0)
      {
        // Derived types are tested before AttachedObject, which would also match them. Each branch
        // builds a new object of the same type named with a "_dup" suffix, copies that type's
        // fields and transform items, and adds it, which also selects it.
        SceneGraphNode node = mObj.AttachedObjectList[lstObjects.SelectedIndices[0]];
        // Derived types are tested before AttachedObject, which would match them too.
        if (node is AttachedEffect)
        {
          AttachedEffect effect = node as AttachedEffect;
          AttachedEffect copy = new AttachedEffect();
          copy.AttachPointName = effect.AttachPointName + "_dup";
          copy.EffectName = effect.EffectName;
          copy.EffectParameters = effect.EffectParameters;

          foreach (TransformItem ti in effect.Transform)
          {
            copy.Transform.Add(ti);
          }

          AddAttachedObject(copy);
        }
        else
          if (node is AttachedLibraryObject)
          {
            AttachedLibraryObject librobj = node as AttachedLibraryObject;
            AttachedLibraryObject copy = new AttachedLibraryObject();
            copy.AttachPointName = librobj.AttachPointName + "_dup";
            copy.GUID = librobj.GUID;
            copy.Scale = librobj.Scale;

            foreach (TransformItem ti in librobj.Transform)
            {
              copy.Transform.Add(ti);
            }

            AddAttachedObject(copy);
          }
          else
            if (node is AttachedLight)
            {
              AttachedLight light = node as AttachedLight;
              AttachedLight copy = new AttachedLight();
              copy.AttachPointName = light.AttachPointName + "_dup";
              copy.Color = light.Color;

              foreach (TransformItem ti in light.Transform)
              {
                copy.Transform.Add(ti);
              }

              AddAttachedObject(copy);
            }
            else
              if (node is AttachedPlatform)
              {
                AttachedPlatform platform = node as AttachedPlatform;
                AttachedPlatform copy = new AttachedPlatform();
                copy.AttachPointName = platform.AttachPointName + "_dup";
                copy.PlatformType = platform.PlatformType;
                // Each triangle goes through Clone before it enters the copy's list.
                copy.TriangleList.AddRange(platform.TriangleList.ConvertAll(t => t.Clone()));

                foreach (TransformItem ti in platform.Transform)
                {
                  copy.Transform.Add(ti);
                }

                AddAttachedObject(copy);
              }
              else
              if (node is AttachedObject)
              {
                // Fallback for the base type: only the name and the transform items are copied.
                AttachedObject order = node as AttachedObject;
                AttachedObject copy = new AttachedObject();
                copy.AttachPointName = order.AttachPointName + "_dup";

                foreach (TransformItem ti in order.Transform)
                {
                  copy.Transform.Add(ti);
                }

                AddAttachedObject(copy);
              }
      }
    }

    private void cmdAutoPlatform_Click(object sender, EventArgs e)
    {
      // The dialog is shown modally with the model's material names; nothing changes unless it
      // returns OK.
      AttachedObjectAutoPlatform f = new AttachedObjectAutoPlatform(GetMaterialList());
      if (f.ShowDialog() == DialogResult.OK)
      {
        PlatformGenerator p = new PlatformGenerator(mObj);
        // The dialog's threshold, filter flag and material name are passed to the generator, which
        // works directly on mObj.
        p.CreatePlatforms(f.NormalUpwards, f.FilterMaterial, f.MaterialName);
        UpdateList();
        RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Add auto platform");
      }
    }

    List<string> GetMaterialList()
    {
      // Collects distinct DisplayName values in first-seen order, so two materials with the same
      // name give one entry.
      List<string> ls = new List<string>();
      foreach (Material mat in mObj.MaterialList)
      {
        if (!ls.Contains(mat.DisplayName))
        {
          ls.Add(mat.DisplayName);
        }
      }
      return ls;
    }

    private void AttachedObjectEditor_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Unregistering stops the distributor from sending further change events to this closing
      // form.
      EventDistributor.Instance.UnRegisterComponent(this);
    }
  }
}
