/// <summary>
/// Text value that records whether it was left at its default. The parameterless constructor marks
/// it as default with null text, and the other constructor stores the given text.
/// </summary>
internal sealed class OptionalText
{
	public OptionalText()
	{
		this.SetIsDefault(true);
	}

	public OptionalText(string text)
	{
		this.SetIsDefault(false);
		this.SetText(text);
	}

	public bool IsDefault()
	{
		return this.isDefault;
	}

	private void SetIsDefault(bool value)
	{
		this.isDefault = value;
	}

	public string GetText()
	{
		return this.text;
	}

	private void SetText(string value)
	{
		this.text = value;
	}

	private bool isDefault;

	private string text;
}
