/// <summary>
/// Aero engine of the battle, registered after the audio listener engine. Its callers tell nothing
/// more of it, so it does nothing more.
/// </summary>
internal sealed class nf : Svelto.ECS.IEngine
{

}
