/// <summary>
/// Holds an enabled flag and a label. Both are set once in the constructor through private setters
/// and can then only be read through the public getters.
/// </summary>
internal sealed class FlaggedMessage
{
	public FlaggedMessage(bool enabled, string label)
	{
		this.SetEnabled(enabled);
		this.SetLabel(label);
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	private void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	private void SetLabel(string value)
	{
		this.label = value;
	}

	private bool enabled;

	private string label;
}
