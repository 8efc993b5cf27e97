using Svelto.DataStructures;

/// <summary>
/// What is kept of one of the player's robots, by its id: its name and garage slot, its machine
/// and the data it was saved as, its order of weapons, its categories of items and its control
/// settings; and, for an item of the inventory, its level and range of levels, its count and how
/// it is equipped.
/// </summary>
internal sealed class ControlSettingsHolder
{
	public string name;
	public UniqueSlotIdentifier slot;
	public MachineModel model;
	public byte[] sps;
	public MachineWeaponOrder weaponOrder;
	public FasterList<ItemCategory> category;
	public ControlSettings controlSettings;
	public int count;
	public uint level;
	public uint minLevel;
	public uint maxLevel;
	public bool activateOnCreate;
	public int equipableType;
	public bool spawnOnLocalPlayer;
}
