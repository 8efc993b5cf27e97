/*
 * Weak signal base that reports its lobby event code, cast to byte, as the listener count.
 */
using LobbyServiceLayer.Photon;

internal abstract class LobbyEventCodeBase<TParam, TResult> : WeakActionSignal<TParam, TResult>
{
  public abstract LobbyEventCode GetLobbyEventCode();

  public override int GetListenerCount()
  {
    return (byte)GetLobbyEventCode();
  }
}
