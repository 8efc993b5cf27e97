/*
 * Follows fraction changes of team bases and plays a voice line when a team's summed charge
 * reaches 0.5 or 0.75. It picks the own-team or the enemy line depending on whether the team
 * shares the local player's group. Listening starts after injection and stops when the framework
 * is destroyed.
 */
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.IoC;

internal sealed class TeamBaseChargeAnnouncer : IInitialize, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Indexed by team, so a team outside 0–1 throws IndexOutOfRangeException.
	/// </summary>
	private float[] _teamCharge = new float[2];
	private string[] _lastAnnouncement = new string[] { string.Empty, string.Empty };

	[Inject]
	public HealthTracker TargetEvents { private get; set; }

	[Inject]
	public TargetLockTracker TeamBaseState { private get; set; }

	[Inject]
	public SoundEventQueue AudioPlayer { private get; set; }

	void IInitialize.OnDependenciesInjected()
	{
		TargetEvents.AddFractionListener(OnFractionChanged);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		TargetEvents.RemoveFractionListener(OnFractionChanged);
	}

	private void OnFractionChanged(TargetType targetType, int team, float fraction, float delta)
	{
		if (targetType != TargetType.TeamBase)
		{
			return;
		}
		bool isOwnTeam = TeamBaseState.IsSameGroupAsLocal(targetType, team);
		// Charge is the running sum of deltas. Example: deltas 0.3 and 0.3 give 0.6, which is the
		// 50 line, and a further 0.2 gives 0.8, which is the 75 line.
		_teamCharge[team] += delta;
		float charge = _teamCharge[team];
		string announcement = string.Empty;
		if (charge >= 0.75f)
		{
			announcement = isOwnTeam
				? AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_ANN_Charged75)
				: AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_ANN_E_Charged75);
		}
		else if (charge >= 0.5f)
		{
			announcement = isOwnTeam
				? AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_ANN_Charged50)
				: AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_ANN_E_Charged50);
		}
		// A line plays only when it differs from the team's last one. Below 0.5 nothing plays and
		// the last line is kept, so falling from 0.8 to 0.6 plays the 50 line again.
		if (announcement != string.Empty && _lastAnnouncement[team] != announcement)
		{
			Utility.Console.Log(charge + StringLookup.Lookup(1458735671) + announcement);
			AudioPlayer.Post(announcement);
			_lastAnnouncement[team] = announcement;
		}
	}
}
