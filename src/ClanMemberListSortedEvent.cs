/// <summary>
/// Raised with the clan's members when the data of one of them changes.
/// </summary>
internal interface ClanMemberListSortedEvent : IClanEventHandlerTyped<ClanMemberEntry[], CubeQueryParams>, IEventSource
{
}
