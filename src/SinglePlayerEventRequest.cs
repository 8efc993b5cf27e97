using ExitGames.Client.Photon;

/// <summary>
/// Base of the single-player service's requests: each builds its operation under BuildRequest,
/// and is sent and answered as the other Photon operations are.
/// </summary>
internal abstract class SinglePlayerEventRequest<T> : RequestBase2<T>
{
	protected SinglePlayerEventRequest(string title, string message, int code) : base(title, message, code)
	{
	}

	protected new abstract OperationRequest BuildRequest();

	protected sealed override OperationRequest CreateOperationRequest()
	{
		return BuildRequest();
	}
}
