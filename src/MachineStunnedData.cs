/// <summary>
/// Pairs a machine id with a stunned flag; SetValues overwrites both fields in an existing value.
/// </summary>
public struct MachineStunnedData
{
	public int machineId;

	public bool isStunned;

	public MachineStunnedData(int machineId, bool isStunned)
	{
		this.machineId = machineId;
		this.isStunned = isStunned;
	}

	public void SetValues(int machineId, bool isStunned)
	{
		this.machineId = machineId;
		this.isStunned = isStunned;
	}
}
