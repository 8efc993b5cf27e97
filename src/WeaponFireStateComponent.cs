/// <summary>
/// Implementor of an AI machine's weapon fire state, handed to the AI machine's entity with the
/// other implementors. No node or caller names a member of it.
/// </summary>
internal sealed class WeaponFireStateComponent
{
}
