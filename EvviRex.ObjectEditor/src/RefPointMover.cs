using EvviRex.ObjectModel3D;
using EvviRex.Coordinates;

namespace EvviRex.ObjectEditor
{
    /// <summary>
    /// With this class the reference point (Lat Long and height) can be moved, and
    /// the model can be centered around its own reference point.
    /// </summary>
    public class RefPointMover
    {
        //--------------------------------------------------------------------
        #region Private parameters

        /// <summary>
        /// Current object.
        /// </summary>
        private ObjectModel currentObject;

        #endregion

        //--------------------------------------------------------------------
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj"></param>
        public RefPointMover(ObjectModel obj)
        {
            currentObject = obj;
        }

        #endregion

        //--------------------------------------------------------------------
        #region Public methods

        /// <summary>
        /// Puts the model in the middle of its bounding box and moves the reference point (Lat Long and height) to that position.
        /// </summary>
        /// <param name="fromLatLong">The current Lat Long</param>
        /// <param name="FSX"> True for relative geo-centric XY, false for Flat Earth XY</param>
        public void MoveAndCenter(Vector3d fromLatLong, bool FSX)
        {
            // The bounding box is in the model's local flat-earth metres, so its centre is an
            // offset from fromLatLong rather than a geographic position.
            Vector3d toLatLong = currentObject.GetBoundingBox().Center;           
            // Keep the current height so only the horizontal position of the reference point
            // moves.
            toLatLong.z = fromLatLong.z;
            CoordinateConverter cc = new CoordinateConverter();
            // Converts the local centre offset to a lat/long; despite its name, oldLatLong is the
            // new reference point passed to Move.
            Vector3d oldLatLong = cc.FlatEarthXYtoLatLongWGS84(toLatLong, fromLatLong);
            Move(fromLatLong, oldLatLong, FSX);
        }

        /// <summary>
        /// Recomputes the model coordinates around its current reference point, without changing its geo-location.
        /// </summary>
        /// <param name="fromLatLong">The current Lat Long</param>
        /// <param name="FSX"> True for relative geo-centric XY, false for Flat Earth XY</param>
        public void Move(Vector3d fromLatLong, bool FSX)
        {
            // A clone rather than the same instance, so the target reference point cannot be
            // changed through fromLatLong.
            Vector3d toLatLong = fromLatLong.Clone();
            Move(fromLatLong, toLatLong, FSX);
        }

        #endregion

        //--------------------------------------------------------------------
        #region Calculations

        /// <summary>
        /// Moves an object from reference point one to reference point two, without changing its geo-location.
        /// </summary>
        /// <param name="fromLatLong">Lat Long one</param>
        /// <param name="toLatLong">Lat Long two</param>
        /// <param name="FSX"> True for relative geo-centric XY, false for Flat Earth XY</param>
        private void Move(Vector3d fromLatLong, Vector3d toLatLong, bool FSX)
        {
            CoordinateConverter cc = new CoordinateConverter();

            // Only the placement lat/long is updated; a model without placement still has its
            // vertices recomputed.
            if(currentObject.Placement != null)
            {
            currentObject.Placement.Latitude = toLatLong.y;
            currentObject.Placement.Longitude = toLatLong.x;
            }
            foreach (ModelPart mPart in currentObject.ModelPartList)
            {
                foreach (Triangle tri in mPart.TriangleList)
                {
                    foreach (Vertex vert in tri.Vertices)
                    {
                        // Every vertex is first turned back into an absolute lat/long around the
                        // old reference point, so its geo-location is preserved whichever output
                        // projection is chosen.
                        Vector3d vertLatLong = cc.FlatEarthXYtoLatLongWGS84(vert.Coor, fromLatLong);
                        Vector3d newCoor;
                        if (FSX)
                        {
                            // The FSX projection is curved and geo-centric; the same vertex gives
                            // different XY than the flat-earth branch, so the flag must match the
                            // target format.
                            newCoor = cc.LatLongWGS84toRelativeGeoCentricXYCurved(vertLatLong, toLatLong);
                        }
                        else
                        {
                            newCoor = cc.LatLongWGS84toFlatEarthXY(vertLatLong, toLatLong);
                        }
                        // Vertices are replaced one at a time; a vertex object shared by several
                        // triangles would be converted more than once, each time reading its
                        // already converted coordinate.
                        vert.Coor = newCoor;
                    }
                }
            }
        }

        #endregion
    }
}
