/// <summary>
/// Raised with the clan's members and the member that changed, when one leaves the clan.
/// </summary>
internal interface ClanMemberChangedEvent : IClanEventHandlerTyped<ClanMemberEntry[], ClanMemberEntry>, IEventSource
{
}
