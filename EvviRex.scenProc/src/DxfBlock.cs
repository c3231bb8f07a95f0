#region Using directives

using EvviRex.ObjectModel3D;

#endregion


namespace EvviRex.scenProc
{
    /// <summary>
    /// BLOCK: starts a block definition named by code 2, with its base point in 10/20/30.
    /// </summary>
    class DxfBlock : DxfFeature
    {
        public string GetBlockName()
        {
            return GetValue(2, string.Empty);
        }

        public Vector3d GetBasePoint()
        {
            return GetPoint(10);
        }
    }

    /// <summary>
    /// ENDBLK: ends the current block definition.
    /// </summary>
    class DxfEndBlk : DxfFeature
    {
    }

    /// <summary>
    /// INSERT: places the block named by code 2 at 10/20/30, scaled by 41/42/43 and rotated by 50
    /// degrees.
    /// </summary>
    class DxfInsert : DxfFeature
    {
        public string GetBlockName()
        {
            return GetValue(2, string.Empty);
        }

        public Vector3d GetOffset()
        {
            return GetPoint(10);
        }

        public double GetRotationAngle()
        {
            return GetDouble(50, 0);
        }

        public Vector3d GetScale()
        {
            return new Vector3d(GetDouble(41, 1), GetDouble(42, 1), GetDouble(43, 1));
        }
    }
}
