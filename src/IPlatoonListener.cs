/// <summary>
/// The social event of the party being disbanded.
/// </summary>
internal interface IPlatoonListener : IEventCodeProvider, IEventSource
{
}
