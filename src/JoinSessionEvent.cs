/// <summary>
/// A custom game session was joined, on the host that it names; a null host means no session.
/// </summary>
internal struct JoinSessionEvent
{
	public readonly string goj;

	public JoinSessionEvent(string hostName)
	{
		goj = hostName;
	}
}
