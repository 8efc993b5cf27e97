/// <summary>
/// Part of the local player's machine entity that no engine reads: the component of its profile
/// node, which the entity carries beside the machine's other states.
/// </summary>
internal sealed class dqo : dms
{
}
