/// <summary>
/// A texture key with the clan action that it is loaded for.
/// </summary>
internal sealed class LabeledValue
{
	public readonly string label;
	public readonly ClanAction value;

	public LabeledValue(string label, ClanAction value)
	{
		this.label = label;
		this.value = value;
	}
}
