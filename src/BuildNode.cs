/*
 * Bundles weapon, health, item-holder, ownership, visual, visibility, inventory, rendering, input
 * and movement data into one entity-system node that carries an ID.
 */
using Svelto.ECS;

internal sealed class BuildNode : NodeWithID
{
    public WeaponConfig       weaponConfig;
    public HitEvents          health;
    public IItemHolder        itemHolder;
    public OwnershipData      ownership;
    public VisualComponent    visual;
    public VisibilityData     visibility;
    public InventoryData3     inventory;
    public InventoryComponent rendering;
    public InputData          input;
    public MovementData       movement;
}
