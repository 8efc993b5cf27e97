using Svelto.ECS;

/// <summary>
/// Node holding the components of a machine entity.
/// </summary>
sealed class MachineEntityNode : NodeWithID
{
	/// <summary>
	/// Field names and types differ, so go by the type, not the name, when reading a field.
	/// </summary>
	public WeaponConfig Health;
	public AmmoData Team;
	public WeaponComponent Weapon;
	public EngineComponent2 Rigidbody;
	public ShieldComponent Shield;
	public PowerComponent Power;
	public AerofoilComponent Armor;
	public RecoilComponent Movement;
	public PositionComponent Sensor;
	public LocationComponent Position;
}
