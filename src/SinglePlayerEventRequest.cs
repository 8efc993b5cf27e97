using ExitGames.Client.Photon;

/// <summary>
/// Base of the single-player service's requests (SinglePlayerOperationCode): each builds its
/// operation under BuildRequest, is queued on ServiceSingleton's connection and is answered as the
/// other Photon operations are.
/// </summary>
internal abstract class SinglePlayerEventRequest<T> : RequestBase2<T>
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
