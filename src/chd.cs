/// <summary>
/// Service of the battle that the composition root binds and builds while composing, so that it
/// exists from the start. Nothing else names it, so it does nothing more.
/// </summary>
internal sealed class chd
{
}
