/// <summary>
/// Pool of the battle that the composition root binds beside the other pools. Nothing else names
/// it, so it does nothing more.
/// </summary>
internal sealed class nz
{
}
