/*
 * Places a world-space tag for each player at the point their aim ray hits. Player nodes are
 * grouped by owner index, and each owner gets one tag object, created when their first player node
 * is added. A state event on a player node marks that node as its owner's active entity, and a
 * wheels event on a vehicle node clears it. Every Tick moves and orients the tags of active
 * owners, and hides a tag when no target is found. The local player's tag is oriented along the
 * hit normal, while other players' tags face their source transform and shift a texture offset by
 * distance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Ticker.Legacy;

internal sealed class RailGraphicsEngine : INodesEngine, IInitialize, ITickable, IQueryableNodeEngine
{
	[Inject] public TargetRegistryService RailStates { private get; set; }
	[Inject] public TargetLockTracker Teams { private get; set; }

	[Inject] public AiTeamService Targeting { private get; set; }
	[Inject] public WeaponTargetMap Profile { private get; set; }

	IEngineNodeDB _nodesDB;

	public IEngineNodeDB GetNodeDb()
	{
		return _nodesDB;
	}

	public IEngineNodeDB nodesDB
	{
		set { _nodesDB = value; }
	}

	RailStateData railStateGraphics;

	Transform camTransform;

	/// <summary>
	/// Owner index mapped to that owner's player nodes, keyed by node ID.
	/// </summary>
	Dictionary<int, Dictionary<int, PlayerNode2>> _playerEntities = new Dictionary<int, Dictionary<int, PlayerNode2>>();
	/// <summary>
	/// One tag per owner index; Material stays null for the local player's tag.
	/// </summary>
	Dictionary<int, RailGraphicsHandle> _idToObject = new Dictionary<int, RailGraphicsHandle>();
	/// <summary>
	/// Owners whose tags are currently tracked, each with the node that drives the tag.
	/// </summary>
	Dictionary<int, PlayerNode2> _indexToPlayerEntity = new Dictionary<int, PlayerNode2>();

	public void OnDependenciesInjected ()
	{
		GameObject prefab = Resources.Load<GameObject> ("[MOTHERSHIP][garage]{RailStateData}");
		railStateGraphics = prefab.GetComponent<RailStateGraphicsData> (); 
	}

	public Type[] AcceptedNodes()
	{
		return new Type[] { typeof(PlayerNode2), typeof(VehicleNode2) };
	}

	public void Add(INode node)
	{
		if (node is PlayerNode2)
		{
			PlayerNode2 tagNode = (node as PlayerNode2);
			// Must be matched by the unsubscribe in Remove so that removed nodes stop triggering
			// tracking.
			tagNode.stateComponent.GetEvent().subscribers += SetTrackedIfRangedWeapon;

			int ownerPlayerIndex = tagNode.secondaryView.GetOwnerId();

			Dictionary<int, PlayerNode2> playerTags;
			if (!_playerEntities.TryGetValue(ownerPlayerIndex, out playerTags))
			{
				playerTags = new Dictionary<int, PlayerNode2>();
				_playerEntities[ownerPlayerIndex] = playerTags;
			}

			playerTags[tagNode.ID] = tagNode;

			// Creates the tag only the first time an owner appears.
			CreateIndicator(ownerPlayerIndex);
		}
		else if (node is VehicleNode2)
		{
			VehicleNode2 vehicleNode = (node as VehicleNode2);
			vehicleNode.Wheels.GetEvent().subscribers += SetUntrackedIfVehicle;
		}
	}

	public void Remove(INode node)
	{
		if (node is PlayerNode2)
		{
			PlayerNode2 tagNode = (node as PlayerNode2);
			tagNode.stateComponent.GetEvent().subscribers -= SetTrackedIfRangedWeapon;
			int ownerPlayerIndex = tagNode.secondaryView.GetOwnerId();
			Dictionary<int, PlayerNode2> playerTags;
			if (_playerEntities.TryGetValue(ownerPlayerIndex, out playerTags))
			{
				playerTags.Remove(tagNode.ID);
			}

			PlayerNode2 owningEntity;
			// The active entry is removed only if it is this node, so another node of the same
			// owner keeps the tag tracked.
			if (_indexToPlayerEntity.TryGetValue(ownerPlayerIndex, out owningEntity) && owningEntity == tagNode)
			{
				_indexToPlayerEntity.Remove(ownerPlayerIndex);
			}
		}
		else if (node is VehicleNode2)
		{
			VehicleNode2 vehicleNode = (node as VehicleNode2);
			vehicleNode.Wheels.GetEvent().subscribers -= SetUntrackedIfVehicle;
		}
	}

	public void Tick(float deltaSec)
	{
		if (camTransform == null) {
			// The main camera is looked up lazily on the first tick and then cached.
			camTransform = Camera.main.transform;
		}

		foreach (var kvp in _indexToPlayerEntity)
		{
			UpdateIndicator(kvp.Key, kvp.Value);
		}
	}

	void CreateIndicator(int ownerPlayerIndex)
	{
		if (!_idToObject.ContainsKey (ownerPlayerIndex))
		{
			int targetId = RailStates.GetTargetId (TargetType.Player, ownerPlayerIndex);
			// Local, teammate and opponent players each get a different tag prefab; only the
			// non-local ones keep a material for distance shading.
			if (Teams.IsLocalTarget (TargetType.Player, targetId)) {
				var entry = new RailGraphicsHandle ();
				entry.Transform = GameObject.Instantiate (railStateGraphics.GetLocalPlayerTag ()).transform;
				_idToObject [ownerPlayerIndex] = entry;
			} else {
				GameObject go = Teams.IsSameGroupAsLocal (TargetType.Player, targetId) ? GameObject.Instantiate (railStateGraphics.GetTeammateTag ()) : GameObject.Instantiate (railStateGraphics.GetOpponentTag ());
				var entry = new RailGraphicsHandle ();
				entry.Transform = go.transform;
				// Reading .material gives this tag its own material instance, so changing the
				// texture offset affects only this tag.
				entry.Material = go.GetComponentInChildren<Renderer> ().material;
				_idToObject [ownerPlayerIndex] = entry;
			}
		}
	}

	void SetTrackedIfRangedWeapon(int weaponId)
	{
		WeaponConfig config = GetNodeDb().QueryNode<ComponentNode7>(weaponId).weaponConfig;
		int ownerPlayerIndex = config.GetOwnerId();

		// The event argument is used as a node ID both to query the weapon config and to index
		// this owner's player nodes, so that node must already have been added.
		SetActive(ownerPlayerIndex, _playerEntities[ownerPlayerIndex][weaponId]);
	}

	void SetUntrackedIfVehicle(int nodeId)
	{
		WeaponConfig config = GetNodeDb().QueryNode<ComponentNode7>(nodeId).weaponConfig;
		int ownerPlayerIndex = config.GetOwnerId();

		SetInactive(ownerPlayerIndex);
	}

	void SetActive(int ownerPlayerIndex, PlayerNode2 value)
	{
		_indexToPlayerEntity [ownerPlayerIndex] = value;
		// The tag is positioned before it is shown.
		UpdateIndicator (ownerPlayerIndex, value);
		Transform indicator = _idToObject [ownerPlayerIndex].Transform;
		if (indicator != null)
			indicator.gameObject.SetActive (true);
	}

	void SetInactive(int ownerPlayerIndex)
	{
		_indexToPlayerEntity.Remove (ownerPlayerIndex);
		RailGraphicsHandle entry;
		if (_idToObject.TryGetValue (ownerPlayerIndex, out entry))
		{
			Transform indicator = entry.Transform;
			if (indicator != null)
				indicator.gameObject.SetActive (false);
		}
	}

	void UpdateIndicator(int ownerPlayerIndex, PlayerNode2 group)
	{
		RailGraphicsHandle entry = _idToObject [ownerPlayerIndex];
		Transform tagtransform = entry.Transform;
		if (tagtransform == null)
			return;

		Vector3 carPosition;
		Vector3 carDirectionVector;
		Vector3 sourcePos;
		// The tag is shown only when the source transform exists and is active, and the sweep
		// returns a hit.
		if (group.primaryView.Transform != null && group.primaryView.Transform.gameObject.activeInHierarchy && FindTarget (group, out carPosition, out carDirectionVector, out sourcePos)) {
			tagtransform.gameObject.SetActive (true);
			tagtransform.position = carPosition;
			if (group.secondaryView.IsLocalPlayer ()) {
				// The up hint points from the hit point toward the camera, so the tag turns its
				// face toward the view.
				tagtransform.LookAt (carPosition + carDirectionVector, camTransform.position - carPosition);
			} else {
				tagtransform.LookAt (group.primaryView.Transform, camTransform.position - carPosition);
				// maxRange is passed as the threshold below which distance shading starts.
				UpdateTag (entry.Material, Vector3.Distance (carPosition, sourcePos), group.inputComponent.maxRange);
			}
		} else {
			tagtransform.gameObject.SetActive (false);
		}
	}

	bool FindTarget(PlayerNode2 group, out Vector3 carPos, out Vector3 dir, out Vector3 sourcePos)
	{
		var ray = new HitSweep.RayData ();
		// The sweep starts from the transform at the index that dataComponent selects.
		Transform sourcexf = group.dataComponent.GetTransforms ()[group.dataComponent.GetIndex ()];
		Vector3 position = sourcexf.position;
		sourcePos = position;
		ray.gnx = position;
		Vector3 toAimPoint = group.networkComponent.GetAimData ().aimPoint - sourcePos;
		ray.gny = toAimPoint.normalized;
		// The ray is limited to the weapon's maxRange.
		ray.gnz = group.inputComponent.maxRange;

		var state = new HitSweep.HitState ();
		state.goa = Targeting;
		state.gob = Teams;
		state.goc = RailStates;
		state.god = Profile;
		// AI-controlled players use HitSweep.gnk and all other players use gnj.
		state.goe = group.secondaryView.IsAI () ? HitSweep.gnk : HitSweep.gnj;
		state.gof = group.secondaryView.GetTeam ();
		state.gog = false;

		// HitNormal starts as Vector3.up, so dir returns up unless gnt writes another normal.
		var hit = new TargetTrackingData { HitNormal = Vector3.up };
		bool ret = HitSweep.gnt (ref ray, ref state, ref hit);
		carPos = hit.HitPoint;
		dir = hit.HitNormal;
		return ret;
	}

	void UpdateTag(Material tagmat, float dist, float min_gen_hud_dist){
		float dist_scale = 1f;
		// With a min HUD distance of 5 and a threshold of 100: at distance 4 the offset is 4/10 -
		// 1 = -0.6, at 50 it is 0, and at 120 it stays 1.
		if (dist < min_gen_hud_dist) {
			if (dist < railStateGraphics.GetMinHudDistance () * 2f) {
				dist_scale = (dist / (railStateGraphics.GetMinHudDistance () * 2f)) - 1f;
			}
			else {
				dist_scale = 0f;
			}	
		}
		tagmat.mainTextureOffset = new Vector2 (0, dist_scale);
	}
}
