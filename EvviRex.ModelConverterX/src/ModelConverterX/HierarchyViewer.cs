using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using System.IO;

namespace EvviRex.ModelConverterX {
  /// <summary>
  /// Form to display the hierarchy of the loaded object
  /// </summary>
  public partial class HierarchyViewer : Form, ReceiveObjectChanged {

    /// <summary>
    /// Holds the compiles 3d object
    /// </summary>
    ObjectModel mObj;

    /// <summary>
    /// Dictionary that holds all the node information
    /// </summary>
    Dictionary<TreeNode, Object> treeNodeDict;

    /// <summary>
    /// Constructor
    /// </summary>
    public HierarchyViewer(ObjectModel obj) {
      InitializeComponent();

      SetObject(obj);
      // Unregistered in HierarchyViewer_FormClosing, so that a closed form no longer receives
      // object change events.
      EventDistributor.Instance.RegisterComponent(this);
    }

    /// <summary>
    /// Event handler for an object changed event
    /// </summary>
    public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, Object sender, string changeDescription) {
      // This relies on the order of ObjectChangeLevel. Only levels below TextureChanged rebuild
      // the tree; TextureChanged and anything after it are ignored.
      if( level < ObjectChangeLevel.TextureChanged ) {
        SetObject(obj);
      }
    }

    /// <summary>
    /// Set the object and display it
    /// </summary>
    private void SetObject(ObjectModel obj) {
      mObj = obj;
      // Change events can arrive after the controls are disposed. In that case only mObj is
      // stored.
      if( !tvwSceneGraph.IsDisposed ) {
        UpdateTree();
      }
    }

    /// <summary>
    /// Update the treeview when the object changed
    /// </summary>
    private void UpdateTree() {
      // TreeNodes are recreated on every rebuild, so the dictionary is replaced too. Otherwise it
      // would keep keys for nodes that are no longer shown.
      treeNodeDict = new Dictionary<TreeNode, Object>();

      tvwSceneGraph.Nodes.Clear();
      tvwNode.Nodes.Clear();

      if( mObj != null ) {
        // The root is added first, so Nodes[0] is always the main scene graph. ExpandAll runs
        // before the crash tree and the shadow model are added, so those two stay collapsed.
        tvwSceneGraph.Nodes.Add(GetTreeNode(mObj.RootNode));
        tvwSceneGraph.ExpandAll();
        // Selecting a node raises AfterSelect, which fills tvwNode. This works because GetTreeNode
        // has already registered the node in treeNodeDict.
        tvwSceneGraph.SelectedNode = tvwSceneGraph.Nodes[0];

        if( mObj.CrashTree != null ) {
          tvwSceneGraph.Nodes.Add(GetTreeNode(mObj.CrashTree));
        }

        if( mObj.ShadowModel != null ) {
          tvwSceneGraph.Nodes.Add(GetTreeNode(mObj.ShadowModel.RootNode, "ShadowModel"));
        }
      }
    }

    /// <summary>
    /// Get the TreeNode of a scenegraph node
    /// </summary>
    private TreeNode GetTreeNode(SceneGraphNode node, string text) {
      TreeNode tn = GetTreeNode(node);
      // Replaces the type-derived label, for example with "ShadowModel".
      tn.Text = text;
      return tn;
    }

    /// <summary>
    /// Gets the TreeNode of a scenegraph node
    /// </summary>
    private TreeNode GetTreeNode(SceneGraphNode node) {
      TreeNode tn = new TreeNode();

      // Keeps only the text after the last '.', for example "A.B.ModelPart" becomes "ModelPart".
      // If there is no '.', LastIndexOf returns -1 and the whole string is kept.
      tn.Text = node.ToString().Substring(node.ToString().LastIndexOf('.') + 1);

      foreach( SceneGraphNode child in node.Children ) {
        tn.Nodes.Add(GetTreeNode(child));
      }

      // Each TreeNode is newly created, so Dictionary.Add never meets a duplicate key. Children
      // are registered before their parent.
      treeNodeDict.Add(tn, node);

      return tn;
    }

    /// <summary>
    /// Gets the TreeNode of a crashtree node
    /// </summary>
    private TreeNode GetTreeNode(CrashTree node) {
      TreeNode tn = new TreeNode();

      tn.Text = node.ToString().Substring(node.ToString().LastIndexOf('.') + 1);

      // Crash tree entries are added without children.
      treeNodeDict.Add(tn, node);

      return tn;
    }

    /// <summary>
    /// Event handler to select a node in the scenegraph
    /// </summary>
    private void tvwSceneGraph_AfterSelect(object sender, TreeViewEventArgs e) {
      tvwNode.Nodes.Clear();
      // Every node in tvwSceneGraph was registered when it was built, so the lookup finds a key.
      // tvwNode is cleared first so that details from the previous selection do not pile up.
      SetNodeInformation(treeNodeDict[tvwSceneGraph.SelectedNode]);
      tvwNode.ExpandAll();
    }

    /// <summary>
    /// Displays all the available information of a scenegraph node
    /// </summary>
    private void SetNodeInformation(Object obj) {
      if( obj is CrashTree ) {
        SetCrashTreeInformation(obj as CrashTree);
      }
      else {
        // Everything in treeNodeDict that is not a CrashTree was stored as a SceneGraphNode.
        SceneGraphNode node = obj as SceneGraphNode;
        SetLODInformation(node.LOD);
        SetTransformationInformation(node.Transform);
        SetBoundingBoxInformation(node.GetBoundingBox());
        // These checks are independent, so a node matching both types shows both sections.
        if( node is ModelPart ) {
          SetModelPartInformation(node as ModelPart);
        }
        if( node is AttachedObject ) {
          SetAttachedObjectInformation(node as AttachedObject);
        }
      }
    }

    /// <summary>
    /// Displays the boundingbox of the selected object
    /// </summary>
    private void SetBoundingBoxInformation(BoundingBox bbox) {
      TreeNode tn = new TreeNode();
      tn.Text = "Boudingbox";

      using( StringWriter sw = new StringWriter() ) {
        // The "0.000" format follows the current culture, so with a comma decimal separator 1.5
        // shows as 1,500 inside the brackets.
        sw.WriteLine("min [{0},{1},{2}]",
            bbox.min.x.ToString("0.000"),
            bbox.min.y.ToString("0.000"),
            bbox.min.z.ToString("0.000"));
        tn.Nodes.Add(sw.ToString());
      }

      using( StringWriter sw = new StringWriter() ) {
        sw.WriteLine("max [{0},{1},{2}]",
            bbox.max.x.ToString("0.000"),
            bbox.max.y.ToString("0.000"),
            bbox.max.z.ToString("0.000"));
        tn.Nodes.Add(sw.ToString());
      }
      tvwNode.Nodes.Add(tn);
    }

    /// <summary>
    /// Method for displaying information about a crashtree
    /// </summary>
    private void SetCrashTreeInformation(CrashTree crashTree) {
      using( StringWriter sw = new StringWriter() ) {
        TreeNode tn = new TreeNode();
        tn.Text = "Position";
        sw.WriteLine("[{0},{1},{2}]",
            crashTree.Position.x.ToString("0.000"),
            crashTree.Position.y.ToString("0.000"),
            crashTree.Position.z.ToString("0.000"));
        tn.Nodes.Add(sw.ToString());
        tvwNode.Nodes.Add(tn);
      }

      using( StringWriter sw = new StringWriter() ) {
        TreeNode tn = new TreeNode();
        tn.Text = "Size";
        sw.WriteLine("[{0},{1},{2}]",
            crashTree.Size.x.ToString("0.000"),
            crashTree.Size.y.ToString("0.000"),
            crashTree.Size.z.ToString("0.000"));
        tn.Nodes.Add(sw.ToString());
        tvwNode.Nodes.Add(tn);
      }
    }

    /// <summary>
    /// Method for displaying information about an attached object
    /// </summary>
    private void SetAttachedObjectInformation(AttachedObject attachedObject) {
      TreeNode tn = new TreeNode();
      tn.Text = "Attachpoint name";
      tn.Nodes.Add(attachedObject.AttachPointName);
      tvwNode.Nodes.Add(tn);
    }

    /// <summary>
    /// Method for displaying information about a modelpart
    /// </summary>
    private void SetModelPartInformation(ModelPart modelPart) {
      TreeNode tn = new TreeNode();
      tn.Text = "Material";
      if( modelPart.Material != null ) {
        tn.Nodes.Add(modelPart.Material.DisplayName);
      }
      else {
        tn.Nodes.Add("None");
      }
      tvwNode.Nodes.Add(tn);

      tn = new TreeNode();
      tn.Text = "# Triangles";
      tn.Nodes.Add(modelPart.TriangleList.Count.ToString());
      tvwNode.Nodes.Add(tn);
    }

    /// <summary>
    /// Method for displaying the information about the transformations of a scenegraph node
    /// </summary>
    private void SetTransformationInformation(List<TransformItem> transform) {
      TreeNode tn = new TreeNode();
      tn.Text = "# Transformation";
      tn.Nodes.Add(transform.Count.ToString());
      tvwNode.Nodes.Add(tn);

      foreach( TransformItem item in transform ) {
        // Items that are neither Transformation nor Animation are counted above but not listed.
        if( item is Transformation ) {
          SetTransformationInformation(item as Transformation);
        }
        else if( item is Animation ) {
          SetAnimationInformation(item as Animation);
        }
      }
    }

    /// <summary>
    /// Method to display information about an animation
    /// </summary>
    private void SetAnimationInformation(Animation animation) {
      TreeNode tn = new TreeNode();
      tn.Text = "Animation";
      tvwNode.Nodes.Add(tn);
      tn.Nodes.Add(animation.Name);
      foreach( AnimationKey key in animation.Keys ) {
        using( StringWriter sw = new StringWriter() ) {
          // Translation keys show tx, ty and tz with the prefix V. Every other key type is shown as a
          // quaternion qx, qy, qz, qw with the prefix Q. Time is shown to one decimal.
          if( key.Type == AnimationKey.AnimationKeyType.Translation ) {
            sw.WriteLine("V {0} {1} {2} {3}", key.Time.ToString("0.0"),
                                            key.tx.ToString("0.000"),
                                            key.ty.ToString("0.000"),
                                            key.tz.ToString("0.000"));
          }
          else {
            sw.WriteLine("Q {0} {1} {2} {3} {4}",
                                            key.Time.ToString("0.0"),
                                            key.qx.ToString("0.000"),
                                            key.qy.ToString("0.000"),
                                            key.qz.ToString("0.000"),
                                            key.qw.ToString("0.000"));
          }
          tn.Nodes.Add(sw.ToString());
        }
      }
    }

    /// <summary>
    /// Method to display information about a transformation
    /// </summary>
    private void SetTransformationInformation(Transformation trans) {
      TreeNode tn = new TreeNode();
      tn.Text = "Transformation";

      // One child line per row of the 4x4 matrix, e.g. row 0 is Data[0,0] to Data[0,3].
      for( int i = 0; i < 4; i++ ) {
        using( StringWriter sw = new StringWriter() ) {
          sw.WriteLine("[{0},{1},{2},{3}]",
                              trans.Matrix.Data[i, 0].ToString("0.000"),
                              trans.Matrix.Data[i, 1].ToString("0.000"),
                              trans.Matrix.Data[i, 2].ToString("0.000"),
                              trans.Matrix.Data[i, 3].ToString("0.000"));
          tn.Nodes.Add(sw.ToString());
        }
      }
      tvwNode.Nodes.Add(tn);
    }

    /// <summary>
    /// Method to display the LOD level of a scenegraph node
    /// </summary>
    private void SetLODInformation(int lod) {
      TreeNode tn = new TreeNode();
      tn.Text = "LOD";
      tn.Nodes.Add(lod.ToString());
      tvwNode.Nodes.Add(tn);
    }

    /// <summary>
    /// Event handler for form closing event. Unregister component
    /// </summary>
    private void HierarchyViewer_FormClosing(object sender, FormClosingEventArgs e) {
      EventDistributor.Instance.UnRegisterComponent(this);
    }
  }
}
