/// <summary>
/// Tells its observers the state of the equalizer crystal as the server sends it.
/// </summary>
internal sealed class CommandRouter2 : Svelto.Observer.Observable<TileState>
{
}
