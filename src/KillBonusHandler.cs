/*
 * Sends a kill-bonus request over the network, naming the victim, whenever the local player is the
 * attacker in a target-damaged callback. The handler subscribes once dependencies are injected and
 * unsubscribes on framework destruction, so the registrar keeps no reference after teardown.
 */
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.IoC;

internal sealed class KillBonusHandler : IInitialize, IWaitForFrameworkDestruction
{
    [Inject] public HitRegistrar KillEventSource { private get; set; }
    [Inject] public TargetLockTracker PlayerTeamChecker { private get; set; }
    [Inject] public INetworkCommandDispatcher NetworkEventSender { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        this.KillEventSource.AddTargetDamaged(this.OnKillFieldDestructionEvent);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.KillEventSource.RemoveTargetDamaged(this.OnKillFieldDestructionEvent);
    }

    /// <summary>
    /// Receives attacker and victim player ids. Only attackers that the tracker reports as the
    /// local player target trigger a broadcast; all other hits are ignored.
    /// </summary>
    private void OnKillFieldDestructionEvent(int attackerpId, int victimPId)
    {
        if (this.PlayerTeamChecker.IsLocalTarget(
                TargetType.Player, attackerpId) == true)
        {
            BroadcastKillBonusRequest(victimPId);
        }
    }


    void BroadcastKillBonusRequest(int _actorIDForBonus)
    {
        this.NetworkEventSender.DispatchCommandOne(NetworkEvent.KillBonusRequest,
                                                   new StateCodeMessage(_actorIDForBonus));
    }
}
