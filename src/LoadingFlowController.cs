/*
 * Tracks unsaved edits to the machine model in two counters and sends them to the service layer at
 * trigger points: certain screen changes, leaving the garage on a world switch, explicit load
 * requests and quit. Cube spawn and despawn, grid selection and IncrementStartCount raise the
 * structure count, and colour and paint-fill events raise the paint count. A structure count runs
 * LoadSession, which saves machine, colours and slot data in parallel, while a paint-only count
 * runs ReloadSession, which skips the machine. Completion handlers clear the counts unless an
 * answer handler flagged an error, then clear _isLoading, which queued requests poll.
 */
using System;
using System.Collections;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class LoadingFlowController : IInitialize, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    /// <summary>
    /// Starts as an empty delegate so it can be invoked with no null check; it receives the slot id
    /// after each non-reload save that ends without error.
    /// </summary>
    private Action<uint> _sessionListeners = delegate { };
    /// <summary>
    /// Callbacks queued by FlushAndNotify for the current save; emptied after every save, so each
    /// runs at most once, and not at all if that save flagged an error.
    /// </summary>
    private Action _pendingCallbacks = delegate { };
    private GameObject _loadingScreen;
    private MachineModel _machineModel;
    /// <summary>
    /// When true, completion handlers skip listeners and pending callbacks; each save run sets it.
    /// </summary>
    private bool _isReload;
    /// <summary>
    /// Reset at the start of each run and set by answer handlers while the tasks run; completion
    /// handlers read it to decide whether counts are cleared.
    /// </summary>
    private bool _hasError;
    private bool _isLoading;
    /// <summary>
    /// Any value above zero makes a run choose LoadSession over ReloadSession, whatever the paint
    /// count is.
    /// </summary>
    private int _structureChangeCount;
    private int _paintChangeCount;
    /// <summary>
    /// Taken from GlobalState.ItemIds[0] at the start of each run and read by the colour and slot
    /// tasks.
    /// </summary>
    private uint _slotId;

    [Inject] public WorldSwitchNotifier WorldSwitchService { private get; set; }
    [Inject] public ScreenNavigator GuiScreenService { private get; set; }
    [Inject] public CubeEventsSource ResetSignalService { private get; set; }
    [Inject] public IVoxelGrid MachineModelProvider { private get; set; }
    [Inject] public IServiceRequestFactory ServiceRequestFactory { private get; set; }
    [Inject] public GarageMediator SessionStateQuery { private get; set; }
    [Inject] public CubeColorManager UpdateNotifier { private get; set; }
    [Inject] public CubeTypeEvents InteractionBlocker { private get; set; }
    [Inject] public CubeRotationService GridSelectionService { private get; set; }
    [Inject] public PaintFillAnimator CubeEventSource { private get; set; }
    [Inject] public QuitNotifier CameraController { private get; set; }
    [Inject] public IGameObjectFactory GameObjectFactory { private get; set; }
    [Inject] public SlotThumbnailManager SaveService { private get; set; }
    [Inject] public WeaponReorderController ShipDataProvider { private get; set; }

    public bool IsLoading()
    {
        return _isLoading;
    }

    public void AddSessionListener(Action<uint> listener)
    {
        _sessionListeners += listener;
    }

    public void RemoveSessionListener(Action<uint> listener)
    {
        _sessionListeners -= listener;
    }

    /// <summary>
    /// Optional services are null-checked before subscribing, but WorldSwitchService and
    /// CameraController are used directly and must be injected.
    /// </summary>
    public void OnDependenciesInjected()
    {
        if (ResetSignalService != null)
        {
            ResetSignalService.SubscribeSpawned(OnCubeChanged);
            ResetSignalService.SubscribeDespawned(OnCubeChanged);
        }
        WorldSwitchService.AddModeChangedListener(OnWorldSwitching);
        if (GuiScreenService != null)
        {
            GuiScreenService.AddScreenChanged(OnScreenChanged);
        }
        if (GridSelectionService != null)
        {
            GridSelectionService.AddSelectionListener(OnGridCellChanged);
        }
        if (UpdateNotifier != null)
        {
            UpdateNotifier.AddDestroyedListener(OnColourChanged);
        }
        if (CubeEventSource != null)
        {
            CubeEventSource.AddCompletedCallback(OnPaintFillCompleted);
        }
        CameraController.Subscribe(OnQuitRequested);
    }

    public void OnFrameworkInitialized()
    {
        // _loadingScreen exists only after this runs, and OnQuitRequested relies on it.
        CreateLoadingScreen();
    }

    public void OnFrameworkDestroyed()
    {
        // Mirrors OnDependenciesInjected except for the quit subscription, which OnQuitRequested
        // removes itself.
        WorldSwitchService.RemoveModeChangedListener(OnWorldSwitching);
        if (GuiScreenService != null)
        {
            GuiScreenService.RemoveScreenChanged(OnScreenChanged);
        }
        if (ResetSignalService != null)
        {
            ResetSignalService.UnsubscribeSpawned(OnCubeChanged);
            ResetSignalService.UnsubscribeDespawned(OnCubeChanged);
        }
        if (GridSelectionService != null)
        {
            GridSelectionService.RemoveSelectionListener(OnGridCellChanged);
        }
        if (UpdateNotifier != null)
        {
            UpdateNotifier.RemoveDestroyedListener(OnColourChanged);
        }
        if (CubeEventSource != null)
        {
            CubeEventSource.RemoveCompletedCallback(OnPaintFillCompleted);
        }
    }

    public void StartLoadingTask(Action onComplete)
    {
        // onComplete runs after pending edits are saved, or at once if there are none; it is
        // dropped if the save flags an error.
        TaskRunner.Instance.Run(FlushAndNotify(onComplete));
    }

    public void ReloadWithCallback(Action onComplete)
    {
        // Passing null bumps _structureChangeCount so the full path is taken; for example, counts
        // 0 and 0 become 1 and 0, and FlushAndNotify then saves machine, colours and slot data.
        OnCubeChanged(null);
        StartLoadingTask(onComplete);
    }

    internal void IncrementStartCount()
    {
        _structureChangeCount++;
    }

    private void OnWorldSwitching(WorldSwitchMode mode)
    {
        // The mode is not inspected here; SaveBeforeWorldSwitch checks IsLeavingGarage itself when
        // the switch runs its tasks.
        WorldSwitchService.GetTasks().Add(SaveBeforeWorldSwitch());
    }

    private void OnScreenChanged()
    {
        GuiScreens screen = GuiScreenService.GetCurrentScreen();
        // Only these seven screens trigger a save; other screens leave the counts untouched.
        if (screen == GuiScreens.Garage || screen == GuiScreens.RobotShop || screen == GuiScreens.PauseMenu || screen == GuiScreens.PlayScreen || screen == GuiScreens.CubeDepot || screen == GuiScreens.ForgeScreen || screen == GuiScreens.RecyclerScreen)
        {
            if (!InteractionBlocker.IsBlocking())
            {
                // Structure edits take priority because LoadSession also saves colours; a
                // paint-only count runs the lighter ReloadSession.
                if (_structureChangeCount > 0)
                {
                    TaskRunner.Instance.Run(LoadSession(false));
                }
                else if (_paintChangeCount > 0)
                {
                    TaskRunner.Instance.Run(ReloadSession(false));
                }
            }
            else
            {
                TaskRunner.Instance.Run(WaitForInteraction(false));
            }
        }
    }

    private IEnumerator WaitForInteraction(bool isReload)
    {
        // Polls at each frame end, and the counts are read only after the block lifts, so edits
        // made while waiting are included.
        while (InteractionBlocker.IsBlocking())
        {
            yield return new WaitForEndOfFrame();
        }

        if (_structureChangeCount > 0)
        {
            yield return LoadSession(isReload);
        }
        else if (_paintChangeCount > 0)
        {
            yield return ReloadSession(isReload);
        }
    }

    private void OnColourChanged()
    {
        _paintChangeCount++;
    }

    private void OnPaintFillCompleted()
    {
        _paintChangeCount++;
    }

    private void OnGridCellChanged(Int3 cell)
    {
        _structureChangeCount++;
    }

    private IEnumerator FlushAndNotify(Action onComplete)
    {
        // Yields each frame until the running save clears _isLoading, so this run starts from the
        // counts that save left behind.
        while (_isLoading)
        {
            yield return null;
        }

        if (_structureChangeCount > 0)
        {
            // onComplete joins the callbacks the completion handler fires; combining a null
            // delegate adds nothing.
            _pendingCallbacks += onComplete;
            yield return LoadSession(false);
        }
        else if (_paintChangeCount > 0)
        {
            _pendingCallbacks += onComplete;
            yield return ReloadSession(false);
        }
        else if (onComplete != null)
        {
            // Nothing is pending, so the callback runs immediately without a save.
            onComplete();
        }
    }

    private IEnumerator LoadSession(bool isReload)
    {
        // _isLoading is set before the lock check, and both branches end in OnSessionSaved, which
        // clears it.
        _isReload = isReload;
        _isLoading = true;
        _hasError = false;
        // _slotId and _machineModel must be set before the tasks are created, since
        // CreateSaveColoursTask and SyncSlotData read them.
        _slotId = GlobalState.ItemIds[0];
        if (SessionStateQuery.IsLocked())
        {
            // When locked, nothing is sent and _hasError is still false, so the counts are cleared
            // and, unless reloading, listeners fire as after a good save.
            OnSessionSaved();
        }
        else
        {
            _machineModel = MachineModelProvider.GetMachineModel();
            ParallelTaskCollection taskCollection = new ParallelTaskCollection();
            taskCollection.Add(CreateSaveMachineTask(isReload));
            taskCollection.Add(CreateSaveColoursTask(isReload));
            taskCollection.Add(SyncSlotData());
            // Resumes only when all three tasks have finished, after which OnSessionSaved reads
            // the flag their answer handlers may have set.
            yield return taskCollection;
            OnSessionSaved();
        }
    }

    private IEnumerator SyncSlotData()
    {
        yield return SaveService.LoadSlotRoutine(_slotId);
    }

    private IEnumerator ReloadSession(bool isReload)
    {
        // Same flow as LoadSession without the machine task; it ends in OnColourSessionSaved,
        // which leaves _structureChangeCount as it is.
        _isReload = isReload;
        _isLoading = true;
        _hasError = false;
        _slotId = GlobalState.ItemIds[0];
        if (SessionStateQuery.IsLocked())
        {
            OnColourSessionSaved();
        }
        else
        {
            _machineModel = MachineModelProvider.GetMachineModel();
            ParallelTaskCollection taskCollection = new ParallelTaskCollection();
            taskCollection.Add(CreateSaveColoursTask(isReload));
            taskCollection.Add(SyncSlotData());
            yield return taskCollection;
            OnColourSessionSaved();
        }
    }

    private ITask CreateSaveMachineTask(bool isReload)
    {
        Utility.Console.Log(StringLookup.Lookup(1458702867));
        // The answer receives a SlotItem whose slot field OnMachineSaved reads as a validation
        // code; reload runs use handlers that never set _hasError.
        ITaskRequest request = ServiceRequestFactory.Create<ITaskRequest, ItemData>(new ItemData(_machineModel, ShipDataProvider.GetReorderList()));
        if (!isReload)
        {
            request.SetAnswer(new ServiceAnswer<SlotItem>(OnMachineSaved, OnSaveFailed));
        }
        else
        {
            request.SetAnswer(new ServiceAnswer<SlotItem>(OnMachineSavedQuietly, OnSaveFailedQuietly));
        }
        return request as ITask;
    }

    private IEnumerator CreateSaveColoursTask(bool isReload)
    {
        Utility.Console.Log(StringLookup.Lookup(1458702955));
        // This method has no yield, so the request is built at call time from the current _slotId
        // and _machineModel; the returned TaskWrapper is what runs.
        ValidateSessionRequest request = ServiceRequestFactory.Create<ValidateSessionRequest, DataChunk>(new DataChunk(_slotId, _machineModel.ToStateBytes()));
        if (!isReload)
        {
            request.SetAnswer(new ServiceAnswer(OnColoursSaved, OnSaveFailed));
        }
        else
        {
            request.SetAnswer(new ServiceAnswer(OnColoursSavedQuietly, OnSaveFailedQuietly));
        }
        return new TaskWrapper(request as ITask);
    }

    private void OnCubeChanged(CubeEntity cube)
    {
        IncrementStartCount();
    }

    private IEnumerator SaveBeforeWorldSwitch()
    {
        if (WorldSwitchService.IsLeavingGarage())
        {
            // Runs get isReload true, so completion skips listeners and callbacks, and since only
            // quiet handlers answer, _hasError stays false and the counts are cleared.
            if (_structureChangeCount > 0)
            {
                yield return LoadSession(true);
            }
            else if (_paintChangeCount > 0)
            {
                yield return ReloadSession(true);
            }
        }
        else
        {
            // Other switches yield once and save nothing, so the counts carry over.
            yield return null;
        }
    }

    private void OnMachineSaved(SlotItem item)
    {
        Utility.Console.Log(StringLookup.Lookup(1458702916));
        int result = item.slot;
        // For example, SUCCESS shows nothing and keeps _hasError false, while INSUFFICIENT_CPU
        // passes its own dialog text to ErrorReporter.pdg and sets the flag, keeping the counts
        // for a later run.
        Mothership.ValidationErrorCode errorCode = (Mothership.ValidationErrorCode)result;
        switch (errorCode)
        {
            case Mothership.ValidationErrorCode.SUCCESS:
                break;
            case Mothership.ValidationErrorCode.INSUFFICIENT_CUBES:
                ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703765)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703750))), null, true);
                break;
            case Mothership.ValidationErrorCode.INSUFFICIENT_CPU:
                ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703839)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703810))), null, true);
                break;
            case Mothership.ValidationErrorCode.TOO_MANY_WEAPON_TYPES:
                ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703765)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703662))), null, true);
                break;
            case Mothership.ValidationErrorCode.INVALID_CUBE_POSITION:
                ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703765)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703616))), null, true);
                break;
            case Mothership.ValidationErrorCode.MULTIPLE_PILOT_SEAT:
                ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703765)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703721))), null, true);
                break;
            default:
                // Codes not listed above fall back to this message pair.
                ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703765)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458703710))), null, true);
                break;
        }
        if (errorCode != Mothership.ValidationErrorCode.SUCCESS)
        {
            _hasError = true;
        }
    }

    private void OnSaveFailed(ServiceBehaviour behaviour)
    {
        // A service failure sets the error flag, so the counts are kept and the changes are
        // retried.
        _hasError = true;
        ErrorReporter.pdf(behaviour);
    }

    private void OnSaveFailedQuietly(ServiceBehaviour behaviour)
    {
        // Clears the flag instead of setting it, so a reload run still clears the counts.
        _hasError = false;
    }

    private void OnSessionSaved()
    {
        Utility.Console.Log(StringLookup.Lookup(1458703547));
        // On error the counts and listeners are skipped, but the callbacks are still discarded
        // below.
        if (!_hasError)
        {
            if (!_isReload)
            {
                _sessionListeners(_slotId);
                _pendingCallbacks();
            }
            // Both counts reset because LoadSession saved colours as well as the machine.
            _structureChangeCount = 0;
            _paintChangeCount = 0;
        }
        // Reset on every outcome, so a callback never fires for a later save.
        _pendingCallbacks = delegate { };
        // Cleared last, releasing any FlushAndNotify loop waiting on it.
        _isLoading = false;
    }

    private void OnColourSessionSaved()
    {
        Utility.Console.Log(StringLookup.Lookup(1458703498));
        if (!_hasError)
        {
            if (!_isReload)
            {
                _sessionListeners(_slotId);
                _pendingCallbacks();
            }
            // Only the paint count resets, so structure edits made meanwhile still lead to a
            // LoadSession.
            _paintChangeCount = 0;
        }
        _pendingCallbacks = delegate { };
        _isLoading = false;
    }

    private void OnQuitRequested()
    {
        // Unsubscribing first means this handler runs once per subscription.
        CameraController.Unsubscribe(OnQuitRequested);
        // Paint-only edits are not saved here, and when a run is active or nothing changed, this
        // returns without quitting.
        if (_structureChangeCount > 0 && !_isLoading)
        {
            Utility.Console.Log(StringLookup.Lookup(1458703582));
            _structureChangeCount = 0;
            _loadingScreen.SetActive(true);
            GuiScreenService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
            MachineModel machineModel = MachineModelProvider.GetMachineModel();
            ITaskRequest request = ServiceRequestFactory.Create<ITaskRequest, ItemData>(new ItemData(machineModel, ShipDataProvider.GetReorderList()));
            request.SetAnswer(new ServiceAnswer<SlotItem>(OnQuitSaveCompleted, OnQuitSaveFailed));
            // Sent directly, outside LoadSession and _isLoading; both answer handlers quit the
            // application.
            request.Execute();
        }
    }

    private void OnQuitSaveCompleted(SlotItem item)
    {
        Utility.Console.Log(StringLookup.Lookup(1458703407));
        Mothership.ValidationErrorCode errorCode = (Mothership.ValidationErrorCode)item.slot;
        if (errorCode != Mothership.ValidationErrorCode.SUCCESS)
        {
            Utility.Console.LogError(StringLookup.Lookup(1458703484) + errorCode.ToString());
        }
        // Quits even on a validation error, which is only logged.
        Application.Quit();
    }

    private void OnQuitSaveFailed(ServiceBehaviour behaviour)
    {
        Utility.Console.LogError(StringLookup.Lookup(1458703429) + behaviour.errorBody);
        Logger.LogError(StringLookup.Lookup(1458703429), behaviour.errorBody, null, null);
        Application.Quit();
    }

    private void CreateLoadingScreen()
    {
        _loadingScreen = GameObjectFactory.Build(StringLookup.Lookup(1458754814));
        _loadingScreen.name = Localization.Get(StringLookup.Lookup(1458704278), true);
        _loadingScreen.GetComponent<GenericLoadingScreen>().text = Localization.Get(StringLookup.Lookup(1458754758), true);
    }

    private static void OnMachineSavedQuietly(SlotItem item)
    {
        // Reload and colour answers only log, so they never touch _hasError.
        Utility.Console.Log(StringLookup.Lookup(1458704378));
    }

    private static void OnColoursSaved()
    {
        Utility.Console.Log(StringLookup.Lookup(1458704322));
    }

    private static void OnColoursSavedQuietly()
    {
        Utility.Console.Log(StringLookup.Lookup(1458704150));
    }
}
