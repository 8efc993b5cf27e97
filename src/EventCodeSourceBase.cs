/// <summary>
/// Signal base whose GetListenerCount returns the subclass's event code narrowed to a byte, not a
/// count of listeners.
/// </summary>
internal abstract class EventCodeSourceBase<T0, T1> : WeakActionSignal<T0, T1> {
    public abstract SinglePlayerServiceLayer.Photon.SinglePlayerEventCode GetEventCode();

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetListenerCount() {
        return (byte)GetEventCode();
    }
}
