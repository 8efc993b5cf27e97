/*
 * Runs a battle join request as a coroutine and acts on its outcome. Execute hands JoinBattle to
 * TaskRunner. JoinBattle shows the loading screen, creates a BattleRequest through the injected
 * factory, clears its cache and waits on it through a TaskService wrapped in a TaskWaitSequence.
 * After the wait, the loading screen is hidden and the JoinResult decides the next step: success
 * sets a game mode and shows the countdown screen, and the listed failures show an error dialog.
 */
using System.Collections;
using Svelto.IoC;

sealed class JoinBattleCommand : Svelto.Command.ICommand
{
    [Inject] internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory { private get; set; }

    [Inject] internal CustomGameScreenPresenter PlayerData { get; private set; }
    [Inject] internal LoadingScreenController LoadingScreen { get; private set; }
    [Inject] internal GameModeController GameModes { private get; set; }
    [Inject] internal ScreenNavigator Screens { private get; set; }

    /// <summary>
    /// Returns at once because the join work runs later as a TaskRunner coroutine, so callers
    /// cannot assume the result has been handled when Execute returns.
    /// </summary>
    public void Execute()
    {
        TaskRunner.Instance.Run(JoinBattle);
    }

    IEnumerator JoinBattle()
    {
        LoadingScreen.Show(StringLookup.Lookup(1458722510), false);

        var request = RequestFactory.Create<BattleRequest>();

        request.ClearCache();

        var taskService = new TaskService<JoinResult>(request);

        // The callbacks passed to the sequence show and hide the same loading text used above.
        yield return new TaskWaitSequence(taskService,
            () => LoadingScreen.Show(StringLookup.Lookup(1458722510), false),
            () => LoadingScreen.Hide(StringLookup.Lookup(1458722510))).GetEnumerator();

        // Hides the screen again after the wait, whichever callback ran last, so it is down before
        // any result is handled.
        LoadingScreen.Hide(StringLookup.Lookup(1458722510));

        // JoinResult values not listed here fall through with no screen change and no dialog.
        switch (taskService.result)
        {
            case JoinResult.Success:
                GameModes.SetMode(new GameModeKey(GameModeType.Normal, false, false, true));
                Screens.ShowScreen(GuiScreens.BattleCountdown);
                break;
            // Both error codes share one path: log with the current username, show a dialog, then
            // close the current screen. The other failures leave the screen open.
            case JoinResult.undefinedError:
            case JoinResult.ServerError:
                Logger.LogError(StringLookup.Lookup(1458722354), string.Concat(StringLookup.Lookup(1458722312), Authentication.User.Instance().Username),
                    null, null);

                ErrorReporter.pdg(new DialogOptions(
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458723261)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);

                Screens.HideCurrentScreen(true);
                break;
            case JoinResult.EmpityReferee:
                ErrorReporter.pdg(new DialogOptions(
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458723221)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
                break;
            case JoinResult.WhileMatch:
                ErrorReporter.pdg(new DialogOptions(
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458723288)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
                break;
            case JoinResult.SumitedInvalidTeam:
                ErrorReporter.pdg(new DialogOptions(
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458723104)),
                    StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
                break;
        }
    }
}
