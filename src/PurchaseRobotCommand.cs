/// <summary>
/// Buys a robot into a garage slot after checks and confirmation, then reloads the garage. Inject
/// stores the slot. Execute refreshes through Rules and, in the callback, rejects a cube set with
/// missing cubes or a forge cost above the balance; otherwise it asks for confirmation. Confirming
/// starts PurchaseRoutine on TaskRunner. The routine sends the request behind a loading screen and,
/// on success, refreshes, reloads screens and inventory, loads the slot and opens the Garage
/// screen.
/// </summary>
internal sealed class PurchaseRobotCommand : Svelto.Command.IInjectableCommand<uint>, Svelto.Command.ICommand
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RobotShopDialogPresenter messages;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ITimestampListener rules;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GarageMediator inventory;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Mothership.RobotCostCalculator costCalculator;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LoadingScreenController loadingScreen;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private AppConfig screens;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ScreenNavigator garageNavigator;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SlotThumbnailManager robotRepository;
    /// <summary>
    /// Stays -1 until Inject is called, so Inject must run before Execute, since PurchaseRoutine
    /// sends this value.
    /// </summary>
    private int robotSlot = -1;

    [Svelto.IoC.Inject]
    internal RobotShopDialogPresenter Messages
    {
        get { return messages; }
        set { messages = value; }
    }

    [Svelto.IoC.Inject]
    internal ITimestampListener Rules
    {
        get { return rules; }
        set { rules = value; }
    }

    [Svelto.IoC.Inject]
    internal GarageMediator Inventory
    {
        get { return inventory; }
        set { inventory = value; }
    }

    [Svelto.IoC.Inject]
    internal Mothership.RobotCostCalculator CostCalculator
    {
        get { return costCalculator; }
        set { costCalculator = value; }
    }

    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    {
        get { return requestFactory; }
        set { requestFactory = value; }
    }

    [Svelto.IoC.Inject]
    internal LoadingScreenController LoadingScreen
    {
        get { return loadingScreen; }
        set { loadingScreen = value; }
    }

    [Svelto.IoC.Inject]
    internal AppConfig Screens
    {
        get { return screens; }
        set { screens = value; }
    }

    [Svelto.IoC.Inject]
    internal ScreenNavigator GarageNavigator
    {
        get { return garageNavigator; }
        set { garageNavigator = value; }
    }

    [Svelto.IoC.Inject]
    internal SlotThumbnailManager RobotRepository
    {
        get { return robotRepository; }
        set { robotRepository = value; }
    }

    public void Execute()
    {
        // All checks run inside the callback, so they use the balance that the refresh passes
        // back.
        Rules.RefreshTimestamp(
            (long balance) => {
                System.Collections.Generic.Dictionary<uint, uint> cubeCounts = Inventory.GetCubeCounts();
                // Any missing cube blocks the purchase before any cost is computed.
                System.Collections.Generic.List<LootCubeData> illegalCubes = CostCalculator.GetMissingCubes(cubeCounts);
                if (illegalCubes.Count > 0)
                {
                    Messages.ShowIllegalCubeUploadDialog(illegalCubes, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707143)));
                    return;
                }
                System.Collections.Generic.Dictionary<CubeTypeID, LootCubeData> costByCube;
                uint totalCost = 0;
                CostCalculator.CalculateForgeCost(cubeCounts, out costByCube, out totalCost);
                // A cost equal to the balance is allowed; the uint cost is widened to long for the
                // comparison.
                if (totalCost > balance)
                {
                    Messages.ShowNotEnoughRobitsDialog(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706972)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706945)), totalCost);
                    return;
                }
                Messages.ShowConstructConfirmation(totalCost, costByCube, delegate
                {
                    // The purchase coroutine starts only from the confirmation callback.
                    TaskRunner.Instance.Run(new System.Func<System.Collections.IEnumerator>(PurchaseRoutine));
                });
            }
        );
    }

    public Svelto.Command.ICommand Inject(uint payload)
    {
        // The uint payload is cast to int here and back to uint when the slot is loaded, so its
        // bits survive the round trip.
        this.robotSlot = (int)payload;
        return this;
    }

    /// <summary>
    /// Runs the purchase as a coroutine, yielding while the request, the screen reload and the
    /// inventory and slot loads complete.
    /// </summary>
    private System.Collections.IEnumerator PurchaseRoutine()
    {
        this.LoadingScreen.Show(StringLookup.Lookup(1458707184), false);
        RobotRequest2 request = this.RequestFactory.Create<RobotRequest2, int>(this.robotSlot);
        TaskService task = new TaskService(request);
        // Waits for the request; the two callbacks show and hide the same loading text around the
        // wait.
        yield return new TaskWaitSequence(task, delegate
        {
            this.LoadingScreen.Show(StringLookup.Lookup(1458707184), false);
        }, delegate
        {
            this.LoadingScreen.Hide(StringLookup.Lookup(1458707184));
        }).GetEnumerator();
        // On failure the routine stops after hiding the loading screen, with nothing reloaded.
        if (!task.succeeded)
        {
            this.LoadingScreen.Hide(StringLookup.Lookup(1458707160));
            yield break;
        }
        this.Rules.RefreshTimestamp(null);
        bool transitionDone = false;
        // Reload signals completion only through its callback, so the loop yields one frame at a
        // time until it fires and the later steps run against the reloaded screens.
        this.Screens.Reload(delegate
        {
            transitionDone = true;
        });
        while (!transitionDone)
        {
            yield return null;
        }
        // Inventory is reloaded and the view refreshed before the bought slot is loaded and the
        // Garage screen shown; the loading screen is hidden only at the very end.
        yield return this.Inventory.ReloadRoutineFactory();
        this.Inventory.RefreshGarageView();
        yield return this.RobotRepository.LoadSlotRoutine((uint)this.robotSlot);
        this.GarageNavigator.ShowScreen(GuiScreens.Garage);
        this.LoadingScreen.Hide(StringLookup.Lookup(1458707184));
    }
}
