/*
 * Handles the social AvatarUpdated event. It reads a name and a table holding a flag and a count
 * from the event parameters, updates the matching cached friend, and dispatches a BattleResultData
 * carrying the same name and values.
 */
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class AvatarUpdatedEventHandler : SocialEventCommand<BattleResultData>, BattleEndedEvent, IDataReceiver<BattleResultData>, IEventSource
{
	[SpecialName]
	public override SocialEventCode EventCode()
	{
		return SocialEventCode.AvatarUpdated;
	}

	protected override void HandleEvent(EventData eventData)
	{
		string text = (string)eventData.Parameters[1];
		Hashtable hashtable = (Hashtable)eventData.Parameters[9];
		FlagCountMessage customDataNetTable = new FlagCountMessage((bool)hashtable[StringLookup.Lookup(1458747091)], (int)hashtable[StringLookup.Lookup(1458746918)]);
		// Only the first friend with a matching name is updated, and the dispatch still happens
		// when no friend matches.
		for (int i = 0; i < SessionCache.friends.Count; i++)
		{
			if (SessionCache.friends[i].Name == text)
			{
				SessionCache.friends[i].SetFlagCount(customDataNetTable);
				break;
			}
		}
		BattleResultData userOutfit = new BattleResultData(text, customDataNetTable);
		Dispatch(userOutfit);
	}
}
