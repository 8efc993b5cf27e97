/// <summary>
/// Holds two small handlers and a data holder. A listener takes the string in parameter 2 of a
/// DevMessage event and dispatches it. A command spawns a shield entity at a packet's position and
/// rotation, choosing one of two entity names by whether the packet's id is in the local player's
/// group. The last type is a plain set of AI power values.
/// </summary>
internal sealed class DevMessageEventListener : EventRequestBase<string>, IEventHandler5, IAnswerHandler<string>, IDataReceiver<string>, IEventSource {
    public override Services.Web.Photon.WebServicesEventCode GetEventCode() {
        return Services.Web.Photon.WebServicesEventCode.DevMessage;
    }
    protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData) {
        string message = (string)eventData.Parameters[2];
        Dispatch(message);
    }
}
internal sealed class SpawnShieldCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand {
    private TransformPacket2 _packet;
    private PhysicsSnapshot3 _snapshot = new PhysicsSnapshot3();
    [Svelto.IoC.InjectAttribute]
    internal ShieldEntityFactory EntityFactory { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal TargetLockTracker TargetChecker { private get; set; }
    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency) {
        // Execute expects a TransformPacket2 here, since the as cast yields null for any other
        // type.
        _packet = dependency as TransformPacket2;
        return this;
    }
    public void Execute() {
        Simulation.ShieldEntity shield;
        bool isAlly = TargetChecker.IsSameGroupAsLocal(Simulation.Hardware.Weapons.TargetType.Player, _packet.id);
        UnityEngine.Vector3 position = _packet.position;
        UnityEngine.Quaternion rotation = _packet.rotation;
        // One snapshot object is kept for the command's life and overwritten here before each
        // spawn.
        _snapshot.Set(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, null, position, rotation, _packet.id, false, isAlly);
        if (isAlly) {
            shield = EntityFactory.Spawn(StringLookup.Lookup(1458817525), _snapshot, false);
        } else {
            shield = EntityFactory.Spawn(StringLookup.Lookup(1458817500), _snapshot, false);
        }
        shield.gameObject.SetActive(true);
    }
}
internal sealed class AIPowerConsumptionComponent : Simulation.SinglePlayer.PowerConsumption.IAIPowerConsumptionComponent {
    public float maxPower { get; set; }
    public float power { get; set; }
    public float currentWeaponPowerConsumption { get; set; }
}
