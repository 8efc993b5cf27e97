/// <summary>
/// Vehicle node that also carries a damage profile.
/// </summary>
internal sealed class PlayerNode11 : VehicleNode3
{
    public DamageProfile Profile;
}
