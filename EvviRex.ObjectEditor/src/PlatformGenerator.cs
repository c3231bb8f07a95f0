/*
 * Builds platforms from the upward-facing triangles of model parts, optionally only from parts
 * whose material has a given display name. For each matching part, copies of the qualifying
 * triangles go into a new attached platform. That platform is added to the part's parent node only
 * if it received at least one triangle.
 */
using System;
using System.ComponentModel;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    public class PlatformGenerator
    {
        private ObjectModel currentObject;

        public PlatformGenerator(ObjectModel obj)
        {
            currentObject = obj;
        }

        /// <summary>
        /// normalUpwards is compared with the dot product of the triangle normal and (0, 0, 1),
        /// which is the normal's z component. For a unit normal, 1 keeps only exactly level faces
        /// and 0 keeps any face that does not point down.
        /// </summary>
        public void CreatePlatforms(double normalUpwards, bool filterMaterial, string materialName)
        {
            Vector3d up = new Vector3d(0, 0, 1, Vector3d.VectorType.Normal);
            foreach (ModelPart mp in currentObject.ModelPartList)
            {
                if (!filterMaterial || (filterMaterial && mp.Material.DisplayName == materialName))
                {
                    AttachedPlatform ap = new AttachedPlatform(true);
                    // The part's index in the list gives each platform a distinct name per part.
                    ap.AttachPointName = "AutoPlatform" + currentObject.ModelPartList.IndexOf(mp);
                    foreach (Triangle t in mp.TriangleList)
                    {
                        if (t.GetNormal().Dot(up) >= normalUpwards)
                        {
                            // Clones are stored, so the part's own triangles stay unchanged.
                            ap.TriangleList.Add(t.Clone());
                        }
                    }

                    if (ap.TriangleList.Count > 0)
                    {
                        SceneGraphNode parent = currentObject.RootNode.GetParent(mp);
                        parent.Children.Add(ap);
                    }
                }
            }
        }
    }
}
