/*
 * Removes or flattens triangles of the wrapped model by their height and facing relative to the
 * z-axis, and calls OptimizeSceneGraph on the model after each pass. Each method walks every
 * part's triangle list in place.
 */
using EvviRex.Coordinates;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
    {
    public class ObjectFilter
        {
        private ObjectModel mObj;

        public ObjectFilter(ObjectModel obj)
            {
            mObj = obj;
            }

        public void FilterNonGroundPolygons()
            {
            Vector3d z = new Vector3d(0, 0, 1);
            foreach (ModelPart mp in mObj.ModelPartList)
                {
                // Walking backwards keeps the indices not yet visited valid after RemoveAt shifts
                // later items down.
                for (int i = mp.TriangleList.Count - 1; i >= 0; i--)
                    {
                    Triangle tri = mp.TriangleList[i];

                    BoundingBox box = tri.GetBoundingBox();
                    // A triangle is kept only if every vertex lies exactly at z = 0 and its
                    // normal's dot product with +z is not negative; for example, a flat triangle
                    // at z = 0.1 or a downward-facing one at z = 0 is removed.
                    if (box.min.z != 0 || box.max.z != 0 || tri.GetNormal().Dot(z) < 0)
                        {
                        mp.TriangleList.RemoveAt(i);
                        }
                    }
                }
            mObj.OptimizeSceneGraph();
            }

        public void FilterGroundPolygons()
            {
            foreach (ModelPart mp in mObj.ModelPartList)
                {
                for (int i = mp.TriangleList.Count - 1; i >= 0; i--)
                    {
                    Triangle tri = mp.TriangleList[i];

                    BoundingBox box = tri.GetBoundingBox();
                    // Removes flat triangles (equal min and max z) lying below 0.5; a flat
                    // triangle at z = 0.3 goes, one at z = 0.6 or any sloped one stays.
                    if (box.min.z < 0.5 && box.max.z < 0.5 && box.min.z == box.max.z)
                        {
                        mp.TriangleList.RemoveAt(i);
                        }
                    }
                }
            mObj.OptimizeSceneGraph();
            }

        public void ProjectPolygonsOnGround(double tolerance)
            {
            Vector3d z = new Vector3d(0, 0, 1);
            foreach (ModelPart mp in mObj.ModelPartList)
                {
                foreach (Triangle tri in mp.TriangleList)
                    {

                    BoundingBox box = tri.GetBoundingBox();
                    // Only faces whose normal dotted with +z exceeds tolerance get every vertex's
                    // z set to 0; the rest keep their heights.
                    if (tri.GetNormal().Dot(z) > tolerance)
                        {
                        foreach (Vertex v in tri.Vertices)
                            {
                            v.Coor.z = 0;
                            }
                        }
                    }
                }
            mObj.OptimizeSceneGraph();
            }
        }
    }
