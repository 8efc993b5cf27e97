/// <summary>
/// What a header row of an expandable list shows: its text, its colour and whether it is expanded.
/// </summary>
internal sealed class ListHeaderInfo
{
	public readonly string headerText;
	public readonly int colorIndex;
	public readonly bool expandedStatus;

	public ListHeaderInfo(string headerText, int colorIndex, bool expandedStatus)
	{
		this.headerText = headerText;
		this.colorIndex = colorIndex;
		this.expandedStatus = expandedStatus;
	}
}
