namespace SocialServiceLayer
{
	/// <summary>
	/// What a clan's member list is sorted by: invited members last, then online members, then
	/// the higher season experience.
	/// </summary>
	internal interface IClanMemberListSortingData
	{
		bool IsInvited { get; }
		bool OnlineStatus { get; }
		int SeasonXP { get; }
	}
}
