/*
 * Teleports a machine when its cube node's activation event fires. It aims a ray through the
 * screen centre, picks a landing point and pulls that point back until a sphere of the machine's
 * radius is clear of obstacles. If the result is more than 6 units away, it writes the target into
 * the node's arena settings, dispatches the start and confirm events and broadcasts an effect. A
 * node reaches this handler only after passing through Add, and OnFrameworkInitialized must run
 * first to set the camera and the aim point.
 */
using System.Collections.Generic;
using RCNetwork.Events;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;

internal sealed class TeleportEngine2 : INodesEngine, IQueryableNodeEngine, IWaitForFrameworkInitialization
{
#region API
	[Inject]
	internal INetworkCommandDispatcher NetworkService { get; set; }
	
    [Inject]
	internal PlayerSpawner InputService { private get; set; }
	
	[Inject]
	internal EntityBuildStrategy PlayerMovement { private get; set; }
	
	[Inject]
	internal AIBotEntityBuilderBase TeleportIndicator { private get; set; }
	
	[Inject]
	internal SwayController GroundHeightProvider { private get; set; }
	
	/// <summary>
	/// Set by the framework through nodesDB; every node query in executeTeleportAction goes through
	/// it.
	/// </summary>
	IEngineNodeDB engineNodeDB;
	Camera cameraMain;
	/// <summary>
	/// Screen-centre point at depth 1, filled in OnFrameworkInitialized and used as the source of
	/// the aim ray.
	/// </summary>
	Vector3 simulationBasedBoundaryPosition;
	/// <summary>
	/// Written only by castingRayToSetTargetWithoutRayHit and read by
	/// castingRayToMassCenterFitsTheTarget, so when the aim ray hits, the value left by an earlier
	/// no-hit activation is still in effect.
	/// </summary>
	bool isWallInTarget;
	/// <summary>
	/// Set when the no-hit path finds nothing below the far point, and cleared only after a
	/// teleport past 6 units runs the two reset calls.
	/// </summary>
	bool enterWallBuildDown;
	/// <summary>
	/// Caches half the largest machine dimension per machine id. Each entry is computed on the
	/// first teleport and reused afterwards without recomputing.
	/// </summary>
	readonly Dictionary<int, float> extrudeDataComponentsMap = new Dictionary<int, float>();
	/// <summary>
	/// One message object is reused for every broadcast; SetValues overwrites its contents before
	/// each send.
	/// </summary>
	readonly SerializedCameraState sendMessageTeleportWithProjectileEntityToRbc = new SerializedCameraState();
	
	System.Type[] INodesEngine.AcceptedNodes()
	{
		return new System.Type[] { typeof(CubeNode) };
	}

    /// <summary>
    /// Add and Remove must pair for each node so the subscription is undone; nodes of other types
    /// are ignored.
    /// </summary>
    public void Add(INode obj)
	{
        if (obj is CubeNode)
		{
			var node = obj as CubeNode;
			
			node.moduleEquipEvent.GetActivationEvent().subscribers += executeTeleportAction;
		}
    }

    public void Remove(INode obj)
	{
        if (obj is CubeNode)
		{
			var node = obj as CubeNode;
			
			node.moduleEquipEvent.GetActivationEvent().subscribers -= executeTeleportAction;
		}
    }
	
	IEngineNodeDB getNodeDB()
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
	
	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Uses integer division, so odd screen sizes round down; for example, 1919x1080 gives
		// (959, 540, 1).
		simulationBasedBoundaryPosition = new Vector3(Screen.width / 2, Screen.height / 2, 1f);
		cameraMain = Camera.main;
	}	
#endregion API

	private void executeTeleportAction(ModuleEquipEvent moduleEvent, int playerId)
	{
		CubeNode node;
		// playerId is the entity id used to find the cube node and is also the payload of the
		// dispatched events.
		if (getNodeDB().TryQueryNode<CubeNode>(playerId, out node))
		{
			float thrusterSlotRadius;
			
			Ray ray = cameraMain.ScreenPointToRay(simulationBasedBoundaryPosition);
			
			Vector3 componentExtruder = node.stateData.GetMachineSize();
			
			int entityIdHeliumCube = node.weaponConfig.GetMachineId();
			
			// The radius is half the largest of x, y and z. For a size of (4, 2, 6), z wins over
			// x, y does not exceed 6, and the radius is 6 / 2 = 3.
			if (!extrudeDataComponentsMap.TryGetValue(entityIdHeliumCube, out thrusterSlotRadius))
			{
				thrusterSlotRadius = componentExtruder.x;
				
				if (componentExtruder.z > thrusterSlotRadius)
				{
					thrusterSlotRadius = componentExtruder.z;
				}
				
				if (componentExtruder.y > thrusterSlotRadius)
				{
					thrusterSlotRadius = componentExtruder.y;
				}
				
				thrusterSlotRadius /= 2;
				
				extrudeDataComponentsMap.Add(entityIdHeliumCube, thrusterSlotRadius);
			}
			
			Rigidbody avatarRigidbody = node.movementData.rb;
			
			Quaternion lastRotation;
			float maxJumpHeigth;
			Vector3 targetPosition, targetNormal = Vector3.up;
			
			// lastRotation starts as the current rotation and may be tilted to match the ground
			// under the hit; it is applied only if the teleport goes ahead.
			lastRotation = avatarRigidbody.rotation;
			
			RaycastHit hitInfoLastPosition, hitInfoAllLayers;
			bool hasPositionRaycast, isGroundBelowHit;
			Vector3 checkPosition;
			
		 	castingRayToSetTarget(node, ray, componentExtruder, thrusterSlotRadius, avatarRigidbody,
									out targetPosition, out checkPosition, ref targetNormal, ref lastRotation, out hitInfoLastPosition, out hitInfoAllLayers,
									out hasPositionRaycast, out isGroundBelowHit);
			
			maxJumpHeigth = GroundHeightProvider.GetRange();
			
			float distanceFromTarget = Vector3.Distance(avatarRigidbody.position, targetPosition);
			
			MachineNode2 machineNode;
			float distanceFromTargetPositionToGround;
			// Without a MachineNode2 for this machine, the raw target height is compared with the
			// range; otherwise the height is scaled by the shield's top speed. For example, height
			// 10, factor 0.5 and range 4 give 5 > 4, so y drops by 1 to 9.
			if (!getNodeDB().TryQueryNode<MachineNode2>(entityIdHeliumCube, out machineNode))
			{
				distanceFromTargetPositionToGround = targetPosition.y;
			}
			else
			{
				distanceFromTargetPositionToGround = targetPosition.y * machineNode.Shield.GetTopSpeed();
			}
			
			if (distanceFromTargetPositionToGround > maxJumpHeigth)
			{
				float heightToAdjust = distanceFromTargetPositionToGround - maxJumpHeigth;
				
				targetPosition.y -= heightToAdjust;
				
				// The distance is recomputed so that the pull-back step and the 6-unit check both
				// use the lowered target.
				distanceFromTarget = Vector3.Distance(avatarRigidbody.position, targetPosition);
			}
			
			// Direction from the machine to the target, which the pull-back step may replace.
			Vector3 vectorPositionMinusARigidbodyPosition = targetPosition - avatarRigidbody.position;
			
			Vector3 normalizedVectorPositionMinusRigidbodyPosition = vectorPositionMinusARigidbodyPosition.normalized;
			
			castingRayToMassCenterFitsTheTarget(thrusterSlotRadius, avatarRigidbody, ref targetPosition, ref checkPosition, hitInfoLastPosition,
												hitInfoAllLayers, hasPositionRaycast, isGroundBelowHit, ref normalizedVectorPositionMinusRigidbodyPosition,
												ref distanceFromTarget);
			
			// Teleports of 6 units or less end here with no change to the node, no events and no
			// broadcast.
			if (distanceFromTarget > 6f)
			{																		
				avatarRigidbody.rotation = lastRotation;
				
				// The two reset calls run once after a no-hit aim has set the flag.
				if (enterWallBuildDown)
				{
					PlayerMovement.ResetLegs();
					TeleportIndicator.wnv();
					enterWallBuildDown = false;
				}
				
				// Destination, distance and the activated flag are written before the start event,
				// so its listeners can read them.
				node.arenaSettings.destination = targetPosition;
				
				node.arenaSettings.distance = distanceFromTarget;
				
				node.arenaSettings.teleportActivated = true;
				
				node.arenaSettings.teleportStarted.Dispatch(ref playerId);
				
				sendMessageTeleportWithProjectileEntityToRbc.SetValues(true, node.weaponConfig.GetPlayerId(), playerId);
				
				NetworkService.DispatchCommandOne(NetworkEvent.BroadcastActivateTeleportEffect, sendMessageTeleportWithProjectileEntityToRbc);
				
				node.activatable.activationConfirmed.Dispatch(ref playerId);
			}
		}
	}
	
	/// <summary>
	/// Tests a sphere of the machine's radius at checkPosition against obstacles. While the sphere
	/// overlaps something, the target steps back toward the machine by 2.5 radii and the distance
	/// drops by the same amount. With radius 2 and distance 20, each step is 5 units, and the
	/// distance reaches 0 after at most four steps.
	/// </summary>
	void castingRayToMassCenterFitsTheTarget(float thrusterSlotRadius, Rigidbody avatarRigidbody, ref Vector3 targetPosition, ref Vector3 checkPosition, RaycastHit hitInfoLastPosition,
												RaycastHit hitInfoAllLayers, bool hasPositionRaycast, bool isGroundBelowHit, ref Vector3 normalizedVectorPositionMinusRigidbodyPosition,
												ref float distanceFromTarget)
	{
		Collider[] colliderArray;
		
		var bufferLenght = SphereOverlapQuery.OverlapSphere(ref checkPosition, thrusterSlotRadius, PhysicsLayers.ObstacleMask, out colliderArray);
		
		// If the aim ray hit, the step direction is aimed from a point 2.5 radii off the machine
		// along a surface normal, using the ground-below normal when it exists. If the ray missed,
		// straight up is used only when a wall was found under the far point; otherwise the direct
		// direction is kept.
		if (bufferLenght > 0)
		{
			if (hasPositionRaycast)
			{
				if (isGroundBelowHit)
				{
					normalizedVectorPositionMinusRigidbodyPosition = (targetPosition - (avatarRigidbody.position + hitInfoAllLayers.normal * thrusterSlotRadius * 2.5f)).normalized;
				}
				else
				{
					normalizedVectorPositionMinusRigidbodyPosition = (targetPosition - (avatarRigidbody.position + hitInfoLastPosition.normal * thrusterSlotRadius * 2.5f)).normalized;
				}
			}
			else if (isWallInTarget)
			{
				normalizedVectorPositionMinusRigidbodyPosition = (targetPosition - (avatarRigidbody.position + Vector3.up * thrusterSlotRadius * 2.5f)).normalized;
			}
			
			while (bufferLenght > 0 && distanceFromTarget > 0) //infinity loop prohibited
			{
				targetPosition -= normalizedVectorPositionMinusRigidbodyPosition * thrusterSlotRadius *  2.5f;
				
				distanceFromTarget -= thrusterSlotRadius * 2.5f;
				
				// After the first step the check point follows the target, so later checks drop
				// the ground offset chosen earlier.
				checkPosition = targetPosition;
				
				bufferLenght = SphereOverlapQuery.OverlapSphere(ref checkPosition, thrusterSlotRadius, PhysicsLayers.ObstacleMask,
															   out colliderArray);
			}
		}
	}
	
	
	/// <summary>
	/// Casts the aim ray against the ground mask, triggers included, up to the distance given by
	/// the node's audio data, then hands off to the hit or no-hit path. hitInfoAllLayers stays at
	/// its default unless the hit path fills it.
	/// </summary>
	void castingRayToSetTarget(CubeNode node, Ray ray, Vector3 componentExtruder, float thrusterSlotRadius, Rigidbody avatarRigidbody,
								out Vector3 targetPosition, out Vector3 checkPosition, ref Vector3 targetNormal, ref Quaternion lastRotation, out RaycastHit hitInfoLastPosition,
									out RaycastHit hitInfoAllLayers, out bool hasPositionRaycast, out bool isGroundBelowHit)
	{
		hitInfoAllLayers = default(RaycastHit);
	
		float maxDistance = node.audioData.GetValue();
				
		hasPositionRaycast = Physics.Raycast(ray, out hitInfoLastPosition, maxDistance, PhysicsLayers.GroundMask, QueryTriggerInteraction.Collide);
		
		isGroundBelowHit = false;
		
		if (hasPositionRaycast)
		{
			castingRayToSetTargetWithRayHit(node, componentExtruder, thrusterSlotRadius, avatarRigidbody,
											out targetPosition, out checkPosition, out targetNormal, ref lastRotation, ref hitInfoLastPosition, out hitInfoAllLayers, out isGroundBelowHit);
			
		}
		else
		{			
			castingRayToSetTargetWithoutRayHit(ray, thrusterSlotRadius, out targetPosition, out checkPosition, maxDistance);
		}
	}
	
	/// <summary>
	/// Places the target at the hit point, offsets it by the rotated mass-centre adjustment, then
	/// casts down from one machine height above the hit to find hover-layer ground within 16 units.
	/// If that ground is found, the target and rotation move onto it.
	/// </summary>
	void castingRayToSetTargetWithRayHit(CubeNode node, Vector3 componentExtruder, float thrusterSlotRadius, Rigidbody avatarRigidbody,
										   out Vector3 targetPosition, out Vector3 checkPosition, out Vector3 targetNormal, ref Quaternion lastRotation, ref RaycastHit hitInfoLastPosition,
										   out RaycastHit hitInfoAllLayers, out bool isGroundBelowHit)
	{
		Vector3 massCenterComponent;
		
		targetPosition = hitInfoLastPosition.point;
		
		targetNormal = hitInfoLastPosition.normal;
		
		Vector3 groundAndRbWithoutMassCenter = targetPosition + Vector3.up * componentExtruder.y;
		
		massCenterComponent = avatarRigidbody.centerOfMass;
		
		float robotPartHeight = node.stateData.GetMachineCenter().y;
		
		// The mass-centre height above the base is the mass y minus (centre y minus half the size
		// y), and the offset is lowered by that height plus 0.2. For centre y 1, size y 2 and mass
		// y 1.5, the base is 0, the height is 1.5, and the offset y becomes -0.2.
		float robotMassCenterHeightFromBase = massCenterComponent.y - (robotPartHeight - componentExtruder.y * 0.5f);
		
		massCenterComponent.y -= 0.2f + robotMassCenterHeightFromBase;
		
		isGroundBelowHit = Physics.Raycast(groundAndRbWithoutMassCenter, Vector3.down, out hitInfoAllLayers, 16, PhysicsLayers.HoverMask);
		
		// If the hit surface faces more than 90 degrees from up, any ground found below is
		// discarded.
		if (Vector3.Angle(Vector3.up, hitInfoLastPosition.normal) > 90)
		{
			isGroundBelowHit = false;
		}
		
		targetPosition -= lastRotation * massCenterComponent;
		
		if (isGroundBelowHit)
		{
			Quaternion groundRotation = Quaternion.FromToRotation(Vector3.up, hitInfoAllLayers.normal);
			
			lastRotation = groundRotation * avatarRigidbody.rotation;
			
			targetPosition = hitInfoAllLayers.point;
			
			targetNormal = hitInfoAllLayers.normal;
			
			targetPosition -= lastRotation * massCenterComponent;
			
			// On ground tilted more than 30 degrees from the machine's current up, the target is
			// pushed 2.5 radii off the surface and the overlap check runs at the surface point
			// itself.
			if (Vector3.Angle(avatarRigidbody.transform.up, hitInfoAllLayers.normal) > 30)
			{
				targetPosition += hitInfoAllLayers.normal * thrusterSlotRadius * 2.5f;
				
				checkPosition = hitInfoAllLayers.point;
			}
			else
			{
				checkPosition = hitInfoAllLayers.point + hitInfoAllLayers.normal * thrusterSlotRadius * 1.1f; //offset from ground to detect objects near-ground
			}
		}
		else if (Vector3.Angle(avatarRigidbody.transform.up, hitInfoLastPosition.normal) > 30)
		{
			targetPosition += hitInfoLastPosition.normal * thrusterSlotRadius * 2.5f;
			
			checkPosition = hitInfoLastPosition.point;
		}
		else
		{
			checkPosition = hitInfoLastPosition.point + hitInfoLastPosition.normal * thrusterSlotRadius * 1.1f; //offset from ground to detect objects near-ground
		}
	}
	
	/// <summary>
	/// When the ray misses, the target is the ray's end at full range. A hover-layer surface within
	/// one radius below that point counts as a wall and lifts the check point by 2.5 radii;
	/// otherwise the check runs at the target and enterWallBuildDown is set.
	/// </summary>
	void castingRayToSetTargetWithoutRayHit(Ray ray, float thrusterSlotRadius, out Vector3 targetPosition, out Vector3 checkPosition, float maxDistance)
	{
		targetPosition = ray.origin + ray.direction * maxDistance;
		
		if (Physics.Raycast(targetPosition, Vector3.down, thrusterSlotRadius, PhysicsLayers.HoverMask))
		{
			checkPosition = targetPosition + Vector3.up * thrusterSlotRadius * 2.5f;
			isWallInTarget = true;
		}
		else
		{
			checkPosition = targetPosition;
			isWallInTarget = false;
			enterWallBuildDown = true;
		}
	}
}
