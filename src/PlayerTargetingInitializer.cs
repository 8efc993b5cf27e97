/*
 * Reacts to target events for the local player by running a MachineDestroyedCommand with an id. It
 * subscribes and builds the command once dependencies are injected, and unsubscribes when the
 * framework is destroyed.
 */
using System;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;

internal sealed class PlayerTargetingInitializer : IInitialize, IWaitForFrameworkDestruction
{
    [Inject] public HitRegistrar GameEvents { private get; set; }

    [Inject] public TargetLockTracker TargetChecker { private get; set; }

    [Inject] public ICommandFactory CommandFactory { private get; set; }

    private MachineDestroyedCommand _command;
    /// <summary>
    /// Constructed with -1; SendTarget overwrites the value before every use.
    /// </summary>
    private ByteValueSerializer _payload = new ByteValueSerializer(-1);

    public void OnDependenciesInjected()
    {
        GameEvents.AddTargetRemoved(new Action<int>(OnTargetRemoved));
        GameEvents.AddTargetDamaged(new Action<int, int>(OnTargetDamaged));
        _command = CommandFactory.Build<MachineDestroyedCommand>();
    }

    public void OnFrameworkDestroyed()
    {
        // New delegates over the same method compare equal, so these removals match the handlers
        // added earlier.
        GameEvents.RemoveTargetRemoved(new Action<int>(OnTargetRemoved));
        GameEvents.RemoveTargetDamaged(new Action<int, int>(OnTargetDamaged));
    }

    private void OnTargetRemoved(int targetId)
    {
        if (TargetChecker.IsLocalTarget(TargetType.Player, targetId))
        {
            SendTarget(targetId);
        }
    }

    private void OnTargetDamaged(int targetId, int otherId)
    {
        // The local check is on targetId, but the id sent is otherId.
        if (TargetChecker.IsLocalTarget(TargetType.Player, targetId))
        {
            SendTarget(otherId);
        }
    }

    private void SendTarget(int id)
    {
        // One payload and one command are reused for every send, so each call overwrites the
        // previous value before executing.
        _payload.value = id;
        _command.Inject(_payload);
        _command.Execute();
    }
}
