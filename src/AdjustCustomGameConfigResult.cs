/// <summary>
/// How the server answered a change of a custom game's settings: applied, or refused and why.
/// </summary>
internal enum AdjustCustomGameConfigResult
{
	AdjustSuccess,
	AdjustFailDueToMapHasNotYetBeenApproved,
	AdjustFailDueToMapHasNotBeenSet,
	AdjustFailDueToModeHasNotBeenSet,
	AdjustFailDueToPvEDifficultHasNotBeenSet,
	AdjustFailDueToPvEMonsterSetHasNotBeenSet,
}
