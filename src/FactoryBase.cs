/// <summary>
/// Makes the event hub through which the lobby listens for the queue's events.
/// </summary>
internal interface FactoryBase
{
	EventDispatcher4 Create();
}
