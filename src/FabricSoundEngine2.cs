/*
 * Drives Fabric audio for sound nodes from the camera nodes that belong to each one. Each node is
 * rechecked about every 0.25 seconds. Enabled cameras that are receiving input or applying force
 * mark levels 1 to 6 active. The engine then sets an on/off parameter per level, starts or stops
 * that level's loop, sound and stop events, and updates fade parameters. The state data's enabled
 * flags, active flags, sample times and last values persist between ticks, so events and
 * parameters are sent only when something changes. A disable event on a node stops all of its
 * sounds at once.
 */
using UnityEngine;
using Svelto.ECS;
using Svelto.Ticker.Legacy;
using Fabric;

sealed class FabricSoundEngine2 : SingleNodeEngine<SoundNode>, IQueryableNodeEngine, ITickable
{
	IEngineNodeDB _nodesDB;

	public FabricSoundEngine2() {}

	public IEngineNodeDB nodesDB { set { _nodesDB = value; } }
	
	#region removal/addition
	/// <summary>
	/// Each added node's disable event is routed to OnStatusChange, and Remove undoes this, so a
	/// removed node no longer reacts.
	/// </summary>
	protected override void Add(SoundNode node)
	{
		node.eventSource.objectDisabled.subscribers += OnStatusChange;
	}
	
	protected override void Remove(SoundNode node)
	{
		node.eventSource.objectDisabled.subscribers -= OnStatusChange;
	}
	#endregion removal/addition
	
	#region update
	public void Tick(float deltaTime)
	{
		// The node database is queried again on every tick, so nodes added or removed since the
		// last frame are picked up.
		var nodes = _nodesDB.QueryNodes<SoundNode>();
		var cameraNodes = _nodesDB.QueryNodes<CameraNode2>();

		for (int i = 0; i < nodes.Count; i++)
		{
			SoundNode node = nodes[i];

			// The sound timer's force is used as a countdown. When it drops below zero it is reset
			// to 0.25 and a full update runs; otherwise the else branch subtracts Time.deltaTime,
			// not the tick's deltaTime argument.
			if (node.soundTimer.GetForce() < 0f)
			{
				node.soundTimer.SetForce(0.25f);

				// There is one slot per level. A camera level outside 1 to 6, or more than six
				// loop events, would index past this array.
				bool[] activeLevels = new bool[6];
				for (int j = 0; j < cameraNodes.Count; j++)
				{
					CameraNode2 cameraNode = cameraNodes[j];
					if (!cameraNode.disableComponent.disabled)
					{
						if (cameraNode.receiverComponent.received != 0f || cameraNode.forceComponent.forceApplied)
						{
							// Only cameras whose owner machine id equals this sound node's ID
							// count toward its levels.
							if (cameraNode.ownerComponent.GetMachineId() == node.ID)
							{
								int level = cameraNode.levelComponent.level;
								activeLevels[level - 1] = true;
							}
						}
					}
				}

				bool higherLevelActive = false;
				SoundEventNames nitrousTargetEvents = node.eventNames;
				SoundStateData  audio               = node.stateData;
				GameObject audioObject  = node.audioOwner.audioGO;

				// The loop walks from the highest level down. After the first active level is met,
				// every lower level gets parameter 1. Example: levels 2 and 4 active (indices 1
				// and 3) gives 0 for indices 5 to 3 and 1 for indices 2 to 0.
				for (int l = node.eventNames.loopSoundEvent.Length - 1; l >= 0; l--)
				{
					if (!higherLevelActive)
					{
						if (audio.GetEnabledFlags()[l])
						{
							Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.loopSoundEvent[l], StringLookup.Lookup(1458818976), 0f, audioObject);
							Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.soundEvent[l], StringLookup.Lookup(1458818976), 0f, audioObject);
							Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.stopSoundEvent[l], StringLookup.Lookup(1458818976), 0f, audioObject);
							audio.GetEnabledFlags()[l] = false;
						}
					}
					else if (!audio.GetEnabledFlags()[l])
					{
						Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.loopSoundEvent[l], StringLookup.Lookup(1458818976), 1f, audioObject);
						Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.soundEvent[l], StringLookup.Lookup(1458818976), 1f, audioObject);
						Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.stopSoundEvent[l], StringLookup.Lookup(1458818976), 1f, audioObject);
						audio.GetEnabledFlags()[l] = true;
					}

					// Events are posted only on transitions. The sample time records when a level
					// switched, so the fade can be measured from that moment.
					if (activeLevels[l])
					{
						if (!audio.GetActiveFlags()[l])
						{
							audio.GetSamples()[l] = Time.time;
							audio.GetActiveFlags()[l] = true;
							Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.loopSoundEvent[l], EventAction.PlaySound, null, audioObject);
							Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.soundEvent[l], EventAction.PlaySound, null, audioObject);
							Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.stopSoundEvent[l], EventAction.StopSound, null, audioObject);
						}
						higherLevelActive = true;
					}
					else if (audio.GetActiveFlags()[l])
					{
						audio.GetSamples()[l] = Time.time;
						audio.GetActiveFlags()[l] = false;
						Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.loopSoundEvent[l], EventAction.StopSound, null, audioObject);
						Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.soundEvent[l], EventAction.StopSound, null, audioObject);
						Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.stopSoundEvent[l], EventAction.PlaySound, null, audioObject);
					}
				}

				// Fades advance only on these 0.25-second updates, so the parameter changes in
				// steps.
				UpdateFadeParameters(node);
			}
			else
			{
				SoundTimer timer = node.soundTimer;
				timer.SetForce(timer.GetForce() - Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Active levels ramp from 0 to 1 over fade.GetMin() seconds; inactive ones ramp down from 1
	/// over fade.GetMax() seconds. Example: GetMin 0.5 and started 0.25 s ago gives 0.5; GetMax 2
	/// and stopped 0.5 s ago gives (2-0.5)/2 = 0.75.
	/// </summary>
	public void UpdateFadeParameters(SoundNode node)
	{
		for (int i = 0; i < node.eventNames.loopSoundEvent.Length; i++)
		{
			SoundStateData    audio = node.stateData;
			SoundFadeSettings fade  = node.fadeSettings;
			float value = 0f;

			if (audio.GetActiveFlags()[i])
				value = Mathf.Clamp01((Time.time - audio.GetSamples()[i]) / fade.GetMin());
			else
				value = Mathf.Clamp01((fade.GetMax() - (Time.time - audio.GetSamples()[i])) / fade.GetMax());

			value = Mathf.Clamp01(value);

			// Values are cached per level, so Fabric sees a SetParameter call only when the value
			// changes.
			if (value != audio.GetValues()[i])
			{
				Fabric.EventManager.Instance.SetParameter(node.eventNames.soundEvent[i], StringLookup.Lookup(1458818972), value, node.audioOwner.audioGO);
				audio.GetValues()[i] = value;
			}
		}
	}

	void OnStatusChange(SoundEventSource dataType, int ID)
	{
		SoundNode node;	
		// Disable events for IDs not in the node database are ignored.
		if(_nodesDB.TryQueryNode(ID, out node))
		{
			// Unity's Object comparison is used, so a destroyed EventManager also counts as null
			// and nothing is posted.
			if((Object)Fabric.EventManager.Instance == (Object)null)
				return;
			
			// All six levels are handled regardless of event array length. Active ones are stopped
			// and flagged inactive, and every stop event is stopped as well.
			for (int i=0; i<6; i++)
			{
				SoundEventNames            nitrousTargetEvents	= node.eventNames;
				SoundStateData              audio               = node.stateData;
				GameObject audioObject  = node.audioOwner.audioGO;
				
				if(audio.GetActiveFlags()[i])
				{
					audio.GetActiveFlags()[i] = false;
					Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.loopSoundEvent[i], EventAction.StopSound, null, audioObject);
					Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.soundEvent[i], EventAction.StopSound, null, audioObject);
				}
				Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.stopSoundEvent[i], EventAction.StopSound, null, audioObject);
			}		
		}
	}
	#endregion update
}
