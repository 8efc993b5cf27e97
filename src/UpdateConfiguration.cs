/// <summary>
/// Makes dispatchers of the single-player events; each dispatcher hears the events for as long as
/// it is kept.
/// </summary>
internal interface UpdateConfiguration : IFactory
{
}
