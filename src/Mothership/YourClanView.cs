namespace Mothership
{
	/// <summary>
	/// The view of the clan screen's section that shows a clan, with its buttons: leave the own
	/// clan, join another one, invite a player; and the templates of its player list's rows and headers.
	/// </summary>
	public class YourClanView : ClanSectionViewBase
	{
		public UnityEngine.GameObject leaveButton;

		public UnityEngine.GameObject joinButton;

		public UnityEngine.GameObject inviteButton;

		public UnityEngine.GameObject playerListItemTemplate;

		public UnityEngine.GameObject playerListHeaderItemTemplate;

		internal override ClanSectionType SectionType
		{
			get
			{
				return ClanSectionType.YourClan;
			}
		}
	}
}
