/// <summary>
/// Raised with the clan's members and the new member, when one joins the clan.
/// </summary>
internal interface ClanMembersLoadedEvent : IClanEventHandlerTyped<ClanMemberEntry[], ClanMemberEntry>, IEventSource
{
}
