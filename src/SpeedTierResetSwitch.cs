/*
 * A one-shot world switch that sets its inherited pending flag whenever the observed speed tier
 * changes, whatever the new value. OnDependenciesInjected must run first to create the observer
 * and attach the action. OnFrameworkDestroyed detaches it with a new delegate that compares equal
 * to the one attached.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class SpeedTierResetSwitch : OneShotWorldSwitch, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IntObservable5 speedTierObservable;
    private SpeedTierObserver speedTierObserver;


    public SpeedTierResetSwitch() {
    }
    [Svelto.IoC.InjectAttribute]
    public IntObservable5 SpeedTierObservable {
        private get {
            return speedTierObservable;
        }
        set {
            speedTierObservable = value;
        }
    }
    public void OnDependenciesInjected() {
        speedTierObserver = new SpeedTierObserver(SpeedTierObservable);
        speedTierObserver.AddAction(new Svelto.Observer.ObserverAction<int>(OnSpeedTierChanged));
    }
    /// <summary>
    /// The new value is ignored: any change arms the switch.
    /// </summary>
    private void OnSpeedTierChanged(ref int value) {
        pending = true;
    }
    public void OnFrameworkDestroyed() {
        speedTierObserver.RemoveAction(new Svelto.Observer.ObserverAction<int>(OnSpeedTierChanged));
    }
}
