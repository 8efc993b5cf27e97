/// <summary>
/// Command that takes an ItemSnapshot through Inject. On Execute it forwards the snapshot's level,
/// rank, tier, offset and category to the injected controller's OnWeaponFired, but only when the
/// Player target id derived from the snapshot's Rank is registered.
/// </summary>
internal sealed class FireWeaponCommand4 : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CombatMusicController weaponService;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetRegistryService targetService;

    private ItemSnapshot snapshot;

    [Svelto.IoC.InjectAttribute]
    public CombatMusicController WeaponService {
        private get {
            return weaponService;
        }
        set {
            weaponService = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public TargetRegistryService TargetService {
        private get {
            return targetService;
        }
        set {
            targetService = value;
        }
    }

    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency) {
        // A dependency that is not an ItemSnapshot leaves snapshot null, and Execute then throws
        // on snapshot.Rank.
        snapshot = dependency as ItemSnapshot;
        return this;
    }

    public void Execute() {
        int targetId = TargetService.GetTargetId(Simulation.Hardware.Weapons.TargetType.Player, snapshot.Rank);
        // An unregistered target id makes Execute return without doing anything.
        if (TargetService.IsRegistered(Simulation.Hardware.Weapons.TargetType.Player, targetId) == false) {
            return;
        }
        WeaponService.OnWeaponFired(snapshot.Level, snapshot.Rank, snapshot.Tier, snapshot.Offset, snapshot.Category);
    }
}
