/// <summary>
/// Mutable holder for a single unsigned 64-bit timestamp kept in a public field.
/// </summary>
internal sealed class TimestampHolder
{
	public ulong Timestamp;
}
