/// <summary>
/// Holds seven component references for one vehicle entity, keyed by the node's ID.
/// </summary>
internal sealed class VehicleNode : Svelto.ECS.NodeWithID
{
	public WeaponConfig Health;

	public ModuleEquipEvent Shield;

	public PlayerAudioData Movement;

	public IWarningRadiusHolder Weapons;

	public IPlayerHitTimeHolder Sensors;

	public IFloatParam Power;

	public IActivatable Cargo;
}
