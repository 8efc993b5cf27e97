/*
 * Runs the crate-opening screen. It fetches the player's pending crates from the service layer and
 * keeps the first one as the current crate. It then answers the commands and data requests that
 * PlayMaker state machines register for, all about that crate's cubes. Cubes are addressed by one
 * index that runs first over acab and then over acac, where index minus acab.Count selects into
 * acac. Advancing flushes the current crate by its abzw key, reports analytics, refetches and
 * selects the next crate, while two flags hold CanProceedToNextCrate at false until those steps
 * finish. Most members call the display without a null check, so SetCrateDisplay must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using HutongGames.PlayMaker;

using PlayMaker;

using Svelto.Command;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

using UnityEngine;

/// <summary>
/// Holds at most one current crate at a time. A null crate means nothing is pending:
/// FetchCratesCoroutine fills it only when it is null, ReceivePendingCrates replaces it, and
/// OnFinishedReachedState clears it.
/// </summary>
internal sealed class CrateScreenPresenter : IHudState, INodeCommandSource, IPlayMakerRegistry, IInitialize, IWaitForFrameworkDestruction, IComponent
{
    //
    // Svelto injected fields
    //
    [Inject]
    internal ScreenNavigator ScreenService { private get; set; }
    
    [Inject]
    internal IGameObjectFactory GameObjectFactory { get; set; }
    
    [Inject]
    internal CubeFactory FlowService { private get; set; }
    
    [Inject]
    internal CubeCatalog CubeTypeRepository { private get; set; }
    
    /// <summary>
    /// Only its Reload method is used, in FlushLastCrateAndInventory, whose data request completes
    /// inside the Reload callback.
    /// </summary>
    [Inject]
    internal AppConfig FrameRunner { private get; set; }
    
    [Inject]
    internal LoadingScreenController LoadingIndicator { private get; set; }
    
    [Inject]
    internal ICommandFactory CommandFactory { private get; set; }
    
    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }
    
    /// <summary>
    /// Serves two roles here: it is the time source whose ticks drive OnTimeTick, and its IsPremium
    /// answer unlocks premium cubes.
    /// </summary>
    [Inject]
    internal PremiumTimer PlayerProfile { private get; set; }
    
    /// <summary>
    /// Supplies the per-type recycle cost that CalculateCrateValue multiplies by each reward's
    /// count.
    /// </summary>
    [Inject]
    internal ICubeValueProvider CubeValueProvider { private get; set; }
    
    /// <summary>
    /// IsOwner calls RefreshTimestamp(null) on it when the screen is released.
    /// </summary>
    [Inject]
    internal ITimestampListener SidePanelService { private get; set; }
    
    //
    // Public fields
    //
    public Action<string, uint, Loot.CubeRarity> PlayMakerSendCubeToFarmMissionSystem;
    
    //
    // Private fields
    //
    private SlotCache slotCache;
    /// <summary>
    /// ReceivePendingCrates and OnFinishedReachedState may set this to null. Members that
    /// dereference it without a check assume a crate is loaded.
    /// </summary>
    private CrateDefinition currentCrate;
    /// <summary>
    /// Set through SetCrateDisplay and nulled on framework destruction. OnTimeTick checks it before
    /// use, but most other members do not.
    /// </summary>
    private OpenSalvageCrateDisplay openSalvageCrateDisplay;
    /// <summary>
    /// Set to false by AdvanceToNextCrate and back to true by ReceivePendingCrates once the
    /// refetched list is applied. CanProceedToNextCrate needs both this flag and the next one to be
    /// true.
    /// </summary>
    private bool hackAdvanceInventoryUpdateState = true;
    /// <summary>
    /// Set to false by AdvanceToNextCrate and back to true by ProcessCrateCoroutine right after the
    /// flush finishes. FetchCratesCoroutine sets both flags to true.
    /// </summary>
    private bool hackRecoverSessionState = true;
    /// <summary>
    /// Holds the abzw of the crate being advanced from. It is the ResourceKey for
    /// FlushCrateService, and it lets ReceivePendingCrates skip that crate if the refetched list
    /// still starts with it. FetchCratesCoroutine resets it to empty.
    /// </summary>
    private string flushedInventoryGuid = string.Empty;
    
    public bool IsCrateDisplayAssigned()
    {
        return this.openSalvageCrateDisplay != null;
    }
    
    //
    // IHudState implementation
    //
    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.CrateScreen;
    }
    
    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }
    
    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.NoKeyboardInputAllowed;
    }
    
    public bool IsFirstHudVisible()
    {
        return true;
    }
    
    public bool IsSecondHudVisible()
    {
        return false;
    }
    
    public bool IsThirdHudVisible()
    {
        return false;
    }
    
    public void SetOwner(bool isSimLocked)
    {
    }
    
    public ScreenLayer GetScreenLayer()
    {
        return default(ScreenLayer);
    }
    
    public bool IsSynced()
    {
        // Reports the screen as synced when the display is active. It dereferences the display, so
        // SetCrateDisplay must have run.
        return this.openSalvageCrateDisplay.IsActive();
    }
    
    public ScreenResult GetSyncState()
    {
        // Shows the display before telling the navigator to proceed with its default handling.
        this.openSalvageCrateDisplay.Show();
        return ScreenResult.DoSameAsDefault;
    }
    
    public bool IsOwner()
    {
        // Refuses to give up the screen while a crate is still current. Only once the crate is
        // cleared are the cube objects destroyed, the side panel timestamp reset and the display
        // hidden.
        if (this.HasPendingCrate())
        {
            return false;
        }
        this.destroyCubeGameObjects();
        this.SidePanelService.RefreshTimestamp(null);
        this.openSalvageCrateDisplay.HideScreen();
        return true;
    }
    
    //
    // IInitialize implementation
    //
    void IInitialize.OnDependenciesInjected()
    {
        // The slot cache must exist before GenerateNextCubes, GetCubeGameObjectsRequest or
        // destroyCubeGameObjects run, because all three read it without a null check.
        this.slotCache = new SlotCache();
        // Every time change from this source calls OnTimeTick. The matching removal is in
        // OnFrameworkDestroyed.
        this.PlayerProfile.AddTimeChangedListener(new Action<TimeSpan>(this.OnTimeTick));
    }
    
    //
    // INodeCommandSource implementation
    //
    void INodeCommandSource.RegisterHandler(Action<Action<CommandParametersBase>, Type> register)
    {
        // Each call maps a PlayMaker command parameter type to the method that handles it. A node
        // sending GenerateNextSetOfGameObjectsCommandParameters, for example, reaches
        // GenerateNextCubes.
        register(new Action<CommandParametersBase>(this.GenerateNextCubes), typeof(PlayMaker.GenerateNextSetOfGameObjectsCommandParameters));
        register(new Action<CommandParametersBase>(this.AdvanceToNextCrate), typeof(PlayMaker.AdvanceToNextCrateNodeCommandParameters));
        register(new Action<CommandParametersBase>(this.ToggleSidePanel), typeof(PlayMaker.ToggleSidePanelNodeCommandParameters));
        register(new Action<CommandParametersBase>(this.toggleAwardPanelNodeCommandReceived), typeof(PlayMaker.ToggleAwardPanelNodeCommandParameters));
        register(new Action<CommandParametersBase>(this.UpdateCratesRemainingLabel), typeof(PlayMaker.UpdateNumCratesRemainingLabelNodeInputParameters));
        register(new Action<CommandParametersBase>(this.ReceiveSingleCube), typeof(PlayMaker.ReceiveSingleCubeNodeInputParameters));
        register(new Action<CommandParametersBase>(this.ShowCubeHintPopup), typeof(PlayMaker.ShowPopupNodeCommandParameters));
        register(new Action<CommandParametersBase>(this.CreateGameObject), typeof(PlayMaker.CreateGameObjectWithInjectCommandParameters));
        register(new Action<CommandParametersBase>(this.PlayAudioEvent), typeof(PlayMaker.PlayAudioEventNodeCommandParameters));
        register(new Action<CommandParametersBase>(this.OnFinishedReachedState), typeof(PlayMaker.FinishedReachedStateNodeInputParameters));
    }
    
    //
    // IPlayMakerRegistry implementation
    //
    void IPlayMakerRegistry.RegisterPlayMakerData(Action<Type, Action<IPlayMakerDataRequest>> register)
    {
        // Each request type maps to a handler that must call AssignResults and then Execute on the
        // request. Several handlers do this only later, inside a service answer callback.
        register(typeof(PlayMaker.GetCubeQuantityRequest), new Action<IPlayMakerDataRequest>(this.GetCubeQuantityRequest));
        register(typeof(PlayMaker.GetCubeGameObjectsRequest), new Action<IPlayMakerDataRequest>(this.GetCubeGameObjectsRequest));
        register(typeof(PlayMaker.GetCrateTypeRequest), new Action<IPlayMakerDataRequest>(this.GetCrateTypeRequest));
        register(typeof(PlayMaker.GetCubeIsPremiumRequest), new Action<IPlayMakerDataRequest>(this.GetCubeIsPremiumRequest));
        register(typeof(PlayMaker.GetCubeRarityRequest), new Action<IPlayMakerDataRequest>(this.GetCubeRarityRequest));
        register(typeof(PlayMaker.GetCubeNameRequest), new Action<IPlayMakerDataRequest>(this.GetCubeNameRequest));
        register(typeof(PlayMaker.HasMoreCratesLeftRequest), new Action<IPlayMakerDataRequest>(this.HasMoreCratesLeftRequest));
        register(typeof(PlayMaker.GetNumCratesRemainingRequest), new Action<IPlayMakerDataRequest>(this.GetNumCratesRemaining));
        register(typeof(PlayMaker.GetPlayerIsPremiumRequest), new Action<IPlayMakerDataRequest>(this.GetPlayerIsPremiumRequest));
        register(typeof(PlayMaker.CanProceedToNextCrateRequest), new Action<IPlayMakerDataRequest>(this.CanProceedToNextCrate));
        register(typeof(PlayMaker.FlushLastCrateAndInventoryRequest), new Action<IPlayMakerDataRequest>(this.FlushLastCrateAndInventory));
    }
    
    //
    // IWaitForFrameworkDestruction implementations
    //
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.PlayerProfile.RemoveTimeChangedListener(new Action<TimeSpan>(this.OnTimeTick));
        // Clearing the display makes the IsCrateDisplayAssigned guard in OnTimeTick return early
        // for any tick that still arrives.
        this.openSalvageCrateDisplay = null;
    }
    
    public bool HasPendingCrate()
    {
        if (this.currentCrate != null)
        {
            return true;
        }
        return false;
    }
    
    //
    // Coroutines
    //
    public IEnumerator FetchCratesCoroutine()
    {
        // Stays null until the success callback assigns it, and the wait loop below relies on
        // that.
        List<CrateDefinition> crates = null;
        this.LoadingIndicator.Show(StringLookup.Lookup(1458721259), false);
        IServiceAnswer<List<CrateDefinition>> fetchAnswer = new ServiceAnswer<List<CrateDefinition>>(delegate(List<CrateDefinition> crateInventories)
        {
            crates = crateInventories;
            Utility.Console.Log(string.Concat(StringLookup.Lookup(1458721232), crates.Count, StringLookup.Lookup(1458743056)));
        }, delegate(ServiceBehaviour syncAnswer)
        {
            this.LoadingIndicator.Hide(StringLookup.Lookup(1458721259));
            // On failure the indicator is hidden and ErrorReporter.pdf receives the answer
            // together with an action that shows the indicator again.
            ErrorReporter.pdf(syncAnswer, new Action(delegate()
            {
                this.LoadingIndicator.Show(StringLookup.Lookup(1458721259), false);
            }));
        });
        FetchCratesService fetchService = this.ServiceRequestFactory.Create<FetchCratesService>();
        ((IAnswerOnComplete<List<CrateDefinition>>)fetchService).SetAnswer(fetchAnswer);
        // SkipCache makes this first fetch go past any cached crate list.
        fetchService.SkipCache();
        yield return fetchService;
        
        // Polls once per frame until the success callback has stored the list. If the request
        // fails, crates stays null and the loop keeps yielding.
        while (crates == null)
        {
            yield return null;
        }
        yield return crates.Count;
        
        this.LoadingIndicator.Hide(StringLookup.Lookup(1458721259));
        this.flushedInventoryGuid = string.Empty;
        // Takes crates[0] only when no crate is current and the list is non-empty. With an empty
        // list currentCrate stays null, so HasPendingCrate returns false and IsOwner lets the
        // screen go.
        if (this.currentCrate == null && 0 < crates.Count)
        {
            this.currentCrate = crates[0];
            // The log runs only when acaa exists and contains key 3. The message also reads key 4.
            if (this.currentCrate.acaa != null && this.currentCrate.acaa.ContainsKey(3))
            {
                string message = string.Format(StringLookup.Lookup(1458721082),
                                               this.currentCrate.abzw,
                                               this.currentCrate.acaa[3],
                                               this.currentCrate.acaa[4]);
                Utility.Console.Log(message);
            }
        }
        // A fresh fetch leaves nothing in progress, so both flags are set to let
        // CanProceedToNextCrate answer true.
        this.hackRecoverSessionState = true;
        this.hackAdvanceInventoryUpdateState = true;
    }
    
    //
    // Node commands
    //
    public void ShowCubeHintPopup(CommandParametersBase parameters)
    {
        CrateDefinition crate = this.GetCurrentCrate();
        int cubeIndex = parameters.GetInputParameters<int>();
        bool hasPadlockOn = parameters.GetInputParameters<bool>();
        GameObject cubeToShowPopupAt = parameters.GetInputParameters<GameObject>();
        Loot.CubeRarity rarity = Loot.CubeRarity.Undefined;
        int length = crate.acab.Count;
        bool isThePremiumCube = false;
        uint cubesIndex = 0;
        // Uses the combined cube index. With 3 entries in acab, index 1 reads acab[1], while index
        // 4 reads acac[1] and marks the cube as the premium one.
        if (cubeIndex < length)
        {
            cubesIndex = crate.acab[cubeIndex].GetCubeTypeId();
            rarity = crate.acab[cubeIndex].GetRarity();
        }
        else
        {
            isThePremiumCube = true;
            int adjustedIndex = cubeIndex - length;
            cubesIndex = crate.acac[adjustedIndex].GetCubeTypeId();
            rarity = crate.acac[adjustedIndex].GetRarity();
        }
        CubeTypeData cubeTypeData = this.CubeTypeRepository.GetCubeTypeData(new CubeTypeID(cubesIndex));
        // This reduces to: regular cubes are always accessible, and a premium cube is accessible
        // when crate.acaf() is true or the player is premium.
        bool hasAccess = crate.acaf() || isThePremiumCube && this.PlayerProfile.IsPremium() || !isThePremiumCube;
        
        if (hasPadlockOn)
        {
            // The padlocked case opens the popup at the given GameObject and then fills it with
            // the cube's type data and rarity. Any other case closes it with no target.
            this.openSalvageCrateDisplay.ToggleCubeHintPopupOn(true, cubeIndex, cubeToShowPopupAt, hasAccess);
            this.openSalvageCrateDisplay.SetCubeHintPopupInfo(cubeTypeData, rarity);
        }
        else
        {
            this.openSalvageCrateDisplay.ToggleCubeHintPopupOn(false, cubeIndex, null, false);
        }
    }
    
    public void ReceiveSingleCube(CommandParametersBase parameters)
    {
        int cubeIndex = parameters.GetInputParameters<int>();
        CrateDefinition crate = this.GetCurrentCrate();
        CrateDefinition.CubeSlotState slotState = new CrateDefinition.CubeSlotState();
        // acah fills slotState for the index. Its acaj gives the cube type, acai gates the send
        // below, and acal and acak go to the callback.
        crate.acah(cubeIndex, ref slotState);
        CubeTypeData cubeTypeData = this.CubeTypeRepository.GetCubeTypeData(new CubeTypeID(slotState.acaj));
        string cubeName = StringTableBase<StringTable>.Instance.GetString(cubeTypeData.nameStrKey);
        // Forwards the cube when crate.acaf() or the player's premium status allows it, or when
        // slotState.acai is false.
        if (crate.acaf() || this.PlayerProfile.IsPremium() || !slotState.acai)
        {
            this.PlayMakerSendCubeToFarmMissionSystem(cubeName, slotState.acal, slotState.acak);
        }
    }
    
    public void UpdateCratesRemainingLabel(CommandParametersBase parameters)
    {
        int numCrates = parameters.GetInputParameters<int>();
        this.openSalvageCrateDisplay.SetNumCratesRemaining(numCrates);
    }
    
    public void ToggleSidePanel(CommandParametersBase parameters)
    {
        bool enabled = parameters.GetInputParameters<bool>();
        if (enabled)
        {
            this.openSalvageCrateDisplay.ShowCubeListPanel();
        }
        else
        {
            this.openSalvageCrateDisplay.HideCubeListPanel();
        }
    }
    
    public void OnTimeTick(TimeSpan aDeltaTime)
    {
        // Ticks arrive whether or not the crate screen is showing, so nothing happens unless a
        // display is assigned and active.
        if (!IsCrateDisplayAssigned() || !openSalvageCrateDisplay.IsActive())
        {
            return;
        }
        CrateDefinition crate = this.GetCurrentCrate();
        int inventoryPendantCubesCount = crate.acab.Count;
        int numberOfCubes = crate.acab.Count + crate.acac.Count;
        // Walks every combined index but acts only on the acac part. With acab holding 2 and acac
        // holding 3, i values 2, 3 and 4 map to acac[0], acac[1] and acac[2].
        for (int i = 0; i < numberOfCubes; ++i)
        {
            if (i >= inventoryPendantCubesCount)
            {
                int adjustedIndex = i - inventoryPendantCubesCount;
                uint type = crate.acac[adjustedIndex].GetCubeTypeId();
                CubeTypeData cubeData = this.CubeTypeRepository.GetCubeTypeData(new CubeTypeID(type));
                string cubeName = StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey);
                uint amount = crate.acac[adjustedIndex].GetCount();
                Loot.CubeRarity rarity = crate.acac[adjustedIndex].GetRarity();
                PlayMakerSendCubeToFarmMissionSystem(cubeName, amount, rarity);
            }
        }
        // After the cubes are sent, a ForwardCommand is built with the looked-up label and
        // executed.
        LabelHolder label = new LabelHolder(StringLookup.Lookup(1458721038));
        CommandFactory.Build<ForwardCommand>().Inject(label).Execute();
    }
    
    public void AdvanceToNextCrate(CommandParametersBase parameters)
    {
        Utility.Console.Log(StringLookup.Lookup(1458721140));
        
        // The key is captured before the flags are cleared, because ProcessCrateCoroutine reads it
        // for the flush and ReceivePendingCrates compares against it.
        this.flushedInventoryGuid = currentCrate.abzw;
        this.hackRecoverSessionState = false;
        this.hackAdvanceInventoryUpdateState = false;
        
        // The flush, analytics and refetch run as a TaskRunner coroutine, so this handler returns
        // at once with both flags still false.
        TaskRunner.Instance.Run(new Func<IEnumerator>(ProcessCrateCoroutine));
    }
    
    private IEnumerator ProcessCrateCoroutine()
    {
        // Flushes the crate under the captured key. TaskWaitSequence shows the loading indicator
        // before the wait and hides it afterwards.
        FlushCrateService flushInventoryRequest = ServiceRequestFactory.Create<FlushCrateService, ResourceKey>(new ResourceKey(this.flushedInventoryGuid));
        TaskService<bool> taskService = new TaskService<bool>(flushInventoryRequest);
        yield return new TaskWaitSequence(taskService, delegate() {
            this.LoadingIndicator.Show(StringLookup.Lookup(1458721259), false);
        }, delegate() {
            this.LoadingIndicator.Hide(StringLookup.Lookup(1458721259));
        }).GetEnumerator();
        
        Utility.Console.Log(this.flushedInventoryGuid + StringLookup.Lookup(1458721211));
        // The flush has finished, so the first flag can be restored. The second flag waits for
        // ReceivePendingCrates.
        this.hackRecoverSessionState = true;
        // The cube count includes both lists unconditionally, while CalculateCrateValue counts
        // acac only when abzz is true.
        int cubeCount = this.currentCrate.acab.Count + this.currentCrate.acac.Count;
        long crateValue = this.CalculateCrateValue(this.currentCrate);
        Utility.Console.Log(StringLookup.Lookup(1458721160) + crateValue);
        AnalyticsEvents.SendCrateCollected(this.currentCrate.abzy, this.currentCrate.abzx, cubeCount, crateValue, this.currentCrate.abzz);
        
        // Unlike FetchCratesCoroutine, this refetch does not call SkipCache.
        FetchCratesService inventoryRequester = ServiceRequestFactory.Create<FetchCratesService>();
        TaskService<List<CrateDefinition>> fetchTaskService = new TaskService<List<CrateDefinition>>(inventoryRequester);
        yield return new TaskWaitSequence(fetchTaskService, delegate() {
            this.LoadingIndicator.Show(StringLookup.Lookup(1458721259), false);
        }, delegate() {
            this.LoadingIndicator.Hide(StringLookup.Lookup(1458721259));
        }).GetEnumerator();
        
        // Hands the refetched list to ReceivePendingCrates, which selects the next crate and
        // restores the second flag.
        ReceivePendingCrates(fetchTaskService.result);
    }
    
    public void GenerateNextCubes(CommandParametersBase parameters)
    {
        int numberOfRows = parameters.GetInputParameters<int>();
        List<uint> cubeTypeIds = new List<uint>();
        uint cubeTypeId = 0;
        CrateDefinition crate = this.GetCurrentCrate();
        int regularCubesCount = crate.acab.Count;
        int numberOfCubes = crate.acab.Count + crate.acac.Count;
        // Flattens the cube type ids in combined-index order, regular then premium. acab ids [5,
        // 7] and acac ids [9] give [5, 7, 9].
        for (int i = 0; i < numberOfCubes; ++i)
        {
            if (i < regularCubesCount)
            {
                cubeTypeId = crate.acab[i].GetCubeTypeId();
            }
            else
            {
                int adjustedIndex = i - regularCubesCount;
                cubeTypeId = crate.acac[adjustedIndex].GetCubeTypeId();
            }
            cubeTypeIds.Add(cubeTypeId);
        }
        // The request carries slotCache, and GetCubeGameObjectsRequest and destroyCubeGameObjects
        // later read that same cache.
        SpawnRequest spawnRequest = new SpawnRequest(this.slotCache, numberOfRows, cubeTypeIds);
        this.CommandFactory.Build<GenerateCubesCommand>().Inject(spawnRequest).Execute();
    }
    
    //
    // Playmaker
    //
    public void FlushLastCrateAndInventory(IPlayMakerDataRequest dataType)
    {
        Utility.Console.Log(StringLookup.Lookup(1458720957) + flushedInventoryGuid);
        // The flush is started with its own answer and is not awaited. The request's result is
        // delivered separately, inside the Reload callback.
        FlushCrateService flushInventoryRequest = ServiceRequestFactory.Create<FlushCrateService, ResourceKey>(new ResourceKey(flushedInventoryGuid));
        
        flushInventoryRequest.SetAnswer(new ServiceAnswer<bool>(delegate(bool res)
        {
            Utility.Console.Log(StringLookup.Lookup(1458720997));
        }, new Action<ServiceBehaviour>(ErrorReporter.pdf))).Execute();
        
        this.LoadingIndicator.Show(StringLookup.Lookup(1458711012), false);
        // The PlayMaker request is completed and the indicator hidden only after Reload calls
        // back.
        this.FrameRunner.Reload(new Action(delegate()
        {
            dataType.AssignResults(new FlushLastCrateAndInventoryRequestReturn());
            dataType.Execute();
            this.LoadingIndicator.Hide(StringLookup.Lookup(1458711012));
        }));
    }
    
    public void CanProceedToNextCrate(IPlayMakerDataRequest dataType)
    {
        // Answers true only when both flags are set, which means no advance is between its flush
        // and its refetch.
        if (this.hackRecoverSessionState && this.hackAdvanceInventoryUpdateState)
        {
            dataType.AssignResults(new CanProceedToNextCrateRequestReturn(true));
        }
        else
        {
            dataType.AssignResults(new CanProceedToNextCrateRequestReturn(false));
        }

        dataType.Execute();
    }

    public void GetNumCratesRemaining(IPlayMakerDataRequest dataType)
    {
        // Counts pending crates from a new fetch each time it is called. On failure
        // ErrorReporter.pdf receives the answer and this request is never executed.
        IServiceAnswer<List<CrateDefinition>> answer = new ServiceAnswer<List<CrateDefinition>>(delegate(List<CrateDefinition> crateInventories)
        {
            dataType.AssignResults(new GetNumCratesRemainingRequestResult(crateInventories.Count));
            dataType.Execute();
        }, new Action<ServiceBehaviour>(ErrorReporter.pdf));
        FetchCratesService request = ServiceRequestFactory.Create<FetchCratesService>();
        ((IAnswerOnComplete<List<CrateDefinition>>)request).SetAnswer(answer).Execute();
    }

    public void SetCrateDisplay(OpenSalvageCrateDisplay openSalvageCrateDisplay)
    {
        this.openSalvageCrateDisplay = openSalvageCrateDisplay;
    }

    public void ShowCrateScreen(int inCrateRows)
    {
        // Navigates to the crate screen first. An inactive display then gets a full setup of the
        // screen and its state machine, while an active one only has its remaining-crates label
        // updated with the passed value.
        this.ScreenService.ShowScreen(GuiScreens.CrateScreen);
        if (!IsSynced())
        {
            this.openSalvageCrateDisplay.SetupScreenAndStateMachine();
        }
        else
        {
            this.openSalvageCrateDisplay.SetNumCratesRemaining(inCrateRows);
        }
    }

    /// <summary>
    /// May return null. The callers dereference the result directly, so they assume a crate is
    /// loaded.
    /// </summary>
    private CrateDefinition GetCurrentCrate()
    {
        return this.currentCrate;
    }

    private void CreateGameObject(CommandParametersBase parameters)
    {
        string path = parameters.GetInputParameters<string>();
        FsmGameObject prefabLink = parameters.GetInputParameters<FsmGameObject>();
        // The built object is detached from any parent before position and rotation are applied.
        // It is then handed back to the state machine through the FsmGameObject.
        GameObject gameObject = this.GameObjectFactory.Build(path);
        gameObject.transform.parent = null;
        gameObject.transform.position = parameters.GetInputParameters<Vector3>();
        gameObject.transform.rotation = parameters.GetInputParameters<Quaternion>();
        prefabLink.Value = gameObject;
    }

    private void PlayAudioEvent(CommandParametersBase parameters)
    {
        string eventName = parameters.GetInputParameters<string>();
        Fabric.EventAction eventAction = parameters.GetInputParameters<Fabric.EventAction>();
        // The name and action read from the parameters are posted unchanged to the Fabric event
        // manager.
        Fabric.EventManager.Instance.PostEvent(eventName, eventAction);
    }

    private void OnFinishedReachedState(CommandParametersBase parameters)
    {
        // Clearing the crate first lets IsOwner return true when the navigator hides the current
        // screen.
        this.currentCrate = null;
        this.ScreenService.HideCurrentScreen(true);
    }

    private void toggleAwardPanelNodeCommandReceived(CommandParametersBase parameters)
    {
        bool awardPanelEnabled = parameters.GetInputParameters<bool>();
        CrateDefinition crate = this.GetCurrentCrate();

        // Each crate source reads a different acaa key: 1 for DailyLogin, 0 for Singleplayer, 2
        // for Rebate. For Rebate, the value is used as a string table key.
        if (crate.abzy == Loot.CrateSource.DailyLogin)
        {
            Loot.CrateCategory category = (Loot.CrateCategory)(Convert.ToInt32(crate.acaa[1]));
            this.openSalvageCrateDisplay.setDailyCrateInfo(crate.abzx, category);
        }
        else if (crate.abzy == Loot.CrateSource.Singleplayer)
        {
            int identifier = Convert.ToInt32(crate.acaa[0]);
            this.openSalvageCrateDisplay.setSinglePlayerCrateInfo(identifier);
        }
        else if (crate.abzy == Loot.CrateSource.Rebate)
        {
            string sourceString = crate.acaa[2];
            this.openSalvageCrateDisplay.setRebateCrateInfo(StringTableBase<StringTable>.Instance.GetString(sourceString));
        }
        // The panel is toggled for every source, including ones that match none of the branches
        // above.
        this.openSalvageCrateDisplay.ToggleAwardPanel(awardPanelEnabled, crate.abzy, crate.abzx);
    }

    private void ReceivePendingCrates(List<CrateDefinition> pendingCrates)
    {
        // Cleared first, so an empty list leaves no current crate.
        this.currentCrate = null;
        CrateDefinition pendingCrate = null;
        if (pendingCrates.Count > 0)
        {
            pendingCrate = pendingCrates[0];
            // Skips the just-flushed crate only when another one follows it. With [A, B] and A's
            // abzw equal to flushedInventoryGuid, B becomes current. With [A] alone, A stays
            // current.
            if (pendingCrate.abzw.CompareTo(this.flushedInventoryGuid) == 0 && (pendingCrates.Count > 1))
            { // If we are dealing with pending Inventory that is not closed then don't flush it.
                pendingCrate = pendingCrates[1];
            }
        }
        this.currentCrate = pendingCrate;
        // Logs under the same acaa key 3 condition as FetchCratesCoroutine, with a null check
        // first because the selection may be empty.
        if (this.currentCrate != null && this.currentCrate.acaa != null && this.currentCrate.acaa.ContainsKey(3))
        {
            string message = string.Format(StringLookup.Lookup(1458721082),
                this.currentCrate.abzw,
                this.currentCrate.acaa[3],
                this.currentCrate.acaa[4]);
            Utility.Console.Log(message);
        }
        // Restores the second flag. With the first flag already set in ProcessCrateCoroutine,
        // CanProceedToNextCrate now answers true.
        this.hackAdvanceInventoryUpdateState = true;
    }

    private void GetCubeGameObjectsRequest(IPlayMakerDataRequest dataType)
    {
        GetCubeGameObjectsRequestReturnResult gameObjects = new GetCubeGameObjectsRequestReturnResult();
        // Fixed at 8 slots, the same count destroyCubeGameObjects walks. Empty slots are stored as
        // null.
        gameObjects.cubeGameObjects = System.Array.CreateInstance(typeof(GameObject), 8);
        int numRealCubes = 0;
        for (int i = 0; i < 8; ++i)
        {
            gameObjects.cubeGameObjects.SetValue(slotCache.GetSlot(i), i);

            if (slotCache.GetSlot(i) != null)
            {
                numRealCubes++;
            }
        }
        // Both counts are half of the non-null slots, using integer division. Six filled slots
        // give 3 and 3, and five give 2 and 2.
        gameObjects.numberOfRegularCubesInCrate = numRealCubes / 2;
        gameObjects.numberOfPremiumCubesInCrate = numRealCubes / 2;
        
        dataType.AssignResults(gameObjects);
        dataType.Execute();
    }

    private void HasMoreCratesLeftRequest(IPlayMakerDataRequest dataType)
    {
        IServiceAnswer<List<CrateDefinition>> answer = new ServiceAnswer<List<CrateDefinition>>(delegate(List<CrateDefinition> crateInventories)
        {
            bool hasMoreCrates = crateInventories.Count > 0;
            int numberOfCratesRemaining = crateInventories.Count;
            dataType.AssignResults(new HasMoreCratesLeftRequestReturn(hasMoreCrates, numberOfCratesRemaining));
            dataType.Execute();
        }, new Action<ServiceBehaviour>(ErrorReporter.pdf));
        FetchCratesService request = ServiceRequestFactory.Create<FetchCratesService>();
        ((IAnswerOnComplete<List<CrateDefinition>>)request).SetAnswer(answer).Execute();
    }

    private void GetCrateTypeRequest(IPlayMakerDataRequest dataType)
    {
        CrateDefinition crate = this.GetCurrentCrate();
        // Besides answering the request, this also sets the crate icon on the display.
        openSalvageCrateDisplay.SetCurrentCrateIcon(crate.abzx);
        dataType.AssignResults(new GetCrateTypeRequestResult(crate.abzx));

        Utility.Console.Log(string.Concat(StringLookup.Lookup(1458720913), crate.abzx, StringLookup.Lookup(1458721016)));

        dataType.Execute();
    }

    private void GetCubeIsPremiumRequest(IPlayMakerDataRequest dataType)
    {
        GetCubeIsPremiumRequestInputParameters inp = dataType.GetInputParameters<GetCubeIsPremiumRequestInputParameters>();
        CrateDefinition crate = this.GetCurrentCrate();
        CrateDefinition.CubeSlotState slotState = new CrateDefinition.CubeSlotState();
        // acah resolves the combined index, and acai is returned as the cube's premium flag.
        crate.acah(inp.CubeIndex, ref slotState);
        dataType.AssignResults(new GetCubeIsPremiumRequestResult(slotState.acai));
        dataType.Execute();
    }

    private void GetCubeQuantityRequest(IPlayMakerDataRequest dataType)
    {
        GetCubeQuantityRequestInputParameters inputParameters = dataType.GetInputParameters<GetCubeQuantityRequestInputParameters>();
        CrateDefinition crate = this.GetCurrentCrate();
        uint amount = 0;
        int regularCubesCount = crate.acab.Count;
        // Same combined-index mapping as ShowCubeHintPopup. An index at or past acab.Count is
        // shifted into acac.
        if (inputParameters.CubeIndex < regularCubesCount)
        {
            amount = crate.acab[inputParameters.CubeIndex].GetCount();
        }
        else
        {
            int adjustedIndex = inputParameters.CubeIndex - regularCubesCount;
            amount = crate.acac[adjustedIndex].GetCount();
        }
        dataType.AssignResults(new GetCubeQuantityRequestResult(amount));
        dataType.Execute();
    }

    private void GetCubeRarityRequest(IPlayMakerDataRequest dataType)
    {
        GetCubeRarityRequestInputParameters inputParameters = dataType.GetInputParameters<GetCubeRarityRequestInputParameters>();
        CrateDefinition crate = this.GetCurrentCrate();
        CrateDefinition.CubeSlotState slotState = new CrateDefinition.CubeSlotState();
        crate.acah(inputParameters.CubeIndex, ref slotState);

        dataType.AssignResults(new GetCubeRarityRequestResult(slotState.acak));
        dataType.Execute();
    }

    private void GetCubeNameRequest(IPlayMakerDataRequest dataType)
    {
        GetCubeNameRequestInputParameters inputParameters = dataType.GetInputParameters<GetCubeNameRequestInputParameters>();
        CrateDefinition crate = this.GetCurrentCrate();
        CrateDefinition.CubeSlotState slotState = new CrateDefinition.CubeSlotState();
        crate.acah(inputParameters.CubeIndex, ref slotState);
        CubeTypeData cubeType = this.CubeTypeRepository.GetCubeTypeData(new CubeTypeID(slotState.acaj));

        string cubeName = StringTableBase<StringTable>.Instance.GetString(cubeType.nameStrKey);
         
        dataType.AssignResults(new GetCubeNameRequestResult(cubeName));
        dataType.Execute();
    }

    private void GetPlayerIsPremiumRequest(IPlayMakerDataRequest dataType)
    {
        CrateDefinition crate = this.GetCurrentCrate();
        // Counts as premium when the player is premium or crate.acaf() is true. The buy-premium
        // button is shown only when neither holds.
        bool isPremium = this.PlayerProfile.IsPremium() || crate.acaf();
        this.openSalvageCrateDisplay.ToggleBuyPremiumButton(!isPremium);
        dataType.AssignResults(new GetPlayerIsPremiumRequestResult(isPremium));
        dataType.Execute();
    }

    void destroyCubeGameObjects()
    {
        // Clean up old cube GameObjects
        for (int i = 0; i < 8; ++i)
        {
            // Destroys each object still held in the 8 slots. The cache is then reset so
            // GetCubeGameObjectsRequest counts no stale cubes.
            GameObject cube = slotCache.GetSlot(i);
            if (cube != null)
            {
                GameObject.Destroy(cube);
            }
        }
        
        slotCache.Reset();
    }

    private long CalculateCrateValue(CrateDefinition crate)
    {
        // Sums count times recycle cost for each reward. For example, one acab reward of 3 at cost
        // 10 gives 30, and one acac reward of 2 at cost 50 adds 100 only when abzz is true, for
        // 130.
        long totalValue = 0L;
        for (int i = 0; i < crate.acab.Count; ++i)
        {
            CubeReward reward = crate.acab[i];
            long cubeValue = this.CubeValueProvider.GetRecycleCost((CubeTypeID)reward.GetCubeTypeId());
            // The uint count is promoted to long before multiplying, so the product is computed in
            // 64 bits.
            totalValue += reward.GetCount() * cubeValue;
        }
        if (crate.abzz)
        {
            for (int i = 0; i < crate.acac.Count; ++i)
            {
                CubeReward reward = crate.acac[i];
                long cubeValue = this.CubeValueProvider.GetRecycleCost((CubeTypeID)reward.GetCubeTypeId());
                totalValue += reward.GetCount() * cubeValue;
            }
        }
        return totalValue;
    }
}
