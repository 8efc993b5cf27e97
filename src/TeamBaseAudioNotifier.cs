/*
 * Plays an under-attack voice line when a hit-missed event targets the local team's base, at most
 * once every ten seconds. It subscribes on framework initialization and unsubscribes on
 * destruction.
 */
#region

using System;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;

#endregion

internal sealed class TeamBaseAudioNotifier : IWaitForFrameworkInitialization,
    IWaitForFrameworkDestruction
{
    [Inject] public HitRegistrar GameEvents { private get; set; }

    [Inject] public TargetLockTracker TargetChecker { private get; set; }

    [Inject] public ICommandFactory CommandFactory { private get; set; }

    private float _timer;

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        GameEvents.AddHitMissed(new Action<TargetingContext>(OnHit));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        GameEvents.RemoveHitMissed(new Action<TargetingContext>(OnHit));
    }

    private void OnHit(TargetingContext hit)
    {
        if (hit.targetType == TargetType.TeamBase && TargetChecker.IsLocalGroup(hit.targetId))
        {
            PostAudioEvent(AudioFabricGameEvents.VO_RBA_PR_UAttack);
        }
    }

    private void PostAudioEvent(AudioFabricGameEvents postEvent)
    {
        // _timer starts at zero, so nothing plays in the first ten seconds of Time.time. For
        // example, calls at 12, 15 and 23 seconds play, skip (3 seconds after) and play (11
        // seconds after); a gap of exactly ten seconds is skipped.
        var timeSinceLastCall = UnityEngine.Time.time - _timer;

        if (timeSinceLastCall > 10f)
        {
            _timer = UnityEngine.Time.time;
            // The enum value indexes StringEvents to choose the event string, and a new command is
            // built for each call.
            CommandFactory.Build<SaveStringCommand>().Inject(AudioFabricEvent.StringEvents[(int) postEvent]).Execute();
        }
    }
}
