/// <summary>
/// Makes the result that a cube broken by a shot reports: the machine, the cube's cell and how much
/// of it broke.
/// </summary>
internal static class CubeResultFactory
{
	public static CubeSegment Create(int machineId, CubeEntity cube, int amount)
	{
		CubeSegment result = new CubeSegment();
		result.machineId = machineId;
		result.gridPosition = cube.gridPosition;
		result.value = amount;
		return result;
	}
}
