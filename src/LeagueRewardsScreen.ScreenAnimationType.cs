internal sealed partial class LeagueRewardsScreen
{
	/// <summary>
	/// How the league rewards screen comes in: for a good (promotion), a bad (demotion) or a normal
	/// result; LeagueRewardsComponent casts its reveal index 0, 1, 2 to these in this order.
	/// </summary>
	public enum ScreenAnimationType
	{
		Good,
		Bad,
		Normal,
	}
}
