/*
 * Keeps one pooled marker per tracked id, parented to the local player's rigidbody at its centre
 * of mass and turned toward that target's world centre of mass. SyncMarkers reconciles the markers
 * with the keys of the dictionary it receives, and Tick reorients every marker.
 * OnDependenciesInjected creates the dictionaries and SetupPool creates idsToRemove, so both must
 * run before SyncMarkers.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class TargetMarkerSystem : IInitialize, ITickable
{
	[Inject]
	internal GameObjectPool Pool
	{
		get
		{
			return this.pool;
		}
		set
		{
			this.pool = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameObjectPool pool;

	[Inject]
	internal TargetRegistryService TargetLookup
	{
		get
		{
			return this.targetLookup;
		}
		set
		{
			this.targetLookup = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetRegistryService targetLookup;

	[Inject]
	internal TargetLockTracker SceneIdSource
	{
		get
		{
			return this.sceneIdSource;
		}
		set
		{
			this.sceneIdSource = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker sceneIdSource;

	[Inject]
	internal RigidbodyRegistry RigidbodyLookup
	{
		get
		{
			return this.rigidbodyLookup;
		}
		set
		{
			this.rigidbodyLookup = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RigidbodyRegistry rigidbodyLookup;

	/// <summary>
	/// Created in the constructor but reads Pool and markerPrefab only when invoked, so injection
	/// and SetupPool can happen later.
	/// </summary>
	private readonly System.Func<GameObject> allocateMarker;

	private Dictionary<int, GameObject> markers;

	private Dictionary<int, Rigidbody> targetRigidbodies;

	private FasterList<int> idsToRemove;

	private GameObject markerPrefab;

	private int poolSize;

	/// <summary>
	/// Above this absolute dot product the camera's right axis is too close to the marker's forward
	/// to serve as an up hint.
	/// </summary>
	private float upSwitchThreshold = 0.9f;

	public TargetMarkerSystem()
	{
		this.allocateMarker = () => Pool.AddRecycleOnDisableForGameObject(this.markerPrefab, true, true);
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.markers = new Dictionary<int, GameObject>();
		this.targetRigidbodies = new Dictionary<int, Rigidbody>();
	}

	internal void SetupPool(GameObject con, int size)
	{
		this.markerPrefab = con;
		this.poolSize = size;
		this.idsToRemove = new FasterList<int>(this.poolSize);
		this.PreallocatePool();
	}

	public void SyncMarkers(Dictionary<int, int> ids)
	{
		this.RemoveStaleMarkers(ids);

		// The cap is tested once, after stale markers are removed; the adding loop itself does not
		// recheck it.
		if (this.markers.Count == this.poolSize)
		{
			return;
		}

		foreach (int id in ids.Keys)
		{
			if (this.markers.ContainsKey(id) == false)
			{
				this.markers[id] = this.CreateMarker(id);
			}
		}
	}

	public void Tick(float deltaSec)
	{
		if (this.markers.Count > 0)
		{
			this.UpdateMarkers();
		}
	}

	/// <summary>
	/// Ids are gathered first because removing from a Dictionary while enumerating its Keys throws
	/// InvalidOperationException.
	/// </summary>
	private void RemoveStaleMarkers(Dictionary<int, int> ids)
	{
		this.idsToRemove.FastClear();

		foreach (int id in this.markers.Keys)
		{
			if (ids.ContainsKey(id) == false)
			{
				this.idsToRemove.Add(id);
			}
		}

		foreach (int id in this.idsToRemove)
		{
			GameObject con = this.markers[id];
			con.SetActive(false);

			this.markers.Remove(id);
			this.targetRigidbodies.Remove(id);
		}
	}

	private void PreallocatePool()
	{
		this.Pool.Preallocate(this.markerPrefab.name, this.poolSize, this.allocateMarker);
	}

	private GameObject CreateMarker(int vehicleId)
	{
		GameObject vehLookAt = this.Pool.Use(this.markerPrefab.name, this.allocateMarker);

		// Resolves the local player's own rigidbody, which every marker is attached to.
		int usID = this.TargetLookup.GetTargetId(Simulation.Hardware.Weapons.TargetType.Player, this.SceneIdSource.GetLocalTargetId());
		Rigidbody usRb = this.RigidbodyLookup.Get(Simulation.Hardware.Weapons.TargetType.Player, usID);

		// Parenting makes the marker travel with the local vehicle, so only its rotation needs
		// per-tick updates.
		vehLookAt.transform.parent = usRb.transform;
		vehLookAt.transform.localPosition = usRb.centerOfMass;

		int targetID = this.TargetLookup.GetTargetId(Simulation.Hardware.Weapons.TargetType.Player, vehicleId);
		// The target's rigidbody is cached here so UpdateMarkers can read it each tick without new
		// lookups.
		this.targetRigidbodies[vehicleId] = this.RigidbodyLookup.Get(Simulation.Hardware.Weapons.TargetType.Player, targetID);

		Vector3 rbCom = this.targetRigidbodies[vehicleId].worldCenterOfMass;
		vehLookAt.transform.LookAt(rbCom, Vector3.up);

		vehLookAt.SetActive(true);

		return vehLookAt;
	}

	private void UpdateMarkers()
	{
		foreach (int vehID in this.markers.Keys)
		{
			GameObject vehLookAt = this.markers[vehID];
			Vector3 rbCom = this.targetRigidbodies[vehID].worldCenterOfMass;

			// LookAt with camera right as the up hint. If forward ends up nearly parallel to that
			// hint, for example dot 0.95 with threshold 0.9, the roll is ill-defined, so the
			// marker is re-aimed using camera up instead.
			vehLookAt.transform.LookAt(rbCom, Camera.main.transform.right);

			float dot = Vector3.Dot(vehLookAt.transform.forward, Camera.main.transform.right);
			float fdot = Mathf.Abs(dot);

			if (fdot > this.upSwitchThreshold)
			{
				vehLookAt.transform.LookAt(rbCom, Camera.main.transform.up);
			}
		}
	}
}
