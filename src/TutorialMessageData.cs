/// <summary>
/// A message of the tutorial for the popup: its text and how long it shows, or, with
/// justHideExistingMessages, only a request to hide the message on screen.
/// </summary>
internal sealed class TutorialMessageData
{
	public readonly string text;
	public readonly float timeToShow;
	public readonly bool justHideExistingMessages;

	public TutorialMessageData(string text, float timeToShow, bool justHideExistingMessages)
	{
		this.text = text;
		this.timeToShow = timeToShow;
		this.justHideExistingMessages = justHideExistingMessages;
	}
}
