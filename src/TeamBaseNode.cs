using Svelto.ECS;

sealed class TeamBaseNode : NodeWithID
{
    /// <summary>
    /// The engine fills these fields by type; their names do not describe their contents.
    /// </summary>
    public ShotStats        View;
    public IDualFloatValues Physics;
    public IItemHolder      Team;
    public HealthComponent  Health;
    public HealthData2      Sight;
    public IWeaponTiming    Items;
}
