/// <summary>
/// Immutable pair holding a friend name and the response linked to it.
/// </summary>
internal struct NamePair
{
	public readonly string friendName;
	public readonly string friendResponse;

	public NamePair(string friendName, string friendResponse)
	{
		this.friendName = friendName;
		this.friendResponse = friendResponse;
	}
}
