/// <summary>
/// The service that pumps the game's message dispatcher each tick.
/// </summary>
internal interface IDispatcherService
{
}
