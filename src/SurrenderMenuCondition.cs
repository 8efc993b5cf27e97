/*
 * Pause-menu presenter that gates surrender on a cooldown. It uses members inherited from
 * PauseMenuPresenterBase. GetSyncState fails only when test mode is on and the cooldown tracker
 * holds the local player. In that case it shows the cooldown screen that matches whether
 * WorldSwitchController reports online, and it succeeds otherwise.
 */
using Simulation;
using Simulation.Hardware.Weapons;

internal sealed class SurrenderMenuCondition : PauseMenuPresenterBase
{
    public SurrenderMenuCondition(WeaponObservable module) : base(module)
    {
    }

    public override void ShowCooldown()
    {
        if (WorldSwitchController.IsOnline())
        {
            // Only activates one of the two objects and never deactivates the other.
            pauseMenuWidget.SurrenderCoolDownNormalRankedModeObject.SetActive(true);
        }
        else
        {
            pauseMenuWidget.SurrenderCoolDownNormalModeObject.SetActive(true);
        }
    }

    public override ScreenResult GetSyncState()
    {
        if (surrenderSettings.IsTestMode() && cooldownTracker.HasTarget(TargetType.Player, playerInfo.GetLocalTargetId()))
        {
            if (WorldSwitchController.IsOnline())
            {
                pauseMenuWidget.Show(global::PauseMenuWidgetSimulation.PauseMenuScreen.SurrenterCooldownRanked);
            }
            else
            {
                pauseMenuWidget.Show(global::PauseMenuWidgetSimulation.PauseMenuScreen.SurrenderCooldown);
            }
            // Failed stops the caller from proceeding after the cooldown screen has been shown.
            return ScreenResult.Failed;
        }

        return ScreenResult.Succeeded;
    }
}
