using ExitGames.Client.Photon;

/// <summary>
/// Base of the single-player service's requests (SinglePlayerOperationCode): each builds its
/// operation under BuildRequest, is queued on ServiceSingleton's connection and is answered as the
/// other Photon operations are; a task, done once answered.
/// </summary>
internal abstract class SinglePlayerEventRequest<T> : CompletableOperation<T>
{
	protected SinglePlayerEventRequest(string title, string message, int code) : base(title, message, code)
	{
	}

	protected new abstract OperationRequest BuildRequest();

	public override void Execute()
	{
		ServiceSingleton.Instance().Register(new ServiceRegistration(this));
	}

	protected sealed override OperationRequest CreateOperationRequest()
	{
		return BuildRequest();
	}
}
