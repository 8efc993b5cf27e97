/// <summary>
/// The fields of a brawl's details, by the id that BrawlDetailsProvider.GetData takes: 0 is
/// whether it is locked, 11 its game mode, 12 whether the first victory earns a bonus.
/// </summary>
internal enum BrawlField
{
	IS_LOCKED = 0,
	TITLE = 1,
	DESCRIPTION = 2,
	RULES = 3,
	DETAILS_IMAGE = 4,
	DETAILS_IMAGE_OFF = 5,
	DETAILS_TOP_IMAGE = 6,
	BONUS_CRATE_QUANTITY = 7,
	BONUS_CRATE_QUANTITY_STRING = 8,
	BONUS_SEASON_XP_MULTIPLIER = 9,
	BONUS_SEASON_XP_MULTIPLIER_STRING = 10,
	GAME_MODE = 11,
	FIRST_VICTORY_BONUS = 12,
}
