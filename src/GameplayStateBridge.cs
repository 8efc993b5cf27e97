/*
 * Connects game-wide notifications to WeaponPlacementService. Three handlers are subscribed once
 * dependencies are injected, and the same three are unsubscribed when the framework is destroyed,
 * so both lists must stay in step. A world switch queues the WaitUntilSimulationReady task, a load
 * of the local player triggers OnBonusIdle, and an obstructed targeting context records cube
 * destruction.
 */
using Achievements;
using Svelto.IoC;
using UnityEngine;

internal sealed class GameplayStateBridge : WeaponsStartup, IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
    public override void OnDependenciesInjected()
    {
        WorldSwitchNotifier.AddModeChangedListener(this.OnWorldSwitch);

        MatchStateNotifier.AddHitConfirmed(this.OnTargetingChanged);

        PlayerStateNotifier.AddCompleted(this.OnPlayerLoaded);
    }

    public override void OnFrameworkDestroyed()
    {
        WorldSwitchNotifier.RemoveModeChangedListener(this.OnWorldSwitch);

        MatchStateNotifier.RemoveHitConfirmed(this.OnTargetingChanged);

        PlayerStateNotifier.RemoveCompleted(this.OnPlayerLoaded);
    }

    private void OnWorldSwitch(WorldSwitchMode mode)
    {
        WorldSwitchNotifier.GetTasks().Add(this.WaitUntilSimulationReady());
    }

    private void OnPlayerLoaded(LoadRequest request)
    {
        // Only the local player's load counts, checked with the Player target type and the
        // request's id.
        if (TeamRelations.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, request.Id))
        {
            WeaponPlacementService.OnBonusIdle();
        }
    }

    private void OnTargetingChanged(TargetingContext context)
    {
        // Unobstructed contexts are ignored. Bonuses are flushed only when the context is also
        // aiming, and only after the destruction has been recorded.
        if (context.isObstructed)
        {
            WeaponPlacementService.RecordCubeDestruction(context.sourceId, context.hitCandidates);

            if (context.isAiming)
            {
                WeaponPlacementService.FlushBonuses();
            }
        }
    }
}
