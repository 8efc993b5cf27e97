/// <summary>
/// Immutable record of an id and a slot stamped with a long timestamp. Note that the constructor
/// takes the timestamp first.
/// </summary>
internal sealed class TimestampedEntry
{
	public readonly int Id;

	public readonly int Slot;

	public readonly long Timestamp;

	public TimestampedEntry(long timestamp, int id, int slot)
	{
		this.Id = id;
		this.Timestamp = timestamp;
		this.Slot = slot;
	}
}
