/// <summary>
/// Makes dispatchers of the social server's events; each dispatcher hears the events for as long as
/// it is kept.
/// </summary>
internal interface ChatServiceProvider : IFactory
{
}
