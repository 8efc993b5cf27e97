/*
 * Spawns a remote player's machine into the scene, and keeps screen-edge indicators updated for
 * machines whose stun value is set. SpawnRemoteMachine fetches the machine data and attaches an
 * input wrapper to each body. It registers the primary machine, and a secondary one when present,
 * under per-player ids across the injected registries, and builds an entity for each. It then
 * snaps the machine to the ground, places its first body, attaches a ticker driving an
 * AimAssistController, and raises a refresh event. ScreenEdgeIndicatorEngine pushes clamped
 * viewport positions each tick while an observed flag is true, and SphereBounds stores a centre
 * with its radius pre-squared.
 */
using System.Collections.Generic;
using System.IO;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;
using TargetType = Simulation.Hardware.Weapons.TargetType;

/// <summary>
/// Depends on every [Inject] property being set before SpawnRemoteMachine runs; none of them is
/// null-checked here.
/// </summary>
internal class RemoteMachineSpawner
{
	[Inject]
	public TargetRegistryService TargetStateRegistry { private get; set; }

	[Inject]
	public IntCounterMap LevelService { private get; set; }

	[Inject]
	public StringTable2 NameService { private get; set; }

	[Inject]
	public TargetIdIndex VisibilityService { private get; set; }

	[Inject]
	public WeaponTargetMap ModelService { protected get; set; }

	[Inject]
	public RigidbodyRegistry PhysicsService { private get; set; }

	[Inject]
	public TargetRegistry ModuleSettings { protected get; set; }

	[Inject]
	public TargetLockTracker TeamService { private get; set; }

	[Inject]
	public WeaponRaycastRegistry StatsService { private get; set; }

	[Inject]
	public AiTeamService ViewService { protected get; set; }

	[Inject]
	public EntityMap UpdaterRegistry { protected get; set; }

	[Inject]
	public Svelto.Factories.IMonoBehaviourFactory ComponentFactory { protected get; set; }

	[Inject]
	public PoolRegistry RemoteClientRegistrar { protected get; set; }

	[Inject]
	public MachineFactory ConfigSource { protected get; set; }

	[Inject]
	public Svelto.Command.ICommandFactory CommandFactory { protected get; set; }

	[Inject]
	public ShotResolver DataSource { protected get; set; }

	[Inject]
	public CubeObjectProvider SceneSource { protected get; set; }

	[Inject]
	public PlayerEventHub EventBus { protected get; set; }

	[Inject]
	public LobbyCountdownTicker MachineIndex { private get; set; }

	[Inject]
	public MachineLoader MachineDataStore { private get; set; }

	[Inject]
	public MachineInputRouter InputClients { private get; set; }

	[Inject]
	public SelectionTracker NetworkIdentityService { private get; set; }

	[Inject]
	public RemoteMachineRegistry RemoteMachines { get; set; }

	[Inject]
	public TeamColorizer ActivationService { private get; set; }

	[Inject]
	public InputFeed InputStream { protected get; set; }

	[Inject]
	public Svelto.ECS.IEntityFactory EntityFactory { get; private set; }

	[Inject]
	public UserStatsProvider LocalPlayer { private get; set; }

	/// <summary>
	/// ConfigureMachine must run before PlaceMachine, because BuildMachineEntity sets
	/// machine.ShotIndex, which RegisterMachineTicker hands to the registrar and to GetSpawnBucket.
	/// </summary>
	protected virtual void SpawnRemoteMachine(int playerId, int ownerId, Dictionary<uint, int> inputMap, Vector3 position, Quaternion rotation, string playerName, int level, bool flag)
	{
		Utility.Console.Log(StringLookup.Lookup(1458825482) + playerId);
		WeaponSessionData machine = MachineDataStore.GetMachine(playerName);
		// May come back null; ConfigureMachine then builds only the primary entity.
		WeaponSessionData secondaryMachine = MachineDataStore.TryGetMachine(playerName);
		AssignInputWrappers(playerId, machine, inputMap);
		ConfigureMachine(playerId, ownerId, machine, secondaryMachine, playerName, level);
		// isMine drives the colouring (passed negated) and the LoadRequest; it is worked out again
		// inside BuildMachineEntity for the team id.
		bool isMine = ownerId == LocalPlayer.GetUserId();
		machine.Root.SetActive(true);
		// Hits must hold at least one entry: the first body supplies the centre of mass for
		// alignment and is the body that gets placed.
		AlignToGround(machine.Buffer, machine.Hits[0].cachedBody, ref position, ref rotation);
		ActivationService.ColorizeHierarchy(!isMine, machine.Root);
		PlaceMachine(playerId, machine, position, rotation);
		LoadRequest request = new LoadRequest(playerId, playerName, ownerId, isMine, machine, flag);
		EventBus.RaiseRefreshed(request);
		RemoteMachines.aedu(playerName, playerId);
		Utility.Console.Log(StringLookup.Lookup(1458825579));
	}

	/// <summary>
	/// Casts down up to 16 units from the spawn point, raised by bounds.fromOffset.y, against the
	/// hover mask. With no hit, the given position and rotation are kept but still shifted by the
	/// adjusted centre of mass.
	/// </summary>
	private void AlignToGround(TransformPair bounds, Rigidbody body, ref Vector3 position, ref Quaternion rotation)
	{
		Quaternion finalRotation = rotation;
		Vector3 finalPosition = position;
		Vector3 rayOrigin = finalPosition + Vector3.up * bounds.fromOffset.y;
		Vector3 centerOfMass = body.centerOfMass;
		float bottom = bounds.toOffset.y - bounds.fromOffset.y * 0.5f;
		float heightAboveBottom = centerOfMass.y - bottom;
		// Net effect: centerOfMass.y becomes bottom - 0.2 whatever the body's own height, while x
		// and z are kept.
		centerOfMass.y -= 0.2f + heightAboveBottom;
		RaycastHit hit;
		if (Physics.Raycast(rayOrigin, Vector3.down, out hit, 16f, PhysicsLayers.HoverMask))
		{
			// Tilts the incoming rotation so its up axis follows the hit normal, keeping the
			// original heading on top of it.
			Quaternion groundRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			finalRotation = groundRotation * finalRotation;
			finalPosition = hit.point;
		}
		// Lifts the body so its centre of mass sits 0.2 above the ground hit, tilted to the
		// surface. Example: bounds.toOffset.y 1, bounds.fromOffset.y 2 gives bottom 0 and, with centre
		// of mass y 0.5, an offset y of -0.2; on flat ground hit at y 0 the body ends at y 0.2.
		position = finalPosition - finalRotation * centerOfMass;
		rotation = finalRotation;
	}

	/// <summary>
	/// Only the first body is moved directly; the other bodies in Hits are not repositioned here.
	/// </summary>
	private void PlaceMachine(int playerId, WeaponSessionData machine, Vector3 position, Quaternion rotation)
	{
		machine.Hits[0].cachedBody.position = position;
		machine.Hits[0].cachedBody.rotation = rotation;
		RegisterMachineTicker(playerId, machine);
	}

	protected virtual void AssignInputWrappers(int playerId, WeaponSessionData machine, Dictionary<uint, int> inputMap)
	{
		machine.RemoteInputs = CreateInputWrappers(playerId, machine.Hits);
	}

	/// <summary>
	/// Builds one wrapper per body, in body order, and registers each with InputClients under the
	/// same player id.
	/// </summary>
	protected List<MachineInputWrapperRemoteClient> CreateInputWrappers(int playerId, List<RigidbodyStripper> bodies)
	{
		List<MachineInputWrapperRemoteClient> wrappers = new List<MachineInputWrapperRemoteClient>();
		foreach (RigidbodyStripper source in bodies)
		{
			// The local copy gives the deferred factory lambda its own body reference for this
			// iteration.
			RigidbodyStripper current = source;
			MachineInputWrapperRemoteClient wrapper = ComponentFactory.Build<MachineInputWrapperRemoteClient>(() => current.cachedBody.gameObject.AddComponent<MachineInputWrapperRemoteClient>());
			wrappers.Add(wrapper);
			InputClients.RegisterClient(playerId, wrapper);
		}
		return wrappers;
	}

	protected void RegisterMachineTicker(int playerId, WeaponSessionData machine)
	{
		// The registrar is then queried with the same ShotIndex for the spawn bucket passed to the
		// updater.
		RemoteClientRegistrar.Register(playerId, machine.ShotIndex, machine.Hits);
		RemoteMachineTicker ticker = machine.Hits[0].cachedBody.gameObject.AddComponent<RemoteMachineTicker>();
		AimAssistController updater = new AimAssistController(playerId, RemoteClientRegistrar.GetSpawnBucket(machine.ShotIndex), machine.Hits, machine.Raycaster, InputStream, CommandFactory, machine.Slots);
		ticker.updater = updater;
		// The same AimAssistController instance is held both by the ticker and by UpdaterRegistry
		// under the player id.
		UpdaterRegistry.SetEntity(playerId, updater);
	}

	protected void ConfigureMachine(int playerId, int ownerId, WeaponSessionData machine, WeaponSessionData secondaryMachine, string playerName, int level)
	{
		// Suffixes the root's name with a looked-up separator and the player id.
		machine.Root.name = machine.Root.name + StringLookup.Lookup(1458731033) + playerId.ToString();
		int machineId = TargetRegistryService.PrimaryMachineId(playerId);
		BuildMachineEntity(playerId, machineId, machine, ownerId);
		// Only the primary id is passed to RegisterTarget; the secondary machine gets an entity
		// and per-id registrations but not this call.
		TargetStateRegistry.RegisterTarget(TargetType.Player, playerId, machineId);
		if (secondaryMachine != null)
		{
			machineId = TargetRegistryService.SecondaryMachineId(playerId);
			BuildMachineEntity(playerId, machineId, secondaryMachine, ownerId);
		}
		// These player-level registrations are keyed by playerId and run once per spawn, whether
		// or not a secondary machine exists.
		NetworkIdentityService.Register(playerId, playerName);
		NameService.SetString(playerId, playerName);
		LevelService.AddEntry(playerId, level);
		TeamService.AddTarget(TargetType.Player, playerId, ownerId);
		VisibilityService.AddTarget(TargetType.Player, playerId);
	}

	/// <summary>
	/// Sets ShotIndex to machineId and registers the machine's parts under that id. It then adds
	/// MonoBehaviours to the root and builds the entity from every MonoBehaviour on the root plus
	/// six plain state objects.
	/// </summary>
	private void BuildMachineEntity(int playerId, int machineId, WeaponSessionData machine, int ownerId)
	{
		GameObject root = machine.Root;
		Rigidbody body = machine.Hits[0].cachedBody;
		machine.ShotIndex = machineId;
		TargetStateRegistry.AddTargetId(TargetType.Player, playerId, machineId);
		ModuleSettings.RegisterArg(TargetType.Player, machineId, machine.Wielder);
		ModuleSettings.RegisterGe(TargetType.Player, machineId, machine.Stats);
		ViewService.RegisterGameObject(TargetType.Player, machineId, root);
		PhysicsService.Register(TargetType.Player, machineId, body);
		ModelService.Add(TargetType.Player, machineId, machine.Rig);
		StatsService.Register(machineId, machine.Raycaster);
		bool isMine = ownerId == LocalPlayer.GetUserId();
		Simulation.Hardware.MachineOwnerMonoBehaviour owner = root.AddComponent<Simulation.Hardware.MachineOwnerMonoBehaviour>();
		// Both ownership flags are set false here; locality shows only in ownerTeam, which is 0
		// for the local user's machines and 1 otherwise.
		owner.SetOwnedByMe(false);
		owner.SetOwnedByAi(false);
		owner.SetOwner(playerId, machineId);
		owner.ownerTeam = (TeamId)(isMine ? 0 : 1);
		root.AddComponent<Simulation.MachineInvisibilityMonoBehaviour>();
		Simulation.Hardware.Movement.AudioGameObjectComponentImplementor audio = root.AddComponent<Simulation.Hardware.Movement.AudioGameObjectComponentImplementor>();
		audio.Initialise(root);
		root.AddComponent<Simulation.Hardware.RemoveEntityImplementor>();
		root.AddComponent<Simulation.RemoteMachineEntityDescriptorHolder>();
		root.AddComponent<Simulation.Hardware.MachineRigidbodyTransformImplementor>();
		root.AddComponent<Simulation.MachineStunMonoBehaviour>();
		MachineStunState stunState = new MachineStunState(machineId);
		FlagNotifier flagNotifier = new FlagNotifier(machineId);
		// The flag dispatcher's value is already true before the entity is built.
		flagNotifier.GetFlagDispatcher().value = true;
		root.AddComponent<Simulation.MachineInputMonoBehaviour>();
		// Read after all AddComponent calls, so every component added above, and any already on
		// the root, goes into the descriptor.
		MonoBehaviour[] behaviours = root.GetComponents<MonoBehaviour>();
		List<object> implementors = new List<object>(behaviours);
		implementors.Add(stunState);
		implementors.Add(flagNotifier);
		implementors.Add(new MovementState2());
		implementors.Add(new ProgressInfo());
		implementors.Add(new MachineFunctionalState());
		implementors.Add(new ProfileComponent());
		EnergyNodeDescriptor descriptor = new EnergyNodeDescriptor(implementors.ToArray());
		EntityWiring.WireReducedEntity(machine, descriptor);
		EntityFactory.BuildEntity(machineId, descriptor);
	}
}
/// <summary>
/// Adds nothing to the base build step; OnBuild only forwards to it.
/// </summary>
internal sealed class InitialisationEngine : ArenaBuildStateBase
{
	protected override void OnBuild()
	{
		base.OnBuild();
	}
}
internal sealed class ScreenEdgeIndicatorEngine : SingleNodeEngine<MachineNode7>, ITickable, IQueryableNodeEngine, ITickableBase, IEngine
{
	/// <summary>
	/// Mirrors the latest observer value and starts false, so nothing is shown until a true value
	/// arrives.
	/// </summary>
	private bool _active;

	/// <summary>
	/// Holds the nodes whose stun value was last reported as set, in no particular order.
	/// </summary>
	private Svelto.DataStructures.FasterList<MachineNode7> _nodes = new Svelto.DataStructures.FasterList<MachineNode7>();

	public ScreenEdgeIndicatorEngine(FlagObserver observer)
	{
		observer.AddAction(new Svelto.Observer.ObserverAction<bool>(OnVisibilityToggled));
	}

	[Inject]
	internal ScreenVisibilityService ScreenVisibility { private get; set; }

	public IEngineNodeDB nodesDB { private get; set; }

	/// <summary>
	/// Only subscribes here; a node enters _nodes on its first set notification.
	/// </summary>
	protected override void Add(MachineNode7 node)
	{
		node.hqy.StunDispatcher().NotifyOnValueSet(OnStunStateChanged);
	}

	protected override void Remove(MachineNode7 node)
	{
		node.hqy.StunDispatcher().StopNotify(OnStunStateChanged);
		// Hides the indicator only when the node was tracked and the engine is active.
		if (_nodes.UnorderedRemove(node) && _active)
		{
			ScreenVisibility.iuu(node.ID);
		}
	}

	private void OnStunStateChanged(int id, bool isSet)
	{
		// nodesDB must be assigned before any stun notification arrives.
		MachineNode7 node = nodesDB.QueryNode<MachineNode7>(id);
		if (isSet)
		{
			_nodes.Add(node);
			if (_active)
			{
				ScreenVisibility.iut(id);
			}
		}
		else
		{
			_nodes.UnorderedRemove(node);
			if (_active)
			{
				ScreenVisibility.iuu(id);
			}
		}
	}

	private void OnVisibilityToggled(ref bool active)
	{
		// Repeated notifications of the same value do nothing.
		if (_active != active)
		{
			_active = active;
			if (_active)
			{
				ShowAll();
			}
			else
			{
				HideAll();
			}
		}
	}

	public void Tick(float deltaSec)
	{
		if (_active)
		{
			UpdateIndicators();
		}
	}

	private void UpdateIndicators()
	{
		for (int i = 0; i < _nodes.Count; i++)
		{
			MachineNode7 node = _nodes[i];
			UpdateIndicator(node);
		}
	}

	private void ShowAll()
	{
		for (int i = 0; i < _nodes.Count; i++)
		{
			MachineNode7 node = _nodes[i];
			ScreenVisibility.iut(node.ID);
		}
		// Updates right after showing, so positions are current without waiting for the next Tick.
		UpdateIndicators();
	}

	private void HideAll()
	{
		for (int i = 0; i < _nodes.Count; i++)
		{
			MachineNode7 node = _nodes[i];
			ScreenVisibility.iuu(node.ID);
		}
	}

	private void UpdateIndicator(MachineNode7 node)
	{
		Camera main = Camera.main;
		Vector3 worldCenter = node.hqx.rb.worldCenterOfMass;
		Vector3 vector = main.WorldToViewportPoint(worldCenter);
		bool isOffScreen = false;
		// z > 0 means in front of the camera: each axis is clamped to the 0–1 viewport. Example:
		// (1.3, 0.5) becomes (1, 0.5) with isOffScreen true.
		if (vector.z > 0f)
		{
			if (vector.x < 0f)
			{
				vector.x = 0f;
				isOffScreen = true;
			}
			else if (vector.x > 1f)
			{
				vector.x = 1f;
				isOffScreen = true;
			}
			if (vector.y < 0f)
			{
				vector.y = 0f;
				isOffScreen = true;
			}
			else if (vector.y > 1f)
			{
				vector.y = 1f;
				isOffScreen = true;
			}
		}
		else
		{
			// Behind the camera, the point is mirrored and then pushed to one edge chosen by the
			// diagonals. Example: (0.2, 0.3) mirrors to (0.8, 0.7); 0.7 < 0.8 but not < 0.2, so x
			// becomes 1, giving (1, 0.7) on the right edge.
			isOffScreen = true;
			vector.x = 1f - vector.x;
			vector.y = 1f - vector.y;
			if (vector.y < vector.x)
			{
				if (vector.y < 1f - vector.x)
				{
					vector.y = 0f;
				}
				else
				{
					vector.x = 1f;
				}
			}
			else if (vector.y > 1f - vector.x)
			{
				vector.y = 1f;
			}
			else
			{
				vector.x = 0f;
			}
		}
		// Passes the vector's z through unchanged along with the clamped x and y.
		ScreenVisibility.ius(node.ID, vector, isOffScreen);
	}
}
/// <summary>
/// Keeps the radius only as its square: radius 3 stores 9, and -3 also stores 9.
/// </summary>
internal struct SphereBounds
{
	public Vector3 center;

	public float squaredRadius;

	public SphereBounds(Vector3 center, float radius)
	{
		this.center = center;
		squaredRadius = radius * radius;
	}
}
