/// <summary>
/// The server's answer to a request to join a party.
/// </summary>
public enum JoinResultCode
{
	Success,
	Rejected,
	Unavailable,
	PartyFull,
	PlayerNotFound
}
