/// <summary>
/// Engine that the battle context adds to the entity engines root after player movement; its
/// callers give it nothing else to do.
/// </summary>
internal sealed class SpeedMultiplierEngine : Svelto.ECS.IEngine
{
}
