/*
 * Brings one AI-controlled machine into play when Execute runs, using the values stored by Setup.
 * It sets and activates the machine, then WireMachine registers it with the injected services
 * under a machine id derived from the player id. WireMachine also adds behaviour, ownership, input
 * and audio components and builds an entity from a descriptor of them. Spawn then registers the
 * player id with further services, grounds the rigidbody below the spawning point, and raises a
 * refreshed event with a load request last.
 */
using System;
using Simulation;
using Simulation.Hardware;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Weapons;
using Simulation.Sight;
using Simulation.SinglePlayer;
using Svelto.Command;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class SpawnAiMachineCommand : ICommand
{
	private string _playerName;
	private int _playerId;
	private WeaponSessionData _machine;
	private int _teamId;
	private float _speedMultiplier;
	private float _turnMultiplier;
	private PathNode _startNode;
	private bool _isAlly;
	private SpawningPoint _spawningPoint;

	[Inject]
	public TargetRegistryService AiTargetingService { private get; set; }

	[Inject]
	public IntCounterMap AiMovementService { private get; set; }

	[Inject]
	public StringTable2 AiInputService { private get; set; }

	[Inject]
	public TargetIdIndex AiSightService { private get; set; }

	[Inject]
	public TargetRegistry AiWeaponService { private get; set; }

	[Inject]
	public RigidbodyRegistry AiVisibilityService { private get; set; }

	[Inject]
	public WeaponRaycastRegistry AiHealthService { private get; set; }

	[Inject]
	public AiTeamService AiTeamService { private get; set; }

	[Inject]
	public TargetLockTracker AiSpawnPointService { private get; set; }

	[Inject]
	public WeaponTargetMap AiOwnershipService { private get; set; }

	[Inject]
	public CubeObjectProvider AiBehaviorService { private get; set; }

	[Inject]
	public PlayerEventHub AiSoundService { private get; set; }

	[Inject]
	public SelectionTracker AiStunService { private get; set; }

	[Inject]
	public TeamColorizer AiRemovalService { private get; set; }

	[Inject]
	public IEntityFactory EntityFactory { get; private set; }

	[Inject]
	public IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

	public void Execute()
	{
		Spawn();
	}

	/// <summary>
	/// Must run before Execute, which reads every stored value; it returns the same instance so the
	/// two calls can be chained.
	/// </summary>
	public SpawnAiMachineCommand Setup(int playerId, int teamId, string playerName, WeaponSessionData machine, PathNode startNode, float speedMultiplier, float turnMultiplier, bool isAlly, SpawningPoint spawningPoint)
	{
		_playerId = playerId;
		_teamId = teamId;
		_playerName = playerName;
		_machine = machine;
		_startNode = startNode;
		_speedMultiplier = speedMultiplier;
		_turnMultiplier = turnMultiplier;
		_isAlly = isAlly;
		_spawningPoint = spawningPoint;
		return this;
	}

	private void Spawn()
	{
		// The machine id is twice the player id, so player 3 gets machine 6. WireMachine keys its
		// registrations by this id, while most calls after it use the player id.
		int machineId = _playerId * 2;
		_machine.ShotIndex = machineId;
		// The machine is shown, and its components wired and the entity built, before it is mapped
		// to its player.
		_machine.Root.SetActive(true);
		WireMachine(machineId);
		AiTargetingService.RegisterTarget(TargetType.Player, _playerId, machineId);
		AiStunService.Register(_playerId, _playerName);
		AiInputService.SetString(_playerId, _playerName);
		AiMovementService.AddEntry(_playerId, 0);
		AiSpawnPointService.AddTarget(TargetType.Player, _playerId, _teamId);
		AiSightService.AddTarget(TargetType.Player, _playerId);
		// Passes true for machines that are not allies.
		AiRemovalService.ColorizeHierarchy(!_isAlly, _machine.Root);
		Quaternion rotation = _spawningPoint.transform.rotation;
		Vector3 position = _spawningPoint.transform.position;
		// The spawning point only seeds the pose. PlaceOnGround moves it onto the ground below
		// before it is written to the first hit's rigidbody.
		PlaceOnGround(_machine.Buffer, _machine.Hits[0].cachedBody, ref position, ref rotation);
		_machine.Hits[0].cachedBody.position = position;
		_machine.Hits[0].cachedBody.rotation = rotation;
		LoadRequest request = new LoadRequest(_playerId, _playerName, _teamId, _isAlly, _machine, true);
		AiSoundService.RaiseRefreshed(request);
	}

	/// <summary>
	/// The ray starts fromOffset.y above the spawn position and reaches 16 units down on the hover
	/// mask. A hit tilts the rotation by the slope from world up to the hit normal and anchors at
	/// the hit point; without a hit, the original pose is the anchor.
	/// </summary>
	private void PlaceOnGround(TransformPair transformPair, Rigidbody rigidbody, ref Vector3 position, ref Quaternion rotation)
	{
		Quaternion groundRotation = rotation;
		Vector3 groundPosition = position;
		Vector3 rayOrigin = groundPosition + Vector3.up * transformPair.fromOffset.y;
		Vector3 centerOfMass = rigidbody.centerOfMass;
		float bottom = transformPair.toOffset.y - transformPair.fromOffset.y * 0.5f;
		float heightAboveBottom = centerOfMass.y - bottom;
		// This leaves centerOfMass.y equal to bottom minus 0.2. For example, toOffset.y 1 and
		// fromOffset.y 2 give a bottom of 0, so y becomes -0.2, whatever the original centre of
		// mass height.
		centerOfMass.y -= 0.2f + heightAboveBottom;
		RaycastHit hit;
		bool hitGround = Physics.Raycast(rayOrigin, Vector3.down, out hit, 16f, PhysicsLayers.HoverMask);
		if (hitGround)
		{
			Quaternion slope = Quaternion.FromToRotation(Vector3.up, hit.normal);
			groundRotation = slope * groundRotation;
			groundPosition = hit.point;
		}
		// Subtracting the rotated local point puts that point on the anchor. This leaves the
		// computed bottom 0.2 units above it along the machine's up axis.
		position = groundPosition - groundRotation * centerOfMass;
		rotation = groundRotation;
	}

	/// <summary>
	/// Requires Hits to be non-empty. The first entry's rigidbody object supplies the raycast and
	/// input wrapper and receives the visibility toggles, while behaviour, ownership and audio
	/// components are added to the root.
	/// </summary>
	private void WireMachine(int machineId)
	{
		GameObject root = _machine.Root;
		Rigidbody rigidbody = _machine.Hits[0].cachedBody;
		GameObject rigidbodyObject = rigidbody.gameObject;
		AiTargetingService.AddTargetId(TargetType.Player, _playerId, machineId);
		AIWeaponRaycast weaponRaycast = rigidbody.GetComponent<AIWeaponRaycast>();
		AiHealthService.Register(machineId, weaponRaycast);
		AiTeamService.RegisterGameObject(TargetType.Player, machineId, root);
		AiVisibilityService.Register(TargetType.Player, machineId, rigidbody);
		AiWeaponService.RegisterArg(TargetType.Player, machineId, _machine.Wielder);
		AiWeaponService.RegisterGe(TargetType.Player, machineId, _machine.Stats);
		AiOwnershipService.Add(TargetType.Player, machineId, _machine.Rig);
		AIEnemyBehaviorTreeImplementor behaviorTree = root.AddComponent<AIEnemyBehaviorTreeImplementor>();
		// LoadData runs before SetBehaviorGlobalVariables below, which hands the tree its start
		// node, movement data, input wrapper, raycast and target transform.
		behaviorTree.LoadData();
		AIGameObjectMovementData movementData = new AIGameObjectMovementData();
		movementData.SetPlayerId(_playerId);
		movementData.SetPlayerName(_playerName);
		movementData.SetTeamId(_teamId);
		AIInputWrapper inputWrapper = rigidbody.GetComponent<AIInputWrapper>();
		// The horizontal radius is half the bounds diagonal flattened to the ground plane. Bounds
		// (2,1,3) and (-2,0,0) give (4,0,3), length 5, radius 2.5.
		Vector3[] bounds = CubeFaceUtility.GetBounds(_machine.Muzzles);
		Vector3 diagonal = bounds[0] - bounds[1];
		diagonal.y = 0f;
		float horizontalRadius = diagonal.magnitude * 0.5f;
		movementData.SetRigidbody(rigidbody);
		movementData.SetHorizontalRadius(horizontalRadius);
		movementData.SetSpeedMultiplier(_speedMultiplier);
		movementData.SetTurnMultiplier(_turnMultiplier);
		movementData.SetBounds(bounds);
		movementData.SetGameObject(root);
		AIWeaponShootingFeedbackComponent shootingFeedback = new AIWeaponShootingFeedbackComponent();
		behaviorTree.SetBehaviorGlobalVariables(_startNode, movementData, inputWrapper, weaponRaycast, _machine.Buffer.toTransform);
		MachineOwnerMonoBehaviour owner = root.AddComponent<MachineOwnerMonoBehaviour>();
		owner.SetOwnedByMe(false);
		owner.SetOwnedByAi(true);
		owner.SetOwner(_playerId, machineId);
		// The team comes from IsLocalGroup for the team id, not from the isAlly flag used for
		// colouring.
		owner.ownerTeam = AiSpawnPointService.IsLocalGroup(_teamId) ? TeamId.MyTeam : TeamId.EnemyTeam;
		MachineInputMonoBehaviour machineInput = root.AddComponent<MachineInputMonoBehaviour>();
		MachineStunMonoBehaviour machineStun = root.AddComponent<MachineStunMonoBehaviour>();
		MachineRigidbodyTransformImplementor rigidbodyTransform = root.AddComponent<MachineRigidbodyTransformImplementor>();
		RemoveEntityImplementor removeEntity = root.AddComponent<RemoveEntityImplementor>();
		AssistBonusComponent assistBonus = new AssistBonusComponent();
		DestroyedCubesCache destroyedCubes = new DestroyedCubesCache();
		AutoRegenHealData autoRegenHeal = new AutoRegenHealData();
		ProtectTeamMateBonusState protectTeamMateBonus = new ProtectTeamMateBonusState();
		HealedCubesBonus healedCubesBonus = new HealedCubesBonus();
		HealingAssistBonusComponent healingAssistBonus = new HealingAssistBonusComponent();
		AIScoreHolder scoreHolder = new AIScoreHolder();
		AIBotIdData botIdData = new AIBotIdData(_playerId, _teamId, machineId);
		AITargetInfo targetInfo = new AITargetInfo();
		// Copied after SetHorizontalRadius so the target info holds the computed radius.
		targetInfo.horizontalRadius = movementData.horizontalRadius;
		targetInfo.rigidBody = rigidbody;
		movementData.SetTargetInfo(targetInfo);
		movementData.SetTargetTransform(_machine.Buffer.toTransform);
		WeaponFireStateComponent weaponFireState = new WeaponFireStateComponent();
		EquippedWeaponComponent equippedWeapon = new EquippedWeaponComponent();
		AudioGameObjectComponentImplementor audioComponent = root.AddComponent<AudioGameObjectComponentImplementor>();
		audioComponent.Initialise(rigidbodyObject);
		MachineStunState stunState = new MachineStunState(machineId);
		AIPlayerSpotterImplementor playerSpotter = root.AddComponent<AIPlayerSpotterImplementor>();
		FlagNotifier flagNotifier = new FlagNotifier(machineId);
		flagNotifier.GetFlagDispatcher().value = true;
		MachineInvisibilityMonoBehaviour invisibility = root.AddComponent<MachineInvisibilityMonoBehaviour>();
		MovementState2 movementState = new MovementState2();
		ProgressInfo progressInfo = new ProgressInfo();
		MachineFunctionalState functionalState = new MachineFunctionalState();
		// Objects created above but left out of this array are not passed to the entity factory,
		// so a new component must be added here too.
		AIMachineEntityDescriptor descriptor = new AIMachineEntityDescriptor(new object[]
		{
			behaviorTree, machineStun, rigidbodyTransform, owner, machineInput, removeEntity, botIdData, movementData,
			assistBonus, destroyedCubes, autoRegenHeal, protectTeamMateBonus, healedCubesBonus, healingAssistBonus,
			inputWrapper, shootingFeedback, weaponFireState, equippedWeapon, scoreHolder, audioComponent, stunState,
			playerSpotter, flagNotifier, invisibility, progressInfo, functionalState, movementState
		});
		// Wiring runs before BuildEntity, and both use this descriptor; the entity is built under
		// machineId.
		EntityWiring.WireFullEntity(_machine, descriptor);
		EntityFactory.BuildEntity(machineId, descriptor);
		// The factory calls AddOptimizationsToggle, so the component goes on the rigidbody's
		// object, not the root.
		ToggleOptimizationsOnVisibility optimizationsToggle = MonoBehaviourFactory.Build<ToggleOptimizationsOnVisibility>(AddOptimizationsToggle);
		OptimizationsOnVisibilitySettings optimizationsSettings = new OptimizationsOnVisibilitySettings();
		optimizationsSettings.maxCameraActivityDistance = 200f;
		optimizationsToggle.InitialiseOptimizationsOnVisibilitySettings(optimizationsSettings);
		ToggleScriptsOnVisibility scriptsToggle = MonoBehaviourFactory.Build<ToggleScriptsOnVisibility>(AddScriptsToggle);
		ScriptsOnVisibilitySettings scriptsSettings = new ScriptsOnVisibilitySettings();
		scriptsSettings.cameraLowerInactivityDistance = 45f;
		scriptsSettings.cameraUpperInactivityDistance = 50f;
		scriptsSettings.maxCameraActivityDistance = 200f;
		scriptsToggle.InitialiseScriptsOnVisibilitySettings(scriptsSettings);
	}

	/// <summary>
	/// Callback for MonoBehaviourFactory.Build; AddScriptsToggle does the same for the scripts
	/// toggle.
	/// </summary>
	private ToggleOptimizationsOnVisibility AddOptimizationsToggle()
	{
		return _machine.Hits[0].cachedBody.gameObject.AddComponent<ToggleOptimizationsOnVisibility>();
	}

	private ToggleScriptsOnVisibility AddScriptsToggle()
	{
		return _machine.Hits[0].cachedBody.gameObject.AddComponent<ToggleScriptsOnVisibility>();
	}
}
