/*
 * Keeps the player's garage slots in sync with the service and the 3D garage. When the injected
 * CubeService signals a change, it loads all slots and asks for the slot cost. It keeps the result
 * in a dictionary keyed by slot id and tracks a current and a default slot. Each slot switch or
 * edit runs a coroutine that fetches the slot's machine and hands it to the loader. Actions queued
 * through QueuePendingAction wait until data, cost and a view are all present, which is how the
 * slot controller gets created. Listeners get name, loaded, ready and slot-changed notifications
 * along the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Authentication;
using Mothership;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The framework calls OnFrameworkInitialized after the injected properties are set, and
/// OnFrameworkDestroyed at teardown.
/// </summary>
sealed class GarageMediator : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    public IVoxelGrid Inventory { private get; set; }

    [Inject]
    public AppConfig CubeService { private get; set; }

    [Inject]
    public IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    public ScreenNavigator ScreenNavigator { private get; set; }

    [Inject]
    public IContainer Container { private get; set; }

    [Inject]
    public CubeEventsSource GarageData { private get; set; }

    [Inject]
    public EnabledState ConfigProvider { private get; set; }

    [Inject]
    public BrawlService StatsProvider { private get; set; }

    [Inject]
    public IMachineSync TutorialState { private get; set; }

    [Inject]
    public LoadingFlowController SlotEvents { private get; set; }

    [Inject]
    public OrderedIdList SlotManager { private get; set; }

    [Inject]
    public GarageSlotController2 GarageRepository { private get; set; }

    [Inject]
    public ItemCatalog ItemRegistry { private get; set; }

    [Inject]
    internal CubeCatalog CubeRules { private get; set; }

    [Inject]
    internal CubeTypeEvents GarageLoader { private get; set; }

    [Inject]
    internal LoadingScreenController LoadingOverlay { private get; set; }

    [Inject]
    internal LocalizationListener MothershipEvents { private get; set; }

    [Inject]
    public ICommandFactory CommandFactory { private get; set; }

    [Inject]
    internal WorldSwitchController Tutorials { private get; set; }

    [Inject]
    CategoryObservable CurrentSlotObservable { get; set; }

    /// <summary>
    /// Set from outside through SetGarageView; IsReady stays false while this is null.
    /// </summary>
    GarageView garageView;

    MothershipPropActivator propActivator;

    /// <summary>
    /// Used by TryExitGarage as the slot to revert to. TryEnterGarage, OpenGarageScreen and
    /// ReloadRoutineFactory overwrite it.
    /// </summary>
    uint defaultSlotId;
    /// <summary>
    /// Most accessors index slots with this id cast to int, so it must be a key in slots or they
    /// throw KeyNotFoundException.
    /// </summary>
    uint currentSlotId;
    bool isBusy;
    /// <summary>
    /// Set while BeginEditing, FinishEditing or EditWithCallback loads a slot, and cleared by their
    /// completion callbacks. Setting it while already set only logs an error.
    /// </summary>
    bool isTransitioning;

    /// <summary>
    /// Multicast delegate that collects queued actions until IsReady holds. It starts as an empty
    /// delegate, so invoking it never needs a null check.
    /// </summary>
    Action pendingActions;

    /// <summary>
    /// Holds only slots with IsEnabled false plus the selected slot. allSlots below holds every
    /// target from the last load.
    /// </summary>
    readonly Dictionary<int, ItemData2> slots;
    readonly FasterList<ItemData2> allSlots;

    GarageSlotController slotController;

    uint slotCost;
    bool costReceived;
    bool dataLoaded;

    /// <summary>
    /// All four events start as empty delegates in the constructor, so raising them with no
    /// subscribers is harmless.
    /// </summary>
    Action<string> nameChanged;
    Action loaded;
    Action ready;
    Action<ItemData2> slotChanged;

    public GarageMediator()
    {
        pendingActions = delegate { };
        slots = new Dictionary<int, ItemData2>();
        allSlots = new FasterList<ItemData2>();
        nameChanged = delegate { };
        loaded = delegate { };
        ready = delegate { };
        slotChanged = delegate { };
        SetTransitioning(false);
    }

    public void SetGarageView(GarageView view) { garageView = view; }

    GarageView GetGarageView() { return garageView; }

    public void SetPropActivator(MothershipPropActivator activator) { propActivator = activator; }

    MothershipPropActivator GetPropActivator() { return propActivator; }

    /// <summary>
    /// These per-slot accessors throw KeyNotFoundException if called before ApplyGarageData has
    /// filled slots with the current id.
    /// </summary>
    public bool IsModified() { return slots[(int)GetCurrentSlot()].Modified; }

    public void SetModified(bool modified) { slots[(int)GetCurrentSlot()].Modified = modified; }

    public uint GetPendingAmount() { return slots[(int)GetCurrentSlot()].Level; }

    public FasterList<ItemCategory> GetCategories() { return slots[(int)GetCurrentSlot()].Categories; }

    public string GetGarageName() { return GetCurrentName(); }

    public uint GetSlotScore() { return slots[(int)GetCurrentSlot()].MinLevel; }

    public bool IsLocked() { return slots[(int)GetCurrentSlot()].IsVisible; }

    public Dictionary<uint, uint> GetCubeCounts() { return slots[(int)GetCurrentSlot()].Bonuses; }

    public UniqueSlotIdentifier GetSlotIdentifier() { return slots[(int)GetCurrentSlot()].SlotId; }

    public int GetSlotCount() { return slots.Count; }

    /// <summary>
    /// Counts entries whose IsVisible is false. For example, three slots with IsVisible false,
    /// true, false give 2.
    /// </summary>
    public int CountUnlockedSlots()
    {
        int count = 0;
        foreach (KeyValuePair<int, ItemData2> slotPair in slots)
        {
            ItemData2 slot = slotPair.Value;
            if (!slot.IsVisible) ++count;
        }
        return count;
    }

    public uint GetDefaultSlot() { return defaultSlotId; }
    void SetDefaultSlot(uint slotId) { defaultSlotId = slotId; }

    public uint GetCurrentSlot() { return currentSlotId; }
    void SetCurrentSlot(uint slotId) { currentSlotId = slotId; }

    public void SetBusy(bool busy) { isBusy = busy; }

    /// <summary>
    /// All three must hold: a completed data load, a received cost, and an attached view.
    /// </summary>
    public bool IsReady() { return dataLoaded && costReceived && GetGarageView() != null; }

    public bool IsTransitioning() { return isTransitioning; }

    void SetTransitioning(bool transitioning) { isTransitioning = transitioning; }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        StatsProvider.RemoveRemainingChangedListener(OnStatsChanged);
        SlotEvents.RemoveSessionListener(OnSessionSlot);
        SlotManager.RemoveChangedListener(RefreshGarageNameLabel);
        MothershipEvents.localizeCallback -= RefreshGarageNameLabel;
    }

    /// <summary>
    /// The CubeService subscription starts the whole load chain through OnConfigReady. The other
    /// three listeners are removed again in OnFrameworkDestroyed.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        CubeService.SubscribeChanged(OnConfigReady);
        SlotEvents.AddSessionListener(OnSessionSlot);
        SlotManager.AddChangedListener(RefreshGarageNameLabel);
        MothershipEvents.localizeCallback += RefreshGarageNameLabel;
    }

    /// <summary>
    /// The action is appended, then flushed at once if ready. Otherwise it waits for the next flush
    /// from OnCostReceived or a later QueuePendingAction call.
    /// </summary>
    public void QueuePendingAction(Action action)
    {
        pendingActions += action;
        InvokePendingActions();
    }

    /// <summary>
    /// Once data is loaded, a new subscriber gets the current name immediately instead of waiting
    /// for the next change.
    /// </summary>
    public void SubscribeNameChanged(Action<string> handler)
    {
        AddNameListener(handler);
        if (dataLoaded)
        {
            handler(GetCurrentName());
        }
    }

    public void UnsubscribeNameChanged(Action<string> handler)
    {
        RemoveNameListener(handler);
    }

    public void ClearPendingAmount()
    {
        slots[(int)GetCurrentSlot()].Level = 0;
    }

    /// <summary>
    /// Records the current slot as the default, so TryExitGarage can return to it if the player
    /// browses other slots.
    /// </summary>
    public ScreenResult TryEnterGarage()
    {
        if (IsReady())
        {
            SetDefaultSlot(GetCurrentSlot());
            GarageRepository.ShowGarage();
            SetGarageActive(true);
            UpdateCubeCount();
            return ScreenResult.Opened;
        }
        return ScreenResult.Denied;
    }

    /// <summary>
    /// Reverts to the default slot if the player switched slots while inside. Unless TutorialState
    /// reports synced, it then despawns the cubes, reloads the default slot's machine and reapplies
    /// its name.
    /// </summary>
    public bool TryExitGarage()
    {
        if (IsGarageActive())
        {
            bool changed = false;
            if (GetDefaultSlot() != GetCurrentSlot())
            {
                SetCurrentSlot(GetDefaultSlot());
                changed = true;
            }
            GarageRepository.HideGarage();
            SetGarageActive(false);
            if (changed && !TutorialState.IsSynced())
            {
                GarageData.DespawnAllCubes();
                FinishEditing();
                RefreshGarageName();
            }
            return true;
        }
        return false;
    }

    public void SetGarageActive(bool active)
    {
        if (active)
        {
            GetPropActivator().ActivateGarage();
        }
        else
        {
            GetPropActivator().DeactivateGarage();
        }
    }

    /// <summary>
    /// Clearing dataLoaded makes IsReady false during the reload, so newly queued actions wait for
    /// the fresh data.
    /// </summary>
    public void StartLoading()
    {
        dataLoaded = false;
        TaskRunner.Instance.Run(CreateLoadRoutine);
    }

    /// <summary>
    /// Unlike the initial load through OnDataFetched, this only makes the selected slot the default
    /// and applies the data. It neither raises loaded nor queues CreateSlotController, and a null
    /// result leaves everything unchanged.
    /// </summary>
    public IEnumerator ReloadRoutineFactory()
    {
        PendingRequestData result = null;

        yield return LoadGarageRoutine(StringLookup.Lookup(1458757057), data => result = data);

        if (result != null)
        {
            SetDefaultSlot(result.selectedSlotId);
            ApplyGarageData(result);
        }
    }

    /// <summary>
    /// Waits for stats first, then runs the load request inside a TaskWaitSequence given show and
    /// hide callbacks for the overlay. onLoaded may receive null, and both callers check for it.
    /// </summary>
    IEnumerator LoadGarageRoutine(string headline, Action<PendingRequestData> onLoaded)
    {
        LoadingOverlay.Show(headline, false);

        yield return StatsProvider.WaitForStatsRoutine();

        ItemLoadRequest loadRequest = RequestFactory.Create<ItemLoadRequest>();
        TaskService<PendingRequestData> loadTask = new TaskService<PendingRequestData>(loadRequest);

        yield return new TaskWaitSequence(loadTask, () => LoadingOverlay.Show(headline, false), () => LoadingOverlay.Hide(headline)).GetEnumerator();

        PendingRequestData loadResult = loadTask.result;
        onLoaded(loadResult);
        LoadingOverlay.Hide(headline);
    }

    /// <summary>
    /// Rebuilds the slot list with the current slot and slot cost, then updates the cube count,
    /// notifies name listeners and refreshes the prop label.
    /// </summary>
    public void RefreshGarageView()
    {
        SlotManager.Rebuild(slots, GetCurrentSlot(), slotCost);
        UpdateCubeCount();
        nameChanged(GetCurrentName());
        GetPropActivator().SetGarageNameAndBay(GetCurrentName(), GarageRepository.GetSelectedSlotId());
    }

    public void ApplySlotAndRefresh(uint slotId)
    {
        SlotManager.RemoveId(slotId);
        RefreshGarageView();
    }

    /// <summary>
    /// Only changes the id. Loading the machine is left to the caller, for example through
    /// FinishEditing.
    /// </summary>
    public void SelectSlot(uint slotId)
    {
        if (slotId != GetCurrentSlot())
        {
            SetCurrentSlot(slotId);
        }
    }

    public IEnumerator ShowTutorialRoutine(Action<ConfirmChoice> callback)
    {
        yield return GetGarageView().AskTutorialDialog(callback);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the id already exists. After adding, the new slot
    /// becomes current, FinishEditing loads its machine and the garage screen opens.
    /// </summary>
    public void AddSlot(ItemData2 slot)
    {
        slots.Add((int)slot.Id, slot);
        RefreshGarageView();
        SelectSlot(slot.Id);
        RefreshGarageName();
        FinishEditing();
        OpenGarageScreen();
    }

    /// <summary>
    /// Releases every cube reservation, then reserves again for each slot in allSlots, so cubes
    /// used by saved slots are counted once. Observers then get the current slot.
    /// </summary>
    public void RefreshAllSlots()
    {
        CubeService.ReleaseAll();
        foreach (ItemData2 slot in allSlots)
        {
            RefreshSlotCubes(slot);
        }
        ItemData2 current = slots[(int)GetCurrentSlot()];
        CurrentSlotObservable.Dispatch(ref current);
    }

    /// <summary>
    /// Slots with IsVisible set are skipped. For example, Bonuses {5:3}, with type 5 both in
    /// CubeRules and held by CubeService, reserves 3 cubes of type 5.
    /// </summary>
    public void RefreshSlotCubes(ItemData2 slot)
    {
        if (slot.IsVisible)
        {
            return;
        }
        foreach (KeyValuePair<uint, uint> cube in slot.Bonuses)
        {
            if (CubeRules.ContainsCubeType((CubeTypeID)cube.Key) && CubeService.HasCube((CubeTypeID)cube.Key))
            {
                CubeService.Reserve((CubeTypeID)cube.Key, cube.Value);
            }
        }
    }

    public bool IsGarageActive()
    {
        return GetGarageView().IsActive();
    }

    public void RefreshGarageName()
    {
        SetGarageName(GetCurrentName());
    }

    /// <summary>
    /// Returns whether the name differed. Only a real change notifies GarageRepository, but name
    /// listeners and the prop label are updated either way.
    /// </summary>
    public bool SetGarageName(string name)
    {
        int index = (int)GetCurrentSlot();
        bool changed = !slots[index].Name.Equals(name);
        slots[index].Name = name;
        if (changed)
        {
            GarageRepository.OnSlotChanged(GetCurrentSlot(), slots[index]);
        }
        nameChanged(name);
        GetPropActivator().SetGarageNameAndBay(name, GarageRepository.GetSelectedSlotId());
        return changed;
    }

    /// <summary>
    /// Passes skipInject true, so the fetch request is not given the slot id. OnEditStarted hides
    /// the overlay and clears the transition flag.
    /// </summary>
    public void BeginEditing()
    {
        ready();
        if (IsTransitioning())
        {
            Utility.Console.LogError(StringLookup.Lookup(1458756910));
        }
        SetTransitioning(true);
        LoadingOverlay.Show(StringLookup.Lookup(1458757081), false);
        LoadSlot(GetCurrentSlot(), OnEditStarted, true);
    }

    /// <summary>
    /// Does nothing until IsReady holds. The reload ends in OnEditFinished, which also redoes the
    /// cube reservations.
    /// </summary>
    public void FinishEditing()
    {
        ready();
        if (IsReady())
        {
            if (IsTransitioning())
            {
                Utility.Console.LogError(StringLookup.Lookup(1458756910));
            }
            SetTransitioning(true);
            LoadingOverlay.Show(StringLookup.Lookup(1458757081), false);
            LoadSlot(GetCurrentSlot(), OnEditFinished, false);
        }
    }

    /// <summary>
    /// Same flow as FinishEditing but without the IsReady check. The caller's onFinished runs
    /// through SafeEvent before slot listeners are told.
    /// </summary>
    public void EditWithCallback(Action onFinished)
    {
        ready();
        SetTransitioning(true);
        LoadingOverlay.Show(StringLookup.Lookup(1458757081), false);
        LoadSlot(GetCurrentSlot(), () =>
        {
            SetTransitioning(false);
            LoadingOverlay.Hide(StringLookup.Lookup(1458757081));
            RefreshAllSlots();
            GarageRepository.OnSlotChanged(GetCurrentSlot(), slots[(int)GetCurrentSlot()]);
            SafeEvent.SafeRaise(onFinished);
            slotChanged(slots[(int)GetCurrentSlot()]);
        }, false);
    }

    /// <summary>
    /// Reloads the current slot without the overlay or the transition flag.
    /// </summary>
    public void ReloadCurrentSlot()
    {
        ready();
        LoadSlot(GetCurrentSlot(), () =>
        {
            RefreshAllSlots();
            GarageRepository.OnSlotChanged(GetCurrentSlot(), slots[(int)GetCurrentSlot()]);
            slotChanged(slots[(int)GetCurrentSlot()]);
        }, false);
    }

    public bool IsMothershipShown()
    {
        return GetPropActivator().IsMothershipActive();
    }

    public bool IsGaragePropActive()
    {
        return GetPropActivator().garageProp.activeSelf;
    }

    void LoadSlot(uint slotId, Action onDone, bool skipInject)
    {
        TaskRunner.Instance.Run(LoadSlotRoutine(slotId, onDone, skipInject));
    }

    /// <summary>
    /// Fetches the slot's setup, then its cube-state bytes, and applies the bytes to machineInfo.
    /// It then waits for a CubeService change before loading the machine. If either request fails,
    /// the error dialog is shown and the routine stops without calling onDone.
    /// </summary>
    IEnumerator LoadSlotRoutine(uint slotId, Action onDone, bool skipInject)
    {
        IProfileRequestUint fetchRequest = RequestFactory.Create<IProfileRequestUint>();
        if (!skipInject)
        {
            fetchRequest.Inject(slotId);
        }
        TaskService<GameSetupData> fetchTask = new TaskService<GameSetupData>(fetchRequest);

        yield return fetchTask;

        if (!fetchTask.succeeded)
        {
            OnServiceError(fetchTask.behaviour);
            yield break;
        }

        GameSetupData response = fetchTask.result;
        AuthenticatedRequest saveRequest = RequestFactory.Create<AuthenticatedRequest, AssetVersion>(new AssetVersion(User.Instance().Username, slotId));
        TaskService<byte[]> saveTask = new TaskService<byte[]>(saveRequest);

        yield return saveTask;

        if (!saveTask.succeeded)
        {
            OnServiceError(saveTask.behaviour);
            yield break;
        }

        response.machineInfo.ApplyCubeStates(saveTask.result);

        bool isDone = false;
        // The flag is set by the next change notification, and the loop yields once per frame
        // until then.
        CubeService.SubscribeChanged(() => isDone = true);

        while (!isDone)
        {
            yield return null;
        }

        // If loading throws, onDone still runs so the caller's completion steps happen, and the
        // exception is logged.
        try
        {
            GarageData.RemoveUnknownCubes(response.machineInfo);
            GarageData.DespawnAllCubes();
            GarageLoader.LoadMachine(response.machineInfo, onDone, slotId);
        }
        catch (Exception exception)
        {
            onDone();
            Utility.Console.LogException(exception);
        }
    }

    /// <summary>
    /// Resetting to an empty delegate after invoking makes each queued action run only once.
    /// </summary>
    void InvokePendingActions()
    {
        if (IsReady())
        {
            pendingActions();
            pendingActions = delegate { };
        }
    }

    /// <summary>
    /// Shows the overlay while a request carrying the current slot id runs. On success it hides the
    /// overlay and pushes the current slot to GarageRepository.
    /// </summary>
    public void OpenGarageScreen()
    {
        ScreenNavigator.ShowScreen(GuiScreens.Garage);
        SetDefaultSlot(GetCurrentSlot());
        LoadingOverlay.Show(StringLookup.Lookup(1458757081), false);
        IPhotonRequest7 request = RequestFactory.Create<IPhotonRequest7, ConnectionId>(new ConnectionId(GetCurrentSlot()));
        request.SetAnswer(new ServiceAnswer<ConnectionId>((ConnectionId connectionId) =>
        {
            LoadingOverlay.Hide(StringLookup.Lookup(1458757081));
            GarageRepository.OnSlotChanged(GetCurrentSlot(), slots[(int)GetCurrentSlot()]);
        }, OnServiceError));
        request.Execute();
    }

    void RequestSlotCost()
    {
        CostRequest request = RequestFactory.Create<CostRequest>();
        request.SetAnswer(new ServiceAnswer<uint>(OnCostReceived, OnServiceError));
        request.Execute();
    }

    /// <summary>
    /// Copies the provider's totals into the current slot's MinLevel and MaxLevel; the passed value
    /// is not used.
    /// </summary>
    void OnStatsChanged(uint value)
    {
        ItemData2 slot = slots[(int)GetCurrentSlot()];
        slot.MinLevel = StatsProvider.TotalUsed();
        slot.MaxLevel = StatsProvider.CosmeticUsed();
    }

    /// <summary>
    /// The selected id is set first because the filter keeps that slot even when enabled. For
    /// example, targets 1 (enabled), 2 (disabled), 3 (enabled) with 3 selected give slots {2,3} and
    /// allSlots {1,2,3}.
    /// </summary>
    void ApplyGarageData(PendingRequestData data)
    {
        SetCurrentSlot(data.selectedSlotId);
        slots.Clear();
        allSlots.Clear();
        for (int i = 0; i < data.targets.Count; i++)
        {
            ItemData2 slot = data.targets[i];
            allSlots.Add(slot);
            if (!slot.IsEnabled || GetCurrentSlot() == slot.Id)
            {
                slots.Add((int)slot.Id, slot);
            }
        }
        // If the selected id was filtered out or absent, the first entry the enumerator returns
        // becomes current.
        if (!slots.ContainsKey((int)GetCurrentSlot()))
        {
            Dictionary<int, ItemData2>.Enumerator enumerator = slots.GetEnumerator();
            enumerator.MoveNext();
            SetCurrentSlot(enumerator.Current.Value.Id);
        }
        RefreshAllSlots();
        StatsProvider.AddRemainingChangedListener(OnStatsChanged);
        // Set only after the slots and reservations are in place, so IsReady cannot pass with
        // partial data.
        dataLoaded = true;
        SlotManager.SetOrderedIds(data.orderedIds);
        ItemRegistry.SetItems(data.targets);
    }

    /// <summary>
    /// CreateSlotController is queued rather than called, so it runs once the cost has also
    /// arrived.
    /// </summary>
    void OnGarageDataLoaded()
    {
        loaded();
        QueuePendingAction(CreateSlotController);
    }

    /// <summary>
    /// Completes one of the IsReady conditions and flushes any actions waiting on it.
    /// </summary>
    void OnCostReceived(uint cost)
    {
        costReceived = true;
        slotCost = cost;
        InvokePendingActions();
    }

    /// <summary>
    /// The slot's Count comes from the inventory's selected objects. GarageRepository is then
    /// updated and the name reapplied.
    /// </summary>
    void UpdateCubeCount()
    {
        int index = (int)GetCurrentSlot();
        slots[index].Count = (uint)Inventory.GetSelectedObjects().Count;
        GarageRepository.OnSlotChanged(GetCurrentSlot(), slots[index]);
        RefreshGarageName();
    }

    /// <summary>
    /// The dialog's main choice shows the overlay again before running the behaviour's main action.
    /// The alternative is passed through as given.
    /// </summary>
    void OnServiceError(ServiceBehaviour behaviour)
    {
        LoadingOverlay.Hide(StringLookup.Lookup(1458757081));
        ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText, () =>
        {
            LoadingOverlay.Show(StringLookup.Lookup(1458757081), false);
            behaviour.MainBehaviour();
        }, behaviour.Alternative), null, true);
    }

    /// <summary>
    /// Rebuilds the slot's cube counts from its machine. Cubes keyed 7, 7, 9 give Bonuses {7:2,
    /// 9:1}, replacing the old dictionary. The slot is looked up by data.secondaryId, not by the
    /// requested id.
    /// </summary>
    void OnSessionSlot(uint slotId)
    {
        IServiceRequest request = RequestFactory.Create<IProfileRequestUint, uint?>(slotId).SetAnswer(new ServiceAnswer<GameSetupData>((GameSetupData data) =>
        {
            ItemData2 slot = slots[(int)data.secondaryId];
            slot.Bonuses = new Dictionary<uint, uint>();
            foreach (CubeOrientationData cube in data.machineInfo.GetCubes().GetReadOnlyItems())
            {
                uint key = cube.Key;
                if (!slot.Bonuses.ContainsKey(key))
                {
                    slot.Bonuses[key] = 0;
                }
                slot.Bonuses[key]++;
            }
            GarageRepository.OnSlotChanged(data.secondaryId, slot);
        }, OnServiceError));
        request.Execute();
    }

    void RefreshGarageNameLabel()
    {
        GetPropActivator().SetGarageNameAndBay(GetCurrentName(), GarageRepository.GetSelectedSlotId());
    }

    string GetCurrentName()
    {
        return slots[(int)GetCurrentSlot()].Name;
    }

    /// <summary>
    /// Builds the command, injects the match options and executes it at once. EnterTestMode below
    /// does the same with the test mode type.
    /// </summary>
    public void EnterMothershipLevel()
    {
        MatchOptions options = new MatchOptions(StringLookup.Lookup(1458756879), false);
        CommandFactory.Build<ApplyActionCommand>().Inject(options).Execute();
    }

    public void EnterTestMode()
    {
        MatchOptions options = new MatchOptions(StringLookup.Lookup(1458756976), false, false, false, GameModeType.TestMode);
        CommandFactory.Build<TestModeCommand>().Inject(options).Execute();
    }

    public void AddNameListener(Action<string> handler) { nameChanged += handler; }

    public void RemoveNameListener(Action<string> handler) { nameChanged -= handler; }

    public void AddLoadedListener(Action handler) { loaded += handler; }

    public void RemoveLoadedListener(Action handler) { loaded -= handler; }

    public void AddReadyListener(Action handler) { ready += handler; }

    public void RemoveReadyListener(Action handler) { ready -= handler; }

    public void AddSlotListener(Action<ItemData2> handler) { slotChanged += handler; }

    public void RemoveSlotListener(Action<ItemData2> handler) { slotChanged -= handler; }

    /// <summary>
    /// Runs on every CubeService change after initialization, so each change restarts the data load
    /// and the cost request.
    /// </summary>
    void OnConfigReady()
    {
        StartLoading();
        RequestSlotCost();
    }

    IEnumerator CreateLoadRoutine()
    {
        return LoadGarageRoutine(StringLookup.Lookup(1458757081), OnDataFetched);
    }

    /// <summary>
    /// Unlike OnEditFinished, this does not redo cube reservations. It only hides the overlay,
    /// updates the count and notifies slot listeners.
    /// </summary>
    void OnEditStarted()
    {
        LoadingOverlay.Hide(StringLookup.Lookup(1458757081));
        SetTransitioning(false);
        UpdateCubeCount();
        slotChanged(slots[(int)GetCurrentSlot()]);
    }

    void OnEditFinished()
    {
        SetTransitioning(false);
        LoadingOverlay.Hide(StringLookup.Lookup(1458757081));
        RefreshAllSlots();
        UpdateCubeCount();
        slotChanged(slots[(int)GetCurrentSlot()]);
    }

    /// <summary>
    /// Runs through the pending queue once data and cost are both present, then draws the slot
    /// list.
    /// </summary>
    void CreateSlotController()
    {
        slotController = new GarageSlotController(Container);
        RefreshGarageView();
    }

    /// <summary>
    /// A null result leaves the data and flags unchanged, so IsReady stays false.
    /// </summary>
    void OnDataFetched(PendingRequestData data)
    {
        if (data == null)
        {
            return;
        }
        ApplyGarageData(data);
        OnGarageDataLoaded();
    }
}
