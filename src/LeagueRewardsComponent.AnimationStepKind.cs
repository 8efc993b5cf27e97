internal sealed partial class LeagueRewardsComponent
{
	/// <summary>
	/// The kinds of step in the league rewards animation, in the order they can play.
	/// </summary>
	internal enum AnimationStepKind
	{
		LeagueReveal,
		PreviousLeagueIn,
		PreviousLeagueGood,
		PreviousLeagueBad,
		LeagueUpInGood,
		LeagueUpInBad,
		CurrentStarsIn,
		CurrentStarsOut,
		HighestStarsIn,
	}
}
