/// <summary>
/// Weapon stats engine of the battle, registered with the other weapon stats engines. Its callers
/// tell nothing more of it, so it does nothing more.
/// </summary>
internal sealed class csk : Svelto.ECS.IEngine
{

}
