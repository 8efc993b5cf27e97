/// <summary>
/// The killer of a kill in the pit mode and the kill streak it now has.
/// </summary>
internal sealed class UpdateKillStreamDependency
{
	public readonly int killerId;

	public readonly uint killStreak;

	public UpdateKillStreamDependency(int killerId, uint killStreak)
	{
		this.killerId = killerId;
		this.killStreak = killStreak;
	}
}
