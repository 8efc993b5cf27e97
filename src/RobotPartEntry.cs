/*
 * Holds a stat string and part data; the constructor leaves Model null.
 */
using Robocraft.GUI;

internal sealed class RobotPartEntry
{
	public string Stat;

	public MachineModel Model;

	public RobotPartData PartData;

	public RobotPartEntry(string stat, RobotPartData partData)
	{
		Stat = stat;
		PartData = partData;
	}
}
