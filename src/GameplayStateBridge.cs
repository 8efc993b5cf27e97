using Achievements;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Links world-switch, targeting and player-load notifications to weapon placement for the life of
/// the framework.
/// </summary>
internal sealed class GameplayStateBridge : WeaponsStartup, IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
    public override void OnDependenciesInjected()
    {
        WorldSwitchNotifier.__n3ed1f195c66297a006fe7b0f(this.OnWorldSwitch);

        MatchStateNotifier.pjr(this.OnTargetingChanged);

        PlayerStateNotifier.yup(this.OnPlayerLoaded);
    }

    /// <summary>
    /// Unsubscribes the same handlers registered at injection so none outlive the framework.
    /// </summary>
    public override void OnFrameworkDestroyed()
    {
        WorldSwitchNotifier.__n609a7b1e07ab8b165b2a091e(this.OnWorldSwitch);

        MatchStateNotifier.pjs(this.OnTargetingChanged);

        PlayerStateNotifier.yuq(this.OnPlayerLoaded);
    }

    private void OnWorldSwitch(WorldSwitchMode mode)
    {
        WorldSwitchNotifier.__n0c9f0dcdd37eec571a0464fc().Add(this.WaitUntilSimulationReady());
    }

    private void OnPlayerLoaded(LoadRequest request)
    {
        if (TeamRelations.adam(Simulation.Hardware.Weapons.TargetType.Player, request.Id))
        {
            WeaponPlacementService.gpz();
        }
    }

    private void OnTargetingChanged(TargetingContext context)
    {
        // Placement only reacts to obstructed targeting, and the aiming call only follows the
        // obstructed one.
        if (context.isObstructed)
        {
            WeaponPlacementService.gqa(context.sourceId, context.hitCandidates);

            if (context.isAiming)
            {
                WeaponPlacementService.gqb();
            }
        }
    }
}
