/// <summary>
/// Engine that the battle context adds to the entity engines root after the speed multiplier
/// engine; its callers give it nothing else to do.
/// </summary>
internal sealed class ShieldEngine : Svelto.ECS.IEngine
{
}
