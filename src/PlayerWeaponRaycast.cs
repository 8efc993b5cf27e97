/// <summary>
/// The local player's weapon raycast; like the AI's, it adds nothing to WeaponRaycast.
/// </summary>
public sealed class PlayerWeaponRaycast : WeaponRaycast
{
}
