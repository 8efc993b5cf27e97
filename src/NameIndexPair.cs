/// <summary>
/// Immutable pairing of a name string with an integer index.
/// </summary>
internal sealed class NameIndexPair
{
	public readonly string Name;

	public readonly int Index;

	public NameIndexPair(string name, int index)
	{
		this.Name = name;
		this.Index = index;
	}
}
