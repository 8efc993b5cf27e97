using Svelto.Observer.IntraNamespace;

/// <summary>
/// Listens for changes to the game mode
/// </summary>
sealed class GameModeObserver : Observer<GameModeType>
{
	/// <summary>
	/// The observer only forwards the game mode observable to the base class.
	/// </summary>
	public GameModeObserver(Svelto.Observer.Observable<GameModeType> obs) : base(obs)
	{
	}
}
