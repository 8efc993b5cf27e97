/// <summary>
/// Pairs an unsigned ID with a name in two public, mutable fields.
/// </summary>
internal sealed class NamedId
{
	public uint id;
	public string Name;

	public NamedId(uint value, string name)
	{
		id = value;
		Name = name;
	}
}
