/*
 * Turns a clan member XP change event into a NameIndexPair, holding the member name from parameter
 * 1 and the integer experience from parameter 48, and dispatches it to listeners.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class ClanXPChangedEventHandler : SocialEventCommand<NameIndexPair>, IEventHandler3, IDataReceiver<NameIndexPair>, IEventSource
{
	public override SocialEventCode EventCode()
	{
		return SocialEventCode.ClanMemberXPChanged;
	}

	protected override void HandleEvent(EventData packet)
	{
		string memberName = (string)packet.Parameters[1];
		int experience = (int)packet.Parameters[48];
		Dispatch(new NameIndexPair(memberName, experience));
	}
}
