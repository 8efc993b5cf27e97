using Svelto.ECS;

/// <summary>
/// Node pairing the visual position (SpawnableBase) and TrackingComponent components of one entity.
/// </summary>
internal sealed class WeaponTargetNode : NodeWithID

{

    public SpawnableBase locomotion;

    public TrackingComponent aiming;
}
