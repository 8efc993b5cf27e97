internal sealed partial class LeagueRewardsScreen
{
	/// <summary>
	/// How the league rewards screen comes in: for a normal, a good or a bad result.
	/// </summary>
	public enum ScreenAnimationType
	{
		Normal,
		Good,
		Bad,
	}
}
