/// <summary>
/// Weapon engine of the battle, registered after the spin engines. Its callers tell nothing more
/// of it, so it does nothing more.
/// </summary>
internal sealed class dco : Svelto.ECS.IEngine
{

}
