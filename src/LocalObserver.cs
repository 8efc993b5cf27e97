/// <summary>
/// Observer of TileState that takes its observable from the given CommandRouter2 by a cast.
/// </summary>
internal sealed class LocalObserver : Svelto.Observer.IntraNamespace.Observer<TileState>
{
	public LocalObserver(CommandRouter2 router)
		: base((Svelto.Observer.Observable<TileState>)router)
	{
	}
}
