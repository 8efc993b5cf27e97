/// <summary>
/// Relays the stunned state from a MachineStunnedObserver to the listeners added here, passing only
/// the boolean from each MachineStunnedData. It subscribes in its constructor and unsubscribes when
/// the framework is destroyed. onStunned starts as a no-op lambda, so the relay works even with no
/// listeners.
/// </summary>
internal sealed class StunnedMachineListener : ICharacterInputListener, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    System.Action<bool> onStunned = (bool b) => {
    };

    MachineStunnedObserver observer;

    public StunnedMachineListener(MachineStunnedObserver a) {
        this.observer = a;
        this.observer.AddAction(this.OnMachineStunned);
    }

    public void AddStunnedListener(System.Action<bool> a) {
        // Lock-free combine, retried until the compare-exchange sees no concurrent change, so
        // simultaneous adds are not lost; RemoveStunnedListener uses the same loop.
        System.Action<bool> b = this.onStunned;
        System.Action<bool> c;
        do {
            c = b;
            b = System.Threading.Interlocked.CompareExchange<System.Action<bool>>(ref this.onStunned, (System.Action<bool>)(System.Delegate.Combine(c, a)), b);
        } while ((object)b != (object)c);
    }

    public void RemoveStunnedListener(System.Action<bool> a) {
        System.Action<bool> b = this.onStunned;
        System.Action<bool> c;
        do {
            c = b;
            b = System.Threading.Interlocked.CompareExchange<System.Action<bool>>(ref this.onStunned, (System.Action<bool>)(System.Delegate.Remove(c, a)), b);
        } while ((object)b != (object)c);
    }

    public void OnFrameworkDestroyed() {
        // Without this, the observer keeps a reference to this object's handler after destruction.
        this.observer.RemoveAction(this.OnMachineStunned);
    }

    private void OnMachineStunned(ref MachineStunnedData a) {
        this.onStunned(a.isStunned);
    }
}
