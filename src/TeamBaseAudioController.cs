/*
 * Plays team-base shield audio. Once dependencies are injected it subscribes to shield state
 * changes, and it unsubscribes when the framework is destroyed. Each change plays a shield on or
 * off sound at the owning team base's GameObject. It then queues a voice line through a
 * SaveStringCommand, chosen by whether the shield belongs to the local group.
 */
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class TeamBaseAudioController : IInitialize, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Fabric event names are resolved once at construction and reused for every callback.
	/// </summary>
	private string shieldDownVoiceEvent = AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_BS_Down);

	private string enemyShieldDownVoiceEvent = AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_BS_E_Down);

	private string shieldOnVoiceEvent = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOnVO);

	private string shieldOnEvent = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOn);

	private string shieldOffEvent = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOff);

	[Inject]
	public TargetRegistryService targetRegistryService
	{
		private get;
		set;
	}

	[Inject]
	public IDamageIndicatorEvents damageIndicatorEvents
	{
		private get;
		set;
	}

	[Inject]
	public ICommandFactory commandFactory
	{
		private get;
		set;
	}

	[Inject]
	public TargetLockTracker targetLockTracker
	{
		private get;
		set;
	}

	[Inject]
	public AiTeamService aiTeamService
	{
		private get;
		set;
	}

	void IInitialize.OnDependenciesInjected()
	{
		damageIndicatorEvents.OnShieldStateChanged(ShieldStateChangeCallback);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		damageIndicatorEvents.UnsubscribeOnShieldStateChanged(ShieldStateChangeCallback);
	}

	private void ShieldStateChangeCallback(int shieldId, bool isShieldOn)
	{
		// Maps the shield id to the owning team's index, which locates the base object the sound
		// is attached to.
		int teamShieldIndex = targetRegistryService.GetOwnerId(TargetType.TeamBase, shieldId);
		GameObject baseTransform = aiTeamService.GetGameObject(TargetType.TeamBase, teamShieldIndex);
		EventManager.Instance.PostEvent(isShieldOn ? shieldOnEvent : shieldOffEvent, EventAction.PlaySound, null, baseTransform);
		// The local group hears voice lines for both on and down. For other groups only a shield
		// going down is announced; an enemy shield coming on gets no voice line.
		if (targetLockTracker.IsLocalGroup(shieldId))
		{
			if (isShieldOn)
			{
				commandFactory.Build<SaveStringCommand>().Inject(shieldOnVoiceEvent)
					.Execute();
			}
			else
			{
				commandFactory.Build<SaveStringCommand>().Inject(shieldDownVoiceEvent)
					.Execute();
			}
		}
		else if (!isShieldOn)
		{
			commandFactory.Build<SaveStringCommand>().Inject(enemyShieldDownVoiceEvent)
				.Execute();
		}
	}
}
