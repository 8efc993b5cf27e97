/// <summary>
/// Rays cast against the cubes of a target's voxel grid; a hit gives the cell of the cube struck.
/// </summary>
internal static partial class RaycastBatch
{
    /// <summary>
    /// The cell of the grid that a ray struck (rzo; cellIndex is the same value).
    /// </summary>
    internal struct TargetHitInfo
    {
        public Byte3 rzo;

        public Byte3 cellIndex
        {
            get { return rzo; }
            set { rzo = value; }
        }
    }
}
