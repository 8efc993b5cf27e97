using Svelto.Command.Dispatcher;

/// <summary>
/// Runs when another player's loading progress arrives (BroadcastLoadingProgress): it takes the
/// player's name and the share of loading done, from 0 to 1, and writes them to the game's log.
/// </summary>
internal sealed class LoadingProgressCommand : IDispatchableCommandWithDependency
{
	private PlayerScoreData _progress;

	public IDispatchableCommand Inject(object dependency)
	{
		_progress = (PlayerScoreData)dependency;
		return this;
	}

	public void Execute()
	{
		Utility.Console.Log(_progress.GetUsername() + " " + _progress.GetRating());
	}
}
