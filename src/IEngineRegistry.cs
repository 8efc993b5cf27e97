/// <summary>
/// The bindings of the lobby server's events to their handlers.
/// </summary>
internal interface IEngineRegistry : IBindingsContract
{
}
