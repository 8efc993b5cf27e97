/// <summary>
/// The bindings of the web services' Photon events to their handlers.
/// </summary>
internal interface IPhotonEventDispatcher : IBindingsContract
{
}
