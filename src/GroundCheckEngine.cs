/*
 * Each tick, decides whether the local player's machine has ground beneath it and stores the
 * result through SetToggle on the player's node. Add captures the local player's ID, weapon
 * session and rigidbody; Tick then raycasts from the rigidbody's centre of mass against the hover
 * layers.
 */
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;
using Simulation.Hardware.Weapons;

internal sealed class GroundCheckEngine : SingleNodeEngine<PlayerProfileNode2>, ITickable, IQueryableNodeEngine
{
	private MachineLoader machineLoader;
	private RigidbodyRegistry rigidbodyRegistry;
	private IEngineNodeDB engineNodeDB;
	private WeaponSessionData weaponSession;
	private Rigidbody rigidbody;
	private int localPlayerId;

	[Inject]
	public MachineLoader PlayerNodes
	{
		get { return machineLoader; }
		private set { machineLoader = value; }
	}

	[Inject]
	public RigidbodyRegistry TargetService
	{
		get { return rigidbodyRegistry; }
		private set { rigidbodyRegistry = value; }
	}

	protected override void Add(PlayerProfileNode2 node)
	{
		if (node.Info.IsLocalPlayer())
		{
			localPlayerId = node.ID;
			weaponSession = PlayerNodes.GetMachine(node.ID);
			rigidbody = TargetService.Get(TargetType.Player, node.ID);
		}
	}

	protected override void Remove(PlayerProfileNode2 node)
	{
	}

	public void Tick(float deltaTime)
	{
		PlayerProfileNode2 playerNode;
		// Nothing happens until a local player has been added and the node database has been set
		// through nodesDB.
		if (rigidbody != null && GetNodesDB().TryQueryNode<PlayerProfileNode2>(localPlayerId, out playerNode))
		{
			// Without a session there is no offset to size the ray from, so the toggle is simply
			// set to true.
			if (weaponSession == null)
			{
				playerNode.Data.SetToggle(true);
				return;
			}
			Vector3 position = weaponSession.Buffer.fromOffset;
			// Ray length grows with the offset's height: y = 4 gives 2 + 2 = 4 units.
			float num = 2f + position.y * 0.5f;
			bool flag = Physics.Raycast(rigidbody.worldCenterOfMass, Vector3.down, num, PhysicsLayers.HoverMask);
			if (!flag)
			{
				// A second ray along the body's own down axis covers the case where the body is
				// tilted away from world down.
				flag = Physics.Raycast(rigidbody.worldCenterOfMass, -rigidbody.transform.up, num, PhysicsLayers.HoverMask);
			}
			playerNode.Data.SetToggle(flag);
		}
	}

	private IEngineNodeDB GetNodesDB()
	{
		return engineNodeDB;
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			engineNodeDB = value;
		}
	}
}
