/// <summary>
/// Engine that the battle context adds to the entity engines root and the ticker; its callers give
/// it nothing else to do.
/// </summary>
internal sealed class ArenaStateEngine : Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickableBase
{
}
