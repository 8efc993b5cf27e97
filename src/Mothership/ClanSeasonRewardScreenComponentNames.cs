namespace Mothership
{
	/// <summary>
	/// A simple collection of strings used when the components of the clan season reward screen have to be found.
	/// </summary>
	public static class ClanSeasonRewardScreenComponentNames
	{
		/// <summary>
		/// Main window that will need to be activated/deactivated when the widget is enabled/disabled.
		/// </summary>
		public static readonly string ROOT_VIEW_NAME = "View.Root";

		/// <summary>
		/// The widget's confirm button.
		/// </summary>
		public static readonly string CONFIRM_BUTTON_NAME = "Button.Confirm";

		/// <summary>
		/// Season start/end label.
		/// </summary>
		public static readonly string CLAN_SEASON_LABEL_NAME = "Label.ClanSeason";

		/// <summary>
		/// Your clan name label.
		/// </summary>
		public static readonly string CLAN_NAME_LABEL_NAME = "Label.ClanName";

		/// <summary>
		/// Your clan avatar name.
		/// </summary>
		public static readonly string CLAN_AVATAR_NAME = "Avatar.Clan";

		/// <summary>
		/// Your reward for the clan season.
		/// </summary>
		public static readonly string ROBITS_REWARD_LABEL_NAME = "Label.RobitsReward";

		/// <summary>
		/// Label used for personal season experience total.
		/// </summary>
		public static readonly string PERSONAL_SEASON_EXPERIENCE_LABEL = "Label.PersonalSeasonExperience";

		/// <summary>
		/// Label use for clan season experience average.
		/// </summary>
		public static readonly string AVERAGE_SEASON_EXPERIENCE_LABEL = "Label.AverageClanExperience";

		/// <summary>
		/// Label used for clan season experience total.
		/// </summary>
		public static readonly string TOTAL_SEASON_EXPERIENCE_LABEL = "Label.TotalExperience";
	}
}
