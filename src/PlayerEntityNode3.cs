/*
 * A Svelto.ECS node with an ID and five public component fields.
 */
using Svelto.ECS;

internal sealed class PlayerEntityNode3 : NodeWithID
{
	public WeaponConfig PlayerId;

	public ModuleEquipEvent ep;

	public HealthData2 blh;

	public IMaterialSet yj;

	public IGameObjectPair aao;
}
