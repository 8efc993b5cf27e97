/// <summary>
/// The social event of a clan invitation being cancelled; it carries the invitations left.
/// </summary>
internal interface IEventSubscriber : IDataReceiver<ServerEndpoint[]>, IEventSource
{
}
