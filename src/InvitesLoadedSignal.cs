/// <summary>
/// The social event of a clan invitation being received; it carries the invitation and all of them.
/// </summary>
internal interface InvitesLoadedSignal : IClanEventHandlerTyped<ServerEndpoint, ServerEndpoint[]>, IEventSource
{
}
