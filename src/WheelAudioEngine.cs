/*
 * Drives per-vehicle drive and steering audio from the state of that vehicle's WeaponNode4 parts.
 * Add and Remove group parts by machine id, and they start the tick routine on the first part and
 * stop it when the count returns to zero. Tick matches each VehicleDataNode to its group by ID,
 * derives an average speed ratio and a steering count, and passes them to three updaters. Those
 * updaters use the vehicle's Stats flags so play and stop events are posted only when a state
 * changes.
 */
using System.Collections;
using System.Diagnostics;
using Svelto.ECS;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Tasks;
using UnityEngine;

internal sealed class WheelAudioEngine : SingleNodeEngine<WeaponNode4>, IQueryableNodeEngine
{
	private IEngineNodeDB GetNodesDB()
	{
		return this.engineNodesDb;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEngineNodeDB engineNodesDb;

	private Svelto.Tasks.ITaskRoutine tickRoutine;

	public WheelAudioEngine()
	{
		// The enumerator is created once here; Start and Stop in Add and Remove reuse this same
		// routine.
		this.tickRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(this.Tick());
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			this.engineNodesDb = value;
		}
	}

	protected override void Add(WeaponNode4 node)
	{
		int key = node.Config.GetMachineId();

		if (this.machineNodes.ContainsKey(node.Config.GetMachineId()) == false)
		{
			this.machineNodes[key] = new Svelto.DataStructures.FasterList<WeaponNode4>();
		}

		this.machineNodes[key].Add(node);

		// Post-increment makes the routine start only on the change from zero parts to one.
		if (this.nodeCount++ == 0)
		{
			this.tickRoutine.Start(null, null);
		}
	}

	protected override void Remove(WeaponNode4 removedNode)
	{
		int key = removedNode.Config.GetMachineId();

		if (this.machineNodes.ContainsKey(removedNode.Config.GetMachineId()))
		{
			this.machineNodes[key].UnorderedRemove(removedNode);

			if (this.machineNodes[key].Count == 0)
			{
				this.machineNodes.Remove(key);
			}
		}

		// The count drops even when the machine id had no group, so it tracks Add and Remove
		// calls, not stored parts.
		if (--this.nodeCount == 0)
		{
			this.tickRoutine.Stop();
		}
	}

	private IEnumerator Tick()
	{
		while (true)
		{
			Svelto.DataStructures.FasterReadOnlyListCast<INode, VehicleDataNode> lights = this.GetNodesDB().QueryNodes<VehicleDataNode>();

			for (int i = 0; i < lights.Count; i++)
			{
				VehicleDataNode light = lights[i];

				Svelto.DataStructures.FasterList<WeaponNode4> drivetrain;

				if (this.machineNodes.TryGetValue(light.ID, out drivetrain) && drivetrain.Count > 0)
				{
					// Two qualifying parts with ratios 0.5 and -0.3 give 0.8 / 2 = 0.4. With no
					// qualifying part the value stays 0 and skips the clamp.
					float avgSpeedRatio = 0;
					int activeTrains = 0;
					int steerAmount = 0;

					for (int j = 0; j < drivetrain.Count; j++)
					{
						WeaponNode4 getTrain = drivetrain[j];

						if (getTrain.Ammo.disabled == false &&
							getTrain.Aerofoil.inRange &&
							getTrain.Recoil.isEnabled &&
							getTrain.Animation.grounded)
						{
							// A part counts only if it is not disabled, is in range, is enabled
							// and is grounded; the absolute value makes reversing count like
							// driving forward.
							float speedRatio = getTrain.Audio.currentSpeed / getTrain.Aim.maxSpeed;
							avgSpeedRatio += Mathf.Abs(speedRatio);
							activeTrains++;

							if (Mathf.Abs(getTrain.Effects.currentSteeringAngle) > 0.05f)
							{
								steerAmount++;
							}
						}
					}

					if (activeTrains > 0)
					{
						avgSpeedRatio = Mathf.Clamp(avgSpeedRatio / activeTrains, 0.0001f, 0.9999f);
					}

					// Drive must update before speed: the speed parameter is sent only while
					// IsLocked is set, and UpdateDriveSound sets it in the same pass the sound
					// starts.
					this.UpdateSteerSound(light, steerAmount);
					this.UpdateDriveSound(light, activeTrains);
					this.UpdateSpeedParameter(light, avgSpeedRatio);
				}

				// Yielding after each vehicle spreads the work, so one vehicle is processed per
				// frame.
				yield return null;
			}
			// With no vehicle to process, the loop still yields once a frame.
			if (lights.Count == 0)
				yield return null;
		}
	}

	/// <summary>
	/// Opacity holds the last value sent. With 0.40 stored, 0.405 is skipped and 0.42 is sent, and
	/// only while the drive sound is flagged as playing.
	/// </summary>
	private void UpdateSpeedParameter(VehicleDataNode light, float avgSpeedRatio)
	{
		if (light.Stats.GetIsLocked() &&
			Mathf.Abs(light.Stats.GetOpacity() - avgSpeedRatio) > 0.01f)
		{
			Fabric.EventManager.Instance.SetParameter(
				StringLookup.Lookup(1458819216),
				StringLookup.Lookup(1458819201),
				avgSpeedRatio,
				light.Inventory.audioGO);

			light.Stats.SetOpacity(avgSpeedRatio);
		}
	}

	/// <summary>
	/// IsLocked serves as the drive-sound-playing flag, so PlaySound and StopSound are each posted
	/// once per transition.
	/// </summary>
	private void UpdateDriveSound(VehicleDataNode light, int numActiveTrains)
	{
		if (light.Stats.GetIsLocked() == false && numActiveTrains > 0)
		{
			Fabric.EventManager.Instance.PostEvent(
				StringLookup.Lookup(1458819216),
				Fabric.EventAction.PlaySound,
				null,
				light.Inventory.audioGO);

			light.Stats.SetIsLocked(true);
		}
		else if (light.Stats.GetIsLocked() && numActiveTrains == 0)
		{
			Fabric.EventManager.Instance.PostEvent(
				StringLookup.Lookup(1458819216),
				Fabric.EventAction.StopSound,
				null,
				light.Inventory.audioGO);

			light.Stats.SetIsLocked(false);
		}
	}

	/// <summary>
	/// IsVisible serves as the steer-sound flag. A play event is posted when steering begins, and
	/// when it ends only the flag is cleared.
	/// </summary>
	private void UpdateSteerSound(VehicleDataNode light, int steerAmt)
	{
		if (light.Stats.GetIsVisible() == false && steerAmt > 0)
		{
			Fabric.EventManager.Instance.PostEvent(
				StringLookup.Lookup(1458819325),
				Fabric.EventAction.PlaySound,
				null,
				light.Inventory.audioGO);

			light.Stats.SetIsVisible(true);
		}
		else if (light.Stats.GetIsVisible() && steerAmt == 0)
		{
			light.Stats.SetIsVisible(false);
		}
	}

	private int nodeCount;

	/// <summary>
	/// Keyed by machine id, which Tick matches against VehicleDataNode.ID.
	/// </summary>
	private Dictionary<int, Svelto.DataStructures.FasterList<WeaponNode4>> machineNodes = new Dictionary<int, FasterList<WeaponNode4>>(capacity: 20);
}
