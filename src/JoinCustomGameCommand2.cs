/*
 * Groups several game-side pieces that share injected services. AiDestroyedCubesBonusEngine keeps
 * a per-bot dictionary of destroyed cubes, fills it from confirmed hit events, and sends it to the
 * server as one command, either at once for aimed hits or through the base engine's Schedule.
 * PlayerTargetTooltip turns damage, removal and load events for the local player target into show
 * or hide callbacks plus a sound. JoinCustomGameCommand2 runs the custom-game join as one
 * coroutine that chains service requests behind loading labels and stops at the first failure or
 * refusal. A bounds holder, a mouse input record and a pooled beam spawner complete the file.
 */
using Fabric;
using RCNetwork.Events;
using Services.Web.Photon;
using Simulation;
using Simulation.Hardware.Weapons;
using Simulation.SinglePlayer;
using Svelto.Command;
using Svelto.Context;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Each bot's LookupTable lives in Tables from Add until Remove, and OnResponse is registered only
/// between OnDependenciesInjected and OnFrameworkDestroyed.
/// </summary>
internal sealed class AiDestroyedCubesBonusEngine : DelayedEventEngine, IInitialize, IWaitForFrameworkDestruction, ITickable
{
  /// <summary>
  /// One blob serves every ProcessBatch call, and SetCounters refills it before each dispatch.
  /// </summary>
  private CounterTableBlob counterTable = new CounterTableBlob();

  [Inject]
  public HitRegistrar EventBus
  {
    private get;
    set;
  }

  [Inject]
  public INetworkCommandDispatcher RequestSender
  {
    private get;
    set;
  }

  public void OnDependenciesInjected()
  {
    EventBus.AddHitConfirmed(OnResponse);
    Subscribe();
  }

  public override void Add(INode a)
  {
    if(a is AIAgentDataComponentsNode)
    {
      var node = a as AIAgentDataComponentsNode;
      // The key is the bot's playerId, the same value OnResponse reads as context.targetId. The
      // -1f is the scale that OnResponse tests with GetScale() < 0 before it calls Schedule.
      Tables.Add(node.aiBotIdData.playerId, new LookupTable(node.destroyedCubesBonusComponent.cachedDestroyedCubes, -1f));
    }
  }

  public override void Remove(INode a)
  {
    if(a is AIAgentDataComponentsNode)
    {
      var node = a as AIAgentDataComponentsNode;

      LookupTable nn;

      // A table that is still present goes to Cancel before its entry is dropped, the same call
      // OnResponse makes after an immediate batch.
      if(Tables.TryGetValue(node.aiBotIdData.playerId, out nn))
      {
        Cancel(nn);
      }

      Tables.Remove(node.aiBotIdData.playerId);
    }
  }

  void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
  {
    EventBus.RemoveHitConfirmed(OnResponse);
    Unsubscribe();
  }

  /// <summary>
  /// All accumulated counts go out in a single DestroyCubesBonusRequest. When OnResponse calls
  /// this, the dictionary is the one from GetTable, so clearing it restarts that bot's count from
  /// empty.
  /// </summary>
  protected override void ProcessBatch(Dictionary<int, Dictionary<uint, uint>> destroyedCubesCache)
  {
    counterTable.SetCounters(destroyedCubesCache);
    RequestSender.DispatchCommandOne(NetworkEvent.DestroyCubesBonusRequest, counterTable);
    destroyedCubesCache.Clear();
  }

  public override Type[] AcceptedNodes()
  {
    return new Type[]{typeof(AIAgentDataComponentsNode)};
  }

  /// <summary>
  /// Obstructed hits are ignored entirely. An aimed hit flushes the counts at once and cancels any
  /// pending schedule. An unaimed hit schedules a batch only while GetScale() is below zero, so
  /// further unaimed hits only add counts.
  /// </summary>
  private void OnResponse(TargetingContext context)
  {
    if(!context.isObstructed)
    {
      var nn = Tables[context.targetId];
      var cachedDestroyedCubes = nn.GetTable();

      // Counts from this hit are added before the flush-or-schedule choice, so an aimed hit's own
      // cubes are part of the batch it sends.
      CountCubeTypes(context.sourceId, context.hitCandidates, cachedDestroyedCubes);

      if(context.isAiming)
      {
        ProcessBatch(cachedDestroyedCubes);
        Cancel(nn);
      }
      else if(nn.GetScale() < 0f)
      {
        Schedule(nn);
      }
    }
  }
}

/// <summary>
/// The tooltip holds no visibility state itself; it only raises onCombatStateChanged for
/// subscribers and plays the matching sound.
/// </summary>
internal class PlayerTargetTooltip : IInitialize, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IFrameworkLifecycle
{
  [Inject]
  internal HitRegistrar SignalBus
  {
    private get;
    set;
  }

  [Inject]
  internal PlayerEventHub TargetEvents
  {
    private get;
    set;
  }

  [Inject]
  internal TargetIdIndex TargetRegistry
  {
    private get;
    set;
  }

  [Inject]
  internal TargetLockTracker TargetChecker
  {
    private get;
    set;
  }

  [Inject]
  internal IGameObjectFactory GameObjectFactory
  {
    get;
    set;
  }

  [Inject]
  internal TargetRegistryService TargetSelector
  {
    private get;
    set;
  }

  private event Action<int, bool> onCombatStateChanged;

  void IInitialize.OnDependenciesInjected()
  {
    // Damage and removal both end in the delayed show path, and a finished load ends in an
    // immediate hide.
    this.SignalBus.AddTargetDamaged(new Action<int, int>(this.OnEntityStateAdded));
    this.TargetEvents.AddCompleted(new Action<LoadRequest>(this.OnPlayerLoadCompleted));
    this.SignalBus.AddTargetRemoved(new Action<int>(this.OnEntityStateRemoved));
  }

  public virtual void OnFrameworkInitialized()
  {
    // The built object is deactivated at once, so it is created here but not shown.
    GameObject gameObject = this.GameObjectFactory.Build(StringLookup.Lookup(1458826938));
    gameObject.SetActive(false);
  }

  private void OnPlayerLoadCompleted(LoadRequest request)
  {
    // Only the local player target triggers the hide; other loads are ignored.
    if(this.TargetChecker.IsLocalTarget(TargetType.Player, request.Id))
    {
      this.ToggleTargetHealth(request.Id, false);
    }
  }

  void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
  {
    // New delegate instances can remove the earlier ones because delegates compare equal when they
    // wrap the same method on the same target.
    this.SignalBus.RemoveTargetDamaged(new Action<int, int>(this.OnEntityStateAdded));
    this.TargetEvents.RemoveCompleted(new Action<LoadRequest>(this.OnPlayerLoadCompleted));
    this.SignalBus.RemoveTargetRemoved(new Action<int>(this.OnEntityStateRemoved));
  }

  public void SubscribeVisibility(Action<int, bool> onHealthChanged)
  {
    this.onCombatStateChanged += onHealthChanged;
  }

  public void UnsubscribeVisibility(Action<int, bool> onHealthChanged)
  {
    this.onCombatStateChanged -= onHealthChanged;
  }

  /// <summary>
  /// Removal reuses the damage path with entityID as both ids, so after the delay that id is
  /// checked again for registration.
  /// </summary>
  private void OnEntityStateRemoved(int entityID)
  {
    this.OnEntityStateAdded(entityID, entityID);
  }

  private void OnEntityStateAdded(int entityID, int unitID)
  {
    if(this.TargetChecker.IsLocalTarget(TargetType.Player, entityID))
    {
      // The show is delayed 3 seconds on a coroutine, and each qualifying event starts its own
      // coroutine.
      TaskRunner.Instance.Run(this.InternalOnEntityStateAdded(3f, unitID));
    }
  }

  /// <summary>
  /// The delay drops by Time.deltaTime once per frame and the coroutine yields while it is still
  /// positive. With 3f and steady 0.016 s frames it yields 187 times and leaves the loop on the
  /// 188th subtraction, at -0.008. If unitID is no longer registered by then, the current local
  /// target id is shown instead.
  /// </summary>
  private IEnumerator InternalOnEntityStateAdded(float delay, int unitID)
  {
    while((delay -= Time.deltaTime) > 0f)
    {
      yield return null;
    }

    if(!this.TargetSelector.IsRegistered(TargetType.Player, unitID))
    {
      unitID = this.TargetChecker.GetLocalTargetId();
    }

    this.ToggleTargetHealth(unitID, true);
  }

  /// <summary>
  /// Returns true at the first known player in the local player's group, and returns false for an
  /// empty list.
  /// </summary>
  private bool HasAnyTarget()
  {
    IList<int> knownUnitsIDs = this.TargetRegistry.GetTargetIds(TargetType.Player);
    for(int i = 0; i < knownUnitsIDs.Count; i++)
    {
      if(this.TargetChecker.IsSameGroupAsLocal(TargetType.Player, knownUnitsIDs[i]))
      {
        return true;
      }
    }

    return false;
  }

  private void ToggleTargetHealth(int unitID, bool toggle)
  {
    // With no subscriber, nothing happens and no sound plays either.
    if(this.onCombatStateChanged != null)
    {
      this.onCombatStateChanged(unitID, toggle);
      this.PlayIndicatorSound(toggle);
    }
  }

  private void PlayIndicatorSound(bool toggle)
  {
    if(toggle)
    {
      EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipAppear), EventAction.PlaySound);
    }
    else
    {
      EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipDisappear), EventAction.PlaySound);
    }
  }
}

internal sealed class PlayerProfileNode2 : NodeWithID
{
  public IToggleable Data;
  public BodyData Info;
}

/// <summary>
/// Execute only starts the coroutine, and all results and errors are handled inside it.
/// </summary>
internal sealed class JoinCustomGameCommand2 : ICommand
{
  [Inject]
  internal IServiceRequestFactory RequestFactory
  {
    private get;
    set;
  }

  [Inject]
  internal ServiceContext ServiceFactory
  {
    private get;
    set;
  }

  [Inject]
  internal ScreenNavigator ScreenNavigator
  {
    private get;
    set;
  }

  [Inject]
  internal LoadingScreenController LoadingIndicator
  {
    get;
    private set;
  }

  [Inject]
  internal EventDispatcher3 Dispatcher
  {
    get;
    private set;
  }

  public void Execute()
  {
    TaskRunner.Instance.Run(new Func<IEnumerator>(this.CreateJoinCustomGameIterator));
  }

  /// <summary>
  /// The order is fixed: fetch the current session, run the roster and party step, run the lobby
  /// step, create a session, fetch again, and then open the screen and dispatch the join. Each stop
  /// path ends the coroutine without opening the screen.
  /// </summary>
  public IEnumerator CreateJoinCustomGameIterator()
  {
    IEnumerator sessionFetchEnumerator = this.CreateSessionFetchIterator();
    yield return sessionFetchEnumerator;
    // Current is read after the nested iterator has run, so it holds CreateSessionFetchIterator's
    // last value: a ServiceBehaviour on failure, otherwise a GameSessionSnapshot.
    if(sessionFetchEnumerator.Current is ServiceBehaviour)
    {
      ErrorReporter.pdf(sessionFetchEnumerator.Current as ServiceBehaviour);
      yield return null;
      yield break;
    }

    GameSessionSnapshot snapshot = sessionFetchEnumerator.Current as GameSessionSnapshot;
    if(snapshot.sessionResponse == CustomGameSessionRetrieveResponse.PlayerIsInvitedOnly)
    {
      ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725650))), null, true);
      // An invite-only response shows a dialog and stops the flow.
      yield return null;
      yield break;
    }

    // SessionRetrieved only logs the username and does not stop the flow.
    if(snapshot.sessionResponse == CustomGameSessionRetrieveResponse.SessionRetrieved)
    {
      Logger.LogError(StringLookup.Lookup(1458725717), string.Format(StringLookup.Lookup(1458725527), Authentication.User.Instance().Username), null, null);
    }

    yield return this.CreateSessionRetrieveIterator();
    yield return this.CreateLobbyConnectIterator();

    CreateCustomSessionRequest sessionCreationRequest = this.RequestFactory.Create<CreateCustomSessionRequest>();
    sessionCreationRequest.ClearCache();
    TaskService<SessionCreationResponseCode> sessionCreationServiceTask = new TaskService<SessionCreationResponseCode>(sessionCreationRequest);
    // One label is shown before the wait, handed to both TaskWaitSequence callbacks, and hidden
    // again once the wait returns.
    this.LoadingIndicator.Show(StringLookup.Lookup(1458725624), false);
    yield return new TaskWaitSequence
    (
      sessionCreationServiceTask,
      delegate
      {
        this.LoadingIndicator.Show(StringLookup.Lookup(1458725624), false);
      },
      delegate
      {
        this.LoadingIndicator.Hide(StringLookup.Lookup(1458725624));
      }
    ).GetEnumerator();
    this.LoadingIndicator.Hide(StringLookup.Lookup(1458725624));
    // A failed request ends the flow with no dialog.
    if(!sessionCreationServiceTask.succeeded)
    {
      yield break;
    }

    if(sessionCreationServiceTask.result == SessionCreationResponseCode.AlreadyInSession)
    {
      ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725601))), null, true);
    }

    if(sessionCreationServiceTask.result == SessionCreationResponseCode.SessionCreateError)
    {
      ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725428))), null, true);
    }

    // SessionCreated is the only result that goes on. Codes that have a dialog stop here after the dialog is
    // shown.
    if(sessionCreationServiceTask.result != SessionCreationResponseCode.SessionCreated)
    {
      yield break;
    }

    // A second fetch reads back the newly created session, whose roomName the join event needs.
    IEnumerator sessionCreationEnumerator = this.CreateSessionFetchIterator();
    yield return sessionCreationEnumerator;
    if(sessionCreationEnumerator.Current is ServiceBehaviour)
    {
      ErrorReporter.pdf(sessionCreationEnumerator.Current as ServiceBehaviour);
      yield return null;
      yield break;
    }

    this.ScreenNavigator.ShowScreen(GuiScreens.CustomGameScreen);
    GameSessionSnapshot bjs2 = (GameSessionSnapshot)sessionCreationEnumerator.Current;
    JoinSessionEvent message = new JoinSessionEvent(bjs2.session.roomName);
    // The event is passed by ref to Dispatch.
    this.Dispatcher.Dispatch(ref message);
  }

  /// <summary>
  /// The lobby is created only when the membership check succeeds and returns a non-null result. In
  /// every other case the method ends without creating it.
  /// </summary>
  public IEnumerator CreateLobbyConnectIterator()
  {
    this.LoadingIndicator.Show(StringLookup.Lookup(1458725835), false);
    CheckMembershipRequest membershipRequest = ((IServiceRequestFactory)this.ServiceFactory).Create<CheckMembershipRequest>();
    TaskService<InviteRequestResponse> membershipTask = new TaskService<InviteRequestResponse>(membershipRequest);
    yield return new TaskWaitSequence
    (
      membershipTask,
      delegate
      {
        this.LoadingIndicator.Show(StringLookup.Lookup(1458725835), false);
      },
      delegate
      {
        this.LoadingIndicator.Hide(StringLookup.Lookup(1458725835));
      }
    ).GetEnumerator();
    if(membershipTask.succeeded)
    {
      this.LoadingIndicator.Hide(StringLookup.Lookup(1458725835));
      if(membershipTask.result != null)
      {
        this.LoadingIndicator.Show(StringLookup.Lookup(1458716184), false);
        LobbyCreateRequest lobbyCreateRequest = ((IServiceRequestFactory)this.ServiceFactory).Create<LobbyCreateRequest>();
        TaskService lobbyCreateTask = new TaskService(lobbyCreateRequest);
        yield return new TaskWaitSequence
        (
          lobbyCreateTask,
          delegate
          {
            this.LoadingIndicator.Show(StringLookup.Lookup(1458716184), false);
          },
          delegate
          {
            this.LoadingIndicator.Hide(StringLookup.Lookup(1458716184));
          }
        ).GetEnumerator();
        if(lobbyCreateTask.succeeded)
        {
          this.LoadingIndicator.Hide(StringLookup.Lookup(1458716184));
        }
      }
    }
  }

  /// <summary>
  /// The party is left only when the roster request succeeds and its result reports IsNew().
  /// </summary>
  public IEnumerator CreateSessionRetrieveIterator()
  {
    this.LoadingIndicator.Show(StringLookup.Lookup(1458725835), false);
    ClanDataRequest2 rosterRequest = ((IServiceRequestFactory)this.ServiceFactory).Create<ClanDataRequest2>();
    TaskService<RosterList> rosterTask = new TaskService<RosterList>(rosterRequest);
    yield return new TaskWaitSequence
    (
      rosterTask,
      delegate
      {
        this.LoadingIndicator.Show(StringLookup.Lookup(1458725835), false);
      },
      delegate
      {
        this.LoadingIndicator.Hide(StringLookup.Lookup(1458725835));
      }
    ).GetEnumerator();
    this.LoadingIndicator.Hide(StringLookup.Lookup(1458725835));
    if(rosterTask.succeeded && rosterTask.result.IsNew())
    {
      this.LoadingIndicator.Show(StringLookup.Lookup(1458713153), false);
      LeavePartyRequest leavePartyRequest = ((IServiceRequestFactory)this.ServiceFactory).Create<LeavePartyRequest>();
      TaskService leavePartyTask = new TaskService(leavePartyRequest);
      yield return new TaskWaitSequence
      (
        leavePartyTask,
        delegate
        {
          this.LoadingIndicator.Show(StringLookup.Lookup(1458713153), false);
        },
        delegate
        {
          this.LoadingIndicator.Hide(StringLookup.Lookup(1458713153));
        }
      ).GetEnumerator();
      this.LoadingIndicator.Hide(StringLookup.Lookup(1458713153));
    }
  }

  /// <summary>
  /// Yields the task first, then one final value for callers to read from Current: the service
  /// behaviour on failure or the snapshot on success. ClearCache runs before the task is wrapped.
  /// </summary>
  public IEnumerator CreateSessionFetchIterator()
  {
    CustomGameSessionRequest getJsonLobbiesList = this.RequestFactory.Create<CustomGameSessionRequest>();
    getJsonLobbiesList.ClearCache();
    TaskService<GameSessionSnapshot> getJsonLobbiesListTask = new TaskService<GameSessionSnapshot>(getJsonLobbiesList);
    this.LoadingIndicator.Show(StringLookup.Lookup(1458725675), false);
    yield return getJsonLobbiesListTask;
    this.LoadingIndicator.Hide(StringLookup.Lookup(1458725675));
    if(!getJsonLobbiesListTask.succeeded)
    {
      yield return getJsonLobbiesListTask.behaviour;
      yield break;
    }

    yield return getJsonLobbiesListTask.result;
  }
}

/// <summary>
/// Min starts at int.MaxValue and Max at int.MinValue on every axis, so a new instance begins with
/// Min greater than Max on each axis.
/// </summary>
internal sealed class IntBoundsData
{
  public Int3 MinBounds = Int3.one * int.MaxValue;
  public Int3 MaxBounds = Int3.one * int.MinValue;

  public IntBoundsData()
  {
  }

  /// <summary>
  /// Takes both corners from source.
  /// </summary>
  public IntBoundsData(IntBoundsData source)
  {
    this.MinBounds = source.MinBounds;
    this.MaxBounds = source.MaxBounds;
  }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct MouseButtonInput
{
  private MouseButton mouseButton;

  private MouseButtonState state;

  private Vector2 screenPosition;

  public MouseButtonInput(MouseButton mouseButton, MouseButtonState mouseState, Vector2 position)
  {
    // Assigning a default instance first sets every field, which a struct constructor must do
    // before it can call instance methods such as the setters.
    this = new MouseButtonInput();
    this.SetButton(mouseButton);
    this.SetButtonState(mouseState);
    this.SetPosition(position);
  }

  public MouseButton GetButton()
  {
    return this.mouseButton;
  }

  private void SetButton(MouseButton value)
  {
    this.mouseButton = value;
  }

  public MouseButtonState GetButtonState()
  {
    return this.state;
  }

  private void SetButtonState(MouseButtonState value)
  {
    this.state = value;
  }

  public Vector2 GetPosition()
  {
    return this.screenPosition;
  }

  private void SetPosition(Vector2 value)
  {
    this.screenPosition = value;
  }
}

/// <summary>
/// Beams are pooled by prefab name. The fabricateBeam delegate is built once in the constructor and
/// reused for every pool call.
/// </summary>
internal sealed class EmpMainBeamFactory
{
  private Func<EmpMainBeamBehaviour> fabricateBeam;

  private GameObject cachedPrefab;

  public EmpMainBeamFactory()
  {
    this.fabricateBeam = new Func<EmpMainBeamBehaviour>(this.InternalFabricateBeam);
  }

  [Inject]
  public IGameObjectFactory GameObjectFactory
  {
    get;
    set;
  }

  [Inject]
  public EmpMainBeamPool BeamPool
  {
    get;
    set;
  }

  public void Preallocate(GameObject prefab, int initialPoolSize)
  {
    // cachedPrefab is set before the pool can call fabricateBeam, because InternalFabricateBeam
    // instantiates whatever prefab it holds.
    this.cachedPrefab = prefab;
    this.BeamPool.Preallocate(this.cachedPrefab.name, initialPoolSize, this.fabricateBeam);
  }

  public EmpMainBeamBehaviour Spawn(GameObject prefab, Vector3 position, float animSpeed, Vector3 scale)
  {
    this.cachedPrefab = prefab;
    // The prefab name is the pool key, and fabricateBeam is passed in so the pool can build an
    // instance from the prefab just stored.
    EmpMainBeamBehaviour empMainBeamBehaviour = this.BeamPool.Use(this.cachedPrefab.name, this.fabricateBeam);
    empMainBeamBehaviour.transform.position = position;
    empMainBeamBehaviour.transform.localScale = scale;
    empMainBeamBehaviour.SetAnimationSpeed(animSpeed);
    empMainBeamBehaviour.SetPool(this.BeamPool);
    // Activation comes last, after position, scale, speed and pool are set.
    empMainBeamBehaviour.gameObject.SetActive(true);
    return empMainBeamBehaviour;
  }

  private EmpMainBeamBehaviour InternalFabricateBeam()
  {
    // Unity appends "(Clone)" to instantiated names, so the name is reset to the prefab's to match
    // the pool key. The copy stays inactive until Spawn activates it.
    GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.cachedPrefab);
    gameObject.name = this.cachedPrefab.name;
    gameObject.SetActive(false);
    return gameObject.GetComponent<EmpMainBeamBehaviour>();
  }
}
