/// <summary>
/// The bindings of the web services' events to their handlers.
/// </summary>
internal interface IBindingsMarker : IBindingsContract
{
}
