/// <summary>
/// Dispatchable command that stores a CompactRecord received through Inject and, when executed,
/// raises RaiseB on the injected CombatEventHub with that record's index. Inject must run before
/// Execute.
/// </summary>
internal sealed class ApplyPayloadCommand2 : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CombatEventHub dependencyService;

    private CompactRecord payload;

    [Svelto.IoC.InjectAttribute]
    public CombatEventHub DependencyService {
        private get {
            return dependencyService;
        }
        set {
            dependencyService = value;
        }
    }

    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency) {
        // A dependency that is not a CompactRecord leaves payload null, and Execute then throws
        // when it reads index.
        payload = dependency as CompactRecord;
        return this;
    }

    public void Execute() {
        DependencyService.RaiseB(payload.index);
    }
}
