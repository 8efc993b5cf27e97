/*
 * Runs teleports for player nodes. When a teleport starts, the rigidbody's velocity, angular
 * velocity and inertia tensor are cached per machine id, collisions are disabled and rotation is
 * frozen. For local players, each tick slides the body toward the destination over the roster's
 * teleport time. When it arrives or time runs out, the cached physics are restored and
 * teleportEnded and a network broadcast are fired. A local target registration can also finish an
 * active teleport at once. The camera holder comes from the last added camera node and is shared
 * by every teleport.
 */
using UnityEngine;
using System.Collections.Generic;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Ticker.Legacy;
using Svelto.Context;
using System;
using Svelto.IoC;
using RCNetwork.Events;

/// <summary>
/// Engine is responsible for triggering when teleportation will be called. Also to let server and other remote players know that teleportation has been executed.
/// </summary>
sealed class TeleportEngine : INodesEngine, IQueryableNodeEngine, ITickable, IInitialize, IWaitForFrameworkDestruction
{
    public IEngineNodeDB nodesDB { set { _nodesDB = value;} }

	public Type[] AcceptedNodes() 
    {
        return new [] 
        {
            typeof(PlayerProfileNode), typeof(CameraNode) 
        };
    }

	#region removal/addition
	
    /// <summary>
    /// Player nodes subscribe to teleport start. A camera node only replaces the stored camera
    /// holder, and Remove leaves that holder in place.
    /// </summary>
    public void Add(INode node)
    {
        if (node is PlayerProfileNode)
        { 
            var teleportNode	= node as PlayerProfileNode;
            teleportNode.Badge.teleportStarted.subscribers += OnTeleportStart;
        }
        else
        if (node is CameraNode)
        {
            var menuNode = node as CameraNode;
            _freeLookCamHolder = menuNode.freeLookCamHolder;
        }
    }
	
    public void Remove(INode node)
    {
        if (node is PlayerProfileNode)
        {
            var teleportNode = node as PlayerProfileNode;
            teleportNode.Badge.teleportStarted.subscribers -= OnTeleportStart;
        }
    }
	
	#endregion removal/addition
	
    /// <summary>
    /// The registration hook is added once dependencies exist and must be removed on framework
    /// destruction so the ticker does not keep calling a dead engine.
    /// </summary>
    public void OnDependenciesInjected()
    {
        FrameTicker.AddTargetRegistered(OnTargetRegistered);
    }
	
    public void OnFrameworkDestroyed()
    {
        FrameTicker.RemoveTargetRegistered(OnTargetRegistered);
    }
	
    #region update
    void OnTargetRegistered(int targetId)
    {
        // Only the local target is handled. The loop stops at the first player whose id matches,
        // whether or not a teleport is active.
        if (targetId == FrameIdProvider.GetLocalTargetId())
        {
            var nodes = _nodesDB.QueryNodes<PlayerProfileNode>();
            for (int i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];

                if (node.Identity.GetPlayerId() == targetId)
                {
                    if (node.Badge.teleportActivated)
                        UpdateTeleportActivation(node, node.Identity.GetMachineId());
                    break;
                }
            }
        }
    }

    void ITickable.Tick(float deltaTime)
    {
        var nodes = _nodesDB.QueryNodes<PlayerProfileNode>();
        for (int i = 0; i < nodes.Count; i++)
        {
            var node                    = nodes[i];

			// Remote players are never advanced here; only local ones with an active teleport are
			// moved each frame.
			if (node.Identity.IsLocal() && node.Badge.teleportActivated)
				UpdateTeleportDelayActivation(node, node.Identity.GetMachineId());
        }
    }
	
	void UpdateTeleportActivation(PlayerProfileNode node, int nameSpaceID)
	{
		Rigidbody   rigidBody = node.Rank.rb;
		
		Vector3	    directionVec    = (node.Badge.destination - rigidBody.position).normalized; 
		Vector3	    cameraDirection = _freeLookCamHolder.GetCameraForwardDir(); 
		float		teleportTimer   = node.Badge.teleportTimer; 
		float		distance        = node.Badge.distance;
		PlayerRoster   remoteControllerTeleportData = node.Avatar;	
	
		ExecuteTeleportSequence(node, nameSpaceID, rigidBody, directionVec, cameraDirection, teleportTimer, distance, remoteControllerTeleportData);
	}
	
	void UpdateTeleportDelayActivation(PlayerProfileNode node, int nameSpaceID)
	{ 
		float teleportDelayTimer    = node.Badge.teleportTimer;
		
		PlayerRoster data    = node.Avatar;
		Rigidbody rigidBody  = node.Rank.rb;
		
		Vector3	    directionVec    = (node.Badge.destination - rigidBody.position).normalized;
		Vector3	    cameraDirection = _freeLookCamHolder.GetCameraForwardDir();
		float		distance        = node.Badge.distance;
		float		teleportDelay   = data.teleportTime;
		
		// 0.010000001 is the squared distance, so movement continues while the body is more than
		// about 0.1 units away and the timer is below the roster's teleport time; otherwise the
		// teleport completes.
		if (Vector3.SqrMagnitude(node.Badge.destination - rigidBody.position) > 0.010000001f && teleportDelayTimer < teleportDelay)
			ExcuteTeleportDelaySequence(node, rigidBody, directionVec, cameraDirection, data, teleportDelay, distance);
		else
		{
			ExecuteTeleportSequence(node, nameSpaceID, rigidBody, directionVec, cameraDirection, teleportDelayTimer, distance, data);
		}
	}
	
	/// <summary>
	/// The step speed is distance/delay, so the full distance takes teleportDelay seconds. Example:
	/// distance 10 and delay 0.5 give 20 units/s, about 0.33 units in a 1/60 s frame.
	/// </summary>
	void ExcuteTeleportDelaySequence(PlayerProfileNode node, Rigidbody rigidBody, Vector3 directionVec, Vector3 cameraDirection, PlayerRoster data, float teleportDelay, float teleportDistance)
	{		
		//Movement ----
		rigidBody.position = Vector3.MoveTowards	(rigidBody.position, node.Badge.destination, (teleportDistance / teleportDelay) * Time.deltaTime);

		node.Badge.teleportTimer += Time.deltaTime;
		
		float teleportDelayTimer    = node.Badge.teleportTimer;
		
		// Once the timer passes cameraDelay, the camera setup is reapplied every frame until the
		// return camera reports active.
		if(teleportDelayTimer >= data.cameraDelay && !_freeLookCamHolder.GetIsReturnCameraActive())
			ExecuteCameraDuringTeleportation(directionVec, cameraDirection, data, teleportDistance);
	}
	
	/// <summary>
	/// Precondition: OnTeleportStart must have cached values for this machine id, or the dictionary
	/// lookups throw.
	/// </summary>
	void ExecuteTeleportSequence(PlayerProfileNode node, int nameSpaceID, Rigidbody rigidBody, Vector3 directionVec, Vector3 cameraDirection, float teleportTimer, float distance, PlayerRoster data)
	{
		ResumeTeleportedObject(rigidBody, directionVec, _velocities[nameSpaceID],
		                       _angularVelocities[nameSpaceID],
		                       _inertiaTensors[nameSpaceID], cameraDirection, teleportTimer, data, distance);
		
		//Resumtion of teleport state ---
		node.Badge.teleportTimer        = 0; 
		node.Badge.teleportActivated    = false;
		int nodeID = node.ID;
		node.Badge.teleportEnded.Dispatch(ref nodeID);

		// The same command object is reused for every broadcast; the false value is sent with the
		// player id and node id.
		_cacheTeleportCommand.SetValues(false, node.Identity.GetPlayerId(), node.ID);
		NetworkService.DispatchCommandOne(NetworkEvent.BroadcastActivateTeleportEffect, _cacheTeleportCommand);
	}
	
	void ResumeTeleportedObject(Rigidbody   rigidBody,
							   Vector3	    directionVec,
							   Vector3	    capturedVelocity, 
							   Vector3   		capturedAngularVelocity, 
							   Vector3    capturedInertiaTensor, 
							   Vector3	    cameraDirection, 
							   float		teleportTimer, 
							   PlayerRoster   data, 
							   float teleportDistance)
	{
		// If the teleport ends before cameraDelay, the camera transition has not run yet, so it
		// runs here.
		if (teleportTimer < data.cameraDelay)
			ExecuteCameraDuringTeleportation(directionVec, cameraDirection, data, teleportDistance); 		
		
		// Cached velocities are restored only when nothing on the walk mask lies within 8 units
		// along the old velocity direction; otherwise the body keeps its current motion.
		if(!Physics.Raycast(rigidBody.worldCenterOfMass, capturedVelocity.normalized, 8f, PhysicsLayers.WalkMask))
		{
			rigidBody.velocity = capturedVelocity;
			rigidBody.angularVelocity = capturedAngularVelocity;
		}

		rigidBody.detectCollisions = true;
		rigidBody.constraints = RigidbodyConstraints.None;
		
		rigidBody.inertiaTensor = capturedInertiaTensor;
	}
	
	void ExecuteCameraDuringTeleportation(Vector3 directionVec, Vector3 cameraDirection, PlayerRoster data, float distanceBeforeDestination)
	{
		_freeLookCamHolder.SetIsFreeLookEnabled(false);
		_freeLookCamHolder.SetIsCameraFadeOut(true);
		_freeLookCamHolder.SetCameraFadeTime(data.cameraTime);
		// The end point is the camera forward vector plus the travel direction scaled by distance.
		// Example: forward (1,0,0), direction (0,0,1), distance 5 gives (1,0,5).
		Vector3 endPosition   = cameraDirection + directionVec * distanceBeforeDestination;
		_freeLookCamHolder.SetReturnCameraHolderPosition(endPosition);
	}
	
	void OnTeleportStart(ArenaSettings dataType, int raceCharacterID)
	{
		PlayerProfileNode node;
        // Unknown ids are ignored. The cached values are keyed by machine id, so a second start
        // for the same machine overwrites the first.
        if (_nodesDB.TryQueryNode(raceCharacterID, out node))
        {
            int nameSpaceID = node.Identity.GetMachineId();
            
			//cache rigid body movement ---
			Rigidbody rb    = node.Rank.rb;
			
			_velocities[nameSpaceID]                = rb.velocity;
			_angularVelocities[nameSpaceID]         = rb.angularVelocity;
			
			rb.detectCollisions                     = false;
			_inertiaTensors[nameSpaceID]            = rb.inertiaTensor;
			rb.constraints                          = RigidbodyConstraints.FreezeRotation;
			
			if(node.Identity.IsLocal())
				_freeLookCamHolder.SetIsFreeLookEnabled(false);
        }
	}
	#endregion update
	
	#region properties
 	[Inject]
    internal INetworkCommandDispatcher   NetworkService 
    { get { return _networkService;    } 
        set { _networkService = value; } }
 	
	[Inject]
	internal HitRegistrar                 FrameTicker
	{ get { return _frameTicker;    } 
        set { _frameTicker =  value;    } }
 	
 	[Inject]
    internal TargetLockTracker   FrameIdProvider 
    { get { return _frameIdProvider;    } 
        set { _frameIdProvider = value; } }
	#endregion properties
	
	#region fields
	INetworkCommandDispatcher	_networkService;
	HitRegistrar	_frameTicker;
	TargetLockTracker			_frameIdProvider;
	CameraController2	_freeLookCamHolder;
	IEngineNodeDB       _nodesDB;
	
	readonly Dictionary<int, Vector3> _velocities 	= new Dictionary<int, Vector3>();
	readonly Dictionary<int, Vector3> _angularVelocities = new Dictionary<int, Vector3>();
	readonly Dictionary<int, Vector3> _inertiaTensors = new Dictionary<int, Vector3>();
	
	readonly SerializedCameraState   _cacheTeleportCommand = new SerializedCameraState();
	#endregion fields
}
