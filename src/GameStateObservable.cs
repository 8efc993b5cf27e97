/// <summary>
/// Publishes CommandEnvelope values and adds no behaviour beyond the Svelto base Observable.
/// </summary>
internal sealed class GameStateObservable : Svelto.Observer.Observable<CommandEnvelope> {
	public GameStateObservable() : base() {}
}
