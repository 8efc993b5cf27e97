/// <summary>
/// The rays themselves: a buffer set up for one ray against one target's grid, and the run that
/// walks it.
/// </summary>
internal static partial class RaycastBatch
{
    /// <summary>
    /// Casts the ray set up in the buffer through the target's grid and fills results with the
    /// cubes struck, nearest first; returns how many were found (at most results.Length).
    /// </summary>
    public static int Run(RaycastBuffer buffer, TargetTrackingData[] results)
    {
        int count = 0;
        Byte3 size = buffer.grid.GetGridSize();
        System.Predicate<Int3> record = delegate(Int3 cell)
        {
            if (cell.x < 0 || cell.y < 0 || cell.z < 0 || cell.x >= size.x || cell.y >= size.y || cell.z >= size.z)
                return false;
            GridCellView view = buffer.grid.GetCellView(cell);
            if (view == null || view.GetTarget() == null)
                return false;
            results[count].TargetKind = buffer.targetType;
            results[count].Result.rzo = view.GetCellPosition();
            results[count].HitPoint = TargetGridMath.GetWorldPosition(view.GetCellPosition(), buffer.body, buffer.targetType);
            results[count].HasHit = true;
            return ++count >= results.Length;
        };
        UnityEngine.Ray ray = buffer.GetVoxelRay();
        Int3 first = new Int3(UnityEngine.Mathf.FloorToInt(ray.origin.x), UnityEngine.Mathf.FloorToInt(ray.origin.y), UnityEngine.Mathf.FloorToInt(ray.origin.z));
        if (results.Length > 0 && !record(first))
            GridRaycaster.RaycastGrid(ray, record, buffer.voxelRange);
        return count;
    }

    /// <summary>
    /// One ray against one target's grid: it starts at the hit point, a little inside the body,
    /// and runs on for what is left of the range after the distance from the origin.
    /// </summary>
    internal sealed class RaycastBuffer
    {
        internal UnityEngine.Rigidbody body;
        internal IVoxelGrid grid;
        internal Simulation.Hardware.Weapons.TargetType targetType;
        internal float voxelRange;
        UnityEngine.Vector3 _start;
        UnityEngine.Vector3 _direction;

        public void Setup(UnityEngine.Vector3 hitPoint, UnityEngine.Rigidbody body, UnityEngine.Vector3 origin, UnityEngine.Vector3 direction, float range, IVoxelGrid grid, Simulation.Hardware.Weapons.TargetType targetType, Byte3? startCell)
        {
            this.body = body;
            this.grid = grid;
            this.targetType = targetType;
            UnityEngine.Quaternion toLocal = UnityEngine.Quaternion.Inverse(body.rotation);
            _direction = toLocal * direction.normalized;
            _start = startCell.HasValue ? startCell.Value.ToVector3() + UnityEngine.Vector3.one * 0.5f : TargetGridMath.ScaleToVoxel(toLocal * (direction.normalized * 0.02f + hitPoint - body.position), targetType);
            voxelRange = TargetGridMath.ScaleToVoxel(range - UnityEngine.Vector3.Distance(origin, hitPoint), targetType);
        }

        internal UnityEngine.Ray GetVoxelRay()
        {
            return new UnityEngine.Ray(_start, _direction);
        }
    }
}
