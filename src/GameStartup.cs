/*
 * Runs the one-time startup of the hub as a coroutine once the IoC framework is ready. Each
 * service is loaded in turn and each result popup is shown in turn, and every step is awaited
 * before the next starts. A full-opacity loading screen covers this work while keyboard shortcuts
 * are blocked. An optional Steam bundle check can reload the world and set a success flag, which
 * later decides whether an input prompt appears. StartupState.IsFirstLoad limits the loading
 * analytics to the first run and is cleared near the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Steamworks;
using Mothership;

using Svelto.Factories;
using Svelto.Context;
using Svelto.Tasks;
using Svelto.IoC;
using Svelto.ServiceLayer;


/// <summary>
/// Every [Inject] property must be filled by the container before OnFrameworkInitialized runs,
/// because StartupSequence reads them without null checks.
/// </summary>
internal class GameStartup : IWaitForFrameworkInitialization
{
    [Svelto.IoC.Inject] internal CrateScreenPresenter LoadProgress { private get; set; }
    [Svelto.IoC.Inject] protected LoadingScreenController LoadingScreen { get; set; }
    [Svelto.IoC.Inject] internal InventoryLoader ProfileData { private get; set; }
    [Svelto.IoC.Inject] internal LeagueRewardsComponent Connection { private get; set; }
    [Svelto.IoC.Inject] internal EnterPlanetController Clock { private get; set; }
    [Svelto.IoC.Inject] protected GarageMediator Transitions { get; set; }
    [Svelto.IoC.Inject] internal IModeSwitcher Account { private get; set; }
    [Svelto.IoC.Inject] protected ScreenNavigator Gui { get; set; }
    [Svelto.IoC.Inject] protected CountdownDialog Hud { get; set; }
    [Svelto.IoC.Inject] internal Input2 Input { private get; set; }
    [Svelto.IoC.Inject] internal PopupPresenter Scores { private get; set; }
    [Svelto.IoC.Inject] internal BundleAwardScreen AwardPopup { private get; set; }
    [Svelto.IoC.Inject] internal ReviewRequestPresenter Rewards { private get; set; }
    [Svelto.IoC.Inject] internal LeagueScreenComponent MatchmakingService { private get; set; }
    [Svelto.IoC.Inject] internal LeagueWidgetPresenter Social { private get; set; }
    [Svelto.IoC.Inject] internal IServiceRequestFactory ServiceRequests { private get; set; }
    [Svelto.IoC.Inject] internal ITimestampListener ServerTime { private get; set; }
    [Svelto.IoC.Inject] internal PurchaseSynchronizer Music { private get; set; }
    [Svelto.IoC.Inject] internal ClanScreenPresenter Items { private get; set; }
    [Svelto.IoC.Inject] internal FriendScreenMediator Camera { private get; set; }
    [Svelto.IoC.Inject] protected PremiumTimer LobbyMap { get; set; }
    [Svelto.IoC.Inject] internal AppConfig Levels { private get; set; }
    [Svelto.IoC.Inject] protected ICubeForgeService Profile { get; set; }
    [Svelto.IoC.Inject] protected ICubeValueProvider Tutorial { get; set; }
    [Svelto.IoC.Inject] internal WorldSwitchNotifier WorldSwitch { private get; set; }
    [Svelto.IoC.Inject] internal GameStartupTask Bundles { private get; set; }
    [Svelto.IoC.Inject] internal ClanSeasonRewardPresenter ClanSeasons { private get; set; }
    [Svelto.IoC.Inject] internal BattleExperienceScreen2 BattleXp { private get; set; }
    [Svelto.IoC.Inject] internal LevelProgressAnimator BundleStock { private get; set; }
    [Svelto.IoC.Inject] internal BrawlLockController DailyBonus { get; set; }
    [Svelto.IoC.Inject] internal BrawlDetailsPresenter2 Events { get; set; }
    [Svelto.IoC.Inject] internal WorldSwitchController Notifications { private get; set; }
    [Svelto.IoC.Inject] internal StartupCommand Rankings { get; set; }
    [Svelto.IoC.Inject] internal InitialLoginAnalytics InitialLogin { get; set; }
    [Svelto.IoC.Inject] internal CustomGameScreenPresenter Store { get; set; }
    [Svelto.IoC.Inject] internal CustomGamePartyPresenter Leaderboards { get; set; }
    [Svelto.IoC.Inject] internal SocialChatPresenter Friends { private get; set; }
    [Svelto.IoC.Inject] internal Stats Stats { get; set; }
    [Svelto.IoC.Inject] internal Ads Ads { get; set; }
    [Svelto.IoC.Inject] internal CpuPowerGaugePresenter PrefsMigration { get; set; }
    [Svelto.IoC.Inject] internal SpeedViewController Offline { get; set; }
    [Svelto.IoC.Inject] private RobotLoader Robots { get; set; }
    [Svelto.IoC.Inject] internal TauntsMothershipController Taunts { get; set; }
    [Svelto.IoC.Inject] internal BrawlService Profiles { get; set; }
    [Svelto.IoC.Inject] internal PrebuiltRobotPanel Config { get; set; }
    [Svelto.IoC.Inject] public IGameObjectFactory Prefabs { private get; set; }

    /// <summary>
    /// Set only at the end of WaitForWorldLoad, so it stays false unless the bundle check ran and
    /// reached a world reload.
    /// </summary>
    bool m_initialised_successful = false;

    public void OnFrameworkInitialized()
    {
        // Hands the sequence to the shared TaskRunner instead of running it inline, so the caller
        // returns at once and the work is spread over frames.
        TaskRunner.Instance.Run(StartupSequence);
    }

    /// <summary>
    /// Keeping this order matters: later steps such as the garage edit wait and the reward popups
    /// expect the earlier loaders to have finished.
    /// </summary>
    protected virtual IEnumerator StartupSequence()
    {
        // Startup work begins only after the current frame has finished.
        yield return new WaitForEndOfFrame();

        // IsFirstLoad is read through the StartupState type, so it outlives this instance, and a
        // later run of this sequence skips these events.
        if (StartupState.IsFirstLoad)
        {
            AnalyticsEvents.SendGameLoading(StringLookup.Lookup(1458717184));
            InitialLogin.SendLoggedInEvents();
        }

        Notifications.SetLoadingMessage(null);
        Gui.ShowScreen(GuiScreens.Garage);
        // The switch that loaded the hub ends here: the mode that it targeted becomes current, and
        // its listeners take their starting state from it (the last screen, the props).
        Notifications.ApplyModeSwitch();
        // Keyboard shortcuts stay blocked until the final activation block restores AllShortCuts.
        Gui.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        // Full opacity is kept for the whole load and is only released after the last
        // HideLoadingScreen below.
        LoadingScreen.SetForceFullOpacity(true);
        ShowLoadingScreen();

        yield return Profiles.LoadStats();

        yield return LobbyMap.RunStartupSequence();

        yield return ClanSeasons.LoadDataRoutine();

        // The three enumerators run one after another in the order added, and the collection is
        // yielded as a single step.
        SerialTaskCollection serialInitTask = new SerialTaskCollection(2);
        serialInitTask.Add(Profile.GetCubeEnumerator());
        serialInitTask.Add(MatchmakingService.RunLoad());
        serialInitTask.Add(Social.CreateLeagueEnumerator());

        yield return serialInitTask;

        yield return Items.LoadClanRoutine();

        yield return ProfileData.RunLoad();

        yield return Clock.LoadGameModesRoutine();

        yield return Rankings.CheckConnection();

        yield return BattleXp.CreateClanLoadEnumerator();

        // Polls once per frame until the cube value provider reports it has loaded, with no
        // timeout.
        while (!Tutorial.IsLoaded())
        {
            yield return null;
        }

        Utility.Console.Log(StringLookup.Lookup(1458717284));

        yield return LoadingCoroutines.LoadLanguageCoroutine(ServiceRequests, LoadingScreen);

        yield return DailyBonus.SetupRoutine();

        yield return Events.StartupRoutine();

        yield return Rewards.RunRequestRoutine();

        yield return BundleStock.LoadLevelThresholds();

        yield return Connection.SetupRoutine();

        yield return Store.JoinSessionCoroutine();

        yield return Leaderboards.SyncPartyState();

        yield return Friends.RunStartup();

        yield return Taunts.Initialise();

        yield return Config.LoadRobotsRoutine();

        // The loading screen is lifted here so that the crate fetch, the purchase sync and any
        // bundle or reward popups can be seen. It is shown again before the profile sync.
        HideLoadingScreen();

        yield return LoadProgress.FetchCratesCoroutine();

        yield return Music.SyncLoop();

        // ShowBundleAwards reads SteamUser.GetSteamID, so it is only attempted when Steam reports
        // it is ready.
        if (SteamInitializer.GetInstance().IsSteamReady())
        {
            yield return ShowBundleAwards();
        }

        if (StartupState.IsFirstLoad)
        {
            AnalyticsEvents.SendGameLoading(StringLookup.Lookup(1458718136));
        }

        yield return ShowPostBattleRewards();

        if (StartupState.IsFirstLoad)
        {
            AnalyticsEvents.SendGameLoading(StringLookup.Lookup(1458718119));
        }

        ShowLoadingScreen();

        yield return ProfileSyncSequence();

        // Marks the garage busy, waits for it to be ready, starts editing, then waits out any
        // transition before clearing busy, so the garage is settled before the GUI is handed back.
        Transitions.SetBusy(true);
        Utility.Console.LogWarning(StringLookup.Lookup(1458718080));

        while (!Transitions.IsReady())
        {
            yield return null;
        }

        Transitions.BeginEditing();
        Utility.Console.LogWarning(StringLookup.Lookup(1458718179));

        while (Transitions.IsTransitioning())
        {
            yield return null;
        }

        Transitions.SetBusy(false);

        // Runs the localization callback after the language load and the garage setup, so text
        // created during startup is refreshed.
        Localization.onLocalize.Invoke();

        HideLoadingScreen();
        LoadingScreen.SetForceFullOpacity(false);

        Utility.Console.LogWarning(StringLookup.Lookup(1458718012));

        Camera.Activate();
        Gui.SetShortCutMode(ShortCutMode.AllShortCuts);
        Hud.Activate();
        Gui.ShowLastScreen();
        Profiles.NotifyChanged();

        // The prompt is shown only in SimulationMP mode and only when no bundle-driven world
        // reload completed. Execution waits for as long as the prompt stays active.
        if (WorldSwitch.GetCurrentMode() == WorldSwitchMode.SimulationMP && !m_initialised_successful)
        {
            Input.ShowPrompt();
            Utility.Console.LogWarning(StringLookup.Lookup(1458717983));

            while (Input.IsPromptActive())
            {
                yield return null;
            }
        }

        if (StartupState.IsFirstLoad)
        {
            // Cleared before the final analytics event and the robot load, so a repeat of this
            // sequence sends none of the first-load events.
            StartupState.IsFirstLoad = false;
            AnalyticsEvents.SendGameLoading(StringLookup.Lookup(1458718056));
        }

        yield return Robots.LoadRobots();

        // Batch logging is switched on only after the whole startup has finished.
        Utility.Console.BatchLog = true;
        Utility.Console.Log(StringLookup.Lookup(1458718026));
    }

    /// <summary>
    /// The three resets run at once, before either routine yields, so the offline build and the
    /// stats load start from reset state.
    /// </summary>
    protected IEnumerator ProfileSyncSequence()
    {
        Ads.Reset();
        Stats.ResetStats();
        PrefsMigration.ResetCpuPower();

        yield return Offline.BuildRoutine();

        yield return Stats.LoadStatsRoutine();
    }

    /// <summary>
    /// Show and Hide pass the same lookup key, so each Hide clears the entry that the matching Show
    /// created.
    /// </summary>
    protected void ShowLoadingScreen()
    {
        LoadingScreen.Show(StringLookup.Lookup(1458718691), false);
    }

    protected void HideLoadingScreen()
    {
        LoadingScreen.Hide(StringLookup.Lookup(1458718691));
    }

    /// <summary>
    /// Shows each pending result screen in a fixed order and waits on each one before the next:
    /// clan season rewards, battle experience, crate, review popup, league result, then queued
    /// score popups.
    /// </summary>
    private IEnumerator ShowPostBattleRewards()
    {
        Utility.Console.Log(StringLookup.Lookup(1458717838));

        // After showing the screen, each of these blocks yields one frame at a time for as long as
        // its IsSynced check returns true.
        if (ClanSeasons.IsRewardClaimed())
        {
            Gui.ShowScreen(GuiScreens.ClanSeasonRewardScreen);

            while (ClanSeasons.IsSynced())
            {
                yield return null;
            }
        }

        if (BattleXp.HasClanMembers())
        {
            Gui.ShowScreen(GuiScreens.BattleExperienceScreen);

            while (BattleXp.IsSynced())
            {
                yield return null;
            }
        }

        if (LoadProgress.HasPendingCrate())
        {
            // Index 0 is passed to the crate screen.
            LoadProgress.ShowCrateScreen(0);
            Utility.Console.LogWarning(StringLookup.Lookup(1458717932));

            while (LoadProgress.IsSynced())
            {
                yield return null;
            }
        }

        Utility.Console.LogWarning(StringLookup.Lookup(1458717737));

        Rewards.ShowPopupIfReviewed();

        Utility.Console.LogWarning(StringLookup.Lookup(1458717696));

        while (Rewards.IsVisible())
        {
            yield return null;
        }

        Connection.ShowLeagueResult();

        Utility.Console.LogWarning(StringLookup.Lookup(1458717772));

        while (Connection.IsSynced())
        {
            yield return null;
        }

        // ShowNextPopup is called again after each popup becomes idle, so the loop runs once per
        // popup until it returns false. If it returns false at once, nothing is shown.
        while (Scores.ShowNextPopup())
        {
            Utility.Console.LogWarning(StringLookup.Lookup(1458718600));

            while (!Scores.IsIdle())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Refreshes premium status, the server timestamp, the level config and the garage in that
    /// order. Each callback-based step is turned into a wait by a local flag that the callback
    /// sets.
    /// </summary>
    private IEnumerator WaitForWorldLoad()
    {
        ShowLoadingScreen();

        LobbyMap.RefreshPremiumStatus(true);

        bool loaded = false;
        // The lambda only flips the captured flag. The timestamp value it receives is not used
        // here.
        ServerTime.RefreshTimestamp(timestamp => loaded = true);

        while (!loaded)
        {
            yield return null;
        }

        bool ready = false;
        Levels.Reload(() => ready = true);

        while (!ready)
        {
            yield return null;
        }

        yield return Transitions.ReloadRoutineFactory();

        HideLoadingScreen();

        // Reached only after all three reloads complete, and this line is the only place the flag
        // becomes true.
        m_initialised_successful = true;
    }

    /// <summary>
    /// Fetches the Steam profile, reports each returned stat to analytics and lists them in an
    /// award popup. It then reloads the world when the popup was submitted, or when the profile has
    /// keys but no stats.
    /// </summary>
    private IEnumerator ShowBundleAwards()
    {
        ShowLoadingScreen();

        string steamId = SteamUser.GetSteamID().ToString();
        ProfileRequest loadRequest = ServiceRequests.Create<ProfileRequest, string>(steamId);
        TaskService<SteamProfile> taskService = new TaskService<SteamProfile>(loadRequest);

        yield return taskService;

        // On a failed request the loading screen is hidden and an error is logged. Returning early
        // skips WaitForWorldLoad, so m_initialised_successful stays false.
        if (!taskService.succeeded)
        {
            HideLoadingScreen();
            Utility.Console.LogError(StringLookup.Lookup(1458717877));

            yield break;
        }

        SteamProfile profile = taskService.result;

        Dictionary<string, object> statDifferences = profile.GetValues();

        StringBuilder unlockLog = new StringBuilder();

        // Each stat adds its name as one line and sends one analytics event with its value
        // converted to float. For example, two entries give a log of two lines and two events.
        foreach (KeyValuePair<string, object> stat in statDifferences)
        {
            string statName = stat.Key.ToString();
            float newValue = Convert.ToSingle(stat.Value);

            unlockLog.AppendLine(statName);

            AnalyticsEvents.SendSteamBundlePurchased(statName, newValue);
        }

        HideLoadingScreen();

        // An empty log means GetValues returned no entries, so the popup is skipped.
        if (unlockLog.Length > 0)
        {
            AwardPopup.ShowBundles(unlockLog.ToString());
            Gui.ShowScreen(GuiScreens.BundleAwardDialog);

            bool submitted = false;

            // The handler closes the dialog and records the submit so the code after the wait can
            // tell a submit apart from other ways the wait ends.
            var submitHandler = new EventDelegate(delegate()
            {
                Gui.HideCurrentScreen(true);
                submitted = true;
            });

            AwardPopup.Dialog.Submit.onClick.Add(submitHandler);

            while (AwardPopup.IsSynced())
            {
                yield return null;
            }

            // Removing the handler after the wait keeps a later run from adding a second copy to
            // the same button.
            AwardPopup.Dialog.Submit.onClick.Remove(submitHandler);

            if (submitted)
            {
                // The metadata startup routine is given a no-op callback, and the world reload
                // follows only after it finishes.
                yield return Bundles.CreateStartupRoutine(profile.GetMetadata(), () => { });

                yield return WaitForWorldLoad();
            }
        }
        else if (profile.GetKeys().Length > 0)
        {
            // With no stats to award but keys present, the world is reloaded without showing the
            // popup.
            yield return WaitForWorldLoad();
        }
    }
}
