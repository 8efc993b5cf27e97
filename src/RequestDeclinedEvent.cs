/// <summary>
/// A party invite was declined or cancelled; carries the inviter's name.
/// </summary>
interface RequestDeclinedEvent : IDataReceiver<string>, IEventSource
{
}
