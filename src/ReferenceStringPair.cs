/// <summary>
/// Holds a TeamSlotKind with a text label.
/// </summary>
internal sealed class ReferenceStringPair
{
	/// <summary>
	/// The player that an invitable player's row invites.
	/// </summary>
	public ReferenceStringPair(string label)
	{
		this.label = label;
	}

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
