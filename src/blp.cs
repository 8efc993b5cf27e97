/// <summary>
/// Descriptor of tank tracks.
/// </summary>
internal sealed class blp : DummyBackCustomBase
{
	public blp(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
