/// <summary>
/// What the lobby shows of the matchmaking queue, as PhotonLobby moves through it: idle, queuing
/// with the expected wait in seconds, and the match-found notice over either.
/// </summary>
internal sealed class LobbyPresenter
{
	internal enum LobbyState
	{
		Idle,
		Queuing
	}

	public LobbyState state { get; private set; }
	public int queueTime { get; private set; }
	public bool matchFoundShown { get; private set; }

	public void ShowIdle()
	{
		state = LobbyState.Idle;
		matchFoundShown = false;
	}

	public void ShowQueuing()
	{
		state = LobbyState.Queuing;
	}

	public void SetQueueTime(int seconds)
	{
		queueTime = seconds;
	}

	public void ShowMatchFound()
	{
		matchFoundShown = true;
	}

	public void HideMatchFound()
	{
		matchFoundShown = false;
	}
}
