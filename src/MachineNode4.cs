/*
 * Bundles six component references for one entity, identified through NodeWithID.
 */
using Svelto.ECS;

internal sealed class MachineNode4 : NodeWithID
{
	public WeaponConfig movement;

	public IItemHolder itemHolder;

	public HealthData2 healthData;

	public IFloatSetting animation;

	public IItemEvents inventory;

	public IActivatable audio;
}
