/// <summary>
/// The healing state of a player: the healer that has priority on it (-1 for none) and the time
/// until which that healer keeps it.
/// </summary>
internal class PlayerStatsBase
{
	private int healerId = -1;

	private float healingPriorityEndTime;

	public int GetHealerId()
	{
		return healerId;
	}

	public void SetHealerId(int value)
	{
		healerId = value;
	}

	public float GetHealingPriorityEndTime()
	{
		return healingPriorityEndTime;
	}

	public void SetHealingPriorityEndTime(float value)
	{
		healingPriorityEndTime = value;
	}
}
