/*
 * Applies a clan member change event to the cached member entries, then dispatches the whole
 * cached list together with a summary of the change. Only the fields present in the event
 * parameters are applied. Absent fields leave the entry unchanged and appear as null in the
 * dispatched summary.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class ClanMemberDataChangedHandler : SocialEventHandlerBase<ClanMemberEntry[], CubeQueryParams>, ClanMemberListSortedEvent, IClanEventHandlerTyped<ClanMemberEntry[], CubeQueryParams>, IEventSource
{
	#region Overrides of SocialEventHandlerBase<ClanMemberEntry[],CubeQueryParams>

	override protected void HandleEvent(EventData photonEvent)
	{
		Dictionary<byte, object> parameters = photonEvent.Parameters;
		ClanMemberEntry newMemberData;

		// The user name is required: the dictionary indexer throws if the event lacks it.
		string playerId = (string) parameters [(byte)SocialParameterCode.UserName];

		ItemState2? memberData = parameters.ContainsKey ((byte)SocialParameterCode.ClanMemberState) ? (ItemState2?) parameters [(byte)SocialParameterCode.ClanMemberState] : null;
		ClanRole? newRank = parameters.ContainsKey ((byte)SocialParameterCode.ClanMemberRank) ? (ClanRole?)(ClanRole) parameters [(byte)SocialParameterCode.ClanMemberRank] : null;
		bool? newInclan = parameters.ContainsKey ((byte)SocialParameterCode.IsOnline) ? (bool?) parameters [(byte)SocialParameterCode.IsOnline] : null;

		// Every cached leader is demoted to officer before the new rank is applied below, so a
		// promoted member ends up as the only leader. Demoting afterwards would also demote the
		// new leader.
		if((newRank != null) && (newRank == ClanRole.Leader))
		{
			foreach(var Member in SessionCache.itemsByKey.Values)
			{
				if(Member.GetRole() == ClanRole.Leader)
				{
					Member.SetRole(ClanRole.Officer);
				}
			}
		}
		
		if(SessionCache.itemsByKey.ContainsKey (playerId))
		{
			newMemberData = SessionCache.itemsByKey [playerId];
			if(memberData != null)
			{	
				newMemberData.SetStatus(memberData.Value);
			}
			if(newRank != null)
			{
				newMemberData.SetRole(newRank.Value);
			}
			if (newInclan != null)
			{
				newMemberData.SetOnline(newInclan.Value);
			}
			if (parameters.ContainsKey ((byte)SocialParameterCode.UseCustomAvatar)) 
			{
				bool hasAccessory = (bool)parameters [(byte)SocialParameterCode.UseCustomAvatar];
				// Falls back to 0 when the event flags a custom avatar but carries no avatar id.
				int accessoryId = 0;
				if (parameters.ContainsKey ((byte)SocialParameterCode.AvatarId)) 
				{
					accessoryId = (int)parameters [(byte)SocialParameterCode.AvatarId];
				}
				newMemberData.SetRankInfo(new FlagCountMessage (hasAccessory, accessoryId));
			}
		}

		// Dispatch happens even when the player is not in the cache, so listeners still receive
		// the change summary with the unchanged list.
		CubeQueryParams memberInfoChange = new CubeQueryParams(playerId, newInclan, newRank);
		Dispatch (EnumerableExtensions.ToArray (SessionCache.itemsByKey.Values), memberInfoChange);
	}

	#endregion

	#region Overrides of SocialEventHandlerBase<ClanMemberEntry[],CubeQueryParams>

	/// <summary>
	/// Ties this handler to the clan member data changed event code.
	/// </summary>
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.ClanMemberDataChanged;
	}

	#endregion
}
