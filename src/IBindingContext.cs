/// <summary>
/// The bindings of the social server's events to their handlers.
/// </summary>
internal interface IBindingContext : IBindingsContract
{
}
