using Simulation.Hardware.Weapons;

/// <summary>
/// Shows the surrender cooldown screen when surrender is enabled and the local player is still on
/// cooldown; otherwise it leaves the screen to other steps.
/// </summary>
sealed class SurrenderCooldownStep : PauseMenuPresenterBase
{
    public SurrenderCooldownStep(WeaponObservable observable) : base(observable)
    {
    }

    public override void ShowCooldown()
    {
        pauseMenuWidget.SurrenderCoolDownBasicModeObject.SetActive(true);
    }

    public override ScreenResult GetSyncState()
    {
        if (surrenderSettings.IsTestMode() && cooldownTracker.HasTarget(TargetType.Player, playerInfo.GetLocalTargetId()))
        {
            pauseMenuWidget.Show(PauseMenuWidgetSimulation.PauseMenuScreen.SurrenderCooldown);
            return ScreenResult.Handled;
        }

        return ScreenResult.NotHandled;
    }
}
