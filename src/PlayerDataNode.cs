/// <summary>
/// Entity node that groups a block's config, physics, ammo, visuals and ownership components.
/// </summary>
internal sealed class PlayerDataNode : Svelto.ECS.NodeWithID
{
	public WeaponConfig cubeData;
	public PhysicsStateComponent physicsState;
	public AmmoData ownerInfo;
	public VisualsComponent visuals;
	public OwnershipComponent ownership;
}
