/// <summary>
/// Bundles four component references for one item under a single node ID.
/// </summary>
internal sealed class EquipmentNode : Svelto.ECS.NodeWithID
{
    public IGameObjectSlot itemInfo;

    public ItemStats itemStats;

    public TargetingComponent itemOwner;

    public TeamComponent itemSlot;
}
