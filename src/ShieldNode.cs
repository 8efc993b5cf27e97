/// <summary>
/// Vehicle node of a shield-carrying combat entity. The short names read the vehicle node's own
/// components, so the node builder fills nothing twice.
/// </summary>
internal sealed class ShieldNode : VehicleNode3
{
    public FireSource vwz { get { return Spawn; } }

    public CapsuleInfo vwk { get { return Lights; } }

    public IIntEvents vwy { get { return Owner; } }

    public WeaponConfig vwp { get { return AiControl; } }

    public HealthData2 vwv { get { return Hud; } }

    public HealthComponent vwo { get { return Input; } }
}
