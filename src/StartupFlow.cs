/*
 * Decides whether the current build may proceed and, when it may not, tells the player why through
 * injected services. CheckStartup runs its checks in a fixed order and stops at the first failure,
 * showing a dialog and returning false. Two of those dialogs offer a Yes choice whose callback
 * removes the offending cubes. GetStartupState runs similar checks without any dialog and maps the
 * outcome to a StartupState value. All collaborators arrive through [Inject] properties, which
 * must be set before either method is called.
 */
using Svelto.IoC;

internal sealed class StartupFlow
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IVoxelGrid playerData;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeEventsSource messageService;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LoadingFlowController popupService;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeRotationNotifier screenService;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private VisibleCubeTracker cubeVisibility;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GarageMediator garageService;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private InfoDialogComponent alertService;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SessionTracker sessionService;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeRegistry2 clanService;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ActivableItemTracker connectionService;

    public StartupFlow()
    {
    }

    /// <summary>
    /// Yes handler of the junk warning: removes every cube ClanService reports as imported, reloads
    /// through PopupService with no callback, then refreshes ScreenService.
    /// </summary>
    private void ImplConfirm()
    {
        System.Collections.Generic.IList<CubeEntity> enumerable = this.ClanService.GetImportedCubes();
        this.Cancel(enumerable);
        this.PopupService.ReloadWithCallback(null);
        this.ScreenService.Refresh();
    }

    /// <summary>
    /// Yes handler of the sell warning: walks a snapshot of the hidden cubes rather than the
    /// tracker's set itself, removes each one, and only then empties the tracker's hidden set.
    /// </summary>
    private void SellConfirm()
    {
        // GetCubeSnapshot refills a list the tracker reuses, so this view stays valid only until
        // the next snapshot call.
        System.Collections.Generic.IList<CubeEntity> enumerable = this.CubeVisibility.GetCubeSnapshot();
        this.Cancel(enumerable);
        this.CubeVisibility.ClearHiddenCubes();
    }

    /// <summary>
    /// Shared by both confirm handlers; an empty list leaves everything unchanged.
    /// </summary>
    private void Cancel(System.Collections.Generic.IList<CubeEntity> cubes)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            this.MessageService.RemoveCube(cubes[i]);
        }
    }

    private void AlertSomeImported()
    {
        // Information-only dialog with a title and message and no callbacks; CheckStartup shows it
        // when the voxel grid is empty.
        DialogOptions popup = new DialogOptions(StringTableBase<StringTable>.Instance.GetString("NEED_RESTART_TO_FIX_DEFECTIVE_PAINTS"), StringTableBase<StringTable>.Instance.GetString("NEED_RESTART_TO_FIX_DEFECTIVE_PAINTS_DESCRIPTION"));
        this.AlertService.Show(popup);
    }

    private void AlertActionWillImplyJunk()
    {
        // Confirmation dialog: Yes runs ImplConfirm, while Not now passes a null callback, so
        // declining removes nothing.
        DialogOptions popup = new DialogOptions(StringTableBase<StringTable>.Instance.GetString("WARNING"), StringTableBase<StringTable>.Instance.GetString("JUNK_IMPLY_WARNING"), StringTableBase<StringTable>.Instance.GetString("YES"), StringTableBase<StringTable>.Instance.GetString("NOT_NOW"), new System.Action(this.ImplConfirm), null);
        this.AlertService.Show(popup);
    }

    private void AlertWarningImplyJunkAlreadyExisting()
    {
        DialogOptions popup = new DialogOptions(StringTableBase<StringTable>.Instance.GetString("WARNING"), StringTableBase<StringTable>.Instance.GetString("JUNK_IMPLY_WARNING_NEED_REORGANIZE"));
        this.AlertService.Show(popup);
    }

    private void AlertForbiddenAction()
    {
        DialogOptions popup = new DialogOptions(StringTableBase<StringTable>.Instance.GetString("ACTION_FORBIDDEN_TITLE"), StringTableBase<StringTable>.Instance.GetString("ACTION_FORBIDDEN_MESSAGE"));
        this.AlertService.Show(popup);
    }

    private void AlertSellWarning()
    {
        // Yes runs SellConfirm; Not now has a null callback, so the hidden cubes stay.
        DialogOptions popup = new DialogOptions(StringTableBase<StringTable>.Instance.GetString("PART_AUCTION_TITLE"), StringTableBase<StringTable>.Instance.GetString("SELL_CONFIRM_MESSAGE"), StringTableBase<StringTable>.Instance.GetString("YES"), StringTableBase<StringTable>.Instance.GetString("NOT_NOW"), new System.Action(this.SellConfirm), null);
        this.AlertService.Show(popup);
    }

    /// <summary>
    /// Each injected property has a private getter, so only this class reads the dependency, while
    /// the injector assigns it through the setter.
    /// </summary>
    [Inject]
    internal IVoxelGrid PlayerData
    {
        private get
        {
            return this.playerData;
        }
        set
        {
            this.playerData = value;
        }
    }

    [Inject]
    internal CubeEventsSource MessageService
    {
        private get
        {
            return this.messageService;
        }
        set
        {
            this.messageService = value;
        }
    }

    [Inject]
    internal LoadingFlowController PopupService
    {
        private get
        {
            return this.popupService;
        }
        set
        {
            this.popupService = value;
        }
    }

    [Inject]
    internal CubeRotationNotifier ScreenService
    {
        private get
        {
            return this.screenService;
        }
        set
        {
            this.screenService = value;
        }
    }

    [Inject]
    internal VisibleCubeTracker CubeVisibility
    {
        private get
        {
            return this.cubeVisibility;
        }
        set
        {
            this.cubeVisibility = value;
        }
    }

    [Inject]
    internal GarageMediator GarageService
    {
        private get
        {
            return this.garageService;
        }
        set
        {
            this.garageService = value;
        }
    }

    [Inject]
    internal InfoDialogComponent AlertService
    {
        private get
        {
            return this.alertService;
        }
        set
        {
            this.alertService = value;
        }
    }

    [Inject]
    internal SessionTracker SessionService
    {
        private get
        {
            return this.sessionService;
        }
        set
        {
            this.sessionService = value;
        }
    }

    [Inject]
    internal CubeRegistry2 ClanService
    {
        private get
        {
            return this.clanService;
        }
        set
        {
            this.clanService = value;
        }
    }

    [Inject]
    internal ActivableItemTracker ConnectionService
    {
        private get
        {
            return this.connectionService;
        }
        set
        {
            this.connectionService = value;
        }
    }

    public bool CheckStartup()
    {
        // The order matters: an empty grid is reported first, then imported cubes, then cubes
        // marked by VisibleCubeTracker, then the category limit; only the first failing check
        // shows a dialog.
        if (this.PlayerData.GetVoxelCount() == 0)
        {
            this.AlertSomeImported();
            return false;
        }
        if (this.ClanService.IsSomeCubesImported())
        {
            // When imported cubes are present, a locked garage gets only an informational warning,
            // while an unlocked one gets the dialog that can remove them.
            if (this.GarageService.IsLocked())
            {
                this.AlertWarningImplyJunkAlreadyExisting();
            }
            else
            {
                this.AlertActionWillImplyJunk();
            }
            return false;
        }
        if (this.CubeVisibility.HasHiddenCubes())
        {
            this.AlertSellWarning();
            return false;
        }
        if (this.ConnectionService.HasExceededCategoryLimit())
        {
            this.AlertForbiddenAction();
            return false;
        }
        return true;
    }

    public StartupFlow.StartupState GetStartupState()
    {
        // Unlike CheckStartup, this also consults SessionService.IsPending, second in order, and
        // maps every other failing check to AlertNeedMoreRacer. For example, a non-empty grid with
        // a pending session returns AlertDownsizeRecommandation even if hidden cubes exist too.
        if (this.PlayerData.GetVoxelCount() == 0)
        {
            return StartupFlow.StartupState.AlertNeedMoreRacer;
        }
        if (this.SessionService.IsPending())
        {
            return StartupFlow.StartupState.AlertDownsizeRecommandation;
        }
        if (this.ClanService.IsSomeCubesImported())
        {
            return StartupFlow.StartupState.AlertNeedMoreRacer;
        }
        if (this.CubeVisibility.HasHiddenCubes())
        {
            return StartupFlow.StartupState.AlertNeedMoreRacer;
        }
        if (this.ConnectionService.HasExceededCategoryLimit())
        {
            return StartupFlow.StartupState.AlertNeedMoreRacer;
        }
        return StartupFlow.StartupState.AllowToTest;
    }

    /// <summary>
    /// AlertDownsizeRecommandation is pinned to 0, so default(StartupState) is that value rather
    /// than AllowToTest.
    /// </summary>
    internal enum StartupState
    {
        AlertDownsizeRecommandation = 0,
        AlertNeedMoreRacer,
        AllowToTest
    }
}
