/*
 * Each tick, when the crosshair type is Nano, looks for the local player's node with an enabled
 * sensor and an active renderer. For that node it builds a ray from the first wheel transform
 * toward the aim target, limited to the controller's maxRange. HitSweep.gnt tests the ray using
 * the injected services. The outcome goes to CrosshairState.agsz.
 */
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class NanoTargetingEngine : ITickable, IQueryableNodeEngine
{
	private CrosshairContext m_crosshairState;

	private AiTeamService m_obstacleLayers;

	private TargetLockTracker m_targetRules;

	private TargetRegistryService m_shotFilter;

	private WeaponTargetMap m_hitResolver;

	private RigidbodyRegistry m_projectileSettings;

	private TargetDamageTracker m_viewCamera;

	private IEngineNodeDB m_nodesDB;

	public NanoTargetingEngine()
	{
	}

	[Inject]
	internal CrosshairContext CrosshairState
	{
		private get
		{
			return this.m_crosshairState;
		}
		set
		{
			this.m_crosshairState = value;
		}
	}

	[Inject]
	internal AiTeamService ObstacleLayers
	{
		private get
		{
			return this.m_obstacleLayers;
		}
		set
		{
			this.m_obstacleLayers = value;
		}
	}

	[Inject]
	internal TargetLockTracker TargetRules
	{
		private get
		{
			return this.m_targetRules;
		}
		set
		{
			this.m_targetRules = value;
		}
	}

	[Inject]
	internal TargetRegistryService ShotFilter
	{
		private get
		{
			return this.m_shotFilter;
		}
		set
		{
			this.m_shotFilter = value;
		}
	}

	[Inject]
	internal WeaponTargetMap HitResolver
	{
		private get
		{
			return this.m_hitResolver;
		}
		set
		{
			this.m_hitResolver = value;
		}
	}

	[Inject]
	internal RigidbodyRegistry ProjectileSettings
	{
		private get
		{
			return this.m_projectileSettings;
		}
		set
		{
			this.m_projectileSettings = value;
		}
	}

	[Inject]
	internal TargetDamageTracker ViewCamera
	{
		private get
		{
			return this.m_viewCamera;
		}
		set
		{
			this.m_viewCamera = value;
		}
	}

	private IEngineNodeDB GetNodeDB()
	{
		return this.m_nodesDB;
	}

	/// <summary>
	/// Write-only; Tick reads it through GetNodeDB.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set
		{
			this.m_nodesDB = value;
		}
	}

	public void Tick(float dt)
	{
		bool hasTarget = false;
		// In any other crosshair mode hasTarget stays false, and agsz(false) still runs, so the
		// flag is cleared every tick.
		if (this.CrosshairState.agti() == CrosshairType.Nano)
		{
			FasterReadOnlyListCast<INode, ComponentNode2> nodes = this.GetNodeDB().QueryNodes<ComponentNode2>();
			for (int i = 0; i < nodes.Count; i++)
			{
				ComponentNode2 node = nodes[i];
				// Only nodes passing every check get a ray test, and the first positive result
				// ends the scan.
				if (node.Body.IsLocalPlayer() && !node.Sensor.disabled && node.Renderer.IsActive() && !hasTarget)
				{
					hasTarget = this.IsAimingAtTarget(node);
					if (hasTarget)
					{
						break;
					}
				}
			}
		}
		this.CrosshairState.agsz(hasTarget);
	}

	private bool IsAimingAtTarget(ComponentNode2 node)
	{
		Vector3 origin = node.Wheel.GetTransforms()[0].position;
		// Not normalized: its length is the distance to the aim point, while the reach limit comes
		// separately from maxRange.
		Vector3 direction = node.Input.GetAimTarget() - origin;
		HitSweep.RayData ray = new HitSweep.RayData();
		ray.gnx = origin;
		ray.gny = direction;
		ray.gnz = node.Controller.maxRange;
		// gnt writes into this one-element buffer; only index 0 is read.
		TargetTrackingData[] results = new TargetTrackingData[1];
		HitSweep.HitState state = new HitSweep.HitState();
		state.goa = this.ObstacleLayers;
		state.gob = this.TargetRules;
		state.goc = this.ShotFilter;
		state.god = this.HitResolver;
		// The local target id comes from the same TargetRules service passed in gob.
		state.gof = this.TargetRules.GetLocalTargetId();
		state.gog = false;
		HitSweep.gnt(ref ray, ref state, results, false);
		return results[0].IsTracked;
	}
}
