/*
 * Keeps the spotted flag of tracked avatars current and reports changes. Add and Remove track
 * enemy avatars, the local player's avatar, one ComponentNode6 used as the local spotter, and
 * actor structures. Tick re-evaluates each active avatar at most once per second through
 * reveal-all, local camera sight or a structure, and clears the flag when no test passes. Spot and
 * Unspot write the flag and dispatch each change through _spotStates. Player and structure spots
 * also send a network command, while remote spots and reveal-all changes arrive through observers.
 */
using System;
using System.Collections.Generic;
using RCNetwork.Events;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class SpottingEngine : INodesEngine, ITickable, IQueryableNodeEngine, INodeEngine, IEngine, ITickableBase
{
	private IEngineNodeDB _nodesDB;

	private ComponentNode6 _localPlayer;

	private MatchStateObservable _spotStates;

	private bool _revealAll;

	private List<AvatarNode> _avatars = new List<AvatarNode>();

	private List<ActorNode> _structures = new List<ActorNode>();

	public SpottingEngine(IntObserverBeta spottedObserver, MatchStateObservable spotStates, FlagObserver revealObserver)
	{
		// The observers are subscribed in the constructor, so a remote spot that arrives before
		// any avatar is added matches nothing.
		spottedObserver.AddAction(new ObserverAction<int>(OnSpottedRemotely));
		revealObserver.AddAction(new ObserverAction<bool>(OnRevealAllChanged));
		_spotStates = spotStates;
	}

	[Inject]
	public INetworkCommandDispatcher EventDispatcher { private get; set; }

	public IEngineNodeDB nodesDB
	{
		set
		{
			_nodesDB = value;
		}
	}

	private IEngineNodeDB GetNodesDB()
	{
		return _nodesDB;
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(AvatarNode),
			typeof(ComponentNode6),
			typeof(PartNode),
			typeof(ActorNode)
		};
	}

	public void Add(INode node)
	{
		if (node is AvatarNode)
		{
			AvatarNode avatar = (AvatarNode)node;
			if (avatar.Inventory.ownerTeam == TeamId.Enemy || avatar.Body.IsLocalPlayer())
			{
				_avatars.Add(avatar);
				// Tick skips inactive avatars, so this callback is the only path that clears the
				// flag when a spotted avatar goes inactive.
				avatar.Input.GetIsActive().NotifyOnValueSet(new Action<int, bool>(OnActiveChanged));
			}
		}
		else if (node is ComponentNode6)
		{
			_localPlayer = (ComponentNode6)node;
		}
		else if (node is ActorNode)
		{
			_structures.Add((ActorNode)node);
		}
	}

	public void Remove(INode node)
	{
		if (node is AvatarNode)
		{
			AvatarNode avatar = (AvatarNode)node;
			avatar.Input.GetIsActive().StopNotify(new Action<int, bool>(OnActiveChanged));
			_avatars.Remove(avatar);
		}
		else if (node is ComponentNode6)
		{
			_localPlayer = null;
		}
		else if (node is ActorNode)
		{
			_structures.Remove((ActorNode)node);
		}
	}

	private void OnActiveChanged(int id, bool isActive)
	{
		if (!isActive)
		{
			AvatarNode avatar = GetNodesDB().QueryNode<AvatarNode>(id);
			if (avatar.Weapon.GetIsSpotted().value)
			{
				Unspot(avatar);
			}
		}
	}

	public void Tick(float deltaSec)
	{
		for (int i = 0; i < _avatars.Count; i++)
		{
			AvatarNode avatar = _avatars[i];
			if (avatar.Physics.rb == null)
			{
				continue;
			}
			if (Now() - avatar.Weapon.GetLastCheckTime() < 1f)
			{
				// This skips only this avatar; avatars after it in the list are still checked this
				// tick.
				continue;
			}
			// The time is stamped before the active test, so an inactive avatar is also deferred.
			// For example, an avatar checked at 10.0s is not evaluated again before 11.0s.
			avatar.Weapon.SetLastCheckTime(Now());
			if (!avatar.Input.GetIsActive().value)
			{
				continue;
			}
			bool wasSpotted = avatar.Weapon.GetIsSpotted().value;
			// The || chain stops at the first passing test, so each check sends at most one
			// network command, and the reveal test sends none.
			bool isSpotted = TrySpotByReveal(avatar) || TrySpotByLocalPlayer(avatar) || TrySpotByStructure(avatar);
			if (wasSpotted && !isSpotted)
			{
				Unspot(avatar);
			}
		}
	}

	private void OnRevealAllChanged(ref bool revealAll)
	{
		// Only a change matters. Turning reveal off clears nothing here, which leaves the next
		// Tick to unspot avatars that no other test spots.
		if (_revealAll == revealAll)
		{
			return;
		}
		_revealAll = revealAll;
		if (!revealAll)
		{
			return;
		}
		for (int i = 0; i < _avatars.Count; i++)
		{
			AvatarNode avatar = _avatars[i];
			// This immediate pass skips the local player's avatar and any avatar that is inactive
			// or has its weapons disabled. TrySpotByReveal in Tick has no local-player test.
			if (!avatar.Body.IsLocalPlayer() && avatar.Weapons.IsEnabled() && avatar.Input.GetIsActive().value)
			{
				Spot(avatar);
			}
		}
	}

	private bool TrySpotByReveal(AvatarNode avatar)
	{
		if (_revealAll && avatar.Weapons.IsEnabled())
		{
			Spot(avatar);
			return true;
		}
		return false;
	}

	private bool TrySpotByLocalPlayer(AvatarNode avatar)
	{
		if (_localPlayer != null && CanLocalPlayerSpot(_localPlayer, avatar))
		{
			SpotByPlayer(avatar);
			return true;
		}
		return false;
	}

	private bool TrySpotByStructure(AvatarNode avatar)
	{
		for (int i = 0; i < _structures.Count; i++)
		{
			ActorNode structure = _structures[i];
			if (structure.View.ownerTeam != TeamId.Enemy)
			{
				continue;
			}
			if (CanStructureSpot(structure, avatar))
			{
				SpotByStructure(avatar);
				return true;
			}
		}
		return false;
	}

	private static bool CanLocalPlayerSpot(ComponentNode6 localPlayer, AvatarNode avatar)
	{
		if (localPlayer.Status.IsLocalPlayer() && avatar.Body.IsLocalPlayer())
		{
			return false;
		}
		if (!avatar.Weapons.IsEnabled())
		{
			return false;
		}
		Vector3 origin = localPlayer.Motion.GetCamera().transform.position;
		Vector3 target = GetCenter(avatar);
		if (Vector3.Distance(origin, target) > localPlayer.Actor.spotRange)
		{
			return false;
		}
		if (!IsInView(localPlayer, target))
		{
			return false;
		}
		if (IsOccluded(origin, localPlayer.Actor.innerSpotRange, avatar))
		{
			return false;
		}
		return true;
	}

	private static bool CanStructureSpot(ActorNode structure, AvatarNode avatar)
	{
		if (!avatar.Body.IsLocalPlayer() && !avatar.Body.IsAlly())
		{
			return false;
		}
		if (!avatar.Weapons.IsEnabled())
		{
			return false;
		}
		Vector3 origin = structure.Actor.spotPositionWorld;
		Vector3 target = GetCenter(avatar);
		if (Vector3.Distance(origin, target) > structure.Actor.spotRange)
		{
			return false;
		}
		if (IsOccluded(origin, structure.Actor.innerSpotRange, avatar))
		{
			return false;
		}
		return true;
	}

	private static bool IsInView(ComponentNode6 localPlayer, Vector3 position)
	{
		Camera camera = localPlayer.Motion.GetCamera();
		Vector3 viewport = camera.WorldToViewportPoint(position);
		// Viewport x and y in [0,1) put the point on screen, and z > 0 puts it in front of the
		// camera. For example, (0.5, 0.5, 20) passes and (0.5, 0.5, -3) fails.
		return viewport.x >= 0f && viewport.x < 1f && viewport.y >= 0f && viewport.y < 1f && viewport.z > 0f;
	}

	private static bool IsOccluded(Vector3 origin, float innerRange, AvatarNode avatar)
	{
		Vector3 target = GetCenter(avatar);
		float distance = Vector3.Distance(origin, target);
		// Targets closer than the inner range, or closer than 0.01 when the inner range is
		// smaller, count as unoccluded. The 0.01 floor also keeps the division below away from
		// zero.
		if (distance < Mathf.Max(innerRange, 0.01f))
		{
			return false;
		}
		// The ray starts innerRange along the line toward the target, so geometry near the spotter
		// is ignored. For example, with a distance of 10 and an innerRange of 2, the cast runs
		// from 2 to 10 units out.
		origin += innerRange * (target - origin) / distance;
		RaycastHit hit;
		return Physics.Linecast(origin, target, out hit, PhysicsLayers.AimMask & ~PhysicsLayers.LayerPairMask);
	}

	private void SpotByPlayer(AvatarNode avatar)
	{
		EventDispatcher.DispatchCommandOne(NetworkEvent.EnemySpotted, new ByteValueSerializer(avatar.Body.GetPlayerId()));
		Spot(avatar);
	}

	private void Spot(AvatarNode avatar)
	{
		if (!avatar.Weapon.GetIsSpotted().value)
		{
			avatar.Weapon.GetIsSpotted().value = true;
			NotifySpotChange(avatar);
		}
	}

	private void SpotByStructure(AvatarNode avatar)
	{
		EventDispatcher.DispatchCommandOne(NetworkEvent.SpottedByStructure, new ByteValueSerializer(avatar.Body.GetPlayerId()));
		Spot(avatar);
	}

	private void OnSpottedRemotely(ref int id)
	{
		for (int i = 0; i < _avatars.Count; i++)
		{
			AvatarNode avatar = _avatars[i];
			if (avatar.Body.GetPlayerId() == id && avatar.Inventory.ownerTeam == TeamId.Enemy)
			{
				// Stamping the check time defers local re-evaluation by a second, so Tick cannot
				// clear a remote spot immediately.
				avatar.Weapon.SetLastCheckTime(Now());
				Spot(avatar);
				break;
			}
		}
	}

	private void Unspot(AvatarNode avatar)
	{
		avatar.Weapon.GetIsSpotted().value = false;
		NotifySpotChange(avatar);
	}

	private void NotifySpotChange(AvatarNode avatar)
	{
		KeyedFlag state = new KeyedFlag(avatar.Body.GetPlayerId(), avatar.Weapon.GetIsSpotted().value);
		_spotStates.Dispatch(ref state);
	}

	private static float Now()
	{
		return Time.realtimeSinceStartup;
	}

	private static Vector3 GetCenter(AvatarNode avatar)
	{
		return avatar.Physics.rb.worldCenterOfMass;
	}
}
