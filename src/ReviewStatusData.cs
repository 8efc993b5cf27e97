/// <summary>
/// Whether the player was already asked to review the game, and for which revision.
/// </summary>
internal sealed class ReviewStatusData
{
	public bool ReviewRequested;

	public long Revision;
}
