/*
 * Bends flat-earth model coordinates onto the curved surface around the object's placement. Both
 * public methods first require a placement, and report it in a message box when it is missing.
 * Each position is rotated to undo the heading and converted to WGS84 latitude and longitude about
 * the placement. It is then converted back to coordinates relative to the placement and rotated by
 * the heading again, and the difference from the flat position is applied as a shift. One method
 * moves attach points only in the horizontal plane; the other moves static part vertices,
 * translation animation keys and platform triangles, including altitude.
 */
using System;
using EvviRex.ObjectModel3D;
using EvviRex.Coordinates;
using System.Windows.Forms;

namespace EvviRex.ObjectEditor
{
    public class ProjectionCorrection
    {
        public ProjectionCorrection() { }

        /// <summary>
        /// Returns false, after telling the user, when the object has no placement; the callers
        /// then do nothing.
        /// </summary>
        private bool IsPositionSet(ObjectModel obj)
        {
            if (obj.Placement == null)
            {
                MessageBox.Show("Please make sure the object placement is specified. You can do this in the Object Information form.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses only the horizontal part of each attach point's world translation, with the
        /// reference point at altitude zero, and the flat geocentric conversion. The shift added to
        /// each attach point's position is its flat position minus the converted one.
        /// </summary>
        public void ProjectAttachPointsToGeoCentric(ObjectModel obj)
        {
            if (IsPositionSet(obj))
            {
                CoordinateConverter cc = new CoordinateConverter();
                Vector3d p = new Vector3d(obj.Placement.Longitude, obj.Placement.Latitude, 0);
                Transformation rotToO = new Transformation();
                // rotToO undoes the placement heading before conversion and rotToW applies it
                // again afterwards, so the offsets come back in the object's own axes.
                rotToO.SetRotationByAxis(0, 0, -obj.Placement.Heading);
                Transformation rotToW = new Transformation();
                rotToW.SetRotationByAxis(0, 0, obj.Placement.Heading);

                foreach (AttachedObject anp in obj.AttachedObjectList)
                {
                    Transformation trans = obj.RootNode.GetTotalTransformation(anp);
                    Vector3d pos = trans.GetTranslation();
                    // Height is dropped so that only the horizontal offset is converted.
                    pos.z = 0;
                    Vector3d PintO = rotToO.Apply(pos);

                    Vector3d posConv = cc.FlatEarthXYtoLatLongWGS84(PintO, p);
                    Vector3d PconveRel = cc.LatLongWGS84toRelativeGeoCentricXYFlat(posConv, p);

                    Vector3d posCurvedAroundPlanet = rotToW.Apply(PconveRel);

                    Vector3d newPos = pos - posCurvedAroundPlanet;

                    anp.Position = anp.Position + newPos;
                }
            }
        }

        /// <summary>
        /// Rewrites geometry in place using the curved geocentric conversion: vertices of parts
        /// that are not animated, translation animation keys, and platform triangles. Each point
        /// moves by its converted position minus its flat position.
        /// </summary>
        public void ProjectObjectToGeoCentric(ObjectModel obj)
        {
            if (IsPositionSet(obj))
            {
                CoordinateConverter cc = new CoordinateConverter();
                Vector3d p = new Vector3d(obj.Placement.Longitude, obj.Placement.Latitude, obj.Placement.Altitude);
                Transformation rotToO = new Transformation();
                rotToO.SetRotationByAxis(0, 0, -obj.Placement.Heading);
                Transformation rotToW = new Transformation();
                rotToW.SetRotationByAxis(0, 0, obj.Placement.Heading);

                foreach (ModelPart mp in obj.ModelPartList)
                {
                    // Animated parts are skipped here; their translation keys are adjusted further
                    // down instead.
                    if (!mp.IsAnimated(obj.RootNode))
                    {
                        Transformation trans = obj.RootNode.GetTotalTransformation(mp);

                        foreach (Triangle t in mp.TriangleList)
                        {
                            foreach (Vertex v in t.Vertices)
                            {
                                // Only the translation of the part's total transformation is
                                // added, so parent rotation and scale do not enter the converted
                                // position.
                                Vector3d vertex = trans.GetTranslation() + v.Coor;
                                Vector3d PintO = rotToO.Apply(vertex);

                                Vector3d posConv = cc.FlatEarthXYtoLatLongWGS84(PintO, p);
                                posConv.z += obj.Placement.Altitude;
                                Vector3d PconveRel = cc.LatLongWGS84toRelativeGeoCentricXYCurved(posConv, p);

                                Vector3d posCurvedAroundPlanet = rotToW.Apply(PconveRel);

                                Vector3d newPos = posCurvedAroundPlanet - vertex;

                                // Only the shift is added to the local coordinate, so the part's
                                // own transformation stays as it was.
                                v.Coor = v.Coor + newPos;
                            }
                        }
                    }
                }

                foreach (SceneGraphNode node in obj.NodeList)
                {
                    foreach (TransformItem t in node.Transform)
                    {
                        if (t is Animation)
                        {
                            Animation anim = t as Animation;
                            // Only animations whose first key is a translation are handled. The
                            // shift is added to the first three data entries of each key.
                            if (anim.Keys[0].Type == AnimationKey.AnimationKeyType.Translation)
                            {
                                // The keys are the node's own move, so only the nodes above it count.
                                SceneGraphNode parent = obj.RootNode.GetParent(node);
                                // When the parent is the root, the root's own transformation is
                                // used directly; otherwise the total transformation down to the
                                // parent is used.
                                Transformation trans = parent == obj.RootNode ? parent.GetTransformation() : obj.RootNode.GetTotalTransformation(parent);

                                foreach (AnimationKey key in anim.Keys)
                                {
                                    Vector3d keyTrans = new Vector3d(key.tx, key.ty, key.tz);
                                    Vector3d vertex = trans.GetTranslation() + keyTrans;
                                    Vector3d PintO = rotToO.Apply(vertex);

                                    Vector3d posConv = cc.FlatEarthXYtoLatLongWGS84(PintO, p);
                                    posConv.z += obj.Placement.Altitude;
                                    Vector3d PconveRel = cc.LatLongWGS84toRelativeGeoCentricXYCurved(posConv, p);

                                    Vector3d posCurvedAroundPlanet = rotToW.Apply(PconveRel);

                                    Vector3d newPos = posCurvedAroundPlanet - vertex;

                                    key.Data[0] += newPos.x;
                                    key.Data[1] += newPos.y;
                                    key.Data[2] += newPos.z;
                                }
                            }
                        }
                    }
                }

                // Platforms keep their own triangle lists outside the model parts, so they are
                // bent with the same steps as part vertices. Other attached objects are not moved
                // here.
                foreach (AttachedObject ao in obj.AttachedObjectList)
                {
                    if (ao is AttachedPlatform)
                    {
                        AttachedPlatform ap = ao as AttachedPlatform;
                        Transformation trans = obj.RootNode.GetTotalTransformation(ao);

                        foreach (Triangle t in ap.TriangleList)
                        {
                            foreach (Vertex v in t.Vertices)
                            {
                                Vector3d vertex = trans.GetTranslation() + v.Coor;
                                Vector3d PintO = rotToO.Apply(vertex);

                                Vector3d posConv = cc.FlatEarthXYtoLatLongWGS84(PintO, p);
                                posConv.z += obj.Placement.Altitude;
                                Vector3d PconveRel = cc.LatLongWGS84toRelativeGeoCentricXYCurved(posConv, p);

                                Vector3d posCurvedAroundPlanet = rotToW.Apply(PconveRel);

                                Vector3d newPos = posCurvedAroundPlanet - vertex;

                                v.Coor = v.Coor + newPos;
                            }
                        }
                    }
                }
            }
        }
    }
}
