/// <summary>
/// An immutable pair of strings whose two fields are set once by the constructor.
/// </summary>
internal struct StringPair
{
	public readonly string First;

	public readonly string Second;

	public StringPair(string first, string second)
	{
		First = first;
		Second = second;
	}
}
