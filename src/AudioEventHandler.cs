/*
 * Subscribes to the player event hub once dependencies are injected. For each item-selected event,
 * it checks two things: the game state holder does not report set, and the event's channel index
 * belongs to the local player's group. When both hold, it builds a SaveStringCommand with an entry
 * from AudioFabricEvent.StringEvents and executes it.
 */
using System;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.IoC;

internal class AudioEventHandler : IInitialize
{
    [InjectAttribute]
    internal PlayerEventHub RegistryProperty { private get; set; }

    [InjectAttribute]
    public GameStateHolder SettingsProperty { private get; set; }

    [InjectAttribute]
    public TargetLockTracker CacheProperty { private get; set; }

    [InjectAttribute]
    public ICommandFactory CommandFactoryProperty { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        this.RegistryProperty.AddItemSelected(delegate (ChannelInfo channel)
        {
            if (!this.SettingsProperty.IsSet())
            {
                bool isLocalPlayer = this.CacheProperty.IsSameGroupAsLocal(TargetType.Player, channel.Index);
                if (isLocalPlayer)
                {
                    this.CommandFactoryProperty.Build<SaveStringCommand>().Inject(AudioFabricEvent.StringEvents[GetAudioEventIndex()]).Execute();
                }
            }
        });
    }

    /// <summary>
    /// Picks which AudioFabricEvent.StringEvents entry the handler sends; subclasses override it to
    /// choose a different entry.
    /// </summary>
    protected virtual int GetAudioEventIndex()
    {
        return 171;
    }
}
