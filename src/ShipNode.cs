/*
 * Groups five component references for one entity identified through NodeWithID.
 */
using Svelto.ECS;




internal sealed class ShipNode : NodeWithID
{
	public WeaponConfig EntityId;
	public HealthData2 Inventory;
	public IFloatSetting Health;
	public CameraDataNode Movement;
	public IItemHolder Input;
}
