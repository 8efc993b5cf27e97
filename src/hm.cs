/// <summary>
/// Service of the battle that the composition root binds beside the weapon target table. Nothing
/// else names it, so it does nothing more.
/// </summary>
internal sealed class hm
{
}
