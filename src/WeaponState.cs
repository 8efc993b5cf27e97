/// <summary>
/// Component of a weapon entity that its node (ComponentNode7) holds; no engine reads a member of it.
/// </summary>
internal interface WeaponState
{
}
