/// <summary>
/// Achievement engine of the battle, registered outside ranked play with the other achievement
/// engines. Its callers tell nothing more of it, so it does nothing more.
/// </summary>
internal sealed class mt : Svelto.ECS.IEngine
{

}
