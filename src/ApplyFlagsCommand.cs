/// <summary>
/// Passes one stored on/off flag to five injected collaborators in a single call. A caller sets the
/// flag with WithEnabled, which returns the same command so calls can be chained, and then runs
/// Execute, which hands the flag to each collaborator in turn. All five properties are marked for
/// injection and are read only inside Execute.
/// </summary>
internal sealed class ApplyFlagsCommand : Svelto.Command.ICommand {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CpuPowerGaugePresenter physics;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Stats animation;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Ads camera;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SpeedViewController weapons;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private HudMassViewPresenter massView;
    /// <summary>
    /// Defaults to false, so running Execute without an earlier WithEnabled call passes false to
    /// every collaborator.
    /// </summary>
    private bool enabled;
    public ApplyFlagsCommand() {
    }
    [Svelto.IoC.InjectAttribute]
    internal CpuPowerGaugePresenter Physics {
        private get {
            return physics;
        }
        set {
            physics = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal Stats Animation {
        private get {
            return animation;
        }
        set {
            animation = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal Ads Camera {
        private get {
            return camera;
        }
        set {
            camera = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal SpeedViewController Weapons {
        private get {
            return weapons;
        }
        set {
            weapons = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private HudMassViewPresenter MassView {
        get {
            return massView;
        }
        set {
            massView = value;
        }
    }
    public Svelto.Command.ICommand WithEnabled(bool value) {
        enabled = value;
        return this;
    }
    /// <summary>
    /// Calls go out in a fixed order with no null checks. If an injected collaborator is missing,
    /// the call throws at that point and the collaborators after it are not updated.
    /// </summary>
    public void Execute() {
        Physics.SetPowerEnabled(enabled);
        Animation.anil(enabled);
        Camera.SetEnabled(enabled);
        Weapons.SetEnabled(enabled);
        MassView.OnSuspendedChanged(enabled);
    }
}
