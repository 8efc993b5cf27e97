/// <summary>
/// Raised when the player leaves the clan, or is removed from it.
/// </summary>
internal interface ClanLeftEvent : IEventCodeProvider, IEventSource
{
}
