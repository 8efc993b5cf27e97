/// <summary>
/// Tells the party views whether the local player leads the party and is ready.
/// </summary>
internal sealed class LeaderStatus
{
	public readonly bool IsLeader;
	public readonly bool IsReady;

	public LeaderStatus(bool isLeader, bool isReady)
	{
		IsLeader = isLeader;
		IsReady = isReady;
	}
}
