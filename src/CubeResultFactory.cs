/// <summary>
/// Makes the result that a cube broken by a shot reports, from the health that the shot leaves it:
/// the machine, the cube's cell and how much of it broke, or that it broke whole.
/// </summary>
internal static class CubeResultFactory
{
	public static CubeSegment Create(int machineId, CubeEntity cube, int amount)
	{
		CubeSegment result = new CubeSegment();
		result.machineId = machineId;
		result.gridPosition = cube.gridPosition;
		result.value = cube.currentHealth - amount;
		result.isDefault = amount <= 0;
		return result;
	}
}
