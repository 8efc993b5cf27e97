/// <summary>
/// One cube of a machine that a shot, a heal or an effect reaches: the machine it belongs to, the
/// cube's cell in the machine's grid and the amount dealt to it. A shot that destroys the cube takes
/// all that it has left (its last tick): no amount is sent over the network, and isDefault tells so.
/// </summary>
internal sealed class CubeSegment
{
	public int machineId;
	public Byte3 gridPosition;
	public int value;
	public bool isDefault;
	public int cubeType;
	public int playerId;
	public bool isLastTickTrigger { get { return isDefault; } }
}
