/// <summary>
/// Part of the local player's machine entity that no engine reads; the entity carries it beside
/// the machine's other states.
/// </summary>
internal sealed class dqo
{
}
