/*
 * Groups the string identifiers for the clan screens by area: the player's own clan, the invite
 * dialog, the list of invitations and clan search. Top-level names for factories, dialogs and
 * roots sit alongside these groups. The nested classes only act as namespaces, so callers write
 * paths such as ClanGUIStrings.YourClan.LEAVE_BUTTON. Every member is a compile-time constant
 * except the successful-invite popup text, which is resolved at runtime.
 */
namespace Mothership.GUI.Social
{
	public class ClanGUIStrings
	{
		public class YourClan
		{
			public const string PLAYER_LIST_INSTANCE = "playerlist";
			public const string CLAN_DESCRIPTION = "clandescription";
			public const string CLAN_DESCRIPTION_TOOLTIP = "clandescriptionTooltip";
			public const string CLAN_DESCRIPTION_TEXT_ENTRY = "ClanDescriptionTextEntry";
			public const string LEAVE_BUTTON = "LeaveButton";
			public const string JOIN_BUTTON = "JoinButton";
			public const string INVITE_BUTTON = "InviteButton";
			public const string UPLOAD_AVATAR_IMAGE_BUTTON = "UploadAvatarImageButton";
			public const string AVATAR_IMAGE = "avatarImage";
			public const string CLAN_NAME_TEXT_LABEL = "clanname";
			public const string CLAN_INVITE_STATUS_LABEL = "claninvitestatus";
			public const string CLAN_TYPE_POPUP_LIST = "ClanTypePopUpList";
			public const string ERROR_LABEL = "yourClanErrorLabel";
			public const string SEASON_EXPERIENCE_LABEL = "seasonExperienceLabel";
			public const string SEASON_ROBITS_LABEL = "seasonRobitsLabel";
			public const string CLAN_SIZE_LABEL = "clanSizeLabel";
		}

		public class InviteSomeoneDialog
		{
			public const string CLOSE_BUTTON = "CloseClanInvitationButton";
			public const string INVITE_TO_CLAN_BUTTON = "InviteClanButton";
			/// <summary>
			/// Kept separate from YourClan.ERROR_LABEL so the invite dialog's error text has its
			/// own identifier.
			/// </summary>
			public const string ERROR_LABEL = "InviteSomeoneErrorLabel";
			public const string DISMISS_BUTTON = "DismissSuccesfulPopupButton";
		}

		public class InvitationsToClanList
		{
			public const string INVITEES_LIST_INSTANCE = "inviteeslist";
			public const string DECLINE_ALL_BUTTON = "declineall";
		}

		public const string CLAN_NOTIFICATIONS_BOX_ROOT = "ClanNotificationsBoxRoot";
		/// <summary>
		/// The factory names here and below pair with the list-instance names in the nested
		/// classes, such as SearchClan.SEARCH_CLAN_LIST_INSTANCE.
		/// </summary>
		public const string CLAN_SEARCH_LIST_FACTORY_NAME = "ClanSearchList";

		public class SearchClan
		{
			public const string SEARCH_CLAN_LIST_INSTANCE = "clanlist";
			public const string LOAD_MORE_BUTTON = "loadmore";
			public const string SEARCH_TEXT_ENTRY = "searchtextentry";
			public const string EXECUTE_SEARCH_BUTTON = "search";
		}

		/// <summary>
		/// This is static rather than const because its value comes from StringLookup when the type
		/// is initialized, not at compile time. Its text can therefore differ between runs.
		/// </summary>
		public static string CLAN_SUCCESSFUL_INVITE_POPUP = StringLookup.Lookup(1458716914);
		public const string CLAN_PLAYER_LIST_FACTORY_NAME = "ClanPlayerList";
		public const string CLAN_INVITATIONS_LIST_FACTORY_NAME = "ClanInvitationsList";
		public const string LEAVE_CONFIRMATION_DIALOG = "LeaveConfirmationDialog";
		public const string CLAN_POPUP_MENU_INSTANCE = "ClanPopupMenuRoot";
		public const string CLAN_CONFIRMATION_DIALOG_INSTANCE = "ConfirmationDialog";
		public const string CLAN_INVITATION_DIALOG_INSTANCE = "ClanInvitationRoot";
	}
}
