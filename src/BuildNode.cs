using Svelto.ECS;

/// <summary>
/// Plain node aggregating the components a built entity exposes to engines.
/// </summary>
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

    public WeaponConfig owner { get { return weaponConfig; } }
    public IItemHolder descriptor { get { return itemHolder; } }
    public OwnershipData enemyHitEffects { get { return ownership; } }
    public VisualComponent selfHitEffects { get { return visual; } }
    public VisibilityData environmentHitEffects { get { return visibility; } }
    public InventoryData3 protoniumHitEffects { get { return inventory; } }
    public MovementData equalizerHitEffects { get { return movement; } }
}
