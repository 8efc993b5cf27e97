/*
 * Tracks capture point nodes and listens to their collision and trigger events to acquire and
 * release targets. Add and Remove keep two dictionaries in step: one keyed by node ID, and one
 * keyed by the ICollisionEvents that the handlers receive as sender, which is how each handler
 * finds its node. An active node acquires what it touches. Environment hits are dispatched as hit
 * events, and direct targets are recorded on the node's AmmoContainer, where the ammo count holds
 * the target id and the max ammo holds the zone id. Exits release the target and dispatch a stop
 * or reset event with the node ID.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Simulation.Hardware.Weapons;
using Simulation.Time;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;

internal sealed class TargetDetectionEngine : INodesEngine, IQueryableNodeEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(CapturePointNode)
		};
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated ID or collision events object, so a node must not be
	/// added twice without a Remove in between.
	/// </summary>
	public void Add(INode node)
	{
		if (node is CapturePointNode)
		{
			CapturePointNode capturePointNode = (node as CapturePointNode);
			this._nodesById.Add(capturePointNode.ID, capturePointNode);
			ICollisionEvents collisionEvents = capturePointNode.Weapon;
			collisionEvents.CollisionEnterDispatcher().subscribers += new Action<ICollisionEvents, Collision>(this.OnCollisionEnter);
			collisionEvents.CollisionExitDispatcher().subscribers += new Action<ICollisionEvents, Collision>(this.OnCollisionExit);
			collisionEvents.TriggerEnterDispatcher().subscribers += new Action<ICollisionEvents, Collider>(this.OnTriggerEnter);
			collisionEvents.TriggerExitDispatcher().subscribers += new Action<ICollisionEvents, Collider>(this.OnTriggerExit);
			this._nodesByCollisionEvents.Add(collisionEvents, capturePointNode);
		}
	}

	/// <summary>
	/// New delegates over the same method and instance compare equal, so -= detaches exactly the
	/// handlers that Add attached.
	/// </summary>
	public void Remove(INode node)
	{
		if (node is CapturePointNode)
		{
			CapturePointNode capturePointNode = (node as CapturePointNode);
			this._nodesById.Remove(capturePointNode.ID);
			ICollisionEvents collisionEvents = capturePointNode.Weapon;
			collisionEvents.CollisionEnterDispatcher().subscribers -= new Action<ICollisionEvents, Collision>(this.OnCollisionEnter);
			collisionEvents.CollisionExitDispatcher().subscribers -= new Action<ICollisionEvents, Collision>(this.OnCollisionExit);
			collisionEvents.TriggerEnterDispatcher().subscribers -= new Action<ICollisionEvents, Collider>(this.OnTriggerEnter);
			collisionEvents.TriggerExitDispatcher().subscribers -= new Action<ICollisionEvents, Collider>(this.OnTriggerExit);
			this._nodesByCollisionEvents.Remove(collisionEvents);
		}
	}

	private void OnCollisionEnter(ICollisionEvents sender, Collision collision)
	{
		CapturePointNode capturePointNode = this._nodesByCollisionEvents[sender];
		if (capturePointNode.Movement.IsActive())
		{
			// Collision hits use the first contact point as the aim point.
			this.TryAcquireTarget(capturePointNode, collision.collider, collision.contacts[0].point);
		}
	}

	private void OnCollisionExit(ICollisionEvents sender, Collision collision)
	{
		CapturePointNode capturePointNode = this._nodesByCollisionEvents[sender];
		this.ReleaseTarget(capturePointNode, collision.collider);
		MachineEvents machineEvents = capturePointNode.Visibility;
		int nodeId = capturePointNode.ID;
		machineEvents.GetOnStop().Dispatch(ref nodeId);
	}

	private void OnTriggerEnter(ICollisionEvents sender, Collider collider)
	{
		CapturePointNode capturePointNode = this._nodesByCollisionEvents[sender];
		if (capturePointNode.Movement.IsActive())
		{
			// Colliders on LayerIndex19 never start acquisition from a trigger.
			if (collider.gameObject.layer == PhysicsLayers.LayerIndex19)
			{
				return;
			}
			// Triggers carry no contact point, so the node's pathing world position serves as the
			// hit point.
			Vector3 hitPoint = capturePointNode.Pathing.GetWorldPosition();
			this.TryAcquireTarget(capturePointNode, collider, hitPoint);
		}
	}

	private void OnTriggerExit(ICollisionEvents sender, Collider collider)
	{
		CapturePointNode capturePointNode = this._nodesByCollisionEvents[sender];
		// Trigger exit dispatches the reset event after release, while collision exit dispatches
		// the stop event instead.
		this.ReleaseTarget(capturePointNode, collider);
		MachineEvents machineEvents = capturePointNode.Visibility;
		int nodeId = capturePointNode.ID;
		machineEvents.GetOnReset().Dispatch(ref nodeId);
	}

	private void TryAcquireTarget(CapturePointNode node, Collider collider, Vector3 hitPoint)
	{
		WeaponConfig weaponConfig = node.Config;
		LobbyPlayerNode playerNode;
		// A local player's node does nothing when its lobby node is found and that node's flag one
		// is set.
		if (weaponConfig.IsLocalPlayer() && this.GetNodesDB().TryQueryNode<LobbyPlayerNode>(weaponConfig.GetPlayerId(), out playerNode) && playerNode.linkedData.GetFlagOne())
		{
			return;
		}
		TargetType targetType = TargetTypeResolver.GetTargetType(collider.gameObject.layer);
		if (targetType == TargetType.Environment)
		{
			// For environment hits, the point is moved to the spot on the collider's bounds
			// closest to the node's health transform.
			hitPoint = collider.ClosestPointOnBounds(node.Health.Transform.position);
			this.DispatchEnvironmentHit(node.Spotter, node.ID, hitPoint);
		}
		else if (TargetTypeResolver.IsDirectTarget(targetType))
		{
			int targetId;
			// AI-driven nodes accept only local targets, as set in IsValidTarget.
			if (this.IsValidTarget(collider, targetType, out targetId, node.Config.IsAiDriven()))
			{
				AmmoContainer target = node.Target;
				// This runs when no target is held, or when the same target is hit again. For the
				// same target, another of its colliders joins the list, so release waits until all
				// of them have left.
				if (!target.IsAiming() || target.GetAmmoCount() == targetId)
				{
					target.GetColliders().Add(collider);
					target.SetAiming(true);
					target.SetMaxAmmo(this.ZoneIndexer.GetTargetId(targetType, targetId));
					target.SetAmmoCount(targetId);
					target.SetTargetType(targetType);
					target.SetAimTransform(collider.transform);
					target.SetAimPoint(hitPoint);
				}
				// A different target while one is held drops the old target's colliders, adds this
				// one and retargets the zone, id, type, transform and point without touching the
				// flag set in the first block.
				if (target.IsAiming() && target.GetAmmoCount() != targetId)
				{
					target.GetColliders().FastClear();
					target.GetColliders().Add(collider);
					target.SetMaxAmmo(this.ZoneIndexer.GetTargetId(targetType, targetId));
					target.SetAmmoCount(targetId);
					target.SetTargetType(targetType);
					target.SetAimTransform(collider.transform);
					target.SetAimPoint(hitPoint);
				}
				// After either block above, the held target matches, so its transform and aim
				// point always end on this collider and hit point.
				if (target.IsAiming() && target.GetAmmoCount() == targetId)
				{
					target.SetAimTransform(collider.transform);
					target.SetAimPoint(hitPoint);
				}
			}
		}
	}

	/// <summary>
	/// A collider is removed only while the held target is this same valid id. Aiming is cleared
	/// once the last tracked collider has left.
	/// </summary>
	private void ReleaseTarget(CapturePointNode node, Collider collider)
	{
		TargetType targetType = TargetTypeResolver.GetTargetType(collider.gameObject.layer);
		if (targetType != TargetType.Environment)
		{
			if (TargetTypeResolver.IsDirectTarget(targetType))
			{
				AmmoContainer target = node.Target;
				int targetId;
				if (target.IsAiming() && this.IsValidTarget(collider, targetType, out targetId, node.Config.IsAiDriven()) && target.GetAmmoCount() == targetId)
				{
					target.GetColliders().UnorderedRemove(collider);
					if (target.GetColliders().Count <= 0)
					{
						target.SetAiming(false);
						target.GetColliders().FastClear();
					}
				}
			}
		}
	}

	/// <summary>
	/// Environment hits are sent with identity rotation and an up normal.
	/// </summary>
	private void DispatchEnvironmentHit(HitEvents hitEvents, int nodeId, Vector3 hitPoint)
	{
		SpawnDescriptor hit = new SpawnDescriptor(nodeId, hitPoint, Quaternion.identity, Vector3.up);
		hitEvents.hitEnvironment.Dispatch(ref hit);
	}

	/// <summary>
	/// The target id comes from the collider's root object and is mapped to a zone id. A TeamBase
	/// is valid when its group is not the local group. Otherwise, onlyLocalTarget accepts only
	/// local targets, and without it anything outside the local player's group is valid.
	/// </summary>
	private bool IsValidTarget(Collider collider, TargetType targetType, out int targetId, bool onlyLocalTarget)
	{
		GameObject root = TransformUtility.GetRoot(collider.transform);
		targetId = this.TeamLookup.GetTargetId(targetType, root);
		int zoneId = this.ZoneIndexer.GetTargetId(targetType, targetId);
		if (targetType == TargetType.TeamBase)
		{
			int groupId = zoneId;
			return !this.OccupancyRules.IsLocalGroup(groupId);
		}
		if (onlyLocalTarget)
		{
			return this.OccupancyRules.IsLocalTarget(targetType, zoneId);
		}
		return !this.OccupancyRules.IsSameGroupAsLocal(targetType, zoneId);
	}

	[Inject]
	internal AiTeamService TeamLookup { get; private set; }

	[Inject]
	internal TargetRegistryService ZoneIndexer { get; private set; }

	[Inject]
	internal TargetLockTracker OccupancyRules { get; private set; }

	public IEngineNodeDB GetNodesDB()
	{
		return this._nodesDB;
	}

	/// <summary>
	/// This is set from outside. TryAcquireTarget reads it through GetNodesDB to look up lobby
	/// player nodes.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set
		{
			this._nodesDB = value;
		}
	}

	private IEngineNodeDB _nodesDB;

	private Dictionary<int, CapturePointNode> _nodesById = new Dictionary<int, CapturePointNode>();

	private Dictionary<ICollisionEvents, CapturePointNode> _nodesByCollisionEvents = new Dictionary<ICollisionEvents, CapturePointNode>();
}
