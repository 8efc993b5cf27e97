/// <summary>
/// Three public int counters, all zero until a caller sets them.
/// </summary>
internal sealed class TallyCounts
{
	public int firstCount;

	public int secondCount;

	public int thirdCount;
}
