/// <summary>
/// Component of an avatar's weapon that its node (AvatarNode) holds; no engine reads a member of it.
/// </summary>
internal interface WeaponData
{
}
