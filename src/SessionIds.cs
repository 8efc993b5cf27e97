/// <summary>
/// The two ids that the server gives the player's session.
/// </summary>
internal sealed class SessionIds
{
	public readonly uint firstId;
	public readonly uint secondId;

	public SessionIds(uint firstId, uint secondId)
	{
		this.firstId = firstId;
		this.secondId = secondId;
	}
}
