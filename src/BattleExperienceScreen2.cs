/*
 * Drives a full-screen battle experience screen through its load, show and close phases. When the
 * framework finishes initializing, it builds an XpStatsProvider, binds it to the view and starts a
 * coroutine. The coroutine fetches clan info, waits for the XP stats, then flags the screen ready.
 * Showing the screen starts a per-frame wait for a key press once the show animation ends. That
 * key press sends a request that closes the screen on success or offers retry or close on failure.
 * The view, routines and load flags are shared by these paths.
 */
using Mothership.GUI;
using System;
using System.Collections;
using System.Diagnostics;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;

internal sealed class BattleExperienceScreen2 : IHudState, IWaitForFrameworkInitialization, Svelto.ES.Legacy.IComponent
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GuiScreenService navigator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BattleExperienceBinder viewBinder;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PremiumTimer userData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ServiceContext clanServices;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LoadingScreenController loadingOverlay;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Svelto.ServiceLayer.IServiceRequestFactory serviceRequests;
    private Mothership.GUI.BattleExperienceView view;
    private bool isDataLoaded;
    private bool isClanInfoLoaded;
    private XpStatsProvider xpStats;
    /// <summary>
    /// Both routines are allocated once and reused; each start swaps in a fresh enumerator with
    /// SetEnumerator instead of allocating a new routine.
    /// </summary>
    private Svelto.Tasks.ITaskRoutine hideRoutine = TaskRunner.Instance.AllocateNewTaskRoutine();
    private Svelto.Tasks.ITaskRoutine anyKeyRoutine = TaskRunner.Instance.AllocateNewTaskRoutine();

    [Inject]
    internal GuiScreenService Navigator
    {
        private get
        {
            return this.navigator;
        }
        set
        {
            this.navigator = value;
        }
    }

    [Inject]
    internal BattleExperienceBinder ViewBinder
    {
        private get
        {
            return this.viewBinder;
        }
        set
        {
            this.viewBinder = value;
        }
    }

    [Inject]
    internal PremiumTimer UserData
    {
        private get
        {
            return this.userData;
        }
        set
        {
            this.userData = value;
        }
    }

    [Inject]
    internal ServiceContext ClanServices
    {
        private get
        {
            return this.clanServices;
        }
        set
        {
            this.clanServices = value;
        }
    }

    [Inject]
    internal LoadingScreenController LoadingOverlay
    {
        private get
        {
            return this.loadingOverlay;
        }
        set
        {
            this.loadingOverlay = value;
        }
    }

    [Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return this.serviceRequests;
        }
        set
        {
            this.serviceRequests = value;
        }
    }

    /// <summary>
    /// Only the first HUD layer stays visible, the top bar is moved off screen and keyboard
    /// shortcuts are disabled while this screen is up.
    /// </summary>
    public bool IsThirdHudVisible() => false;

    public bool IsSecondHudVisible() => false;

    public bool IsFirstHudVisible() => true;

    public GuiScreens GetGuiScreen() => GuiScreens.BattleExperienceScreen;

    public TopBarStyle GetTopBarStyle() => TopBarStyle.OffScreen;

    public ShortCutMode GetShortCutMode() => ShortCutMode.NoKeyboardInputAllowed;

    public ScreenLayer GetScreenLayer() => ScreenLayer.FullScreen;

    public void SetOwner(bool a)
    {
    }

    public bool IsSynced()
    {
        // Comparing through UnityEngine.Object makes a destroyed view count as null, so this is
        // false both before SetView and after the view object is destroyed or deactivated.
        return (UnityEngine.Object) this.view != (UnityEngine.Object) null && this.view.gameObject.activeSelf;
    }

    public ScreenResult GetSyncState()
    {
        // The view is activated before the routine starts because the any-key loop runs only while
        // IsSynced is true; started on an inactive view, it would end at once.
        this.view.gameObject.SetActive(true);
        this.view.PlayShowAnimation();
        this.view.BroadcastDownMessage(default (BattleExperienceShownMessage));
        this.anyKeyRoutine.SetEnumerator(this.CreateAnyKeyWaitEnumerator()).Start((Action<Svelto.Tasks.PausableTaskException>) null, (Action) null);
        return default (ScreenResult);
    }

    public bool IsOwner()
    {
        // Hiding deactivates the view, which also ends a running any-key loop on its next check;
        // it always reports true.
        this.view.gameObject.SetActive(false);
        return true;
    }

    private IEnumerator CreateAnyKeyWaitEnumerator()
    {
        while (this.IsSynced())
        {
            // Keys pressed during the show animation are ignored, so the screen cannot be
            // dismissed before it has finished appearing; only the first qualifying press triggers
            // RetryLoad.
            if (!this.view.IsAnimationPlaying() && UnityEngine.Input.anyKeyDown)
            {
                this.RetryLoad();
                break;
            }
            yield return null;
        }
    }

    public void SetView(Mothership.GUI.BattleExperienceView a)
    {
        this.view = a;
    }

    /// <summary>
    /// Exactly one of the two object groups is active afterwards: shownWithClan follows the flag
    /// and shownWithoutClan gets its inverse.
    /// </summary>
    private void SetClanVisibility(bool a)
    {
        for (int index = 0; index < this.view.shownWithClan.Length; ++index)
            this.view.shownWithClan[index].SetActive(a);
        for (int index = 0; index < this.view.shownWithoutClan.Length; ++index)
            this.view.shownWithoutClan[index].SetActive(!a);
    }

    public bool IsReadyToDisplay()
    {
        // All three conditions must hold: stats loaded, the premium timer ready and the clan
        // request finished, whether it succeeded or not.
        if (this.isDataLoaded && this.UserData.IsReady())
            return this.isClanInfoLoaded;
        else
            return false;
    }

    /// <summary>
    /// True only when the provider's value at index 0 is above zero.
    /// </summary>
    public bool HasClanMembers() => this.xpStats.GetBooleanValue(0) > 0;

    public void OnFrameworkInitialized()
    {
        this.Initialize();
    }

    /// <summary>
    /// SetView must have been called first, since the view is passed to the binder here and used
    /// throughout the load coroutine.
    /// </summary>
    private void Initialize()
    {
        this.xpStats = new XpStatsProvider(this.ClanServices, this.ServiceRequests);
        this.ViewBinder.PopulateExperienceView(this.view, this.xpStats);
        TaskRunner.Instance.Run(this.CreateClanLoadEnumerator());
    }

    public IEnumerator CreateClanLoadEnumerator()
    {
        this.LoadingOverlay.Show(StringLookup.Lookup(1458711598), false);
        ClanInfoRequest request = this.ClanServices.Create<ClanInfoRequest>();
        TaskService<SocialServiceLayer.ClanInfo> service = new TaskService<SocialServiceLayer.ClanInfo>(request);
        // The wait sequence gets the show and hide loading callbacks, so the overlay can be
        // toggled while the request is pending.
        yield return new TaskWaitSequence(service, new Action(this.ShowLoading), new Action(this.HideLoading)).GetEnumerator();
        if (service.succeeded)
        {
            SocialServiceLayer.ClanInfo clanInfo = service.result;
            // A successful answer with no clan data still counts as success; it shows the
            // without-clan group.
            this.SetClanVisibility(clanInfo != null);
            this.isClanInfoLoaded = true;
            Utility.Console.Log(StringLookup.Lookup(1458711646));
        }
        else
        {
            this.SetClanVisibility(false);
            // The flag is set on failure too, so a failed clan request falls back to the
            // without-clan layout and does not block IsReadyToDisplay.
            this.isClanInfoLoaded = true;
            Utility.Console.LogError(StringLookup.Lookup(1458712492));
        }
        // The league bonus element is shown only in the normal game mode and hidden in every other
        // mode.
        bool isNormalMode = WorldSwitchController.GetGameMode() == GameModeType.Normal;
        this.view.SetLeagueBonusActive(isNormalMode);
        // Premium state and the refresh broadcast wait for the stats provider to finish, so bound
        // components read loaded values.
        yield return this.xpStats.GetEnumerator();
        this.xpStats.SetPremiumUnlocked(this.UserData.IsPremium());
        this.view.BroadcastDownMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.RefreshData, StringLookup.Lookup(1458712568), string.Empty));
        this.isDataLoaded = true;
        this.LoadingOverlay.Hide(StringLookup.Lookup(1458711598));
    }

    private void ShowLoading()
    {
        this.LoadingOverlay.Show(StringLookup.Lookup(1458711598), false);
    }

    private void HideLoading()
    {
        this.LoadingOverlay.Hide(StringLookup.Lookup(1458711598));
    }

    /// <summary>
    /// Sends a request keyed by the current username. On success it hides the overlay, logs the
    /// boolean answer and closes the screen; on failure it goes to OnRetryFailed.
    /// </summary>
    internal void RetryLoad()
    {
        IRequestTag query = this.ClanServices.Create<IRequestTag>();
        query.Inject(Authentication.User.Instance().Username);
        query.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<bool>((Action<bool>) ((bool a) =>
        {
            this.LoadingOverlay.Hide(StringLookup.Lookup(1458711598));
            Utility.Console.Log(StringLookup.Lookup(1458712549) + a.ToString());
            this.CloseScreen();
        }), new Action<Svelto.ServiceLayer.ServiceBehaviour>(this.OnRetryFailed)));
        query.Execute();
        // The overlay is shown after Execute, so it covers the wait for the asynchronous answer.
        this.LoadingOverlay.Show(StringLookup.Lookup(1458711598), false);
    }

    private void OnRetryFailed(Svelto.ServiceLayer.ServiceBehaviour a)
    {
        this.LoadingOverlay.Hide(StringLookup.Lookup(1458711598));
        // The dialog shows the service's error title and body with two localized buttons: one
        // calls RetryLoad again and the other calls CloseScreen.
        DialogOptions data = new DialogOptions(a.errorTitle, a.errorBody, Localization.Get(StringLookup.Lookup(1458751941), true), Localization.Get(StringLookup.Lookup(1458747609), true), new Action(this.RetryLoad), new Action(this.CloseScreen));
        ErrorReporter.pdg(data, null, true);
    }

    private void CloseScreen()
    {
        this.view.PlayHideAnimation();
        // Navigation waits for the hide animation to finish before the current screen is removed,
        // so the animation is not cut off.
        this.hideRoutine.SetEnumerator(this.CreateAnimationWaitEnumerator((Action) (() => this.Navigator.HideCurrentScreen(true)))).Start((Action<Svelto.Tasks.PausableTaskException>) null, (Action) null);
    }

    private IEnumerator CreateAnimationWaitEnumerator(Action a)
    {
        // Polls once per frame; if no animation is playing, the action runs on the first step.
        while (this.view.IsAnimationPlaying())
            yield return null;
        a();
    }
}
