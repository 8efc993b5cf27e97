/*
 * Wires a robot shop screen into the garage and steers player machines on each physics step.
 * RobotShopController gets its services through injected properties and registers its network,
 * observer and service callbacks once injection completes. On each received package it switches to
 * the model view, and it rebuilds the robot only when the payload array changes, telling removal
 * listeners about every cube it clears. Its HUD-state methods fix the screen layout, GetSyncState
 * opens the shop and IsOwner tears it down. PlayerMovementEngine turns the input and camera angle
 * of local players and AI bots into a three-part steering vector on each physics tick.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Mothership;
using SocialServiceLayer;
using SocialServiceLayer.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Node keyed by ID that groups six component references for one entity.
/// </summary>
internal sealed class EntityNode9 : NodeWithID
{
	public WeaponConfig engineAccess;

	public IItemHolder enginesRoot;

	public HitEvents cameraReference;

	public OwnershipData mechRingNavigationEventEmitter;

	public VisibilityData view;

	public IPrefabReference fadeTween;
}
internal sealed class RecyclerDisableStep : TopBarScreen
{
	/// <summary>
	/// Runs each time this top bar screen is entered, not once per screen instance.
	/// </summary>
	public override void OnEntered()
	{
		topBarBuildMode.DisableRecyclerAndForge();
	}
}
internal sealed class RobotEntityDescriptor3 : EntityDescriptor
{
	/// <summary>
	/// Built once in the static constructor and shared by every descriptor instance; each instance
	/// pairs these five builders with its own implementors.
	/// </summary>
	private static readonly INodeBuilder[] nodeBuilders;

	static RobotEntityDescriptor3()
	{
		nodeBuilders = new INodeBuilder[5]
		{
			new NodeBuilder<EntityRemovalNode>(),
			new NodeBuilder<SessionNode2>(),
			new NodeBuilder<ShotNode>(),
			new NodeBuilder<RobotDataNode>(),
			new NodeBuilder<ConfigurableNode>()
		};
	}

	public RobotEntityDescriptor3(object[] implementors)
		: base(nodeBuilders, implementors)
	{
	}
}
internal sealed class ShopObservable2 : Observable
{
}
internal sealed partial class RobotShopController : IMachineSync, IHudState, IInitialize, IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CubeFactory sceneService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CubeEventsSource input;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GarageMediator audio;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NetworkEvents viewModel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LoadingScreenController cameraRig;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICommandFactory commands;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory serviceRequests;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PremiumTimer time;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameObjectPool objectPool;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CubeCache spawner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CubeCatalog rotation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IVoxelGrid effects;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CameraOrbitController events;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private UIntChangeObserver observer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<Vector3, Vector3, Vector3> positionListeners;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<Byte3, uint, byte> blockListeners;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<Byte3, uint> removedListeners;

	/// <summary>
	/// Compared by reference in OnPackageReceived, so only a different array instance triggers a
	/// rebuild, even if its bytes are equal.
	/// </summary>
	private byte[] currentPayload;

	private FasterList<GameObject> spawnedObjects;

	private FasterList<CubeEntity> spawnedCubes;

	private RobotShopMainView mainView;

	private MothershipPropActivator propActivator;

	/// <summary>
	/// Starts as the default value, so IsShowroomReady reports whatever that default gives until
	/// the service answers.
	/// </summary>
	private ClanFlags clanFlags;

	private ColorTable colorTable;

	/// <summary>
	/// Holds a config failure from injection time until OnFrameworkInitialized reports it.
	/// </summary>
	private ServiceBehaviour failedService;

	[Inject]
	internal CubeFactory SceneService
	{
		private get
		{
			return sceneService;
		}
		set
		{
			sceneService = value;
		}
	}

	[Inject]
	internal CubeEventsSource Input
	{
		private get
		{
			return input;
		}
		set
		{
			input = value;
		}
	}

	[Inject]
	internal GarageMediator Audio
	{
		private get
		{
			return audio;
		}
		set
		{
			audio = value;
		}
	}

	[Inject]
	internal NetworkEvents ViewModel
	{
		private get
		{
			return viewModel;
		}
		set
		{
			viewModel = value;
		}
	}

	[Inject]
	internal LoadingScreenController CameraRig
	{
		private get
		{
			return cameraRig;
		}
		set
		{
			cameraRig = value;
		}
	}

	[Inject]
	internal ICommandFactory Commands
	{
		private get
		{
			return commands;
		}
		set
		{
			commands = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequests
	{
		private get
		{
			return serviceRequests;
		}
		set
		{
			serviceRequests = value;
		}
	}

	[Inject]
	internal PremiumTimer Time
	{
		private get
		{
			return time;
		}
		set
		{
			time = value;
		}
	}

	[Inject]
	internal GameObjectPool ObjectPool
	{
		get
		{
			return objectPool;
		}
		private set
		{
			objectPool = value;
		}
	}

	[Inject]
	internal CubeCache Spawner
	{
		get
		{
			return spawner;
		}
		private set
		{
			spawner = value;
		}
	}

	[Inject]
	internal CubeCatalog Rotation
	{
		private get
		{
			return rotation;
		}
		set
		{
			rotation = value;
		}
	}

	[Inject]
	internal IVoxelGrid Effects
	{
		get
		{
			return effects;
		}
		private set
		{
			effects = value;
		}
	}

	[Inject]
	internal CameraOrbitController Events
	{
		private get
		{
			return events;
		}
		set
		{
			events = value;
		}
	}

	[Inject]
	internal UIntChangeObserver Observer
	{
		private get
		{
			return observer;
		}
		set
		{
			observer = value;
		}
	}

	/// <summary>
	/// The empty delegates let ClearRobot and other callers invoke the listener fields without a
	/// null check, even when nobody has subscribed.
	/// </summary>
	public RobotShopController()
	{
		positionListeners = delegate
		{
		};
		blockListeners = delegate
		{
		};
		removedListeners = delegate
		{
		};
		spawnedObjects = new FasterList<GameObject>();
		spawnedCubes = new FasterList<CubeEntity>();
		clanFlags = default(ClanFlags);
	}

	public void AddPositionListener(Action<Vector3, Vector3, Vector3> listener)
	{
		positionListeners += listener;
	}

	public void RemovePositionListener(Action<Vector3, Vector3, Vector3> listener)
	{
		positionListeners -= listener;
	}

	public void AddBlockListener(Action<Byte3, uint, byte> listener)
	{
		blockListeners += listener;
	}

	public void RemoveBlockListener(Action<Byte3, uint, byte> listener)
	{
		blockListeners -= listener;
	}

	public void AddRemovedListener(Action<Byte3, uint> listener)
	{
		removedListeners += listener;
	}

	public void RemoveRemovedListener(Action<Byte3, uint> listener)
	{
		removedListeners -= listener;
	}

	public bool IsShowroomReady()
	{
		return clanFlags.IsVisible;
	}

	void IInitialize.OnDependenciesInjected()
	{
		// These registrations are paired with removals in OnFrameworkDestroyed.
		ViewModel.AddPacketReceivedHandler(OnPackageReceived);
		ViewModel.AddJoinedHandler(SwitchToShowroom);
		ViewModel.AddLeftHandler(SwitchToShowroom);
		observer.AddAction(OnObservedValueChanged);
		ConfigService configService = ServiceRequests.Create<ConfigService>();
		// A failure is only stored here; it is logged later, once the framework has finished
		// initializing.
		configService.SetAnswer(new ServiceAnswer<ColorTable>(OnColorTableLoaded, delegate(ServiceBehaviour behaviour)
		{
			failedService = behaviour;
		}));
		configService.Execute();
		RequestClanFlags();
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Reports a stored failure once and then clears it, so a later call logs nothing.
		if (failedService != null)
		{
			if (failedService.exceptionThrown != null)
			{
				// Logs the service's own exception when there is one, otherwise a generic
				// exception built from the looked-up message.
				UnityEngine.Debug.LogException(failedService.exceptionThrown);
			}
			else
			{
				UnityEngine.Debug.LogException(new Exception(StringLookup.Lookup(1458700702)));
			}
			ErrorReporter.pdf(failedService);
			failedService = null;
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		ViewModel.RemovePacketReceivedHandler(OnPackageReceived);
		ViewModel.RemoveJoinedHandler(SwitchToShowroom);
		observer.RemoveAction(OnObservedValueChanged);
	}

	/// <summary>
	/// True while the main view is active, which gates the observer-driven switch back to the
	/// showroom.
	/// </summary>
	public bool IsSynced()
	{
		return mainView.IsActive;
	}

	public void SetMainView(RobotShopMainView view)
	{
		mainView = view;
	}

	public void SubscribeModelView(RobotShopModelView view)
	{
		view.OnCloseRequestedEvent += SwitchToShowroom;
	}

	public void SetPropActivator(MothershipPropActivator activator)
	{
		propActivator = activator;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.RobotShop;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.AllShortCuts;
	}

	public bool IsFirstHudVisible()
	{
		return false;
	}

	/// <summary>
	/// The shop shows its own robot, so the garage under it is hidden.
	/// </summary>
	public bool IsSecondHudVisible()
	{
		return true;
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public ScreenLayer GetScreenLayer()
	{
		return default(ScreenLayer);
	}

	/// <summary>
	/// Opening the shop: shows the main view and raises the connected event before returning a
	/// default result.
	/// </summary>
	public ScreenResult GetSyncState()
	{
		mainView.Show();
		ViewModel.RaiseConnected();
		return default(ScreenResult);
	}

	/// <summary>
	/// Tears the shop down in order: disconnect, clear spawned robot and cubes, hide the view,
	/// finish editing, then deactivate the shop props; it always returns true.
	/// </summary>
	public bool IsOwner()
	{
		ViewModel.RaiseDisconnected();
		ClearRobot();
		mainView.Hide();
		Audio.FinishEditing();
		SetOwner(false);
		return true;
	}

	private void OnPackageReceived(PackageRecord package)
	{
		// The despawn, view switch and prop updates run for every package, even when the robot
		// itself is not rebuilt.
		Input.DespawnAllCubes();
		mainView.SwitchToModelView();
		propActivator.SetRobotName(package.GetLabel());
		propActivator.SwitchRobotShopProp();
		propActivator.ActivateRoboshop();
		// Because ClearRobot sets currentPayload to null, the first non-null payload after a clear
		// always rebuilds, while a null payload never does.
		if (currentPayload != package.GetPayload())
		{
			ClearRobot();
			currentPayload = package.GetPayload();
			MachineModel obj = new MachineModel(currentPayload);
			obj.ApplyCubeStates(package.GetChecksum());
			// Spawning runs as a task on the shared TaskRunner, so the robot appears over later
			// frames rather than within this call.
			TaskRunner.Instance.Run(SpawnRobot(obj, package.GetLabel(), package.GetRevision()));
		}
	}

	private void SwitchToShowroom()
	{
		mainView.SwitchToShowroomView();
	}

	/// <summary>
	/// With notify true the connected event is raised after the switch; OnObservedValueChanged uses
	/// this path.
	/// </summary>
	private void SwitchToShowroom(bool notify)
	{
		mainView.SwitchToShowroomView();
		if (notify)
		{
			ViewModel.RaiseConnected();
		}
	}

	private void RequestClanFlags()
	{
		ServiceRequests.Create<ServiceRequest>().SetAnswer(new ServiceAnswer<ClanFlags>(OnClanFlagsLoaded, OnClanFlagsFailed)).Execute();
	}

	private void OnClanFlagsLoaded(ClanFlags flags)
	{
		clanFlags = flags;
	}

	private void ClearRobot()
	{
		// Captured before the lists are cleared, so the Spawner call below happens only if
		// something had been spawned.
		bool num = spawnedObjects.Count > 0;
		for (int i = 0; i < spawnedObjects.Count; i++)
		{
			GameObject gameObject = spawnedObjects[i];
			// Objects go back to the pool under their own name as key and are then deactivated.
			ObjectPool.Recycle(gameObject, gameObject.name);
			gameObject.SetActive(false);
		}
		foreach (CubeEntity current in spawnedCubes)
		{
			// Each listener gets the cube's grid position and type ID so it can undo per-cube
			// state before the list is emptied.
			removedListeners(current.gridPosition, current.GetCubeData().cubeType.ID);
		}
		spawnedCubes.FastClear();
		spawnedObjects.FastClear();
		currentPayload = null;
		if (num)
		{
			Spawner.ajcs();
		}
	}

	public void SetOwner(bool active)
	{
		if (active)
		{
			propActivator.ActivateRoboshop();
		}
		else
		{
			propActivator.DeactivateRoboshop();
		}
	}

	/// <summary>
	/// The observed value is ignored; any change while the shop view is active sends it back to the
	/// showroom and raises connected.
	/// </summary>
	private void OnObservedValueChanged(ref uint value)
	{
		if (IsSynced())
		{
			SwitchToShowroom(true);
		}
	}

	private void OnColorTableLoaded(ColorTable table)
	{
		colorTable = table;
	}

	/// <summary>
	/// On failure the flags are replaced with ones built from three false values, so clanFlags is
	/// always assigned after the request finishes.
	/// </summary>
	private void OnClanFlagsFailed(ServiceBehaviour behaviour)
	{
		OnClanFlagsLoaded(new ClanFlags(false, false, false));
	}
}
/// <summary>
/// The node database must be set through nodesDB before the first PhysicsTick, since each tick
/// queries it.
/// </summary>
internal sealed class PlayerMovementEngine : IPhysicallyTickable, IQueryableNodeEngine, ITickableBase, IEngine
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CameraAlignmentTracker timeSource;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEngineNodeDB nodesDatabase;

	[Inject]
	internal CameraAlignmentTracker TimeSource
	{
		private get
		{
			return timeSource;
		}
		set
		{
			timeSource = value;
		}
	}

	private IEngineNodeDB GetNodesDB()
	{
		return nodesDatabase;
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			nodesDatabase = value;
		}
	}

	public void PhysicsTick(float delta)
	{
		FasterReadOnlyListCast<INode, ComponentNode3> nodes = GetNodesDB().QueryNodes<ComponentNode3>();
		for (int i = 0; i < nodes.Count; i++)
		{
			ComponentNode3 componentNode = nodes[i];
			// Every node is reset first, so nodes that are neither local players nor AI bots keep
			// reversed false and a zero camera angle.
			componentNode.Layout.SetReversed(false);
			componentNode.Layout.SetCameraAngle(0f);
			if (componentNode.Header.IsLocalPlayer() || componentNode.Header.IsAiBot())
			{
				TankTrackMachineNode limitNode = null;
				GetNodesDB().TryQueryNode(componentNode.ID, out limitNode);
				// A node counts as limited only if it has a TankTrackMachineNode whose count is
				// above zero; that alone permits sideways steering and narrows the turn-back angle
				// from 145 to 90 degrees.
				bool isLimited = limitNode != null && limitNode.omq.GetMaxCount() > 0;
				NodeBundle bundle = null;
				GetNodesDB().TryQueryNode(componentNode.ID, out bundle);
				bool hasSlot = bundle != null && bundle.Slot06.GetMinCount() > 0;
				bool canDriveSideways = TimeSource.IsCameraControl() && componentNode.Header.IsLocalPlayer() && TimeSource.AllowsSidewaysDriving();
				bool allowSideways = isLimited || (hasSlot && canDriveSideways);
				float maxAngle = 145f;
				if (isLimited)
				{
					maxAngle = 90f;
				}
				MachineInputData machineInput = componentNode.Meta.machineInput;
				Vector3 vector = GetSteeringInput(componentNode, machineInput, allowSideways, maxAngle);
				// The vector's x, y and z go out through SetMass, SetDrag and SetAngularDrag in
				// that order.
				componentNode.Style.SetMass(vector.x);
				componentNode.Style.SetDrag(vector.y);
				componentNode.Style.SetAngularDrag(vector.z);
			}
		}
	}

	private Vector3 GetSteeringInput(ComponentNode3 node, MachineInputData input, bool allowSideways, float maxAngle)
	{
		Vector3 result = Vector3.zero;
		result.x = input.forwardAxis;
		result.y = input.horizontalAxis;
		if (input.strafeLeft)
		{
			result.z -= 1f;
		}
		else if (input.strafeRight)
		{
			result.z += 1f;
		}
		// Only a camera-controlled local player gets camera-relative steering; a local player
		// without camera control has strafe folded into the turn axis, and AI bots keep the raw
		// axes.
		if (TimeSource.IsCameraControl() && node.Header.IsLocalPlayer())
		{
			result = ApplyCameraSteering(node, result, allowSideways, maxAngle);
		}
		else if (node.Header.IsLocalPlayer())
		{
			result.y = CombineAxes(result.y, result.z);
		}
		return result;
	}

	/// <summary>
	/// A negative input wins over a positive one: (0.5, -1) gives -1, (0.3, 1) gives 1, and (0, 0)
	/// gives 0.
	/// </summary>
	private float CombineAxes(float first, float second)
	{
		bool flag = first > 0f || second > 0f;
		bool flag2 = first < 0f || second < 0f;
		float result = 0f;
		if (flag)
		{
			result = Mathf.Max(first, second);
		}
		if (flag2)
		{
			result = Mathf.Min(first, second);
		}
		return result;
	}

	private Vector3 ApplyCameraSteering(ComponentNode3 node, Vector3 steering, bool allowSideways, float maxAngle)
	{
		// Turn and strafe are merged into z, so sideways input is turned into a heading offset
		// plus forward drive.
		steering.z = CombineAxes(steering.y, steering.z);
		bool flag = false;
		float num = TimeSource.GetSignedAngle();
		if (allowSideways)
		{
			if (Mathf.Abs(steering.z) > 0f)
			{
				float num2 = 90f;
				if (Mathf.Abs(steering.x) > 0f)
				{
					// Pure sideways input swings the heading by 90 degrees; with forward input as
					// well it swings by 45. For example, forward 1 with strafe right at camera
					// angle 10 gives angle -35 and x = 1.
					num2 *= 0.5f;
				}
				float num3 = Mathf.Max(Mathf.Abs(steering.x), Mathf.Abs(steering.z));
				if (steering.z > 0f)
				{
					if (steering.x < 0f)
					{
						num += num2;
						steering.x = 0f - num3;
					}
					else
					{
						num -= num2;
						steering.x = num3;
					}
				}
				else if (steering.x < 0f)
				{
					num -= num2;
					steering.x = 0f - num3;
				}
				else
				{
					num += num2;
					steering.x = num3;
				}
				// Any sideways input marks the result as reversed, even when no turn-back follows.
				flag = true;
			}
			num = ReverseIfBeyond(num, ref steering, ref flag, maxAngle);
		}
		node.Layout.SetReversed(flag);
		node.Layout.SetCameraAngle(num);
		return steering;
	}

	private float ReverseIfBeyond(float angle, ref Vector3 steering, ref bool turned, float maxAngle)
	{
		// Applies only while the pitch check passes; then an angle beyond the limit is swung by
		// 180 degrees and drive is flipped. For example, 160 with a limit of 145 becomes -20 and x
		// changes sign.
		if (TimeSource.IsPitchAbove(1f))
		{
			if (angle > maxAngle)
			{
				angle -= 180f;
				steering.x *= -1f;
				turned = true;
			}
			else if (angle < 0f - maxAngle)
			{
				angle += 180f;
				steering.x *= -1f;
				turned = true;
			}
		}
		return angle;
	}
}
