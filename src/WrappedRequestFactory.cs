/// <summary>
/// Creates a social event handler bound to the given listener.
/// </summary>
internal sealed class WrappedRequestFactory : ChatServiceProvider, IFactory
{
	private readonly SocialEventListener listener;

	public WrappedRequestFactory(SocialEventListener listener)
	{
		this.listener = listener;
	}

	public EventDispatcher4 GetRecord()
	{
		return new SocialEventHandler(this.listener);
	}
}
