/// <summary>
/// Makes dispatchers of the web services' events; each dispatcher hears the events for as long as
/// it is kept.
/// </summary>
internal interface ClanMessageSource : IFactory
{
}
