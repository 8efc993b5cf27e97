/// <summary>
/// Class wrapping one long tick count so it can be changed through any reference to it.
/// </summary>
internal sealed class TimestampHolder2
{
	public long ticks;
}
