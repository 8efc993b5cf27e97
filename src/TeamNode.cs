using Svelto.ECS;

/// <summary>
/// Node grouping link, transform and body components for one entity.
/// </summary>
sealed class TeamNode : NodeWithID
{
    public egl Link;
    public WeaponConfig Transform;
    public eap Body;
}
