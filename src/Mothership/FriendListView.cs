using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The friend list section: the templates of the list, its rows and headers, where the list
	/// goes and the add friend button.
	/// </summary>
	public sealed class FriendListView : FriendSectionViewBase
	{
		public GameObject FriendListTemplate;

		public GameObject FriendListItemTemplate;

		public GameObject FriendListHeaderItemTemplate;

		public GameObject FriendListContainerArea;

		public GameObject AddFriendButton;

		internal override FriendSectionType SectionType
		{
			get
			{
				return FriendSectionType.FriendList;
			}
		}
	}
}
