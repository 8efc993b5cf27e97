/*
 * Runs the local player's weapon zoom: it tracks that player's weapon nodes and reacts to zoom
 * input. On each zoom state change it hides or shows the machine's renderers and HUD, sets the
 * cameras' field of view, plays a sound and notifies zoom listeners with the new ratio. Weapon
 * nodes are indexed by ID and by item descriptor, and inventory item-added events choose whose
 * zoom capability and field of view apply. UpdateVisibility and UpdateFieldOfView use the lists
 * and cameras collected when the local player becomes ready, so that has to happen before a state
 * change. Tooltip, HUD and cloak events set flags that block zoom, cancel it, or spare some
 * renderers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fabric;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;

internal sealed class WeaponZoomEngine : IInitialize, INodesEngine, IWaitForFrameworkDestruction, IQueryableNodeEngine, INodeEngine, IEngine
{
	private void SetZoomFactor(float value)
	{
		this.zoomFactor = value;
	}

	public float GetZoomFactor()
	{
		return this.zoomFactor;
	}

	public IEngineNodeDB GetNodesDB()
	{
		return this.engineNodesDB;
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			this.engineNodesDB = value;
		}
	}

	[Inject]
	internal InventoryEvents NodeDatabaseInjected
	{
		get
		{
			return this.inventoryEvents;
		}
		set
		{
			this.inventoryEvents = value;
		}
	}

	[Inject]
	internal PlayerSpawner ItemDatabaseInjected
	{
		get
		{
			return this.playerSpawner;
		}
		set
		{
			this.playerSpawner = value;
		}
	}

	[Inject]
	internal AudioSettings GameSettingsInjected
	{
		get
		{
			return this.audioSettings;
		}
		set
		{
			this.audioSettings = value;
		}
	}

	[Inject]
	internal IFrameworkLifecycle FrameworkLifecycleInjected
	{
		private get
		{
			return this.frameworkLifecycle;
		}
		set
		{
			this.frameworkLifecycle = value;
		}
	}

	[Inject]
	internal MachineLoader ZoomSettingsInjected
	{
		private get
		{
			return this.machineLoader;
		}
		set
		{
			this.machineLoader = value;
		}
	}

	[Inject]
	internal TargetRegistryService WeaponTrailServiceInjected
	{
		private get
		{
			return this.targetRegistry;
		}
		set
		{
			this.targetRegistry = value;
		}
	}

	[Inject]
	internal TargetLockTracker TargetEvaluatorInjected
	{
		private get
		{
			return this.targetEvaluator;
		}
		set
		{
			this.targetEvaluator = value;
		}
	}

	[Inject]
	internal CameraController HudVisibilityInjected
	{
		private get
		{
			return this.cameraController;
		}
		set
		{
			this.cameraController = value;
		}
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(EntityNode7),
			typeof(EntityNode3),
			typeof(PlayerNode10)
		};
	}

	public void Add(INode node)
	{
		if (node is EntityNode7)
		{
			EntityNode7 weaponNode = node as EntityNode7;
			// Only the local player's weapons are tracked. Each one sets localPlayerId, and the
			// first one fetches the machine's renderer list.
			if (weaponNode.Identity.IsLocalPlayer())
			{
				this.localPlayerId = weaponNode.Identity.GetMachineId();
				if (this.machineRenderers == null)
				{
					this.machineRenderers = this.ZoomSettingsInjected.GetMachine(this.localPlayerId).Meshes;
				}
				// Dictionary.Add throws ArgumentException if the same node ID arrives twice.
				this.nodesById.Add(weaponNode.ID, weaponNode);
				ItemDescriptor itemDescriptor = weaponNode.Position.itemDescriptor;
				// The first node seen for a descriptor owns the mapping; later nodes with that
				// descriptor are tracked by ID only.
				if (!this.nodesByItem.ContainsKey(itemDescriptor))
				{
					this.nodesByItem.Add(itemDescriptor, weaponNode);
					// OnItemAdded may have selected this item before its node arrived, so the
					// item's zoom settings are applied here.
					if (itemDescriptor.Equals(this.selectedItem))
					{
						this.canZoom = weaponNode.Link.CanZoom();
						this.zoomFieldOfView = weaponNode.Link.GetZoomFieldOfView();
					}
				}
			}
		}
		else if (node is EntityNode3)
		{
			EntityNode3 inputNode = node as EntityNode3;
			// Zoom input from every input node is subscribed, but OnZoomPressed ignores machines
			// other than the local player.
			inputNode.inputSource.zoomPressed.subscribers += new Action<int>(this.OnZoomPressed);
		}
		else if (node is PlayerNode10)
		{
			PlayerNode10 playerNode = node as PlayerNode10;
			if (playerNode.Health.IsLocalPlayer())
			{
				// Activation marks the player cloaked and an enable change clears the flag;
				// UpdateVisibility reads it.
				playerNode.Position.Activated().subscribers += this.OnCloakActivated;
				playerNode.Position.EnabledChanged().subscribers += this.OnCloakDeactivated;
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is EntityNode7)
		{
			EntityNode7 weaponNode = node as EntityNode7;
			if (weaponNode.Identity.IsLocalPlayer())
			{
				this.nodesById.Remove(weaponNode.ID);
				ItemDescriptor itemDescriptor = weaponNode.Position.itemDescriptor;
				// Only the node that owns the mapping removes it, so removing a duplicate leaves
				// the first node's entry in place.
				if (this.nodesByItem.ContainsKey(itemDescriptor) && this.nodesByItem[itemDescriptor] == weaponNode)
				{
					this.nodesByItem.Remove(itemDescriptor);
				}
			}
		}
		else if (node is EntityNode3)
		{
			EntityNode3 inputNode = node as EntityNode3;
			inputNode.inputSource.zoomPressed.subscribers -= new Action<int>(this.OnZoomPressed);
		}
		else if (node is PlayerNode10)
		{
			PlayerNode10 playerNode = node as PlayerNode10;
			if (playerNode.Health.IsLocalPlayer())
			{
				playerNode.Position.Activated().subscribers -= this.OnCloakActivated;
				playerNode.Position.EnabledChanged().subscribers -= this.OnCloakDeactivated;
			}
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.NodeDatabaseInjected.SubscribeItemAdded(new Action<int, ItemDescriptor>(this.OnItemAdded));
		this.ItemDatabaseInjected.SubscribeReady(new Action<GameObject, TransformPair, bool>(this.OnPlayerReady));
		this.FrameworkLifecycleInjected.SubscribeVisibility(new Action<int, bool>(this.OnTooltipVisibilityChanged));
		this.HudVisibilityInjected.ncz(new Action<bool>(this.OnHudVisibilityChanged));
		// The display setting is read once here and selects toggle mode for IsZoomRequested.
		this.zoomToggleEnabled = this.GameSettingsInjected.IsDisplayEnabled();
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.NodeDatabaseInjected.UnsubscribeItemAdded(new Action<int, ItemDescriptor>(this.OnItemAdded));
		this.ItemDatabaseInjected.UnsubscribeReady(new Action<GameObject, TransformPair, bool>(this.OnPlayerReady));
		this.FrameworkLifecycleInjected.UnsubscribeVisibility(new Action<int, bool>(this.OnTooltipVisibilityChanged));
		this.HudVisibilityInjected.nda(new Action<bool>(this.OnHudVisibilityChanged));
	}

	private void OnHudVisibilityChanged(bool visible)
	{
		// A HUD visibility change in either direction drops a held zoom back to default, without
		// playing a zoom sound.
		if (this.zoomState == ZoomState.Hold)
		{
			this.zoomState = ZoomState.Default;
			this.UpdateVisibility();
			this.UpdateFieldOfView();
			this.onZoomChanged(this.zoomState, this.zoomRatio);
		}
	}

	private void OnCloakDeactivated(CloakEquipEvent cloakEvent, int playerId)
	{
		this.isCloaked = false;
	}

	private void OnCloakActivated(CloakEquipEvent cloakEvent, int playerId)
	{
		this.isCloaked = true;
	}

	private void OnTooltipVisibilityChanged(int sourceId, bool visible)
	{
		this.tooltipVisible = visible;
	}

	private void OnZoomPressed(int machineId)
	{
		if (machineId == this.localPlayerId)
		{
			bool zoomRequested = false;
			// While a tooltip is shown, the request counts as false, which forces the default
			// state.
			if (!this.tooltipVisible)
			{
				AnalogInputSource input = this.GetNodesDB().QueryNode<EntityNode3>(machineId).inputSource;
				zoomRequested = this.IsZoomRequested(input.fire2);
			}
			ZoomState previousState = this.zoomState;
			if (zoomRequested)
			{
				// A request on an item that cannot zoom leaves the state unchanged rather than
				// forcing default.
				if (this.canZoom)
				{
					this.zoomState = ZoomState.Hold;
				}
			}
			else
			{
				this.zoomState = ZoomState.Default;
			}
			// Effects and listeners run only on a real state change, not on every input event.
			if (previousState != this.zoomState)
			{
				this.UpdateVisibility();
				this.UpdateFieldOfView();
				this.PlayZoomSound();
				this.onZoomChanged(this.zoomState, this.zoomRatio);
			}
		}
	}

	private bool IsZoomRequested(float fireInput)
	{
		// In hold mode, the result is just whether fire2 is down. In toggle mode, a fresh press
		// from Default returns true and zooms. Holding or releasing then keeps Hold, and the next
		// fresh press returns false and unzooms.
		bool result = fireInput > 0f;
		if (this.zoomToggleEnabled)
		{
			if (!this.wasZoomPressed && result)
			{
				result = (this.zoomState == ZoomState.Default);
			}
			else
			{
				result = (this.zoomState == ZoomState.Hold);
			}
		}
		// Updated only when IsZoomRequested runs, and OnZoomPressed skips that call while a
		// tooltip is visible.
		this.wasZoomPressed = (fireInput > 0f);
		return result;
	}

	private void UpdateVisibility()
	{
		bool enabled = !this.IsZoomed();
		// Trails gathered in CollectHudElements are moved into machineRenderers once and then
		// dropped, so later calls toggle them with the other renderers.
		if (this.weaponTrails != null)
		{
			for (int i = 0; i < this.weaponTrails.Length; i++)
			{
				Xft.XWeaponTrail xweaponTrail = this.weaponTrails[i];
				this.machineRenderers.Add(xweaponTrail.MMeshObj.GetComponent<Renderer>());
			}
			this.weaponTrails = null;
		}
		for (int j = 0; j < this.machineRenderers.Count; j++)
		{
			if (this.machineRenderers[j] != null)
			{
				// When zoomed, every renderer is toggled. When unzooming while cloaked, particle
				// and trail renderers are skipped, so they keep whatever state the zoom-in left
				// them in.
				if (this.IsZoomed() || !this.isCloaked || (this.isCloaked && !(this.machineRenderers[j] is ParticleSystemRenderer) && !(this.machineRenderers[j] is TrailRenderer)))
				{
					this.machineRenderers[j].enabled = enabled;
				}
			}
			else
			{
				// Destroyed renderers are dropped, and the index steps back so the slot refilled
				// by the unordered removal is checked again.
				this.machineRenderers.UnorderedRemoveAt(j--);
			}
		}
		for (int k = 0; k < this.hudWidgets.Count; k++)
		{
			if (this.hudWidgets[k] != null)
			{
				this.hudWidgets[k].enabled = enabled;
			}
			else
			{
				this.hudWidgets.UnorderedRemoveAt(k--);
			}
		}
		if (this.leaderFx != null)
		{
			// EmissionModule is a struct that forwards to its particle system, so setting enabled
			// on this copy takes effect.
			ParticleSystem.EmissionModule emission = this.leaderFx.leaderEffectsParticleSystem.emission;
			emission.enabled = enabled;
		}
		Dictionary<int, EntityNode7>.Enumerator enumerator = this.nodesById.GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.Value.Link.SetZoomed(this.IsZoomed());
		}
	}

	private void UpdateFieldOfView()
	{
		float num = this.defaultFieldOfView;
		if (this.IsZoomed())
		{
			num = this.zoomFieldOfView;
		}
		for (int i = 0; i < this.cameras.Length; i++)
		{
			this.cameras[i].fieldOfView = num;
		}
		// With the default 60° and a zoom field of view of 30°, zoomRatio is 2 and zoomFactor is
		// its square, 4; when not zoomed, both are 1.
		this.zoomRatio = this.defaultFieldOfView / num;
		this.SetZoomFactor(this.zoomRatio);
		this.SetZoomFactor(this.GetZoomFactor() * this.GetZoomFactor());
	}

	private void PlayZoomSound()
	{
		if (this.zoomState == ZoomState.Hold)
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.WeaponZoomIn), EventAction.PlaySound);
		}
		else
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.WeaponZoomOut), EventAction.PlaySound);
		}
	}

	private void OnPlayerReady(GameObject playerObject, TransformPair transforms, bool isLocal)
	{
		if (isLocal)
		{
			this.CollectHudElements(playerObject);
		}
	}

	private void CollectHudElements(GameObject playerObject)
	{
		this.CacheCameras();
		this.hudWidgets = new FasterList<UIWidget>(playerObject.GetComponentsInChildren<UIWidget>(true));
		this.leaderFx = playerObject.GetComponentInChildren<PitLeaderFX>();
		// This check sees only active trails, while the HUD widget search above also includes
		// inactive ones.
		if (playerObject.GetComponentsInChildren<Xft.XWeaponTrail>().Length > 0)
		{
			this.weaponTrails = playerObject.GetComponentsInChildren<Xft.XWeaponTrail>();
		}
	}

	private void CacheCameras()
	{
		// Cameras and the default field of view are captured once from the main camera's
		// hierarchy; the first camera's value becomes the unzoomed field of view.
		if (this.cameras == null)
		{
			this.cameras = Camera.main.gameObject.GetComponentsInChildren<Camera>(true);
			this.defaultFieldOfView = this.cameras[0].fieldOfView;
		}
	}

	private void OnItemAdded(int machineId, ItemDescriptor item)
	{
		// The machine ID is mapped to a player target ID so that only the local player's item
		// changes affect zoom.
		int num = this.WeaponTrailServiceInjected.GetTargetId(TargetType.Player, machineId);
		if (this.TargetEvaluatorInjected.IsLocalTarget(TargetType.Player, num))
		{
			this.selectedItem = item;
			if (this.nodesByItem.ContainsKey(item))
			{
				float num2 = this.zoomFieldOfView;
				this.canZoom = this.nodesByItem[item].Link.CanZoom();
				this.zoomFieldOfView = this.nodesByItem[item].Link.GetZoomFieldOfView();
				// A held zoom is re-applied only if the new item can zoom and its field of view
				// differs; zoomState itself is not changed here.
				if (this.zoomState == ZoomState.Hold && num2 != this.zoomFieldOfView && this.canZoom)
				{
					this.UpdateFieldOfView();
					this.onZoomChanged(this.zoomState, this.zoomRatio);
					this.PlayZoomSound();
				}
			}
			else
			{
				// An item with no tracked node disables zooming but leaves zoomFieldOfView at its
				// previous value.
				this.canZoom = false;
			}
		}
	}

	/// <summary>
	/// Same lock-free compare-and-swap subscription as in AddVisibilityChanged: the combined list
	/// is published only if no other thread changed the field meanwhile.
	/// </summary>
	public void AddZoomChangedHandler(Action<ZoomState, float> handler)
	{
		Action<ZoomState, float> action = this.onZoomChanged;
		Action<ZoomState, float> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<ZoomState, float>>(ref this.onZoomChanged, (Action<ZoomState, float>)Delegate.Combine(action2, handler), action);
		}
		while (action != action2);
	}

	public void RemoveZoomChangedHandler(Action<ZoomState, float> handler)
	{
		Action<ZoomState, float> action = this.onZoomChanged;
		Action<ZoomState, float> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<ZoomState, float>>(ref this.onZoomChanged, (Action<ZoomState, float>)Delegate.Remove(action2, handler), action);
		}
		while (action != action2);
	}

	private bool IsZoomed()
	{
		return this.zoomState == ZoomState.Hold;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float zoomFactor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEngineNodeDB engineNodesDB;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private InventoryEvents inventoryEvents;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlayerSpawner playerSpawner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AudioSettings audioSettings;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IFrameworkLifecycle frameworkLifecycle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MachineLoader machineLoader;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetRegistryService targetRegistry;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker targetEvaluator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CameraController cameraController;

	/// <summary>
	/// Local weapon nodes by item descriptor, used to look up zoom settings for the selected item.
	/// </summary>
	private Dictionary<ItemDescriptor, EntityNode7> nodesByItem = new Dictionary<ItemDescriptor, EntityNode7>();

	private Dictionary<int, EntityNode7> nodesById = new Dictionary<int, EntityNode7>();

	private int localPlayerId;

	private ItemDescriptor selectedItem;

	/// <summary>
	/// Used until CacheCameras replaces it with the first camera's field of view.
	/// </summary>
	private float defaultFieldOfView = 60f;

	private float zoomFieldOfView = 60f;

	private ZoomState zoomState;

	private bool canZoom;

	private bool zoomToggleEnabled;

	private bool wasZoomPressed;

	/// <summary>
	/// Filled from the machine's meshes on the first local weapon node; weapon trail renderers are
	/// appended later and null entries are pruned.
	/// </summary>
	private FasterList<Renderer> machineRenderers;

	private FasterList<UIWidget> hudWidgets;

	private PitLeaderFX leaderFx;

	private Xft.XWeaponTrail[] weaponTrails;

	private Camera[] cameras;

	private bool tooltipVisible;

	private bool isCloaked;

	private float zoomRatio = 1f;

	/// <summary>
	/// Starts as a no-op delegate that removing other handlers leaves in place, so it is invoked
	/// without a null check.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<ZoomState, float> onZoomChanged = delegate(ZoomState state, float ratio)
	{
	};
}
