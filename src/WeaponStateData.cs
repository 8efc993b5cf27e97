/// <summary>
/// Component of a cube's weapon state that its node (CubeNode) holds; no engine reads a member of it.
/// </summary>
internal interface WeaponStateData
{
}
