/// <summary>
/// Mutable pair of integer minimum and maximum values, both zero by default.
/// </summary>
internal sealed class IntBounds
{
	public int MinValue;

	public int MaxValue;
}
