/// <summary>
/// Immutable wrapper around a single integer entity identifier, set once at construction.
/// </summary>
internal sealed class EntityId
{
	public readonly int Value;

	public EntityId(int value)
	{
		this.Value = value;
	}
}
