/// <summary>
/// Reacts to the quarantine node's alerts with voice-over audio events, damages the targeted
/// machine in half-second windows, shows a one-shot confirmation popup, handles garage slot
/// selection and robot renaming, uploads save snapshots, and toggles block colliders as the
/// quarantine machine enters or leaves a shield. Dependencies arrive through property injection,
/// and several classes start a loop or handler once injection completes and stop it on framework
/// destruction. WeaponTargetEngine accumulates frame time, then spreads damage from a random
/// highlighted block and sends the resulting block list through a command. CountdownDialog and
/// ShieldContactEngine are small state machines driven by ticks or notifications, while
/// GarageSlotController and UploadSaveDataRequest wrap service requests.
/// </summary>
internal sealed class AudioFabricEventRelay : Svelto.Context.IWaitForFrameworkDestruction {
	private SoundEventQueue _audioEventDispatcher;
	private TargetLockTracker _entityFunctions;
	private LocalObserver _renderAlertObserver;

	public AudioFabricEventRelay (LocalObserver renderAlertObserver){
		this._renderAlertObserver = renderAlertObserver;
		// Registration happens in the constructor, before property injection, so _OnAlert relies
		// on AudioState being injected before any Start or Failed alert arrives.
		_renderAlertObserver.AddAction (new Svelto.Observer.ObserverAction<TileState> (this._OnAlert));
	}

	[Svelto.IoC.InjectAttribute]
	internal SoundEventQueue AudioEvents {
		private get {
			return this._audioEventDispatcher;
		} 
		set {
			this._audioEventDispatcher = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal TargetLockTracker AudioState {
		private get {
			return this._entityFunctions;
		} 
		set {
			this._entityFunctions = value;
		} 
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed () {
		// A fresh delegate over the same instance and method compares equal to the one added in
		// the constructor.
		this._renderAlertObserver.RemoveAction (new Svelto.Observer.ObserverAction<TileState> (this._OnAlert));
	}

	/// <summary>
	/// Start and Failed choose their event by whether attackData.Row belongs to the local group:
	/// for a local group Start plays the defender activation and Failed plays the defended line;
	/// otherwise the attacker activation and failed lines play. Kinds not listed here play nothing.
	/// </summary>
	void _OnAlert (ref TileState attackData){
		switch (attackData.Kind) {
			case AudioEventKind.Approaching:
				_DispatchAudioEvent (AudioFabricGameEvents.VO_RBA_EQ_Warning);
				break;
			case AudioEventKind.Start:
				if (this._entityFunctions.IsLocalGroup (attackData.Row)) {
					_DispatchAudioEvent (AudioFabricGameEvents.VO_RBA_EQ_DEF_Activate);
				} else {
					_DispatchAudioEvent (AudioFabricGameEvents.VO_RBA_EQ_ATT_Activate);
				}
				break;
			case AudioEventKind.Defended:
			// Defended and Cancelled share one deactivation event.
			case AudioEventKind.Cancelled:
				_DispatchAudioEvent (AudioFabricGameEvents.VO_RBA_EQ_Deactivated);
				break;
			case AudioEventKind.Failed:
				if (this._entityFunctions.IsLocalGroup (attackData.Row)) {
					_DispatchAudioEvent (AudioFabricGameEvents.VO_RBA_EQ_Defended);
				} else {
					_DispatchAudioEvent (AudioFabricGameEvents.VO_RBA_EQ_Failed);
				}
				break;
			case AudioEventKind.Destroyed:
				_DispatchAudioEvent (AudioFabricGameEvents.VO_RBA_EQ_Destroyed);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Logs the enum name before posting the event's name to the injected queue.
	/// </summary>
	void _DispatchAudioEvent (AudioFabricGameEvents gameEvent){
		Utility.Console.Log (StringLookup.Lookup (1458817266) + gameEvent.ToString ());
		this._audioEventDispatcher.Post (AudioFabricEvent.Name (gameEvent));
	}
}
internal sealed class WeaponTargetEngine : Svelto.ECS.SingleNodeEngine<LobbyPlayerNode>, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction {
	private Svelto.ServiceLayer.IServiceRequestFactory _serviceRequestFactory;
	private PowerFlowSolver _hostileEntityFunctions;
	private WeaponTargetMap _entityComponentsDB;
	private ElapsedTimer _entityRepository;
	private Svelto.Command.ICommandFactory _commandFactory;
	private ConfigProvider _tickProvider;
	private TargetIdIndex _weaponEntityFunctions;
	/// <summary>
	/// _timer counts every frame, while _tickCounter counts only frames where IsActive held, so a
	/// window can elapse with no active time and cause no damage.
	/// </summary>
	float _timer;
	float _tickCounter;
	int _damage;
	SendDamagedByEnemyShieldCommand _applyDamageCommand;
	LobbyPlayerNode _enhancedQuarantineNode;
	/// <summary>
	/// Both collections are cleared and refilled each damage window rather than reallocated;
	/// Propagate and BuildResultList write into them by ref.
	/// </summary>
	System.Collections.Generic.Dictionary<CubeEntity, int> _targetedGridBlocks =
		new System.Collections.Generic.Dictionary<CubeEntity, int> (30);
	System.Collections.Generic.List<CubeSegment> _attackingMachineBlockPositions = new System.Collections.Generic.List<CubeSegment> (20);
	EffectBatch _subtractHealthData = new EffectBatch ();

	public WeaponTargetEngine (){
	}

	[Svelto.IoC.InjectAttribute]
	internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory {
		private get {
			return this._serviceRequestFactory;
		} 
		set {
			this._serviceRequestFactory = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal PowerFlowSolver TargetingService {
		private get {
			return this._hostileEntityFunctions;
		} 
		set {
			this._hostileEntityFunctions = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal WeaponTargetMap TargetStore {
		private get {
			return this._entityComponentsDB;
		} 
		set {
			this._entityComponentsDB = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal ElapsedTimer TargetQuery {
		get {
			return this._entityRepository;
		} 
		private set {
			this._entityRepository = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal Svelto.Command.ICommandFactory CommandFactory {
		private get {
			return this._commandFactory;
		} 
		set {
			this._commandFactory = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal ConfigProvider TimerService {
		private get {
			return this._tickProvider;
		} 
		set {
			this._tickProvider = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal TargetIdIndex HardwareQuery {
		private get {
			return this._weaponEntityFunctions;
		} 
		set {
			this._weaponEntityFunctions = value;
		} 
	}

	void Svelto.IoC.IInitialize.OnDependenciesInjected () {
		// The command is built once and reused, with new data injected before each Execute.
		this._applyDamageCommand = _commandFactory.Build<SendDamagedByEnemyShieldCommand> ();
		// _StartTicking is handed to jic here and to jid on destruction.
		this._tickProvider.jic(_StartTicking);
		// The damage value arrives asynchronously through _OnDamageLoaded; until then _damage is
		// 0, so each window computes zero damage blocks.
		BalanceRequest getQuarantineMaxDamageRequest = this._serviceRequestFactory.
			Create <BalanceRequest> ();
		
		getQuarantineMaxDamageRequest.SetAnswer (new Svelto.ServiceLayer.ServiceAnswer <TimingData>
			(_OnDamageLoaded));
		getQuarantineMaxDamageRequest.Execute ();
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed () {
		this._tickProvider.jid(_StartTicking);
	}

	/// <summary>
	/// Only one node is tracked; a later Add replaces the earlier one, and Remove clears it
	/// whatever node is passed.
	/// </summary>
	protected override void Add (LobbyPlayerNode node){
		this._enhancedQuarantineNode = node;
	}

	protected override void Remove (LobbyPlayerNode node){
		this._enhancedQuarantineNode = null;
	}

	void _StartTicking () {
		TaskRunner.Instance.AllocateNewTaskRoutine ().SetEnumerator (new Svelto.Tasks.LoopActionEnumerator (TickEQs)).Start ();
	}

	/// <summary>
	/// Example: frames of 0.2 s, with the node active for the last two, give _timer 0.6 and
	/// _tickCounter 0.4 on the third frame; the window closes, damage is computed from 0.4 s, and
	/// both counters reset.
	/// </summary>
	void TickEQs () {
		_timer += UnityEngine.Time.deltaTime;
		if (IsActive ()) {
			_tickCounter += UnityEngine.Time.deltaTime;
		}

		if (_timer > 0.5f) {
			// Damage runs only when some active time accrued in the window, which also guarantees
			// _enhancedQuarantineNode was non-null during at least one of its frames.
			if (_tickCounter > 0.0f) {
				_SetTargetedEnemyBlocks ();
				_SetDamagingBlocks ();
			}

			_ResetTickValues ();
		}
	}

	/// <summary>
	/// Active means the node's linked flag is set and the index reports a player target for the
	/// node body's player id.
	/// </summary>
	bool IsActive () {
		if (_enhancedQuarantineNode != null) {
			bool eqIsActive = _enhancedQuarantineNode.linkedData.GetFlagTwo ();
			int ownerNetworkID = _enhancedQuarantineNode.body.GetPlayerId ();
			return eqIsActive &&
			_weaponEntityFunctions.HasTarget (Simulation.Hardware.Weapons.TargetType.Player, ownerNetworkID);
		} else {
			return false;
		}
	}

	/// <summary>
	/// Both collections are cleared first, so a window with no highlighted objects leaves an empty
	/// result and _SetDamagingBlocks sends nothing.
	/// </summary>
	void _SetTargetedEnemyBlocks () {
		_targetedGridBlocks.Clear ();
		_attackingMachineBlockPositions.Clear ();


		int ownerNetworkID = _enhancedQuarantineNode.body.GetTargetId ();
		IVoxelGrid quarantineShape = _entityComponentsDB.Get 
			(Simulation.Hardware.Weapons.TargetType.Player, _enhancedQuarantineNode.body.GetTargetId ());
		System.Collections.Generic.HashSet<CubeEntity> possibleTargets = quarantineShape.GetHighlightedObjects ();
		if (possibleTargets.Count > 0) {
			CubeEntity randomGridBlockPosition = _SelectRandomPosition (possibleTargets);
			// Scales damage by active seconds and rounds up: _damage 10 and _tickCounter 0.52 give
			// ceil(5.2) = 6 blocks.
			int amountOfDamageBlocks = UnityEngine.Mathf.CeilToInt (_damage * _tickCounter);
			_hostileEntityFunctions.Propagate (randomGridBlockPosition, amountOfDamageBlocks, 1.0f, ref _targetedGridBlocks);
		}

		if (_targetedGridBlocks.Count > 0) {
			// Turns the targeted grid blocks into the list of block positions that
			// _SetDamagingBlocks will send.
			_hostileEntityFunctions.BuildResultList (ownerNetworkID, _targetedGridBlocks, ref _attackingMachineBlockPositions);
		}
	}

	void _SetDamagingBlocks () {
		if (_attackingMachineBlockPositions.Count > 0) {
			int defenderBattleGroupID = _enhancedQuarantineNode.body.GetTargetId ();
			// The batch is stamped with the elapsed seconds from the injected timer and carries
			// the target id and the block list filled in this window.
			_subtractHealthData.Set (defenderBattleGroupID, _entityRepository.GetElapsedSeconds (), _attackingMachineBlockPositions);
			_applyDamageCommand.Inject (_subtractHealthData);
			_applyDamageCommand.Execute ();
		}
	}

	void _ResetTickValues () {
		_tickCounter = 0.0f;
		_timer = 0.0f;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so randomIndex is 0 to Count-1.
	/// The first MoveNext reaches element 0 and each loop pass advances one more: with Count 4 and
	/// randomIndex 2, three MoveNext calls land on the third element in enumeration order. An empty
	/// set is never passed, because the caller checks Count first.
	/// </summary>
	CubeEntity _SelectRandomPosition (System.Collections.Generic.HashSet<CubeEntity> positions) {
		System.Collections.Generic.HashSet<CubeEntity>.Enumerator gridPositionIndex = positions.GetEnumerator ();
		int randomIndex = UnityEngine.Random.Range (0, positions.Count);
		gridPositionIndex.MoveNext ();
		for (int index = 0; index < randomIndex; index++) {
			gridPositionIndex.MoveNext ();
		}
		return gridPositionIndex.Current;
	}

	void _OnDamageLoaded (TimingData response) {
		// The response's inputSourceID field is used as the damage-per-second figure.
		_damage = response.inputSourceID;
	}
}
internal sealed partial class CountdownDialog : Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.ITickableBase {
	private InfoDialogComponent _popupFunctions;
	int _panelType = 0;
	System.Action<bool> _powerDownPopupCallback;
	/// <summary>
	/// States go Idle, then ExecuteMethod after Configure, then WaitingForCallback once the popup
	/// is shown, and back to Idle on response.
	/// </summary>
	CountdownDialogState _processState = CountdownDialogState.Idle;
	bool _enablePopup = false;

	public CountdownDialog (){
	}

	[Svelto.IoC.InjectAttribute]
	public InfoDialogComponent DialogService {
		private get {
			return this._popupFunctions;
		} 
		set {
			this._popupFunctions = value;
		} 
	}

	/// <summary>
	/// Until this is called, Tick ignores a pending Configure, so the popup stays queued rather
	/// than lost.
	/// </summary>
	internal void Activate () {
		_enablePopup = true;
	}

	internal void Configure (int panelType, System.Action<bool> powerDownPopupInteractionCallback) {
		this._panelType = panelType;
		this._powerDownPopupCallback = powerDownPopupInteractionCallback;
		_processState = CountdownDialogState.ExecuteMethod;
	}

	/// <summary>
	/// The popup is shown once per Configure: after showing, the state leaves ExecuteMethod, so
	/// later ticks do nothing until Configure runs again.
	/// </summary>
	public void Tick (float deltaTime) {
		if (!_enablePopup) {
			return;
		}

		if (_processState == CountdownDialogState.ExecuteMethod) {
			_ShowConfirmPopupWindow ();
			_processState = CountdownDialogState.WaitingForCallback;
		}
	}

	void _ShowConfirmPopupWindow () {
		string messageString;
		// Panel type 1 uses its own template; any other value uses the second one. In both, a
		// placeholder is replaced with the panel type's text.
		if (_panelType == 1)
			messageString = StringTableBase<StringTable>.Instance.GetReplaceString (StringLookup.Lookup (1458755270), StringLookup.Lookup (1458755106), _panelType.ToString ());
		else
			messageString = StringTableBase<StringTable>.Instance.GetReplaceString (StringLookup.Lookup (1458755081), StringLookup.Lookup (1458755106), _panelType.ToString ());

		DialogOptions confirmationData = new DialogOptions (StringTableBase<StringTable>.Instance.GetString (StringLookup.Lookup (1458755188)),
			                      messageString,
			                      StringTableBase<StringTable>.Instance.GetString (StringLookup.Lookup (1458748550)),
			                      () => _OnPopupResponse (true));
		this._popupFunctions.Show (confirmationData);
	}

	void _OnPopupResponse (bool userResponse) { 
		_processState = CountdownDialogState.Idle;
		_powerDownPopupCallback (userResponse);
	}
}
internal sealed class GarageSlotController {
	private GarageMediator _robotFactoryFunctions;
	private GarageSlotController2 _updateFunctions;
	private Svelto.ServiceLayer.IServiceRequestFactory _serviceRequestFactory;
	private CubeEventsSource _mothershipTapashProxy;
	private LoadingScreenController _mothershipViewFunctions;
	Mothership.GarageView garageView;

	public GarageSlotController (Svelto.IoC.IContainer container){
		// Injection must finish before SetCommands, because _updateFunctions is only assigned by
		// the container.
		container.Inject (this);
		_updateFunctions.SetCommands (this);
	}

	[Svelto.IoC.InjectAttribute]
	internal GarageMediator SlotState {
		private get {
			return this._robotFactoryFunctions;
		} 
		set {
			this._robotFactoryFunctions = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal GarageSlotController2 GarageState {
		private get {
			return this._updateFunctions;
		} 
		set {
			this._updateFunctions = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory {
		private get {
			return this._serviceRequestFactory;
		} 
		set {
			this._serviceRequestFactory = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal CubeEventsSource RosterService {
		private get {
			return this._mothershipTapashProxy;
		} 
		set {
			this._mothershipTapashProxy = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal LoadingScreenController ButtonView {
		private get {
			return this._mothershipViewFunctions;
		} 
		set {
			this._mothershipViewFunctions = value;
		} 
	}

	public void SelectSlot (uint slotNumber) {
		// Re-selecting the current slot returns early, so neither the garage refresh nor the
		// analytics event runs.
		if (slotNumber == _robotFactoryFunctions.GetCurrentSlot ())
			return;

		_robotFactoryFunctions.SelectSlot (slotNumber);
		_robotFactoryFunctions.RefreshGarageName ();
		_robotFactoryFunctions.FinishEditing ();
		_robotFactoryFunctions.OpenGarageScreen ();

		AnalyticsEvents.SendEvent (DeltaDNAEventName.garageSlotSelected);
	}

	public void ActivateSlot (uint slot) {
		ActivateSlotRequest switchSlotRequest = this._serviceRequestFactory.Create <ActivateSlotRequest, uint> (slot);
		switchSlotRequest.Execute ();
	}

	public void RenameRobot (string robotName) {
		// Nothing is shown or sent unless SetGarageName accepts the name.
		if (_robotFactoryFunctions.SetGarageName (robotName)) {
			_mothershipViewFunctions.Show (StringLookup.Lookup (1458717364), false);

			var request = this._serviceRequestFactory.Create <RenameRobotRequest, NamedId> (new NamedId (_robotFactoryFunctions.GetCurrentSlot (), robotName));
			// On failure the error is reported with _OnRenameRetry as its retry callback and the
			// loading screen is hidden; _OnRenameRetry only shows the screen again under the same
			// key.
			request.SetAnswer (new Svelto.ServiceLayer.ServiceAnswer<string> (_OnRobotRenamed, (Svelto.ServiceLayer.ServiceBehaviour behaviour) => {
				ErrorReporter.pdf (behaviour, _OnRenameRetry);
				_mothershipViewFunctions.Hide (StringLookup.Lookup (1458717364));
			}));
			request.Execute ();
		}
	}
	void _OnRobotRenamed (string confirmed) {
		_mothershipViewFunctions.Hide (StringLookup.Lookup (1458717364));
		AnalyticsEvents.SendEvent (DeltaDNAEventName.robotNamed);
	}
	void _OnRenameRetry () {
		_mothershipViewFunctions.Show (StringLookup.Lookup (1458717364), false);
	}
}
internal sealed class UploadSaveDataRequest : ServiceRequestBase8, ITask2, Svelto.ServiceLayer.IServiceRequest<GameModeSnapshot>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.Tasks.ITask {
	GameModeSnapshot _serialized2BytesArray;
	bool _isDone;

	public UploadSaveDataRequest () : base (StringLookup.Lookup (1458746903), StringLookup.Lookup (1458827902), 0){
	}

	protected override byte GetOperationCode (){
		// Sent as the operation code of the request built in BuildRequest.
		return 15;
	}

	public override bool IsNonBlocking (){
		return true;
	}

	public bool isDone {
		get {
			return _isDone;
		}
	}

	/// <summary>
	/// isDone becomes true as soon as base.Execute returns, in line with IsNonBlocking returning
	/// true, and also on failure.
	/// </summary>
	public override void Execute () {
		base.Execute ();
		_isDone = true;
	}

	/// <summary>
	/// Must be called before the request is built, because BuildRequest calls Serialize on the
	/// stored snapshot.
	/// </summary>
	public void Inject (GameModeSnapshot serialized2BytesArray) {
		_serialized2BytesArray = serialized2BytesArray;
	}

	protected override ExitGames.Client.Photon.OperationRequest BuildRequest (){
		ExitGames.Client.Photon.OperationRequest returnedObject = new ExitGames.Client.Photon.OperationRequest ();
		returnedObject.Parameters = new System.Collections.Generic.Dictionary<byte, object> ();
		// The serialized snapshot is the request's only parameter, under key 11.
		returnedObject.Parameters [(byte)11] = _serialized2BytesArray.Serialize ();
		returnedObject.OperationCode = GetOperationCode ();
		return returnedObject;
	}

	protected override void OnFailed (System.Exception exception){
		base.OnFailed(exception);
		_isDone = true;
	}
}
internal sealed class ShieldContactEngine : Svelto.ECS.Internal.INodesEngine, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction {
	private IDamageIndicatorEvents _damageFunctions;
	private TargetLockTracker _entityFunctions;
	private ConfigProvider _tickProvider;
	/// <summary>
	/// Set when a shield notification finds the quarantine machine inside the shield, and cleared
	/// by the per-frame check once it has left.
	/// </summary>
	bool _isRayBlocked;
	LobbyPlayerNode _enhancedQuarantineNode;
	InventoryNode _shieldNode;

	public ShieldContactEngine (){
	}

	[Svelto.IoC.InjectAttribute]
	internal IDamageIndicatorEvents NodeEvents {
		private get {
			return this._damageFunctions;
		} 
		set {
			this._damageFunctions = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal TargetLockTracker StateQuery {
		private get {
			return this._entityFunctions;
		} 
		set {
			this._entityFunctions = value;
		} 
	}

	[Svelto.IoC.InjectAttribute]
	internal ConfigProvider UpdateTimer {
		private get {
			return this._tickProvider;
		} 
		set {
			this._tickProvider = value;
		} 
	}

	void Svelto.IoC.IInitialize.OnDependenciesInjected () {
		this._damageFunctions.OnShieldStateChanged(PreventCollisionWhenEnhancedQuarantine);
		this._tickProvider.jic(_StartTicking);
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed () {
		this._damageFunctions.UnsubscribeOnShieldStateChanged(PreventCollisionWhenEnhancedQuarantine);
		this._tickProvider.jid(_StartTicking);
	}

	/// <summary>
	/// Node types this engine asks to receive through Add and Remove.
	/// </summary>
	public System.Type[] AcceptedNodes () {
		return new System.Type[2] {
			typeof(InventoryNode),
			typeof(LobbyPlayerNode)
		};
	}
	public void Add (Svelto.ECS.INode node) {
		if (node is InventoryNode) {
			_shieldNode = node as InventoryNode;
		} else if (node is LobbyPlayerNode) {
			_enhancedQuarantineNode = node as LobbyPlayerNode;
		}
	}
	public void Remove (Svelto.ECS.INode node) {
		if (node is InventoryNode) {
			_shieldNode = null;
		} else if (node is LobbyPlayerNode) {
			_enhancedQuarantineNode = null;
		}
	}

	/// <summary>
	/// Runs every frame from _StartTicking. While marked blocked, it re-tests the quarantine
	/// machine's centre of mass and re-enables the colliders once it is outside the shield.
	/// </summary>
	void PreventCollisionWhenEnhancedQuarantine () {
		if (_shieldNode != null && _isRayBlocked) {
			InventoryData shieldData = _shieldNode.Inventory;
			MovementData2 quarantineData = _enhancedQuarantineNode.movement;
			UnityEngine.Vector3 vector1 = quarantineData.rb.worldCenterOfMass;
			if (!_IsEntityInShield (shieldData, vector1)) {
				_isRayBlocked = false;
				_ToggleEQColliders (true);
			}
		}
	}

	/// <summary>
	/// Ignores machines of the local group. For others, being within the shield triggers a position
	/// test whose result sets the blocked flag and disables the colliders while blocked; otherwise
	/// the colliders are disabled.
	/// </summary>
	void PreventCollisionWhenEnhancedQuarantine (int machineInstanceID, bool isWithinShield) {
		if (!_entityFunctions.IsLocalGroup (machineInstanceID)) {
			if (isWithinShield) {
				InventoryData shieldData = _shieldNode.Inventory;
				MovementData2 quarantineData = _enhancedQuarantineNode.movement;
				UnityEngine.Vector3 vector1 = quarantineData.rb.worldCenterOfMass;
				_isRayBlocked = _IsEntityInShield (shieldData, vector1);
				_ToggleEQColliders (!_isRayBlocked);
			} else {
				_ToggleEQColliders (false);
			}
		}
	}
	/// <summary>
	/// The point must lie inside the capsule on the horizontal plane and inside every sphere in
	/// full 3D.
	/// </summary>
	bool _IsEntityInShield (InventoryData shieldData, UnityEngine.Vector3 shooterPos) {
		int index;
		UnityEngine.Vector3 handleOffsetFromMothership;
		UnityEngine.Vector3 boundingSphereOffsetFromMothership = shieldData.position;

		SphereBounds sphereData;

		sphereData = shieldData.shieldCapsuleCollider;
		handleOffsetFromMothership = boundingSphereOffsetFromMothership + sphereData.center - shooterPos;
		// Dropping y makes the capsule test horizontal only: an offset of (3, 5, 4) becomes (3, 0,
		// 4) with squared length 25, which fails against a squared radius of 16.
		handleOffsetFromMothership.y = 0.0f;

		if (handleOffsetFromMothership.sqrMagnitude > sphereData.squaredRadius)
			return false;

		SphereBounds[] boundingSpheres = shieldData.shieldSphereColliders;
		// A null sphere array counts as outside, even if the capsule test passed.
		if (boundingSpheres != null) {
			for (index = 0; index < boundingSpheres.Length; index++) {
				handleOffsetFromMothership = boundingSphereOffsetFromMothership + boundingSpheres [index].center - shooterPos;
				if (handleOffsetFromMothership.sqrMagnitude > boundingSpheres [index].squaredRadius)
					return false;
			}
		} else {
			return false;
		}
		return true;
	}

	void _ToggleEQColliders (bool enable) {
		_shieldNode.Inventory.EnableMachineBlockCollider (enable);
	}

	void _StartTicking () {
		TaskRunner.Instance.AllocateNewTaskRoutine ().SetEnumerator (new Svelto.Tasks.LoopActionEnumerator (PreventCollisionWhenEnhancedQuarantine)).Start ();
	}
}
