/// <summary>
/// Command that finishes the world mode switch, loads the current user's machine and announces its
/// spawn as a PlayerSpawnMessage through the event dispatcher. Inject supplies the position data
/// and SetEventDispatcher supplies the dispatcher. Both must be called before Execute, which reads
/// them directly.
/// </summary>
internal sealed class SpawnMachineCommand2 : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand {
    private PositionSyncData _spawnData;
    private Svelto.Command.Dispatcher.IEventDispatcher _dispatcher;
    [Svelto.IoC.Inject]
    public WorldSwitchController SpawnService { private get; set; }
    [Svelto.IoC.Inject]
    public MachineFactory Authenticator { private get; set; }
    [Svelto.IoC.Inject]
    public Svelto.Factories.IMonoBehaviourFactory MonoFactory { private get; set; }
    [Svelto.IoC.Inject]
    public MachineLoader MachineRepository { private get; set; }
    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency) {
        _spawnData = dependency as PositionSyncData;
        return this;
    }
    public void Execute() {
        SpawnLocalMachine();
    }
    public Svelto.Command.Dispatcher.IDispatchableCommand SetEventDispatcher(Svelto.Command.Dispatcher.IEventDispatcher dispatcher) {
        _dispatcher = dispatcher;
        return this;
    }
    private void SpawnLocalMachine() {
        // The mode switch is completed before the machine is loaded and the message is built.
        SpawnService.CompleteModeSwitch();
        string username = Authentication.User.Instance().Username;
        WeaponSessionData machine = MachineRepository.GetMachine(username);
        // Takes the code, position and rotation from the injected data, the fixed values -1 and 0,
        // and the centre of mass of the first hit's cached body, so Hits must hold at least one
        // entry.
        PlayerSpawnMessage spawnMessage = new PlayerSpawnMessage(_spawnData.Code, -1, _spawnData.Position, _spawnData.Rotation, username, 0, machine.Hits[0].cachedBody.centerOfMass);
        _dispatcher.Dispatch<RCNetwork.Events.NetworkLocalEvent>(RCNetwork.Events.NetworkLocalEvent.OnMachineSpawned, new object[]{spawnMessage});
    }
}
