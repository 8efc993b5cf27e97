internal sealed partial class LeagueRewardStar
{
	/// <summary>
	/// The animations of a league star.
	/// </summary>
	public enum StarAnimationType
	{
		Enter,
		Awarded,
		Lost,
		Exit,
	}
}
