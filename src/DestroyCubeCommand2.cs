/*
 * Dispatchable command that resolves a weapon shot from a WeaponCubeData payload and, in
 * multiplayer, fires it. Inject stores the payload and returns the same instance, so a dispatcher
 * can inject and then call Execute. The payload is cast with as, so a payload of any other type
 * leaves _data null. Execute reverts charge modifiers, resolves the shots over the data's segments
 * and hands the result to the shooter.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DestroyCubeCommand2 : IDispatchableCommandWithDependency
{
    [Inject]
    public ShotResolver Resolver
    {
        private get
        {
            return _resolver;
        }
        set
        {
            _resolver = value;
        }
    }

    [Inject]
    public WeaponShooter Shooter
    {
        private get
        {
            return _shooter;
        }
        set
        {
            _shooter = value;
        }
    }

    [Inject]
    public ModifierScheduler Scheduler
    {
        private get
        {
            return _scheduler;
        }
        set
        {
            _scheduler = value;
        }
    }

    [Inject]
    public TargetRegistryService Registry
    {
        private get
        {
            return _registry;
        }
        set
        {
            _registry = value;
        }
    }

    public IDispatchableCommand Inject(object a)
    {
        _data = a as WeaponCubeData;

        return this;
    }

    public void Execute()
    {
        // Nothing happens unless the player target at the data's index has an owner in the
        // registry.
        if (!Registry.HasOwner(Simulation.Hardware.Weapons.TargetType.Player, _data.Index))
        {
            return;
        }

        // Charge modifiers are reverted before the shots are resolved with the data's charge and
        // targeting.
        Scheduler.RevertChargeModifiers(_data, _data.Targeting);
        var hit = Resolver.ResolveShots(_data.Segments, _data.Index, _data.GetCharge(), _data.Targeting);

        // Shots are resolved in every case, but firing happens only when WorldSwitchController
        // reports a multiplayer target.
        if (WorldSwitchController.IsMultiplayerTarget())
        {
            // Only the first segment goes to the shooter, so Segments must hold at least one entry
            // here.
            Shooter.Fire(_data.Targeting, _data.Segments[0], hit, _data.Descriptor, _data.Index, _data.Position, _data.Direction, _data.Level);
        }
    }

    private ShotResolver _resolver;

    private WeaponShooter _shooter;

    private ModifierScheduler _scheduler;

    private TargetRegistryService _registry;

    private WeaponCubeData _data;
}
