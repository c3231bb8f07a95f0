#region Using directives


using EvviRex.ObjectModel3D;

#endregion


namespace EvviRex.scenProc
{
    /// <summary>
    /// Single-point feature; AddVertex replaces the point instead of appending, and GetVertex
    /// ignores the index.
    /// </summary>
    class PointFeature : BaseFeature
    {
        Vector3d point;

        public PointFeature()
        {
            AddAttribute("FTYPE", "POINT", true);
        }

        #region overrides

        /// <summary>
        /// Rotates about z and then adds the offset; the scale argument is not used.
        /// </summary>
        public override BaseFeature Copy(Vector3d offset, double rotation, Vector3d scale)
        {
            //simple shifting and rotation
            PointFeature newFeature = new PointFeature();
            Transformation rotationTransformation = new Transformation();
            rotationTransformation.SetRotationByAxis(0.0, 0.0, rotation);

            for (int i = 0; i < NumberOfVertices(); i++)
            {
                newFeature.AddVertex((rotationTransformation.Apply(GetVertex(i))) + offset);
            }

            CopyAttributesTo(newFeature);

            return newFeature;
        }

        public override double GetArea()
        {
            //can't really calculate an area for a point, lets return 0.0
            return 0.0;
        }


        public override BoundingBox GetBoundingBox()
        {
            //just return a small box around the point
            BoundingBox box = new BoundingBox();
            // A millionth of a degree (about 0.1 m) to each side, as a box with min equal to max
            // counts as empty when boxes are summed; the corners are new vectors, not the point.
            Vector3d half = new Vector3d(0.000001, 0.000001, 0.0);
            box.min = point - half;
            box.max = point + half;

            return box;
        }

        //for points we simply using the minimum area polygon of the bounding box
        public override Polygon GetMinimumAreaPolygon()
        {
            return GetBoundingBox().AsPolygon();
        }

        public override int NumberOfVertices()
        {
            return 1;
        }

        public override void AddVertex(Vector3d pos)
        {
            point = pos;
        }

        public override Vector3d GetVertex(int index)
        {
            //always return the only vertex of the point we have
            return point;
        }

        public override void Optimize()
        {
            //no optimzing possible (or needed) for a point
        }
        #endregion

    }


}
