/// <summary>
/// The event of the player's experience changing.
/// </summary>
internal interface IExperienceListener : IDataReceiver<int>, IEventSource
{
}
