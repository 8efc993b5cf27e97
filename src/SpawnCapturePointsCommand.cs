/*
 * Spawns three capture points from the CapturePointData given to Inject. For each index,
 * SpawnCapturePoint builds and places a game object and wraps it in a view set to neutral with no
 * owner. It builds an ECS entity from the view and two of the object's components, then activates
 * the object. It then registers the point as a target with its linked id, records the object in
 * the registry, adds a minimap marker and dispatches a Spawned event.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

internal sealed class SpawnCapturePointsCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[Inject]
	internal Svelto.Factories.IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	[Inject]
	public AiTeamService CapturePointRegistry
	{
		private get
		{
			return this.capturePointRegistry;
		}
		set
		{
			this.capturePointRegistry = value;
		}
	}

	[Inject]
	public TargetLockTracker TargetService
	{
		private get
		{
			return this.targetService;
		}
		set
		{
			this.targetService = value;
		}
	}

	[Inject]
	public IMinimapView SpawnPointService
	{
		private get
		{
			return this.spawnPointService;
		}
		set
		{
			this.spawnPointService = value;
		}
	}

	[Inject]
	public UserStatsProvider MatchState
	{
		private get
		{
			return this.matchState;
		}
		set
		{
			this.matchState = value;
		}
	}

	[Inject]
	public IEntityFactory EntityFactory
	{
		get
		{
			return this.entityFactory;
		}
		private set
		{
			this.entityFactory = value;
		}
	}

	[Inject]
	internal ChangeNotifier EventDispatcher
	{
		private get
		{
			return this.eventDispatcher;
		}
		set
		{
			this.eventDispatcher = value;
		}
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// Any dependency that is not CapturePointData leaves the field null; Inject must run
		// before Execute.
		this.capturePointData = (dependency as CapturePointData);
		return this;
	}

	public void Execute()
	{
		this.SpawnCapturePoint(CapturePointIndex.First);
		this.SpawnCapturePoint(CapturePointIndex.Second);
		this.SpawnCapturePoint(CapturePointIndex.Third);
	}

	private void SpawnCapturePoint(CapturePointIndex pointIndex)
	{
		// The index selects matching entries from the parallel arrays linkedIds, positions and
		// rotations, so each array needs an entry for every index spawned.
		int index = (int)pointIndex;
		int linkedId = this.capturePointData.linkedIds[index];
		UnityEngine.GameObject gameObject = this.GameObjectFactory.Build(StringLookup.Lookup(1458815817));
		gameObject.transform.position = this.capturePointData.positions[index];
		gameObject.transform.rotation = this.capturePointData.rotations[index];
		OwnedUnitView view = new OwnedUnitView();
		// The view's level is the team-relative index, not the raw one.
		view.SetLevel(this.GetTeamRelativeIndex(index));
		view.SetSlotObject(gameObject);
		view.SetSpeed(249.64f);
		view.SetUnitState(CapturePointState.Neutral);
		view.ownerTeam = TeamId.None;
		Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour capturePointMonoBehaviour = gameObject.GetComponent<Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour>();
		Simulation.Sight.SpotterStructureImplementor spotter = gameObject.GetComponent<Simulation.Sight.SpotterStructureImplementor>();
		// The entity id is the capture point index, so the same number keys the entity, the
		// target, the registry entry and the marker.
		this.EntityFactory.BuildEntity(index, new UnitEntityDescriptor(new object[]
		{
			view,
			capturePointMonoBehaviour,
			spotter
		}));
		// Activated only after the entity has been built from its components.
		gameObject.SetActive(true);
		this.TargetService.AddTarget(Simulation.Hardware.Weapons.TargetType.CapturePoint, index, linkedId);
		this.CapturePointRegistry.RegisterGameObject(Simulation.Hardware.Weapons.TargetType.CapturePoint, index, gameObject);
		this.SpawnPointService.AddMarker(this.capturePointData.positions[index], index);
		PlayerCubeSlotData slotData = new PlayerCubeSlotData();
		slotData.SetSlot(CapturePointEventType.Spawned, index, -1, -1);
		this.EventDispatcher.Dispatch(ref slotData);
	}

	private int GetTeamRelativeIndex(int index)
	{
		// When the user id is 1, indices 0 and 2 swap: index 0 gives 2, index 2 gives 0, and index
		// 1 stays 1. Any other user id returns the index unchanged.
		bool swapToLast = index == 0 && this.MatchState.GetUserId() == 1u;
		int result;
		if (swapToLast)
		{
			result = 2;
		}
		else
		{
			bool swapToFirst = index == 2 && this.MatchState.GetUserId() == 1u;
			if (swapToFirst)
			{
				result = 0;
			}
			else
			{
				result = index;
			}
		}
		return result;
	}

	private Svelto.Factories.IGameObjectFactory gameObjectFactory;

	private AiTeamService capturePointRegistry;

	private TargetLockTracker targetService;

	private IMinimapView spawnPointService;

	private UserStatsProvider matchState;

	private IEntityFactory entityFactory;

	private ChangeNotifier eventDispatcher;

	private CapturePointData capturePointData;
}
