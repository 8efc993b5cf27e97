/// <summary>
/// Whether a cube can be recycled or forged: 0 when it can be recycled, 1 when it cannot, pid
/// when it cannot be forged.
/// </summary>
internal enum CubeRecycleAvailability
{
	Recyclable = 0,
	NotRecyclable = 1,
	pid = 2,
}
