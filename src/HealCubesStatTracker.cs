/// <summary>
/// Cube stats command configured to record the heal-cubes in-game stat.
/// </summary>
internal sealed class HealCubesStatTracker : CubeStatsCommand
{
	protected override void Configure()
	{
		this.SetStatId(InGameStatId.HealCubes);
	}
}
