using RCNetwork.Events;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Engine of the battle's EMP modules and their locators. A player's EMP, activated, drops its
/// locator where the camera's centre aims within the module's range (at the range ahead when the
/// aim meets no ground), confirms the activation and tells the others through the battle server;
/// a remote locator, which another player dropped, is dropped where it was told, its owner that
/// player's EMP. The composition root tells it of the framework's start (the camera) and
/// destruction.
/// </summary>
internal sealed class EmpLocatorEngine : Svelto.ECS.IEngine, INodesEngine, IQueryableNodeEngine, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization
{
	private readonly RemoteLocatorObserver observer;
	private Vector3 screenCenter;
	private Camera camera;
	private SpawnPointData spawnPoint = new SpawnPointData();

	// The prefab and pool of the locators.
	private const string LocatorName = "EmpLocator";

	public EmpLocatorEngine(RemoteLocatorObserver observer)
	{
		this.observer = observer;
	}

	[Inject]
	internal EmpTargetingLocatorFactory LocatorFactory { private get; set; }

	[Inject]
	internal INetworkCommandDispatcher EventDispatcher { private get; set; }

	public IEngineNodeDB nodesDB { private get; set; }

	public System.Type[] AcceptedNodes()
	{
		return new System.Type[] { typeof(VehicleNode) };
	}

	public void Add(INode node)
	{
		VehicleNode emp = node as VehicleNode;
		emp.Shield.GetActivationEvent().subscribers += OnEmpActivated;
		LocatorFactory.Preallocate(LocatorName, 1);
	}

	public void Remove(INode node)
	{
		(node as VehicleNode).Shield.GetActivationEvent().subscribers -= OnEmpActivated;
	}

	public void OnFrameworkInitialized()
	{
		screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 1f);
		camera = Camera.main;
		observer.AddAction(OnRemoteLocator);
	}

	public void OnFrameworkDestroyed()
	{
		observer.RemoveAction(OnRemoteLocator);
	}

	private void OnEmpActivated(ModuleEquipEvent equipEvent, int nodeId)
	{
		VehicleNode emp;
		if (nodesDB.TryQueryNode<VehicleNode>(nodeId, out emp))
		{
			emp.Cargo.activationConfirmed.Dispatch(ref nodeId);
			Ray ray = camera.ScreenPointToRay(screenCenter);
			float range = emp.Movement.GetValue();
			RaycastHit hit;
			Vector3 position = Physics.Raycast(ray, out hit, range, PhysicsLayers.GroundMask) ? hit.point : camera.ScreenToWorldPoint(screenCenter) + camera.transform.forward * range;
			Spawn(position, emp);
			// The others hear where it stands and whose it is (the level), with its radius, stun
			// time and countdown.
			spawnPoint.Configure(position, emp.Weapons.GetWarningRadius(), emp.Sensors.GetPlayerHitTime(), emp.Power.GetParam(), emp.Health.GetOwnerId(), 0);
			EventDispatcher.DispatchCommandOne(NetworkEvent.BroadcastSpawnEmpLocator, spawnPoint);
		}
	}

	private void OnRemoteLocator(ref RemoteLocatorData locator)
	{
		FasterReadOnlyListCast<INode, VehicleNode> emps = nodesDB.QueryNodes<VehicleNode>();
		for (int i = 0; i < emps.Count; i++)
			if (emps[i].Health.GetOwnerId() == locator.level)
			{
				Spawn(locator.position, emps[i]);
				return;
			}
	}

	private void Spawn(Vector3 position, VehicleNode emp)
	{
		LocatorFactory.Spawn(LocatorName, position, emp, !emp.Health.IsEnemy());
	}
}
