/*
 * Places a transformed copy of one model's highest LOD inside another model's scene graph, under a
 * new common root, and then tidies the combined model.
 */
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
    {
    public class ObjectMerger
        {
        public ObjectMerger()
            {
            }

        public static void MergeObjects(ObjectModel mainModel, ObjectModel insertModel, int insertModelLOD)
            {
            MergeObjects(mainModel, insertModel, insertModelLOD, new Vector3d());
            }

        public static void MergeObjects(ObjectModel mainModel, ObjectModel insertModel, int insertModelLOD, Vector3d offset)
            {
            insertModel = insertModel.Clone();
            // Every LOD except the highest is dropped, and the survivor is renumbered to
            // insertModelLOD.
            foreach (int lod in insertModel.GetLODs())
                {
                if (lod != insertModel.GetHighestLOD())
                    {
                    insertModel.RemoveLOD(lod);
                    }
                }
            insertModel.MoveLOD(insertModel.GetHighestLOD(), insertModelLOD);
            
            // Wrapping the inserted root in a node whose transform translates by offset positions
            // the inserted geometry relative to the main model.
            SceneGraphNode child = new SceneGraphNode();
            Transformation t = new Transformation();
            t.SetTranslation(offset);
            child.Transform.Add(t);
            child.Children.Add(insertModel.RootNode);
            insertModel.RootNode = child;

            //Everything should be named NAME%MxC<something>
            SceneGraphNode parent = new SceneGraphNode();
            parent.Children.Add(mainModel.RootNode);
            parent.Children.Add(insertModel.RootNode); 
            mainModel.RootNode = parent;

            mainModel.CleanUp();
            // Both trees may carry equal attach point names, so names are made unique after the
            // merge.
            mainModel.MakeAttachpointNamesUnique();
            }
        }
    }
