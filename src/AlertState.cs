/// <summary>
/// What the party alert bar shows: nothing, or the party's queue and readiness state as the local
/// player sees it. None comes first, so it is the default.
/// </summary>
internal enum AlertState
{
	None,
	MemberQueued,
	LeaderMustQueue,
	SelfQueued,
	AllQueued,
	LeaderPartyReady,
	PartyReady,
}
