/// <summary>
/// Stores a settable voxel grid as the machine map.
/// </summary>
interface IMachineMapHolder
{
    IVoxelGrid machineMap { get; set; }
}
