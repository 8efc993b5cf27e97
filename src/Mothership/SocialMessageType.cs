/*
 * Lists the messages passed around the clan and friend social screens. These cover tab selection,
 * clan creation fields, clan join, leave and create events, and the opening and closing of
 * screens. A small popup category enum sits outside the namespace.
 */
using UnityEngine;
using Simulation.Hardware;
using Robocraft.GUI;
using RCNetwork.Events;
using RCNetwork;
using Localisation;
using Services.Web;
using Services;
using MPStateMachine;
using Svelto.ServiceLayer;

namespace Mothership
{
	/// <summary>
	/// Numbering is implicit, so the order of members sets each value: MaximizeClanScreen is 0 and
	/// FriendScreenClosed is last.
	/// </summary>
	public enum SocialMessageType
	{
		MaximizeClanScreen,
		Refresh,
		SelectTab1,
		SelectTab2,

		ActivateCreateClanTab,
		ActivateYourClanTab,
		ActivateSearchClansTab,

		CreateClanButtonClicked,

		CreateClanNameChanged,
		CreateClanDescriptionChanged,
		CreateClanTypeChanged,
		CreateClanUploadAvatarClicked,
		CreateClanAvatarChanged,

		ConfigureYourClanData,

		ChangeTabTypeAndSelect,
		ChangeTabTypeAndBringToTop,

		SingleTabOnTopBackClicked,
		CloseSocialScreens,

		MaximizeFriendScreen,

		OpenAddFriendPopup,


		SocialViewDisabled,
		ActivateClanInvitesTab,

		DataNeedsRefreshing,

		ClickedOutsideSocial,

		ClanJoined,
		ClanLeft,
		ClanCreated,
		ClanScreenClosed,
		AllInvitationsDealtWith,
		NewClanAvatarSelected,
		SocialViewEnabled,
		SingleTabOnTopCloseClicked,
		FriendScreenClosed
	}

}

/// <summary>
/// This is declared after the namespace closes, so it belongs to the global namespace.
/// </summary>
public enum PopupMessageCategory
{
	Warning,
	Tutorial
}
