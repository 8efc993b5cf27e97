/// <summary>
/// What the kill-streak bonus command is given: the player who made the kill and the cash that the
/// kill earns at no cost.
/// </summary>
internal sealed class UpdateKillStreamDependency
{
	public readonly int killerId;

	public readonly uint cashFree;

	public UpdateKillStreamDependency(int killerId, uint cashFree)
	{
		this.killerId = killerId;
		this.cashFree = cashFree;
	}
}
