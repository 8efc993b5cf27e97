/// <summary>
/// Svelto ECS node that groups six component references under one entity id.
/// </summary>
internal sealed class CubeEntityNode : Svelto.ECS.NodeWithID {
    public PositionComponent ViewComponent;
    public WeaponConfig StateComponent;
    public CapsuleInfo PositionComponent;
    public IRangeSetting ColorComponent;
    public IAimController LootComponent;
    public IItemHolder OwnerComponent;
}
