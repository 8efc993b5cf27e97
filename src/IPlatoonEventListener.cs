/// <summary>
/// The social event of a member joining the party.
/// </summary>
internal interface IPlatoonEventListener : IEventCodeProvider, IEventSource
{
}
