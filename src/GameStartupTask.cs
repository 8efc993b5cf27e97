/*
 * Runs a startup coroutine with these steps. It fetches crates. If a crate is pending, it shows
 * the crate screen and waits. If settings is non-empty, it shows rewards and waits. Finally it
 * turns shortcuts back on and calls the callback. RunStartup hands the routine to the task runner,
 * and CreateStartupRoutine can also be driven directly. The injected presenters must be set before
 * either call.
 */
using             Svelto.IoC;

using  System.Collections.Generic;
using 	           System;

sealed class GameStartupTask
{
    [Inject]
	public  ScreenNavigator StartupState { private get; set; }
	[Inject]
	public  CrateScreenPresenter ItemStore { private get; set; }
	[Inject]
	public  PromoCodeAwardPresenter  Messages { private get; set; }
	[Inject]
	public LoadingScreenController Screen{ private get; set; }
    /// <summary>
    /// Begins the level.
    /// </summary>
    /// <param name="settings">Settings.</param>
    public void RunStartup(System.Collections.Generic.Dictionary<string, object> settings, System.Action callback)
    {
        TaskRunner.Instance.Run(CreateStartupRoutine(settings, callback));
    }

    /// <summary>
    /// Begins the level.
    /// </summary>
    /// <param name="settings">Settings.</param>
    public System.Collections.IEnumerator CreateStartupRoutine(System.Collections.Generic.Dictionary<string, object> settings, System.Action callback)
    {
        yield return ItemStore.FetchCratesCoroutine();

        if (ItemStore.HasPendingCrate())
        {
            ItemStore.ShowCrateScreen(0);
            // Yields one frame per pass, so the routine stays here for as long as IsSynced returns
            // true.
            while (ItemStore.IsSynced())
            {
                yield return null;
            }
        }

        // An empty settings dictionary skips the rewards screen, but the wait below still runs.
        if (settings.Count > 0) 
        {
            Messages.ShowWithRewards(settings);
        }

        while (Messages.IsSynced()) 
        {
            yield return null;
        }

        StartupState.SetShortCutsDisabled(false);
        Utility.Console.Log("finish level started");
        // The callback is invoked unconditionally, so it must not be null.
        callback();

        yield break;
    }
}
