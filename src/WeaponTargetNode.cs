using Svelto.ECS;

/// <summary>
/// Node pairing the aqm and TrackingComponent components of one entity.
/// </summary>
internal sealed class WeaponTargetNode : NodeWithID

{

    public aqm locomotion;

    public TrackingComponent aiming;
}
