/*
 * A node with an ID bundling six component references, with no behaviour.
 */
using Svelto.ECS;

internal sealed class EntityNode5 : NodeWithID
{
    public WeaponConfig body;
    public IItemHolder position;
    public IItemEvents velocity;
    public InventoryComponent2 state;
    public HealthData2 layer;
    public IFloatSetting owner;
}
