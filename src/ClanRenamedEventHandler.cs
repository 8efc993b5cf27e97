/*
 * Handles the clan-renamed social event: it reads three string parameters (keys 31, 44 and 1) into
 * a NameTriple and dispatches it to the registered receivers.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class ClanRenamedEventHandler : SocialEventCommand<NameTriple>, ClanRenamedEvent, IDataReceiver<NameTriple>, IEventSource {
	public override SocialEventCode EventCode() {
		return SocialEventCode.ClanRenamed;
	}

	protected override void HandleEvent(EventData eventData) {
		string first = (string)eventData.Parameters[31];
		string second = (string)eventData.Parameters[44];
		string third = (string)eventData.Parameters[1];
		Dispatch(new NameTriple(first, second, third));
	}
}
