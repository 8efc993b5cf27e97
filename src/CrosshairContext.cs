using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The crosshair of the local player, as the weapons report to it: the crosshairs that are shown
/// get the hits and the spread, and the aim's lock, range, spin and pitch go to the values that the
/// crosshair widgets read. It also keeps the local player's object and the crosshair type of the
/// weapon in hand, and the reload progress and whether firing is blocked.
/// </summary>
internal sealed class CrosshairContext : IInitialize
{
	private readonly List<CrosshairFeedback> shown = new List<CrosshairFeedback>();
	private CrosshairType crosshairType;
	private GameObject localPlayer;
	private bool fireBlocked;
	private float reloadProgress;
	private int shakeLevel;

	[Inject]
	internal InventoryEvents InventoryEvents { private get; set; }

	void IInitialize.OnDependenciesInjected()
	{
		InventoryEvents.SubscribeCrosshairChanged(type => crosshairType = type);
	}

	public float pitchAngle
	{
		get { return CrosshairConstants.agry; }
		set { CrosshairConstants.agry = value; }
	}

	public float spinLevel
	{
		get { return CrosshairConstants.agrz; }
		set { CrosshairConstants.agrz = value; }
	}

	public void EnableCrosshairWidgets(CrosshairFeedback crosshair)
	{
		if (!shown.Contains(crosshair))
		{
			shown.Add(crosshair);
		}
		crosshair.OnVisibilityChanged(true);
	}

	public void DisableCrosshairWidgets(CrosshairFeedback crosshair)
	{
		shown.Remove(crosshair);
		crosshair.OnVisibilityChanged(false);
	}

	public void RegisterHit(int hitStrength)
	{
		for (int i = 0; i < shown.Count; i++)
		{
			shown[i].Hit(hitStrength);
		}
	}

	public void SetAccuracyModifier(float modifier)
	{
		for (int i = 0; i < shown.Count; i++)
		{
			shown[i].SetCurrentSpread(modifier);
		}
	}

	public void SetLockStage(int stage)
	{
		CrosshairConstants.SetLockStage(stage);
	}

	public void SetLockPosition(Vector3 position)
	{
		CrosshairConstants.SetTargetPosition(position);
	}

	/// <summary>
	/// Whether the target of the nano weapon is in its range.
	/// </summary>
	public void agsz(bool hasTarget)
	{
		CrosshairConstants.SetInRange(hasTarget);
	}

	public CrosshairType agti()
	{
		return crosshairType;
	}

	public void agta(GameObject player)
	{
		localPlayer = player;
	}

	public void SetFireBlocked(bool blocked)
	{
		fireBlocked = blocked;
	}

	public void SetReloadProgress(float progress)
	{
		reloadProgress = progress;
	}

	public void Play(int level)
	{
		shakeLevel = level;
	}
}
