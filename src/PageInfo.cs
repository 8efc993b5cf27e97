/// <summary>
/// One page of unlockable items: its image text, its instruction text and a count.
/// </summary>
internal sealed class PageInfo
{
	public readonly string researchableImageText;
	public readonly string instructionText;
	public readonly uint playerCount;

	public PageInfo(string imageText, string instructionText, uint playerCount)
	{
		researchableImageText = imageText;
		this.instructionText = instructionText;
		this.playerCount = playerCount;
	}
}
