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

	public int MachineId { get { return machineId; } set { machineId = value; } }
	public int group { get { return machineId; } set { machineId = value; } }
	public int targetId { get { return machineId; } set { machineId = value; } }
	public int akfs { get { return machineId; } set { machineId = value; } }

	public ref Byte3 GridPosition { get { return ref gridPosition; } }
	public ref Byte3 position { get { return ref gridPosition; } }
	public ref Byte3 cell { get { return ref gridPosition; } }
	public ref Byte3 cubeId { get { return ref gridPosition; } }
	public ref Byte3 akft { get { return ref gridPosition; } }

	public int damage { get { return value; } set { this.value = value; } }
	public int amount { get { return value; } set { this.value = value; } }
	public int damageRate { get { return value; } set { this.value = value; } }
	public int akfu { get { return value; } set { this.value = value; } }

	public bool akfv { get { return isDefault; } set { isDefault = value; } }
}
