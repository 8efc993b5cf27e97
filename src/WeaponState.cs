/// <summary>
/// Component of a weapon entity that its node (ComponentNode7) holds: where the weapon stands.
/// </summary>
internal interface WeaponState : PathingComponent
{
}
