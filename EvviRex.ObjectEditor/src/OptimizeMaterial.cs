/*
 * Groups the object's materials by display name and reports each group with more than one member
 * as pairs of similar materials. FindMaterialPairs rebuilds the grouping on every call, then pairs
 * the first material of each group with each later one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
    public class OptimizeMaterial
    {
        private ObjectModel mObj;
        private Dictionary<string, List<Material>> duplicateMaterials;

        public OptimizeMaterial(ObjectModel obj)
        {
            mObj = obj;
        }

        public List<SimilarMaterialPair> FindMaterialPairs()
        {
            FillDuplicateMaterials();

            List<SimilarMaterialPair> sim = new List<SimilarMaterialPair>();
            foreach (KeyValuePair<string, List<Material>> kvp in duplicateMaterials)
            {
                if (kvp.Value.Count > 1)
                {
                    for (int i = 1; i < kvp.Value.Count; i++)
                    {
                        // A group of three materials that share one name yields two pairs: the
                        // first with the second, and the first with the third.
                        SimilarMaterialPair smp = new SimilarMaterialPair(kvp.Value[0], kvp.Value[i]);
                        sim.Add(smp);
                    }
                }
            }

            return sim;
        }

        /// <summary>
        /// The dictionary is recreated on each call, so the result reflects the material list at
        /// call time. Materials keep their list order within a group, which decides which one comes
        /// first.
        /// </summary>
        private void FillDuplicateMaterials()
        {
            duplicateMaterials = new Dictionary<string, List<Material>>();
            foreach (Material m in mObj.MaterialList)
            {
                if (!duplicateMaterials.ContainsKey(m.DisplayName))
                {
                    duplicateMaterials.Add(m.DisplayName, new List<Material>());
                }

                duplicateMaterials[m.DisplayName].Add(m);
            }
        }
    }
}
