using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The view of the clan screen's invitations section: the templates of the invitees list, of its
	/// items and headers and of the decline-all button, and the area that holds the list.
	/// </summary>
	public class ClanInvitesView : ClanSectionViewBase
	{
		public GameObject InviteesListTemplate;
		public GameObject InviteesListItemTemplate;
		public GameObject InviteesListHeaderItemTemplate;
		public GameObject DeclineAllButtonTemplate;
		public GameObject InviteesListContainerArea;

		internal override ClanSectionType SectionType
		{
			get
			{
				return ClanSectionType.ClanInvites;
			}
		}
	}
}
