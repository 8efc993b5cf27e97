/// <summary>
/// Holds three read-only strings, stored by the constructor as Primary, Secondary and Tertiary in
/// argument order.
/// </summary>
internal struct NameTriple
{
	public NameTriple(string id, string name, string label)
	{
		this = default(NameTriple);
		this.Primary = id;
		this.Secondary = name;
		this.Tertiary = label;
	}

	public readonly string Primary;

	public readonly string Secondary;

	public readonly string Tertiary;
}
