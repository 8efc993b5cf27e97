using Svelto.ECS;

/// <summary>
/// A weapon's node for firing: its item, its slots (whose change fires the shot), its shot
/// stats, the cube that carries it and its hit events.
/// </summary>
internal sealed class WeaponNode5 : NodeWithID
{
    public IItemHolder akvs;
    public IItemSlots akvt;
    public ShotStats akvu;
    public CubeInfoSource akvv;
    public HitEvents akvw;

    public HitEvents weaponHitEvents
    {
        get { return akvw; }
    }
}
