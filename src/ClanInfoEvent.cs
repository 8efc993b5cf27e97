/// <summary>
/// Raised with the clan when its description or type changes.
/// </summary>
internal interface ClanInfoEvent : IDataReceiver<SocialServiceLayer.ClanInfo>, IEventSource
{
}
