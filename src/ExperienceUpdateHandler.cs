/*
 * Handles the UpdateExperience Photon event by unboxing entry 8 of its parameter dictionary as an
 * int and dispatching it. A missing key or a non-int value throws.
 */
using System.Collections.Generic;
using SinglePlayerServiceLayer.Photon;

internal sealed class ExperienceUpdateHandler : PhotonEventBase2<int>, IExperienceListener, IDataReceiver<int>, IEventSource
{
	public override SinglePlayerEventCode GetEventCode()
	{
		return SinglePlayerEventCode.UpdateExperience;
	}

	protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
		int experienceGainPoints = (int)((Dictionary<byte, object>)eventData.Parameters)[8];
		this.Dispatch(experienceGainPoints);
	}
}
