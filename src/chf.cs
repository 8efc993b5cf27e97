/// <summary>
/// Engine of the battle registered by the composition root with no dependency. Its callers tell
/// nothing more of it, so it does nothing more.
/// </summary>
internal sealed class chf : Svelto.ECS.IEngine
{

}
