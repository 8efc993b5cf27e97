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
	protected override void Add(SoundNode node)
	{
		node.onActiveChange.GetStatusChange().subscribers += OnStatusChange;
	}
	
	protected override void Remove(SoundNode node)
	{
		node.onActiveChange.GetStatusChange().subscribers -= OnStatusChange;
	}
	#endregion removal/addition
	
	#region update
	/// <summary>
	/// Every 0.25 seconds each sound node's boost levels are rebuilt from the camera nodes that
	/// belong to it; between rebuilds only its timer counts down.
	/// </summary>
	public void Tick(float deltaTime)
	{
		var nodes = _nodesDB.QueryNodes<SoundNode>();
		var cameraNodes = _nodesDB.QueryNodes<CameraNode2>();

		for (int i = 0; i < nodes.Count; i++)
		{
			SoundNode node = nodes[i];

			if (node.soundTimer.GetTimer() < 0f)
			{
				node.soundTimer.SetTimer(0.25f);

				// Six slots for levels 1 to 6; a level outside that range throws.
				bool[] activeLevels = new bool[6];
				for (int j = 0; j < cameraNodes.Count; j++)
				{
					CameraNode2 cameraNode = cameraNodes[j];
					if (!cameraNode.disableComponent.disabled)
					{
						if (cameraNode.receiverComponent.received != 0f || cameraNode.forceComponent.forceApplied)
						{
							if (cameraNode.ownerComponent.GetMachineId() == node.ID)
							{
								int level = cameraNode.levelComponent.level;
								activeLevels[level - 1] = true;
							}
						}
					}
				}

				bool higherLevelActive = false;
				SoundEventNames nitrousTargetEvents = node.nitrousTargetAudioEvents;
				SoundStateData  audio               = node.nitrousAudio;
				GameObject audioObject  = node.audioEmitterObjectNode.audioGO;

				// Goes from the highest level down, so once an active level is found the lower
				// ones are told a higher level is playing.
				for (int l = node.nitrousTargetAudioEvents.GetLevelEvents().Length - 1; l >= 0; l--)
				{
					if (!higherLevelActive)
					{
						if (audio.GetLevelEventStatus()[l])
						{
							Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.GetLevelEvents()[l], StringLookup.Lookup(1458818976), 0f, audioObject);
							Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.GetRollEndEvents()[l], StringLookup.Lookup(1458818976), 0f, audioObject);
							Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.GetRollInEvents()[l], StringLookup.Lookup(1458818976), 0f, audioObject);
							audio.GetLevelEventStatus()[l] = false;
						}
					}
					else if (!audio.GetLevelEventStatus()[l])
					{
						Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.GetLevelEvents()[l], StringLookup.Lookup(1458818976), 1f, audioObject);
						Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.GetRollEndEvents()[l], StringLookup.Lookup(1458818976), 1f, audioObject);
						Fabric.EventManager.Instance.SetParameter(nitrousTargetEvents.GetRollInEvents()[l], StringLookup.Lookup(1458818976), 1f, audioObject);
						audio.GetLevelEventStatus()[l] = true;
					}

					// A level starting plays its loop and roll end and stops roll in; a level
					// stopping does the reverse and stores the time so the fade can work from it.
					if (activeLevels[l])
					{
						if (!audio.GetIsPlaying()[l])
						{
							audio.GetChangeTimes()[l] = Time.time;
							audio.GetIsPlaying()[l] = true;
							Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetLevelEvents()[l], EventAction.PlaySound, null, audioObject);
							Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetRollEndEvents()[l], EventAction.PlaySound, null, audioObject);
							Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetRollInEvents()[l], EventAction.StopSound, null, audioObject);
						}
						higherLevelActive = true;
					}
					else if (audio.GetIsPlaying()[l])
					{
						audio.GetChangeTimes()[l] = Time.time;
						audio.GetIsPlaying()[l] = false;
						Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetLevelEvents()[l], EventAction.StopSound, null, audioObject);
						Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetRollEndEvents()[l], EventAction.StopSound, null, audioObject);
						Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetRollInEvents()[l], EventAction.PlaySound, null, audioObject);
					}
				}

				UpdateFadeParameters(node);
			}
			else
			{
				SoundTimer timer = node.soundTimer;
				timer.SetTimer(timer.GetTimer() - Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// The fade rises over the fade in time after a level starts and falls over the fade out time
	/// after it stops; with a 0.5 second fade out, 0.25 seconds after stopping the value is 0.5.
	/// </summary>
	public void UpdateFadeParameters(SoundNode node)
	{
		for (int i = 0; i < node.nitrousTargetAudioEvents.GetLevelEvents().Length; i++)
		{
			SoundStateData    audio = node.nitrousAudio;
			SoundFadeSettings fade  = node.fadeSettings;
			float value = 0f;

			if (audio.GetIsPlaying()[i])
				value = Mathf.Clamp01((Time.time - audio.GetChangeTimes()[i]) / fade.GetFadeInDuration());
			else
				value = Mathf.Clamp01((fade.GetFadeOutDuration() - (Time.time - audio.GetChangeTimes()[i])) / fade.GetFadeOutDuration());

			value = Mathf.Clamp01(value);

			// The parameter is sent only when the value has changed.
			if (value != audio.GetFadeValues()[i])
			{
				Fabric.EventManager.Instance.SetParameter(node.nitrousTargetAudioEvents.GetRollEndEvents()[i], StringLookup.Lookup(1458818972), value, node.audioEmitterObjectNode.audioGO);
				audio.GetFadeValues()[i] = value;
			}
		}
	}

	/// <summary>
	/// When the active state changes, every level's sounds are stopped, roll in included; nothing
	/// is done when the Fabric event manager is missing.
	/// </summary>
	void OnStatusChange(SoundEventSource dataType, int ID)
	{
		SoundNode node;	
		if(_nodesDB.TryQueryNode(ID, out node))
		{
			if((Object)Fabric.EventManager.Instance == (Object)null)
				return;
			
			for (int i=0; i<6; i++)
			{
				SoundEventNames            nitrousTargetEvents	= node.nitrousTargetAudioEvents;
				SoundStateData              audio               = node.nitrousAudio;
				GameObject audioObject  = node.audioEmitterObjectNode.audioGO;
				
				if(audio.GetIsPlaying()[i])
				{
					audio.GetIsPlaying()[i] = false;
					Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetLevelEvents()[i], EventAction.StopSound, null, audioObject);
					Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetRollEndEvents()[i], EventAction.StopSound, null, audioObject);
				}
				Fabric.EventManager.Instance.PostEvent(nitrousTargetEvents.GetRollInEvents()[i], EventAction.StopSound, null, audioObject);
			}		
		}
	}
	#endregion update
}
