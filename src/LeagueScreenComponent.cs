/*
 * Drives the league HUD screen. The HUD-state getters return fixed layout choices, and RunLoad
 * returns a two-step enumerator that fetches league and Elo data together and pushes them into the
 * LeagueScreen. Step 0 shows the overlay and yields a ParallelTaskCollection holding one
 * TaskWaitSequence per request. Step 1 hides the overlay and applies the data only if both tasks
 * succeeded. SetScreen must run before the sync methods or a successful load, since all of them
 * dereference the screen.
 */
using Services.Web.Photon;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.Tasks;
using Mothership;

internal sealed class LeagueScreenComponent : IHudState, Svelto.ES.Legacy.IComponent
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ScreenNavigator leagueData;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LoadingScreenController loadingOverlay;

    /// <summary>
    /// Assigned only by SetScreen and null until then.
    /// </summary>
    private LeagueScreen screen;


    [Inject]
    public ScreenNavigator LeagueData
    {
        private get
        {
            return leagueData;
        }

        set
        {
            leagueData = value;
        }
    }

    [Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    {
        private get
        {
            return requestFactory;
        }

        set
        {
            requestFactory = value;
        }
    }

    [Inject]
    internal LoadingScreenController LoadingOverlay
    {
        private get
        {
            return loadingOverlay;
        }

        set
        {
            loadingOverlay = value;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsThirdHudVisible()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.LeagueScreen;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ScreenLayer GetScreenLayer()
    {
        // Returns 0 converted to ScreenLayer.
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsFirstHudVisible()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSecondHudVisible()
    {
        return false;
    }

    public void SetOwner(bool value)
    {
    }

    public bool IsSynced()
    {
        return screen.IsActive();
    }

    /// <summary>
    /// Shows the screen as a side effect, then returns 0 as the result.
    /// </summary>
    public ScreenResult GetSyncState()
    {
        screen.Show();

        return 0;
    }

    /// <summary>
    /// Hides the screen as a side effect and returns true in every case.
    /// </summary>
    public bool IsOwner()
    {
        screen.Hide();

        return true;
    }

    [System.Diagnostics.DebuggerHidden]
    public System.Collections.IEnumerator RunLoad()
    {
        LeagueLoadRoutine routine = new LeagueLoadRoutine();

        routine.Owner = this;

        return routine;
    }

    public void SetScreen(LeagueScreen leagueScreen)
    {
        screen = leagueScreen;
    }

    /// <summary>
    /// Passes the entry's kills to SetLeague, deaths to SetStars and alive state to SetHasPlayed.
    /// Then it takes the rating of the first key enumerated. An empty dictionary leaves the ELO
    /// rating unchanged.
    /// </summary>
    private void ApplyLeagueData(ScoreEntry entry, Dictionary<string, double> ratings)
    {
        screen.SetLeague(entry.GetKills());
        screen.SetStars(entry.GetDeaths());
        screen.SetHasPlayed(entry.GetIsAlive());

        System.Collections.IEnumerator enumerator = ratings.Keys.GetEnumerator();

        // Only the first key is used. For example, with one entry mapping a key to 1500.0,
        // SetELORating receives 1500.0.
        if (enumerator.MoveNext())
        {
            string s = (string)enumerator.Current;
            screen.SetELORating(ratings[s]);
        }
    }

    /// <summary>
    /// State 0 builds both requests and yields, state 1 finishes, and -1 means ended. Reset is not
    /// supported, so a reload needs a new RunLoad.
    /// </summary>
    private sealed class LeagueLoadRoutine : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object>
    {
        internal Svelto.Tasks.ParallelTaskCollection Tasks;

        internal LeagueRequest Request;

        internal TaskService<ScoreEntry> LeagueTask;

        internal EloRequest EloRequest;

        internal TaskService<Services.Web.Photon.PlayersElo> EloTask;

        internal LeagueScreenComponent Owner;

        internal object CurrentValue;

        internal bool Disposed;

        internal int State;

        [System.Diagnostics.DebuggerHidden]
        public LeagueLoadRoutine()
        {
        }

        public bool MoveNext()
        {
            var state = (uint)State;

            // Marks the routine ended before running a step, so only a step that yields moves it
            // on.
            State = -1;

            switch (state)
            {
                case 0:
                    Tasks = new ParallelTaskCollection();

                    Request = Owner.RequestFactory.Create<LeagueRequest>();

                    LeagueTask = new TaskService<ScoreEntry>(Request);

                    EloRequest = Owner.RequestFactory.Create<EloRequest>();

                    EloRequest.Inject(new string[0]);

                    EloTask = new TaskService<PlayersElo>(EloRequest);

                    // This show is paired with the hide in step 1. The sequence callbacks show and
                    // hide the same lookup key while the tasks wait.
                    Owner.LoadingOverlay.Show(StringLookup.Lookup(1458718314), false);

                    // Both sequences are added before anything is yielded, so the collection
                    // advances the league and Elo requests together.
                    Tasks.Add(new TaskWaitSequence(LeagueTask, new System.Action(this.ShowLoading), new System.Action(this.HideLoading)).GetEnumerator());

                    Tasks.Add(new TaskWaitSequence(EloTask, new System.Action(this.ShowEloLoading), new System.Action(this.HideEloLoading)).GetEnumerator());

                    // Yields the collection itself, so the runner works through both sequences
                    // before calling MoveNext again.
                    CurrentValue = Tasks;

                    // Disposal during the step keeps State at -1, so the apply step never runs.
                    if (!Disposed)
                    {
                        State = 1;
                    }

                    break;
                case 1:
                    Owner.LoadingOverlay.Hide(StringLookup.Lookup(1458718314));

                    // If either request failed, nothing is applied and the screen keeps its
                    // earlier values. The overlay is hidden either way.
                    if (LeagueTask.succeeded && EloTask.succeeded)
                    {
                        // The Ranked dictionary of the Elo result supplies the ratings.
                        Owner.ApplyLeagueData(LeagueTask.result, EloTask.result.Ranked);
                    }

                    State = -1;

                    return false;
                default:
                    return false;
            }

            return true;
        }

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return CurrentValue;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return CurrentValue;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public void Dispose()
        {
            Disposed = true;

            State = -1;
        }

        [System.Diagnostics.DebuggerHidden]
        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        internal void ShowLoading()
        {
            Owner.LoadingOverlay.Show(StringLookup.Lookup(1458718314), false);
        }

        internal void HideLoading()
        {
            Owner.LoadingOverlay.Hide(StringLookup.Lookup(1458718314));
        }

        /// <summary>
        /// The Elo callbacks use the same lookup key as the league callbacks, so both waits act on
        /// one overlay entry.
        /// </summary>
        internal void ShowEloLoading()
        {
            Owner.LoadingOverlay.Show(StringLookup.Lookup(1458718314), false);
        }

        internal void HideEloLoading()
        {
            Owner.LoadingOverlay.Hide(StringLookup.Lookup(1458718314));
        }
    }
}
