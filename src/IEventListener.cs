/// <summary>
/// The lobby event of a found battle being cancelled.
/// </summary>
internal interface IEventListener : IEventCodeProvider, IEventSource
{
}
