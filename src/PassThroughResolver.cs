/*
 * A machine loader that builds remote machines by passing the data to the injected
 * `LoadoutBuilder`. It returns the same data object, and the final setup step does nothing.
 */
using Svelto.IoC;

internal sealed class PassThroughResolver : MachineLoader
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LoadoutBuilder store;

    public PassThroughResolver()
    {
    }

    [Inject]
    public LoadoutBuilder Store { private get { return this.store; } set { this.store = value; } }

    protected override WeaponSessionData BuildRemoteMachine(string name, WeaponSessionData data, out ConnectionLinker linker, out RigidbodyStripper stripper)
    {
        // The `linker` and `stripper` outputs come straight from `BuildWeapon`.
        this.Store.BuildWeapon(data, name, out linker, out stripper);
        return data;
    }

    protected override void FinishMachineSetup(WeaponSessionData data)
    {
    }
}
