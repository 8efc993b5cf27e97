/// <summary>
/// One cube of a machine that a shot, a heal or an effect reaches: the machine it belongs to, the
/// cube's cell in the machine's grid and the amount dealt to it. An amount that is the default one
/// for the shot is not sent over the network, and isDefault tells so.
/// </summary>
internal sealed class CubeSegment
{
	public int machineId;
	public Byte3 gridPosition;
	public int value;
	public bool isDefault;
	public int cubeType;
	public int playerId;
	public bool isLastTickTrigger;
}
