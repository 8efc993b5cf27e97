/// <summary>
/// Holds a TeamSlotKind with a text label.
/// </summary>
internal sealed class ReferenceStringPair
{
	public TeamSlotKind GetReference()
	{
		return this.reference;
	}


	public void SetReference(TeamSlotKind value)
	{
		this.reference = value;
	}


	public string GetLabel()
	{
		return this.label;
	}


	public void SetLabel(string value)
	{
		this.label = value;
	}


	private TeamSlotKind reference;

	private string label;
}
