using System;
using ExitGames.Client.Photon;
using Services.Web.Photon;

/// <summary>
/// Carries the result of a brawl's unlock, as the client publishes it under
/// UnlockCompletedSignal, to the brawl's lock controller and details screen. No web services event
/// tells of it, so it registers under a code that no event has.
/// </summary>
internal sealed class BrawlUnlockCompletedListener : EventRequestBase<bool>, UnlockCompletedSignal, IAnswerHandler<bool>, IDataReceiver<bool>, IEventSource
{
	public override WebServicesEventCode GetEventCode()
	{
		return (WebServicesEventCode)(byte.MaxValue - 1);
	}

	protected override void HandleEvent(EventData a)
	{
		throw new NotSupportedException("no server event tells of a brawl's unlock");
	}
}
