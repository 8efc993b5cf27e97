/// <summary>
/// The server's answer to a change of a custom game session.
/// </summary>
internal enum ItemResponse
{
	Success,
	SuccessWithParty,
	NoChange,
	Failed,
	NotAllowed,
	Unavailable
}
