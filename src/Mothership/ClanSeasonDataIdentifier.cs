/*
 * Identifies the fields of a clan season display.
 */
namespace Mothership
{
	public enum ClanSeasonDataIdentifier
	{
		SeasonLabel,
		ClanNameLabel,
		ClanAvatar,
		RobitsReward,
		PersonalSeasonExperience,
		AverageSeasonExperience,
		TotalSeasonExperience,
	}
}
