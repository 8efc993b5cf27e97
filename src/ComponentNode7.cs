/// <summary>
/// Node holding the weapon config and state, emitter, item holder, progress tracker and wheel data
/// for one entity id.
/// </summary>
internal sealed class ComponentNode7 : Svelto.ECS.NodeWithID {
    public WeaponConfig weaponConfig;

    public WeaponState weaponState;

    public Emitter emitter;

    public IItemHolder itemHolder;

    public IProgressTracker progressTracker;

    public WheelData2 wheelData;
}
