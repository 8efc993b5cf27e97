/*
 * Handles one weapon shot in two calls. Inject stores the shot data, and Execute applies
 * player-targeted shot modifiers to it and then sends it as a heal-ally network event.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class HealAllyCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    [Inject]
    public INetworkCommandDispatcher NetworkSender { private get; set; }
    
    [Inject]
    public ModifierScheduler Targeting { private get; set; }

    WeaponShotData _inputs;
    
    public IDispatchableCommand Inject(object obj)
    {
        // The `as` cast gives null for any other type. Returning this lets Execute be chained onto
        // Inject.
        _inputs = obj as WeaponShotData;
        return this;
    }

    public void Execute()
    {
        Targeting.ApplyShotModifiers(_inputs, Simulation.Hardware.Weapons.TargetType.Player);
        NetworkSender.DispatchCommandOne(RCNetwork.Events.NetworkEvent.HealAlly, _inputs);
    }
}
