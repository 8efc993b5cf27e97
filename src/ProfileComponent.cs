/// <summary>
/// Part of a machine's entity, the local player's or another player's, that no engine reads: the
/// component of its profile node, which the entity carries beside the machine's other states.
/// </summary>
internal sealed class ProfileComponent : IProfileComponent
{
}
